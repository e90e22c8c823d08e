/*
 * Backs the general-settings editor. When a GeneralSettings node is selected, it finds the owning
 * FEAnalysis, writes the model type through to the analysis, and sets visibility flags and end
 * labels for whichever of three model types applies. It then makes sure the model-extent and
 * bulkhead-position objects exist, has the settings refresh their bulkheads and positions, and
 * raises change notifications. GenSet.IsLoading is held true while this runs and set false at the
 * end. The Name property validates a new analysis name, applies it and publishes a
 * workspace-changed message.
 */
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using System.Collections.Generic;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.FEAPlugin.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using System.Windows.Threading;
namespace GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels
{
    public class GeneralSettingsViewModel : GALDALOR.Commons.ModelCore.Observable
    {
        /// <summary>
        /// Created anew for each handled selection, so setting Name needs a GeneralSettings inside
        /// an analysis to have been selected first.
        /// </summary>
        private NameAndFolderHelper _nameHelper;
        private readonly IEventAggregator _eventAggregator =
           ServiceContainer.Current.Resolve<IEventAggregator>();
        private readonly IWorkspaceService _workspaceService =
            ServiceContainer.Current.Resolve<IWorkspaceService>();
        private bool _showBhdPositions;
        private bool _showYZExtents;
        private bool _showExportOptions;
        private bool _showCargoHoldRegionOptions;
        private bool _showLocalModelSettings;
        private bool _showBoundaryConditionCheckBox;
        private string _aftEndText;
        private string _fwdEndText;
        private string _typeOfModel;
        public GeneralSettings GenSet { get; set; }
        public FEAnalysis FeAnalysis { get; set; }
        public Extrude Extrude { get; set; }
        public string AftEndText { get { return _aftEndText; } set { _aftEndText = value; RaisePropertyChanged("AftEndText"); } }
        public string FwdEndText { get { return _fwdEndText; } set { _fwdEndText = value; RaisePropertyChanged("FwdEndText"); } }

        /// <summary>
        /// Shared dictionary taken from FeaConstants and exposed unchanged.
        /// </summary>
        public Dictionary<CargoRegionEnum, string> CargoHoldRegionOptions { get; } =
            FeaConstants.CargoHoldRegionOptions;

        public GeneralSettingsViewModel(Dispatcher dispatcher)
        {
            _eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
            // The dispatcher is supplied by the caller and is used only to build the commands.
            FeCommands = new FEACommands(dispatcher);
        }

        public FEACommands FeCommands { get; }

        /// <summary>
        /// Flags to show or hide the bhd position options in xaml
        /// </summary>
        public bool ShowBhdPositions
        {
            get { return _showBhdPositions; }
            set
            {
                _showBhdPositions = value;
                RaisePropertyChanged("ShowBhdPositions");
            }
        }

        /// <summary>
        /// Flags to show or hide the YZ extents options in xaml
        /// </summary>
        public bool ShowYZExtents
        {
            get { return _showYZExtents; }
            set
            {
                _showYZExtents = value;
                RaisePropertyChanged("ShowYZExtents");
            }
            
        }

        /// <summary>
        /// Flags to show or hide the cargo hold region options in xaml
        /// </summary>
        public bool ShowCargoHoldRegionOptions
        {
            get { return _showCargoHoldRegionOptions; }
            set { _showCargoHoldRegionOptions = value; RaisePropertyChanged("ShowCargoHoldRegionOptions"); }
        }

        /// <summary>
        /// Flags to show or hide the local model settings option in xaml
        /// </summary>
        public bool ShowLocalModelSettings
        {
            get { return _showLocalModelSettings; }
            set
            {
                _showLocalModelSettings = value;
                RaisePropertyChanged("ShowLocalModelSettings");
            }
        }

        /// <summary>
        /// Flags to show or hide the export options in xaml
        /// </summary>
        public bool ShowExportOptions
        {
            get { return _showExportOptions; }
            set
            {
                _showExportOptions = value;
                RaisePropertyChanged("ShowExportOptions");
            }
        }

        /// <summary>
        /// Flags to show or hide the boundary condition check box in xaml
        /// </summary>
        public bool ShowBoundaryConditionCheckBox
        {
            get { return _showBoundaryConditionCheckBox; }
            set
            {
                _showBoundaryConditionCheckBox = value;
                RaisePropertyChanged("ShowBoundaryConditionCheckBox");
            }
        }

