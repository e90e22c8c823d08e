/*
 * Models section modulus in cubic metres, with centimetre and foot cube units, base-unit defaults
 * for input and display, and an implicit conversion that takes a Volume's amount unchanged.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	[Serializable, DerivedQuantity( 0, 3, 0 ), BaseUnit( "m^3" )]
	[TypeConverter( typeof(QuantityTypeConverter<SectionModulus>) )]
	public class SectionModulus: Quantity<SectionModulus>
	{
		[UnitName( "m^3" )]
		public static readonly SectionModulus MeterCubed;

		[UnitName( "cm^3" )]
		public static readonly SectionModulus CentimeterCubed;

		[UnitName( "ft^3" )]
		public static readonly SectionModulus FootCubed;

		public override SectionModulus InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override SectionModulus DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}
		
		static SectionModulus()
		{
			MeterCubed = new SectionModulus( 1 ); //m^3
			// Each factor is the unit's volume in m^3: 0.01 cubed gives 1e-6, and 2 ft^3 is about
			// 0.0566 m^3.
			CentimeterCubed = new SectionModulus( 0.000001 ); //cm^3
			FootCubed = new SectionModulus( 0.02831685 ); //ft^3
			
			InputUnit = MeterCubed;
			DisplayUnit = MeterCubed;
		}

		public SectionModulus()
		{
		}

		public SectionModulus( double amount )
			: base( amount )
		{
		}
		
		/// <summary>
		/// No scaling occurs, so a Volume amount of 0.5 becomes 0.5 m^3.
		/// </summary>
		public static implicit operator SectionModulus( Volume value )
		{
			return new SectionModulus( value.Amount );
		}
		
	}
}
