/*
 * Builds the WPF output panel from its XAML layout and binds it to a newly created output view
 * model.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Container.ViewModels;

namespace GALDALOR.Commons.Plugin.Container.UserControls
{
    /// <summary>
    /// Interaction logic for OutputControl.xaml
    /// </summary>
    public partial class OutputControl : UserControl
    {
        public OutputControl()
        {
            InitializeComponent();

            // Each control instance gets its own view model, which the XAML bindings resolve
            // against.
            DataContext = new OutputViewModel();
        }
    }
}
