using System.Collections.Generic;
using System.IO;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.Common.MVVM
{
    using ChartFX.WinForms;

    /// <summary>
    /// Chart data item.
    /// </summary>
    public class ChartDataItem
    {
        /// <summary>
        /// Both axes default to number formatting until a caller sets another AxisFormat.
        /// </summary>
        private AxisFormat _xFormat = AxisFormat.Number;

        private AxisFormat _yFormat = AxisFormat.Number;

        /// <summary>
        /// Gets or sets title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets X axis legend text.
        /// </summary>
        public string XLegend { get; set; }

        /// <summary>
        /// Gets or sets Y axis legend text.
        /// </summary>
        public string YLegend { get; set; }

        /// <summary>
        /// Gets or sets X axis decimal places.
        /// </summary>
        public int XDecimals { get; set; }

        /// <summary>
        /// Gets or sets Y axis decimal places.
        /// </summary>
        public int YDecimals { get; set; }

        /// <summary>
        /// Gets or sets X axis Min.
        /// </summary>
        public double? AxisXMin { get; set; }

        /// <summary>
        /// Gets or sets X axis Max.
        /// </summary>
        public double? AxisXMax { get; set; }

        /// <summary>
        /// Gets or sets Y axis Min.
        /// </summary>
        public double? AxisYMin { get; set; }

        /// <summary>
        /// Gets or sets Y axis Max.
        /// </summary>
        public double? AxisYMax { get; set; }

        /// <summary>
        /// Gets or sets X axis scale unit depending on pressure or temperature.
        /// </summary>
        public double? AxisXScaleUnit { get; set; }

        /// <summary>
        /// Gets or sets Y axis scale unit depending on pressure or temperature.
        /// </summary>
        public double? AxisYScaleUnit { get; set; }

        /// <summary>
        /// Gets or sets X axis legend displayed Unit like 'N' or 'kPa'...
        /// </summary>
        public string XLegendDisplayUnit { get; set; }

        /// <summary>
        /// Gets or sets Y axis legend displayed Unit like 'N' or 'kPa'...
        /// </summary>
        public string YLegendDisplayUnit { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to set Tool bar visible.
        /// </summary>
        public bool ToolBarVisible { get; set; }

        /// <summary>
        /// Gets or sets X log base.
        /// </summary>
        public double XLogBase { get; set; }

        /// <summary>
        /// Gets or sets Y log base.
        /// </summary>
        public double YLogBase { get; set; }

        /// <summary>
        /// Gets or sets Series.
        /// </summary>
        public IList<Serie> Series { get; set; } 

        /// <summary>
        /// Gets or sets Bitmap.
        /// </summary>
        public Stream Bitmap { get; set; }

        /// <summary>
        /// Gets or sets AxisXCustomFormat.
        /// </summary>
        public string AxisXCustomFormat { get; set; }

        /// <summary>
        /// Gets or sets AxisYCustomFormat.
        /// </summary>
        public string AxisYCustomFormat { get; set; }

        /// <summary>
        /// Gets or sets axis X format.
        /// </summary>
        public AxisFormat XFormat
        {
            get
            {
                return _xFormat;
            }

            set
            {
                this._xFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets axis Y format.
        /// </summary>
        public AxisFormat YFormat
        {
            get
            {
                return this._yFormat;
            }

            set
            {
                this._yFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets DockArea of LegendBoxDock.
        /// </summary>
        public ChartFX.WinForms.DockArea LegendBoxDock { get; set; }
    }
}
