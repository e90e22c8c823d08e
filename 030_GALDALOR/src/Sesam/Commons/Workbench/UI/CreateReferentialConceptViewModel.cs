/*
 * Backs a dialog that builds a new referential concept of a given type and lets the user choose
 * its reference through a property grid. Initialize creates the model, ties it to the current
 * workspace and titles the dialog with the reference type's name; CanSubmit then waits until the
 * model holds a reference.
 */
using System;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class CreateReferentialConceptViewModel : DialogViewModel
    {
        private enum LocalizationKeys
        {
            Title
        }

        private readonly IWorkspaceService workspaceService;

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
            this.PropertyControlFactory = new LocalPropertyGridControlFactory(localizationService, dialogService, workspaceService, eventAggregator, messageBoxService);
            this.PropertyItemFactory = new LocalPropertyGridOperator(localizationService, workspaceService);
            this.Width = 480;
            this.Height = 320;
            this.MinWidth = this.Width;
            this.MinHeight = this.Height;
        }

        public LocalPropertyGridControlFactory PropertyControlFactory { get; private set; }

        public LocalPropertyGridOperator PropertyItemFactory { get; private set; }

        public ReferentialConceptBase Model { get; private set; }

        public void Initialize(Type type)
        {
            // Activator needs a public parameterless constructor; a type that is not a
            // ReferentialConceptBase yields null through the as cast, which leaves the workspace
            // link and the title unset.
            this.Model = Activator.CreateInstance(type) as ReferentialConceptBase;
            if (this.Model != null)
            {
                this.Model.CurrentWorkspaceBase = this.workspaceService.GetCurrentWorkspace();

                this.Title = this.FormatLocalizedString(
                    LocalizationKeys.Title,
                    this.Model.GetReferenceType().Name);
            }
        }

        protected override bool CanSubmit()
        {
            // Reads Model directly, so it expects Initialize to have produced a model first.
            return this.Model.GetReference() != null;
        }
    }
}
