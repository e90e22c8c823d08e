/*
 * Dialog for entering a segment radius, owned by the main window when there is one. Its OK button
 * is withheld while the input box has a validation error.
 */
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for SetSegmentRadiusDlg.xaml
    /// </summary>
    public partial class SetSegmentRadiusDlg : DataValidationWindow
    {
        public SetSegmentRadiusDlg()
        {
            InitializeComponent();
            Owner = System.Windows.Application.Current?.MainWindow;
        }

        protected override void ValidateDataOnKeyDown()
        {

        }

        private void Txt_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Tab and Enter push the typed text to the source at once, so validation runs before
            // focus moves or the dialog is confirmed.
            if (e.Key == Key.Tab || e.Key == Key.Enter)
            {
                BindingExpression be = BindingOperations.GetBindingExpression(
                    (TextBox)sender, TextBox.TextProperty);
                be?.UpdateSource();
            }
        }

        protected override Button OkButton
        {
            get
            {
                // Null is returned instead of btnOK while inpTxtBox has a validation error.
                if (System.Windows.Controls.Validation.GetHasError(inpTxtBox))
                    return null;
                return btnOK;
            }
        }
    }
}
