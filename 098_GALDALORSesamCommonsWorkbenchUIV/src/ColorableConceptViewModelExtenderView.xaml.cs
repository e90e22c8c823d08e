using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    /// <summary>
    /// The browser item part bound to the ColorableConceptViewModelExtender.
    /// </summary>
    public partial class ColorableConceptViewModelExtenderView : UserControl
    {
        public ColorableConceptViewModelExtenderView()
        {
            InitializeComponent();
        }
    }
}
