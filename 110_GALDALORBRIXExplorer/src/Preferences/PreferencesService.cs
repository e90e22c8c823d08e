/*
 * Stores typed preferences through a System.Configuration SettingsProvider, using "scope_key"
 * names. Get checks an in-memory value collection first and caches whatever the provider returns.
 * Set changes only that cache, and Save writes the whole cache back unless IgnoreSave is set. An
 * instance lock guards the cache, and a static lock serializes provider calls across all
 * instances, always taken after the instance lock.
 */
using System;
using System.Configuration;

namespace GALDALOR.BRIX.Explorer.Preferences {
	public class PreferencesService : IPreferences {
		private SettingsProvider _provider;
		private static readonly object _lockGlobal = new object();
		private readonly object _lockInstance = new object();

		/// <summary>
		/// Uses the local-file provider with an empty SettingsKey and the application name as
		/// GroupName.
		/// </summary>
		public PreferencesService(string applicationName) {
			_provider = new LocalFileSettingsProvider();
			_context = new SettingsContext();
			_context.Add("SettingsKey", "");
			_context.Add("GroupName", applicationName);
			_values = new SettingsPropertyValueCollection();
		}

		public PreferencesService(SettingsProvider provider, SettingsContext context) {
			_provider = provider;
			_context = context;
			_values = new SettingsPropertyValueCollection();
		}

		public bool IgnoreSave { get; set; }
		private SettingsContext _context;
		private SettingsPropertyValueCollection _values;

		/// <summary>
		/// Scope "Window" and key "Left" give "Window_Left"; a null or empty scope yields the key
		/// alone.
		/// </summary>
		private static string CompleteKey(string scope, string key) {
			if(!string.IsNullOrEmpty(scope)) {
				return scope + "_" + key;
			}
			return key;
		}

		public T Get<T>(string scope, string key, T defaultValue) {
			string completeKey = CompleteKey(scope, key);

			lock(_lockInstance) {
				// first check the local in-memory cache
				SettingsPropertyValue value = _values[completeKey];

				if(value == null) {
					// then check the persisted store
					SettingsPropertyCollection properties = new SettingsPropertyCollection();
					// The property carries T as its type, so the provider deserializes to T.
					SettingsProperty property = CreateProperty<T>(completeKey);
					properties.Add(property);
					SettingsPropertyValueCollection newValues;

					lock(_lockGlobal) {
						newValues = _provider.GetPropertyValues(_context, properties);
						value = newValues[completeKey];
					}

					// A null result is not cached, so the next Get for this key asks the provider
					// again.
					if(value != null) {
						_values.Add(value);
					}
				}
				
				// Falls back to the default when the value is missing, null, the provider's
				// default, an empty string for a string T, or stored under another type. For
				// example, a key first read as int and then requested as long returns the default.
				if(value != null && value.PropertyValue != null && value.UsingDefaultValue == false) {
					if(typeof(T) == typeof(string) && string.IsNullOrEmpty(value.PropertyValue as string)) {
						return defaultValue;
					}
					if(value.Property.PropertyType == typeof(T)) {
						return (T)value.PropertyValue;
					}
				} 

				// otherwise return the default
				return defaultValue;
			}
		}

		/// <summary>
		/// Changes only the cache; nothing reaches the store until Save.
		/// </summary>
		public void Set<T>(string scope, string key, T value) {
			string completeKey = CompleteKey(scope, key);
			SettingsPropertyValue propertyValue = null;

			lock(_lockInstance) {
				propertyValue = _values[completeKey];

				if(propertyValue == null) {
					SettingsProperty property = CreateProperty<T>(completeKey);
					propertyValue = new SettingsPropertyValue(property);
					_values.Add(propertyValue);
				}
				
				propertyValue.PropertyValue = value;
			}

			// Reading SerializedValue forces XML serialization of reference-type values; the value
			// is already in the cache when this throws.
			if((typeof(T).IsValueType == false) && value != null) {
				if(propertyValue.SerializedValue == null) { // double check after setting that it was serialized properly
					throw new ApplicationException("Unable to serialize preference " + key);
				}
			}
		}

		/// <summary>
		/// Writes every cached value, including ones that were only read through Get.
		/// </summary>
		public void Save() {
			if(IgnoreSave == true) {
				return;
			}

			lock(_lockInstance) {
				lock(_lockGlobal) {
					_provider.SetPropertyValues(_context, _values);
				}
			}
		}

		/// <summary>
		/// Marked user-scoped, with default(T) as the default value and XML serialization.
		/// </summary>
		private SettingsProperty CreateProperty<T>(string propertyName) {
			SettingsAttributeDictionary attributes = new SettingsAttributeDictionary();
			UserScopedSettingAttribute attribute = new System.Configuration.UserScopedSettingAttribute();
			attributes.Add(attribute.TypeId, attribute);
			SettingsProperty property = new SettingsProperty(propertyName, 
				typeof(T), 
				_provider,
				false,
				default(T),
				SettingsSerializeAs.Xml,
				attributes,
				false,
				false);
			return property;
		}
	}
}
