/*
 * Lets Return in the name box submit the new design-parameters entry, but only once the typed text
 * has passed the binding's validation.
 */
using System.Windows.Controls;
using System.Windows.Input;
using Key = System.Windows.Input.Key;

namespace GALDALOR.Nauticus.DesignParameters.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for AddNewParameters.xaml
    /// </summary>
    public partial class AddNewParameters : UserControl
    {
        public AddNewParameters()
        {
            InitializeComponent();
        }

        private void UIElement_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Push the text into the bound source first, because validation errors only appear
                // once the source has been updated. Without this, Return could submit a value the
                // binding has not yet seen.
                var exp = txtWorkspaceItemName.GetBindingExpression(TextBox.TextProperty);
                if (exp != null)
                    exp.UpdateSource();
                if (Validation.GetHasError(txtWorkspaceItemName))
                {
                    txtWorkspaceItemName.Focus();
                    return;
                }

                // If the DataContext is not the commands object, Return does nothing.
                var commands = DataContext as Plugin.Commands.DesignParametersCommands;
                if (commands != null)
                    commands.NewDesignParametersCommand.Execute();
            }
        }
    }
}
