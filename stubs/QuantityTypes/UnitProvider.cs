// Stand-in for the QuantityTypes library (namespace QuantityTypes): holds the units of each quantity type by name,
// registered one by one or from a type's [Unit] properties, reads "1.5 m" and writes a quantity in its display unit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace QuantityTypes
{
    public class UnitProvider : IUnitProvider
    {
        private readonly Dictionary<Type, Dictionary<string, IQuantity>> units = new Dictionary<Type, Dictionary<string, IQuantity>>();

        private readonly Dictionary<Type, string> displayUnits = new Dictionary<Type, string>();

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
        /// Registers a unit of the quantity's type under a name; the first unit registered for a type is its display unit.
        /// </summary>
        public void RegisterUnit(IQuantity unit, string name)
        {
            lock (units)
            {
                var type = unit.GetType();
                Dictionary<string, IQuantity> typeUnits;
                if (!units.TryGetValue(type, out typeUnits))
                {
                    typeUnits = new Dictionary<string, IQuantity>();
                    units.Add(type, typeUnits);
                }

                typeUnits[name] = unit;
                if (!displayUnits.ContainsKey(type))
                {
                    displayUnits.Add(type, name);
                }
            }
        }

        /// <summary>
        /// Registers the units named by the [Unit] properties of a quantity type; the default one is its display unit.
        /// </summary>
        public void RegisterUnits(Type type)
        {
            lock (units)
            {
                foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Static))
                {
                    foreach (UnitAttribute attribute in Attribute.GetCustomAttributes(property, typeof(UnitAttribute)))
                    {
                        RegisterUnit((IQuantity)property.GetValue(null), attribute.Name);
                        if (attribute.IsDefault)
                        {
                            displayUnits[type] = attribute.Name;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The number is read in the given provider's culture (this one's when null); a missing unit
        /// means the display unit. Unit names are matched exactly, spaces removed.
        /// </summary>
        public bool TryParse(Type type, string input, IFormatProvider provider, out IQuantity quantity)
        {
            quantity = null;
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

            // a unit name alone ("m") is one of that unit
            double number = 1;
            if ((split > 0 || input.Length == 0) && !double.TryParse(input.Substring(0, split), NumberStyles.Float, provider ?? Culture, out number))
            {
                return false;
            }

            var unitName = input.Substring(split).Replace(" ", string.Empty);
            IQuantity unit;
            string displayName;
            if (!TryGetUnit(type, unitName, out unit) && !(unitName.Length == 0 && TryGetDisplayUnit(type, out unit, out displayName)))
            {
                return false;
            }

            quantity = unit.MultiplyBy(number);
            return true;
        }

        public bool TryParse<T>(string input, IFormatProvider provider, out T quantity) where T : IQuantity
        {
            IQuantity result;
            var parsed = TryParse(typeof(T), input, provider, out result);
            quantity = parsed ? (T)result : default(T);
            return parsed;
        }

        /// <summary>
        /// The number in the display unit, then the unit's name (none for an empty name); a format that ends in a unit's
        /// name ("0.### deg") gives the number in that unit.
        /// </summary>
        public string Format<T>(string format, IFormatProvider provider, T quantity) where T : IQuantity<T>
        {
            IQuantity unit;
            string name;
            var space = format?.LastIndexOf(' ') ?? -1;
            if (space >= 0 && TryGetUnit(typeof(T), format.Substring(space + 1), out unit))
            {
                return quantity.ConvertTo((T)unit).ToString(format.Substring(0, space), provider ?? Culture) + format.Substring(space);
            }

            if (!TryGetDisplayUnit(typeof(T), out unit, out name))
            {
                throw new InvalidOperationException("No display unit for " + typeof(T).Name + ".");
            }

            var number = quantity.ConvertTo((T)unit).ToString(format, provider ?? Culture);
            return name.Length == 0 ? number : number + " " + name;
        }

        public IDictionary<string, IQuantity> GetUnits(Type type)
        {
            lock (units)
            {
                return new Dictionary<string, IQuantity>(Units(type));
            }
        }

        public IDictionary<string, IQuantity> GetUnits<T>() where T : IQuantity
        {
            return GetUnits(typeof(T));
        }

        public bool TryGetUnit(Type type, string name, out IQuantity unit)
        {
            lock (units)
            {
                unit = null;
                return name != null && Units(type).TryGetValue(name, out unit);
            }
        }

        /// <summary>
        /// The first unit of that name among the quantity types of this library and those registered.
        /// </summary>
        public IQuantity GetUnit(string name)
        {
            lock (units)
            {
                foreach (var type in typeof(IQuantity).Assembly.GetTypes().Where(t => t.IsValueType && typeof(IQuantity).IsAssignableFrom(t)))
                {
                    Units(type);
                }

                return units.Values.Where(u => u.ContainsKey(name)).Select(u => u[name]).FirstOrDefault();
            }
        }

        public string GetDisplayUnit(Type type)
        {
            IQuantity unit;
            string name;
            return TryGetDisplayUnit(type, out unit, out name) ? name : null;
        }

        public bool TryGetDisplayUnit(Type type, out IQuantity unit, out string name)
        {
            lock (units)
            {
                unit = null;
                var typeUnits = Units(type);
                return displayUnits.TryGetValue(type, out name) && typeUnits.TryGetValue(name, out unit);
            }
        }

        public bool TrySetDisplayUnit<T>(string name) where T : IQuantity
        {
            return TrySetDisplayUnit(typeof(T), name);
        }

        public bool TrySetDisplayUnit(Type type, string name)
        {
            lock (units)
            {
                if (name == null || !Units(type).ContainsKey(name))
                {
                    return false;
                }

                displayUnits[type] = name;
                return true;
            }
        }

        // A type with no unit registered yet gets those of its [Unit] properties.
        private Dictionary<string, IQuantity> Units(Type type)
        {
            Dictionary<string, IQuantity> typeUnits;
            if (!units.TryGetValue(type, out typeUnits))
            {
                RegisterUnits(type);
                if (!units.TryGetValue(type, out typeUnits))
                {
                    typeUnits = new Dictionary<string, IQuantity>();
                }
            }

            return typeUnits;
        }
    }
}
