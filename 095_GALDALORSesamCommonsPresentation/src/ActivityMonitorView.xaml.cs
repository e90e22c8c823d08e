using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>
    /// Provides the View in the MVVM pattern.
    /// </summary>
    public partial class ActivityMonitorView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityMonitorView"/> class.
        /// </summary>
        public ActivityMonitorView()
        {
            // Loads the XAML markup; the named grids exist only after this call.
            InitializeComponent();
        }
    }
}
