/*
 * Code-behind for a user control whose only work is loading its XAML-defined content in the
 * constructor.
 */
using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    /// <summary>
    /// Interaction logic for RecentWorkspacesView.xaml
    /// </summary>
    public partial class RecentWorkspacesView : UserControl
    {
        public RecentWorkspacesView()
        {
            InitializeComponent();
        }
    }
}
