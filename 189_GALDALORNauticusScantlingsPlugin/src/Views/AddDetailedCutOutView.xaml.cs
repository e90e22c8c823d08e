using System.Windows.Controls;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// The add detailed cut-out dialog over the scantlings ribbon's commands.
    /// </summary>
    public partial class AddDetailedCutOutView : UserControl
    {
        public AddDetailedCutOutView()
        {
            InitializeComponent();
        }
    }
}
