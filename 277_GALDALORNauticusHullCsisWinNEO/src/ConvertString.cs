using System;
using System.Globalization;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// Reads numbers typed into dialog fields; text that is empty or not a number reads as 0, so
    /// the dialogs' "less or equal to zero" checks catch it.
    /// </summary>
    public static class ConvertString
    {
        public static double ToDouble(string text)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out var value) ? value : 0.0;
        }

        public static int ToInt(string text)
        {
            return int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out var value) ? value : 0;
        }
    }
}
