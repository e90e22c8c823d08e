using System;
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
    }
}
