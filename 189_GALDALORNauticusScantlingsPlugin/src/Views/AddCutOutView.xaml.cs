using System.Windows.Controls;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// The add cut-out dialog over the scantlings ribbon's commands: the cut-out's input and its add command.
    /// </summary>
    public partial class AddCutOutView : UserControl
    {
        public AddCutOutView()
        {
            InitializeComponent();
        }
    }
}
