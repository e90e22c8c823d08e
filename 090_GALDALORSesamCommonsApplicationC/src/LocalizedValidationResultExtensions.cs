using System;
using System.ComponentModel.DataAnnotations;
using OBBEBEX.Sigma.ModelCore;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public static class LocalizedValidationResultExtensions
    {
        /// <summary>
        /// Adds the localized message under the key to a validation result (a new one when it is null or a success):
        /// the messages go on separate lines, and the result is an error if either part is.
        /// </summary>
        public static ValidationResult AppendLocalizedValidationResult(this ILocalizable o, object key, ValidationResult existing, Severity severity = Severity.Error, params object[] args)
        {
            var message = o.FormatLocalizedString(key, args);
            if (existing == null || existing == ValidationResult.Success)
            {
                return new ValidationResultEx(message, severity);
            }

            var existingSeverity = existing is ValidationResultEx ex ? ex.Severity : Severity.Error;
            return new ValidationResultEx(existing.ErrorMessage + Environment.NewLine + message, (Severity)Math.Min((int)existingSeverity, (int)severity));
        }
    }
}
