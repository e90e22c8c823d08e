/*
 * Models stress with five of the seven units that ForcePerUnitArea declares, leaving out Bar and
 * Atmosphere, all sized in pascals. The static constructor builds them before Pascal becomes the
 * input and display unit. An implicit conversion takes a ForcePerUnitArea amount unchanged.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	[Serializable, DerivedQuantity( 1, -1, -2 ), BaseUnit("Pa")]
	[TypeConverter( typeof(QuantityTypeConverter<Stress>) )]
	public class Stress: Quantity<Stress>
	{
		[UnitName( "Pa" )]
		public static readonly Stress Pascal;

		[UnitName( "Kilopascal" )]
		public static readonly Stress Kilopascal;

		[UnitName( "Megapascal" )]
		public static readonly Stress Megapascal;

		[UnitName( "PoundPerSquareInch" )]
		public static readonly Stress PoundPerSquareInch;

		[UnitName( "ksi" )]
		public static readonly Stress KilopoundPerSquareInch;

		public override Stress InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override Stress DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}
		
		static Stress()
		{
			Pascal = new Stress( 1 ); //Pa
			Kilopascal = new Stress( 1000 ); //Kilopascal
			Megapascal = new Stress( 1000000 ); //Megapascal
			PoundPerSquareInch = new Stress(6894.7572931783); //pounds per square inch
			KilopoundPerSquareInch = new Stress( 6894757.2931783 ); //ksi
			
			InputUnit = Pascal;
			DisplayUnit = Pascal;
		}

		public Stress()
		{
		}

		public Stress( double amount )
			: base( amount )
		{
		}
		
		/// <summary>
		/// Since Force divided by Area returns ForcePerUnitArea, that quotient can be assigned
		/// directly to a Stress; 12 N over 4 m^2 gives 3.
		/// </summary>
		public static implicit operator Stress( ForcePerUnitArea value )
		{
			return new Stress( value.Amount );
		}
		
	}
}
