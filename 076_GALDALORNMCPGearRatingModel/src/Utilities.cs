using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Globalization;

namespace GALDALOR.NMCP.GearRating.Model
{
    /// <summary>
    /// Some useful methods.
    /// </summary>
    public static class Utilities
    {
        #region Member Data

        // this is the only place which defines the possible Load Cases
        public const int MaxLoadcaseNum = 10;

        #endregion

        /// <summary>
        /// Compares all objects from the same type and returns true or false.
        /// </summary>
        public static bool ObjectsDiffer(object o1, object o2)
        {
            // o1 fixes the type, so a null o1 throws and o2 must unbox to that same type. Enums
            // are unboxed as int, so only int-backed enums pass. Any other type reports a
            // difference even for equal values.
            object o = o1;

            var type = o.GetType();
            if (type == typeof(double))
            {
                // Doubles are compared exactly, so NaN always differs from NaN.
                double v1 = (double)o1;
                double v2 = (double)o2;
                return v1 != v2;
            }
            else if (type == typeof(int) || type.IsEnum)
            {
                int v1 = (int)o1;
                int v2 = (int)o2;
                return v1 != v2;
            }
            else if (type == typeof(bool))
            {
                bool v1 = (bool)o1;
                bool v2 = (bool)o2;
                return v1 != v2;
            }
            else if (type == typeof(string))
            {
                string v1 = (string)o1;
                string v2 = (string)o2;
                return v1 != v2;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the computer belongs to the company network domain.
        /// </summary>
        /// <value><c>true</c> if a company domain machine; otherwise, <c>false</c>.</value>
        public static bool IsCaldeLioUser
        {
            get
            {
                // This is an exact, case-sensitive match on the current user's domain name.
                return Environment.UserDomainName == "CALDELIO";
            }
        }

        #region Checking Functions

        /// <summary>
        /// Check if two values are equal within 9 digits accuracy
        /// In case the numbers are within 1.0E-9 and 2 it is not very good safe and
        /// therefore it should be used only for checking equality of numbers which are
        /// much grated than 1.
        /// </summary>
        public static bool IsEqual(double a, double b)
        {
            return IsEqual(a, b, 9);
        }

        /// <summary>
        /// Check if two values are equal taking into account tolerance number of digits
        /// </summary>
        public static bool IsEqual(double a, double b, int tolerance)
        {
            // Both values are scaled by the same power of ten so that `tolerance` digits sit
            // before the point, then rounded half up. Example with tolerance 3: 1231 and 1234 both
            // become 123 and count as equal, while 1234 and 1236 become 123 and 124 and do not.
            int a10 = (int)Math.Log10(a);
            int b10 = (int)Math.Log10(b);
            if (a <= 0) a10 = 0;     // This is needed for the functions work also for zero numbers or can be used also for numbers which are smaller than 1.
            if (b <= 0) b10 = 0;     // e.g. 0.1, 0.01. 0 (for which Log10 is not finite).
            // Only values in the same decade can compare equal. Values between 0 and 1 land in
            // decade 0 because the int cast truncates toward zero. So at tolerance 9, 0.05 keeps
            // only seven significant digits.
            if (a10 != b10) return false;
            // Keep tolerance at 18 or below so the scaled value still fits in a long.
            long nA = (long)(a * Math.Pow(10, tolerance - 1 - a10) + 0.5);
            long nB = (long)(b * Math.Pow(10, tolerance - 1 - b10) + 0.5);
            return (nA == nB) ? true : false;
        }

        /// <summary>
        /// Check if a value is greater than the another one within 9 digits accuracy
        /// In case the numbers are within 1.0E-9 and 2 it is not very good safe and
        /// therefore it should be used only for checking equality of numbers which are
        /// much grated than 1.
        /// </summary>
        public static bool IsGreater(double a, double b)
        {
            return IsGreater(a, b, 9);
        }

        /// <summary>
        /// Check if a value is greater than the another one taking into account tolerance number of digits
        /// </summary>
        public static bool IsGreater(double a, double b, int tolerance)
        {
            int a10 = (int)Math.Log10(a);
            int b10 = (int)Math.Log10(b);
            if (a <= 0) a10 = 0;     // This is needed for the functions work also for zero numbers or can be used also for numbers which are smaller than 1.
            if (b <= 0) b10 = 0;     // e.g. 0.1, 0.01. 0 (for which Log10 is not finite).
            // The decade is compared first, and digits are compared only within one decade.
            if (a10 > b10) return true;
            if (a10 < b10) return false;
            long nA = (long)(a * Math.Pow(10, tolerance - 1 - a10) + 0.5);
            long nB = (long)(b * Math.Pow(10, tolerance - 1 - b10) + 0.5);
            return (nA > nB) ? true : false;
        }

        /// <summary>
        /// Check if a value is greater than or equal to another one within 9 digits accuracy
        /// In case the numbers are within 1.0E-9 and 2 it is not very good safe and
        /// therefore it should be used only for checking equality of numbers which are
        /// much grated than 1.
        /// </summary>
        public static bool IsGreatOrEq(double a, double b)
        {
            return IsGreatOrEq(a, b, 9);
        }

        /// <summary>
        /// Check if a value is greater than or equal to another one taking into account tolerance number of digits
        /// </summary>
        public static bool IsGreatOrEq(double a, double b, int tolerance)
        {
            // Values equal within the tolerance count as greater-or-equal.
            return !IsLess(a, b, tolerance);
        }

        /// <summary>
        /// Check if a value is less than or equal to another one within 9 digits accuracy
        /// In case the numbers are within 1.0E-9 and 2 it is not very good safe and
        /// therefore it should be used only for checking equality of numbers which are
        /// much grated than 1.
        /// </summary>
        public static bool IsLessOrEq(double a, double b)
        {
            return IsLessOrEq(a, b, 9);
        }

        /// <summary>
        /// Check if a value is less than or equal to another one taking into account tolerance number of digits
        /// </summary>
        public static bool IsLessOrEq(double a, double b, int tolerance)
        {
            // Values equal within the tolerance count as less-or-equal.
            return !IsGreater(a, b, tolerance);
        }

        /// <summary>
        /// Check if a value is less than another one taking into account tolerance number of digits
        /// </summary>
        public static bool IsLess(double a, double b, int tolerance)
        {
            int a10 = (int)Math.Log10(a);
            int b10 = (int)Math.Log10(b);
            if (a <= 0) a10 = 0;     // This is needed for the functions work also for zero numbers or can be used also for numbers which are smaller than 1.
            if (b <= 0) b10 = 0;     // e.g. 0.1, 0.01. 0 (for which Log10 is not finite).
            if (a10 < b10) return true;
            if (a10 > b10) return false;
            long nA = (long)(a * Math.Pow(10, tolerance - 1 - a10) + 0.5);
            long nB = (long)(b * Math.Pow(10, tolerance - 1 - b10) + 0.5);
            return (nA < nB) ? true : false;
        }

        /// <summary>
        /// Check if a value is less than another one within 9 digits accuracy
        /// In case the numbers are within 1.0E-9 and 2 it is not very good safe and
        /// therefore it should be used only for checking equality of numbers which are
        /// much grated than 1.
        /// </summary>
        public static bool IsLess(double a, double b)
        {
            return IsLess(a, b, 9);
        }
        #endregion

        /// <summary>
        /// Converts double to string using the given number of digits after the comma.
        /// </summary>
        /// <param name="val">The value.</param>
        /// <param name="prec">The precison.</param>
        /// <param name="formatF">use format F instead of N</param>
        /// <returns></returns>
        public static string Double2String(double val, int prec, bool formatF = false)
        {
            string format = formatF ? ("F" + prec.ToString(CultureInfo.InvariantCulture)) : ("N" + prec.ToString(CultureInfo.InvariantCulture));

            // Magnitudes above 1E+06 ignore prec and use the one-digit exponent form, e.g. 1234567
            // becomes "1E+006". N adds the current culture's group separators and F does not.
            string result = (Math.Abs(val) > 1.0e+6) ? val.ToString("E0") : (val.ToString(format));

            // Cultures that group digits with a no-break space get a plain space instead.
            return result.Replace('\u00A0', ' ');
        }

        /// <summary>
        /// Double2s the string.
        /// </summary>
        /// <param name="val">The val.</param>
        /// <returns></returns>
        public static string Double2String(double val)
        {
            return Double2String(val, 2, false);
        }

        /// <summary>
        /// Check whether two double numbers deviate with more than 0.5 % from each other.
        /// </summary>
        /// <returns>true if numbers deviate</returns>
        public static bool Deviates(double d1, double d2)
        {
            // A zero on either side is never reported as deviating.
            if (d1 != 0 && d2 != 0)
            {
                double ratio = d1 / d2;
                // Example: 100.6 vs 100 gives 1.006 and deviates, while 100.4 vs 100 gives 1.004
                // and does not. Opposite signs give a negative ratio and always deviate.
                if (ratio <= 0.995 || ratio > 1.005)
                    return true;
            }
            return false;
        }


        /// <summary>
        /// Format a number to a string
        /// </summary>
        /// <param name="dVal">input double</param>
        /// <param name="iPrec">number of digits after the comma</param>
        /// <param name="iLen">maximum length (assume right adjust)</param>
        public static string Fmt(this double dVal, int iPrec, int iLen)
        {
            return Fmt(dVal, iPrec, iLen, true);
        }

        /// <summary>
        /// Gets the spaces.
        /// </summary>
        /// <param name="spaces">The spaces.</param>
        /// <returns></returns>
        public static string GetSpacedString(int spaces)
        {
            // A zero or negative count gives an empty string.
            string st = "";
            for (; spaces > 0; spaces--)
            {
                st += " ";
            }
            return st;
        }

        /// <summary>
        /// Format a number to a string
        /// </summary>
        /// <param name="dVal">input double</param>
        /// <param name="iPrec">number of digits after the comma</param>
        /// <param name="iLen">maximum length</param>
        /// <param name="bRightAdjust">true for right adjust of the value</param>
        public static string Fmt(double dVal, int iPrec, int iLen, bool bRightAdjust)
        {
            // F format has no group separators, so the width counts only the sign, digits and
            // point.
            string sRet = "";
            string result = Double2String(dVal, iPrec, true);
            // length of the result
            int dLen = result.Length;

            // An over-long value becomes one space plus iLen−1 asterisks, keeping the width at
            // iLen for iLen ≥ 1. Example: Fmt(12345.678, 2, 6) gives " *****".
            if (iLen < dLen)
            {
                sRet = " ";
                for (int i = 1; i < iLen; i++)
                {
                    sRet += "*";
                }
            }
            else                        // more space available
            {
                if (bRightAdjust)                           // Right adjust the value
                {
                    // Example: Fmt(3.14159, 2, 8) gives "    3.14".
                    sRet += GetSpacedString(iLen - dLen);
                    sRet += result;
                }
                else                    // Left adjust the value
                {
                    sRet += result;
                    // Add the rest with spaces
                    sRet += GetSpacedString(iLen - dLen);
                }
            }
            return sRet;
        }

        /// <summary>
        /// Parse a string in a number
        /// </summary>
        /// <param name="text">double in text format</param>
        public static double ParseDouble(string text)
        {
            double dRet = 0;
            try
            {
                // The text is parsed in the current culture. Null or unparsable text also yields
                // 0, because the exception is caught, so callers cannot tell bad input from zero.
                if (text != "")
                    dRet = double.Parse(text);
                else
                    dRet = 0.0;
            }
            catch { }

            return dRet;
        }

        /// <summary>
        /// Remove extra Load Case contents from the data object if more than previously defined number of Load Cases
        /// </summary>
        /// <param name="data">The data with data.</param>
        public static void RemoveExtraLoadCases(Data data)
        {
            var lcs = data.LoadcaseData;
            int iLoadCaseRead = lcs.Count;
            var lds = new List<LoadData>();
            //remove last extra LC's
            if (iLoadCaseRead > MaxLoadcaseNum)
            {
                lds.AddRange(lcs.TakeWhile(d => d != null).Take(MaxLoadcaseNum));
                data.LoadcaseData = lds;
            }
        }

        #region Common methods

        /// <summary>
        /// Creates a new Data object.
        /// </summary>
        /// <returns>a new object of type Data.</returns>
        public static Data CreateObject()
        {
            Data data = new Data();
            data.OnSerialize();
            return data;
        }

        /// <summary>
        /// Gets the specified data.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <returns>the data.</returns>
        public static Data GetData(string filename)
        {
            // A null or empty name returns null. Otherwise the object goes through CreateObject
            // before Load.
            if (!String.IsNullOrEmpty(filename))
            {
                var data = CreateObject();
                data.Load(filename);
                return data;
            }
            return null;
        }

        /// <summary>
        /// Gets the criteria value.
        /// </summary>
        public static string GetCriteriaValue(double value)
        {
            // The bounds are strict: 0, 1, negatives and NaN all give CriteriaNotOK.
            return (value < 1 && value > 0) ? CriteriaOK : CriteriaNotOK;
        }

        /// <summary>
        /// Combinations not listed leave a and b at 0. In each row the final else takes whichever
        /// quality is not named. Case-hardened and flame-hardened steels ignore the treatment.
        /// </summary>
        public static void GetConstantsForAllowableStressNumberIso(MaterialTypeIso mat, MaterialQualityIso quality, TreatmentIso treatment, out double a, out double b, double hardness = 0)
        {
            a = b = 0;
            if (mat == MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel && treatment == TreatmentIso.WroughtNormalizedLowCarbonSteels)   // Normalized low carbon steels | Wrought normalized low carbon steels
            {
                if (quality == MaterialQualityIso.ME)
                {
                    a = 1.52;
                    b = 250;
                }
                else
                {
                    a = 1.0;
                    b = 190;
                }
            }
            else if (mat == MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel && treatment == TreatmentIso.CastSteels)    // Normalized low carbon steels | Cast steels
            {
                if (quality == MaterialQualityIso.ME)
                {
                    a = 1.143;
                    b = 237;
                }
                else
                {
                    a = 0.986;
                    b = 131;
                }
            }
            else if (mat == MaterialTypeIso.CastIronMaterials && treatment == TreatmentIso.BlackMalleaCastIron)  // Cast iron materials | Black mallea cast iron
            {
                if (quality == MaterialQualityIso.ME)
                {
                    a = 1.333;
                    b = 267;
                }
                else
                {
                    a = 1.371;
                    b = 143;
                }
            }
            else if (mat == MaterialTypeIso.CastIronMaterials && ((treatment == TreatmentIso.NodularCastIronBainitic) || (treatment == TreatmentIso.NodularCastIronFerritic) || (treatment == TreatmentIso.NodularCastIronPerlitic))) // Cast iron materials | Nodular cast iron bainitic, ferritic, or perlitic specimen
            {
                if (quality == MaterialQualityIso.ME)
                {
                    a = 1.5;
                    b = 250;
                }
                else
                {
                    a = 1.434;
                    b = 211;
                }
            }
            else if (mat == MaterialTypeIso.CastIronMaterials && treatment == TreatmentIso.GreyCastIron)               // Cast iron materials | Grey cast iron
            {
                if (quality == MaterialQualityIso.ME)
                {
                    a = 1.465;
                    b = 122;
                }
                else
                {
                    a = 1.033;
                    b = 132;
                }
            }

            else if (mat == MaterialTypeIso.ThroughHardenedWroughtSteel && treatment == TreatmentIso.CarbonSteels)      // Through hardened wrought steels | Carbon steels
            {
                if (quality == MaterialQualityIso.ME)
                {
                    a = 0.838;
                    b = 432;
                }
                else if (quality == MaterialQualityIso.MQ)
                {
                    a = 0.925;
                    b = 360;
                }
                else
                {
                    a = 0.963;
                    b = 283;
                }

            }

            else if (mat == MaterialTypeIso.ThroughHardenedWroughtSteel && treatment == TreatmentIso.AlloySteels)       // Through hardened wrought steels | Alloy steels
            {
                if (quality == MaterialQualityIso.ME)
                {
                    a = 2.213;
                    b = 260;
                }
                else if (quality == MaterialQualityIso.MQ)
                {
                    a = 1.313;
                    b = 373;
                }
                else
                {
                    a = 1.313;
                    b = 188;
                }
            }
            else if (mat == MaterialTypeIso.ThroughHardendedCastSteel && treatment == TreatmentIso.CarbonSteels)    // Through hardened cast steels | Carbon steels
            {
                if (quality == MaterialQualityIso.ME)
                {
                    a = 0.951;
                    b = 345;
                }
                else
                {
                    a = 0.831;
                    b = 300;
                }
            }

            else if (mat == MaterialTypeIso.ThroughHardendedCastSteel && treatment == TreatmentIso.AlloySteels)            // Through hardened cast steels | Alloy steels
            {
                if (quality == MaterialQualityIso.ME)
                {
                    a = 1.350;
                    b = 356;
                }
                else
                {
                    a = 1.276;
                    b = 298;
                }
            }

            else if (mat == MaterialTypeIso.CaseHardenedWroughtSteel)                                                        // Case hardened wrought steel
            {
                // a is 0 where the table holds a single value per quality, and b carries it.
                a = 0;
                if (quality == MaterialQualityIso.ML)
                {
                    b = 1300;
                }
                else if (quality == MaterialQualityIso.MQ)
                {
                    b = 1500;
                }
                else
                {
                    b = 1650;
                }
            }
            else if (mat == MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels)                                      // Flame or induction hardened wrought and cast steels
            {
                if (quality == MaterialQualityIso.ML)
                {
                    a = 0.74;
                    b = 602;
                }
                else if (quality == MaterialQualityIso.MQ)
                {
                    a = 0.541;
                    b = 882;
                }
                else
                {
                    a = 0.505;
                    b = 1013;
                }
            }
            else if (mat == MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride &&
                treatment == TreatmentIso.NitridingSteels)                                                                          // Nitrided steels or nitriding steels
            {
                a = 0;
                if (quality == MaterialQualityIso.ML)
                {
                    b = 1125;
                }
                else if (quality == MaterialQualityIso.MQ)
                {
                    b = 1250;
                }
                else
                {
                    b = 1450;
                }
            }
            else if (mat == MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride &&
                treatment == TreatmentIso.ThroughHardeningSteels)                                                                           // Nitrided steels or through hardening steels
            {
                a = 0;
                if (quality == MaterialQualityIso.ML)
                {
                    b = 788;
                }
                else if (quality == MaterialQualityIso.MQ)
                {
                    b = 998;
                }
                else
                {
                    b = 1217;
                }
            }
            else if (mat == MaterialTypeIso.WroughtSteelsNitrocarburized &&
                treatment == TreatmentIso.ThroughHardeningSteels)                                      // Wrought steels nitrocarburized
            {
                double sigmaF_3E5 = 0;
                a = 0;
                if (quality == MaterialQualityIso.ML)               // no more than ML
                {
                    sigmaF_3E5 = 650;       // units in N/mm2
                    b = sigmaF_3E5;
                }
                else
                {
                    // ML ignores hardness. MQ and ME split at hardness 450.
                    if (hardness < 450)
                    {
                        a = 1.167;
                        b = 425;
                    }
                    else
                    {
                        sigmaF_3E5 = 950;           // not so strict as ML
                        b = sigmaF_3E5;
                    }
                }
            }
        }

        /// <summary>
        /// Combinations not listed leave a and b at 0, and the final else in each row takes the
        /// quality not named.
        /// </summary>
        public static void GetConstantsForNominalStressNumberIso(MaterialTypeIso mat, MaterialQualityIso quality, TreatmentIso treatment, out double a, out double b, double hardness = 0)
        {
            a = b = 0;
            if (mat == MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel && treatment == TreatmentIso.WroughtNormalizedLowCarbonSteels)   // Normalized low carbon steels | Wrought normalized low carbon steels
            {
                if (quality == MaterialQualityIso.ME)
                {
                    a = 0.386;
                    b = 147;
                }
                else
                {
                    a = 0.455;
                    b = 69;
                }
            }
            else if (mat == MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel && treatment == TreatmentIso.CastSteels)    // Normalized low carbon steels | Cast steels
            {
                if (quality == MaterialQualityIso.ME)
                {
                    a = 0.254;
                    b = 137;
                }
                else
                {
                    a = 0.313;
                    b = 62;
                }
            }
            else if (mat == MaterialTypeIso.CastIronMaterials && treatment == TreatmentIso.BlackMalleaCastIron)  // Cast iron materials | Black mallea cast iron
            {
                if (quality == MaterialQualityIso.ME)
                {
                    a = 0.403;
                    b = 128;
                }
                else
                {
                    a = 0.345;
                    b = 77;
                }
            }
            else if (mat == MaterialTypeIso.CastIronMaterials && ((treatment == TreatmentIso.NodularCastIronBainitic) || (treatment == TreatmentIso.NodularCastIronFerritic) || (treatment == TreatmentIso.NodularCastIronPerlitic))) // Cast iron materials | Nodular cast iron bainitic, ferritic, or perlitic specimen
            {
                if (quality == MaterialQualityIso.ME)
                {
                    a = 0.380;
                    b = 134;
                }
                else
                {
                    a = 0.350;
                    b = 119;
                }
            }
            else if (mat == MaterialTypeIso.CastIronMaterials && treatment == TreatmentIso.GreyCastIron)         // Cast iron materials | Grey cast iron
            {
                if (quality == MaterialQualityIso.ME)
                {
                    a = 0.200;
                    b = 53;
                }
                else
                {
                    a = 0.256;
                    b = 8;
                }
            }
            else if (mat == MaterialTypeIso.ThroughHardenedWroughtSteel && treatment == TreatmentIso.CarbonSteels)      // Through hardened wrought steels | Carbon steels
            {
                if (quality == MaterialQualityIso.ME)
                {
                    a = 0.283;
                    b = 202;
                }
                else if (quality == MaterialQualityIso.MQ)
                {
                    a = 0.240;
                    b = 163;
                }
                else
                {
                    a = 0.250;
                    b = 108;
                }

            }

            else if (mat == MaterialTypeIso.ThroughHardenedWroughtSteel && treatment == TreatmentIso.AlloySteels)       // Through hardened wrought steels | Alloy steels
            {
                if (quality == MaterialQualityIso.ME)
                {
                    a = 0.358;
                    b = 231;
                }
                else if (quality == MaterialQualityIso.MQ)
                {
                    a = 0.425;
                    b = 187;
                }
                else
                {
                    a = 0.423;
                    b = 104;
                }
            }
            else if (mat == MaterialTypeIso.ThroughHardendedCastSteel && treatment == TreatmentIso.CarbonSteels)    // Through hardened cast steels | Carbon steels
            {
                if (quality == MaterialQualityIso.ME)
                {
                    a = 0.286;
                    b = 167;
                }
                else
                {
                    a = 0.224;
                    b = 117;
                }
            }

            else if (mat == MaterialTypeIso.ThroughHardendedCastSteel && treatment == TreatmentIso.AlloySteels)            // Through hardened cast steels | Alloy steels
            {
                if (quality == MaterialQualityIso.ME)
                {
                    a = 0.356;
                    b = 186;
                }
                else
                {
                    a = 0.364;
                    b = 161;
                }
            }
            else if (mat == MaterialTypeIso.CaseHardenedWroughtSteel)                                                        // Case hardened wrought steel
            {
                a = 0.0;

                if (quality == MaterialQualityIso.ML)
                {
                    b = 312;
                }
                else if (quality == MaterialQualityIso.MQ)
                {
                    // MQ picks b by treatment, and any treatment other than the two core-hardness
                    // rows gets 500.
                    if (treatment == TreatmentIso.CoreHardnessGreaterThan25HrcLower)
                    {
                        b = 425;
                    }
                    else if (treatment == TreatmentIso.CoreHardnessGreaterThan25HrcHigher)
                    {
                        b = 461;
                    }
                    else
                    {
                        b = 500;
                    }
                }
                else
                {
                    b = 525;
                }
            }
            else if (mat == MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels)                                      // Flame or induction hardened wrought and cast steels
            {
                if (quality == MaterialQualityIso.ML)
                {
                    a = 0.305;
                    b = 76;
                }
                else if (quality == MaterialQualityIso.MQ)
                {
                    // MQ splits at hardness 570, while ML and ME ignore hardness.
                    if (hardness < 570)
                    {
                        a = 0.138;
                        b = 290;
                    }
                    else
                    {
                        a = 0.0;
                        b = 369;
                    }
                }
                else
                {
                    a = 0.271;
                    b = 237;
                }
            }
            else if (mat == MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride &&
                treatment == TreatmentIso.NitridingSteels)                                                                          // Nitrided steels or nitriding steels
            {
                a = 0.0;
                if (quality == MaterialQualityIso.ML)
                {
                    b = 270;
                }
                else if (quality == MaterialQualityIso.MQ)
                {
                    b = 420;
                }
                else
                {
                    b = 468;
                }
            }
            else if (mat == MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride &&
                treatment == TreatmentIso.ThroughHardeningSteels)                                                                           // Nitrided steels or through hardening steels
            {
                a = 0.0;
                if (quality == MaterialQualityIso.ML)
                {
                    b = 258;
                }
                else if (quality == MaterialQualityIso.MQ)
                {
                    b = 363;
                }
                else
                {
                    b = 432;
                }
            }
            else if (mat == MaterialTypeIso.WroughtSteelsNitrocarburized &&
                treatment == TreatmentIso.ThroughHardeningSteels)                                      // Wrought steels nitrocarburized
            {
                if (quality == MaterialQualityIso.ML)
                {
                    a = 0.0;
                    b = 224;
                }
                else
                {
                    if (hardness < 450)
                    {
                        a = 0.653;
                        b = 94;
                    }
                    else
                    {
                        a = 0.0;
                        b = 388;               // not so strict as ML
                    }
                }
            }
        }

        /// <summary>
        /// Interpolates between two points, on a logarithmic scale unless stated otherwise.
        /// </summary>
        /// <param name="x1">first x value</param>
        /// <param name="x2">second x value</param>
        /// <param name="y1">value at x1</param>
        /// <param name="y2">value at x2</param>
        /// <param name="x">x value to interpolate at</param>
        /// <param name="isInLog">interpolate on a logarithmic scale</param>
        /// <returns>the interpolated value</returns>
        public static double LinearInterpolate(double x1, double x2, double y1, double y2, double x, bool isInLog = true)
        {
            // Log mode fits y = c·x^k through both points and extrapolates beyond them. Any
            // non-positive input returns 0, with no linear fallback. Example: (1E+05, 1.6) and
            // (5E+07, 1) at 1E+07 give 1.129.
            double ret = 0;
            if (isInLog && x1 > 0 && x2 > 0 && y1 > 0 && y2 > 0 && x > 0)
            {
                ret = Math.Pow(x2 / x, Math.Log10(y1 / y2) / Math.Log10(x2 / x1)) * y2;
            }
            else if (!isInLog && Math.Abs(x1 - x2) > 1.0E-06)
            {
                // Example: (0, 0) and (10, 100) at 2.5 give 25. When x1 and x2 lie within 1E-06 of
                // each other the result is 0.
                ret = (y1 * (x - x2) - y2 * (x - x1)) / (x1 - x2);
            }
            return ret;
        }

        /// <summary>
        /// calculate the life factor for contact stress with input parameters
        /// </summary>
        /// <param name="mat">mat type</param>
        /// <param name="treatment">treatment type</param>
        /// <param name="loadcycles">load cycles</param>
        /// <param name="lifeFactors">static and endurance life factors</param>
        /// <param name="sigmaStatic">permissible stress static</param>
        /// <param name="sigmaRef">permissible stress for endurance</param>
        /// <param name="useTheoriticalLifeFactorStatic">use theortical life factor for static KNucStatic</param>
        /// <param name="AllowLimitedPitting">calculate life factor under limited pitting</param>
        /// <returns>life factor of contact stress</returns>
        public static double GetLifeFactorForContactStress(MaterialTypeIso mat, TreatmentIso treatment, double loadcycles, double[] lifeFactors,
            double sigmaStatic = 0, double sigmaRef = 0, bool useTheoriticalLifeFactorStatic = false, bool AllowLimitedPitting = false)
        {
            double ret = 0;

            // lifeFactors needs at least three entries. A non-positive entry selects a default:
            // the static value from DataUtility, 1.3 at 1E+07 and 0.92 at 1E+10.
            double KNucStatic = (lifeFactors[0] <= 0) ? DataUtility.GetDefaultZnStaticFactorISO(mat, treatment) : lifeFactors[0];
            // KNucEndur only shapes the limited-pitting curve, where it is passed on as zN1E7. The
            // other calls pass it with limitedPitting false, and there it has no effect.
            double KNucEndur = (lifeFactors[1] <= 0) ? (1.3) : lifeFactors[1];
            double KNucEndurRef = (lifeFactors[2] <= 0) ? (0.92) : lifeFactors[2];

            double zN_7E6 = 1;
            double zN_9E8 = 1;

            // When both stresses are positive, their ratio replaces the static factor unless the
            // theoretical value is requested. The same pair also switches the middle segments
            // below from interpolation to the power law.
            if (!useTheoriticalLifeFactorStatic && sigmaStatic > 0 && sigmaRef > 0)
                KNucStatic = sigmaStatic / sigmaRef;

            var group = DataUtility.ClassifyZnCurveGroup(mat, treatment);
            if (group == MaterialGroupEnum.GroupZnCurve1and2)
            {
                // Knee cycles are 6E+05, 1E+07, 1E+09 and 1E+10. At or below the first knee the
                // static factor is returned as is.
                if (AllowLimitedPitting)
                {
                    if (loadcycles <= 6.0E+05)
                    {
                        ret = KNucStatic;
                    }
                    else if (loadcycles > 6.0E+05 && loadcycles <= 1.0E+07)
                    {
                        if (sigmaStatic > 0 && sigmaRef > 0)
                        {
                            double exp;
                            var cyles = GetRefLoadCyclesContactStressIsoLimitedLife(mat, treatment, sigmaStatic, sigmaRef, out exp, true, true, KNucEndur);
                            ret = Math.Pow(cyles / loadcycles, exp);
                        }
                        else
                            ret = LinearInterpolate(6.0E+05, 1.0E+07, KNucStatic, KNucEndur, loadcycles);
                    }
                    else if (loadcycles > 1.0E+07 && loadcycles < 1.0E+09)
                    {
                        if (sigmaStatic > 0 && sigmaRef > 0)
                        {
                            double exp;
                            var cyles = GetRefLoadCyclesContactStressIsoLimitedLife(mat, treatment, sigmaStatic, sigmaRef, out exp, true, false, KNucEndur);
                            ret = Math.Pow(cyles / loadcycles, exp);
                        }
                        else
                            ret = LinearInterpolate(1.0E+07, 1.0E+09, KNucEndur, zN_9E8, loadcycles);
                    }
                    else if (loadcycles >= 1.0E+09)
                    {
                        ret = LinearInterpolate(1.0E+09, 1.0E+10, zN_9E8, KNucEndurRef, loadcycles);
                    }
                }
                else
                {
                    // Knee cycles are 1E+05, 5E+07 and 1E+10.
                    if (loadcycles <= 1.0E+05)
                    {
                        ret = KNucStatic;
                    }
                    else if (loadcycles > 1.0E+05 && loadcycles <= 5.0E+07)
                    {
                        // Without stresses the segment is interpolated on log–log axes. Example: a
                        // static factor of 1.6 falling to 1 between 1E+05 and 5E+07 gives 1.129 at
                        // 1E+07.
                        if (sigmaStatic > 0 && sigmaRef > 0)
                        {
                            double exp;
                            var cyles = GetRefLoadCyclesContactStressIsoLimitedLife(mat, treatment, sigmaStatic, sigmaRef, out exp, false, false, KNucEndur);
                            ret = Math.Pow(cyles / loadcycles, exp);
                        }
                        else
                            ret = LinearInterpolate(1.0E+05, 5.0E+07, KNucStatic, zN_7E6, loadcycles);
                    }
                    else if (loadcycles > 5.0E+07)
                    {
                        // Past 1E+10 the same line keeps being extrapolated rather than held at
                        // KNucEndurRef.
                        ret = LinearInterpolate(5.0E+07, 1.0E+10, zN_7E6, KNucEndurRef, loadcycles);
                    }
                }
            }
            else if (group == MaterialGroupEnum.GroupZnCurve3)
            {
                if (useTheoriticalLifeFactorStatic || sigmaStatic * sigmaRef <= 0)
                {
                    KNucStatic = (lifeFactors[0] <= 0) ? DataUtility.GetDefaultZnStaticFactorISO(mat, treatment) : lifeFactors[0];
                }
                // Groups 3 and 4 share knees at 1E+05, 2E+06 and 1E+10.
                if (loadcycles <= 1.0E+05)
                {
                    ret = KNucStatic;
                }
                else if (loadcycles > 1.0E+05 && loadcycles <= 2.0E+06)
                {
                    if (sigmaStatic > 0 && sigmaRef > 0)
                    {
                        double exp;
                        var cyles = GetRefLoadCyclesContactStressIsoLimitedLife(mat, treatment, sigmaStatic, sigmaRef, out exp, false, false, KNucEndur);
                        ret = Math.Pow(cyles / loadcycles, exp);
                    }
                    else
                        ret = LinearInterpolate(1.0E+05, 2.0E+06, KNucStatic, zN_7E6, loadcycles);
                }
                else if (loadcycles > 2.0E+06)
                {
                    ret = LinearInterpolate(2.0E+06, 1.0E+10, zN_7E6, KNucEndurRef, loadcycles);
                }
            }
            else if (group == MaterialGroupEnum.GroupZnCurve4)
            {
                if (useTheoriticalLifeFactorStatic || sigmaStatic * sigmaRef <= 0)
                {
                    KNucStatic = (lifeFactors[0] <= 0) ? DataUtility.GetDefaultZnStaticFactorISO(mat, treatment) : lifeFactors[0];
                }
                if (loadcycles <= 1.0E+05)
                {
                    ret = KNucStatic;
                }
                else if (loadcycles > 1.0E+05 && loadcycles <= 2.0E+06)
                {
                    if (sigmaStatic > 0 && sigmaRef > 0)
                    {
                        double exp;
                        var cyles = GetRefLoadCyclesContactStressIsoLimitedLife(mat, treatment, sigmaStatic, sigmaRef, out exp, false, false, KNucEndur);
                        ret = Math.Pow(cyles / loadcycles, exp);
                    }
                    else
                        ret = LinearInterpolate(1.0E+05, 2.0E+06, KNucStatic, zN_7E6, loadcycles);
                }
                else if (loadcycles > 2.0E+06)
                {
                    ret = LinearInterpolate(2.0E+06, 1.0E+10, zN_7E6, KNucEndurRef, loadcycles);
                }
            }

            // Material groups outside the three handled return 0.
            return ret;
        }

        /// <summary>
        /// Combinations not listed, such as cast iron with a steel treatment, also get 2.06E+05.
        /// </summary>
        public static double DefaultElasticityModulus(MaterialTypeIso mat, TreatmentIso treatment)
        {
            double ret = 2.06E+05;
            if ((mat == MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel && treatment == TreatmentIso.WroughtNormalizedLowCarbonSteels) ||
                 mat == MaterialTypeIso.ThroughHardenedWroughtSteel || mat == MaterialTypeIso.CaseHardenedWroughtSteel || mat == MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels ||
                 mat == MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride || mat == MaterialTypeIso.WroughtSteelsNitrocarburized)
            {
                ret = 2.06E+05;
            }
            else if (mat == MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel && treatment == TreatmentIso.CastSteels)
            {
                ret = 2.02E+05;
            }
            else if (mat == MaterialTypeIso.CastIronMaterials && (treatment == TreatmentIso.NodularCastIronFerritic || treatment == TreatmentIso.NodularCastIronBainitic || treatment == TreatmentIso.NodularCastIronPerlitic || treatment == TreatmentIso.BlackMalleaCastIron))
            {
                ret = 1.73E+05;
            }
            else if (mat == MaterialTypeIso.CastIronMaterials && treatment == TreatmentIso.GreyCastIron)
            {
                ret = 1.18E+05;
            }
            return ret;
        }

        /// <summary>
        /// Permissble stress for iso 6336 Method B Figure 67
        /// </summary>
        /// <param name="sigmaHlim">allowable stress number</param>
        /// <param name="zNt">life factor</param>
        /// <param name="zL">lubricant factor</param>
        /// <param name="zV">speed factor</param>
        /// <param name="zR">roughness factor</param>
        /// <param name="zW">hardness factor</param>
        /// <param name="zX">size factor</param>
        /// <param name="sHmin">minimum safety factor</param>
        /// <returns></returns>
        public static double PermissibleContactStressIso(double sigmaHlim, double zNt, double zL, double zV, double zR,
            double zW, double zX, double sHmin)
        {
            // A non-positive safety factor returns 0 instead of dividing. Example: 1500 with all
            // factors 1 and sHmin 1.2 gives 1250.
            if (sHmin > 0)
                return sigmaHlim * zNt * zL * zV * zR * zW * zX / sHmin;
            return 0;
        }

        public static double GetRefLoadCyclesContactStressIso(MaterialTypeIso mat, TreatmentIso treatment)
        {
            double exp;
            // Only the cycle count is of use here, because with zero stresses the exponent stays
            // 0. The result is 5E+07 for group 1 and 2, 2E+06 for groups 3 and 4, and 0 otherwise.
            return GetRefLoadCyclesContactStressIso(mat, treatment, 0.0, 0.0, 0.0, true, out exp, false, true);
        }

        public static double GetRefLoadCyclesContactStressIsoLimitedLife(MaterialTypeIso mat, TreatmentIso treatment,
            double sigmaStatic, double sigmaRef, out double exp, bool limitedPitting, bool LifeFactorInFirstSlope, double zN1E7)
        {
            return GetRefLoadCyclesContactStressIso(mat, treatment, sigmaStatic, sigmaRef, 0, true, out exp, limitedPitting, LifeFactorInFirstSlope, zN1E7);
        }

        public static double GetRefLoadCyclesContactStressIsoEnduranceLife(MaterialTypeIso mat, TreatmentIso treatment,
            double zn10, out double exp, bool limitedPitting)
        {
            return GetRefLoadCyclesContactStressIso(mat, treatment, 0, 0, zn10, false, out exp, limitedPitting);
        }

        private static double GetRefLoadCyclesContactStressIso(MaterialTypeIso mat, TreatmentIso treatment,
            double sigmaStatic, double sigmaRef, double zn10, bool isLimitLife, out double exp, bool limitedPitting = false, bool LifeFactorInFirstSlope = true, double zn1E7 = 1.3)
        {
            // Groups other than the three handled return 0 cycles and exponent 0. The limited-life
            // exponent also stays 0 unless sigmaRef·sigmaStatic is positive.
            double retCycles = 0;
            exp = 0;
            var group = DataUtility.ClassifyZnCurveGroup(mat, treatment);
            if (group == MaterialGroupEnum.GroupZnCurve1and2)
            {
                if (limitedPitting)
                {
                    if (!isLimitLife)
                    {
                        retCycles = 1.0E+09;
                        // This is the endurance segment from 1 at the knee down to zn10 at 1E+10.
                        // For zn10 = 0.92 starting at 1E+09 the slope is 0.0362.
                        exp = CalculateTheSnCurveSlope(1, zn10, 1.0E+09, 1.0E+10);
                    }
                    else if (sigmaRef * sigmaStatic > 0)
                    {
                        // 1.3 is also the default zn1E7 of the private overload and the default
                        // KNucEndur of GetLifeFactorForContactStress. Values within 1E-06 of it
                        // take the fixed exponents.
                        if (Math.Abs(zn1E7 - 1.3) < 1.0E-06)
                        {
                            if (LifeFactorInFirstSlope)
                            {
                                // Example with ratio 1.6: exp = 0.3705 × 0.2041 = 0.0756.
                                // (3E+08/6E+05)^0.0756 = 1.60 at 6E+05, and the factor reaches 1
                                // at 3E+08.
                                retCycles = 3E+08;
                                exp = 0.3705 * Math.Log10(sigmaStatic / sigmaRef);
                            }
                            else
                            {
                                // Example with ratio 1.6: exp = 0.2791 × 0.2041 = 0.0570.
                                // (1E+09/1E+07)^0.0570 = 1.30 at 1E+07, and the factor reaches 1
                                // at 1E+09.
                                retCycles = 1.0E+09;
                                exp = 0.2791 * Math.Log10(sigmaStatic / sigmaRef);
                            }
                        }
                        else
                        {
                            // For an endurance factor other than 1.3 the curve is built from
                            // slopes rather than fixed exponents. In both branches below, the
                            // exponent handed back works out equal to exp1.
                            double _zn1e7 = sigmaRef * zn1E7;

                            // exp1 is the slope from the static ratio at 6E+05 to zn1E7 at 1E+07,
                            // and retCycles is where that line reaches 1. Then (retCycles/N)^exp
                            // gives sigmaStatic/sigmaRef at 6E+05 and zn1E7 at 1E+07. Example with
                            // ratio 1.6 and zn1E7 1.3: exp1 = log10(1.231)/log10(16.67) = 0.0738,
                            // and retCycles is about 3.5E+08.
                            if (LifeFactorInFirstSlope)
                            {
                                var exp1 = CalculateTheSnCurveSlope(sigmaStatic, _zn1e7, 6E+05, 1.0E+07);
                                retCycles = 600000 * Math.Pow(sigmaStatic / sigmaRef, 1.0 / exp1);
                                exp = 1 / Math.Log10(retCycles / 6E+05) * Math.Log10(sigmaStatic / sigmaRef);
                            }
                            else
                            {
                                // exp1 becomes log10(zn1E7)/2, the slope from zn1E7 at 1E+07 to 1
                                // at 1E+09. exp2 holds the cycle count where that line meets the
                                // static ratio, and the resulting exponent equals exp1. Example:
                                // zn1E7 of 1.6 gives 0.1021, so the factor is 1.6 at 1E+07 and 1
                                // at 1E+09.
                                retCycles = 1.0E+09;
                                var exp1 = CalculateTheSnCurveSlope(_zn1e7, sigmaRef, 1.0E+07, retCycles);
                                var exp2 = 1.0E+09 * (1 / Math.Pow(sigmaStatic / sigmaRef, 1.0 / exp1));    // inverse because we calulate from sigmaRef
                                exp = 1 / Math.Log10(retCycles / exp2) * Math.Log10(sigmaStatic / sigmaRef);
                            }
                        }
                    }
                }
                else
                {
                    retCycles = 5e+07;
                    if (!isLimitLife)
                    {
                        // Example: zn10 = 0.92 from 5E+07 to 1E+10 gives a slope of 0.0157.
                        exp = CalculateTheSnCurveSlope(1, zn10, retCycles, 1.0E+10);
                    }
                    else if (sigmaRef * sigmaStatic > 0)
                    {
                        // Example with ratio 1.6: exp = 0.0756, and (5E+07/1E+05)^0.0756 = 1.60.
                        // So the factor equals the static ratio at 1E+05 and 1 at 5E+07.
                        exp = 0.3705 * Math.Log10(sigmaStatic / sigmaRef);
                    }
                }
            }
            else if (group == MaterialGroupEnum.GroupZnCurve3)
            {
                retCycles = 2.0E+06;
                if (!isLimitLife)
                {
                    exp = CalculateTheSnCurveSlope(1, zn10, retCycles, 1.0E+10);
                }
                else if (sigmaRef * sigmaStatic > 0)
                {
                    // Example with ratio 1.6: exp = 0.7686 × 0.2041 = 0.1569, and
                    // (2E+06/1E+05)^0.1569 = 1.60 at 1E+05.
                    exp = 0.7686 * Math.Log10(sigmaStatic / sigmaRef);
                }
            }
            else if (group == MaterialGroupEnum.GroupZnCurve4)
            {
                retCycles = 2.0E+06;
                if (!isLimitLife)
                {
                    exp = CalculateTheSnCurveSlope(1, zn10, retCycles, 1.0E+10);
                }
                else if (sigmaRef * sigmaStatic > 0)
                {
                    exp = 0.7686 * Math.Log10(sigmaStatic / sigmaRef);
                }
            }
            return retCycles;
        }

        public static double GetSnCurveSlopeToothrootStressLimitedLife(MaterialTypeIso mat, TreatmentIso treatment, double znStatic, bool isIso10300 = false)
        {
            double ret = 0;
            // A zero or negative static factor gives 0. The two coefficients match the tooth-root
            // exponents in GetLifeFactorForToothRootStress.
            if (znStatic > 0)
            {
                if (DataUtility.ClassifyYnCurveGroup(mat, treatment) == MaterialGroupEnum.GroupYnCurve1)
                    ret = 0.4037 * Math.Log10(znStatic);
                else
                    ret = 0.2876 * Math.Log10(znStatic);
            }
            return ret;
        }

        /// <summary>
        /// This is the slope on log–log axes, positive when y falls as n rises. Example: 1 to 0.92
        /// between 5E+07 and 1E+10 gives 0.0157. It returns 0 when y2 or n1 is non-positive or the
        /// points coincide.
        /// </summary>
        public static double CalculateTheSnCurveSlope(double y1, double y2, double n1, double n2)
        {
            double msn = 0;
            if (y2 > 0 && n1 > 0 && Math.Abs(y1 - y2) > 1.0E-06 && Math.Abs(n1 - n2) > 1.0E-06)
            {
                msn = Math.Log10(y1 / y2)
                    / Math.Log10(n2 / n1);
            }
            return msn;
        }

        /// <summary>
        /// calculate the life factor for tooth root stress with input parameters
        /// </summary>
        /// <param name="mat">mat type</param>
        /// <param name="treatment">treatment type</param>
        /// <param name="loadcycles">load cycles</param>
        /// <param name="lifeFactors">static and endurance life factors</param>
        /// <param name="sigFpst">permissible stress static</param>
        /// <param name="sigFp">permissible stress for endurance</param>
        /// <param name="isIso10300">calculate under iso 10300 rules</param>
        /// <param name="useTheoriticalLifeFactorStatic">use theortical life factor for static YNT</param>
        /// <returns></returns>
        public static double GetLifeFactorForToothRootStress(MaterialTypeIso mat, TreatmentIso treatment, double loadcycles, double[] lifeFactors,
            double sigFpst = 0, double sigFp = 0, bool isIso10300 = false, bool useTheoriticalLifeFactorStatic = false)
        {
            double ret = 0;

            // lifeFactors needs at least two entries. A non-positive entry selects the DataUtility
            // static value or 0.92 at 1E+10.
            double YNT = (lifeFactors[0] <= 0) ? DataUtility.GetDefaultYnStaticFactorISO(mat, treatment) : lifeFactors[0];
            double YNTEndur = (lifeFactors[1] <= 0) ? (0.92) : lifeFactors[1];

            var zN_3E6 = 1;

            if (!useTheoriticalLifeFactorStatic && sigFp * sigFpst > 0)
            {
                YNT = sigFpst / sigFp;
            }

            var group = DataUtility.ClassifyYnCurveGroup(mat, treatment);
            // The first knee is 1E+04 for group 1 and 1E+03 for groups 2 to 4. It must stay in
            // step with GetStaticKnucleCyclesForToothRootStress.
            if (group == MaterialGroupEnum.GroupYnCurve1)
            {
                if (loadcycles <= 1.0E+04)
                {
                    ret = YNT;
                }
                else if (loadcycles > 1.0E+04 && loadcycles <= 3.0E+06)
                {
                    if (sigFp * sigFpst > 0)
                    {
                        // Example with sigFpst/sigFp = 2.5: exp = 0.1607. The factor is 2.50 at
                        // 1E+04, 1.73 at 1E+05 and 1 at 3E+06.
                        var exp = 0.4037 * Math.Log10(sigFpst / sigFp);
                        ret = Math.Pow(3.0E+06 / loadcycles, exp);
                    }
                    else
                        ret = LinearInterpolate(1.0E+04, 3.0E+06, YNT, zN_3E6, loadcycles);
                }
                else if (loadcycles > 3.0E+06)
                {
                    ret = LinearInterpolate(3.0E+06, 1.0E+10, zN_3E6, YNTEndur, loadcycles);
                }
            }
            else if ((group == MaterialGroupEnum.GroupYnCurve2) ||
                     (group == MaterialGroupEnum.GroupYnCurve3) ||
                     (group == MaterialGroupEnum.GroupYnCurve4))
            {
                if (loadcycles <= 1.0E+03)
                {
                    ret = YNT;
                }
                else if (loadcycles > 1.0E+03 && loadcycles <= 3.0E+06)
                {
                    if (sigFp * sigFpst > 0)
                    {
                        // Example with ratio 2.5: exp = 0.1145, so the factor is 2.50 at 1E+03 and
                        // 1 at 3E+06.
                        var exp = 0.2876 * Math.Log10(sigFpst / sigFp);
                        ret = Math.Pow(3.0E+06 / loadcycles, exp);
                    }
                    else
                        ret = LinearInterpolate(1.0E+03, 3.0E+06, YNT, zN_3E6, loadcycles);
                }
                else if (loadcycles > 3.0E+06)
                {
                    ret = LinearInterpolate(3.0E+06, 1.0E+10, zN_3E6, YNTEndur, loadcycles);
                }
            }

            // Groups other than 1 to 4 return 0.
            return ret;
        }

        /// <summary>
        /// These are the same first-knee cycle counts that GetLifeFactorForToothRootStress uses.
        /// </summary>
        public static double GetStaticKnucleCyclesForToothRootStress(MaterialTypeIso mat, TreatmentIso treatment)
        {
            double ret = 1.0E+03;
            if (DataUtility.ClassifyYnCurveGroup(mat, treatment) == MaterialGroupEnum.GroupYnCurve1)
                ret = 1.0E+04;
            return ret;
        }

        /// <summary>
        /// calculate dx value defined in annex B Table B8 Table B9
        /// </summary>
        /// <param name="mat">mat type</param>
        /// <param name="treatment">treatment type</param>
        /// <param name="sigmaY">yield strength</param>
        /// <param name="sigmaB">ultimate strength</param>
        /// <returns>sliplayer thickness</returns>
        public static double CalculateSliplayerThickness(MaterialTypeIso mat, TreatmentIso treatment, double sigmaY, double sigmaB)
        {
            double sigmaMax, dxMax, sigmaMin, dxMin;
            double ret = 0;
            double sigma = sigmaB;
            // Grey and ferritic nodular cast iron use sigmaB, and the other interpolated rows
            // switch to sigmaY. The interpolation runs on log–log axes from dxMax at sigmaMin to
            // dxMin at sigmaMax and extrapolates outside that range. Unmatched materials give 0.
            if (mat == MaterialTypeIso.CastIronMaterials && (treatment == TreatmentIso.GreyCastIron || treatment == TreatmentIso.NodularCastIronFerritic))
            {
                sigmaMin = 150;
                sigmaMax = 300;
                dxMax = 0.3124;
                dxMin = 0.3095;
                ret = LinearInterpolate(sigmaMin, sigmaMax, dxMax, dxMin, sigma, true);
            }
            else if (mat == MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride || mat == MaterialTypeIso.WroughtSteelsNitrocarburized)
            {
                ret = 0.1005;
            }
            else if (mat == MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel)
            {
                sigma = sigmaY;
                sigmaMin = 300;
                sigmaMax = 400;
                dxMax = 0.0833;
                dxMin = 0.0445;
                ret = LinearInterpolate(sigmaMin, sigmaMax, dxMax, dxMin, sigma, true);
            }
            else if ((mat == MaterialTypeIso.ThroughHardenedWroughtSteel || mat == MaterialTypeIso.ThroughHardendedCastSteel) ||
                (mat == MaterialTypeIso.CastIronMaterials && (treatment == TreatmentIso.BlackMalleaCastIron || treatment == TreatmentIso.NodularCastIronBainitic || treatment == TreatmentIso.NodularCastIronPerlitic)))
            {
                sigma = sigmaY;
                // Adjacent bands share their end values, so dx is continuous at 600 and 800.
                // Example: sigmaY = 700 gives 0.0107.
                if (sigma <= 600)
                {
                    sigmaMin = 500;
                    sigmaMax = 600;
                    dxMax = 0.0281;
                    dxMin = 0.0194;
                    ret = LinearInterpolate(sigmaMin, sigmaMax, dxMax, dxMin, sigma, true);
                }
                else if (sigma <= 800 && sigma > 600)
                {
                    sigmaMin = 600;
                    sigmaMax = 800;
                    dxMax = 0.0194;
                    dxMin = 0.0064;
                    ret = LinearInterpolate(sigmaMin, sigmaMax, dxMax, dxMin, sigma, true);
                }
                else
                {
                    sigmaMin = 800;
                    sigmaMax = 1000;
                    dxMax = 0.0064;
                    dxMin = 0.0014;
                    ret = LinearInterpolate(sigmaMin, sigmaMax, dxMax, dxMin, sigma, true);
                }
            }
            else if (mat == MaterialTypeIso.CaseHardenedWroughtSteel || mat == MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels)
            {
                ret = 0.003;
            }
            return ret;
        }

        /// <summary>
        /// Calculates the relative surface factor for tooth root bending.
        /// </summary>
        /// <param name="mat">mat type</param>
        /// <param name="treatment">treatment type</param>
        /// <param name="rz">average roughness from table B4</param>
        /// <param name="isStatic">returns 1.0 when static</param>
        /// <returns></returns>
        public static double RelativeSurfaceFactorToothBendIso(MaterialTypeIso mat, TreatmentIso treatment, double rz, bool isStatic = false)
        {
            // isStatic takes precedence over the material. Combinations not listed return 0.
            double ret = 0;
            if (isStatic)
                ret = 1.0;
            else if (mat == MaterialTypeIso.ThroughHardendedCastSteel || mat == MaterialTypeIso.ThroughHardenedWroughtSteel ||
                mat == MaterialTypeIso.CaseHardenedWroughtSteel || mat == MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels ||
                (mat == MaterialTypeIso.CastIronMaterials && (treatment == TreatmentIso.NodularCastIronBainitic || treatment == TreatmentIso.BlackMalleaCastIron || treatment == TreatmentIso.NodularCastIronPerlitic)))
            {
                // Example: rz = 10 gives 1.674 − 0.529·11^0.1 = 1.002.
                if (rz < 1.0) ret = 1.12;
                else
                    ret = 1.674 - 0.529 * Math.Pow(rz + 1.0, 0.1);
            }
            else if (mat == MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel)
            {
                if (rz < 1.0) ret = 1.07;
                else
                    ret = 5.306 - 4.203 * Math.Pow(rz + 1.0, 0.01);
            }
            else if (mat == MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride || mat == MaterialTypeIso.WroughtSteelsNitrocarburized ||
                (mat == MaterialTypeIso.CastIronMaterials && (treatment == TreatmentIso.GreyCastIron || treatment == TreatmentIso.NodularCastIronFerritic)))
            {
                if (rz < 1.0) ret = 1.025;
                else
                    ret = 4.299 - 3.259 * Math.Pow(rz + 1.0, 0.0058);
            }
            return ret;
        }

        /// <summary>
        /// calculate value defined in annex B Table B9
        /// </summary>
        /// <param name="mat">mat type</param>
        /// <param name="treatment">treatment type</param>
        /// <param name="module">mn</param>
        /// <param name="isStatic">returns 1.0 when static</param>
        /// <returns>YX</returns>
        public static double SizeFactorYxToothBendIso(MaterialTypeIso mat, TreatmentIso treatment, double module, bool isStatic = false)
        {
            double ret = 0.0;
            // Module 5 or less, or static, returns 1 for every material, even those that give 0
            // above 5. Each formula below equals 1.0 at module 5 and meets its constant at the
            // cut-off: 1.03−0.006·30 = 0.85, 1.05−0.01·25 = 0.8 and 1.075−0.015·25 = 0.7.
            if (module <= 5 || isStatic) return 1.0;
            if ((mat == MaterialTypeIso.NormalizedLowCarbonSteelOrCastSteel ||
                mat == MaterialTypeIso.ThroughHardenedWroughtSteel || mat == MaterialTypeIso.ThroughHardendedCastSteel ||
                (mat == MaterialTypeIso.CastIronMaterials && (treatment == TreatmentIso.NodularCastIronBainitic || treatment == TreatmentIso.NodularCastIronPerlitic || treatment == TreatmentIso.BlackMalleaCastIron))))
            {
                // Example: module 10 gives 1.03 − 0.06 = 0.97.
                if (module < 30)
                {
                    ret = 1.03 - 0.006 * module;
                }
                else if (module >= 30)
                {
                    ret = 0.85;
                }
            }
            else if (mat == MaterialTypeIso.CaseHardenedWroughtSteel ||
                mat == MaterialTypeIso.FlameOrInductionHardenedWroughtAndCastSteels ||
                mat == MaterialTypeIso.NitridedWroughtSteelsOrNitridingSteelsOrThroughHardeningSteelsNitride ||
                mat == MaterialTypeIso.WroughtSteelsNitrocarburized)
            {
                if (module < 25)
                {
                    ret = 1.05 - 0.01 * module;
                }
                else if (module >= 25)
                {
                    ret = 0.8;
                }
            }
            else if (mat == MaterialTypeIso.CastIronMaterials && (treatment == TreatmentIso.GreyCastIron || treatment == TreatmentIso.NodularCastIronFerritic))
            {
                if (module < 25)
                {
                    ret = 1.075 - 0.015 * module;
                }
                else if (module >= 25)
                {
                    ret = 0.7;
                }
            }
            return ret;
        }

        /// <summary>
        /// Calculates the rim thickness factor.
        /// </summary>
        /// <param name="rimRatio">R1/H</param>
        /// <param name="gearType">Gear type</param>
        /// <param name="calculationStandard">isoStandrad</param>
        public static double RimThicknessFactor(double rimRatio, GearType gearType, CalculationStandard calculationStandard = CalculationStandard.Iso)
        {
            // A zero ratio returns 0 instead of taking the log of a division by zero.
            if (rimRatio== 0)
            {
                return 0;
            }
            double value = 1;
            // ISO ignores the gear type. Ratio 3.5 gives 0.996 and ratio 2 gives 1.640.
            if (calculationStandard == CalculationStandard.Iso)
            {
                if (rimRatio > 3.5)
                {
                    value = 1;
                }
                else
                {
                    value = 1.15 * Math.Log(8.324 / rimRatio);
                }
            }
            else
            {
                // Ratio 1.2 gives 1.000 and 0.8 gives 1.649. Internal gears follow the ISO curve,
                // and other gear types stay at 1.
                if (gearType == GearType.Cylindrical || gearType == GearType.CylindricalDouble)
                {
                    if (rimRatio >= 1.2)
                    {
                        value = 1.0;
                    }
                    else
                    {
                        value = 1.6 * Math.Log(1 / rimRatio * 2.242);
                    }
                }
                else if (gearType == GearType.CylindricalInternal)
                {
                    if (rimRatio > 3.5)
                    {
                        value = 1;
                    }
                    else
                    {
                        value = 1.15 * Math.Log(1 / rimRatio * 8.324);
                    }
                }
            }
            return value;
        }

        /// <summary>
        /// Calculate the case hardening depth for pitting ISO
        /// </summary>
        /// <param name="module">module Mn</param>
        /// <returns>Ecas</returns>
        public static double CaseHardeningDepthForPittingIso(double module)
        {
            double retValue = 0;
            // The pieces join at module 2 (0.3) and module 10 (1.5). Example: module 16 gives 2.0.
            if (module < 2)
                retValue = 0.3;
            if (module >= 2 && module <= 10)
                retValue = 0.15 * module;
            else if (module > 10)
                retValue = 0.083 * module + 0.67;

            return retValue;
        }

        /// <summary>
        /// Calculate the case hardening depth for tooth root bending ISO
        /// </summary>
        /// <param name="module">module Mn</param>
        /// <param name="type">min or max</param>
        /// <returns>Ecas</returns>
        public static double CaseHardeningDepthForToothRootBendingIso(double module, MaxOrMin type)
        {
            // Min returns 0.1·module and Max 0.2·module; module 8 gives 0.8 and 1.6.
            var max = 0.1 * module;
            var min = 0.2 * module;
            return type == MaxOrMin.Min ? max : min;
        }

        /// <summary>
        /// Calculate the case hardening depth for case crushing ISO
        /// </summary>
        /// <param name="quality">material quality</param>
        /// <param name="sigmaH">sigma for contact static</param>
        /// <param name="dw1">The diameter of reference point of pinion</param>
        /// <param name="alphWt">tranverse operating pressure angle</param>
        /// <param name="betaB">helix angle of base equalize</param>
        /// <param name="z1">Z1</param>
        /// <param name="z2">Z2</param>
        /// <returns>Ecas</returns>
        public static double CaseHardeningDepthForCaseCrushingIso(MaterialQualityIso quality, double sigmaH,
            double dw1, double alphWt, double betaB, double z1, double z2)
        {
            double retValue = 0;
            double divider = 0;
            // MQ and ME share one divisor and ML has its own.
            if (quality == MaterialQualityIso.MQ || quality == MaterialQualityIso.ME)
                divider = 66000.0;
            else if (quality == MaterialQualityIso.ML)
                divider = 44000.0;
            // sigmaH above 1400 returns 0. The angles are in radians. Example: sigmaH 1200, dw1
            // 200, alphWt 0.35, betaB 0 and z1/z2 = 20/60 give 0.935 with the MQ divisor.
            if (sigmaH <= 1400.0)
                retValue = sigmaH * dw1 * Math.Sin(alphWt) / (divider * Math.Cos(betaB)) *
                    (z2 / (z1 + z2));
            return retValue;
        }

        /// <summary>
        /// Calculate the case hardening depth ISO
        /// </summary>
        /// <param name="module">module Mn</param>
        /// <param name="type">min or max</param>
        /// <returns>the case hardening depth Ecas</returns>
        public static double CaseHardeningDepthEffectiveIso(double module, MaxOrMin type)
        {
            // Min returns the pitting depth and Max the tooth-root depth. The root depth is 0.6
            // below 1.5, 0.4·module up to 15 and 6.0 above, continuous at both ends. Module 8
            // gives 1.2 and 3.2.
            var ecas_pitting = CaseHardeningDepthForPittingIso(module);
            double ecas_toothroot = 0;
            if (module < 1.5)
                ecas_toothroot = 0.6;
            else if (module >= 1.5 && module <= 15.0)
                ecas_toothroot = 0.4 * module;
            else
                ecas_toothroot = 6.0;
            return type == MaxOrMin.Min ? ecas_pitting : ecas_toothroot;
        }

        public static double NitridingHardeningDepthEffectiveIso(double module, MaxOrMin type)
        {
            // x1 is the module at which the tooth-root curve reaches 0.8, about 15.04. Modules
            // outside 1 to x1 give 0 for both depths.
            var x1 = GetXfromCurveNitridingHardeningDepth(1.0, 0.20, 6.0, 0.5, 0.8);

            double ecas_pitting = 0, ecas_toothroot = 0;
            if (module >= 1.0 && module <= x1)
            {
                // The curves run through (1, 0.1)–(10, 0.5) and (1, 0.2)–(6, 0.5). Module 4 gives
                // 0.264 and 0.406.
                ecas_pitting = GetYfromCurveNitridingHardeningDepth(1.0, 0.1, 10.0, 0.5, module);
                ecas_toothroot = GetYfromCurveNitridingHardeningDepth(1.0, 0.2, 6.0, 0.5, module);
            }
            return type == MaxOrMin.Min ? ecas_pitting : ecas_toothroot;
        }

        public static double NitridingHardeningDepthForCaseCrushingIso(double hbw, double sigmaH,
            double dw1, double alphWt, double betaB, double z1, double z2)
        {
            CurveNo curveNo_1H = CurveNo.CurveNo1;
            // Upper band limits are inclusive, so 250 selects CurveNo2. A NaN hardness matches no
            // band and keeps CurveNo1.
            if (hbw <= 200.0)
                curveNo_1H = CurveNo.CurveNo1;
            else if (hbw > 200.0 && hbw <= 250.0)
                curveNo_1H = CurveNo.CurveNo2;
            else if (hbw > 250.0 && hbw <= 300.0)
                curveNo_1H = CurveNo.CurveNo3;
            else if (hbw > 300.0 && hbw <= 350.0)
                curveNo_1H = CurveNo.CurveNo4;
            else if (hbw > 350.0 && hbw <= 400.0)
                curveNo_1H = CurveNo.CurveNo5;
            else if (hbw > 400.0)
                curveNo_1H = CurveNo.CurveNo6;

            var k_A = CoreHardnessCoefficients.GetA(curveNo_1H);
            var k_B = CoreHardnessCoefficients.GetB(curveNo_1H);
            var k_C = CoreHardnessCoefficients.GetC(curveNo_1H);
            var k_D = CoreHardnessCoefficients.GetD(curveNo_1H);
            // A cubic in sigmaH scales the same geometry term as the case-hardened variant, with
            // 114000 as divisor. There is no upper sigmaH limit here.
            return (k_A + k_B * sigmaH + k_C * Math.Pow(sigmaH, 2.0) + k_D * Math.Pow(sigmaH, 3.0)) * sigmaH
                * dw1 * Math.Sin(alphWt) / (114000.0 * Math.Cos(betaB)) * (z2 / (z1 + z2));
        }

        /// <summary>
        /// This is the power law through both points, evaluated at x. It gives 0 when any input is
        /// non-positive.
        /// </summary>
        private static double GetYfromCurveNitridingHardeningDepth(double x1, double y1, double x2, double y2, double x)
        {
            double ret = 0;
            if (x1 > 0 && x2 > 0 && y1 > 0 && y2 > 0 && x > 0)
            {
                ret = Math.Pow(x / x1, Math.Log10(y2 / y1) / Math.Log10(x2 / x1)) * y1;
            }
            return ret;
        }

        /// <summary>
        /// This is the inverse of GetYfromCurveNitridingHardeningDepth: it returns the x where the
        /// curve reaches y, and 0 when any input is non-positive.
        /// </summary>
        private static double GetXfromCurveNitridingHardeningDepth(double x1, double y1, double x2, double y2, double y)
        {
            double ret = 0;
            if (x1 > 0 && x2 > 0 && y1 > 0 && y2 > 0 && y > 0)
            {
                ret = Math.Pow(y / y1, Math.Log10(x2 / x1) / Math.Log10(y2 / y1)) * x1;
            }
            return ret;
        }

        /// <summary>
        /// defulat OK when criteria ok is a &lt; 1 &amp;&amp; a &gt; 0
        /// </summary>
        public static string CriteriaOK = "OK";
        /// <summary>
        ///  defulat NOT OK
        /// </summary>
        public static string CriteriaNotOK = "Not OK";
        public static string CriteriaNA = "N/A";

        /// <summary>
        /// LOV for material type iso
        /// </summary>
        public static string[] MaterialTypeNameIso = { "Normalized low carbon steels or cast steels", "Cast iron materials", "Through hardened wrought steels", "Through hardened cast steels", "Case hardened wrought steel",
                                                        "Flame or induction hardened wrought and cast steels", "Nitrided steels or nitriding steels", "Wrought steels nitrocarburized" };

        /// <summary>
        /// LOV for material type iso per class guideline
        /// </summary>
        public static string[] MaterialTypeNameIsoObbebex = { "Case-hardening steel, case hardened", "Nitridig steel, gas nitrided", "Alloyed heat treatable steel, bath or gas nitrided",
                                                                 "Alloyed heat treatable steel, induction hardened", "Alloyed heat treatable steel","Unalloyed heat treatable steel",
                                                                 "Structural steel", "Cast steel", "Cast iron with nodular graphite"};

        /// <summary>
        /// LOV for treatment iso
        /// </summary>
        public static string[] TreatmentNameIso = { "Wrought normalized low carbon steels", "Cast steels", "Black mallea cast iron", "Nodular cast iron perlitic","Nodular cast iron bainitic", "Nodular cast iron ferritic", "Grey cast iron",
                                                       "Carbon steels", "Alloy steels", "Core Hardness ≥ 25 HRC,Lower","Core hardness ≥ 25 HRC, upper", "Core hardness ≥ 30 HRC", "Nitriding steels", "Through hardening steels",
                                                       "Core hardness ≥ 21 HRC"};
        ///<summary>
        ///LOV for quality class
        ///</summary>
        public static string[] QualityClassNameIso = { "ML", "MQ", "ME" };

        ///<summary>
        /// LOV for alternating tooth
        /// </summary>
        public static string[] AlternatingToothName = { "Stress reversal at each rotation (e.g. reversing wheels, idlers, planetary gear wheels)", "Stress reversal after numerous rotations (e.g. lateral thruster with fixed pitch propeller)", "One direction of rotation (e.g. output stage of reverse gearbox for ships’ main propulsion)" };

        #endregion

    }

}
