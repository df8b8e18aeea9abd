using Common;
using System;
using System.IO;

namespace Helper
{
	/// <summary>
	/// A value comparison on the player's state about one item or NPC, whose ID is one of the
	/// identifiers GetIdentifiers gives; -1 stands for any.
	/// </summary>
	public abstract class ValueComparisonConditionWithID: ValueComparisonCondition
	{
		public Int32 ID;

		public ValueComparisonConditionWithID( HelperConditionsGroup owner, ConditionTypes type ): base( owner, type )
		{
		}

		protected abstract IdentifiersBase GetIdentifiers();

		/// <summary>
		/// Sets ID by an identifier's name, or to -1 for "-1".
		/// </summary>
		public void SetID( String identifier )
		{
			ID = identifier == "-1" ? -1 : GetIdentifiers().GetID( identifier );
		}

		protected override void cloneCondition( Condition newCondition )
		{
			base.cloneCondition( newCondition );
			( newCondition as ValueComparisonConditionWithID ).ID = ID;
		}

		public override void Save( BinaryWriter writer )
		{
			base.Save( writer );
			writer.Write( ID );
		}

		public override void Load( BinaryReader reader )
		{
			base.Load( reader );
			ID = reader.ReadInt32();
		}
	}
}
