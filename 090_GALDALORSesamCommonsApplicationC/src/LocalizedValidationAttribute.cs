/*
 * Base for validation attributes whose error messages are localized through the validated object.
 * When that object implements ILocalizable, the message text is looked up by key; otherwise the
 * English fallback is used. Both helpers then apply string.Format with the given arguments.
 */
using System.ComponentModel.DataAnnotations;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public abstract class LocalizedValidationAttribute : ValidationAttribute
    {
        protected ValidationResult CreateLocalizedResult(ValidationContext validationContext, object key, string alt, params object[] args)
        {
            string s = alt;
            if (validationContext.ObjectInstance != null)
            {
                var localizable = validationContext.ObjectInstance as ILocalizable;
                if (localizable != null)
                {
                    // Keys are resolved against the attribute's own type, so each derived
                    // attribute has its own set of strings.
                    s = LocalizationExtensions.GetLocalizedString(localizable, GetType(), key);
                }
            }
            var result = string.Format(s, args);
            return new ValidationResult(result);
        }

        protected ValidationResult CreateContextLocalizedResult(ValidationContext validationContext, object key, string alt, params object[] args)
        {
            string s = alt;
            if (validationContext.ObjectInstance != null)
            {
                var localizable = validationContext.ObjectInstance as ILocalizable;
                if (localizable != null)
                {
                    // Here keys are resolved against the validated object's type, so the object's
                    // own strings supply the message.
                    s = LocalizationExtensions.GetLocalizedString(localizable, validationContext.ObjectType, key);
                }
            }
            var result = string.Format(s, args);
            return new ValidationResult(result);
        }
    }
}
