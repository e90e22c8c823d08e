/*
 * Base for every property-set class: subclasses supply a fresh CalcProperty array, and this class
 * makes it enumerable. A static helper resolves one setting from a caller's dictionary and falls
 * back to the CalcProperty's own Value when the key is absent.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.Calculations.CalculationsProperties
{
    public abstract class CalculationPropertiesBase: IEnumerable<CalcProperty>
    {
        protected abstract CalcProperty[] DefaultProperties { get; }

        /// <summary>
        /// Each enumeration reads DefaultProperties again, so subclasses that build a new array per
        /// read give new objects every time.
        /// </summary>
        public IEnumerator<CalcProperty> GetEnumerator()
        {

            // The array is cast to the generic interface because an array's own GetEnumerator is
            // the non-generic one.
            return ((IEnumerable<CalcProperty>)DefaultProperties).GetEnumerator();
        }

        /// <summary>
        /// Get value for property if exist in the first dictionary,
        /// otherwise return default value.
        /// </summary>
        /// <param name="properties">Property dictionary</param>
        /// <param name="defaultProperty">Default property</param>
        public static object GetValueFromPropertiesOrDefault(IDictionary<string, object> properties,
            CalcProperty defaultProperty)
        {
            if (properties == null)
            {
                throw new ArgumentNullException("properties");
            }
            if (defaultProperty == null)
            {
                throw new ArgumentNullException("defaultProperty");
            }

            // Only an absent key falls back. A key that is present with a null value returns null,
            // not the default. Example: {"MDMin": 2.5} returns 2.5 for MDMin and the property's
            // Value for MDMax.
            if (!properties.ContainsKey(defaultProperty.Key))
            {
                return defaultProperty.Value;
            }
            return properties[defaultProperty.Key];
        }

        /// <summary>
        /// The non-generic path uses the array's own enumerator, so both paths yield the same items
        /// in array order.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return DefaultProperties.GetEnumerator();
        }
    }
}
