/*
 * Models torsional stiffness in newton square metres per radian, with a kilonewton variant worth
 * 1000 and the base unit serving as input and display unit.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	[Serializable, DerivedQuantity( 1, 3, -2 ), BaseUnit("N*m^2/rad")]
	[TypeConverter( typeof(QuantityTypeConverter<TorsionalStiffness>) )]
	public class TorsionalStiffness: Quantity<TorsionalStiffness>
	{
		[UnitName( "N*m^2/rad" )]
		public static readonly TorsionalStiffness NewtonMeterSquaredPerRadian;

		[UnitName( "kN*m^2/rad" )]
		public static readonly TorsionalStiffness KilonewtonMeterSquaredPerRadian;

		public override TorsionalStiffness InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override TorsionalStiffness DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}
		
		static TorsionalStiffness()
		{
			NewtonMeterSquaredPerRadian = new TorsionalStiffness( 1 ); //N*m^2/rad
			// e.g. 0.2 kN*m^2/rad is 200 N*m^2/rad.
			KilonewtonMeterSquaredPerRadian = new TorsionalStiffness( 1000 ); //kN*m^2/rad
			
			InputUnit = NewtonMeterSquaredPerRadian;
			DisplayUnit = NewtonMeterSquaredPerRadian;
		}

		public TorsionalStiffness()
		{
		}

		public TorsionalStiffness( double amount )
			: base( amount )
		{
		}
	}
}
