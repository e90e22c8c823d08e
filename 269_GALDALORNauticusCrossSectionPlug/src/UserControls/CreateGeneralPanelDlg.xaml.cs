/*
 * Modal dialog whose OK and Cancel handlers only set DialogResult, which closes it when shown with
 * ShowDialog and tells the caller whether it was confirmed.
 */
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for CreateGeneralPanelDlg.xaml
    /// </summary>
    public partial class CreateGeneralPanelDlg : Window
    {
        public CreateGeneralPanelDlg()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {

            this.DialogResult = true;
        }

        /// <summary>
        /// Cancel is bound to a ribbon command event, hence the ExecuteRoutedEventArgs parameter.
        /// </summary>
        private void BtnCancel_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
