/*
 * Builds a dialog command that shows the relative displacements of one cross-section part in a
 * results tree, titled "Relative displacements". The constructor only stores its inputs. GetDialog
 * then builds a view model from them and wraps it in a ResultsTreeControl. ResultsTree reads the
 * tree back from that view model, so it must be read only after GetDialog has run, since until
 * then the view model is null.
 */
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Container.Commands;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.RelativeDisplacements;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.View;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.ViewModel.RelativeDisplacements;
using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Commands.RelativeDisplacements
{
    /// <summary>
    /// Open dialog for displaying relative displacements.
    /// </summary>
    public class OpenRelativeDisplacementsDialog : OpenDialogCommand
    {
        /// <summary>
        /// These four values are only kept so that GetDialog can hand them to the view model when
        /// the dialog is built.
        /// </summary>
        private readonly CrossSectionPart _crossSectionPart;
        private readonly SinRelativeDisplacementEntry _sinRelativeDisplacementEntry;
        private readonly IWorkspaceService _workspaceService;
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// View model
        /// </summary>
        private RelativeDisplacementsTreeViewModel _viewModel;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="dialogName">Dialog name</param>
        public OpenRelativeDisplacementsDialog(string dialogName, CrossSectionPart crossSectionPart, SinRelativeDisplacementEntry sinRelativeDisplacementEntry, IWorkspaceService workspaceService, IEventAggregator eventAggregator)
            : base("Relative displacements", dialogName)
        {
            _crossSectionPart = crossSectionPart;
            _sinRelativeDisplacementEntry = sinRelativeDisplacementEntry;
            _workspaceService = workspaceService;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Overrides to display the results tree user control.
        /// </summary>
        /// <returns>User Control</returns>
        protected override UserControl GetDialog()
        {
            // Each call creates a new view model and replaces any earlier one, so ResultsTree
            // always reflects the dialog built most recently.
            _viewModel = new RelativeDisplacementsTreeViewModel(_crossSectionPart, _sinRelativeDisplacementEntry, _workspaceService, _eventAggregator);
            // The control is bound to the same view model instance that ResultsTree later reads
            // through the "as" cast, which yields null if the tree is not a
            // RelativeDisplacementsTree.
            return new ResultsTreeControl(_viewModel);
        }

        /// <summary>
        /// Get RelativeDisplacementsTree.
        /// </summary>
        public RelativeDisplacementsTree ResultsTree => _viewModel.ResultsTree as RelativeDisplacementsTree;
    }
}
