/*
 * One chart point with a title, X and Y coordinates, and a format string used for its tooltip.
 */
using System;

using ActiproSoftware.Windows.Controls.Charts.Primitives;

namespace GALDALOR.Commons.GenericDataControl.Helpers
{
    public class XYChartEntry : XYSeriesBase
    {
        private string _tooltipFormat;
        public XYChartEntry(string title, double ix, double iy, string tooltipFormat)
        {
            Title = title;
            X = ix;
            Y = iy;
            _tooltipFormat = tooltipFormat;
        }
        public string Title { get; set; }

        public double X { get; set; }
        public double Y { get; set; }

        /// <summary>
        /// Fills {0} with Title, {1} with X and {2} with Y, so the format "{0}: {1}" for point A at
        /// X = 2 gives "A: 2". XYChartData.GetTooltip calls this.
        /// </summary>
        internal string Tooltip()
        {
            return String.Format(_tooltipFormat, Title, X, Y);
        }
    }
}
