using System.Collections.Generic;
using System.Drawing.Drawing2D;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    /// <summary>
    /// Holds one result chart's data. The list properties start as null, since no constructor
    /// assigns them, so a reader must check for null or a producer must set them. XData, YData,
    /// SerieName and IsCriteriaLines are read per series, but nothing here keeps their lengths
    /// equal, so code indexing them by series depends on the producer doing so. DefaultStyle starts
    /// as DashStyle.Solid because that is the enum's zero value.
    /// </summary>
    public partial class ChartResultBlock
    {
        /// <summary>
        /// ChartResultBlock Title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// XData Collection for Chart series
        /// List<List<double>>
        /// </summary>
        public List<List<double>> XData { get; set; }

        /// <summary>
        /// YData Collection for Chart series
        /// List<List<double>>
        /// </summary>
        public List<List<double>> YData { get; set; }

        /// <summary>
        /// AxisXTitle Collection for Chart series
        /// List<string>
        /// </summary>
        public List<string> AxisXTitle { get; set; }

        /// <summary>
        /// AxisYTitle for Chart series
        /// string
        /// </summary>
        public string AxisYTitle { get; set; }

        /// <summary>
        /// SerieName Collection for Chart series
        /// List<string>
        /// </summary>
        public List<string> SerieName { get; set; }

        /// <summary>
        /// DefaultStyle for Chart series
        /// Default value is DashStyle.Solid
        /// </summary>
        public DashStyle DefaultStyle { get; set; }

        /// <summary>
        /// AxisYFormat for Chart series
        /// </summary>
        public ChartFX.WinForms.AxisFormat AxisYFormat { get; set; }

        /// <summary>
        /// Axis Y decimals
        /// </summary>
        public int AxisYDecimals { get; set; }

        /// <summary>
        /// IsAutoAxisYScale for Chart series
        /// </summary>
        public bool IsAutoAxisYScale { get; set; }

        /// <summary>
        /// ISCriteriaLines for series.
        /// Such as the channel limitation line. 
        /// </summary>
        public List<bool> IsCriteriaLines { get; set; }
    }
}
