/*
 * WPF user control code-behind whose whole appearance comes from its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace GALDALOR.HydroD.UI.Extenders
{
    /// <summary>
    /// Interaction logic for LoadingConditionConceptViewModelExtenderView.xaml
    /// </summary>
    public partial class LoadingConditionConceptViewModelExtenderView : UserControl
    {
        public LoadingConditionConceptViewModelExtenderView()
        {
            // Builds the XAML-declared elements; named children stay null until this call runs.
            this.InitializeComponent();
        }
    }
}
