/*
 * Orders version strings numerically as an IComparer<string>. Blank strings sort first. Otherwise
 * both sides are split on '.', ',' or '-' into integers, the shorter list is padded with zeros,
 * and parts are compared left to right. A non-integer part on either side switches the whole
 * comparison to ordinal string order.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.ApplicationVersionManager.Core
{
    public class VersionComparer : IComparer<string>
    {
        public int Compare(string x, string y)
        {
            return CompareVersion(x, y);
        }

        public static int CompareVersion(string x, string y)
        {
            var xBlank = string.IsNullOrWhiteSpace(x);
            var yBlank = string.IsNullOrWhiteSpace(y);
            // Null, empty and whitespace-only strings are equal to each other and sort below any
            // non-blank version.
            if (xBlank && yBlank)
                return 0;
            if (xBlank)
                return -1;
            if (yBlank)
                return 1;

            var separator = new[] { '.', ',', '-' };
            List<int> numbersX;
            try
            {
                 // A non-integer part, including an empty one from "1..2" or a trailing separator,
                 // makes int.Parse throw and falls back to ordinal order, e.g. "1.2a" against
                 // "1.10".
                 numbersX= x.Split(separator).Select(int.Parse).ToList();
            }
            catch (System.Exception)
            {
                return string.CompareOrdinal(x, y);
            }
            List<int> numbersY;
            try
            {
                numbersY = y.Split(separator).Select(int.Parse).ToList();
            }
            catch (System.Exception)
            {
                return string.CompareOrdinal(x, y);
            }
            // Zero padding makes "1.2" equal to "1.2.0".
            while (numbersX.Count < numbersY.Count)
            {
                numbersX.Add(0);
            }
            while (numbersY.Count < numbersX.Count)
            {
                numbersY.Add(0);
            }

            // The first differing part decides: "1.10" against "1.9" returns 1 because 10 > 9,
            // where ordinal order would put it lower.
            for (var i = 0; i < numbersX.Count; ++i)
            {
                if (numbersX[i] > numbersY[i])
                    return 1;
                if (numbersY[i] > numbersX[i])
                    return -1;
            }
            return 0;
        }
    }
}
