/*
 * Keeps the built-in and user-defined template lists mutually exclusive, so that at most one
 * template is selected across the two. Selecting an item in either list clears the selection in
 * the other.
 */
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
                                                            // Clearing the other list raises its
                                                            // SelectionChanged with a null selected item. Its
                                                            // handler does nothing in that case, so the two
                                                            // handlers do not set each other off again.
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
