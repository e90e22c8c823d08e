/*
 * Validates required attributes and is one of the two validators that OcxValidator runs. The
 * required names are the attributes that the item's Altova StaticInfo marks as Required, and a
 * field counts as missing when its object's "Value" property is null.
 */
namespace OcxImport.Validators
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using OcxImport.Interfaces;

    public class OcxAttributeValidator : OcxValidatorImplementationBase, IOcxValidate
    {
        private const string ValuePropertyName = "Value";
        public const string InvalidMandatoryAttributeError = "Invalid Mandatory Attribute Error";

        public string[] GetRequiredNames<T>(T item, Type itemType)
        {
            return
                GetAttributes(item, itemType)
                .Where(x => x.Required)
                .Select(x => x.LocalName)
                .ToArray();
        }

        private static IEnumerable<Altova.Xml.Meta.Attribute> GetAttributes<T>(T item, Type itemType)
        {
            return GetStaticInfoValue(item, itemType).Attributes;
        }

        public void ValidateField<T>(T item, FieldInfo fieldInfo, ValidatorResultContainer results, string fieldName)
        {
            if (GetValueFieldValue(item, fieldInfo) == null)
            {
                AddError(results, fieldName, InvalidMandatoryAttributeError);
            }
        }

        /// <summary>
        /// The Value property is looked up by name at runtime. A field object without one gives
        /// null, which counts as a missing attribute. A null field, or a null fieldInfo, throws
        /// here, and OcxValidator's catch records that as an error too. OcxItemInfoReader reuses
        /// this helper.
        /// </summary>
        public static object GetValueFieldValue<T>(T item, FieldInfo fieldInfo)
        {
            var valueField = fieldInfo.GetValue(item);
            var valueProperty = valueField.GetType().GetProperties().FirstOrDefault(x => x.Name == ValuePropertyName);
            return valueProperty?.GetValue(valueField);
        }

        public void AddValidationError(ValidatorResultContainer results, string fieldName)
        {
            AddError(results, fieldName, InvalidMandatoryAttributeError);
        }
    }
}
