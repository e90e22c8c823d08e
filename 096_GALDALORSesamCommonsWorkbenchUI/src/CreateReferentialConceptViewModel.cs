/*
 * Backs a dialog that builds a referential concept of a given type and lets the user pick its
 * reference. Initialize instantiates the type, attaches the current workspace and titles the
 * dialog with the reference type's name. The dialog can submit once the model holds a reference.
 */
using System;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class CreateReferentialConceptViewModel : DialogViewModel
    {
        #region Private

        /// <summary>
        /// Used to give each created model the workspace that is current when Initialize runs.
        /// </summary>
        private readonly IWorkspaceService workspaceService;
        

        #endregion

        #region Construction
        public CreateReferentialConceptViewModel(
            IWorkspaceService workspaceService,
            ILocalizationService localizationService, 
            IPresentationPreferences presentationPreferences,
            IDialogService dialogService,
            IEventAggregator eventAggregator,
            IMessageBoxService messageBoxService)
            : base(localizationService, presentationPreferences)
        {
            this.workspaceService = workspaceService;
            PropertyControlFactory = new PropertyControlFactory(localizationService, dialogService, workspaceService, eventAggregator, messageBoxService);
            PropertyItemFactory = new PropertyItemFactory(localizationService, workspaceService);
            // The starting size doubles as the minimum size.
            Width = 480;
            Height = 320;
            MinWidth = Width;
            MinHeight = Height;

        }
        #endregion
        #region properties
        public PropertyControlFactory PropertyControlFactory { get; private set; }
        public PropertyItemFactory PropertyItemFactory { get; private set; }
        public ReferentialConceptBase Model { get; private set; }
        #endregion
        #region Methods
        public void Initialize(Type type)
        {
            // Activator needs a public parameterless constructor; a type not derived from
            // ReferentialConceptBase leaves Model null and the title unset.
            Model = Activator.CreateInstance(type) as ReferentialConceptBase;
            if (Model != null)
            {
                Model.CurrentWorkspaceBase = workspaceService.GetCurrentWorkspace();
                Title = this.FormatLocalizedString(LocalizationKeys.Title, Model.GetReferenceType().Name);
            }
        }
        #endregion

        #region Implementation of IDialog

        protected override bool CanSubmit()
        {
            // Dereferences Model, so it relies on Initialize having produced one.
            return Model.GetReference() != null;
        }
        #endregion

        #region Private
        private enum LocalizationKeys
        {
            Title
        }
        #endregion
    }
}
