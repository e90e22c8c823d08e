/*
 * Abstract base for dialogs that add scantlings objects through tabbed sub view models. The
 * constructor creates a SetPanelViewModel whose callbacks route panel changes to the sub view
 * models. It also creates a NewObjectCommand whose execution and can-execute check both delegate
 * to the current definition view model. OnLoaded and OnUnloaded toggle _isActive, which gates
 * selection messages. Derived classes supply the current definition, the list of sub view models,
 * whether preview restoring applies, and the panel side used for preview graphics.
 */
using System.Collections.Generic;

using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;

using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public abstract class AddScantlingsObjectsViewModelBase : Observable, ICommandsSelectionChanged
    {
        public DelegateCommand NewObjectCommand { get; protected set; }

        private View3D _view3D;
        /// <summary>
        /// Resolved on first use and cached. While GetCurrentInstance returns null, the lookup is
        /// retried on each access.
        /// </summary>
        protected View3D View3D
        {
            get
            {
                if (_view3D == null)
                {
                    _view3D = View3D.GetCurrentInstance();
                }
                return _view3D;
            }
        }

        protected bool _isActive;

        protected abstract IAddScantlingsPathViewModel CurrentDefinitionViewModel { get; }
        protected abstract IEnumerable<ILoadableViewModelWithPanel> GetAllSubViewModels();
        protected abstract bool ShouldRestorePreview();
        internal abstract bool TryGetPanelSideForPreviewGraphics(out PanelSides panelSide);

        protected AddScantlingsObjectsViewModelBase()
        {
            SetPanelViewModel = new SetPanelViewModel();
            SetPanelViewModel.OnPanelSet = OnPanelSet;
            SetPanelViewModel.OnPanelSetInactive = OnPanelSet_Inactive;
            NewObjectCommand = new DelegateCommand(CreateNewObject, CanCreate);
        }

        private void OnPanelSet(Panel panel)
        {
            // Every sub view model, the current one included, first gets the inactive
            // notification. Only then does the current one get the full OnPanelSet, followed by a
            // preview refresh.
            foreach (var vm in GetAllSubViewModels())
            {
                vm.OnPanelSet_Inactive(panel);
            }

            CurrentDefinitionViewModel?.OnPanelSet(panel);
            RestorePreview();
        }

        protected void OnPanelSet_Inactive(Panel panel)
        {
            CurrentDefinitionViewModel?.OnPanelSet_Inactive(panel);
        }

        public SetPanelViewModel SetPanelViewModel { get; set; }
        public Panel Panel { get => SetPanelViewModel.Panel; set => SetPanelViewModel.Panel = value; }

        /// <summary>
        /// Order matters: the panel view model and the current definition are loaded and the dialog
        /// is marked active. Only then is a panel that was already set replayed through OnPanelSet.
        /// </summary>
        public void OnLoaded()
        {
            SetPanelViewModel.OnLoaded();
            CurrentDefinitionViewModel.OnLoaded();
            _isActive = true;

            if (Panel != null)
            {
                OnPanelSet(Panel);
            }
        }

        public void OnUnloaded()
        {
            CurrentDefinitionViewModel.OnUnloaded();
            SetPanelViewModel.DisableCanSetPanel();
            _isActive = false;
        }

        public void CommandsSelectionChanged(SelectionChanged selMessage)
        {
            if (!_isActive)
            {
                return;
            }

            CurrentDefinitionViewModel?.CommandsSelectionChanged(selMessage);
        }

        /// <summary>
        /// The field is static, so the preview on/off choice is shared by every instance of every
        /// derived dialog.
        /// </summary>
        private static bool _preview = true;

        public bool Preview
        {
            get
            {
                return _preview;
            }
            set
            {
                if (_preview == value)
                {
                    return;
                }

                _preview = value;
                RaisePropertyChanged(nameof(Preview));
                // Only the current definition view model is told to draw or clear its preview.
                if (_preview)
                {
                    CurrentDefinitionViewModel.DoPreview();
                }
                else
                {
                    CurrentDefinitionViewModel.ClearPreview();
                }
            }
        }

        public void RestorePreview()
        {
            // The preview is refreshed only when the derived class allows it; the plate-seam
            // dialog requires its dialog to be open.
            if (ShouldRestorePreview())
            {
                if (Preview)
                {
                    CurrentDefinitionViewModel.DoPreview();
                }
                else
                {
                    CurrentDefinitionViewModel.ClearPreview();
                }
            }
        }

        private void CreateNewObject()
        {
            // After the object is created, the 3D preview is cleared and all pick modes are
            // switched off so a stale pick cannot alter the new object.
            CurrentDefinitionViewModel.NewObjectCommand.Execute();
            View3D?.ClearPreview();
            CurrentDefinitionViewModel.DisableAllPickModes();
        }

        private bool CanCreate()
        {
            return CurrentDefinitionViewModel.NewObjectCommand.CanExecute(null);
        }

    }
}
