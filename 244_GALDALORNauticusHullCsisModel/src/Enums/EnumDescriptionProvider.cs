using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Enum description provider
    /// </summary>
    public class EnumDescriptionProvider
    {
        /// <summary>
        /// C-tor from enum type
        /// </summary>
        /// <param name="enumType">Type of enum</param>
        public EnumDescriptionProvider(Type enumType)
        {
            // The type is assumed to be an enum with an int underlying type. Enum.GetValues throws
            // otherwise, and the int[] casts below fail.
            _enumType = enumType;
            // The texts are cached in enum value order, so the array indices match the
            // Enum.GetValues indices used by the other members.
            _shortTextArray = GetShortTextArray();
        }

        /// <summary>
        /// Get the number of elements in enum
        /// </summary>
        public int Count
        {
            // This is recomputed on each call from the enum's values and always equals the length
            // of the cached text array.
            get { return Enum.GetValues(_enumType).Length; }
        }

        /// <summary>
        /// Get enum value from collection index
        /// </summary>
        /// <param name="iIndex">The index of enum value in collection</param>
        /// <returns></returns>
        public object EnumFromIndex(int iIndex)
        {
            try
            {
                // An index out of range, or an enum that is not int-based, lands in the catch.
                return ((int[])Enum.GetValues(_enumType))[iIndex];
            }
            catch
            {
                // Return default enum value
                return 0;
            }
        }

        /// <summary>
        /// Get collection index from enum value
        /// </summary>
        /// <param name="enumValue">Enum value</param>
        /// <returns>Collection index</returns>
        public int IndexOfEnum(object enumValue)
        {
            // A null enumValue throws here; ShortText turns that into "Error".
            Type enumValueType = enumValue.GetType();
            // Only values of the same enum type or a plain int are searched; any other type gives
            // -1.
            if (enumValueType == _enumType || enumValueType == typeof(int))
            {
                int[] rawValues = (int[])Enum.GetValues(_enumType);
                for (int i = 0; i < rawValues.Length; i++)
                {
                    // Returns the first match, so duplicate values map to the lower index.
                    if (rawValues[i] == (int)enumValue) return i;
                }
            }
            return -1;
        }

        public string[] GetShortTextArray()
        {
            Array rawValues = Enum.GetValues(_enumType);
            List<string> strings = new List<string>();
            foreach (var value in rawValues)
            {
                string strDescription = GetDescription(value);
                // The name is used when the description is null or empty. For example, a member
                // with [Description("")] shows its member name.
                if (string.IsNullOrEmpty(strDescription))
                {
                    strDescription = Enum.GetName(_enumType, value);
                }

                strings.Add(strDescription);
            }
            return strings.ToArray();
        }

        /// <summary>
        /// Get short text from index value
        /// </summary>
        /// <param name="index">Index value</param>
        /// <returns></returns>
        public string ShortTextOfIndex(int index)
        {
            // Out-of-range indices give "Invalid" rather than throwing.
            if (index < 0 || index >= Count)
                return "Invalid";

            return _shortTextArray[index];
        }

        /// <summary>
        /// Get short text from enum value
        /// </summary>
        /// <param name="enumval">Enum value</param>
        /// <returns></returns>
        public string ShortText(object enumval)
        {
            // "Undefined" is returned when the value is not found, that is when IndexOfEnum gives
            // -1.
            string strShortText = "Undefined";
            try
            {
                int iIndex = IndexOfEnum(enumval);
                if (iIndex >= 0)
                {
                    strShortText = ShortTextOfIndex(iIndex);
                }
            }
            catch
            {
                strShortText = "Error";
            }
            return strShortText;
        }

        private string GetDescription(object value)
        {
            // The field is looked up by value.ToString(), which matches the member name only for
            // defined values.
            DescriptionAttribute attribute = _enumType
                .GetField(value.ToString())
                .GetCustomAttributes(typeof(DescriptionAttribute), true)
                .OfType<DescriptionAttribute>()
                .FirstOrDefault();

            if (attribute == null)
                return value.ToString();
            return attribute.Description;
        }

        private readonly Type _enumType;
        private readonly string[] _shortTextArray;
    }
}
