/*
 * Represents force with five units, each stored as its size in newtons, the base unit, so 2 kgf is
 * 2 × 9.80665 = 19.6133 N. The static constructor builds the units and then picks Newton for input
 * and display. The operators divide or multiply the plain double amounts and attach the result to
 * a unit of another type: ForcePerUnitVolume, ForcePerUnitLength, ForcePerUnitArea or Energy.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	[Serializable, DerivedQuantity( 1, 1, -2 ), BaseUnit("N")]
	[TypeConverter( typeof(QuantityTypeConverter<Force>) )]
	public class Force: Quantity<Force>
	{
		/// <summary>
		/// Newtons in one pound-force, used by Poundforce; Kipforce's literal is 1000 times this
		/// value.
		/// </summary>
		internal const double PoundforceToBase = 4.44822161526;

		[UnitName( "kgf" )]
		public static readonly Force Kilogramforce;

		[UnitName( "kN" )]
		public static readonly Force Kilonewton;

		[UnitName( "kipf" )]
		public static readonly Force Kipforce;

		[UnitName( "N" )]
		public static readonly Force Newton;

		[UnitName( "lbf" )]
		public static readonly Force Poundforce;

		

		/// <summary>
		/// Divides the raw amounts, so 10 N over 2 m^3 gives 5 with PascalPerMeter; a zero volume
		/// gives infinity or NaN under double division, not an exception.
		/// </summary>
		public static ForcePerUnitVolume operator/( Force f, Volume v )
		{
			return f.Amount / v.Amount * ( ForcePerUnitVolume )ForcePerUnitVolume.PascalPerMeter;
		}

		public static ForcePerUnitLength operator/( Force f, Length l )
		{
			return f.Amount / l.Amount * ( ForcePerUnitLength )ForcePerUnitLength.NewtonPerMeter;
		}

		public static ForcePerUnitArea operator/( Force f, Area a )
		{
			return f.Amount / a.Amount * ( ForcePerUnitArea )ForcePerUnitArea.Pascal;
		}

		static Force()
		{
			Kilogramforce = new Force( 9.80665 ); //kgf, kilogram force
			Kilonewton = new Force( 1000 ); //kN, kilonewton
			Kipforce = new Force( 4448.221615259999 ); //kipf, kip
			Newton = new Force( 1 ); //N, newton
			Poundforce = new Force( Force.PoundforceToBase ); //lbf, pound

			// Set after the unit fields, because those fields stay null until they are assigned
			// above.
			InputUnit = Newton;
			DisplayUnit = Newton;
		}

		public Force()
		{
		}

		public Force( double amount )
			: base( amount )
		{
		}

		public override Force DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}

		public override Force InputUnitAccessor
		{
			get { return InputUnit; }
		}
		
		public static implicit operator Force( AxialStiffness value )
		{
			return new Force( value.Amount );
		}
		
		public static implicit operator Force( CoupledStiffness value )
		{
			return new Force( value.Amount );
		}
		
		/// <summary>
		/// The Energy result can also be assigned to a RotationalStiffness through that type's
		/// implicit conversion.
		/// </summary>
		public static Energy operator*( Force f, Length l )
		{
			return f.Amount * l.Amount * ( Energy )Units.Energy.Joule;
		}
	}
}
