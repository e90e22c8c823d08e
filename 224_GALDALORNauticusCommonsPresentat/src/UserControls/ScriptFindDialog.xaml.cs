/*
 * A window whose search view is bound to the SyntaxEditor passed in, so find operations act on
 * that editor's text.
 */
using System.Windows;
using ActiproSoftware.Windows.Controls.SyntaxEditor;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    /// <summary>
    /// Interaction logic for ScriptFindDialog.xaml
    /// </summary>
    public partial class ScriptFindDialog : Window
    {
        public ScriptFindDialog(SyntaxEditor editor)
        {
            InitializeComponent();
            searchView.SyntaxEditor = editor;
        }
    }
}
