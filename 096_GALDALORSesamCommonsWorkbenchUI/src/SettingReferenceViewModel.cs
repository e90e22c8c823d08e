/*
 * Backs a dialog for setting references from a data source referencer. Initialize takes a plain or
 * plottable referencer and stores it as the model. When a referencer is given, Initialize also
 * builds a TemplatePropertyItemFactory keyed by its SourcePropertyType, so reference properties
 * get items filtered by that type. Submitting is allowed once the model reports every item set.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// Setting reference has the filtered property item tailored by the property of DataSource.
    /// </summary>
    public class SettingReferenceViewModel : DialogViewModel
    {
        #region Fields
        private readonly IWorkspaceService workspaceService;
        #endregion

        #region Construction
        public SettingReferenceViewModel(IWorkspaceService workspaceService, 
            ILocalizationService localizationService, 
            IPresentationPreferences presentationPreferences, 
            IDialogService dialogService, 
            IEventAggregator eventAggregator, 
            IMessageBoxService messageBoxService)
            : base(localizationService, presentationPreferences)
        {
            Width = 600;
            Height = 400;
            // Unlike the starting height, the minimum height is lower, so this dialog can shrink
            // vertically.
            MinWidth = 600;
            MinHeight = 300;
            Title = this.GetLocalizedString(LocalizationKeys.Title);
            this.workspaceService = workspaceService;
            // Only the control factory is built here; PropertyItemFactory stays null until
            // Initialize gets a non-null referencer.
            PropertyControlFactory = new PropertyControlFactory(localizationService, dialogService, workspaceService, eventAggregator, messageBoxService);
        }
        #endregion
        #region Private

        private enum LocalizationKeys
        {
            Title
        }
        #endregion
        #region Implementation of IDialog
        /// <summary>
        /// Check for submit enabled
        /// </summary>
        protected override bool CanSubmit()
        {
            // Dereferences Model, so Initialize must have stored a non-null referencer first.
            return Model.AreAllItemsSet;
        }
        #endregion
        #region Properties
        public IReferencer Model
        {
            get;
            private set;
        }
        public PropertyControlFactory PropertyControlFactory { get; private set; }
        public PropertyItemFactory PropertyItemFactory { get; private set; }
        #endregion
        #region Methods
        /// <summary>
        /// Initialize view model
        /// </summary>
        public void Initialize(DataSourceReferencer referencer)
        {
            if (referencer != null)
            {
                // A null referencer keeps the previous item factory but still sets Model to null.
                PropertyItemFactory = new TemplatePropertyItemFactory(LocalizationService,
                    referencer.SourcePropertyType, workspaceService);
            }
            Model = referencer;
        }
        /// <summary>
        /// Initialize as plottable.
        /// </summary>
        public void Initialize(PlottableDataSourceReferencer referencer)
        {
            // Same steps as the other overload; the two differ only in the referencer type they
            // accept.
            if (referencer != null)
            {
                PropertyItemFactory = new TemplatePropertyItemFactory(LocalizationService,
                    referencer.SourcePropertyType, workspaceService);
            }
            Model = referencer;
        }
        #endregion
    }
}
