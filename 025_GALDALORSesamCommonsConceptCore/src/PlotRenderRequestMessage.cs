using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Carries the plottable item to be rendered; the plot is fixed once constructed.
    /// </summary>
    public class PlotRenderRequestMessage
    {
        public PlotRenderRequestMessage(IPlottable plot)
        {
            Plot = plot;
        }

        public IPlottable Plot { get; private set; }
    }
}
