using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// The file must exist (see <see cref="ExistingFileAttribute"/>) while the boolean condition property is true.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ExistingFileIfAttribute : ExistingFileAttribute
    {
        public ExistingFileIfAttribute(bool acceptNull, string basePathProperty, string conditionProperty)
            : base(acceptNull, basePathProperty)
        {
            ConditionProperty = conditionProperty;
        }

        public string ConditionProperty { get; private set; }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var property = TypeDescriptor.GetProperties(validationContext.ObjectInstance)[ConditionProperty];
            if (property == null)
            {
                throw new InvalidOperationException(ConditionProperty + " not found.");
            }

            return Equals(property.GetValue(validationContext.ObjectInstance), true) ? base.IsValid(value, validationContext) : ValidationResult.Success;
        }
    }
}
