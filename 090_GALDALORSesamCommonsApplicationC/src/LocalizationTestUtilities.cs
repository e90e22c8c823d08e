/*
 * Checks an assembly's localization data against its code and collects the problems as messages
 * rather than stopping at the first. One XmlLocalizationService for the given culture is shared by
 * four passes run in a fixed order. These check the nested LocalizationKeys enums, then public
 * top-level enums not tagged NotLocalized (optional), then properties listed in the views of
 * concrete IConcept types. The last pass checks the assembly's localization XML file against the
 * schema. The public method turns the message list into a single string.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore 
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Schema;

    /// <summary>
    /// The Localization test utilities.
    /// </summary>
    public static class LocalizationTestUtilities
    {
        /// <summary>
        /// Get the localization file validation errors.
        /// </summary>
        /// <param name="assembly">
        /// An assembly instance.
        /// </param>
        /// <param name="culture">
        /// The culture string currently defaulting to "en-GB"
        /// </param>
        /// <param name="validateEnums">
        /// Should enums be validated?
        /// </param>
        /// <returns>
        /// A string containing an error list
        /// </returns>
        public static string GetLocalizationFileValidationErrors(Assembly assembly, string culture = "en-GB", bool validateEnums = true)
        {
            return GetLocalizationFileValidationErrorList(assembly, culture, validateEnums).ItemsToString(null, CultureInfo.InvariantCulture, "\n");
        }

        private static IEnumerable<string> GetLocalizationFileValidationErrorList(Assembly assembly, string culture = "en-GB", bool validateEnums = true)
        {
            var localizationService = new XmlLocalizationService { RootDirectory = "Locale" , LocalizationFolder = "Locale", CurrentCulture = culture };
            var errors = new List<string>();

            // All passes add to the same list, so messages follow this pass order. An exception in
            // any pass, for example ReflectionTypeLoadException from GetTypes or a missing file,
            // ends the whole validation.
            ValidateLocalizationKeys(localizationService, assembly, errors);
            if (validateEnums)
            {
                ValidateEnums(localizationService, assembly, errors);
            }
            ValidateProperties(localizationService, assembly, errors);
            ValidateXmlFile(localizationService, assembly, errors);

            return errors;
        }

        private static void ValidateProperties(XmlLocalizationService localizationService, Assembly assembly, IList<string> errors)
        {
            foreach (var type in assembly.GetTypes())
            {
                // Interfaces count as abstract under reflection, so only concrete IConcept classes
                // are checked.
                if (!typeof(IConcept).IsAssignableFrom(type) || type.IsAbstract)
                {
                    continue;
                }

                ValidateProperties(type, localizationService, errors);
            }
        }

        /// <summary>
        /// Both the properties view and the results view are checked against the same descriptors;
        /// a view the service returns as null is skipped.
        /// </summary>
        private static void ValidateProperties(Type conceptClass, XmlLocalizationService localizationService, IList<string> errors)
        {
            var localizedProperties = new HashSet<string>();
            // The descriptors cover the type's public properties, including inherited ones, and
            // lookup by name is case-sensitive and yields null for no match.
            PropertyDescriptorCollection descriptors = TypeDescriptor.GetProperties(conceptClass);

            var propertiesView = localizationService.GetPropertiesView(conceptClass);
            if (propertiesView != null)
            {
                ValidateView(conceptClass, propertiesView.Tabs, descriptors, localizedProperties, errors);
            }

            var resultsView = localizationService.GetResultsView(conceptClass);
            if (resultsView != null)
            {
                ValidateView(conceptClass, resultsView.Tabs, descriptors, localizedProperties, errors);
            }
        }

        /// <summary>
        /// Each property in every group of every tab can produce up to three messages. For example,
        /// an entry "Foo" on class Bar with no header and no matching property gives "Invalid
        /// property: Foo" and "No header: Bar.Foo". A null or empty header or description counts as
        /// missing.
        /// </summary>
        private static void ValidateView(Type conceptClass, IEnumerable<Tab> tabs, PropertyDescriptorCollection descriptors, HashSet<string> localizedProperties,
            IList<string> errors)
        {
            foreach (var tab in tabs)
            {
                foreach (var group in tab.Groups)
                {
                    foreach (var property in group.Properties)
                    {
                        if (descriptors[property.Name] == null)
                        {
                            errors.Add(string.Format("Invalid property: " + property.Name));
                        }
                        if (string.IsNullOrEmpty(property.Header))
                        {
                            errors.Add(string.Format("No header: {0}.{1}", conceptClass.Name, property.Name));
                        }
                        if (string.IsNullOrEmpty(property.Description))
                        {
                            errors.Add(string.Format("No description: {0}.{1}", conceptClass.Name, property.Name));
                        }
                        if (!localizedProperties.Contains(property.Name))
                        {
                            localizedProperties.Add(property.Name);
                        }
                    }
                }
            }
        }

        private static void ValidateLocalizationKeys(XmlLocalizationService localizationService, Assembly assembly, IList<string> errors)
        {
            foreach (var type in assembly.GetTypes())
            {
                // The nested type may be public or not, and its keys are looked up with the outer
                // type as context, not the nested one.
                var localizationKeysType = type.GetNestedType("LocalizationKeys", BindingFlags.Public | BindingFlags.NonPublic);
                if (localizationKeysType == null)
                {
                    continue;
                }

                ValidateLocalizationKeys(type, localizationKeysType, localizationService, errors);
            }
        }

        private static void ValidateEnums(XmlLocalizationService localizationService, Assembly assembly, IList<string> errors)
        {
            // Only public, non-nested enums without NotLocalized are checked, each member looked
            // up with the enum type as context.
            var enums = assembly.GetTypes().Where(t => t.IsEnum && t.IsPublic && !t.IsNested && t.GetCustomAttribute<NotLocalizedAttribute>() == null);
            foreach (var type in enums)
            {
                var values = Enum.GetValues(type);
                foreach (var value in values)
                {
                    string memberName = value.ToString();
                    string localizedString = null;
                    // A missing string can surface as an ApplicationCoreException or as null; both
                    // count as missing, and the exception is swallowed so checking goes on.
                    try
                    {
                        localizedString = localizationService.GetString(memberName, type);
                    }
                    catch (ApplicationCoreException)
                    {
                    }

                    if (localizedString == null)
                    {
                        errors.Add(string.Format("No localized string found for {0}.{1}", type.Name, memberName));
                    }
                }
            }
        }

        private static void ValidateLocalizationKeys(Type parentType, Type localizationKeysType, XmlLocalizationService localizationService, IList<string> errors)
        {
            // A LocalizationKeys type that is not an enum, such as a nested class, yields one
            // message and no key checks.
            if (!typeof(Enum).IsAssignableFrom(localizationKeysType))
            {
                errors.Add(string.Format("The {0} type should be an Enum.", localizationKeysType));
                return;
            }

            var values = Enum.GetValues(localizationKeysType);
            foreach (var value in values)
            {
                string memberName = value.ToString();
                string localizedString = null;
                try
                {
                    localizedString = localizationService.GetString(memberName, parentType);
                }
                catch (ApplicationCoreException)
                {
                }

                if (localizedString == null)
                {
                    errors.Add(string.Format("No localized string found for {0}.{1}", parentType.Name, memberName));
                }
            }
        }

        private static void ValidateXmlFile(XmlLocalizationService localizationService, Assembly assembly, IList<string> errors)
        {
            // GetPath supplies the localization file of the assembly under the service's settings.
            string assemblyPath = localizationService.GetPath(assembly);
            ValidateXmlFile(assemblyPath, errors);

        }

        /// <summary>
        /// Reads the whole document once with schema validation on. Because a
        /// ValidationEventHandler is attached, schema warnings and errors become messages with file
        /// name and line number instead of exceptions. A document that is not well-formed XML still
        /// throws.
        /// </summary>
        private static void ValidateXmlFile(string fileName, IList<string> errors)
        {
            var schemaSet = new XmlSchemaSet();
            // The schema file path is relative, so it must be reachable from the process's working
            // directory.
            schemaSet.Add("http://www.vendor.example/software/2012/Sesam/Localization", @"Schemas\GALDALOR.Sesam.Commons.Localization.xsd");

            var readerSettings = new XmlReaderSettings();
            readerSettings.ConformanceLevel = ConformanceLevel.Document;
            // A DOCTYPE is skipped rather than processed or rejected.
            readerSettings.DtdProcessing = DtdProcessing.Ignore;
            readerSettings.ValidationType = ValidationType.Schema;
            readerSettings.Schemas = schemaSet;
            // Inline schemas and schemaLocation hints in the file are honored in addition to the
            // schema set.
            readerSettings.ValidationFlags = XmlSchemaValidationFlags.ProcessInlineSchema | XmlSchemaValidationFlags.ProcessSchemaLocation;

            using (FileStream stream = File.OpenRead(fileName))
            {
                // The handler captures this variable, which is assigned on the using line below,
                // so it holds the reader by the time validation events fire.
                XmlReader reader = null;
                readerSettings.ValidationEventHandler += delegate (object sender, ValidationEventArgs e)
                {
                    IXmlLineInfo lineInfo = (IXmlLineInfo)reader;
                    string error = string.Format("XML validation {0} in {1}, line {2}: {3}", e.Severity.ToString().ToLower(CultureInfo.InvariantCulture), fileName, lineInfo.LineNumber, e.Message);
                    errors.Add(error);
                };
                using (reader = XmlReader.Create(stream, readerSettings))
                {
                    // The empty loop only drives the reader to the end so every node gets
                    // validated.
                    while (reader.Read())
                    {
                    }
                }
            }
        }
    }
}
