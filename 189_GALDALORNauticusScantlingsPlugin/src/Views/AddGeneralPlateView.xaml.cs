using System.Windows.Controls;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// The add general plate dialog: the plate input of the scantlings ribbon's commands while plates are added by clicks
    /// in the 2D view.
    /// </summary>
    public partial class AddGeneralPlateView : UserControl
    {
        public AddGeneralPlateView()
        {
            InitializeComponent();
        }
    }
}
