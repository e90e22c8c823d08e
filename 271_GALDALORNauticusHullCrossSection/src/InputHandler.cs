/*
 * Converts typed text, including Windows Forms text box contents, into numbers and booleans,
 * returning zero when parsing fails. The text box overloads write the parsed value back into the
 * box, and the integer paths go through the double parser.
 */
using System;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	public class InputHandler
	{
		public static float Float(string text)
		{
			float result = 0;
			// Tries the current culture first, then the invariant culture. For example, under a
			// comma-decimal culture "1.5" fails the first parse and gets 1.5 from the second.
			if (!float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out result) && !float.TryParse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out result))
			{
				return 0;
			}
			return result;
		}
		public static double Double(string text)
		{
			double result = -1.0;
			if (!double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.CurrentCulture, out result) && !double.TryParse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out result))
			{
				return 0;
			}
			return result;

		}
		public static int Int(string text)
		{
			double result = Double(text);
			Math.Round(result);
			// Convert.ToInt32 rounds ties to even, so 2.5 gives 2, and it throws OverflowException
			// outside the Int32 range.
			return Convert.ToInt32(result);
		}
		public static int Int(System.Windows.Forms.TextBox tb)
		{
			int result = Int(tb.Text);
			// Shows the user the integer actually used, so "abc" becomes "0".
			tb.Text = result.ToString("F0");
			return result;
		}
		public static double Double(System.Windows.Forms.TextBox tb)
		{
			double result = Double(tb.Text);
			tb.Text = result.ToString("R");
			return result;
		}
		public static int Int(bool b)
		{
			if (b == true)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}
		public static bool Boolean(string text)
		{
			// Matching ignores case; any other text, including "1", gives false, and null text
			// throws.
			if (text.ToLower() == "true")
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
