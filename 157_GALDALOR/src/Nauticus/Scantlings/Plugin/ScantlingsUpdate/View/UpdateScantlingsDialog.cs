/*
 * Code-behind for the Update Scantlings view: it loads the XAML content and gives it a new view
 * model built on the passed workspace facade, so each dialog has its own state.
 */
using System.Windows.Controls;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.ScantlingsUpdate.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ScantlingsUpdate.View
{
    /// <summary>
    /// Interaction logic for UpdateScantlingsDialog.xaml
    /// </summary>
    public partial class UpdateScantlingsDialog : UserControl
    {
        public UpdateScantlingsDialog(IWorkspaceFacade workspaceFacade)
        {
            InitializeComponent();

            DataContext = new UpdateScantlingsViewModel(workspaceFacade);
        }
    }
}
