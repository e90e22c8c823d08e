/*
 * Code-behind for the view that Extension pairs with WasimSetupAnalysisConceptViewModelExtender;
 * the constructor only loads the XAML-defined content through InitializeComponent.
 */
using System.Windows.Controls;

namespace GALDALOR.HydroD.UI.Extenders
{
    /// <summary>
    /// Interaction logic for WasimSetupAnalysisConceptViewModelExtenderView.xaml
    /// </summary>
    public partial class WasimSetupAnalysisConceptViewModelExtenderView : UserControl
    {
        public WasimSetupAnalysisConceptViewModelExtenderView()
        {
            InitializeComponent();
        }
    }
}
