using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// Interaction logic for NewWorkspaceView.xaml
    /// </summary>
    public partial class NewWorkspaceView : UserControl
    {
        /// <summary>
        /// Code-behind only; the view holds no logic of its own.
        /// </summary>
        public NewWorkspaceView()
        {
            this.InitializeComponent();
        }
    }
}
