namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    /// <summary>
    /// The plot document (PlotViewModel): its toolbar and the plot of its concept.
    /// </summary>
    public partial class PlotView
    {
        public PlotView()
        {
            this.InitializeComponent();
        }
    }
}
