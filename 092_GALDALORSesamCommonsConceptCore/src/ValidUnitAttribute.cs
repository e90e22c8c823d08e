/*
 * Checks that a string property holds a unit the workspace lists for the unit type given to the
 * constructor. It reports a localized "Invalid unit" result otherwise.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    [NotDocumented]
    [AttributeUsage(AttributeTargets.Property)]
    public class ValidUnitAttribute : LocalizedValidationAttribute 
    {
        public ValidUnitAttribute(Type type)
        {
            UnitType = type;
        }

        public Type UnitType { get; private set; }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var unitString = value as string;
            // Null and non-string values skip the check and succeed.
            if (unitString != null)
            {
                // The unit list comes from the validated object itself, so only WorkspaceBase
                // instances are checked.
                var ws = validationContext.ObjectInstance as WorkspaceBase;
                // Matching uses default string equality, so "mm" and "MM" differ.
                if (ws != null && !ws.GetUnits(UnitType).Contains(unitString))
                    return CreateLocalizedResult(validationContext, LocalizationKeys.InvalidUnit, "Invalid unit",
                                                 validationContext.MemberName);
            }
            return ValidationResult.Success;
        }

        private enum LocalizationKeys
        {
            [LocalizationString("ApplicationModel_Property_InvalidUnit")]
            InvalidUnit
        }
    }
}
