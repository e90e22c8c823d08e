/*
 * Models pressure with the same seven units, factors, base unit and DerivedQuantity arguments as
 * ForcePerUnitArea, here with the base field named Pa. The static constructor creates the units
 * before Pa becomes the input and display unit. Multiplying by Area yields a Force, which is how a
 * pressure acting over an area is turned back into newtons.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	[Serializable, DerivedQuantity( 1, -1, -2 ), BaseUnit("Pa")]
	[TypeConverter( typeof(QuantityTypeConverter<Pressure>) )]
	public class Pressure: Quantity<Pressure>
	{
		[UnitName( "Pa" )]
		public static readonly Pressure Pa;

		[UnitName( "Kilopascal" )]
		public static readonly Pressure Kilopascal;

		[UnitName( "Megapascal" )]
		public static readonly Pressure Megapascal;

		[UnitName( "bar" )]
		public static readonly Pressure Bar;

		[UnitName( "atm" )]
		public static readonly Pressure Atmosphere;

		[UnitName( "PoundPerSquareInch" )]
		public static readonly Pressure PoundPerSquareInch;

		[UnitName( "ksi" )]
		public static readonly Pressure KilopoundPerSquareInch;

		public override Pressure InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override Pressure DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}
		
		static Pressure()
		{
			Pa = new Pressure( 1 ); //Pa
			Kilopascal = new Pressure( 1000 ); //Kilopascal
			Megapascal = new Pressure( 1000000 ); //Megapascal
			Bar = new Pressure( 100000 ); //bar
			Atmosphere = new Pressure( 101325 ); //standard atmosphere
			// Same psi factor as in ForcePerUnitArea and Stress.
			PoundPerSquareInch = new Pressure(6894.7572931783); //pounds per square inch
			KilopoundPerSquareInch = new Pressure( 6894757.2931783 ); //ksi
			
			InputUnit = Pa;
			DisplayUnit = Pa;
		}

		public Pressure()
		{
		}

		public Pressure( double amount )
			: base( amount )
		{
		}
		
		/// <summary>
		/// Multiplies the raw amounts, so 101325 Pa on 2 m^2 gives 202650 with the Newton unit.
		/// </summary>
		public static Force operator*( Pressure p, Area a )
		{
			return p.Amount * a.Amount * ( Force )Units.Force.Newton;
		}
	}
}
