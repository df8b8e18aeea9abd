/*
 * These classes are helper conditions that each read one live value from the player's state,
 * mostly through GameClient.player and FPSPlayer.Instance. Most of them override GetCurrentValue
 * to supply the number their comparison base class works with. Some override Evaluate to answer
 * directly or to handle a special case first. Classes with their own settings copy them in
 * cloneCondition after the base copy. They write those settings after the base data in Save and
 * read them back in the same order in Load.
 */
using Common;
using System;
using System.IO;
namespace Helper
{
    public class PlayerSatiationCondition: ValueComparisonCondition
    {
        public PlayerSatiationCondition( HelperConditionsGroup owner, ConditionTypes type ): base( owner, type )
        {
        }
		protected override float GetCurrentValue()
		{
			return GameClient.player.PlayerData.Satiation;
		}
	}

    /// <summary>
    /// The total comes from cumulative player statistics, so it counts infections over time rather
    /// than ones active now; the integer is widened to float on return.
    /// </summary>
    public class PlayerViralInfectionsCount: ValueComparisonCondition
    {
        public PlayerViralInfectionsCount( HelperConditionsGroup owner, ConditionTypes type ): base( owner, type )
        {
        }
		protected override float GetCurrentValue()
		{
			return GameClient.player.PlayerStatistics.TotalViralInfectionsCount;
		}
	}

    /// <summary>
    /// The value is the cumulative teleport total from PlayerStatistics.
    /// </summary>
    public class PlayerTeleportationsCount: ValueComparisonCondition
    {
        public PlayerTeleportationsCount( HelperConditionsGroup owner, ConditionTypes type ): base( owner, type )
        {
        }
		protected override float GetCurrentValue()
		{
			return GameClient.player.PlayerStatistics.TotalTeleportationsCount;
		}
	}

    public class PlayerLevelCondition: ValueComparisonCondition
    {
        public PlayerLevelCondition( HelperConditionsGroup owner, ConditionTypes type ): base( owner, type )
        {
        }
		protected override float GetCurrentValue()
		{
			return GameClient.player.PlayerData.Level;
		}
	}

    public class PlayerMoraleCondition: ValueComparisonCondition
    {
        public PlayerMoraleCondition( HelperConditionsGroup owner, ConditionTypes type ): base( owner, type )
        {
        }
		protected override float GetCurrentValue()
		{
			return GameClient.player.PlayerData.Morale;
		}
	}

    /// <summary>
    /// Current health and maximum health come from different objects: hit points from
    /// FPSPlayer.Instance, the maximum from PlayerData.
    /// </summary>
    public class PlayerHealthCondition: ValueComparisonCondition
    {
        public PlayerHealthCondition( HelperConditionsGroup owner, ConditionTypes type ): base( owner, type )
        {
        }

		/// <summary>
		/// Returning true enables percent mode for this condition only; GetMaxValue below supplies
		/// the MaxHealth bound that pairs with it.
		/// </summary>
		protected override bool IsPercentsModeSupported()
		{
			return true;
		}

		protected override float GetCurrentValue()
		{
			return FPSPlayer.Instance.hitPoints;
		}

		protected override float GetMaxValue()
		{
			return GameClient.player.PlayerData.MaxHealth;
		}
	}

    public class PlayerWaterDepthCondition: ValueComparisonCondition
    {
        public PlayerWaterDepthCondition( HelperConditionsGroup owner, ConditionTypes type ): base( owner, type )
        {
        }
		protected override float GetCurrentValue()
		{
			return FPSPlayer.Instance.WaterDepth;
		}
	}

    /// <summary>
    /// This is a plain true/false check on FPSPlayer.Instance.IsRevived, with no threshold and no
    /// extra saved fields.
    /// </summary>
    public class PlayerRevivalCondition: Condition
    {
        public PlayerRevivalCondition( HelperConditionsGroup owner, ConditionTypes type ): base( owner, type )
        {
        }
		
		protected override Boolean Evaluate()
		{			
			return FPSPlayer.Instance.IsRevived;
		}
	}

    public class TakenQuestGiverQuestCountCondition: ValueComparisonConditionWithID
    {
		/// <summary>
		/// When false, primary quests are skipped before any quest-giver match is tried.
		/// </summary>
		public Boolean AllowPrimaryQuests = false;
		
        public TakenQuestGiverQuestCountCondition( HelperConditionsGroup owner, ConditionTypes type ): base( owner, type )
        {
        }
        
        protected override IdentifiersBase GetIdentifiers() { return NPCIdentifiers.S; }

