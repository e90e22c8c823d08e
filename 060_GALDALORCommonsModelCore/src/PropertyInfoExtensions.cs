using System.Linq;
using System.Reflection;

namespace GALDALOR.Commons.ModelCore
{
    public static class PropertyInfoExtensions
    {
        /// <summary>
        /// Determines whether this is dependend on another property.
        /// </summary>
        /// <param name="propertyInfo">The property info.</param>
        /// <param name="otherProperty">The other <see cref="PropertyInfo" />.</param>
        /// <returns>
        /// 	<c>true</c> if this instance is depend on the specified other property; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsDependOn(this PropertyInfo propertyInfo, PropertyInfo otherProperty)
        {
            // Names are compared exactly against the DependsOn list, so differences in case do not
            // match. A property without the attribute depends on nothing.
            var dependsOnAttribute = propertyInfo.GetCustomAttribute<DependsOnAttribute>();

            if (dependsOnAttribute != null && dependsOnAttribute.Properties.Contains(otherProperty.Name))
            {
                return true;
            }

            return false;
        }

        public static bool HasDependencies(this PropertyInfo propertyInfo)
        {
            var dependsOnAttribute = propertyInfo.GetCustomAttribute<DependsOnAttribute>();
            if (dependsOnAttribute != null)
            {
                // Blank or whitespace entries in the attribute do not count, so an attribute
                // listing only empty names reports no dependencies.
                return dependsOnAttribute.Properties.Any(x => !string.IsNullOrWhiteSpace(x));
            }

            return false;
        }
    }
}
