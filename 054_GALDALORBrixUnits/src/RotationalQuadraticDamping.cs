/*
 * Models rotational quadratic damping in N*s^2*m, with a kilonewton variant worth 1000, base-unit
 * defaults for input and display, and an implicit conversion from MassMomentOfInertia that keeps
 * the amount.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	/// <summary>
	/// Shares DerivedQuantity( 1, 2, 0 ) with MassMomentOfInertia, and each type declares an
	/// implicit conversion from the other, so assignment in either direction needs no cast.
	/// </summary>
	[Serializable, DerivedQuantity( 1, 2, 0 ), BaseUnit("N*s^2*m")]
	[TypeConverter( typeof(QuantityTypeConverter<RotationalQuadraticDamping>) )]
	public class RotationalQuadraticDamping: Quantity<RotationalQuadraticDamping>
	{
		[UnitName( "N*s^2*m" )]
		public static readonly RotationalQuadraticDamping NewtonSecondSquaredMeter;

		[UnitName( "kN*s^2*m" )]
		public static readonly RotationalQuadraticDamping KilonewtonSecondSquaredMeter;

		public override RotationalQuadraticDamping InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override RotationalQuadraticDamping DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}
		
		static RotationalQuadraticDamping()
		{
			NewtonSecondSquaredMeter = new RotationalQuadraticDamping( 1 ); //N*s^2*m
			KilonewtonSecondSquaredMeter = new RotationalQuadraticDamping( 1000 ); //kN*s^2*m
			
			InputUnit = NewtonSecondSquaredMeter;
			DisplayUnit = NewtonSecondSquaredMeter;
		}

		public RotationalQuadraticDamping()
		{
		}

		public RotationalQuadraticDamping( double amount )
			: base( amount )
		{
		}
		
		public static implicit operator RotationalQuadraticDamping( MassMomentOfInertia value )
		{
			// A MassMomentOfInertia of 2 kg*m^2 becomes 2 N*s^2*m.
			return new RotationalQuadraticDamping( value.Amount );
		}
	}
}
