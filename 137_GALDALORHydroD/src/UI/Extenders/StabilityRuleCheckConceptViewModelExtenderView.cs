/*
 * WPF user control with no behavior of its own beyond loading the layout declared in its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace GALDALOR.HydroD.UI.Extenders
{
    /// <summary>
    /// Interaction logic for StabilityRuleCheckConceptViewModelExtenderView.xaml
    /// </summary>
    public partial class StabilityRuleCheckConceptViewModelExtenderView : UserControl
    {
        public StabilityRuleCheckConceptViewModelExtenderView()
        {
            // Code added to this constructor should follow this call, since the markup elements
            // exist only afterwards.
            this.InitializeComponent();
        }
    }
}
