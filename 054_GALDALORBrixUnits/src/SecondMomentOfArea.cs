/*
 * Models second moment of area in metres to the fourth, with centimetre and foot units sized as
 * their fourth powers in metres and the base unit used for input and display.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	[Serializable, DerivedQuantity( 0, 4, 0 ), BaseUnit( "m^4" )]
	[TypeConverter( typeof(QuantityTypeConverter<SecondMomentOfArea>) )]
	public class SecondMomentOfArea: Quantity<SecondMomentOfArea>
	{
		[UnitName( "m^4" )]
		public static readonly SecondMomentOfArea MeterTotheFourth;

		[UnitName( "cm^4" )]
		public static readonly SecondMomentOfArea CentimeterTotheFourth;

		[UnitName( "ft^4" )]
		public static readonly SecondMomentOfArea FootTotheFourth;

		public override SecondMomentOfArea InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override SecondMomentOfArea DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}
		
		static SecondMomentOfArea()
		{
			MeterTotheFourth = new SecondMomentOfArea( 1 ); //m^4
			// 0.01 m to the fourth is 1e-8 and 0.3048 m to the fourth is 0.0086309748412416, so
			// 500 cm^4 is 5e-6 m^4.
			CentimeterTotheFourth = new SecondMomentOfArea( 0.00000001 ); //cm^4
			FootTotheFourth = new SecondMomentOfArea( 0.0086309748412416 ); //ft^4
			
			InputUnit = MeterTotheFourth;
			DisplayUnit = MeterTotheFourth;
		}

		public SecondMomentOfArea()
		{
		}

		public SecondMomentOfArea( double amount )
			: base( amount )
		{
		}
	}
}
