/*
 * Supplies the create-analysis dialog with a new FEAnalysis whose model type starts as the first
 * option, a name checked by NameAndFolderHelper, and the model types allowed for the current
 * vessel. Setting FeaName raises notifications for CanCreate and NameErrorMessage, so the view
 * re-reads both derived values after each edit.
 */
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using OBBEBEX.Sigma.ApplicationCore;


namespace GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels
{
    public class CreateFEAViewModel : Observable
    {
        private NameAndFolderHelper _nameHelper;
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        private string _name;
        public List<string> ModelTypeOptions
        {
            get
            {
                var typeOptions = new List<string>();
                // Because && binds tighter than ||, this reads as container vessel OR ((bulk
                // carrier OR dry cargo) AND long centre cargo hold), and only those cases get the
                // full shared option list.
                if (FeaModelHelper.IsContainerVessel() || (FeaModelHelper.IsBulkCarrier() || 
                    FeaModelHelper.IsDryCargo()) && FeaModelHelper.IsLongCenterCargoHold())
                {
                    typeOptions = FeaConstants.ModelTypeOptions;
                }
                else
                {
                    // In every other case only the first and third options are offered, so the
                    // second option cannot be chosen.
                    typeOptions.Add(FeaConstants.ModelTypeOptions[0]);
                    typeOptions.Add(FeaConstants.ModelTypeOptions[2]);
                }
                return typeOptions;
            }
        }

        public CreateFEAViewModel ()
        {
            if(_workspaceService.CurrentWorkspace != null)
            {
                _ = (_workspaceService.CurrentWorkspace as PluginWorkspace).Children.OfType<FEAnalyses>().FirstOrDefault();
            }
            _nameHelper = new NameAndFolderHelper();
            FeAnalysis = new FEAnalysis();
            // The default matches the first entry, which is present in both branches of
            // ModelTypeOptions.
            FeAnalysis.GeneralSettings.TypeOfModel = FeaConstants.ModelTypeOptions[0];

        }

        public string FeaName
        {
            get => _name;
            set
            {
                _name = value;
                RaisePropertyChanged("FeaName");
                RaisePropertyChanged("CanCreate");
                RaisePropertyChanged("NameErrorMessage");
            }
        }

        public FEAnalysis FeAnalysis { get; set; }

        /// <summary>
        /// Re-evaluated on every read from the current name, with no cached result.
        /// </summary>
        public bool CanCreate => _nameHelper.IsValidAnalysisName(FeaName);

        public string NameErrorMessage => _nameHelper.NameErrorMessage;
    }
}
