/*
 * One table cell whose text is fixed at construction from any value, with an optional width
 * percentage and alignment.
 */
namespace GALDALOR.NMCP.Common.Core.RTF
{
    public class RTFTableCell : RTFBase
    {
        public RTFTableCell(object obj)
        {
            // Floats and doubles use the N format with RTFBuilder.DecimalPrecision decimals, which
            // also adds group separators; other values use ToString, and null becomes empty.
            if ((obj is double) || (obj is float))
            {
                double value = obj is float ? (float)obj : (double)obj;
                Text = value.ToString("N" + RTFBuilder.DecimalPrecision.ToString());
            }
            else
            {
                Text = obj == null ? string.Empty : obj.ToString();
            }
        }

        public RTFTableCell(object obj, double widthpercentage)
            : this(obj)
        {
            WidthPercentage = widthpercentage;
        }

        public RTFTableCell(object obj, double widthpercentage, RTFAlignment alignment)
            : this(obj, widthpercentage)
        {
            Alignment = alignment;
        }

        public double WidthPercentage { get; private set; }
    }
}
