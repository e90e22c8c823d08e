/*
 * Exposes the output service's text and the output font preferences to a view. Every
 * OutputChangedMessage raises a change for Output, so the binding re-reads the text from the
 * service. The font properties are read from the preferences on each access, and no change is
 * raised for them here.
 */
namespace GALDALOR.Sesam.Commons.Workbench.UI.Views
{
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.PresentationCore;

    public class OutputViewModel : ToolViewModel
    {
        private readonly IPresentationPreferences presentationPreferences;
        private readonly IOutputService outputService;

        public OutputViewModel(
            ILocalizationService localizationService,
            IEventAggregator eventAggregator,
            IOutputService outputService,
            IPresentationPreferences presentationPreferences)
            : base(localizationService)
        {
            this.outputService = outputService;
            this.presentationPreferences = presentationPreferences;

            // Subscribes without a null check, so this view model needs a non-null aggregator.
            eventAggregator.Subscribe<OutputChangedMessage>(msg => this.RaisePropertyChanged("Output"));

            this.Title = this.GetLocalizedString(LocalizationKeys.Title);
        }

        public string Output
        {
            get
            {
                return this.outputService.Output;
            }
        }

        public string FontFamily
        {
            get
            {
                return this.presentationPreferences.OutputViewFontFamily;
            }
        }

        public double FontSize
        {
            get
            {
                return this.presentationPreferences.OutputViewFontSize;
            }
        }

        private enum LocalizationKeys
        {
            Title
        }
    }
}
