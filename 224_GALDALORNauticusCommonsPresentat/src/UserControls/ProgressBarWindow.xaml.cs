using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    /// <summary>
    /// Interaction logic for ProgressBarWindow.xaml
    /// </summary>
    public partial class ProgressBarWindow : Window
    {
        /// <summary>
        /// default constructor.
        /// </summary>
        public ProgressBarWindow()
        {
            // The window body comes from the XAML. Its content is expected to bind to a
            // ProgressBarData supplied by the caller.
            InitializeComponent();
        }
    }
}
