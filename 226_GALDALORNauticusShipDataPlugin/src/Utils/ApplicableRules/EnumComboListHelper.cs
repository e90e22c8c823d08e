/*
 * Builds a sorted map from each value of an enum type to a display text, for filling combo lists.
 * The text comes from a caller-supplied function when one is given. Otherwise it comes from the
 * value's DescriptionAttribute, falling back to the member name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils.Converters;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules
{
    public class EnumComboListHelper
    {
        public static SortedList<T, string> GetValues<T>()
        {
            // Passing null selects the DescriptionAttribute path in the overload below.
            return GetValues<T>(null);
        }

        public static SortedList<T, string> GetValues<T>(Func<object, string> getShortTextAction)
        {
            Array values = Enum.GetValues(typeof(T));
            var list = new SortedList<T, string>();

            foreach (T value in values)
            {
                if (value == null) continue;

                string shortText;
                if (getShortTextAction != null)
                {
                    shortText = getShortTextAction(value);
                }
                else
                {
                    shortText = GetDescription(value, typeof(T));
                }

                // The list is ordered by the enum's underlying value, not by text, and Add throws
                // ArgumentException if two enum members share a value.
                list.Add(value, shortText);
            }
            return list;
        }

        private static string GetDescription(object value, Type enumType)
        {
            // The member name serves both to look up the enum field and as the fallback text.
            string name = value.ToString();
            DescriptionAttribute attribute =
                enumType.GetField(name).GetCustomAttributes<DescriptionAttribute>(true).FirstOrDefault();
            return attribute == null ? name : attribute.Description;
        }
    }
}
