/*
 * Parses a number whose decimal separator is written as a dot under the current culture; when
 * parsing fails it shows an information box and returns 0.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Globalization;


namespace GALDALOR.NMCP.Common.Win
{
	public class CultureStuff
	{
		public static double GetDoubleValue(string stringValue)
		{
			CultureInfo ci = System.Globalization.CultureInfo.CurrentCulture;
			// For example, "1.5" becomes "1,5" under a culture whose separator is a comma.
			string localizedValue = stringValue.Replace(".", ci.NumberFormat.NumberDecimalSeparator);
			
			try
			{
				double d = Double.Parse(localizedValue);
				return d;	
			}
			catch(Exception)
			{
				MessageBox.Show("Please enter a valid value to be converted", "Unit conversion", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return 0;
			}			
		}
	}
}
