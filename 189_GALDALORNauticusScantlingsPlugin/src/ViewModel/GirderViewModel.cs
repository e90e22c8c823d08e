/*
 * Backs the dialog for adding a girder: it holds the section inputs, the material, the flange and
 * panel-side choices, the web orientation and a generated name. Path entry is handled by one of
 * two sub-view-models, picked by two mutually exclusive tab flags. Turning a tab on resets the 2D
 * add mode through the shared Commands object, unloads the other sub-view-model, loads the chosen
 * one, adjusts web-orientation editing and then restores the preview. The name is "GIR" followed
 * by one more than the highest number already used on matching surfaces of the current 3D model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using GALDALOR.Nauticus.Scantlings.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public sealed class GirderViewModel : AddScantlingsObjectsViewModelBase
    {
        /// <summary>
        /// Shared with both path sub-view-models, which receive it in the constructor; the tab
        /// setters reach it through null-conditional calls.
        /// </summary>
        private readonly Commands _commands;

        /// <summary>
        /// The panel-side setters call DoPreview on this, so the preview always follows the active
        /// path tab.
        /// </summary>
        protected override IAddScantlingsPathViewModel CurrentDefinitionViewModel => AddGirder_CurrentViewModel;

        public AddGirderPath_GlobalCoordinate_ViewModel AddGirderPathWithGlobalCoordinate_ViewModel { get; set; }

        public AddGirderPath_TwoPoints_ViewModel AddGirderPathTwoPoints_ViewModel { get; set; }

        /// <summary>
        /// Only IsTwoPointsTabSelected is checked, so the global-coordinate sub-view-model is
        /// returned whenever that flag is false, even if both tab flags are false.
        /// </summary>
        public IAddGirderPathViewModel AddGirder_CurrentViewModel
        {
            get
            {
                if (IsTwoPointsTabSelected)
                {
                    return AddGirderPathTwoPoints_ViewModel;
                }

                return AddGirderPathWithGlobalCoordinate_ViewModel;
            }
        }

        /// <summary>
        /// LoadPathViewModel walks this list to unload every entry except the one being loaded.
        /// </summary>
        protected override IEnumerable<ILoadableViewModelWithPanel> GetAllSubViewModels()
        {
            return new List<ILoadableViewModelWithPanel>
            {
                AddGirderPathWithGlobalCoordinate_ViewModel, AddGirderPathTwoPoints_ViewModel
            };
        }

        private readonly IWorkspaceService workspaceService;

        /// <summary>
        /// Starts true, with _isTwoPointsTabSelected false, so the global-coordinate tab is active
        /// at start.
        /// </summary>
        private bool _isPathWithCoordinateSelected = true;

        #region define the tabs
        private bool _isTwoPointsTabSelected;

        #endregion

        public HullExpression WebHeight { get; set; } = new HullExpression();
        public HullExpression WebThickness { get; set; } = new HullExpression();

        public HullExpression FacePlateWidth { get; set; } = new HullExpression();
        public HullExpression FacePlateThickness { get; set; } = new HullExpression();

        public HullExpression TaperedEndWebHeight { get; set; } = new HullExpression();
        public HullExpression TaperedEndWebThickness { get; set; } = new HullExpression();

        public HullExpression TaperedEndFacePlateWidth { get; set; } = new HullExpression();
        public HullExpression TaperedEndFacePlateThickness { get; set; } = new HullExpression();


        /// <summary>
        /// Defaults are a T profile with a flat-bar face plate; each paired setter below only
        /// stores and notifies its own flag and leaves its partner unchanged.
        /// </summary>
        private bool _profileTypeT = true;
        private bool _profileTypeL;
        private bool _facePlateTypeFB = true;
        private bool _facePlateTypePlate;
        private bool _taperedEnd;


        /// <summary>
        /// -1 means no material chosen; the constructor replaces it with the first entry of
        /// MaterialList when that list exists.
        /// </summary>
        private int _material = -1;


        private WebOrientations _webOrientations;
        private bool _isWebOrientationEnabled = true;


        private bool _flangeDirectionLeft = true;
        private bool _flangeDirectionRight;

        /// <summary>
        /// Starts a new girder through the commands and then gives it a freshly numbered default
        /// name.
        /// </summary>
        internal void CreateNewObject()
        {
            _commands.NewGirder();
            Name = _defaultSuffix + NextNumber();
        }

        private PluginWorkspace Workspace => workspaceService?.CurrentWorkspace as PluginWorkspace;

        /// <summary>
        /// return an unused index 
        /// </summary>
        /// <returns></returns>
        private int NextNumber()
        {
            var maxIndex = 0;
            // Returns 0 when there is no geometry model, so the name becomes "GIR0"; with a model
            // but no matching surface, the result is 1.
            if (!(PluginWorkspace.CurrentInstance()?.Current3DModel is GeometryPartConceptModel geoModel))
                return 0;
            foreach (var surface in geoModel.Surfaces)
            {
                if (surface.Name.StartsWith(_defaultSuffix))
                {
                    // Splitting on runs of non-digits, "GIR12_a3" gives "", "12", "3"; the empty
                    // leading piece is skipped and only 12 is used, because of the break below.
                    var counters = System.Text.RegularExpressions.Regex.Split(surface.Name, @"\D+");
                    foreach (var counter in counters)
                    {
                        if (string.IsNullOrEmpty(counter)) continue;
                        // A run of digits beyond the int range makes int.Parse throw an
                        // OverflowException here.
                        var number = int.Parse(counter);
                        maxIndex = Math.Max(maxIndex, number);
                        break;
                    }
                }
            }

            return ++maxIndex;
        }

        public bool IsPathWithCoordinateSelected
        {
            get { return _isPathWithCoordinateSelected; }
            set
            {
                // This equality guard ends the mutual recursion: each tab setter clears the other
                // flag, and that call stores false and returns without re-entering.
                if (_isPathWithCoordinateSelected == value)
                {
                    return;
                }
                _isPathWithCoordinateSelected = value;
                // Only turning a tab on does the work; setting false just stores the value and
                // raises the change.
                if (value)
                {
                    _commands?.ResetAddModeIn2D();
                    IsTwoPointsTabSelected = false;
                    LoadPathViewModel(AddGirderPathWithGlobalCoordinate_ViewModel);
                    IsWebOrientationEnabled = true;
                    // Notifies the list and then the value, so the WebOrientations getter
                    // re-checks the stored choice against the global-coordinate list.
                    UpdateWebOrientation();
                }
                RaisePropertyChanged(nameof(IsPathWithCoordinateSelected));
                // The preview is restored after the change notification, and only for the tab
                // being turned on.
                if (value)
                    RestorePreview();
            }
        }

        /// <summary>
        /// Unloads every other sub-view-model before loading the requested one, so only one path
        /// sub-view-model is loaded at a time.
        /// </summary>
        private void LoadPathViewModel(IAddGirderPathViewModel currentViewModel)
        {
            foreach (var viewModel in GetAllSubViewModels())
            {
                if (viewModel != currentViewModel)
                {
                    viewModel.OnUnloaded();
                }
            }

            currentViewModel.OnLoaded();
        }

        public bool IsTwoPointsTabSelected
        {
            get { return _isTwoPointsTabSelected; }
            set
            {
                if (_isTwoPointsTabSelected == value)
                {
                    return;
                }
                _isTwoPointsTabSelected = value;
                if (value)
                {
                    _commands?.ResetAddModeIn2D();
                    IsPathWithCoordinateSelected = false;
                    LoadPathViewModel(AddGirderPathTwoPoints_ViewModel);
                    // Orientation is not editable on this tab; the read-only text comes from the
                    // two-points sub-view-model, so that property is raised as well.
                    IsWebOrientationEnabled = false;
                    RaisePropertyChanged(nameof(WebOrientations_ReadOnly));
                }
                RaisePropertyChanged(nameof(IsTwoPointsTabSelected));
                if (value)
                    RestorePreview();
            }
        }

        protected override bool ShouldRestorePreview()
        {
            // The preview is restored only while the new-girder dialog is open; it gives false
            // when no commands object is present.
            return _commands?.IsNewGirderDialogOpen ?? false;
        }

        public bool ProfileTypeT
        {
            get { return _profileTypeT; }
            set
            {
                _profileTypeT = value;
                RaisePropertyChanged(nameof(ProfileTypeT));
            }
        }

        public bool ProfileTypeL
        {
            get { return _profileTypeL; }
            set
            {
                _profileTypeL = value;
                RaisePropertyChanged(nameof(ProfileTypeL));
            }
        }

        public bool FacePlateTypeFB
        {
            get { return _facePlateTypeFB; }
            set
            {
                _facePlateTypeFB = value;
                RaisePropertyChanged(nameof(FacePlateTypeFB));
            }
        }

        public bool FacePlateTypePlate
        {
            get { return _facePlateTypePlate; }
            set
            {
                _facePlateTypePlate = value;
                RaisePropertyChanged(nameof(FacePlateTypePlate));
            }
        }

        public bool TaperedEnd
        {
            get { return _taperedEnd; }
            set
            {
                _taperedEnd = value;
                RaisePropertyChanged(nameof(TaperedEnd));
            }
        }

        public int Material
        {
            get { return _material; }
            set
            {
                _material = value;
                RaisePropertyChanged(nameof(Material));
            }
        }

        public List<KeyValuePair<int, string>> MaterialList => Materials.MaterialSelectionList;

        /// <summary>
        /// The orientation of the web, relative to a vertical or horizontal surface (bulkhead or deck).
        /// </summary>
        public List<KeyValuePair<WebOrientations, string>> WebOrientationsList => AddGirder_CurrentViewModel.WebOrientationsList;

        public WebOrientations WebOrientations
        {
            get
            {
                // On the two-points tab the stored value is returned unchecked.
                if (IsTwoPointsTabSelected)
                    return _webOrientations;
                // If the stored value is missing from a non-empty list, the getter snaps to the
                // first entry and writes the field without raising a change. For example, the
                // combined flag set in the constructor is replaced by list[0] when the list has no
                // such key.
                if (WebOrientationsList.All(kv => kv.Key != _webOrientations) && WebOrientationsList.Any())
                {
                    _webOrientations = WebOrientationsList[0].Key;
                }
                return _webOrientations;
            }

            set
            {
                _webOrientations = value;
                RaisePropertyChanged(nameof(WebOrientations));
            }
        }
        internal void UpdateWebOrientation()
        {
            RaisePropertyChanged(nameof(WebOrientationsList));
            RaisePropertyChanged(nameof(WebOrientations));
        }

        public string WebOrientations_ReadOnly => AddGirder_CurrentViewModel?.WebOrientations_ReadOnly;

        /// <summary>
        /// Both properties are raised because IsWebOrientationDisabled is derived from this one.
        /// </summary>
        public bool IsWebOrientationEnabled
        {
            get { return _isWebOrientationEnabled; }
            set
            {
                _isWebOrientationEnabled = value;
                RaisePropertyChanged(nameof(IsWebOrientationEnabled));
                RaisePropertyChanged(nameof(IsWebOrientationDisabled));
            }
        }

        public bool IsWebOrientationDisabled => !IsWebOrientationEnabled;

        public bool FlangeDirectionLeft
        {
            get { return _flangeDirectionLeft; }
            set
            {
                _flangeDirectionLeft = value;
                RaisePropertyChanged(nameof(FlangeDirectionLeft));
            }
        }

        public bool FlangeDirectionRight
        {
            get { return _flangeDirectionRight; }
            set
            {
                _flangeDirectionRight = value;
                RaisePropertyChanged(nameof(FlangeDirectionRight));
            }
        }

        private bool _panelSideInside = true;

        /// <summary>
        /// Each panel-side setter re-runs the preview on the current path sub-view-model; it does
        /// not clear the opposite flag.
        /// </summary>
        public bool PanelSideInside
        {
            get { return _panelSideInside; }
            set
            {
                _panelSideInside = value;
                RaisePropertyChanged(nameof(PanelSideInside));
                CurrentDefinitionViewModel.DoPreview();
            }
        }

        private bool _panelSideOutside;

        public bool PanelSideOutside
        {
            get { return _panelSideOutside; }
            set
            {
                _panelSideOutside = value;
                RaisePropertyChanged(nameof(PanelSideOutside));
                CurrentDefinitionViewModel.DoPreview();
            }
        }

        /// <summary>
        /// Used as the leading text of generated names and as the StartsWith filter in NextNumber.
        /// </summary>
        private string _defaultSuffix = "GIR";
        private string _name = "";
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }

        public GirderViewModel(Commands commands)
        {
            _commands = commands;

            // The sub-view-models are built first because later members read them, such as
            // WebOrientationsList through AddGirder_CurrentViewModel.
            AddGirderPathWithGlobalCoordinate_ViewModel = new AddGirderPath_GlobalCoordinate_ViewModel(this, _commands);
            AddGirderPathTwoPoints_ViewModel = new AddGirderPath_TwoPoints_ViewModel(this, _commands);

            if (Material == -1 && MaterialList != null)
            {
                // On an empty list FirstOrDefault returns a default pair, so Material becomes 0.
                Material = MaterialList.FirstOrDefault().Key;
            }

            WebOrientations = WebOrientations.FollowApproach_PortToStarboard | WebOrientations.FollowApproach_StarboardToPort;

            WebHeight.ExpressionUI = "0 mm";
            WebThickness.ExpressionUI = "0 mm";

            FacePlateWidth.ExpressionUI = "0 mm";
            FacePlateThickness.ExpressionUI = "0 mm";

            TaperedEndWebHeight.ExpressionUI = "0 mm";
            TaperedEndWebThickness.ExpressionUI = "0 mm";

            TaperedEndFacePlateWidth.ExpressionUI = "0 mm";
            TaperedEndFacePlateThickness.ExpressionUI = "0 mm";

            Name = _defaultSuffix + NextNumber();
        }
        #region definition of panel sides for scantlings shape that do not have it (eg pillar, girder, openings)
        internal void DoCanSetPanel()
        {
            SetPanelViewModel.DoCanSetPanel();
        }
        /// <summary>
        /// Only PanelSideInside is read: inside maps to BackSide and anything else to FrontSide.
        /// The method always reports success.
        /// </summary>
        internal override bool TryGetPanelSideForPreviewGraphics(out PanelSides panelSide)
        {
            panelSide = PanelSideInside ? PanelSides.BackSide : PanelSides.FrontSide;
            return true;
        }

        #endregion
    }
}
