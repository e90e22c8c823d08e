using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    /// <summary>
    /// The browser item part bound to the RenderableConceptViewModelExtender.
    /// </summary>
    public partial class RenderableConceptViewModelExtenderView : UserControl
    {
        public RenderableConceptViewModelExtenderView()
        {
            InitializeComponent();
        }
    }
}
