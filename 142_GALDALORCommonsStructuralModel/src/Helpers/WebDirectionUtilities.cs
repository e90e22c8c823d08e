/*
 * Parses a pillar web direction written as three comma-separated numbers and writes them into the
 * pillar's web orientation components, rebuilding that geometry afterwards.
 */
using System;
using System.Globalization;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static class WebDirectionUtilities
    {
        public static void UpdatePillarWebDirectionFromString(Pillar pillar, string webDirectionString)
        {
            // A string that fails to parse leaves the pillar untouched.
            if (GetPillarWebDirectionFromString(webDirectionString, out var xValue, out var yValue, out var zValue))
            {
                UpdatePillarWebOrientation(pillar, xValue, yValue, zValue);
            }
        }

        public static void UpdatePillarWebOrientation(Pillar pillar, double xValue, double yValue, double zValue)
        {
            pillar.WebOrientation.X.ValueInMeter = xValue;
            pillar.WebOrientation.Y.ValueInMeter = yValue;
            pillar.WebOrientation.Z.ValueInMeter = zValue;

            // Geometry is rebuilt only after all three components are set, so it reflects the
            // complete new direction.
            pillar.WebOrientation.BuildGeometry();
        }

        public static bool GetPillarWebDirectionFromString(string webDirectionString, out double xValue, out double yValue,
            out double zValue)
        {
            // Outputs start at zero; on a false return after a partial parse, components already
            // read keep their parsed values.
            xValue = 0;
            yValue = 0;
            zValue = 0;
            if (string.IsNullOrWhiteSpace(webDirectionString))
            {
                return false;
            }

            // Exactly three parts are required: "1.5, 0, -2" gives 1.5, 0 and -2, since the float
            // style allows surrounding spaces, while "1,5,0,2" splits into four parts and is
            // rejected.
            var parts = webDirectionString.Split(',');
            if (parts.Length != 3)
            {
                return false;
            }

            // TryParse uses the invariant culture, so the decimal mark is a point; a decimal comma
            // would also be split by the comma separator.
            if (!double.TryParse(parts[0], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out xValue))
            {
                return false;
            }

            if (!double.TryParse(parts[1], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out yValue))
            {
                return false;
            }

            if (!double.TryParse(parts[2], NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out zValue))
            {
                return false;
            }

            return true;
        }
    }
}
