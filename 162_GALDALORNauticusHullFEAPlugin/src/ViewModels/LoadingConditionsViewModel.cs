/*
 * Tracks which FE analysis the user is working in and feeds it to the WinNEO load tools. When a
 * LoadingConditions node is selected, the handler finds its FEAnalysis ancestor and builds the
 * analysis folder path. It passes that path and the bulkhead target positions to the
 * EditCompartmentController, then tells the load tool which analysis is current. The class also
 * builds a cross-section model or a CsisShip from the current CompAndLoads instance.
 */
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using System;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels
{
    public class LoadingConditionsViewModel
    {
        private readonly MakeCompAndLoadsModel _makeCompModel;
        /// <summary>
        /// The services are resolved from the global container when the object is constructed,
        /// before the constructor body subscribes to selection changes.
        /// </summary>
        private readonly IEventAggregator _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
        private readonly IWorkspaceService workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        private readonly IPluginStorageService storageService = ServiceContainer.Current.Resolve<IPluginStorageService>();

        #region P U B L I C - M E T H O D S
        public LoadingConditionsViewModel()
        {
            _eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
            _makeCompModel = new MakeCompAndLoadsModel();
        }

        public CrossSectionComponent? BuildNEOCompModel()
        {
            // Returns null when there is no current CompAndLoads instance. Otherwise the Csis data
            // and vessel folder are refreshed before the model is built from that ship.
            CompAndLoads? currentInstance = CompAndLoads.CurrentInstance();

            if (currentInstance is null)
                return null;

            currentInstance.UpdateCsis();
            currentInstance.SetSpecialVesselFolder();
            this._makeCompModel.CsisShip = currentInstance.CsisShip;
            return this._makeCompModel.MakeModel(false);
        }
        #endregion

        #region P U B L I C - P R O P E R T I E S
        public string? AnalysisPath { get; set; }

        public FEAnalysis? FeAnalysis { get; set; }

        internal string? FeAnalysisName { get; set; }

        internal Guid FeAnalysisId { get; set; }

        internal FEMLoadConditionsTool? WinNeoFeaLoadTool { get; set; }
        #endregion

        #region P R I V A T E - M E T H O D S
        private void SelectionChanged(SelectionChanged selMessage)
        {
            // Other selections are ignored and leave all fields as they were. A LoadingConditions
            // node without an FEAnalysis ancestor sets FeAnalysis to null and stops, keeping the
            // old path, name and id.
            if (selMessage.Selected is LoadingConditions selectedObject)
            {
                FeAnalysis = selectedObject.GetAncestor<FEAnalysis>(false);
            }
            else
            {
                return;
            }

            if (FeAnalysis == null)
            {
                return;
            }

            // The result is the client root, then the workspace's relative path, then
            // "FEAnalyses", then the analysis folder name.
            AnalysisPath = System.IO.Path.Combine(System.IO.Path.Combine(System.IO.Path.Combine(this.storageService.ClientRoot, this.workspaceService.CurrentWorkspace.RelativePath), "FEAnalyses"), FeAnalysis.FolderName);
            FeAnalysisName = FeAnalysis.Name;
            FeAnalysisId = FeAnalysis.Id;

            // Without a load tool, only the properties on this object are updated.
            if (WinNeoFeaLoadTool != null)
            {
                if (WinNeoFeaLoadTool.Controller is EditCompartmentController editCompartmentController)
                {
                    editCompartmentController.NEOAnalaysisPath = AnalysisPath;
                    var helper = new XPositionStringHelper();
                    _ = helper.ConvertFromFrameNoToDoubleInmm(FeAnalysis.GeneralSettings.ModelExtent.aft);
                    _ = helper.ConvertFromFrameNoToDoubleInmm(FeAnalysis.GeneralSettings.ModelExtent.fwd);
                    // The bulkhead target positions are stored in the settings as frame-number
                    // text and are converted to millimetres before being handed to the controller.
                    double aftTargetBhdFromGeneralSettings = helper.ConvertFromFrameNoToDoubleInmm(FeAnalysis.GeneralSettings.BHDPosition.aftTarget);
                    double fwdTargetBhdFromGeneralSettings = helper.ConvertFromFrameNoToDoubleInmm(FeAnalysis.GeneralSettings.BHDPosition.fwdTarget);
                    editCompartmentController.AftTargetBhdFromGeneralSettings = aftTargetBhdFromGeneralSettings;
                    editCompartmentController.FwdTargetBhdFromGeneralSettings = fwdTargetBhdFromGeneralSettings;
                }

                // Ensure tools get an update call...would not be required had we not created our own event business because CurrentFeAnalysis is accessed statically and need to be updated and sure we use correct FeAnalysis.
                WinNeoFeaLoadTool.SetCurrentFeAnalysis(FeAnalysisName, FeAnalysisId, false);
            }
        }

        /// <summary>
        /// Make a csisship for use in the vcctool, as the winneo wants this.
        /// </summary>
        /// <returns>the csisship</returns>
        public CsisShip? GetCsisShip()
        {
            CompAndLoads? currentInstance = CompAndLoads.CurrentInstance();

            // Returns null when either the instance or its ship is missing, checked before
            // refreshing; BuildNEOCompModel checks only the instance.
            if ((currentInstance is null) || (currentInstance.CsisShip is null))
                return null;

            currentInstance.UpdateCsis();
            currentInstance.SetSpecialVesselFolder();
            return currentInstance.CsisShip;
        }
        #endregion
    }
}
