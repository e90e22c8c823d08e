/*
 * Abstract payload base for profile plots; NoPlotData is the empty case.
 */
namespace GALDALOR.Nauticus.Scantlings.Plugin.ProfilePlot.Messages
{
    public abstract class ProfilePlotData
    {
        protected ProfilePlotData() { }
    }

    public class NoPlotData : ProfilePlotData
    {
        public NoPlotData() { }
    }

}
