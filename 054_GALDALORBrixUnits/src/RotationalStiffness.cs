/*
 * Models rotational stiffness in newton metres, with per-radian units that hold the same factors
 * as their plain counterparts, an inch pound-force per radian unit, and an implicit conversion
 * from Energy. Because Force times Length yields Energy, that product can be assigned straight to
 * a RotationalStiffness.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	[Serializable, DerivedQuantity( 1, 2, -2 ), BaseUnit("N*m")]
	[TypeConverter( typeof(QuantityTypeConverter<RotationalStiffness>) )]
	public class RotationalStiffness: Quantity<RotationalStiffness>
	{
		[UnitName( "N*m" )]
		public static readonly RotationalStiffness NewtonMeter;

		[UnitName( "N*m/rad" )]
		public static readonly RotationalStiffness NewtonMeterPerRadian;

		[UnitName( "kN*m" )]
		public static readonly RotationalStiffness KilonewtonMeter;

		[UnitName( "kN*m/rad" )]
		public static readonly RotationalStiffness KilonewtonMeterPerRadian;

		[UnitName( "in*lbf/rad" )]
		public static readonly RotationalStiffness InchPoundForcePerRadian;

		public override RotationalStiffness InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override RotationalStiffness DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}
		
		static RotationalStiffness()
		{
			NewtonMeter = new RotationalStiffness( 1 ); //N*m
			// Radians add no factor: NewtonMeterPerRadian equals NewtonMeter at 1, and both
			// kilonewton forms hold 1000.
			NewtonMeterPerRadian = new RotationalStiffness( 1 ); //N*m/rad
			KilonewtonMeter = new RotationalStiffness( 1000 ); //kN*m
			KilonewtonMeterPerRadian = new RotationalStiffness( 1000 ); //kN*m/rad
			// One inch (0.0254 m) times one pound-force (4.44822161526 N), about 0.11298 N*m.
			InchPoundForcePerRadian = new RotationalStiffness( 0.11298482902760398 ); //in*lbf/rad
			
			InputUnit = NewtonMeter;
			DisplayUnit = NewtonMeter;
		}

		public RotationalStiffness()
		{
		}

		public RotationalStiffness( double amount )
			: base( amount )
		{
		}
		
		public static implicit operator RotationalStiffness( Energy value )
		{
			return new RotationalStiffness( value.Amount );
		}
	}
}
