using System.Collections.ObjectModel;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModelConcept.Commands;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    /// <summary>
    /// The common part of the surface dialogs (plane, outer shell, extruded, faceted, by points or limits): the new
    /// surface's name, function codes and options, the 3D preview, picking a surface into the focused expression, and
    /// applying the wizard input the dialog builds.
    /// </summary>
    public abstract class CreateSurfaceBaseViewModel : Observable, ICommandsSelectionChanged
    {
        /// <summary>Set after an apply, so Apply stays off until an input changes.</summary>
        protected bool _justApplied;
        private bool _preview = true;
        private RelayCommand _applyCommand;
        private RelayCommand _okCommand;
        private RelayCommand _cancelCommand;

        public string Name { get; set; }

        public EnumSurfaceFunctionType PosCode { get; set; }

        public EnumSurfaceFunctionTypeLevel2 GirCode { get; set; }

        /// <summary>The function codes the dialog offers.</summary>
        public ObservableCollection<EnumSurfaceFunctionType> PosCodes { get; } = new ObservableCollection<EnumSurfaceFunctionType>();

        public ObservableCollection<EnumSurfaceFunctionTypeLevel2> GirCodes { get; } = new ObservableCollection<EnumSurfaceFunctionTypeLevel2>();

        public bool IsWaterTight { get; set; } = true;

        public bool Symmetric { get; set; }

        public bool AllowFreeEdges { get; set; }

        /// <summary>Whether the dialog is shown; only then do picks in the views reach it.</summary>
        public bool IsActive { get; set; }

        /// <summary>The expression (or row) that has the focus and takes the next picked surface.</summary>
        public object SelectedExpression { get; set; }

        /// <summary>The current row of the dialog's grid.</summary>
        public object CurrentItem { get; set; }

        public bool Preview
        {
            get => _preview;
            set
            {
                if (_preview == value) return;
                _preview = value;
                RaisePropertyChanged(nameof(Preview));
                RestorePreview();
            }
        }

        protected View3D View3D => View3D.GetCurrentInstance();

        public RelayCommand ApplyCommand => _applyCommand ?? (_applyCommand = new RelayCommand(p => Apply(), CanApply));

        public RelayCommand OkCommand => _okCommand ?? (_okCommand = new RelayCommand(p => { if (Apply()) Cancel(); }, CanApply));

        public RelayCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new RelayCommand(p => Cancel()));

        protected virtual void DoPreview() { }

        protected virtual void UpdatePosCodes()
        {
            PosCodes.Clear();
            UseCode(EnumSurfaceFunctionType.UNDEFINED);
            GirCodes.Clear();
            UseCode(EnumSurfaceFunctionTypeLevel2.UNDEFINED);
        }

        protected abstract void CloseDialogue();

        protected virtual Global3DModelSurfaceWizardInput CreateInputFromViewModel() => null;

        /// <summary>Creates the surfaces of the dialog's input in the 3D model.</summary>
        protected virtual void Apply_Core()
        {
            var input = CreateInputFromViewModel();
            if (input != null)
            {
                StructuralModelCommands.CreateSurfaceObjectsIn3DModel(input);
            }
        }

        protected virtual bool CanApplyTypeSpecific(object parameter) => true;

        protected virtual bool SanityCheck(out string msg)
        {
            msg = "";
            return true;
        }

        protected virtual void SetSelectedExpressionTypeSpecific(object dataContext) => SetSelectedHullExpression(dataContext);

        internal virtual void SelectionChangedTypeSpecific(SelectionChanged selMessage) => SetHullExpressionOnSelectionChanged(selMessage, SelectedExpression);

        protected void UseCode(EnumSurfaceFunctionType code) => PosCodes.Add(code);

        protected void UseCode(EnumSurfaceFunctionTypeLevel2 code) => GirCodes.Add(code);

        /// <summary>Back to the defaults of a new surface: no second-level function, watertight, not symmetric, no free edges.</summary>
        protected void ResetCommonPropertiesToDefault()
        {
            GirCode = EnumSurfaceFunctionTypeLevel2.UNDEFINED;
            IsWaterTight = true;
            Symmetric = false;
            AllowFreeEdges = false;
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>The dialog's name, codes and options onto the wizard input.</summary>
        protected void SetCommonParameters(Global3DModelSurfaceWizardInput input)
        {
            input.Name = Name;
            input.FunctionType = PosCode;
            input.FunctionType2 = GirCode;
            input.IsWaterTight = IsWaterTight;
            input.Symmetric = Symmetric;
            input.AllowFreeEdges = AllowFreeEdges;
        }

        /// <returns>False when the input does not pass the sanity check (the reason is logged).</returns>
        public bool Apply()
        {
            if (!SanityCheck(out string msg))
            {
                LogService.ErrorMessage(Constants.LogServiceModellingCategory, msg, true);
                return false;
            }
            Apply_Core();
            ClearPreview();
            _justApplied = true;
            return true;
        }

        public bool CanApply(object parameter) => CanApplyTypeSpecific(parameter);

        public void Cancel()
        {
            ClearPreview();
            SetSelectedExpression(null);
            CloseDialogue();
        }

        public void ValidateOnLoaded() => RestorePreview();

        public void RestorePreview()
        {
            if (Preview)
                DoPreview();
            else
                ClearPreview();
        }

        public void ClearPreview() => View3D?.ClearPreview();

        protected void PreviewFacet(Point3D[,] points) => View3D?.PreviewFacet(points);

        /// <summary>The bounding box of the 3D model, which an open bound of the preview reaches out to.</summary>
        protected IBoundingBox GetMaxBoundingForPreview()
        {
            return (PluginWorkspace.CurrentInstance()?.Current3DModel as IModel3DFacade)?.GetBoundingBox() ?? new BoundingBox();
        }

        public void SetSelectedExpression(object dataContext) => SetSelectedExpressionTypeSpecific(dataContext);

        protected void SetSelectedHullExpression(object dataContext) => SelectedExpression = dataContext as HullExpression;

        public void CommandsSelectionChanged(SelectionChanged selMessage)
        {
            if (IsActive)
                SelectionChangedTypeSpecific(selMessage);
        }

        /// <summary>A picked surface (or the surface of a picked panel) goes into the expression by its scriptable name.</summary>
        protected void SetHullExpressionOnSelectionChanged(SelectionChanged selMessage, object expression)
        {
            if (!(expression is HullExpression hullExpression)) return;
            var name = (selMessage?.Selected as SurfaceConceptBase)?.ScriptableName
                       ?? (selMessage?.Selected is GALDALOR.Commons.StructuralModel.Model.Panel panel ? Utilities.GetSurfaceScriptableNameFromPanel(panel) : null);
            if (name != null)
                hullExpression.ExpressionUI = name;
        }
    }
}
