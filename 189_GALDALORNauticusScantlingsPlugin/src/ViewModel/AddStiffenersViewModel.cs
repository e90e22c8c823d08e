/*
 * Collects the properties of new longitudinal stiffeners and hands the path definition to one of
 * two sub view models, one for each dialog tab. The two tab flags behave as a radio pair.
 * Selecting one tab clears the other, loads the chosen sub view model and unloads the rest, then
 * restores the preview. Picking, property transfer and stiffener creation all go through whichever
 * tab is current. When neither tab is selected, these calls fall back to null, false or an empty
 * list. The preview is restored only while the commands object reports the dialog as open.
 */
using System.Collections.Generic;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// Adding longitudinal stiffeners in the 3D model: the stiffener's properties (profile, material, side, web and
    /// flange orientation, buckling, numbering) and its path, given between two points or between model curves, one tab
    /// each.
    /// </summary>
    public class AddStiffenersViewModel : AddStiffenersViewModelBase
    {
        /// <summary>
        /// This is kept only to ask whether the new-stiffeners dialog is open; it may be null, in
        /// which case no preview is restored.
        /// </summary>
        private readonly Commands _commands;
        /// <summary>
        /// The two-points tab is the starting tab, so the current definition is the two-points path
        /// before any tab change.
        /// </summary>
        private bool _isTwoPointsTabSelected = true;
        private bool _isModelCurvesTabSelected;

        public AddStiffenersViewModel(Commands commands)
        {
            _commands = commands;
            // Both sub view models take the base's SetPanelViewModel as it is at construction, and
            // they get this view model as their owner.
            TwoPointsViewModel = new AddStiffenerPath_TwoPoints_ViewModel(this, commands) { SetPanelViewModel = SetPanelViewModel };
            ModelCurvesViewModel = new AddStiffenerPathModelCurves_ViewModel(this, commands) { SetPanelViewModel = SetPanelViewModel };
        }

        public AddStiffenerPath_TwoPoints_ViewModel TwoPointsViewModel { get; }

        public AddStiffenerPathModelCurves_ViewModel ModelCurvesViewModel { get; }

        public bool BucklingStiffener { get; set; }

        /// <summary>The number the first new stiffener gets, counted up or down from it.</summary>
        public int FirstIdNumber { get; set; } = 1;

        /// <summary>Whether the numbers count up from the first id (the dialog's numbering direction).</summary>
        public bool IdNumbersIncreasing { get; set; } = true;

        /// <summary>
        /// This gives the same answer as IdNumbersIncreasing, in method form.
        /// </summary>
        public bool FirstIdDirectionIsIncreasing() => IdNumbersIncreasing;

        public bool IncludeGirdersInNumbering { get; set; }

        public WebOrientations WebOrientations { get; set; }

        public FlangeOrientations FlangeOrientations { get; set; }

        public PanelSides PanelSides { get; set; }

        /// <summary>
        /// The radio-button pairs below only act on true. Setting one of them to false leaves
        /// PanelSides or FlangeOrientations unchanged, so clearing a button never clears the
        /// choice.
        /// </summary>
        public bool PanelSidesInside
        {
            get => PanelSides == PanelSides.BackSide;
            // Inside means the back side of the panel.
            set { if (value) PanelSides = PanelSides.BackSide; }
        }

        public bool PanelSidesOutside
        {
            get => PanelSides == PanelSides.FrontSide;
            // Outside means the front side of the panel.
            set { if (value) PanelSides = PanelSides.FrontSide; }
        }

        public bool FlangeOrientationsLeft
        {
            get => FlangeOrientations == FlangeOrientations.Left;
            set { if (value) FlangeOrientations = FlangeOrientations.Left; }
        }

        public bool FlangeOrientationsRight
        {
            get => FlangeOrientations == FlangeOrientations.Right;
            set { if (value) FlangeOrientations = FlangeOrientations.Right; }
        }

        /// <summary>The largest spacing deviation and the spacings of the stiffeners last placed along model curves.</summary>
        public double MaxErrorInMillimeter { get; set; }

        public double MinResultingSpacing { get; set; }

        public double MaxResultingSpacing { get; set; }

        /// <summary>
        /// The base class sees the same current path definition as the typed property below.
        /// </summary>
        protected override IAddScantlingsPathViewModel CurrentDefinitionViewModel => CurrentDefinitionViewModel_StiffenerType;

        /// <summary>
        /// This is null when both tab flags are false, which happens if a tab is set to false
        /// without the other one being set to true.
        /// </summary>
        private IAddStiffenerPathViewModel CurrentDefinitionViewModel_StiffenerType =>
            IsTwoPointsTabSelected ? TwoPointsViewModel : IsModelCurvesTabSelected ? (IAddStiffenerPathViewModel)ModelCurvesViewModel : null;

        /// <summary>
        /// LoadPathViewModel uses this list to find every sub view model other than the current
        /// one, so any new path tab must be added here.
        /// </summary>
        protected override IEnumerable<ILoadableViewModelWithPanel> GetAllSubViewModels()
        {
            return new List<ILoadableViewModelWithPanel> { TwoPointsViewModel, ModelCurvesViewModel };
        }

        public bool IsTwoPointsTabSelected
        {
            get => _isTwoPointsTabSelected;
            set
            {
                // The equality guard stops the two setters from recursing forever. For example,
                // setting this to true while model curves is selected sets
                // IsModelCurvesTabSelected to false. That setter raises its change and restores
                // the preview, then returns without touching this flag again. The preview is
                // therefore restored twice.
                if (_isTwoPointsTabSelected == value) return;
                _isTwoPointsTabSelected = value;
                if (value)
                {
                    IsModelCurvesTabSelected = false;
                    LoadPathViewModel(TwoPointsViewModel);
                }
                RaisePropertyChanged(nameof(IsTwoPointsTabSelected));
                RestorePreview();
            }
        }

        public bool IsModelCurvesTabSelected
        {
            get => _isModelCurvesTabSelected;
            set
            {
                if (_isModelCurvesTabSelected == value) return;
                // This mirrors IsTwoPointsTabSelected: only a true value clears the other tab and
                // loads this tab's path view model.
                _isModelCurvesTabSelected = value;
                if (value)
                {
                    IsTwoPointsTabSelected = false;
                    LoadPathViewModel(ModelCurvesViewModel);
                }
                RaisePropertyChanged(nameof(IsModelCurvesTabSelected));
                RestorePreview();
            }
        }

        /// <summary>
        /// The other sub view models are unloaded first, so only the chosen one is loaded when
        /// OnLoaded runs; the comparison is by reference.
        /// </summary>
        private void LoadPathViewModel(AddScantlingsPathViewModelBase currentViewModel)
        {
            foreach (var vm in GetAllSubViewModels())
            {
                if (vm != currentViewModel) vm.OnUnloaded();
            }
            currentViewModel.OnLoaded();
        }

        /// <summary>A click in the 2D view gives the expression the current tab waits for.</summary>
        public void SetExpressionFrom2DClick(string scriptableName)
        {
            // Nothing happens when no tab is current or when the current tab has no expression
            // selected for picking.
            var expression = CurrentDefinitionViewModel_StiffenerType?.SelectedExpressionForPicking;
            if (expression != null)
            {
                expression.ExpressionUI = scriptableName;
            }
        }

        public bool TrySetStiffenerProperties(Stiffener stiffener)
        {
            // This returns false when no tab is current; otherwise the current path view model
            // decides.
            return CurrentDefinitionViewModel_StiffenerType?.TrySetStiffenerPathProperties(stiffener) ?? false;
        }

        /// <summary>The stiffeners of the current tab's path, with the current stiffener's properties.</summary>
        public List<ResultItem> CreateStiffenersOn3DModel(StructuralPartModel structuralPart)
        {
            // This returns an empty list, not null, when no tab is current.
            return CurrentDefinitionViewModel_StiffenerType?.CreateModelObjects(structuralPart, CurrentStiffener) ?? new List<ResultItem>();
        }

        protected override bool ShouldRestorePreview()
        {
            // A null commands object counts as a closed dialog.
            return _commands?.IsNewLongStiffenersDialogOpen ?? false;
        }
    }
}