        /// <summary>
        /// The base copies the shared settings first; this adds the one field that only this type
        /// has.
        /// </summary>
        protected override void cloneCondition( Condition newCondition )
		{
			base.cloneCondition( newCondition );

			var clonedCondition = newCondition as TakenQuestGiverQuestCountCondition;
			clonedCondition.AllowPrimaryQuests = AllowPrimaryQuests;
		}
       
        /// <summary>
        /// AllowPrimaryQuests is written after the base data, and Load reads it in that same
        /// position, so reordering either side would misread saved data.
        /// </summary>
        public override void Save( BinaryWriter writer )
        {
			base.Save( writer );
			writer.Write( AllowPrimaryQuests );
        }

        public override void Load( BinaryReader reader )
        {
			base.Load( reader );
			AllowPrimaryQuests = reader.ReadBoolean();
        }
		
		/// <summary>
		/// This counts taken quest tasks that have a descriptor and match the quest giver ID; tasks
		/// with no descriptor are never counted. ID -1 also matches any non-primary task. Example:
		/// ID -1 with AllowPrimaryQuests true, a primary task from giver 5 and a side task from
		/// giver 7. The primary task fails both tests, the side task passes the second, and the
		/// result is 1.
		/// </summary>
		protected override float GetCurrentValue()
		{
			var tasks = GameClient.player.tasksManager.QuestTasks;
			Int32 count = 0;

			foreach ( var task in tasks )
			{
				if ( !AllowPrimaryQuests && task.IsPrimaryQuest )
					continue;

				var descriptor = QuestTasksSettings.S.GetQuestDescriptor( task.ID );

				if ( descriptor != null && ( descriptor.QuestGiverID == ID || ( ID == -1 && !task.IsPrimaryQuest ) ) )
				{
					count++;
				}
			}
			
			return count;
		}
	}

	/// <summary>
	/// There are no overrides, so every behaviour is inherited unchanged from Condition.
	/// </summary>
	public class UnsupportedCondition: Condition
	{
		public UnsupportedCondition( HelperConditionsGroup owner, ConditionTypes type ): base( owner, type )
		{
		}
	}
	
	public class PickedItemsCondition: ValueComparisonConditionWithID
    {
		public PickedItemsCondition( HelperConditionsGroup owner, ConditionTypes type ): base( owner, type )
        {
        }
        
        protected override IdentifiersBase GetIdentifiers() { return ItemIdentifiers.S; }

		/// <summary>
		/// ID -1 skips the count comparison entirely and only asks whether any item was ever
		/// picked.
		/// </summary>
		protected override Boolean Evaluate()
		{
			if ( ID == -1 )
				return GameClient.player.PlayerStatistics.WasAnyItemPicked();
			
			return base.Evaluate();
		}

		protected override float GetCurrentValue()
        {
			return GameClient.player.PlayerStatistics.GetPickedItemsCount( ID );
        }
    }
	
	public class UsedItemsCondition: ValueComparisonConditionWithID
	{
		public UsedItemsCondition( HelperConditionsGroup owner, ConditionTypes type ): base( owner, type )
		{
		}
        
        protected override IdentifiersBase GetIdentifiers() { return ItemIdentifiers.S; }

		/// <summary>
		/// ID -1 turns this into a yes/no check on whether any item was used at all.
		/// </summary>
		protected override Boolean Evaluate()
		{
			if ( ID == -1 )
				return GameClient.player.PlayerStatistics.WasAnyItemUsed();
			
			return base.Evaluate();
		}

		protected override float GetCurrentValue()
		{
			return GameClient.player.PlayerStatistics.GetUsedItemsCount( ID );
		}
	}
	
	public class PickedWeaponsCondition: ValueComparisonConditionWithID
    {
		public PickedWeaponsCondition( HelperConditionsGroup owner, ConditionTypes type ): base( owner, type )
        {
        }
        
        protected override IdentifiersBase GetIdentifiers() { return ItemIdentifiers.S; }

		/// <summary>
		/// As with items, ID -1 checks whether any weapon was picked instead of comparing a count.
		/// </summary>
		protected override Boolean Evaluate()
		{
			if ( ID == -1 )
				return GameClient.player.PlayerStatistics.WasAnyWeaponPicked();
			
			return base.Evaluate();
		}

		protected override float GetCurrentValue()
        {
			return GameClient.player.PlayerStatistics.GetPickedWeaponsCount( ID );
        }
    }
	
	public class PlayerAmmoCondition: ValueComparisonCondition
	{
		public WeaponItem.Types WeaponType;
		
		public PlayerAmmoCondition( HelperConditionsGroup owner, ConditionTypes type ): base( owner, type )
		{
		}
		
		protected override void cloneCondition( Condition newCondition )
		{
			base.cloneCondition( newCondition );
			
			var clonedCondition = newCondition as PlayerAmmoCondition;
			clonedCondition.WeaponType = WeaponType;
		}
		
