/*
 * Keeps the built-in and user-defined template lists mutually exclusive: choosing an item in one
 * list clears the other. Clearing a list raises its own SelectionChanged with a null selection,
 * which does nothing, so the two handlers cannot loop.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// Interaction logic for TemplateListView.xaml
    /// </summary>
    public partial class TemplateListView : UserControl
    {
        public TemplateListView()
        {
            InitializeComponent();
            BuiltInTemplateList.SelectionChanged += (sender, args) => 
            {
                if (BuiltInTemplateList.SelectedItem != null)
                {
                    UserDefinedTemplateList.SelectedItem = null;
                }
            };

            UserDefinedTemplateList.SelectionChanged += (sender, args) =>
            {
                if (UserDefinedTemplateList.SelectedItem != null)
                {
                    BuiltInTemplateList.SelectedItem = null;
                }
            };
        }
    }
}
