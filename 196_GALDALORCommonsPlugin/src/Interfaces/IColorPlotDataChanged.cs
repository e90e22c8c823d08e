namespace GALDALOR.Commons.Plugin.Interfaces
{
    using OBBEBEX.One.Graphics;

    /// <summary>
    /// Describes a colour plot change that is passed to the handlers.
    /// </summary>
    public interface IColorPlotDataChanged
    {
        /// <summary>
        /// Used to only request refresh of current input only
        /// i.e, caluclated values should not have been changed
        /// </summary>
        bool LegendUpdated { get; }

        /// <summary>
        /// The name of the ColorPlot property that is changed
        /// </summary>
        string PlottedPropertyName { get; }
    }
}
