using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// Interaction logic for NewWorkspaceView.xaml
    /// </summary>
    public partial class NewWorkspaceView : UserControl
    {
        public NewWorkspaceView()
        {
            // Loads the XAML markup, creating the name, location and command input file text
            // boxes.
            this.InitializeComponent();
        }
    }
}
