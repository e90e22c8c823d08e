/*
 * Builds the hull form replacement view from its view model and gives the nested outer shell view
 * its own OuterShellWizardViewModel as data context.
 */
using System.Windows.Controls;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    public partial class ReplaceHullFormView : UserControl
    {
        public ReplaceHullFormView(ReplaceHullFormViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
            OuterShellView.SetDataContext(viewModel.OuterShellWizardViewModel);
        }
    }
}
