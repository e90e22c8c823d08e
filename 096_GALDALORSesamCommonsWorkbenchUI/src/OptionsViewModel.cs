/*
 * Runs the options dialog. It finds every concrete PreferenceModel type in the assemblies of the
 * registered extensions, builds each one through the container, sorts them by Title and selects
 * the first. Each model's ErrorsChanged event re-queries whether Submit may run, and Submit stays
 * disabled while any model has errors. Submit has every model write its values, then persists the
 * preferences service and publishes PreferencesChangedMessage. OnClosed detaches the event
 * handlers that the constructor attached.
 */
using System.Collections.Generic;
using System.Linq;using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class OptionsViewModel : DialogViewModel
	{
		private readonly IPreferencesService preferencesService;
		private readonly IEventAggregator eventAggregator;
		private PreferenceModel selectedModel;

		public OptionsViewModel(
			IExtensionService extensionService, 
			IContainerFacade containerFacade,
			ILocalizationService localizationService,
			IPresentationPreferences presentationPreferences,
			IPreferencesService preferencesService, 
			IEventAggregator eventAggregator)
			: base(localizationService, presentationPreferences, true)
		{
            this.Title = this.GetLocalizedString(LocalizationKeys.Title);
            this.Icon = IconProvider.GetConceptIcon(this.GetType());
			this.Width = 800;
			this.Height = 600;
			this.MinWidth = 600;
			this.MinHeight = 300;
			this.preferencesService = preferencesService;
			this.eventAggregator = eventAggregator;
			this.PropertyItemFactory = new PropertyItemFactory(localizationService, null, PropertyViewType.PropertiesView);
			this.PropertyControlFactory = new PropertyControlFactory(localizationService, null, null, null, null);
			// Distinct drops repeated types, as when two extensions live in the same assembly and
			// would otherwise yield the same model twice.
			this.PreferenceModels = new List<PreferenceModel>(
				this.GetPreferenceModelTypes(extensionService)
				.Distinct() 
				.Select(t => this.CreatePreferenceModel(containerFacade, t))
				.OrderBy(pm => pm.Title));
			// Null when no preference model types are found.
			this.SelectedModel = this.PreferenceModels.FirstOrDefault();
			foreach (var preferenceModel in this.PreferenceModels)
			{
				// Any change in a model's errors re-evaluates CanSubmit through the submit
				// command.
				preferenceModel.ErrorsChanged += this.RaiseCanExecuteChanged;
			}

			this.AddDialogCommand(LocalizationKeys.Reset, this.Reset, null);
		}

		public List<PreferenceModel> PreferenceModels { get; set; }

		public PreferenceModel SelectedModel
		{
			get
			{
				return this.selectedModel;
			}
			set
			{
				this.selectedModel = value;
                this.RaisePropertyChanged(() => this.SelectedModel);
			}
		}

		public PropertyControlFactory PropertyControlFactory { get; private set; }

		public PropertyItemFactory PropertyItemFactory { get; private set; }

		/// <summary>
		/// Resets every model, not only the selected one; nothing is stored until Submit.
		/// </summary>
		public void Reset()
		{
			foreach (var preferenceModel in this.PreferenceModels)
			{
				preferenceModel.Reset();
			}
		}

		/// <summary>
		/// The order matters: models write into the service, the service persists, and only then
		/// are listeners told, so anything they read is already saved.
		/// </summary>
		public override void Submit()
		{
			base.Submit();
			foreach (var preferenceModel in this.PreferenceModels)
			{
				preferenceModel.Save();
			}

			this.preferencesService.Save();
			this.eventAggregator.Publish(new PreferencesChangedMessage());
		}

		public override void OnClosed()
		{
			base.OnClosed();
			foreach (var preferenceModel in this.PreferenceModels)
			{
				preferenceModel.ErrorsChanged -= this.RaiseCanExecuteChanged;
			}
		}

		protected override bool CanSubmit()
		{
			// Submit is allowed only when no model reports errors.
			return this.PreferenceModels.Any(vm => vm.HasErrors()) == false;
		}

		private void RaiseCanExecuteChanged(object sender, System.ComponentModel.DataErrorsChangedEventArgs e)
		{
			((DelegateCommand)this.SubmitCommand).RaiseCanExecuteChanged();
		}

		private IEnumerable<System.Type> GetPreferenceModelTypes(IExtensionService extensionService)
		{
            // Keeps only types that can be assigned to PreferenceModel and are not abstract, so
            // base classes are skipped.
            System.Func<System.Type, bool> isPreferenceModelType = type =>
                                                                        {
                                                                            return typeof(PreferenceModel).IsAssignableFrom(
                                                                                        type) &&
                                                                                    type.IsAbstract == false;
                                                                        };

			return extensionService
				.Get<IExtension>()
				.SelectMany(e => e.GetType()
							.Assembly.GetTypes()
							.Where(isPreferenceModelType));
		}

		private PreferenceModel CreatePreferenceModel(
			IContainerFacade containerFacade, 
			System.Type preferenceModelType)
		{
			// Uses the first public constructor returned and resolves each of its parameters from
			// the container by type; for OptionsModel, these are its three services.
			var constructor = preferenceModelType.GetConstructors()[0];
			var arguments = constructor.GetParameters().Select(p => containerFacade.Resolve(p.ParameterType)).ToArray();
            return constructor.Invoke(arguments) as PreferenceModel;
		}

        private enum LocalizationKeys
        {
            Title, 
            Reset
        }
	}
}
