/*
 * Tracks which finite element analysis the user is working on and supplies the ship data needed to
 * build a model for it. The constructor subscribes to selection messages. Selecting a HatchCovers
 * item records its FEAnalysis ancestor, the folder path under the workspace and how many sibling
 * analyses exist. BuildNEOCompModel and GetCsisShip each fetch the current CompAndLoads instance
 * and refresh its Csis data and special vessel folder before they use its ship.
 */
using System;
using System.IO;
using System.Linq;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels
{
    public class HatchCoversViewModel
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the aggregator is resolved by the
        /// time the constructor subscribes.
        /// </summary>
        private readonly IEventAggregator _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

        public HatchCoversViewModel()
        {
            _eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
            _makeCompModel = new MakeCompAndLoadsModel();
        }

        private MakeCompAndLoadsModel _makeCompModel;

        public CrossSectionComponent BuildNEOCompModel()
        {
            var comp = CompAndLoads.CurrentInstance();
            if (comp == null) return null;
            // Both refresh calls run before CsisShip is read, so the model is built from the ship
            // state they leave behind.
            comp.UpdateCsis();
            comp.SetSpecialVesselFolder();
            _makeCompModel.CsisShip = comp.CsisShip;
            // Returns null when there is no current CompAndLoads instance.
            return _makeCompModel.MakeModel(false);
        }

        public string AnalysisPath { get; set; }

        public FEAnalysis FeAnalysis { get; set; }

        internal int NumberOfFeAnalyses { get; set; }

        readonly IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        readonly IPluginStorageService storageService = ServiceContainer.Current.Resolve<IPluginStorageService>();

        private void SelectionChanged(SelectionChanged selMessage)
        {
            var HatchCovers = (selMessage.Selected as HatchCovers);
            if (HatchCovers != null)
                FeAnalysis = HatchCovers.GetAncestor<FEAnalysis>();
            // A selection that is not a HatchCovers item keeps the earlier FeAnalysis, so the path
            // and count are recomputed for that analysis; with none recorded yet, nothing changes.
            if (FeAnalysis == null) return;
            // Joins ClientRoot, the workspace's relative path, "FEAnalyses" and the analysis
            // folder name, for example ClientRoot\Ws\FEAnalyses\Folder1.
            AnalysisPath = Path.Combine(Path.Combine(Path.Combine(this.storageService.ClientRoot, this.workspaceService.CurrentWorkspace.RelativePath),"FEAnalyses"), FeAnalysis.FolderName);
            // Counts every child of the analysis's parent, including the selected analysis.
            NumberOfFeAnalyses = FeAnalysis.GetParent().GetChildren().Count();
        }

        public CsisShip GetCsisShip()
        {
            var comp = CompAndLoads.CurrentInstance();
            // Unlike BuildNEOCompModel, this also returns null when the instance exists but has no
            // ship, and then it skips the refresh calls.
            if (comp == null || comp.CsisShip == null) return null;
            comp.UpdateCsis();
            comp.SetSpecialVesselFolder();
            return comp.CsisShip;
        }
    }
}
