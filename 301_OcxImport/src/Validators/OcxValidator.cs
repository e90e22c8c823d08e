/*
 * Validates one item by running the attribute validator and then the member validator into a
 * single result container tagged with the item's id and GUIDRef. The first item of each runtime
 * type has its required names resolved to fields, and that list is cached on the validator
 * instance. Later items of the same type reuse the cached list. An exception while checking a
 * single field becomes a validation error for that field rather than leaving Validate.
 */
namespace OcxImport.Validators
{
    using System;
    using System.Collections.Generic;
    using OcxImport.Interfaces;

    public class OcxValidator
    {
        public const string ItemIsNullErrorMessage = "Item is null.";

        public OcxValidator()
        {
            // Attribute results always come before member results in the container.
            Validators = new IOcxValidate[] {new OcxAttributeValidator(), new OcxMemberValidator()};
        }

        private IOcxValidate[] Validators { get; }

        public ValidatorResultContainer Validate<T>(T item)
        {
            if (item == null)
            {
                return GetNullItemErrorResult();
            }

            var validationResult = new ValidatorResultContainer(OcxItemInfoReader.Read(item));

            var itemType = item.GetType();
            foreach (var validator in Validators)
            {
                Validate(item, validator, itemType, validationResult);
            }

            return validationResult;
        }

        /// <summary>
        /// An exception from GetRequiredNames, such as the ArgumentException for a type without
        /// StaticInfo, is not caught here and leaves Validate. Types whose list is empty are never
        /// cached (see AddToCash), so their names are looked up again for every item.
        /// </summary>
        private static void Validate<T>(T item, IOcxValidate validator, Type itemType, ValidatorResultContainer results)
        {
            if (validator.IsTypeInfoCashed(itemType))
            {
                ValidateUsingCash(item, itemType, results, validator);
                return;
            }

            var typeInfo = ValidateWithoutCash(item, itemType, results, validator);

            validator.AddToCash(itemType, typeInfo);
        }

        private static List<OcxTypeInfo> ValidateWithoutCash<T>(T item, Type itemType, ValidatorResultContainer results, IOcxValidate validator)
        {
            var validateFieldsNames = validator.GetRequiredNames(item, itemType);

            var typeInfo = new List<OcxTypeInfo>();
            foreach (var fieldName in validateFieldsNames)
            {
                // GetField gives null for a name with no public field. Validating against it then
                // records an error, and the finally block still caches the pair, so the same error
                // repeats for later items of that type.
                var fieldInfo = itemType.GetField(fieldName);
                try
                {
                    validator.ValidateField(item, fieldInfo, results, fieldName);
                }
                catch (Exception)
                {
                    validator.AddValidationError(results, fieldName);
                }
                finally
                {
                  typeInfo.Add(new OcxTypeInfo(fieldName, fieldInfo));
                }
            }

            return typeInfo;
        }

        private static void ValidateUsingCash<T>(T item, Type itemType, ValidatorResultContainer results, IOcxValidate validator)
        {
            var typeInfo = validator.GetFromCash(itemType);
            
            foreach (var type in typeInfo)
            {
                try
                {
                    validator.ValidateField(item, type.FieldInfo, results, type.FieldName);
                }
                catch (Exception)
                {
                    validator.AddValidationError(results, type.FieldName);
                } 
            }
        }

        /// <summary>
        /// A null item yields an empty item info and one error with an empty field name.
        /// </summary>
        private static ValidatorResultContainer GetNullItemErrorResult()
        {
            var result = new ValidatorResultContainer(new OcxItemInfoContainer());
            result.AddResult(ItemIsNullErrorMessage, string.Empty);
            return result;
        }
    }
}
