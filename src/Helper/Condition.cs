using System;
using System.IO;

namespace Helper
{
	/// <summary>
	/// A condition on the player's state in a helper conditions group. The base has only its owner
	/// and type and is never met; each condition class evaluates, clones, saves and loads its own
	/// fields.
	/// </summary>
	public class Condition
	{
		public readonly HelperConditionsGroup Owner;
		public readonly ConditionTypes Type;

		public Condition( HelperConditionsGroup owner, ConditionTypes type )
		{
			Owner = owner;
			Type = type;
		}

		/// <summary>
		/// The condition of the class the type names; a type this build does not know gives an
		/// UnsupportedCondition.
		/// </summary>
		public static Condition Create( HelperConditionsGroup owner, ConditionTypes type )
		{
			switch ( type )
			{
				case ConditionTypes.PLAYER_SATIATION: return new PlayerSatiationCondition( owner, type );
				case ConditionTypes.VIRAL_INFECTIONS_COUNT: return new PlayerViralInfectionsCount( owner, type );
				case ConditionTypes.TELEPORTATIONS_COUNT: return new PlayerTeleportationsCount( owner, type );
				case ConditionTypes.PLAYER_LEVEL: return new PlayerLevelCondition( owner, type );
				case ConditionTypes.PLAYER_MORALE: return new PlayerMoraleCondition( owner, type );
				case ConditionTypes.PLAYER_HEALTH: return new PlayerHealthCondition( owner, type );
				case ConditionTypes.PLAYER_WATER_DEPTH: return new PlayerWaterDepthCondition( owner, type );
				case ConditionTypes.PLAYER_REVIVAL: return new PlayerRevivalCondition( owner, type );
				case ConditionTypes.TAKEN_QUEST_GIVER_QUESTS_COUNT: return new TakenQuestGiverQuestCountCondition( owner, type );
				case ConditionTypes.PICKED_ITEMS: return new PickedItemsCondition( owner, type );
				case ConditionTypes.USED_ITEMS: return new UsedItemsCondition( owner, type );
				case ConditionTypes.PICKED_WEAPONS: return new PickedWeaponsCondition( owner, type );
				case ConditionTypes.PLAYER_AMMO: return new PlayerAmmoCondition( owner, type );
				case ConditionTypes.PUDDLE_VISIBILITY: return new PuddleVisibilityCondition( owner, type );
				case ConditionTypes.RANDOM_ANOMALY_ENTER: return new RandomAnomalyEnterCondition( owner, type );
				default: return new UnsupportedCondition( owner, type );
			}
		}

		public Boolean IsSatisfied()
		{
			return Evaluate();
		}

		/// <summary>
		/// A condition of the same type for the given group, with this one's fields.
		/// </summary>
		public Condition Clone( HelperConditionsGroup owner )
		{
			Condition newCondition = Create( owner, Type );
			cloneCondition( newCondition );
			return newCondition;
		}

		protected virtual Boolean Evaluate()
		{
			return false;
		}

		protected virtual void cloneCondition( Condition newCondition )
		{
		}

		public virtual void Save( BinaryWriter writer )
		{
		}

		public virtual void Load( BinaryReader reader )
		{
		}
	}
}
