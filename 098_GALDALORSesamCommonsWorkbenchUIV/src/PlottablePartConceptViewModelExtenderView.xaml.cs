using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    /// <summary>
    /// The browser item part bound to the PlottablePartConceptViewModelExtender.
    /// </summary>
    public partial class PlottablePartConceptViewModelExtenderView : UserControl
    {
        public PlottablePartConceptViewModelExtenderView()
        {
            InitializeComponent();
        }
    }
}
