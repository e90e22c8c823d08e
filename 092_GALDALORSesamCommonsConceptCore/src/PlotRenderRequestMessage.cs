namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// A message containing a plottable object to Element Model.
    /// </summary>
    public class PlotRenderRequestMessage
    {
        /// <summary>
        /// The plottable object is stored as given, and a null plot is not rejected.
        /// </summary>
        public PlotRenderRequestMessage(IPlottable plot)
        {
            Plot = plot;
        }

        /// <summary>
        /// Gets the plot.
        /// </summary>
        /// <value>The plot.</value>
        public IPlottable Plot { get; private set; }
    }
}
