/*
 * Validates that a property's number or quantity is strictly greater than a fixed limit, returning
 * localized failures through the base class. There are two message paths. With a message key,
 * failures use text looked up on the validated object. Without one, this class's own key is used.
 * For example, with limit 0 the value 0 fails and 0.001 passes.
 */
using System;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ApplicationCore;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [NotDocumented]
    [AttributeUsage(AttributeTargets.Property)]
    public class GreaterThanAttribute : LocalizedValidationAttribute
    {
        private readonly double limit;

        enum LocalizationKeys
        {
            ValueMustBeGreaterThan = 0,
        }

        /// <summary>
        /// True unless the three-argument constructor sets it, so the one-argument form lets null
        /// pass.
        /// </summary>
        private readonly bool acceptNull = true;

        private readonly object messageKey;

        public GreaterThanAttribute(double limit)
        {
            this.limit = limit;
        }

        /// <summary>
        /// With <paramref name="acceptNull"/> false a missing value fails too; the message is the validated object's
        /// own text under <paramref name="messageKey"/>.
        /// </summary>
        public GreaterThanAttribute(double limit, bool acceptNull, object messageKey)
        {
            this.limit = limit;
            this.acceptNull = acceptNull;
            this.messageKey = messageKey;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            if (value == null)
            {
                return acceptNull ? ValidationResult.Success : CreateContextLocalizedResult(validationContext, messageKey, "The value must be greater than {1}", validationContext.MemberName, limit);
            }

            if (messageKey != null && (value is IQuantity q ? q.Value : Convert.ToDouble(value)) <= limit)
            {
                return CreateContextLocalizedResult(validationContext, messageKey, "The value must be greater than {1}", validationContext.MemberName, limit);
            }

            // Without a message key this is the real check; with one, the value already passed
            // above, so this comparison passes again.
            var quantity = value as IQuantity;
            if (quantity != null)
            {
                if (quantity.Value <= limit)
                {
                    return CreateLocalizedResult(validationContext, LocalizationKeys.ValueMustBeGreaterThan,
                                          "The value must be greater than {0}", validationContext.MemberName, limit);
                }

                return ValidationResult.Success;
            }

            var number = Convert.ToDouble(value);
            if (number <= limit)
            {
                return CreateLocalizedResult(validationContext, LocalizationKeys.ValueMustBeGreaterThan,
                                      "The value must be greater than {0}", validationContext.MemberName, limit);
            }

            return ValidationResult.Success;
        }
    }
}
