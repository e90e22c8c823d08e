using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Base class for preference-related view models.
    /// </summary>
    public abstract class PreferenceModel : GALDALOR.Commons.ModelCore.ValidatableObject, ILocalizable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PreferenceModel" /> class.
        /// </summary>
        /// <param name="preferencesService">The preferences service.</param>
        /// <param name="localizationService">The localization service.</param>
        protected PreferenceModel(Commons.ApplicationCore.IPreferencesService preferencesService, ILocalizationService localizationService)
        {
            // Both services are stored as given; Get and Set fail at call time if the preferences
            // service is null.
            this.LocalizationService = localizationService;
            this.PreferencesService = preferencesService;
        }

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>The title.</value>
        public string Title { get; protected set; }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description { get; protected set; }

        /// <summary>
        /// Gets the localizer service (if any).
        /// </summary>
        /// <value>The localizer.</value>
        public ILocalizationService LocalizationService { get; private set; }

        /// <summary>
        /// Gets the preferences service.
        /// </summary>
        /// <value>The preferences service.</value>
        protected Commons.ApplicationCore.IPreferencesService PreferencesService { get; private set; }

        /// <summary>
        /// Gets the object's string representation.
        /// </summary>
        /// <returns>System.String.</returns>
        public override string ToString()
        {
            // Title may be null until a derived class sets it.
            return this.Title;
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public abstract void Reset();

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public abstract void Save();

        /// <summary>
        /// Gets the specified key.
        /// </summary>
        /// <typeparam name="T">The data type.</typeparam>
        /// <param name="key">The key.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The retrieved value.</returns>
        protected T Get<T>(object key, T defaultValue)
        {
            // The default is handed to the preferences service, which returns it when the key has
            // no stored value.
            return this.PreferencesService.Get<T>(key, defaultValue);
        }

        /// <summary>
        /// Sets the specified key.
        /// </summary>
        /// <typeparam name="T">The type of the value.</typeparam>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        protected void Set<T>(object key, T value)
        {
            this.PreferencesService.Set(key, value);
        }
    }
}
