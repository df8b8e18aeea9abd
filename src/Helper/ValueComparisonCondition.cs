/*
 * Compares a current value of the player's state, given by a subclass, against the stored
 * threshold with the chosen comparison, scaling the threshold only when percent mode is both set
 * and supported. Cloning, saving and loading carry the three fields after the base's data.
 */
using System;
using System.IO;

namespace Helper
{
	/// <summary>
	/// A condition that compares a value of the player's state with Value. In percent mode, where
	/// the condition supports it, Value is a percentage of the maximum value.
	/// </summary>
	public abstract class ValueComparisonCondition: Condition
	{
		public float Value;
		public HelperData.ComparisonTypes ComparisonType;
		public Boolean IsPercentsMode;

		public ValueComparisonCondition( HelperConditionsGroup owner, ConditionTypes type ): base( owner, type )
		{
		}

		protected abstract float GetCurrentValue();

		protected virtual float GetMaxValue()
		{
			return 100f;
		}

		protected virtual Boolean IsPercentsModeSupported()
		{
			return false;
		}

		protected override Boolean Evaluate()
		{
			// With percent mode set and supported, Value 50 against a maximum of 200 gives 100;
			// with the default maximum of 100 it stays 50.
			float value = IsPercentsMode && IsPercentsModeSupported() ? Value * GetMaxValue() / 100f : Value;
			return HelperData.Compare( GetCurrentValue(), value, ComparisonType );
		}

		protected override void cloneCondition( Condition newCondition )
		{
			base.cloneCondition( newCondition );

			var clonedCondition = newCondition as ValueComparisonCondition;
			clonedCondition.Value = Value;
			clonedCondition.ComparisonType = ComparisonType;
			clonedCondition.IsPercentsMode = IsPercentsMode;
		}

		public override void Save( BinaryWriter writer )
		{
			base.Save( writer );
			// Load reads these in this order: the float, the comparison byte, then the percent
			// flag.
			writer.Write( Value );
			writer.Write( (Byte) ComparisonType );
			writer.Write( IsPercentsMode );
		}

		public override void Load( BinaryReader reader )
		{
			base.Load( reader );
			Value = reader.ReadSingle();
			ComparisonType = (HelperData.ComparisonTypes) reader.ReadByte();
			IsPercentsMode = reader.ReadBoolean();
		}
	}
}
