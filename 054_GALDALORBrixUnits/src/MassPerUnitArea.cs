/*
 * Represents mass per unit area with a single unit, kilogram per square metre, which serves as the
 * base, input and display unit.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	[Serializable, DerivedQuantity( 1, -2, 0 ), BaseUnit( "kg/m^2" )]
	[TypeConverter( typeof(QuantityTypeConverter<MassPerUnitArea>) )]
	public class MassPerUnitArea: Quantity<MassPerUnitArea>
	{
		[UnitName( "kg/m^2" )]
		public static readonly MassPerUnitArea KilogramPerMeterSquared;

		public override MassPerUnitArea InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override MassPerUnitArea DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}
		
		static MassPerUnitArea()
		{
			KilogramPerMeterSquared = new MassPerUnitArea( 1 ); //kg/m^2
			
			// With no other unit declared, every amount of this type counts kg/m^2.
			InputUnit = KilogramPerMeterSquared;
			DisplayUnit = KilogramPerMeterSquared;
		}

		public MassPerUnitArea()
		{
		}

		public MassPerUnitArea( double amount )
			: base( amount )
		{
		}
	}
}
