/*
 * Models a quantity in newton square metres with a kilonewton variant worth 1000, base-unit
 * defaults for input and display, and an implicit conversion from BendingStiffness.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	[Serializable, DerivedQuantity( 1, 3, -2 ), BaseUnit("N*m^2")]
	[TypeConverter( typeof(QuantityTypeConverter<MomentOfArea>) )]
	public class MomentOfArea: Quantity<MomentOfArea>
	{
		[UnitName( "N*m^2" )]
		public static readonly MomentOfArea NewtonMeterSquared;

		[UnitName( "kN*m^2" )]
		public static readonly MomentOfArea KilonewtonMeterSquared;

		public override MomentOfArea InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override MomentOfArea DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}
		
		static MomentOfArea()
		{
			NewtonMeterSquared = new MomentOfArea( 1 ); //N*m^2
			KilonewtonMeterSquared = new MomentOfArea( 1000 ); //kN*m^2
			
			InputUnit = NewtonMeterSquared;
			DisplayUnit = NewtonMeterSquared;
		}

		public MomentOfArea()
		{
		}

		public MomentOfArea( double amount )
			: base( amount )
		{
		}
		
		/// <summary>
		/// The amount is copied unchanged, so a BendingStiffness of 3000 becomes 3000 N*m^2, which
		/// is 3 kN*m^2.
		/// </summary>
		public static implicit operator MomentOfArea( BendingStiffness value )
		{
			return new MomentOfArea( value.Amount );
		}
	}
}
