/*
 * Code-behind for a WPF control whose text boxes push their current text to the bound source as
 * soon as Tab or Enter is pressed.
 */
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.View
{
    public partial class CrossSectionAnalysesOnGlobalModel : UserControl
    {
        public CrossSectionAnalysesOnGlobalModel()
        {
            InitializeComponent();
        }

        private void Txt_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Tab ||
                e.Key == Key.Enter)
            {
                // The handler expects a TextBox sender; the cast throws for any other control.
                var txt = (TextBox)sender;
                var bindingExpression = txt.GetBindingExpression(TextBox.TextProperty);
                bindingExpression?.UpdateSource();
            }
        }
    }
}
