/*
 * Shared helpers that turn loading conditions and load cases into the strings used for HDF5 group
 * names and store keys, and back again. They also provide the linear interpolation used by hull
 * girder curves.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.DCLC
{
    public class DCLUtils
    {
        public static List<string> GetConditions()
        {
            // A new list is returned on each call, so callers can change it freely.
            return new List<string>() { "Full", "Ball" };
        }

        public static string GetConditionString(LoadingTypeEnum condition)
        {
            string conditionStr = "";
            // Only these four full-load values map to "Full"; every other value maps to "Ball".
            if(condition == LoadingTypeEnum.HOMOS_ALFA_FULL_LOAD ||
               condition == LoadingTypeEnum.HOMOS_BETA_FULL_LOAD ||
               condition == LoadingTypeEnum.SPECIAL1_HOMOS_ALFA_FULL_LOAD ||
               condition == LoadingTypeEnum.SPECIAL1_HOMOS_BETA_FULL_LOAD)
            {
                conditionStr = "Full";
            }
            else
            {
                conditionStr = "Ball";
            }

            return conditionStr;
        }

        public static HSRLoadCaseEnum GetLoadCase(string lcStr)
        {
            // Undefined is returned when no enum name matches.
            HSRLoadCaseEnum loadCase = HSRLoadCaseEnum.Undefined;

            Array enumValues = Enum.GetValues(typeof(HSRLoadCaseEnum));
            bool found = false;
            for(int iter = 0; iter < enumValues.Length && !found; iter++)
            {
                HSRLoadCaseEnum possibleMatch = (HSRLoadCaseEnum)enumValues.GetValue(iter);
                // A name matches when the enum name, with underscores replaced by spaces, equals
                // lcStr exactly, including case. This is the inverse of GetLoadCaseString.
                if (possibleMatch.ToString().Replace('_', ' ') == lcStr)
                {
                    loadCase = possibleMatch;
                    found = true;
                }
            }
            return loadCase;
        }

        public static string GetLoadCaseString(HSRLoadCaseEnum loadCase)
        {
            return loadCase.ToString().Replace('_', ' ');
        }

        public static double InterpolateValue(double pos1, double pos2, double val1, double val2, double pos)
        {
            double value = val1;
            // Equal positions would divide by zero, so val1 is returned instead. For a pos outside
            // pos1 to pos2 the formula extrapolates: pos1 = 0, pos2 = 10, val1 = 10, val2 = 30 and
            // pos = 20 give 10 + 2 × 20 = 50.
            if (Math.Abs(pos1 - pos2) > 0.0)
            {
                value = val1 + (pos - pos1) / (pos2 - pos1) * (val2 - val1);
            }
            return value;
        }
    }
}
