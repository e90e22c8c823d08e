/*
 * Backs a dialog for creating several concepts at once from a MultipleConceptGeneratorModel, and
 * supplies property control and property item factories for the view. Initialize stores the model
 * and titles the dialog with its concept type's name. Submitting is allowed only while the model
 * says concepts can be created.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class CreateMultipleConceptsViewModel : DialogViewModel
    {
        #region Construction
        public CreateMultipleConceptsViewModel(
            IWorkspaceService workspaceService,
            ILocalizationService localizationService, 
            IPresentationPreferences presentationPreferences,
            IDialogService dialogService,
            IEventAggregator eventAggregator,
            IMessageBoxService messageBoxService)
            : base(localizationService, presentationPreferences)
        {
            // Both factories are built once from the injected services and are never replaced.
            PropertyControlFactory = new PropertyControlFactory(localizationService, dialogService, workspaceService, eventAggregator, messageBoxService);
            PropertyItemFactory = new PropertyItemFactory(localizationService, workspaceService);
            Width = 820;
            Height = 450;
            MinWidth = Width;
            MinHeight = Height;
        }
        #endregion
        #region properties
        public PropertyControlFactory PropertyControlFactory { get; private set; }
        public PropertyItemFactory PropertyItemFactory { get; private set; }
        public MultipleConceptGeneratorModel MultipleConceptGeneratorModel { get; set; }

        #endregion
        #region Methods
        public void Initialize(MultipleConceptGeneratorModel model)
        {
            MultipleConceptGeneratorModel = model;
            // The title is a localized format string filled with the concept type name, so the
            // model must be set before it is read.
            Title = this.FormatLocalizedString(LocalizationKeys.Title, MultipleConceptGeneratorModel.GetConceptType().Name);
        }
        #endregion

        #region Implementation of IDialog
        protected override bool CanSubmit()
        {
            // Reads the model, so Initialize must have run first.
            return MultipleConceptGeneratorModel.CanCreateConcepts();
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
