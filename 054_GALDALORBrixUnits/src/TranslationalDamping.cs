/*
 * Models translational damping in newton seconds per metre with a kilonewton variant of 1000; the
 * static constructor creates both before making the base unit the input and display default.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	[Serializable, DerivedQuantity( 1, 0, -1 ), BaseUnit( "N*s/m" )]
	[TypeConverter( typeof(QuantityTypeConverter<TranslationalDamping>) )]
	public class TranslationalDamping: Quantity<TranslationalDamping>
	{
		[UnitName( "N*s/m" )]
		public static readonly TranslationalDamping NewtonSecondPerMeter;

		[UnitName( "kN*s/m" )]
		public static readonly TranslationalDamping KilonewtonSecondPerMeter;

		/// <summary>
		/// Returns the static InputUnit, so code holding only an instance can reach this type's
		/// input unit.
		/// </summary>
		public override TranslationalDamping InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override TranslationalDamping DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}
		
		static TranslationalDamping()
		{
			NewtonSecondPerMeter = new TranslationalDamping( 1 ); //N*s/m
			KilonewtonSecondPerMeter = new TranslationalDamping( 1000 ); //kN*s/m
			
			InputUnit = NewtonSecondPerMeter;
			DisplayUnit = NewtonSecondPerMeter;
		}

		public TranslationalDamping()
		{
		}

		public TranslationalDamping( double amount )
			: base( amount )
		{
		}
	}
}
