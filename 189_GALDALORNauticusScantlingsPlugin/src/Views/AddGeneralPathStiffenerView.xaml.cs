using System.Windows.Controls;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// The add general-path stiffener dialog over the scantlings ribbon's commands.
    /// </summary>
    public partial class AddGeneralPathStiffenerView : UserControl
    {
        public AddGeneralPathStiffenerView()
        {
            InitializeComponent();
        }
    }
}
