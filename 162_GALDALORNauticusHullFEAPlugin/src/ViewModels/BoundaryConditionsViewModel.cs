/*
 * Backs the boundary-conditions editor by listening for selection changes. When the selected item
 * is a BoundaryConditions node with an FEAnalysis ancestor, it refreshes that node's data, clears
 * its loading flag, derives the inter-position label and notifies the bound view. On construction
 * it also takes the first FEAnalyses node and the first ShipData in the current plugin workspace
 * and hands both to a helper that sets state from stored XML. The service properties resolve from
 * the service container on each access rather than caching the result.
 */
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
namespace GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels
{
    public class BoundaryConditionsViewModel : GALDALOR.Commons.ModelCore.Observable
    {
        private IEventAggregator _eventAggregator =>
             ServiceContainer.Current.Resolve<IEventAggregator>();

        private IWorkspaceService _workspaceService => 
            ServiceContainer.Current.Resolve<IWorkspaceService>();

        private PluginWorkspace _workSpace =>
            _workspaceService.CurrentWorkspace as PluginWorkspace;

        public FEAnalysis FeAnalysis { get; set; }
        public BoundaryConditions BC { get; set; }

        public string InterCLIBPosition {get; set;}

        public Dictionary<string, string> ClosedOrOpenDeckOptions { get; } =
            FeaConstants.ClosedOrOpenDeckOptions;

        public Dictionary<string, string> FixedOrFreeOptions { get; } = 
            FeaConstants.FixedOrFreeOptions;

        public Dictionary<string, string> RigidedLinkedOrFreeOptions { get; } =
            FeaConstants.RigidedLinkedOrFreeOptions;

        public BoundaryConditionsViewModel()
        {
            _eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
            // The subscription is made before the workspace checks, so selection handling still
            // works when there is no workspace or no analyses node.
            if (_workSpace == null) return;

            var feAnalysis = _workSpace.Children.OfType<FEAnalyses>().FirstOrDefault();

            if (feAnalysis == null) return;

            var helper = new DatasetBackwardCompatibilityHelper();
            var shipData = _workSpace.Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            helper.SetVewModelFromXML(feAnalysis, shipData);
        } 

        private void SelectionChanged( SelectionChanged selMessage )
        {
            // Any other selected type gives null here, which clears the boundary-condition log
            // category and leaves FeAnalysis holding its previous value.
            BC = selMessage.Selected as BoundaryConditions;

            if(BC == null)
            {
                LogService.ClearMessageCategory(Constants.LogServiceBoundaryCondition);
                return;
            }
            FeAnalysis = BC.GetAncestor<FEAnalysis>();

            // A boundary-conditions node with no FEAnalysis ancestor stays assigned to BC, but it
            // is not initialized and no property changes are raised.
            if (FeAnalysis == null) return; 

            //Update Data structure if new option is added
            BC.InitializeData();
            BC.SetIsLoadingValue(false);
            SetInterCLIBPosition(); 
            RaiseProperties();
        }

        private void RaiseProperties()
        {
            RaisePropertyChanged("FeAnalysis");
            RaisePropertyChanged("BC");
        }

        public void SetInterCLIBPosition()
        {
            // Only the foremost cargo hold region yields "Aft end", and every other region yields
            // "Fwd end". FeAnalysis and its GeneralSettings must be non-null here.
            if (FeAnalysis.GeneralSettings.CargoHoldRegion == CargoRegionEnum.ForemostCargoHold)
            {
                InterCLIBPosition = "Aft end";
            }
            else
            {
                InterCLIBPosition = "Fwd end";
            }
            RaisePropertyChanged("InterCLIBPosition");
        }
    }
}
