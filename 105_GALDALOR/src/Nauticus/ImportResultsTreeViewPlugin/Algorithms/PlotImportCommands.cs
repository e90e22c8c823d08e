/*
 * Resets the result color plot by publishing a ColorPlotDataChanged with no data, the ElementColor
 * and Default verification color cases and Is3d set, through the event aggregator.
 */
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Sesam.Commons.ApplicationCore;


// ReSharper disable once CheckNamespace
namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Algorithms;

public class PlotImportCommands
{
    public static void ResetResultColorPlot(IEventAggregator eventAggregator)
    {
        eventAggregator.Publish(new ColorPlotDataChanged(null)
        {
            ElementColorCase = ElementColorCase.ElementColor,
            VerificationColorCase = VerificationColorCase.Default, Is3d = true
        });
    }
}
