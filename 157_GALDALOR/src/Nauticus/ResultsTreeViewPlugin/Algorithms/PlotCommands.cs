#region --- Namespace references ---


using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.RuleInprocService.MetaData;
using GALDALOR.Nauticus.RuleInprocService.RuleInterface;
using GALDALOR.Nauticus.Scantlings.Plugin.StatusPlot.Messages;

using ProfilePlotMessages = GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.Messages;

#endregion

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Algorithms
{
    /// <summary>
    /// The command to create and deliver plot messages.
    /// </summary>
    public class PlotCommands
    {
        /// <summary>
        /// Resets the profile plot.
        /// </summary>
        public static void ResetProfilePlot(IEventAggregator eventAggregator)
        {
            // NoPlotData with empty titles and false clears whatever profile is currently shown.
            eventAggregator.Publish(new ProfilePlotMessages.ProfilePlotDataChanged(new ProfilePlotMessages.NoPlotData(), string.Empty, string.Empty, string.Empty, false));
        }

        /// <summary>
        /// Resets the result color plot.
        /// </summary>
        public static void ResetResultColorPlot(IEventAggregator eventAggregator)
        {
            // ElementColorCase.None with null data tells subscribers there is nothing to colour.
            eventAggregator.Publish(new ColorPlotDataChanged(null) { ElementColorCase = ElementColorCase.None });
        }

        /// <summary>
        /// Resets the ship status plot.
        /// </summary>
        public static void ResetStatusPlot(IEventAggregator eventAggregator)
        {
            // Null plot data clears the status plot.
            eventAggregator.Publish(new StatusPlotChanged(null));
        }
    }
}
