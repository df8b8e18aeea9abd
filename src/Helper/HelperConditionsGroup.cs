using System;
using System.Collections.Generic;
using System.IO;

namespace Helper
{
	/// <summary>
	/// A helper message with the conditions that must all hold for it to be shown.
	/// </summary>
	public class HelperConditionsGroup : ISerializable
	{
		public String MessageKey;
		public List<Condition> Conditions = new List<Condition>();

		public Boolean AreConditionsMet()
		{
			foreach ( Condition condition in Conditions )
			{
				if ( !condition.IsSatisfied() )
					return false;
			}
			return true;
		}

		public HelperConditionsGroup Clone()
		{
			HelperConditionsGroup group = new HelperConditionsGroup();
			group.MessageKey = MessageKey;
			foreach ( Condition condition in Conditions )
				group.Conditions.Add( condition.Clone( group ) );
			return group;
		}

		// Each condition is written after its type, which Load needs to create the right class.
		public void Save( BinaryWriter writer )
		{
			writer.Write( MessageKey );
			writer.Write( Conditions.Count );
			foreach ( Condition condition in Conditions )
			{
				writer.Write( (Byte) condition.Type );
				condition.Save( writer );
			}
		}

		public void Load( BinaryReader reader )
		{
			MessageKey = reader.ReadString();
			Conditions.Clear();
			for ( Int32 count = reader.ReadInt32(); count > 0; count-- )
			{
				Condition condition = Condition.Create( this, (ConditionTypes) reader.ReadByte() );
				condition.Load( reader );
				Conditions.Add( condition );
			}
		}
	}
}
