/*
 * Models specific heat in newton metres per kilogram per degree Celsius, with a kilonewton variant
 * worth 1000 and the base unit chosen for input and display.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	/// <summary>
	/// The only type in these files whose DerivedQuantity takes a fourth argument.
	/// </summary>
	[Serializable, DerivedQuantity( 0, 2, -2, -1 ), BaseUnit("N*m/kg/degC")]
	[TypeConverter( typeof(QuantityTypeConverter<SpecificHeat>) )]
	public class SpecificHeat: Quantity<SpecificHeat>
	{
		[UnitName( "N*m/kg/degC" )]
		public static readonly SpecificHeat NewtonMeterPerKilogramDegreeCelsius;

		[UnitName( "kN*m/kg/degC" )]
		public static readonly SpecificHeat KilonewtonMeterPerKilogramDegreeCelsius;

		public override SpecificHeat InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override SpecificHeat DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}
		
		static SpecificHeat()
		{
			NewtonMeterPerKilogramDegreeCelsius = new SpecificHeat( 1 ); //N* m / Kg/ C
			// So 4.2 kN*m/kg/degC corresponds to 4200 in the base unit.
			KilonewtonMeterPerKilogramDegreeCelsius = new SpecificHeat( 1000 ); //kN m / Kg/ C
			
			InputUnit = NewtonMeterPerKilogramDegreeCelsius;
			DisplayUnit = NewtonMeterPerKilogramDegreeCelsius;
		}

		public SpecificHeat()
		{
		}

		public SpecificHeat( double amount )
			: base( amount )
		{
		}
		
	}
}
