/*
 * Represents force per unit area with seven units sized in pascals, so Megapascal holds 1000000
 * and Bar holds 100000. The static constructor creates the units and then selects Pascal for input
 * and display. Dividing by Length yields ForcePerUnitVolume, and implicit conversions hand the
 * amount unchanged to Pressure here and to Stress in that type.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	[Serializable, DerivedQuantity( 1, -1, -2 ), BaseUnit("Pa")]
	[TypeConverter( typeof(QuantityTypeConverter<ForcePerUnitArea>) )]
	public class ForcePerUnitArea: Quantity<ForcePerUnitArea>
	{
		[UnitName( "Pa" )]
		public static readonly ForcePerUnitArea Pascal;

		[UnitName( "Kilopascal" )]
		public static readonly ForcePerUnitArea Kilopascal;

		[UnitName( "Megapascal" )]
		public static readonly ForcePerUnitArea Megapascal;

		[UnitName( "bar" )]
		public static readonly ForcePerUnitArea Bar;

		[UnitName( "atm" )]
		public static readonly ForcePerUnitArea Atmosphere;

		[UnitName( "PoundPerSquareInch" )]
		public static readonly ForcePerUnitArea PoundPerSquareInch;

		[UnitName( "ksi" )]
		public static readonly ForcePerUnitArea KilopoundPerSquareInch;

		/// <summary>
		/// Divides the raw amounts, e.g. 300 Pa over 3 m gives 100 with the PascalPerMeter unit.
		/// </summary>
		public static ForcePerUnitVolume operator/( ForcePerUnitArea p, Length l )
		{
			return p.Amount / l.Amount * ( ForcePerUnitVolume )ForcePerUnitVolume.PascalPerMeter;
		}

		public override ForcePerUnitArea InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override ForcePerUnitArea DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}

		static ForcePerUnitArea()
		{
			Pascal = new ForcePerUnitArea( 1 ); //Pa, Pascal
			Kilopascal = new ForcePerUnitArea( 1000 ); //kPa, Kilopascal
			Megapascal = new ForcePerUnitArea( 1000000 ); //MPa, Megapascal
			Bar = new ForcePerUnitArea( 100000 ); //bar, bar
			Atmosphere = new ForcePerUnitArea( 101325 ); //standard atmosphere, atm
			// Pound-force over one square inch in pascals; KilopoundPerSquareInch below is this
			// value times 1000.
			PoundPerSquareInch = new ForcePerUnitArea( 6894.7572931783 ); //pounds per square inch, psi
			KilopoundPerSquareInch = new ForcePerUnitArea( 6894757.2931783 ); //ksi

			InputUnit = Pascal;
			DisplayUnit = Pascal;
		}

		public ForcePerUnitArea()
		{
		}

		public ForcePerUnitArea( double amount )
			: base( amount )
		{
		}
		
		/// <summary>
		/// Copies the amount without scaling; Pressure declares the same unit factors, so 2 bar
		/// stays 200000.
		/// </summary>
		public static implicit operator Pressure( ForcePerUnitArea value )
		{
			return new Pressure( value.Amount );
		}
	}
}
