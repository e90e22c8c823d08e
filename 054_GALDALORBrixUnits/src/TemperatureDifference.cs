/*
 * Models temperature differences with kelvin, Celsius and Fahrenheit steps sized against the base,
 * plus operators that shift a Temperature by a difference. The static constructor makes
 * DeltaCelsius the input and display unit; it holds the same factor, 1, as DeltaKelvin.
 */
using System;
using System.ComponentModel;

namespace GALDALOR.Brix.Units
{
	[Serializable, DerivedQuantity( 0, 0, 0 ), BaseUnit( "DegK" )]
	[TypeConverter( typeof(QuantityTypeConverter<TemperatureDifference>) )]
	public class TemperatureDifference: Quantity<TemperatureDifference>
	{
		[UnitName( "DelK" )]
		public static readonly TemperatureDifference DeltaKelvin;

		[UnitName( "DelC" )]
		public static readonly TemperatureDifference DeltaCelsius;

		[UnitName( "DelF" )]
		public static readonly TemperatureDifference DeltaFahrenheit;

		public override TemperatureDifference InputUnitAccessor
		{
			get { return InputUnit; }
		}

		public override TemperatureDifference DisplayUnitAccessor
		{
			get { return DisplayUnit; }
		}
		
		static TemperatureDifference()
		{
			DeltaKelvin = new TemperatureDifference( 1 );
			DeltaCelsius = new TemperatureDifference( 1 );
			// The D suffix makes the division floating point, giving about 0.5556 instead of the
			// integer result 0, so 9 DelF is 5 base units.
			DeltaFahrenheit = new TemperatureDifference( 5 / 9D );
			
			InputUnit = DeltaCelsius;
			DisplayUnit = DeltaCelsius;
		}

		public TemperatureDifference()
		{
		}

		public TemperatureDifference( double amount )
			: base( amount )
		{
		}
		
		/// <summary>
		/// Adds the raw amounts into a new Temperature built with an object initializer, e.g. 20
		/// plus a 9 DelF step stored as 5 gives 25.
		/// </summary>
		public static Temperature operator+( Temperature t1, TemperatureDifference d1 )
		{
			return new Temperature { Amount = t1.Amount + d1.Amount };
		}
		
		public static Temperature operator-( Temperature t2, TemperatureDifference d1 )
		{
			return new Temperature { Amount = t2.Amount - d1.Amount };
		}
	}
}
