namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using GALDALOR.Commons.ModelCore;

    using global::GALDALOR.Sesam.Commons.ApplicationCore;

    using System;
    using System.ComponentModel;
    using System.Configuration;
    using System.Security.Principal;

    /// <summary>
    /// The preferences service.
    /// </summary>
    public class PreferencesService : IPreferencesService
    {
        /// <summary>
        /// The lock shared by all instances.
        /// </summary>
        private static readonly object LockGlobal = new object();

        /// <summary>
        /// The context.
        /// </summary>
        private readonly SettingsContext context;

        /// <summary>
        /// The provider.
        /// </summary>
        private readonly SettingsProvider provider;

        /// <summary>
        /// The scope of these preferences.
        /// </summary>
        private readonly string preferencesScope;

        /// <summary>
        /// The preference values collection.
        /// </summary>
        private readonly SettingsPropertyValueCollection values;

        /// <summary>
        /// The lock instance.
        /// </summary>
        private readonly object lockInstance = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="PreferencesService"/> class.
        /// </summary>
        public PreferencesService()
            : this(ApplicationUtilities.GetApplicationName(), WindowsIdentity.GetCurrent().ToString().ToUpper())
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PreferencesService"/> class.
        /// </summary>
        /// <param name="applicationName">
        /// Name of the application.
        /// </param>
        /// <param name="scope">
        /// Scope of the preferences.
        /// </param>
        public PreferencesService(string applicationName, string scope)
        {
            // Every key is prefixed with this scope, so each user's values stay apart in a shared
            // settings store.
            this.preferencesScope = scope;            
            this.provider = new LocalFileSettingsProvider();
            // LocalFileSettingsProvider reads the group name from "GroupName" and the key from
            // "SettingsKey".
            this.context = new SettingsContext
                               {
                                   { "SettingsKey", string.Empty }, 
                                   { "GroupName", applicationName }
                               };

            this.values = new SettingsPropertyValueCollection();
        }

        public PreferencesService(SettingsProvider provider, SettingsContext context)
        {
            this.provider = provider;
            this.context = context;
            this.values = new SettingsPropertyValueCollection();
        }

        /// <summary>
        /// The preferences service.
        /// </summary>
        /// <param name="applicationName">
        /// Name of the application.
        /// </param>
        /// <param name="identity">
        /// Identity of the user.
        /// </param>
        private PreferencesService(string applicationName, IIdentity identity)
            : this(applicationName, identity.Name)
        {
        }                

        #region IPreferencesService Members

        /// <summary>
        /// Returns the value of the named preference. Returns <c>defaultValue</c> if the preference does not exist.
        /// </summary>
        /// <typeparam name="T">The type of the preference value.</typeparam>
        /// <param name="key">The key of the preference.</param>
        /// <param name="defaultValue">The default value returned if no preference with the given key found.</param>
        /// <returns>The value of the preference.</returns>
        public T Get<T>(string key, T defaultValue)
        {         
            // Goes through the in-memory cache, loading from the provider only on the first
            // request for a key.
            return this.Get(this.preferencesScope, key, defaultValue);
        }

        /// <summary>
        /// Saves the values of all preferences changed since the last call to <c>Save</c>.
        /// </summary>
        /// <remarks>
        /// If values have been removed by assigning the default value, this method might resave the remaining values.
        /// </remarks>
        public void Save()
        {
            // The instance lock is always taken before the global lock, the same order Get uses,
            // which avoids deadlock.
            lock (this.lockInstance)
            {
                lock (LockGlobal)
                {
                    this.provider.SetPropertyValues(this.context, this.values);
                }
            }
        }

        /// <summary>
        /// Sets the named preference to the given value.
        /// </summary>
        /// <typeparam name="T">The type of the preference value.</typeparam>
        /// <param name="key">The key of the preference.</param>
        /// <param name="value">The new value.</param>
        /// <remarks>
        /// The <c>Set</c> method is not persisting the preference. See <see cref="Save"/> or <see cref="IEditableObject"/>.
        /// </remarks>
        public void Set<T>(string key, T value)
        {
            this.Set(this.preferencesScope, key, value);
        }

        #endregion

        /// <summary>
        /// Creates the complete key in form of scope + "_" + key.
        /// </summary>
        /// <param name="scope">
        /// The scope of the preferences.
        /// </param>
        /// <param name="key">
        /// The key to lookup in the preferences.
        /// </param>
        /// <returns>
        /// The complete key.
        /// </returns>
        private static string CompleteKey(string scope, string key)
        {
            // For example, scope "DOMAIN\USER" and key "Theme" give "DOMAIN\USER_Theme". With an
            // empty scope, the key is used as is.
            return !string.IsNullOrEmpty(scope) ? scope + "_" + key : key;
        }

        /// <summary>
        /// Creates a settings property.
        /// </summary>
        /// <typeparam name="T">
        /// The type Class.
        /// </typeparam>
        /// <param name="propertyName">
        /// The name of the property.
        /// </param>
        /// <returns>
        /// The settings property.
        /// </returns>
        private SettingsProperty CreateProperty<T>(string propertyName)
        {
            var attribs = new SettingsAttributeDictionary();
            var scopeAttrib = new UserScopedSettingAttribute();
            // Marks the property as user-scoped, which is how the provider tells user-level
            // settings apart from application-level ones.
            attribs.Add(scopeAttrib.TypeId, scopeAttrib);
            var settingsProperty = new SettingsProperty(
                propertyName,
                typeof(T),
                this.provider,
                false,
                default(T),
                SettingsSerializeAs.Xml,
                attribs,
                false,
                false);
            return settingsProperty;
        }

        /// <summary>
        /// Return the value in the preferences if the preference was found or returns defaultValue.
        /// </summary>
        /// <param name="scope">
        /// The scope of the preferences.
        /// </param>
        /// <param name="key">
        /// The key of the preference.
        /// </param>
        /// <param name="defaultValue">
        /// The default value returned if no preference with the given key found.
        /// </param>
        /// <typeparam name="T">
        /// The type of the preference value to be returned.
        /// </typeparam>
        /// <returns>
        /// The value of the preference.
        /// </returns>
        private T Get<T>(string scope, string key, T defaultValue)
        {
            lock (this.lockInstance)
            {
                var completeKey = CompleteKey(scope, key);

                var spv = this.values[completeKey];
                if (spv == null)
                {
                    var properties = new SettingsPropertyCollection();
                    var sp = this.CreateProperty<T>(completeKey);

                    properties.Add(sp);

                    lock (LockGlobal)
                    {
                        var values = this.provider.GetPropertyValues(this.context, properties);
                        spv = values[completeKey];
                    }

                    if (spv != null)
                    {
                        // Only values the provider returned are cached; a key it does not know is
                        // requested again on the next call.
                        this.values.Add(spv);
                    }
                }

                // A value still at its default counts as absent, so the caller's defaultValue wins
                // over default(T).
                if (spv == null || spv.PropertyValue == null || spv.UsingDefaultValue)
                {
                    return defaultValue;
                }

                // A cached value created under a different T is not cast. The caller gets
                // defaultValue instead of an InvalidCastException.
                if (spv.Property.PropertyType == typeof(T))
                {
                    return (T)spv.PropertyValue;
                }
            }

            return defaultValue;
        }

        /// <summary>
        /// Persist the value in the application configuration file and memory.
        /// </summary>
        /// <param name="scope">
        /// The scope of the preferences.
        /// </param>
        /// <param name="key">
        /// The key of the preference.
        /// </param>
        /// <param name="value">
        /// The value to persist.
        /// </param>
        /// <typeparam name="T">
        /// The type of the preference value.
        /// </typeparam>
        private void Set<T>(string scope, string key, T value)
        {
            var completeKey = CompleteKey(scope, key);

            SettingsPropertyValue spv;
            lock (this.lockInstance)
            {
                spv = this.values[completeKey];
                if (spv == null)
                {
                    var sp = this.CreateProperty<T>(completeKey);
                    spv = new SettingsPropertyValue(sp);
                    this.values.Add(spv);
                }

                spv.PropertyValue = value;
            }

            // Reading SerializedValue forces XML serialization now, so a reference type that
            // cannot serialize fails at Set and not later at Save.
            if (!typeof(T).IsValueType && value != null && spv.SerializedValue == null)
            {
                throw new ApplicationCoreException("Unable to serialize preference " + key, null);
            }
        }
    }
}
