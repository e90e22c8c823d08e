/*
 * Models mass per unit length with kilogram per metre as its only unit; the static constructor
 * creates it and then uses it as both input and display unit.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	[Serializable, DerivedQuantity( 1, -1, 0 ), BaseUnit( "kg/m" )]
	[TypeConverter( typeof(QuantityTypeConverter<MassPerUnitLength>) )]
	public class MassPerUnitLength: Quantity<MassPerUnitLength>
	{
		[UnitName( "kg/m" )]
		public static readonly MassPerUnitLength KilogramPerMeter;

		public override MassPerUnitLength InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override MassPerUnitLength DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}
		
		static MassPerUnitLength()
		{
			KilogramPerMeter = new MassPerUnitLength( 1 ); //kg/m
			
			// The field must be built first, or these assignments would store null.
			InputUnit = KilogramPerMeter;
			DisplayUnit = KilogramPerMeter;
		}

		public MassPerUnitLength()
		{
		}

		public MassPerUnitLength( double amount )
			: base( amount )
		{
		}
	}
}
