/*
 * Adds a "manage workspace extensions" action to workspaces and handles it. The class is exported
 * through MEF as an extension, and its constructor registers the action on the Workspace concept.
 * Running the action opens the extension manager dialog. If the user accepts the dialog, it then
 * asks whether to save and restart. The workspace is restarted only when the user answers Yes.
 */
using System;
using System.ComponentModel.Composition;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// Workspace-related functionality.
    /// </summary>
    [Export(typeof(IExtension))]
    public class Extension : IExtension, ILocalizable
    {
        private readonly IDialogService dialogService;
        private readonly IWorkspaceService workspaceService;
        private readonly IMessageBoxService messageBoxService;
        private readonly IApplicationService applicationService;

        public enum LocalizationKeys
        {
            ManageWorkspaceExtensions,                        
            ReopenWarning,
            ReopenWarningTitle
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Extension"/> class.
        /// </summary>
        [ImportingConstructor]
        public Extension([Import] ILocalizationService localizationService,
                      [Import] IDialogService dialogService,
                      [Import] IWorkspaceService workspaceService,
                      [Import] IMessageBoxService messageBoxService,
                      [Import] IApplicationService applicationService)
        {
            LocalizationService = localizationService;
            this.dialogService = dialogService;
            this.workspaceService = workspaceService;
            this.messageBoxService = messageBoxService;
            this.applicationService = applicationService;

            // The predicate always returns true, so the action is offered for every Workspace. The
            // handler is a method on this instance, so the service fields above must be assigned
            // before this registration.
            ConceptAction.Register<Workspace>(typeof(Extension), LocalizationKeys.ManageWorkspaceExtensions, ManageWorkspaceExtensions, (x) => true);
        }

        /// <summary>
        /// Gets the localization service.
        /// </summary>
        public ILocalizationService LocalizationService { get; }

        #region Action helpers

        /// <summary>
        /// Action handler. The workspace argument is not used, because the dialog and the restart
        /// work through the injected services.
        /// </summary>
        private void ManageWorkspaceExtensions(Workspace workspace)
        {
            var viewModel = dialogService.ShowDialog<ExtensionManagerViewModel>(null, true);
            // Cancelling the extension manager ends the action at this point, and no prompt is
            // shown.
            if (viewModel.Accepted())
            {
                // Only a Yes answer leads to the restart. A No answer accepts the dialog's result
                // but does not restart.
                if (messageBoxService.Show(this.GetLocalizedString(LocalizationKeys.ReopenWarning),
                                        this.GetLocalizedString(LocalizationKeys.ReopenWarningTitle),
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    workspaceService.SaveAndRestart();
                }
            }
        }

        #endregion
    }
}
