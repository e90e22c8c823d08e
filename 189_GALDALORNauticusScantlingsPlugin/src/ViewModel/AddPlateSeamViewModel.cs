/*
 * Parent view model for the plate-seam dialog. It owns three sub view models: count and spacing,
 * offset vertically, and two points. All three share this parent's SetPanelViewModel, so one panel
 * selection drives them all. The three tab flags behave like a radio group: setting one to true
 * clears the other two, loads that sub view model and unloads the rest.
 * CurrentDefinitionViewModel_PlateSeamType follows whichever flag is true. Picks from a 2D view
 * are written into the current sub view model's selected expression, and CreateSeams delegates
 * seam creation to it. Preview is restored only while the new plate seam dialog is open.
 */
using System.Collections.Generic;

using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;

using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;


namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class AddPlateSeamViewModel : AddScantlingsObjectsViewModelBase
    {
        private readonly Commands _commands;

        public AddPlateSeamPathWithCountAndSpacing_ViewModel CountAndSpacingViewModel { get; set; }

        public AddPlateSeamPathByOffsetVertically_ViewModel ByOffsetVerticallyViewModel { get; set; }

        public AddPlateSeamPathByTwoPointsViewModel TwoPointsViewModel { get; set; }

        /// <summary>
        /// Count and spacing is the tab selected at start, so it is the current definition until
        /// another flag is set.
        /// </summary>
        private bool _isCountAndSpacingTabSelected = true;
        private bool _isByOffsetVerticallyTabSelected;
        private bool _isTwoPointsTabSelected;

        protected override IAddScantlingsPathViewModel CurrentDefinitionViewModel => CurrentDefinitionViewModel_PlateSeamType;

        /// <summary>
        /// Flags are checked in a fixed order, and the first true one wins. When all three are
        /// false this returns null.
        /// </summary>
        private IAddPlateSeamPathViewModel CurrentDefinitionViewModel_PlateSeamType
        {
            get
            {
                if (IsCountAndSpacingTabSelected)
                {
                    return CountAndSpacingViewModel;
                }
                if (IsByOffsetVerticallyTabSelected)
                {
                    return ByOffsetVerticallyViewModel;
                }
                if (IsTwoPointsTabSelected)
                {
                    return TwoPointsViewModel;
                }
                return null;
            }
        }

        protected override IEnumerable<ILoadableViewModelWithPanel> GetAllSubViewModels()
        {
            // This is the list used to unload the inactive tabs and to send panel notifications to
            // every sub view model.
            return new List<ILoadableViewModelWithPanel>() { CountAndSpacingViewModel, ByOffsetVerticallyViewModel, TwoPointsViewModel };
        }

        public AddPlateSeamViewModel(Commands commands)
        {
            _commands = commands;

            CountAndSpacingViewModel = new AddPlateSeamPathWithCountAndSpacing_ViewModel(this, commands);
            // SetPanelViewModel already exists here because the base constructor created it before
            // this body runs.
            CountAndSpacingViewModel.SetPanelViewModel = SetPanelViewModel;

            ByOffsetVerticallyViewModel = new AddPlateSeamPathByOffsetVertically_ViewModel(this, commands);
            ByOffsetVerticallyViewModel.SetPanelViewModel = SetPanelViewModel;

            TwoPointsViewModel = new AddPlateSeamPathByTwoPointsViewModel(this, commands);
            TwoPointsViewModel.SetPanelViewModel = SetPanelViewModel;
        }

        public bool IsCountAndSpacingTabSelected
        {
            get
            {
                return _isCountAndSpacingTabSelected;
            }
            set
            {
                if (_isCountAndSpacingTabSelected == value)
                {
                    return;
                }

                _isCountAndSpacingTabSelected = value;
                // Only selection loads a view model. Setting a flag to false just records it and
                // refreshes the preview. For example, choosing two points while count and spacing
                // is selected first clears count and spacing through its own setter. That nested
                // setter raises its change and restores the preview with two points already
                // current. The by-offset setter returns at once because it is already false. Then
                // the two-points view model is loaded.
                if (value)
                {
                    IsByOffsetVerticallyTabSelected = false;
                    IsTwoPointsTabSelected = false;
                    LoadPathViewModel(CountAndSpacingViewModel);
                }

                RaisePropertyChanged(nameof(IsCountAndSpacingTabSelected));
                RestorePreview();
            }
        }

        public bool IsByOffsetVerticallyTabSelected
        {
            get
            {
                return _isByOffsetVerticallyTabSelected;
            }
            set
            {
                if (_isByOffsetVerticallyTabSelected == value)
                {
                    return;
                }

                _isByOffsetVerticallyTabSelected = value;
                if (value)
                {
                    IsCountAndSpacingTabSelected = false;
                    IsTwoPointsTabSelected = false;
                    LoadPathViewModel(ByOffsetVerticallyViewModel);
                }

                RaisePropertyChanged(nameof(IsByOffsetVerticallyTabSelected));
                RestorePreview();
            }
        }

        public bool IsTwoPointsTabSelected
        {
            get
            {
                return _isTwoPointsTabSelected;
            }
            set
            {
                if (_isTwoPointsTabSelected == value)
                {
                    return;
                }

                _isTwoPointsTabSelected = value;
                if (value)
                {
                    IsCountAndSpacingTabSelected = false;
                    IsByOffsetVerticallyTabSelected = false;
                    LoadPathViewModel(TwoPointsViewModel);
                }

                RaisePropertyChanged(nameof(IsTwoPointsTabSelected));
                RestorePreview();
            }
        }

        private void LoadPathViewModel(AddScantlingsPathViewModelBase currentViewModel)
        {
            // Sub view models are compared by reference. Every one except the chosen one gets
            // OnUnloaded before the chosen one gets OnLoaded.
            foreach (var vm in GetAllSubViewModels())
            {
                if (vm == currentViewModel)
                {
                    continue;
                }
                vm.OnUnloaded();
            }
            currentViewModel.OnLoaded();
        }

        public void SetExpressionFrom2DClick(string scriptableName)
        {
            // A pick is ignored when the current sub view model has no target expression.
            if (CurrentDefinitionViewModel_PlateSeamType.SelectedExpressionForPicking != null)
            {
                CurrentDefinitionViewModel_PlateSeamType.SelectedExpressionForPicking.ExpressionUI = scriptableName;
                // nameof yields just "SelectedExpressionForPicking", and the change is raised on
                // this parent rather than on the sub view model.
                RaisePropertyChanged(nameof(CurrentDefinitionViewModel_PlateSeamType.SelectedExpressionForPicking));
            }
        }

        public List<ResultItem> CreateSeams(StructuralPartModel structuralPart)
        {
            // Turned off before creation and not restored here.
            structuralPart.ShouldCreateConnections3DGraphics = false;   //This trick will improve performance
            var resultPlates = CurrentDefinitionViewModel_PlateSeamType.CreateModelObjects();
            return resultPlates;
        }

        protected override bool ShouldRestorePreview()
        {
            // A missing commands object counts as a closed dialog, so no preview is restored.
            return _commands?.IsNewPlateSeamDialogOpen ?? false;
        }

        internal override bool TryGetPanelSideForPreviewGraphics(out PanelSides panelSide)
        {
            // Seams are not tied to one side, so Undefined is returned with false.
            panelSide = PanelSides.Undefined;  //Plates are created in both sides: return "none"
            return false;
        }
    }
}