		/// <summary>
		/// WeaponType Empty means "any ammo". The result is true as soon as one AMMO stack has a
		/// positive Amount, and Value and ComparisonType are ignored.
		/// </summary>
		protected override Boolean Evaluate()
		{
			if ( WeaponType == WeaponItem.Types.Empty )
			{
				var ammo = GameClient.player.Inventory.GetItemsByType( Item.Types.AMMO );
				
				for ( Int32 i = 0; i < ammo.Count; i++ )
				{
					var ammoItem = ammo[ i ];
					
					if ( ammoItem.Amount > 0 )
						return true;
				}
				
				return false;
			}
			
			return base.Evaluate();
		}
		
		/// <summary>
		/// The ammo count is the sum of Amount over all AMMO items for this weapon type, and a null
		/// list gives 0. Example: stacks of 30 and 12 give 42.
		/// </summary>
		protected override float GetCurrentValue()
		{
			var ammo = GameClient.player.Inventory.GetItems( Item.Types.AMMO, (Int32) WeaponType );
			Int32 count = 0;
			
			if ( ammo != null )
			{
				for ( Int32 i = 0; i < ammo.Count; i++ )
				{
					var ammoItem = ammo[ i ];
					
					count += ammoItem.Amount;
				}
			}
			
			return count;
		}
		
		public override void Save( BinaryWriter writer )
		{
			base.Save( writer );
			// The enum is stored as a single byte and read back with ReadByte in Load, after the
			// base fields.
			writer.Write( (Byte) WeaponType );
		}
		
		public override void Load( BinaryReader reader )
		{
			base.Load( reader );
			WeaponType = (WeaponItem.Types) reader.ReadByte();
		}
	}

    public class PuddleVisibilityCondition: ValueComparisonCondition
    {
        public WaterFreeZoneTrigger.ZoneTypes ZoneType;

        public PuddleVisibilityCondition( HelperConditionsGroup owner, ConditionTypes type ): base( owner, type )
        {
        }

		/// <summary>
		/// GetCurrentValue returns a squared distance, so the threshold is squared to compare in
		/// the same units. Example: Value 3 and a puddle 2 units away compare 4 against 9. The
		/// value float.MaxValue makes the result false whatever the comparison type.
		/// </summary>
		protected override Boolean Evaluate()
		{
			var actualValue = GetCurrentValue();
			
			if ( actualValue == float.MaxValue )
				return false;
			
			return HelperData.Compare( actualValue, Value * Value, ComparisonType );
		}
		
		/// <summary>
		/// The search starts from the player's cached transform position and is filtered by
		/// ZoneType.
		/// </summary>
		protected override float GetCurrentValue()
		{
			return WaterFreeZoneTrigger.GetNearestPuddleSqrDistance( FPSPlayer.Instance.CachedTransform.position, ZoneType );
		}
		
		protected override void cloneCondition( Condition newCondition )
		{
			base.cloneCondition( newCondition );
			
			var clonedCondition = newCondition as PuddleVisibilityCondition;
			clonedCondition.ZoneType = ZoneType;
		}
		
		public override void Save( BinaryWriter writer )
		{
			base.Save( writer );
			writer.Write( (Byte) ZoneType );
		}
		
		public override void Load( BinaryReader reader )
		{
			base.Load( reader );
			ZoneType = (WaterFreeZoneTrigger.ZoneTypes) reader.ReadByte();
		}
    }
	
	/// <summary>
	/// The condition becomes true once the entered count for RandomAnomalyID is above zero.
	/// </summary>
	public class RandomAnomalyEnterCondition: Condition
	{
		public Int32 RandomAnomalyID;

		public RandomAnomalyEnterCondition( HelperConditionsGroup owner, ConditionTypes type ): base( owner, type )
		{
		}
		
		protected override Boolean Evaluate()
		{			
			return Anomalies.RandomAnomaly.GetEnteredAnomaliesCount( RandomAnomalyID ) > 0;
		}
        
        protected override void cloneCondition( Condition newCondition )
		{
			base.cloneCondition( newCondition );
			
			var clonedCondition = newCondition as RandomAnomalyEnterCondition;
			clonedCondition.RandomAnomalyID = RandomAnomalyID;
		}
		
		public override void Save( BinaryWriter writer )
		{
			base.Save( writer );
			// The ID is written as a four-byte Int32 after the base data, matching ReadInt32 in
			// Load.
			writer.Write( RandomAnomalyID );
		}
		
		public override void Load( BinaryReader reader )
		{
			base.Load( reader );
			RandomAnomalyID = reader.ReadInt32();
		}
	}
}
