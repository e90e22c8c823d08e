// Stand-in for the QuantityTypes library (namespace QuantityTypes): a length, held in metres.
using System;

namespace QuantityTypes
{
    public struct Length : IQuantity<Length>, IFormattable, IComparable
    {
        private double value;

        public Length(double value)
        {
            this.value = value;
        }

        /// <summary>A length read from its text, e.g. "12mm", with the given or the default unit provider.</summary>
        public Length(string value, IFormatProvider provider)
            : this(Parse(value, provider).value)
        {
        }

        [Unit("m", true)]
        public static Length Metre { get { return new Length(1); } }

        public static Length Zero { get { return new Length(0); } }

        /// <summary>
        /// A length that is not a number (unset).
        /// </summary>
        public static Length NaN { get { return new Length(double.NaN); } }

        public static bool IsNaN(Length length)
        {
            return double.IsNaN(length.value);
        }

        [Unit("cm")]
        public static Length Centimetre { get { return new Length(0.01); } }

        [Unit("mm")]
        public static Length Millimetre { get { return new Length(0.001); } }

        [Unit("ft")]
        public static Length Foot { get { return new Length(0.3048); } }

        [Unit("in")]
        public static Length Inch { get { return new Length(0.0254); } }

        public double Value
        {
            get { return value; }
        }

        public static Length Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            Length result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        /// <summary>Parses with the given unit provider (the format provider's, or the default one, when null).</summary>
        public static bool TryParse(string input, IFormatProvider provider, IUnitProvider unitProvider, out Length result)
        {
            return (unitProvider ?? provider as IUnitProvider ?? UnitProvider.Default).TryParse(input, provider, out result);
        }

        /// <summary>Parses with the default unit provider.</summary>
        public static Length Parse(string input)
        {
            return Parse(input, UnitProvider.Default);
        }

        public static bool operator ==(Length x, Length y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(Length x, Length y)
        {
            return x.value != y.value;
        }

        public override bool Equals(object obj)
        {
            return obj is Length other && other.value == value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }

        public static Length operator *(double x, Length y)
        {
            return new Length(x * y.value);
        }

        public static Length operator *(Length x, double y)
        {
            return new Length(x.value * y);
        }

        public static Length operator /(Length x, double y)
        {
            return new Length(x.value / y);
        }

        public static double operator /(Length x, Length y)
        {
            return x.value / y.value;
        }

        public static Length operator +(Length x, Length y)
        {
            return new Length(x.value + y.value);
        }

        public static bool operator <(Length x, Length y)
        {
            return x.value < y.value;
        }

        public static bool operator >(Length x, Length y)
        {
            return x.value > y.value;
        }

        public static Length operator -(Length x, Length y)
        {
            return new Length(x.value - y.value);
        }

        /// <summary>
        /// The number of dots a resolution gives over this length, e.g. 16 cm at 96 dpi is about 604.7.
        /// </summary>
        public static double operator *(Length x, TypographicResolution y)
        {
            return x.value * y.Value;
        }


        public static bool operator <=(Length x, Length y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(Length x, Length y)
        {
            return x.value >= y.value;
        }

        public static Length operator -(Length x)
        {
            return new Length(-x.value);
        }

        public static Area operator *(Length x, Length y)
        {
            return new Area(x.Value * y.Value);
        }

        public static Volume operator *(Length x, Area y)
        {
            return new Volume(x.Value * y.Value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((Length)obj).value);
        }

        public double ConvertTo(Length unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((Length)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new Length(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new Length(value + ((Length)x).value);
        }

        public void SetFromString(string s, IUnitProvider provider)
        {
            value = Parse(s, provider).value;
        }

        public override string ToString()
        {
            return ToString(null, UnitProvider.Default);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            var unitProvider = formatProvider as IUnitProvider ?? UnitProvider.Default;
            return unitProvider.Format(format, formatProvider, this);
        }
    }
}
