/*
 * Validates required members and is the second validator OcxValidator runs. A member is required
 * when its StaticInfo element has MinOccurs above zero. The member is invalid when its field holds
 * no enumerable with at least one entry, and any exception during the check also counts as
 * invalid.
 */
using System;
using System.Linq;
using System.Reflection;
using OcxImport.Interfaces;

namespace OcxImport.Validators
{
    public class OcxMemberValidator: OcxValidatorImplementationBase, IOcxValidate
    {
        public const string InvalidMandatoryMemberError = "Invalid Mandatory Member Error";

        public string[] GetRequiredNames<T>(T item, Type itemType)
        {
            return
                 GetStaticInfoValue(item, itemType).Elements
                .Where(x => x.MinOccurs > 0)
                .Select(x => x.LocalName)
                .ToArray();
        }

        public void ValidateField<T>(T item, FieldInfo fieldInfo, ValidatorResultContainer results, string fieldName)
        {
            try
            {
                if (IsMemberInvalid(item, fieldInfo))
                {
                    AddValidationError(results, fieldName);
                }
            }
            catch (Exception)
            {
                AddValidationError(results, fieldName);
            }
        }


        public void AddValidationError(ValidatorResultContainer results, string fieldName)
        {
            AddError(results, fieldName, InvalidMandatoryMemberError);
        }

        /// <summary>
        /// A null field value or a non-enumerable value fails the `as` cast and is invalid. So is
        /// an empty list. A list with one entry passes.
        /// </summary>
        private static bool IsMemberInvalid<T>(T item, FieldInfo fieldInfo)
        {
            var memberList = fieldInfo.GetValue(item) as System.Collections.IEnumerable;

            return memberList == null || !memberList.GetEnumerator().MoveNext();
        }
    }
}
