using System;
using System.Globalization;

namespace ProfLibCore
{
	/// <summary>
	/// Conversions that fall back to a second culture when the first one fails.
	/// </summary>
	public static class ConvertX
	{
		/// <summary>
		/// Parses with the current culture first and retries with the invariant culture only when
		/// that throws, so "12" works under any culture; a null text gives 0 rather than an
		/// exception.
		/// </summary>
		public static int ToInt32( string text )
		{
			int value = 0;

			try
			{
				value = System.Convert.ToInt32( text );
			}
			catch
			{
				value = System.Convert.ToInt32( text, CultureInfo.InvariantCulture );
			}

			return value;
		}

		public static int ToInt32( double convert )
		{
			int value = 0;

			try
			{
				value = System.Convert.ToInt32( convert );
			}
			catch
			{
				// Rounds to the nearest integer with ties to even, so 2.5 gives 2 and 3.5 gives 4;
				// NaN or values outside the int range still throw from the retry.
				value = System.Convert.ToInt32( (object)convert, CultureInfo.InvariantCulture );
			}

			return value;
		}

		/// <summary>
		/// Reads a point as the decimal separator first, so "1.5" is 1.5 under any culture, and
		/// retries with the current culture only when that throws, so "1,5" or "1.234,5" still
		/// parse under a comma culture; a null text gives 0.
		/// </summary>
		public static double ToDouble( string text )
		{
			double value = 0.0;

			try
			{
				value = double.Parse( text, NumberStyles.Float, CultureInfo.InvariantCulture );
			}
			catch
			{
				value = System.Convert.ToDouble( text );
			}

			return value;
		}

		public static string ToString( int value )
		{
			string text = "";

			try
			{
				text = System.Convert.ToString( value );
			}
			catch
			{
				text = System.Convert.ToString( value, CultureInfo.InvariantCulture );
			}

			return text;
		}

		public static string ToString( double value )
		{
			string text = "";

			try
			{
				text = System.Convert.ToString( value );
			}
			catch
			{
				text = System.Convert.ToString( value, CultureInfo.InvariantCulture );
			}

			return text;
		}
	}
}
