/*
 * Represents force per unit length, with newton per metre as the base, input and display unit and
 * kilonewton per metre sized at 1000 of it.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	[Serializable, DerivedQuantity( 1, 0, -2 ), BaseUnit( "N/m" )]
	[TypeConverter( typeof(QuantityTypeConverter<ForcePerUnitLength>) )]
	public class ForcePerUnitLength: Quantity<ForcePerUnitLength>
	{
		[UnitName( "N/m" )]
		public static readonly ForcePerUnitLength NewtonPerMeter;

		[UnitName( "kN/m" )]
		public static readonly ForcePerUnitLength KilonewtonPerMeter;

		public override ForcePerUnitLength InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override ForcePerUnitLength DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}
		
		static ForcePerUnitLength()
		{
			NewtonPerMeter = new ForcePerUnitLength( 1 ); //N/m
			// So 2.5 kN/m corresponds to 2500 in the base unit.
			KilonewtonPerMeter = new ForcePerUnitLength( 1000 ); //kN/m
			
			// Assigned only once the unit field exists, since before that it is null.
			InputUnit = NewtonPerMeter;
			DisplayUnit = NewtonPerMeter;
		}

		public ForcePerUnitLength()
		{
		}

		public ForcePerUnitLength( double amount )
			: base( amount )
		{
		}
	}
}
