using System.Windows.Controls;

namespace GALDALOR.HydroD.Dialogs
{
    /// <summary>
    /// Interaction logic for NewWorkspaceView.xaml
    /// </summary>
    public partial class NewWorkspaceView : UserControl
    {
        /// <summary>
        /// Builds the name, location and command input file fields.
        /// </summary>
        public NewWorkspaceView()
        {
            InitializeComponent();
        }
    }
}
