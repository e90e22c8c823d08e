/*
 * Describes a table column: header Text and Alignment from RTFBase, a separate alignment for its
 * data cells, and header and data widths given either in absolute units or as percentages.
 * Constructor overloads chain so each sets one more group of values. Overloads taking a single
 * width apply it to both header and data.
 */
namespace GALDALOR.NMCP.Common.Core.RTF
{
    public class RTFTableColumn : RTFBase
    {
        public RTFTableColumn(string text)
        {
            Text = text;
        }

        public RTFTableColumn(string text, RTFAlignment alignment)
            : this(text)
        {
            Alignment = alignment;
        }

        public RTFTableColumn(string text, RTFAlignment alignment, int width)
            : this(text, alignment)
        {
            HeaderWidth = width;
            DataWidth = width;
        }

        public RTFTableColumn(string text, RTFAlignment alignment, double widthpercentage)
            : this(text, alignment)
        {
            HeaderWidthPercentage = widthpercentage;
            DataWidthPercentage = widthpercentage;
        }

        public RTFTableColumn(string text, RTFAlignment alignment, RTFAlignment dataalignment)
            : this(text, alignment)
        {
            _dataalignment = dataalignment;
        }

        public RTFTableColumn(string text, RTFAlignment alignment, RTFAlignment dataalignment, int headerwidth, int datawidth)
            : this(text, alignment, dataalignment)
        {
            HeaderWidth = headerwidth;
            DataWidth = datawidth;
        }

        public RTFTableColumn(string text, RTFAlignment alignment, RTFAlignment dataalignment, double headerwidthpercentage, double datawidthpercentage)
            : this(text, alignment, dataalignment)
        {
            HeaderWidthPercentage = headerwidthpercentage;
            DataWidthPercentage = datawidthpercentage;
        }

        public RTFAlignment DataAlignment
        {
            get { return _dataalignment; }
            set { _dataalignment = value; }
        }

        /// <summary>
        /// Widths have private setters, so they are fixed once built; unset widths stay 0, which
        /// RTFTable.Width and WidthPercent count as nothing.
        /// </summary>
        public int HeaderWidth { get; private set; }

        public double HeaderWidthPercentage { get; private set; }

        public int DataWidth { get; private set; }

        public double DataWidthPercentage { get; private set; }

        /// <summary>
        /// Data alignment is Center whenever no overload sets it, and RTFTable copies it onto cells
        /// in AddRow.
        /// </summary>
        private RTFAlignment _dataalignment = RTFAlignment.Center;
    }
}
