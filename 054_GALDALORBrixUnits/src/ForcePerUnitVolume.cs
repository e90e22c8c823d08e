/*
 * Represents force per unit volume in pascals per metre, the type returned when Force divides by
 * Volume or ForcePerUnitArea divides by Length, with a kilopascal-per-metre unit worth 1000.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	[Serializable, DerivedQuantity( 1, -2, -2 ), BaseUnit("Pa/m")]
	[TypeConverter( typeof(QuantityTypeConverter<ForcePerUnitVolume>) )]
	public class ForcePerUnitVolume: Quantity<ForcePerUnitVolume>
	{
		[UnitName( "Pa/m" )]
		public static readonly ForcePerUnitVolume PascalPerMeter;

		[UnitName( "Kilopascal/m" )]
		public static readonly ForcePerUnitVolume KilopascalPerMeter;

		/// <summary>
		/// Returns the static InputUnit, so code holding only an instance can reach this type's
		/// input unit.
		/// </summary>
		public override ForcePerUnitVolume InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override ForcePerUnitVolume DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}
		
		static ForcePerUnitVolume()
		{
			PascalPerMeter = new ForcePerUnitVolume( 1 ); //Pa/m
			// e.g. 4 kPa/m is 4000 Pa/m.
			KilopascalPerMeter = new ForcePerUnitVolume( 1000 ); //kPa/m
			
			InputUnit = PascalPerMeter;
			DisplayUnit = PascalPerMeter;
		}

		public ForcePerUnitVolume()
		{
		}

		public ForcePerUnitVolume( double amount )
			: base( amount )
		{
		}
	}
}
