/*
 * Wraps a RelativeDisplacementsTree built from a cross section part, a relative displacement
 * entry, the workspace service and the event aggregator, and exposes it through the
 * IResultsTreeViewModel members. The container name is the plugin's fixed relative displacements
 * tree name. Ribbon commands are read from the tree on each access. Dispose passes straight on to
 * the tree, which this view model owns.
 */
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.RelativeDisplacements;
using System.Collections.Generic;
using System.Windows.Input;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.ViewModel.RelativeDisplacements
{
    public class RelativeDisplacementsTreeViewModel : Observable, IResultsTreeViewModel
    {
        private readonly RelativeDisplacementsTree _resultsTree;

        public RelativeDisplacementsTreeViewModel(
            CrossSectionPart crossSectionPart,
            SinRelativeDisplacementEntry sinRelativeDisplacementEntry,
            IWorkspaceService workspaceService,
            IEventAggregator eventAggregator)
        {
            _resultsTree = new RelativeDisplacementsTree(
                crossSectionPart, sinRelativeDisplacementEntry, workspaceService, eventAggregator);
        }

        public IResultsTree ResultsTree => _resultsTree;

        public string ContainerName => ResultsTreeViewPlugin.RelativeDisplacementsTreeName;

        public IEnumerable<ICommand> RibbonCommands => _resultsTree.RibbonCommands;

        public void Dispose()
        {
            _resultsTree.Dispose();
        }
    }
}
