using System.ComponentModel.DataAnnotations;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.Plugin.Service.Utils
{
    /// <summary>
    /// The property value must differ from the same property of every sibling of the same type
    /// (the other children of the object's parent). An object without a parent is valid.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class UniquePropertyValueAttribute : ValidationAttribute
    {
        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            var instance = validationContext.ObjectInstance as IRelationalObject;
            var property = instance?.GetType().GetProperty(validationContext.MemberName);
            var parent = instance?.GetParent();
            if (value == null || property == null || parent == null)
            {
                return ValidationResult.Success;
            }

            bool taken = parent.GetChildren()
                .Where(sibling => !ReferenceEquals(sibling, instance) && sibling.GetType() == instance.GetType())
                .Any(sibling => Equals(property.GetValue(sibling), value));
            return taken
                ? new ValidationResult(ErrorMessage ?? $"{validationContext.MemberName} '{value}' is already used.", new[] { validationContext.MemberName })
                : ValidationResult.Success;
        }
    }
}
