/*
 * Models rotational damping in newton second metres with a kilonewton variant of 1000, both
 * created in the static constructor before the base unit is chosen for input and display.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	[Serializable, DerivedQuantity( 1, 2, -1 ), BaseUnit( "N*s*m" )]
	[TypeConverter( typeof(QuantityTypeConverter<RotationalDamping>) )]
	public class RotationalDamping: Quantity<RotationalDamping>
	{
		[UnitName( "N*s*m" )]
		public static readonly RotationalDamping NewtonSecondMeter;

		[UnitName( "kN*s*m" )]
		public static readonly RotationalDamping KilonewtonSecondMeter;

		public override RotationalDamping InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override RotationalDamping DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}
		
		static RotationalDamping()
		{
			NewtonSecondMeter = new RotationalDamping( 1 ); //N*m*s
			// e.g. 0.5 kN*s*m equals 500 N*s*m.
			KilonewtonSecondMeter = new RotationalDamping( 1000 ); //kN*m*s
			
			InputUnit = NewtonSecondMeter;
			DisplayUnit = NewtonSecondMeter;
		}

		public RotationalDamping()
		{
		}

		public RotationalDamping( double amount )
			: base( amount )
		{
		}
	}
}
