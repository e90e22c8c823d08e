/*
 * Base for the two validators. It gives each validator instance its own per-type cache of required
 * fields, plus helpers that record an error and read an item's Altova StaticInfo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace OcxImport.Validators
{
    public class OcxValidatorImplementationBase
    {
        protected Dictionary<Type, List<OcxTypeInfo>> TypeInfoCash { get; set; }

        public OcxValidatorImplementationBase()
        {
            TypeInfoCash = new Dictionary<Type, List<OcxTypeInfo>>();
        }

        /// <summary>
        /// An empty list is dropped, so IsTypeInfoCashed stays false for that type.
        /// </summary>
        public void AddToCash(Type type, List<OcxTypeInfo> item)
        {
            if (!item.Any())
            {
                return;
            }

            // Dictionary.Add throws on a duplicate key; OcxValidator checks IsTypeInfoCashed
            // before adding.
            TypeInfoCash.Add(type, item);
        }

        public IEnumerable<OcxTypeInfo> GetFromCash(Type type)
        {
            // The indexer throws KeyNotFoundException for an uncached type, so callers check
            // IsTypeInfoCashed first.
            return TypeInfoCash[type];
        }


        public bool IsTypeInfoCashed(Type type)
        {
            return TypeInfoCash.ContainsKey(type);
        }

        private const string StaticInfoPropertyName = "StaticInfo";


        /// <summary>
        /// AddResult takes the message first and the field name second, the reverse of this
        /// helper's order.
        /// </summary>
        protected static void AddError(ValidatorResultContainer results, string propertyName, string errorMessage)
        {
            results.AddResult(errorMessage, propertyName);
        }

        protected static Altova.Xml.Meta.ComplexType GetStaticInfoValue<T>(T item, Type itemType)
        {
            // StaticInfo is read as a public property of itemType on this item. A missing
            // property, or a value that is not a ComplexType, throws ArgumentException.
            var staticInfoField = itemType.GetProperties().FirstOrDefault(x => x.Name == StaticInfoPropertyName)?.GetValue(item) as Altova.Xml.Meta.ComplexType;

            if (staticInfoField == null)
            {
                throw new ArgumentException($"Error getting PropertyInfo for {itemType}");
            }

            return staticInfoField;
        }
    }
}
