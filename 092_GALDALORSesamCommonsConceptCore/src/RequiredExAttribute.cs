using System;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// A value (not null, not an empty string) is required; the message is the object's own text under the given key.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class RequiredExAttribute : LocalizedValidationAttribute
    {
        public RequiredExAttribute(object messageKey)
        {
            MessageKey = messageKey;
        }

        public object MessageKey { get; private set; }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value != null && !(value is string s && s.Length == 0))
            {
                return ValidationResult.Success;
            }

            return CreateContextLocalizedResult(validationContext, MessageKey, "A value is required.", validationContext.MemberName);
        }
    }
}
