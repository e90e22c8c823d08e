/*
 * Represents mass moment of inertia in kilogram square metres, with three imperial units stored as
 * their size in kg*m^2. The static constructor creates the units before making the base unit the
 * input and display unit. An implicit conversion accepts a RotationalQuadraticDamping by copying
 * its amount.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	[Serializable, DerivedQuantity( 1, 2, 0 ), BaseUnit("kg*m^2")]
	[TypeConverter( typeof(QuantityTypeConverter<MassMomentOfInertia>) )]
	public class MassMomentOfInertia: Quantity<MassMomentOfInertia>
	{
		[UnitName( "kg*m^2" )]
		public static readonly MassMomentOfInertia KilogramMeterSquared;

		[UnitName( "lb*in^2" )]
		public static readonly MassMomentOfInertia PoundInchSquared;

		[UnitName( "lb*ft^2" )]
		public static readonly MassMomentOfInertia PoundFootSquared;

		[UnitName( "lbf*in*s^2" )]
		public static readonly MassMomentOfInertia PoundforceInchSecondSquared;

		public override MassMomentOfInertia InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override MassMomentOfInertia DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}
		
		static MassMomentOfInertia()
		{
			KilogramMeterSquared = new MassMomentOfInertia( 1 ); //kg*m^2
			// Each factor is one unit in kg*m^2, so 10 lb*in^2 is about 0.00293 kg*m^2.
			PoundInchSquared = new MassMomentOfInertia( 0.0002926396534292 ); //lb*in^2
			PoundFootSquared = new MassMomentOfInertia( 0.042140110093804806 ); //lb*ft^2
			PoundforceInchSecondSquared = new MassMomentOfInertia( 0.11298482902760398 ); //lbf*in*s^2
			
			InputUnit = KilogramMeterSquared;
			DisplayUnit = KilogramMeterSquared;
		}

		public MassMomentOfInertia()
		{
		}

		public MassMomentOfInertia( double amount )
			: base( amount )
		{
		}
		
		/// <summary>
		/// Together with the conversion declared in RotationalQuadraticDamping, amounts pass both
		/// ways unchanged; the two types share the same DerivedQuantity arguments.
		/// </summary>
		public static implicit operator MassMomentOfInertia( RotationalQuadraticDamping value )
		{
			return new MassMomentOfInertia( value.Amount );
		}
	}
}
