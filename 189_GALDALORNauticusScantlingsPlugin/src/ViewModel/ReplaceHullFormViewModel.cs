/*
 * Drives the dialog that replaces the outer shell with geometry picked through a resource view
 * model. The OK and Apply commands are created lazily and share one enable rule: a geometry part
 * must be selected. Apply clears the modelling log category, shows a busy cursor and lets the
 * resource view model apply the geometry. It then clears the preview and marks the dialog as just
 * applied. OK runs Apply and then closes the docked dialog.
 */
using GALDALOR.Commons.SurfaceConcepts.Commands;
using OBBEBEX.Sigma.ApplicationCore;
using System;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using GALDALOR.Commons.Plugin.Container.Services;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Commons.Plugin.Container;
using GALDALOR.Commons.StructuralModel;
using Microsoft.Win32;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class ReplaceHullFormViewModel : CreateSurfaceBaseViewModel
    {
        public OuterShellViewModel OuterShellWizardViewModel { get; private set; }
        public AddGeometryTo3DModelViewModel ResourceViewModel { get; private set; }

        public ReplaceHullFormViewModel(OuterShellViewModel outerShellWizardViewModel, AddGeometryTo3DModelViewModel resourceViewModel)
        {
            OuterShellWizardViewModel = outerShellWizardViewModel;
            ResourceViewModel = resourceViewModel;
        }

        protected override void CloseDialogue()
        {
            // Does nothing when no dock dialog service is registered; otherwise asks the service
            // to close the dialog identified by this name.
            ServiceContainer.Current.Resolve<IDockDialogService>()?.Close("Replace Outer shell");
        }

        private RelayCommand _okCommand_UsingResource;
        public RelayCommand OkCommand_UsingResource
        {
            get
            {
                // Created on first access and then cached, so every binding gets the same command
                // instance together with its enable check.
                if (_okCommand_UsingResource == null)
                {
                    _okCommand_UsingResource = new RelayCommand(Ok_UsingResource, CanOk_UsingResource);
                }

                return _okCommand_UsingResource;
            }
        }

        private RelayCommand _applyCommand_Resource;
        public RelayCommand ApplyCommand_UsingResource
        {
            get
            {
                if (_applyCommand_Resource == null)
                {
                    // Shares the enable check of the OK command, so both buttons turn on and off
                    // together.
                    _applyCommand_Resource = new RelayCommand(Apply_UsingResource, CanOk_UsingResource);
                }

                return _applyCommand_Resource;
            }
        }

        private bool CanOk_UsingResource(object obj)
        {
            // Enables both commands only once the resource view model has a geometry part
            // selected.
            return ResourceViewModel.SelectedGeometryPart != null;
        }

        private void Ok_UsingResource(object parameter)
        {
            try
            {
                // Apply catches and logs its own exceptions, so the dialog is closed even when
                // applying failed; this catch mainly sees errors raised while closing.
                Apply_UsingResource(parameter);
                CloseDialogue();
            }
            catch (Exception exp)
            {
                LogService.Error(Constants.LogServiceModellingCategory, exp.Message, exp, true, false);
            }
        }

        private void Apply_UsingResource(object parameter)
        {
            try
            {
                // Clearing the modelling category first leaves only the messages from this attempt
                // in the log.
                LogService.ClearMessageCategory(Constants.LogServiceModellingCategory);
                GALDALOR.Nauticus.Commons.PresentationCore.Utils.MouseCursor.SetBusyState();
                ResourceViewModel.Apply();
                // Clearing the preview and setting the flag run only after ResourceViewModel.Apply
                // returns normally, since an exception skips straight to the logging below.
                ClearPreview();
                this._justApplied = true;
            }
            catch (Exception exp)
            {
                LogService.Error(Constants.LogServiceModellingCategory, exp.Message, exp, true, false);
            }

        }
    }
}
