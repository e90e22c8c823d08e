using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    /// <summary>
    /// The browser item part bound to the LoadableConceptViewModelExtender.
    /// </summary>
    public partial class LoadableConceptViewModelExtenderView : UserControl
    {
        public LoadableConceptViewModelExtenderView()
        {
            InitializeComponent();
        }
    }
}
