/*
 * WPF user control whose layout is defined in its XAML markup.
 */
using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    public partial class ActivityMonitorView : UserControl
    {
        public ActivityMonitorView()
        {
            // Builds the XAML-defined content; without it the control shows nothing.
            InitializeComponent();
        }
    }
}
