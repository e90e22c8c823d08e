/*
 * Backs a dialog that sets up a data source referencer. The constructor fixes the size and title
 * and creates the property control factory once. An Initialize overload then supplies the
 * referencer, together with a template-based property item factory for its source property type.
 * Submitting is allowed only when the model reports that all of its items are set. Initialize
 * therefore has to be called before CanSubmit is evaluated.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class SettingReferenceViewModel : DialogViewModel
    {
        private readonly IWorkspaceService workspaceService;

        public SettingReferenceViewModel(IWorkspaceService workspaceService, ILocalizationService localizationService, IPresentationPreferences presentationPreferences, IDialogService dialogService, IEventAggregator eventAggregator, IMessageBoxService messageBoxService)
            : base(localizationService, presentationPreferences, true)
        {
            // The window opens at 600 by 400. It can shrink in height down to 300 but not narrower
            // than 600.
            Width = 600;
            Height = 400;
            MinWidth = 600;
            MinHeight = 300;
            Title = this.GetLocalizedString(LocalizationKeys.Title);
            this.workspaceService = workspaceService;
            PropertyControlFactory = new LocalPropertyGridControlFactory(localizationService, dialogService, workspaceService, eventAggregator, messageBoxService);
        }

        public IReferencer Model { get; private set; }
        public LocalPropertyGridControlFactory PropertyControlFactory { get; private set; }
        public LocalPropertyGridOperator PropertyItemFactory { get; private set; }

        private enum LocalizationKeys
        {
            Title
        }

        /// <summary>
        /// Model is assigned even when referencer is null. In that case PropertyItemFactory is left
        /// as it was: null on a fresh instance, or the factory from an earlier call.
        /// </summary>
        public void Initialize(DataSourceReferencer referencer)
        {
            if (referencer != null)
            {
                PropertyItemFactory = new TemplatePropertyItemFactory(LocalizationService, referencer.SourcePropertyType, workspaceService, PropertyViewType.PropertiesView);
            }

            Model = referencer;
        }
        public void Initialize(PlottableDataSourceReferencer referencer)
        {
            if (referencer != null)
            {
                PropertyItemFactory = new TemplatePropertyItemFactory(LocalizationService, referencer.SourcePropertyType, workspaceService, PropertyViewType.PropertiesView);
            }

            Model = referencer;
        }

        /// <summary>
        /// Reads the current model directly, so the dialog's submit state follows the referencer's
        /// own check.
        /// </summary>
        protected override bool CanSubmit()
        {
            return Model.AreAllItemsSet;
        }
    }
}
