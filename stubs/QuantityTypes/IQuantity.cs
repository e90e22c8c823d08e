// Stand-in for the QuantityTypes library (namespace QuantityTypes, not served by NuGet): the contracts
// a quantity type implements and the attribute that names its units.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace QuantityTypes
{
    /// <summary>
    /// A physical quantity held as a double in the base unit of its type.
    /// </summary>
    public interface IQuantity : IFormattable
    {
        double Value { get; }

        double ConvertTo(IQuantity unit);

        IQuantity MultiplyBy(double x);

        IQuantity Add(IQuantity x);

        void SetFromString(string s, IUnitProvider provider);
    }

    public interface IQuantity<T> : IQuantity
    {
        double ConvertTo(T unit);
    }

    /// <summary>
    /// Parses and formats quantities as "number unit"; it is also the format provider of its culture.
    /// </summary>
    public interface IUnitProvider : IFormatProvider
    {
        CultureInfo Culture { get; }

        bool TryParse<T>(string input, IFormatProvider provider, out T quantity) where T : IQuantity;

        string Format<T>(string format, IFormatProvider provider, T quantity) where T : IQuantity<T>;

        bool TryParse(Type type, string input, IFormatProvider provider, out IQuantity quantity);

        IDictionary<string, IQuantity> GetUnits(Type type);

        IDictionary<string, IQuantity> GetUnits<T>() where T : IQuantity;

        bool TryGetUnit(Type type, string name, out IQuantity unit);

        IQuantity GetUnit(string name);

        string GetDisplayUnit(Type type);

        bool TryGetDisplayUnit(Type type, out IQuantity unit, out string name);

        bool TrySetDisplayUnit<T>(string name) where T : IQuantity;
    }

    public static class QuantityExtensions
    {
        /// <summary>
        /// The quantity in the given unit, or the default value when there is no quantity.
        /// </summary>
        public static double ConvertOrDefault<T>(this T? quantity, T unit, double defaultValue) where T : struct, IQuantity<T>
        {
            return quantity.HasValue ? quantity.Value.ConvertTo(unit) : defaultValue;
        }

        /// <summary>
        /// The quantity in the given unit; there must be a quantity.
        /// </summary>
        public static double ConvertTo<T>(this T? quantity, T unit) where T : struct, IQuantity<T>
        {
            return quantity.Value.ConvertTo(unit);
        }
    }

    /// <summary>
    /// Names a unit on a static property of a quantity type that returns one of that unit; the default
    /// unit is the one quantities are shown in.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class UnitAttribute : Attribute
    {
        public UnitAttribute(string name, bool isDefault = false)
        {
            Name = name;
            IsDefault = isDefault;
        }

        public string Name { get; private set; }

        public bool IsDefault { get; private set; }

        /// <summary>The unit's symbol, as given.</summary>
        public string Symbol => Name;

        /// <summary>Whether the unit is its quantity's default display unit.</summary>
        public bool IsDefaultDisplayUnit => IsDefault;
    }
}
