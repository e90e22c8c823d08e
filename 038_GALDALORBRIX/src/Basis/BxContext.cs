/*
 * Reads loosely typed values from a ContextPropertyCollection, from the application settings, or
 * from the context first and the settings second, and converts them to string, bool, int, double,
 * Guid, DateTime or enum. Each type has one Convert method that does the coercion and three lookup
 * methods that only choose where the raw value comes from and pass the caller's default through.
 * The Convert methods catch conversion exceptions and return the default instead. The class ends
 * with helpers that add or update properties in a context and read a property's Guid, string or
 * display value.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Globalization;

namespace GALDALOR.BRIX.Basis
{
	/// <summary>
	/// Utility methods for getting values from ContextPropertyCollections
	/// </summary>
	public class BxContext
	{
        /// <summary>Convert any value to a string</summary>
        public static string ConvertStringValue(object val, string defaultValue)
        {
            // The result starts as the default, so a null input returns the default without any
            // conversion attempt.
            string converted = defaultValue;
            if (val != null)
            {
                // An exact type test works here because string is sealed, and a boxed Guid is
                // matched exactly. Guid.ToString gives the hyphenated 32-digit form.
                if (val.GetType() == typeof(string))
                    converted = (string) val;
                else if (val.GetType() == typeof(Guid))
                    converted = val.ToString();
                else // None of the above, do some special coercion
                {
                    try
                    {
                        // ChangeType goes through IConvertible, so numbers, bools and dates format
                        // with the invariant culture. For example, 1.5 gives "1.5" on every
                        // machine, never "1,5". A value that does not implement IConvertible
                        // throws here.
                        converted = (string) Convert.ChangeType(val, typeof(string), CultureInfo.InvariantCulture);
                    }
                    catch 
                    {
                        // Any failure in the coercion yields the default rather than an exception.
                        converted = defaultValue;
                    }
                }
            }
            return converted;
        }

        /// <summary>Get a string value from the ContextPropertCollection</summary>
        public static string GetStringValueFromContext(string key, ContextPropertyCollection context, string defaultValue)
        {
            string val = defaultValue;
            // A null context or a missing key gives the default. A key whose value is null also
            // gives the default, through ConvertStringValue.
            if (context != null && context.ContainsKey(key))
                val = ConvertStringValue(context[key].Value, defaultValue);
            return val;
        }

        /// <summary>Get a string value from the application settings file</summary>
        public static string GetStringValueFromAppSettings(string key, string defaultValue)
        {
            string val = defaultValue;
            // The settings indexer returns null only for a missing key. An entry that is present
            // but empty is converted, so it yields an empty string, not the default.
            if (System.Configuration.ConfigurationSettings.AppSettings[key] != null)
                val = ConvertStringValue(System.Configuration.ConfigurationSettings.AppSettings[key], defaultValue);
            return val;
        }

        /// <summary>Get a string value from the ContextPropertCollection, if that fails try
        /// the application settings file</summary>
        public static string GetStringValueFromContextOrAppSettings(string key, ContextPropertyCollection context, string defaultValue)
        {
            string val = defaultValue;
            // The context takes precedence. If the key exists there, its value is used even when
            // it fails to convert and falls back to the default, and the settings are then not
            // consulted. For example, context "abc" read as an int returns the default even if the
            // settings hold "5".
            if (context != null && context.Contains(key))
                val = ConvertStringValue(context[key].Value, defaultValue);
            else if (System.Configuration.ConfigurationSettings.AppSettings[key] != null)
                val = ConvertStringValue(System.Configuration.ConfigurationSettings.AppSettings[key], defaultValue);
            else 
                val = defaultValue;
            return val;
        }

        /// <summary>Convert any value to a bool</summary>
        public static bool ConvertBoolValue(object val, bool defaultValue)
        {
            bool converted = defaultValue;
            if (val != null)
            {
                try
                {
                    // An empty string, such as an empty settings entry, returns the default
                    // directly instead of raising a FormatException from the parse.
                    if (val is string && ((string)val).Length == 0)
                    {
                        return defaultValue;
                    }
                    // For strings, ChangeType parses "True" or "false" without regard to case,
                    // while "1" or "yes" throws and gives the default. Numeric inputs convert by
                    // zero test, so an int 0 gives false and 7 gives true.
                    converted = (bool) Convert.ChangeType(val, typeof(bool), CultureInfo.InvariantCulture);
                }
                catch 
                {
                    converted = defaultValue;
                }
            }
            return converted;
        }

        /// <summary>Get a bool value from the ContextPropertCollection</summary>
        public static bool GetBoolValueFromContext(string key, ContextPropertyCollection context, bool defaultValue)
        {
            bool val = defaultValue;
            if (context != null && context.ContainsKey(key))
                val = ConvertBoolValue(context[key].Value, defaultValue);
            return val;
        }

        /// <summary>Get a bool value from the application settings file</summary>
        public static bool GetBoolValueFromAppSettings(string key, bool defaultValue)
        {
            bool val = defaultValue;
            if (System.Configuration.ConfigurationSettings.AppSettings[key] != null)
                val = ConvertBoolValue(System.Configuration.ConfigurationSettings.AppSettings[key], defaultValue);
            return val;
        }

        /// <summary>Get a bool value from the ContextPropertCollection, if that fails try
        /// the application settings file</summary>
        public static bool GetBoolValueFromContextOrAppSettings(string key, ContextPropertyCollection context, bool defaultValue)
        {
            bool val = defaultValue;
            if (context != null && context.Contains(key))
                val = ConvertBoolValue(context[key].Value, defaultValue);
            else if (System.Configuration.ConfigurationSettings.AppSettings[key] != null)
                val = ConvertBoolValue(System.Configuration.ConfigurationSettings.AppSettings[key], defaultValue);
            else 
                val = defaultValue;
            return val;
        }

        /// <summary>Convert any value to an int</summary>
        public static int ConvertIntValue(object val, int defaultValue)
        {
            int converted = defaultValue;
            if (val != null)
            {
                try
                {
                    // Strings must be whole numbers: "12" gives 12, while "12.5" or "3000000000"
                    // throws and gives the default. Doubles round to even, so 2.5 gives 2 and 3.5
                    // gives 4.
                    converted = (int) Convert.ChangeType(val, typeof(int), CultureInfo.InvariantCulture);
                }
                catch 
                {
                    converted = defaultValue;
                }
            }
            return converted;
        }

        /// <summary>Get an int value from the ContextPropertCollection</summary>
        public static int GetIntValueFromContext(string key, ContextPropertyCollection context, int defaultValue)
        {
            int val = defaultValue;
            if (context != null && context.ContainsKey(key))
                val = ConvertIntValue(context[key].Value, defaultValue);
            return val;
        }

        /// <summary>Get an int value from the application settings file</summary>
        public static int GetIntValueFromAppSettings(string key, int defaultValue)
        {
            int val = defaultValue;
            if (System.Configuration.ConfigurationSettings.AppSettings[key] != null)
                val = ConvertIntValue(System.Configuration.ConfigurationSettings.AppSettings[key], defaultValue);
            return val;
        }

        /// <summary>Get an int value from the ContextPropertCollection, if that fails try
        /// the application settings file</summary>
        public static int GetIntValueFromContextOrAppSettings(string key, ContextPropertyCollection context, int defaultValue)
        {
            int val = defaultValue;
            if (context != null && context.Contains(key))
                val = ConvertIntValue(context[key].Value, defaultValue);
            else if (System.Configuration.ConfigurationSettings.AppSettings[key] != null)
                val = ConvertIntValue(System.Configuration.ConfigurationSettings.AppSettings[key], defaultValue);
            else 
                val = defaultValue;
            return val;
        }

        /// <summary>Convert any value to a double</summary>
        public static double ConvertDoubleValue(object val, double defaultValue)
        {
            double converted = defaultValue;
            if (val != null)
            {
                try
                {
                    // With the invariant culture a dot is always the decimal separator, so "1.5"
                    // gives 1.5 whatever the machine culture is.
                    converted = (double) Convert.ChangeType(val, typeof(double), CultureInfo.InvariantCulture);
                }
                catch 
                {
                    converted = defaultValue;
                }
            }
            return converted;
        }

        /// <summary>Get a double value from the ContextPropertCollection</summary>
        public static double GetDoubleValueFromContext(string key, ContextPropertyCollection context, double defaultValue)
        {
            double val = defaultValue;
            if (context != null && context.ContainsKey(key))
                val = ConvertDoubleValue(context[key].Value, defaultValue);
            return val;
        }

        /// <summary>Get a double value from the application settings file</summary>
        public static double GetDoubleValueFromAppSettings(string key, double defaultValue)
        {
            double val = defaultValue;
            if (System.Configuration.ConfigurationSettings.AppSettings[key] != null)
                val = ConvertDoubleValue(System.Configuration.ConfigurationSettings.AppSettings[key], defaultValue);
            return val;
        }

        /// <summary>Get a double value from the ContextPropertCollection, if that fails try
        /// the application settings file</summary>
        public static double GetDoubleValueFromContextOrAppSettings(string key, ContextPropertyCollection context, double defaultValue)
        {
            double val = defaultValue;
            if (context != null && context.Contains(key))
                val = ConvertDoubleValue(context[key].Value, defaultValue);
            else if (System.Configuration.ConfigurationSettings.AppSettings[key] != null)
                val = ConvertDoubleValue(System.Configuration.ConfigurationSettings.AppSettings[key], defaultValue);
            else 
                val = defaultValue;
            return val;
        }

        /// <summary>Convert any value to a Guid</summary>
        public static System.Guid ConvertGuidValue(object val, System.Guid defaultValue)
        {
            Guid converted = defaultValue;
            if (val != null)
            {
                try
                {
                    // A value that is already a boxed Guid is returned unchanged. Anything else is
                    // turned into text and parsed.
                    if (val.GetType() == typeof(Guid))
                        converted = (Guid) val;
                    else
                    {
                        string val_s = val.ToString();
                        // An empty text leaves the default in place without throwing, so an empty
                        // settings entry gives the default.
                        if (val_s.Length > 0)
                        {
                            // The Guid constructor accepts the standard textual forms. Malformed
                            // text throws and moves on to the ChangeType attempt below.
                            converted = new Guid(val_s);
                        }
                    }
                }
                catch 
                {
                    try
                    {
                        // This second attempt is the last one. If it also throws, the inner catch
                        // restores the default.
                        converted = (Guid) Convert.ChangeType(val, typeof(Guid), CultureInfo.InvariantCulture);
                    }
                    catch 
                    {
                        converted = defaultValue;
                    }
                }
            }
            return converted;
        }

        /// <summary>Get a Guid value from the ContextPropertCollection</summary>
        public static Guid GetGuidValueFromContext(string key, ContextPropertyCollection context, Guid defaultValue)
        {
            Guid val = defaultValue;
            if (context != null && context.ContainsKey(key))
                val = ConvertGuidValue(context[key].Value, defaultValue);
            return val;
        }

        /// <summary>Get a Guid value from the application settings file</summary>
        public static Guid GetGuidValueFromAppSettings(string key, Guid defaultValue)
        {
            Guid val = defaultValue;
            if (System.Configuration.ConfigurationSettings.AppSettings[key] != null)
                val = ConvertGuidValue(System.Configuration.ConfigurationSettings.AppSettings[key], defaultValue);
            return val;
        }

        /// <summary>Get a Guid value from the ContextPropertCollection, if that fails try
        /// the application settings file</summary>
        public static Guid GetGuidValueFromContextOrAppSettings(string key, ContextPropertyCollection context, Guid defaultValue)
        {
            Guid val = defaultValue;
            if (context != null && context.Contains(key))
                val = ConvertGuidValue(context[key].Value, defaultValue);
            else if (System.Configuration.ConfigurationSettings.AppSettings[key] != null)
                val = ConvertGuidValue(System.Configuration.ConfigurationSettings.AppSettings[key], defaultValue);
            else 
                val = defaultValue;
            return val;
        }

        /// <summary>Convert any value to a DateTime</summary>
        public static System.DateTime ConvertDateTimeValue(object val, System.DateTime defaultValue)
        {
            DateTime converted = defaultValue;
            // DBNull, as read from a database, is treated like null and returns the default.
            if (val != null && !(val is DBNull))
            {
                try
                {
                    if (val.GetType() == typeof(DateTime))
                        converted = (DateTime) val;
                    else if (val.ToString().Length > 0)
                        converted = DateTime.Parse(val.ToString(), CultureInfo.InvariantCulture);
                }
                catch 
                {
                    try
                    {
                        // This runs when the parse fails or the value is not text-like. A value
                        // that ChangeType cannot convert still ends at the default.
                        converted = (DateTime) Convert.ChangeType(val, typeof(DateTime), CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        converted = defaultValue;
                    }
                }
            }
            return converted;
        }

        /// <summary>Get a DateTime value from the ContextPropertCollection</summary>
        public static DateTime GetDateTimeValueFromContext(string key, ContextPropertyCollection context, DateTime defaultValue)
        {
            DateTime val = defaultValue;
            if (context != null && context.ContainsKey(key))
                val = ConvertDateTimeValue(context[key].Value, defaultValue);
            return val;
        }

        /// <summary>Get a DateTime value from the application settings file</summary>
        public static DateTime GetDateTimeValueFromAppSettings(string key, DateTime defaultValue)
        {
            DateTime val = defaultValue;
            if (System.Configuration.ConfigurationSettings.AppSettings[key] != null)
                val = ConvertDateTimeValue(System.Configuration.ConfigurationSettings.AppSettings[key], defaultValue);
            return val;
        }

        /// <summary>Get a DateTime value from the ContextPropertCollection, if that fails
        /// try the application settings file</summary>
        public static DateTime GetDateTimeValueFromContextOrAppSettings(string key, ContextPropertyCollection context, DateTime defaultValue)
        {
            DateTime val = defaultValue;
            if (context != null && context.Contains(key))
                val = ConvertDateTimeValue(context[key].Value, defaultValue);
            else if (System.Configuration.ConfigurationSettings.AppSettings[key] != null)
                val = ConvertDateTimeValue(System.Configuration.ConfigurationSettings.AppSettings[key], defaultValue);
            else 
                val = defaultValue;
            return val;
        }

        /// <summary>Convert any value to an enum of the given type</summary>
        public static Enum ConvertEnumValue(object val, Type enumType, Enum defaultValue)
        {
            Enum converted = defaultValue;
            if (val != null)
            {
                try
                {
                    // Only a value of exactly the requested enum type is cast directly. A value of
                    // a different enum type goes through its text form.
                    if (val.GetType() == enumType)
                        converted = (Enum) val;
                    else if (val.GetType() == typeof(string))
                        converted = (Enum) Enum.Parse(enumType, (string) val, true);
                    else
                        converted = (Enum) Enum.Parse(enumType, val.ToString(), true);
                }
                catch
                {
                    try
                    {
                        // This runs only when the value's text is not a valid name or number for
                        // the enum.
                        converted = (Enum) Convert.ChangeType(val, enumType, CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        // The default is returned as given and is not checked against enumType.
                        converted = defaultValue;
                    }
                }
            }
            return converted;
        }

        /// <summary>Get a enum value from the ContextPropertCollection</summary>
        public static Enum GetEnumValueFromContext(string key, System.Type enumType, ContextPropertyCollection context, Enum defaultValue)
        {
            Enum val = defaultValue;
            if (context != null && context.ContainsKey(key))
                val = ConvertEnumValue(context[key].Value, enumType, defaultValue);
            return val;
        }

        /// <summary>Get a enum value from the application settings file</summary>
        public static Enum GetEnumValueFromAppSettings(string key, System.Type enumType, Enum defaultValue)
        {
            Enum val = defaultValue;
            if (System.Configuration.ConfigurationSettings.AppSettings[key] != null)
                val = ConvertEnumValue(System.Configuration.ConfigurationSettings.AppSettings[key], enumType, defaultValue);
            return val;
        }
        /// <summary>Get a enum value from the application settings file</summary>
        public static Enum GetEnumValueFromAppSettings(string key, System.Type enumType, string defaultValue)
        {
            // The default name is parsed before the settings are read, without a catch. A name
            // that is not in the enum makes Enum.Parse throw an ArgumentException to the caller,
            // even if the setting itself is valid. Matching ignores case.
            Enum d = (Enum)Enum.Parse(enumType, defaultValue, true);
            return GetEnumValueFromAppSettings(key, enumType, d);
        }

        /// <summary>Get a enum value from the ContextPropertCollection, if that fails try
        /// the application settings file</summary>
        public static Enum GetEnumValueFromContextOrAppSettings(string key, System.Type enumType, ContextPropertyCollection context, Enum defaultValue)
        {
            Enum val = defaultValue;
            if (context != null && context.Contains(key))
                val = ConvertEnumValue(context[key].Value, enumType, defaultValue);
            else if (System.Configuration.ConfigurationSettings.AppSettings[key] != null)
                val = ConvertEnumValue(System.Configuration.ConfigurationSettings.AppSettings[key], enumType, defaultValue);
            else 
                val = defaultValue;
            return val;
        }

        /// <summary>
        /// Convenience method for getting the offline session id from BxContext
        /// </summary>
        /// <param name="connectionType"></param>
        /// <param name="context"></param>
        /// <returns>offline session id</returns>
        public static string GetSessionIdFromContext(BFConnectionType connectionType, ContextPropertyCollection context)
        {
            // Only offline connections have a session id. For any other connection type the result
            // is an empty string and the context is not read.
            if (connectionType != BFConnectionType.Offline)
                return string.Empty;

            // A missing key or null context gives an empty string, the same as a non-offline
            // connection, so callers cannot tell these cases apart.
            return BxContext.GetStringValueFromContext("OfflineSessionId", context, string.Empty);
        }

        /// <summary>
        /// Gets the Nauticus registry key from appsettings, or use the default registry key.
        /// </summary>
        /// <returns>A collection of domains, and the corresponding registry root folder.</returns>
        public static NameValueCollection GetBxRegistryDomains()
        {
            // The setting holds semicolon-separated name=path pairs. When the key is absent, the
            // single Nauticus entry shown here is used.
            string globalRootPath = GetStringValueFromAppSettings("BxRegistryDomains", "Nauticus=Software\\MELVENIX\\Applications\\Nauticus");
            // A trailing semicolon produces an empty entry. That entry fails the two-part check
            // below and is skipped.
            string[] rootPaths = globalRootPath.Split(';');

            NameValueCollection domains = new NameValueCollection();
            foreach (string rootPath in rootPaths)
            {
                // An entry is kept only if it splits into exactly two parts. For example, "A=B" is
                // added, while "A" and "A=B=C" are silently dropped.
                string[] items = rootPath.Split('=');
                if (items.Length != 2)
                    continue;

                // Names are not checked for duplicates. NameValueCollection keeps both values
                // under one name and returns them comma-joined from its string indexer.
                domains.Add(items[0], items[1]);
            }

            return domains;
        }

        /// <summary>
        /// Writes a value and a display text under a key. The context must not be null, because
        /// ContainsKey is called on it without a check.
        /// </summary>
        public static void Update(ContextPropertyCollection context, string key, object propValue, string propDisplayValue)
        {
            if (context.ContainsKey(key))
            {
                // A null value never overwrites an existing value. It clears a String-typed
                // property to an empty string and leaves properties of other types unchanged.
                if (propValue != null)
                    context[key].Value = propValue;
                else if (context[key].Type == PropertyType.String)
                    context[key].Value = "";

                // The display text is replaced in every update case, including with null.
                context[key].DisplayValue = propDisplayValue;
            }
            else
            {
                // A new property is created even when propValue is null, holding the given display
                // text.
                context.Add(new ContextProperty(key, propValue, propDisplayValue));
            }
        }

        /// <summary>
        /// Same write rules as Update, but the display text of an existing property is left alone.
        /// </summary>
        public static void UpdateValue(ContextPropertyCollection context, string key, object propValue)
        {
            if (context.ContainsKey(key))
            {
                if (propValue != null)
                    context[key].Value = propValue;
                else if (context[key].Type == PropertyType.String)
                    context[key].Value = string.Empty;
            }
            else
            {
                // For a new key the display text is the value's ToString. A null propValue
                // therefore throws a NullReferenceException here, so new keys need a non-null
                // value.
                context.Add(new ContextProperty(key, propValue, propValue.ToString()));
            }
        }

        /// <summary>
        /// Sets only the display text. A missing key is created through the single-argument
        /// ContextProperty constructor, which leaves the value to that constructor.
        /// </summary>
        public static void UpdateDisplayValue(ContextPropertyCollection context, string key, string propDisplayValue)
        {
            if (context.ContainsKey(key))
                context[key].DisplayValue = propDisplayValue;
            else
            {
                // The property is added first and then looked up by key, so the display text is
                // set on the instance stored in the collection.
                context.Add(new ContextProperty(key));
                context[key].DisplayValue = propDisplayValue;
            }
        }

        /// <summary>
        /// Returns Guid.Empty for a null context, a missing key, an empty string value, or a
        /// property whose type is neither String nor Guid.
        /// </summary>
        public static Guid GetGuidValue(ContextPropertyCollection context, string key)
        {
            Guid guid = Guid.Empty;
            string tmp = string.Empty;
            if (context != null && context.ContainsKey(key))
            {
                if (context[key].Type == PropertyType.String)
                {
                    // String-typed properties are parsed with the Guid constructor outside any try
                    // block. Malformed text therefore throws a FormatException to the caller
                    // instead of returning Guid.Empty.
                    tmp = context[key].ValueAsString;
                    if (tmp.Length > 0)
                        guid = new Guid(tmp);
                }
                else if (context[key].Type == PropertyType.Guid)
                {
                    // Guid-typed properties go through ConvertGuidValue, which falls back to
                    // Guid.Empty instead of throwing.
                    guid = ConvertGuidValue(context[key].Value, Guid.Empty);
                }
            }

            return guid;
        }

        /// <summary>
        /// Returns the property's ValueAsString, or an empty string when the context is null or the
        /// key is missing.
        /// </summary>
        public static string GetValueAsString(ContextPropertyCollection context, string key)
        {
            string val = string.Empty;
            if (context != null && context.ContainsKey(key))
                val = context[key].ValueAsString;

            return val;
        }

        /// <summary>
        /// A null or empty display text comes back as an empty string, so the result is never null
        /// when the key is present or missing.
        /// </summary>
        public static string GetDisplayValue(ContextPropertyCollection context, string key)
        {
            string disVal = string.Empty;
            if (context != null && context.ContainsKey(key) && !string.IsNullOrEmpty(context[key].DisplayValue))
                disVal = context[key].DisplayValue;

            return disVal;
        }
    }
}	
