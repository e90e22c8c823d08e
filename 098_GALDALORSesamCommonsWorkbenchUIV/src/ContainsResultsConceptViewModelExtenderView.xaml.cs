using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    /// <summary>
    /// The browser item part bound to the ContainsResultsConceptViewModelExtender.
    /// </summary>
    public partial class ContainsResultsConceptViewModelExtenderView : UserControl
    {
        public ContainsResultsConceptViewModelExtenderView()
        {
            InitializeComponent();
        }
    }
}