        private void SelectionChanged(SelectionChanged selMessage)
        {
            // A selection of any other type clears the manager log category and keeps the rest of
            // the state from the last selection.
            GenSet = selMessage.Selected as GeneralSettings;
            
            if (GenSet == null)
            {
                LogService.ClearMessageCategory(Constants.LogServiceFEManagerCategory);
                return;
            }
            // IsLoading stays true while the settings are adjusted below and is reset only after
            // the notifications are raised.
            GenSet.IsLoading = true;
            FeAnalysis = GenSet.GetAncestor<FEAnalysis>();
            // Without an FEAnalysis ancestor, nothing below runs for this selection.
            if (FeAnalysis == null) return;
            Extrude = FeAnalysis.Extrude;
            _nameHelper = new NameAndFolderHelper();
            // The TypeOfModel setter also writes the value into FeAnalysis.GeneralSettings, so
            // that object must be non-null here.
            TypeOfModel = GenSet.TypeOfModel;

            // The comparison ignores case by upper-casing both sides. The second option shows only
            // the export options and switches the labels to peak bulkheads.
            if (TypeOfModel.ToUpper() == FeaConstants.ModelTypeOptions[1].ToUpper())
            {
                ShowBhdPositions = false;
                ShowYZExtents = false;
                ShowExportOptions = true;
                ShowCargoHoldRegionOptions = false;
                ShowLocalModelSettings = false;
                ShowBoundaryConditionCheckBox = false;
                AftEndText = "Aft peak bulkhead #"; 
                FwdEndText = "Fwd peak bulkhead #";

            }
            else if (TypeOfModel.ToUpper() == FeaConstants.ModelTypeOptions[2].ToUpper())
            {
                ShowBhdPositions = false;
                ShowYZExtents = true;
                ShowExportOptions = true;
                ShowCargoHoldRegionOptions = false;
                ShowLocalModelSettings = true;
                ShowBoundaryConditionCheckBox = true;
                AftEndText = "Aft end #";
                FwdEndText = "Fwd end #";
            }

            else
            {
                ShowBhdPositions = true;
                ShowYZExtents = false;
                ShowExportOptions = false;
                ShowCargoHoldRegionOptions = true;
                ShowLocalModelSettings = false;
                ShowBoundaryConditionCheckBox = true;
                AftEndText = "Aft end #";
                FwdEndText = "Fwd end #";
            }
            // Empty instances are created when absent, so the update calls and bindings below find
            // both objects present.
            if(GenSet.ModelExtent == null)
            {
                GenSet.ModelExtent = new GeneralSettings.ModelExtents();
            }
            if(GenSet.BHDPosition == null)
            {
                GenSet.BHDPosition = new GeneralSettings.BHDPositions();
            }
            
            // The bulkheads within the region are updated before the bulkhead positions are
            // initialized.
            GenSet.UpdateBulkheadsWithinRegion(false);
            GenSet.InitializeBHDPositions();
            // Notifications go out while IsLoading is still true, so bindings re-read the values
            // under the loading flag.
            RaiseProperties();
            GenSet.IsLoading = false;
            
        }

        private void RaiseProperties()
        {
            RaisePropertyChanged("FeAnalysis");
            // Raising "Name" makes the view read the name of the newly selected analysis.
            RaisePropertyChanged("Name");
            RaisePropertyChanged("TypeOfModel");
            RaisePropertyChanged("GenSet");
            RaisePropertyChanged("Extrude");
        }

        #region FeAnalysis Name

        [XmlIgnore]
        public List<string> Regions { get; set; }

        [XmlIgnore]
        public List<string> ModelTypes { get; set; }

        [XmlIgnore]
        public string TypeOfModel
        {
            get { return _typeOfModel; }
            set
            {
                _typeOfModel = value;
                // The value is written through to the analysis settings, so the stored model type
                // and the view model's copy stay equal.
                FeAnalysis.GeneralSettings.TypeOfModel = value;
            }
        }

        [XmlIgnore]
        public string Name
        {
            // The getter tolerates a null FeAnalysis, but the setter dereferences it.
            get { return FeAnalysis?.Name;}
            set 
            {
                // The log category is cleared on every set, so an earlier name error disappears
                // even when the same name is entered again.
                LogService.ClearMessageCategory(Constants.LogServiceFEManagerCategory);
                // An unchanged name returns before validation, so nothing is published.
                if (FeAnalysis.Name == value) return;
                if (!_nameHelper.IsValidAnalysisName(value))
                {
                    // An invalid name is logged under the manager category and rejected, and
                    // FeAnalysis.Name keeps its old value.
                    LogService.ErrorMessage(Constants.LogServiceFEManagerCategory, _nameHelper.NameErrorMessage, true);
                   return;
                }
                FeAnalysis.Name = value;
                // A valid rename is published as PartRenamed on the current workspace, so
                // subscribers to WorkspaceChanged learn of it.
                _eventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.PartRenamed,
                        _workspaceService.CurrentWorkspace,
                        EnumWorkspaceChangedItem.CurrentItem));
                

            }
        }

        #endregion
    }
}
