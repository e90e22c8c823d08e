namespace GALDALOR.Sesam.Commons.PresentationCore
{
    using GALDALOR.Sesam.Commons.ApplicationCore;

    /// <summary>
    /// Base of the view models: change notification, localized strings through the localization
    /// service, and a title.
    /// </summary>
    public abstract class ViewModelBase : ObservableObject, ILocalizable
    {
        private string title;

        protected ViewModelBase(ILocalizationService localizationService)
        {
            LocalizationService = localizationService;
        }

        public ILocalizationService LocalizationService { get; private set; }

        public string Title
        {
            get { return title; }
            set { SetValue(ref title, value); }
        }

        /// <summary>
        /// Whether the view may close now; true unless a derived view model objects.
        /// </summary>
        public virtual bool CanClose()
        {
            return true;
        }

        /// <summary>
        /// Called once the view has closed; a derived view model releases its handlers here.
        /// </summary>
        public virtual void OnClosed()
        {
        }
    }
}
