// Stand-in for the PropertyTools library (PropertyTools.Wpf.TreeListBox): the tree list that the workbench browser shows its
// concept nodes in, here a plain WPF list box.
using System.Windows.Controls;

namespace PropertyTools.Wpf
{
    public class TreeListBox : ListBox
    {
    }
}
