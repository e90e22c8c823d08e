/*
 * Dialog code-behind that binds the supplied ExtentViewModel as data context and sets DialogResult
 * to true on OK and false on Cancel, for the caller to read.
 */
using System.Windows;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    public partial class ExtentEditor
    {
        public ExtentEditor(ExtentViewModel viewModel)
        {
            InitializeComponent();
            // The XAML bindings resolve against this view model, so it must be assigned for the
            // fields to show values.
            DataContext = viewModel;
        }
        private void BtnOK_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            DialogResult = true;
        }

        private void BtnCancel_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            DialogResult = false;
        }
    }
}
