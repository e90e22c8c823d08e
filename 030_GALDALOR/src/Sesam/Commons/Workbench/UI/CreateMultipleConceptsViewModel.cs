/*
 * Backs a dialog that edits a MultipleConceptGeneratorModel through a property grid, whose control
 * and item factories are built here from the injected services. Initialize stores the model and
 * titles the dialog with the model's concept type name, and CanSubmit defers to the model, so
 * Initialize must run before the dialog evaluates submission.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class CreateMultipleConceptsViewModel : DialogViewModel
    {
        private enum LocalizationKeys
        {
            Title
        }

        public CreateMultipleConceptsViewModel(
            IWorkspaceService workspaceService,
            ILocalizationService localizationService,
            IPresentationPreferences presentationPreferences,
            IDialogService dialogService,
            IEventAggregator eventAggregator,
            IMessageBoxService messageBoxService)
            : base(localizationService, presentationPreferences)
        {
            this.PropertyControlFactory = new LocalPropertyGridControlFactory(localizationService, dialogService, workspaceService, eventAggregator, messageBoxService);
            this.PropertyItemFactory = new LocalPropertyGridOperator(localizationService, workspaceService);
            this.Width = 820;
            this.Height = 450;
            this.MinWidth = this.Width;
            this.MinHeight = this.Height;
        }

        public LocalPropertyGridControlFactory PropertyControlFactory { get; private set; }

        public LocalPropertyGridOperator PropertyItemFactory { get; private set; }

        public MultipleConceptGeneratorModel MultipleConceptGeneratorModel { get; set; }

        public void Initialize(MultipleConceptGeneratorModel model)
        {
            this.MultipleConceptGeneratorModel = model;

            // The localized title is a format string that receives the concept type's Name.
            this.Title = this.FormatLocalizedString(
                LocalizationKeys.Title,
                this.MultipleConceptGeneratorModel.GetConceptType().Name);
        }

        protected override bool CanSubmit()
        {
            // Submission is enabled exactly when the model reports that its concepts can be
            // created; the model stays null until Initialize.
            return this.MultipleConceptGeneratorModel.CanCreateConcepts();
        }
    }
}
