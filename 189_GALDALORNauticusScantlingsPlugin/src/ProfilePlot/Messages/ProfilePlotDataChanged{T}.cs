namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.Messages
{
    using System;

    /// <summary>
    /// Data changed message
    /// </summary>
    /// <typeparam name="T">Profile plot data type</typeparam>
    public class ProfilePlotDataChanged<T> where T : ProfilePlotData
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="profilePlotData">Profile Plot Data</param>
        /// <param name="plotTitle">plot title</param>
        /// <param name="format">tooltip format</param>
        /// <param name="description">description</param>
        /// <param name="usePercentColors">use percent colors</param>
        public ProfilePlotDataChanged(T profilePlotData, string plotTitle, string format, string description, bool usePercentColors)
        {
            // Only the plot data is required; the title, format and description may be null and
            // are stored as given, so receivers must handle missing text themselves.
            if (profilePlotData == null)
            {
                throw new ArgumentNullException("profilePlotData");
            }
            // All values are set once here and exposed through get-only properties, so a message
            // cannot be altered after it is sent and every receiver sees the same values.
            Data = profilePlotData;
            PlotTitle = plotTitle;
            Description = description;
            Format = format;
            UsePercentColors = usePercentColors;
            
        }

        /// <summary>
        /// Structures whose data changed
        /// </summary>
        public T Data { get; }

        /// <summary>
        /// Plot title
        /// </summary>
        public string PlotTitle { get; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; }

        /// <summary>
        /// Format of tooltip and data grid cell value
        /// </summary>
        public string Format { get; }

        /// <summary>
        /// Show percent colors
        /// </summary>
        public bool UsePercentColors { get; }
    }
}
