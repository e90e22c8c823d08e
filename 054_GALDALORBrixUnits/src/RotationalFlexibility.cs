/*
 * Models rotational flexibility with m^-1/N as its only unit, which the static constructor creates
 * and then sets as the input and display unit.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	/// <summary>
	/// The only type in these files whose first DerivedQuantity argument is negative.
	/// </summary>
	[Serializable, DerivedQuantity( -1, -2, 2 ), BaseUnit( "m^-1/N" )]
	[TypeConverter( typeof(QuantityTypeConverter<RotationalFlexibility>) )]
	public class RotationalFlexibility: Quantity<RotationalFlexibility>
	{
		[UnitName( "m^-1/N" )]
		public static readonly RotationalFlexibility MeterInversePerNewton;

		public override RotationalFlexibility InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override RotationalFlexibility DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}
		
		static RotationalFlexibility()
		{
			MeterInversePerNewton = new RotationalFlexibility( 1 ); //m^-1/N
			
			InputUnit = MeterInversePerNewton;
			DisplayUnit = MeterInversePerNewton;
		}

		public RotationalFlexibility()
		{
		}

		public RotationalFlexibility( double amount )
			: base( amount )
		{
		}
	}
}
