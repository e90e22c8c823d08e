/*
 * Backs the extrusion editor. When an Extrude is selected, it records the Extrude's FEAnalysis
 * ancestor and rebuilds two name lists from the cross-section parts in the current plugin
 * workspace: ordinary cross sections and transverse bulkheads. It then raises change notifications
 * so the bound view refreshes. Selections of any other type clear Extrude but keep the earlier
 * lists and analysis, and raise nothing. The command object is built with the dispatcher passed in
 * by the view.
 */
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Nauticus.Hull.FEAPlugin.Commands;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using System.Windows.Threading;
namespace GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels
{
    public class ExtrudeCrossSectionViewModel : GALDALOR.Commons.Plugin.Model.Observable
    {
        public Extrude Extrude { get; set; }
        public FEACommands FeCommand { get; private set; }
        private readonly IEventAggregator _eventAggregator =
            ServiceContainer.Current.Resolve<IEventAggregator>();
        private readonly IWorkspaceService _workspaceService =
            ServiceContainer.Current.Resolve<IWorkspaceService>();

        public ExtrudeCrossSectionViewModel(Dispatcher dispatcher)
        {
            // The dispatcher comes from the caller and is used only to build the command object.
            FeCommand = new FEACommands(dispatcher);
            _eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
        }

        public List<string> AvailableCrossSections { get; private set; }
        public List<string> AvailableTrvBhds { get; private set; }
        /// <summary>
        /// Only direct children of the workspace are scanned. Transverse bulkhead parts are left
        /// out and the names are sorted, so parts named "B" and "A" give ["A", "B"].
        /// </summary>
        private void SetUpAvailableCrossSections()
        {
            AvailableCrossSections = new List<string>();

            // The current workspace must be a PluginWorkspace; a null workspace or another
            // workspace type makes this line throw.
            foreach (var concept in (_workspaceService.CurrentWorkspace as PluginWorkspace).Children)
            {
                if (concept is CrossSectionPart)
                {
                    var part = concept as CrossSectionPart;
                    if (!part.IsTransverseBulkhead)
                    {
                        AvailableCrossSections.Add(part.Name);
                    }
                }
            }
            AvailableCrossSections.Sort();
        }

        /// <summary>
        /// Complement of SetUpAvailableCrossSections: it keeps only transverse bulkhead parts and
        /// leaves them in workspace order, unsorted.
        /// </summary>
        private void SetUpAvailableTrvBhds()
        {
            AvailableTrvBhds = new List<string>();

            foreach (var concept in (_workspaceService.CurrentWorkspace as PluginWorkspace).Children)
            {
                if (concept is CrossSectionPart)
                {
                    var part = concept as CrossSectionPart;
                    if (part.IsTransverseBulkhead)
                    {
                        AvailableTrvBhds.Add(part.Name);
                    }
                }
            }
        }

        public FEAnalysis FeAnalysis { get; private set; }

        private void SelectionChanged(SelectionChanged selMessage)
        {
            Extrude = selMessage.Selected as Extrude;

            // The lists are rebuilt on each Extrude selection, so parts added to the workspace
            // since the last selection appear.
            if (Extrude != null)
            {
                FeAnalysis = Extrude.GetAncestor<FEAnalysis>();
                SetUpAvailableCrossSections();
                SetUpAvailableTrvBhds();
                RaiseProperties();
            }
        }


        private void RaiseProperties()
        {
            RaisePropertyChanged("AvailableCrossSections");
            RaisePropertyChanged("AvailableTrvBhds");
            RaisePropertyChanged("Extrude");
            RaisePropertyChanged("FeAnalysis");
        }
    }
}
