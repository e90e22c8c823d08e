// Stand-in for the QuantityTypes library (namespace QuantityTypes): finds the units of a quantity type
// from its [Unit] properties, reads "1.5 m" and writes a quantity in its default unit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace QuantityTypes
{
    public class UnitProvider : IUnitProvider
    {
        private static readonly Dictionary<Type, List<KeyValuePair<UnitAttribute, IQuantity>>> Units =
            new Dictionary<Type, List<KeyValuePair<UnitAttribute, IQuantity>>>();

        public UnitProvider(CultureInfo culture)
        {
            Culture = culture;
        }

        public static IUnitProvider Default { get; set; } = new UnitProvider(CultureInfo.CurrentCulture);

        public CultureInfo Culture { get; private set; }

        public object GetFormat(Type formatType)
        {
            return Culture.GetFormat(formatType);
        }

        /// <summary>
        /// The number is read in the given provider's culture (this one's when null); a missing unit
        /// means the default unit. Unit names are matched exactly, spaces removed.
        /// </summary>
        public bool TryParse<T>(string input, IFormatProvider provider, out T quantity) where T : IQuantity<T>
        {
            quantity = default(T);
            if (input == null)
            {
                return false;
            }

            input = input.Trim();
            var split = 0;
            while (split < input.Length && (char.IsDigit(input[split]) || "+-.,eE".IndexOf(input[split]) >= 0))
            {
                split++;
            }

            double number;
            if (!double.TryParse(input.Substring(0, split), NumberStyles.Float, provider ?? Culture, out number))
            {
                return false;
            }

            var unitName = input.Substring(split).Replace(" ", string.Empty);
            var unit = GetUnits(typeof(T)).FirstOrDefault(u => unitName.Length == 0 ? u.Key.IsDefault : u.Key.Name == unitName);
            if (unit.Value == null)
            {
                return false;
            }

            quantity = (T)unit.Value.MultiplyBy(number);
            return true;
        }

        public string Format<T>(string format, IFormatProvider provider, T quantity) where T : IQuantity<T>
        {
            var unit = GetUnits(typeof(T)).First(u => u.Key.IsDefault);
            return quantity.ConvertTo((T)unit.Value).ToString(format, provider ?? Culture) + " " + unit.Key.Name;
        }

        private static List<KeyValuePair<UnitAttribute, IQuantity>> GetUnits(Type type)
        {
            lock (Units)
            {
                List<KeyValuePair<UnitAttribute, IQuantity>> units;
                if (!Units.TryGetValue(type, out units))
                {
                    units = (from property in type.GetProperties(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                             let attribute = (UnitAttribute)Attribute.GetCustomAttribute(property, typeof(UnitAttribute))
                             where attribute != null
                             select new KeyValuePair<UnitAttribute, IQuantity>(attribute, (IQuantity)property.GetValue(null))).ToList();
                    Units.Add(type, units);
                }

                return units;
            }
        }
    }
}
