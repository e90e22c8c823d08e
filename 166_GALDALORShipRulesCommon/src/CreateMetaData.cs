/*
 * Builds metadata rows that describe the public properties of a rule interface type and writes
 * them to one or more result tables. ExecuteTask checks the task settings and context variables,
 * resolves a results storage writer for the HDF5 path, then calls Execute, which builds the rows
 * and writes the same list to each table name. Each row is an instance of a metadata type named by
 * a private string field on an instance of the interface. Its properties come from the attributes
 * on the matching interface property, from optional custom attributes that override them, or from
 * type defaults.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Weldetec.TaskExecution;
using GALDALOR.BRIX.Scripting;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Model.MetaData;

namespace GALDALOR.ShipRules.Common
{
    public class CreateMetaData : Task
    {
        /// <summary>
        /// Splits TableNames, so "A, B" is written to tables "A" and "B" once each is trimmed.
        /// </summary>
        const char separator = ',';

        #region Global types
        /// <summary>
        /// Snapshot of one reflected property: its name, the value read from the instance, its
        /// declared type, and the PropertyInfo used later to set values.
        /// </summary>
        public class Property
        {
            public string Name { get; set; }
            public object Value { get; set; }
            public Type Type { get; set; }
            public PropertyInfo Info { get; set; }
        }

        /// <summary>
        /// A metadata attribute to apply to the interface property whose name is ColumnName. Two
        /// instances are equal when they have the same column name and the same attribute runtime
        /// type; the attribute's value is ignored.
        /// </summary>
        public class CustomMetaDataAttribute
        {
            public CustomMetaDataAttribute(string columnName, MetaDataAttribute attribute)
            {
                if (columnName == null) throw new ArgumentNullException("columnName");
                if (attribute == null) throw new ArgumentNullException("attribute");

                ColumnName = columnName;
                Attribute = attribute;
                AttributeType = attribute.GetType();
            }

            public string ColumnName { get; private set; }

            public MetaDataAttribute Attribute { get; private set; }

            public Type AttributeType { get; private set; }

            public override bool Equals(object obj)
            {
                return obj is CustomMetaDataAttribute && Equals((CustomMetaDataAttribute)obj);
            }

            protected bool Equals(CustomMetaDataAttribute other)
            {
                return string.Equals(ColumnName, other.ColumnName) && AttributeType == other.AttributeType;
            }

            public override int GetHashCode()
            {
                // 397 mixes the column name hash with the type hash, so equal objects always give
                // equal hashes.
                return (ColumnName.GetHashCode()*397) ^ AttributeType.GetHashCode();
            }

            public static bool operator ==(CustomMetaDataAttribute left, CustomMetaDataAttribute right)
            {
                // This is the static object.Equals, which handles null on either side before
                // calling the override.
                return Equals(left, right);
            }

            public static bool operator !=(CustomMetaDataAttribute left, CustomMetaDataAttribute right)
            {
                return !Equals(left, right);
            }
        }

        /// <summary>
        /// Holds at most one attribute of each runtime type per column, because the set uses the
        /// equality defined above. It enumerates as column name to attribute pairs, which
        /// ApplyCustomAttributes groups by column.
        /// </summary>
        public class CustomMetaDataAttributesList : IEnumerable<KeyValuePair<string, MetaDataAttribute>>
        {
            private readonly HashSet<CustomMetaDataAttribute> _customMetaDataAttributes;

            public CustomMetaDataAttributesList(params CustomMetaDataAttribute[] customMetaDataAttributes)
            {
                _customMetaDataAttributes = new HashSet<CustomMetaDataAttribute>(customMetaDataAttributes);
            }

            public void Add(CustomMetaDataAttribute customMetaDataAttribute)
            {
                // An equal entry already present is swapped for the new one, so the last attribute
                // added for a column and type wins.
                if (!_customMetaDataAttributes.Add(customMetaDataAttribute))
                {
                    _customMetaDataAttributes.Replace(customMetaDataAttribute);
                }
            }


            public IEnumerator<KeyValuePair<string, MetaDataAttribute>> GetEnumerator()
            {
                return _customMetaDataAttributes.Select(a => new KeyValuePair<string, MetaDataAttribute>(a.ColumnName, a.Attribute)).GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return _customMetaDataAttributes.GetEnumerator();
            }
        }
        #endregion Global types

        [TaskProperty(EnumTaskPropertyType.InputValue, EnumUiType.String, "Interface Type Name")]
        public string InterfaceTypeName { get; set; }

        /// <summary>
        /// Name of the private instance field on the interface type whose string value names the
        /// metadata type.
        /// </summary>
        const string MetaReferenceField = "_metaDataReference";

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "HDF5 Path Variable")]
        public string H5PathVariableName { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "Table Path Variable")]
        public string TablePathVariableName { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputValue, EnumUiType.String, "Table Name(s)")]
        public string TableNames { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "Optional Custom Attributes")]
        public string CustomMetaDataAttributesVariableName { get; set; }

        [TaskProperty(EnumTaskPropertyType.CurrentRuleService, EnumUiType.Undefined, "Service")]
        public IRuleService Service { get; set; }

        /// <summary>
        /// Filled by Execute with the rows from the last run; GetMetaDataTable reads it.
        /// </summary>
        List<object> _metaDataInstances;
        [Obsolete("Use only to run existing tests.")]
        public MTable GetMetaDataTable()
        {
            return MTableBuilder.Build(_metaDataInstances);
        }

       public IResultsStorageWriter ResultsStorageWriter { get; private set; } 


        /// <summary>
        /// Validates every required input before resolving storage, so a missing setting fails
        /// before any writer is created. Custom attributes are optional: when the context variable
        /// is absent or has another type, the cast leaves them null and ApplyCustomAttributes skips
        /// them.
        /// </summary>
        protected override void ExecuteTask(IExecutionContext context)
        {
            if (string.IsNullOrWhiteSpace(InterfaceTypeName))
            {
                throw new MelvenixException(Name + ": Interface not set!");
            }
            
            var path = context[H5PathVariableName] as string;
            if (string.IsNullOrWhiteSpace(path))
            {
                throw new MelvenixException(Name + ": HDF5Path not set!");
            }
            
            var tablePath = context[TablePathVariableName] as string;
            if (string.IsNullOrWhiteSpace(tablePath))
            {
                throw new MelvenixException(Name + ": H5 table group not set!");
            }
            
            if (string.IsNullOrWhiteSpace(TableNames))
            {
                throw new MelvenixException(Name + ": H5 table name not set!");
            }

            CustomMetaDataAttributesList customMetaDataAttributes = null;
            if (!string.IsNullOrWhiteSpace(CustomMetaDataAttributesVariableName))
            {
                customMetaDataAttributes = context[CustomMetaDataAttributesVariableName] as CustomMetaDataAttributesList;
            }

            ResolveResultsStorage(path);

            base.ExecuteTask(context);
            Execute(path, tablePath, customMetaDataAttributes);
        }

        private void ResolveResultsStorage(string path)
        {
            // The resolver gets the shared storage service and a factory that opens a
            // ResultDBStorage on the same path.
            ResultsStorageWriter = new ResulstStorageResolverWithDefaultStorage(ResultsStorageService.Instance, () => new ResultDBStorage(path)).Resolve(path); 
        }

        public void Execute(string h5Path, string tablePath, CustomMetaDataAttributesList customMetaDataAttributes)
        {
            try
            {
                // ToList runs the lazy iterator once, so every table gets the same row objects and
                // _metaDataInstances keeps them.
                _metaDataInstances = CreateMetaDataInstances(InterfaceTypeName, customMetaDataAttributes).ToList();
                foreach (var tableName in TableNames.Split(separator))
                {
                    ResultsStorageWriter.WriteRows(tablePath, tableName.Trim(), _metaDataInstances, -1, null);                
                }

            }
            catch (Exception e)
            {
                // Any failure, including an unknown type or a parse error, is rethrown with the
                // interface name and the original message.
                throw new MelvenixException("Error creating meta data for interface: " + InterfaceTypeName + ": " +e.Message);
            }
        }

        /// <summary>
        /// Returns null when the runtime type declares no private field with that name or when the
        /// field is not declared as string. SingleOrDefault accepts at most one match.
        /// </summary>
        static string GetMeatDataTypeName(object ruleInterfaceInstance)
        {
            var result = ruleInterfaceInstance
                .GetType()
                .GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(a => a.Name == MetaReferenceField)
                .Select(
                    a => new { Value = a.GetValue(ruleInterfaceInstance), Type = a.FieldType })
                .SingleOrDefault();

            if (result == null)
            {
                return null;
            }

            if (result.Type != typeof(String))
            {
                return null;
            }

            return (string)result.Value;
        }

        static List<Property> GetProperties(object instance)
        {
            return instance
                .GetType()
                .GetProperties()
                .OrderBy(p => p.MetadataToken)
                .Select(prop =>
                new Property { Name = prop.Name, Value = prop.GetValue(instance, null), Type = prop.PropertyType, Info = prop })
                .ToList();
        }

        /// <summary>
        /// Builds, for each interface property, a map from attribute class name to value, then lets
        /// custom attributes overwrite entries.
        /// </summary>
        static Dictionary<string, Dictionary<string, object>> GetAttributes(CustomMetaDataAttributesList customMetaDataAttributes, List<Property> interfaceProperties)
        {
            var propertiesAttributes = GetAttributes(interfaceProperties);
            ApplyCustomAttributes(propertiesAttributes, customMetaDataAttributes);
            return propertiesAttributes;
        }

        private static Dictionary<string, Dictionary<string, object>> GetAttributes(IEnumerable<Property> properties)
        {
            // For each property the key is the attribute's class name and the value is its first
            // constructor argument, so [Unit("mm")] becomes "Unit" with the value "mm".
            return properties
                    .ToDictionary(
                        property => property.Name,
                        property =>
                        property.Info.GetCustomAttributesData().
                            Where(attributeData => attributeData.Constructor.DeclaringType != null).
                            ToDictionary(attributeData => attributeData.Constructor.DeclaringType.Name, attributeData => attributeData.ConstructorArguments[0].Value
                            ));
        }

        static void ApplyCustomAttributes(Dictionary<string, Dictionary<string, object>> properties, CustomMetaDataAttributesList customAttributes)
        {
            if (customAttributes == null)
            {
                return;
            }

            // Custom attributes are grouped by column name; groups naming no interface property
            // are ignored.
            foreach (var attributesGroup in customAttributes.GroupBy(a => a.Key, a => a.Value))
            {
                if (!properties.ContainsKey(attributesGroup.Key))
                {
                    continue;
                }
                
                var attributesByProperty = properties[attributesGroup.Key];
                foreach (var attributeValue in attributesGroup)
                {
                    var typeName = attributeValue.GetType().Name;
                    // Keyed by the attribute's runtime class name, so it replaces the value read
                    // from an attribute of the same class on the property, or adds a new key.
                    attributesByProperty[typeName] = attributeValue.Value;
                }
            }
        }



        /// <summary>
        /// When the service supplies an assembly, only that assembly is searched, and
        /// Assembly.GetType returns null when the name is not found there.
        /// </summary>
        Type GetRuleInterfaceType(string interfaceTypeName)
        {
            if (Service == null || Service.RuleInterfacesAssembly == null)
            {
                return DynamicTypeHelper.GetTypeFromAssemblies(interfaceTypeName);
            }
            return Service.RuleInterfacesAssembly.GetType(interfaceTypeName);
        }

        /// <summary>
        /// Iterator: nothing runs until the result is enumerated. It yields one new metadata object
        /// per interface property. The object created at 371 is used only to read the metadata
        /// property list.
        /// </summary>
        private IEnumerable<object> CreateMetaDataInstances(string interfaceTypeName, CustomMetaDataAttributesList customMetaDataAttributes)
        {
            var interfaceType = GetRuleInterfaceType(interfaceTypeName);

            if (interfaceType == null)
            {
                throw new MelvenixException("Create Meta Data: Could not find type of interface " + interfaceTypeName);
            }

            var instance = Activator.CreateInstance(interfaceType);
            var metaTypeName = GetMeatDataTypeName(instance);

            if (string.IsNullOrEmpty(metaTypeName))
            {
                throw new MelvenixException("Create Meta Data: Could not find type of meta data " + metaTypeName);
            }

            var metaType = MetaDataProvider.GetMetaDataType(metaTypeName);

            if (metaType == null)
            {
                throw new MelvenixException("Create Meta Data: Could not find type of meta data " + metaTypeName);
            }

            var instanceMetaData = Activator.CreateInstance(metaType);

            var metaDataProperties = GetProperties(instanceMetaData);
            var interfaceProperties = GetProperties(instance);
            var propertiesAttributes = GetAttributes(customMetaDataAttributes, interfaceProperties);
            
            foreach (var interfaceProperty in interfaceProperties)
            {
                var newInstance = Activator.CreateInstance(metaType);
                
                // The key always exists because both maps are built from the same
                // interfaceProperties list.
                var propertiesForType = propertiesAttributes[interfaceProperty.Name];
                
                foreach (var metaDataProperty in metaDataProperties)
                {
                    object valueToSet;

                    // ParameterType always gets the interface property's full type name rather
                    // than an attribute value.
                    if (metaDataProperty.Name == "ParameterType")
                    {
                        valueToSet = interfaceProperty.Type.FullName;
                    }
                    else
                    {
                        object value;
                        // A metadata property with no matching attribute gets a type default. For
                        // example, a double property with no attribute gets 0.0, and an int
                        // property given "7" gets 7.
                        valueToSet = propertiesForType.TryGetValue(metaDataProperty.Name, out value) ? GetValue(metaDataProperty.Type, value) : GetDefaultValue(metaDataProperty.Type);
                    }

                    metaDataProperty.Info.SetValue(newInstance, valueToSet, null);
                }

                yield return newInstance;
            }
        }

        /// <summary>
        /// Only string values are converted. An enum or int target is parsed as an int with the
        /// invariant culture, so "3" becomes 3; a double target is parsed the same way, so "2.5"
        /// becomes 2.5. Other values pass through unchanged.
        /// </summary>
        static object GetValue(Type type, object value)
        {
            var stringValue = value as string;

            if (stringValue == null)
            {
                return value;
            }

            if (type.IsEnum || type == typeof(int))
            {
                return int.Parse(stringValue, CultureInfo.InvariantCulture);
            }
            if (type == typeof(double))
            {
                return double.Parse(stringValue, CultureInfo.InvariantCulture);
            }
         
            return value;
        }

        /// <summary>
        /// Strings default to a single space and doubles to 0.0; int and all other types get the
        /// boxed int 0.
        /// </summary>
        static object GetDefaultValue(Type type)
        {
            if (type == typeof(String))
            {
                return " ";
            }
            if (type == typeof(int))
            {
                return 0;
            }
            if (type == typeof(double))
            {
                return 0.0;
            }

            return 0;
        }
    }

    static class HashSetExtension
    {
        /// <summary>
        /// Remove followed by Add swaps in the new item when an equal one is present, because
        /// HashSet.Add alone keeps the existing element.
        /// </summary>
        public static void Replace<T>(this HashSet<T> hashSet, T item)
        {
            hashSet.Remove(item);
            hashSet.Add(item);
        }
    }
}
