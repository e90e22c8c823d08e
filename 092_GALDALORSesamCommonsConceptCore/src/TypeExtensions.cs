using System;
using System.ComponentModel;
using System.Linq;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public static class TypeExtensions
    {
        public static bool TypeHasNumericValue(this Type propertyType)
        {            
            // Unwraps Nullable<T>, so int? and double? also count as numeric.
            propertyType = Nullable.GetUnderlyingType(propertyType) ?? propertyType;

            // For value types only exact double and int match; float, long and decimal return
            // false.
            if (typeof(double).IsAssignableFrom(propertyType))
                return true;
            if (typeof(int).IsAssignableFrom(propertyType))
                return true;
			if( typeof( IQuantity ).IsAssignableFrom( propertyType ) )
				return true;

            return false;
        }

        /// <summary>
        /// The first attribute of the given type on the type or its bases; null when there is none.
        /// </summary>
        public static T GetAttribute<T>(this Type type) where T : Attribute
        {
            return type.GetCustomAttributes(typeof(T), true).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// The description of the property (its Description attribute), empty when it has none.
        /// </summary>
        public static string GetDescription(this PropertyDescriptor descriptor)
        {
            return descriptor.Description;
        }
    }
}
