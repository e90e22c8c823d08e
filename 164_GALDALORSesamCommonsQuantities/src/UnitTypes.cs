/*
 * Two value types, LengthAngle and TorqueAngle, each wrap a single double held in the base unit
 * (metre-radian or newton-metre-radian) and hand all parsing and formatting to an IUnitProvider.
 * Units are static instances whose stored value is the factor to the base unit, so multiplying a
 * number by a unit builds a quantity and dividing by a unit's value converts back. Arithmetic,
 * equality and ordering work straight on the stored double with no unit checks. XmlValue
 * round-trips through invariant-culture text. Both structs have the same layout and members, so a
 * change made to one usually has to be made to the other.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Quantities
{
    // Length*Angle
    [DataContract]
    public struct LengthAngle
        : IQuantity<LengthAngle>, IComparable, IFormattable, IEquatable<LengthAngle>, IComparable<LengthAngle>
    {
        // The field used for the value of an instance of this type.
        private double value;

        // The modifiers for each unit.
        private static readonly LengthAngle MetreRadianField = new LengthAngle(1);

        /// <summary>
        /// One foot-radian is 0.3048 metre-radian, so this factor turns foot-radians into the
        /// stored base value.
        /// </summary>
        private static readonly LengthAngle FootRadianField = new LengthAngle(0.3048);

        // The name of each unit, together with its modifier, together with if it should be normalized to this
        // unit when parsed from a string.
        [Unit("m*rad", true)]
        public static LengthAngle MetreRadian { get { return MetreRadianField; } }

        /// <summary>
        /// Multiplying a number by this unit yields a base value: 2*FootRadian stores 0.6096, and
        /// ConvertTo(FootRadian) gives 2 back.
        /// </summary>
        [Unit("ft*rad")]
        public static LengthAngle FootRadian { get { return FootRadianField; } }

        // The constructor used internally for setting the value of a new instance.
        public LengthAngle(double value) : this()
        {
            // The value is taken as already being in metre-radians; no conversion happens, so new
            // LengthAngle(1) equals MetreRadian.
            this.value = value;
        }

        public LengthAngle(string value, IUnitProvider unitProvider = null) : this()
        {
            // Because the argument is typed IUnitProvider, this calls the Parse overload that uses
            // the provider's own Culture; text that fails to parse throws FormatException.
            this.value = Parse(value, unitProvider ?? UnitProvider.Default).value;
        }

        /// <summary>
        ///     XML serialization value.
        /// </summary>
        [System.Xml.Serialization.XmlText]
        [DataMember]
        public string XmlValue
        {
            // "R" with the invariant culture gives text that reads back to the same double on any
            // machine; CultureInfo is not an IUnitProvider, so the default unit provider does the
            // formatting.
            get { return ToString("R", CultureInfo.InvariantCulture); }
            // Resolves to the IFormatProvider overload with the default unit provider and
            // overwrites the stored value in place; bad text throws FormatException and leaves the
            // value unchanged.
            set { this.value = Parse(value, CultureInfo.InvariantCulture).value; }
        }

        // Property to get the value of an instance of this type.
        public double Value
        {
            // Always in the base unit; use ConvertTo to read it in another unit.
            get { return value; }
        }

        public static LengthAngle Parse(string input, IFormatProvider provider = null,
            IUnitProvider unitProvider = null)
        {
            if (unitProvider == null)
            {
                // A format provider that is also an IUnitProvider serves as both, otherwise the
                // default unit provider is used.
                unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            }
            LengthAngle result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                // The unit provider reports failure only through its return value, so this turns
                // it into an exception.
                throw new FormatException("Invalid format.");
            }
            return result;
        }

        public static LengthAngle Parse(string input, IUnitProvider unitProvider)
        {
            if (unitProvider == null)
            {
                unitProvider = UnitProvider.Default;
            }
            LengthAngle result;
            // Here the unit provider also decides the number culture, unlike the other overload
            // where the caller's format provider is passed on, possibly as null.
            if (!unitProvider.TryParse(input, unitProvider.Culture, out result))
            {
                throw new FormatException("Invalid format.");
            }
            return result;
        }

        public static bool TryParse(string input, IFormatProvider provider,
            IUnitProvider unitProvider, out LengthAngle result)
        {
            if (unitProvider == null)
            {
                unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            }
            // Same provider selection as Parse, but failure is returned as false instead of
            // thrown.
            return unitProvider.TryParse(input, provider, out result);
        }

        /// <summary>
        ///     Parse a string in the format that is saved to JSON.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static LengthAngle ParseJson(string input)
        {
            // The explicit null forces the three-argument overload: invariant culture with the
            // default unit provider.
            return Parse(input, CultureInfo.InvariantCulture, null);
        }

        // Math defined locally for this type.
        public static LengthAngle operator +(LengthAngle x, LengthAngle y)
        {
            // Adding raw values is valid because every instance is stored in the same base unit,
            // whatever unit built it.
            return new LengthAngle(x.value + y.value);
        }

        public static LengthAngle Multiply(Length x, Angle y)
        {
            // Multiplies the raw stored values of the two factors; no unit conversion is done
            // here.
            return new LengthAngle(x.Value*y.Value);
        }

        public static LengthAngle operator /(LengthAngle x, double y)
        {
            // Division by zero follows double rules and gives infinity or NaN rather than
            // throwing.
            return new LengthAngle(x.value/y);
        }

        public static double operator /(LengthAngle x, LengthAngle y)
        {
            // The ratio of two quantities is a plain number: 3.048 m*rad divided by FootRadian
            // (0.3048) gives 10, the same as ConvertTo.
            return x.value/y.value;
        }

        public static bool operator ==(LengthAngle x, LengthAngle y)
        {
            // double.Equals treats NaN as equal to NaN, so == and != hold for NaN while <, >, <=
            // and >= are all false for it.
            return x.value.Equals(y.value);
        }

        public static bool operator >(LengthAngle x, LengthAngle y)
        {
            return x.value > y.value;
        }

        public static bool operator >=(LengthAngle x, LengthAngle y)
        {
            return x.value >= y.value;
        }

        public static bool operator !=(LengthAngle x, LengthAngle y)
        {
            return !x.value.Equals(y.value);
        }

        public static bool operator <(LengthAngle x, LengthAngle y)
        {
            return x.value < y.value;
        }

        public static bool operator <=(LengthAngle x, LengthAngle y)
        {
            return x.value <= y.value;
        }

        public static LengthAngle operator *(double x, LengthAngle y)
        {
            return new LengthAngle(x*y.value);
        }

        public static LengthAngle operator *(LengthAngle x, double y)
        {
            return new LengthAngle(x.value*y);
        }

        public static LengthAngle operator -(LengthAngle x, LengthAngle y)
        {
            return new LengthAngle(x.value - y.value);
        }

        public static LengthAngle operator +(LengthAngle x)
        {
            return new LengthAngle(x.value);
        }

        public static LengthAngle operator -(LengthAngle x)
        {
            return new LengthAngle(-x.value);
        }

        public int CompareTo(LengthAngle other)
        {
            // double.CompareTo ranks NaN below every other value, which matches Equals but not the
            // relational operators.
            return value.CompareTo(other.value);
        }

        public int CompareTo(object obj)
        {
            // An object of another type throws InvalidCastException, and null throws
            // NullReferenceException when unboxed.
            return CompareTo((LengthAngle) obj);
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            // The same cast rule as CompareTo(object) applies when the unit is not a LengthAngle.
            return ConvertTo((LengthAngle) unit);
        }

        public double ConvertTo(LengthAngle unit)
        {
            // Divides by the unit's factor: a stored 3.048 converted to FootRadian gives 3.048 /
            // 0.3048 = 10.
            return value/unit.Value;
        }

        public override bool Equals(object obj)
        {
            return (obj is LengthAngle) && Equals((LengthAngle) obj);
        }

        public bool Equals(LengthAngle other)
        {
            return value.Equals(other.value);
        }

        public override int GetHashCode()
        {
            // Hashing the same double that Equals compares keeps equal instances on equal hash
            // codes.
            return Value.GetHashCode();
        }

        public IQuantity MultiplyBy(double x)
        {
            // Uses the scalar * operator and returns the result boxed as IQuantity.
            return this*x;
        }

        public IQuantity Add(IQuantity x)
        {
            if (!(x is LengthAngle))
            {
                // The check is on the exact runtime type, so another quantity type is rejected
                // even if its units would match.
                throw new InvalidOperationException("Can only add quantities of the same types.");
            }
            return new LengthAngle(value + ((LengthAngle) x).Value);
        }

        public void SetFromString(string s, IUnitProvider provider)
        {
            // Mutates this instance; when called through an interface on a boxed copy, only the
            // box changes.
            this.value = Parse(s, provider).value;
        }

        public override string ToString()
        {
            // The default unit provider is passed as the format provider, so the next overload
            // also finds it as the unit provider.
            return ToString(null, UnitProvider.Default);
        }

        public string ToString(String format, IFormatProvider formatProvider = null)
        {
            var unitProvider = (formatProvider as IUnitProvider) ?? UnitProvider.Default;
            // Works out the unit provider once here so the three-argument overload gets it
            // non-null.
            return ToString(format, formatProvider, unitProvider);
        }

        public String ToString(String format, IFormatProvider formatProvider, IUnitProvider unitProvider)
        {
            if (unitProvider == null)
            {
                unitProvider = (formatProvider as IUnitProvider) ?? UnitProvider.Default;
            }
            // The unit provider chooses the unit and builds the text; this type only passes itself
            // along.
            return unitProvider.Format<LengthAngle>(format, formatProvider, this);
        }
    }

    // Torque*Angle
    [DataContract]
    public struct TorqueAngle
        : IQuantity<TorqueAngle>, IComparable, IFormattable, IEquatable<TorqueAngle>, IComparable<TorqueAngle>
    {
        // The field used for the value of an instance of this type.
        private double value;

        // The modifiers for each unit.
        private static readonly TorqueAngle NewtonMetreRadianField = new TorqueAngle(1);

        // The name of each unit, together with its modifier, together with if it should be normalized to this
        // unit when parsed from a string.
        [Unit("N*m*rad", true)]
        public static TorqueAngle NewtonMetreRadian { get { return NewtonMetreRadianField; } }

        // The constructor used internally for setting the value of a new instance.
        public TorqueAngle(double value) : this()
        {
            // The value is taken as newton-metre-radians, the only unit defined, whose factor is
            // 1.
            this.value = value;
        }

        public TorqueAngle(string value, IUnitProvider unitProvider = null) : this()
        {
            // Parses with the unit provider's culture; failure throws FormatException.
            this.value = Parse(value, unitProvider ?? UnitProvider.Default).value;
        }

        /// <summary>
        ///     XML serialization value.
        /// </summary>
        [System.Xml.Serialization.XmlText]
        [DataMember]
        public string XmlValue
        {
            // Written with "R" and the invariant culture so the XmlValue setter can read it back
            // unchanged.
            get { return ToString("R", CultureInfo.InvariantCulture); }
            set { this.value = Parse(value, CultureInfo.InvariantCulture).value; }
        }

        // Property to get the value of an instance of this type.
        public double Value
        {
            get { return value; }
        }

        public static TorqueAngle Parse(string input, IFormatProvider provider = null,
            IUnitProvider unitProvider = null)
        {
            if (unitProvider == null)
            {
                // Falls back to the format provider when it also implements IUnitProvider, then to
                // the default.
                unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            }
            TorqueAngle result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }
            return result;
        }

        public static TorqueAngle Parse(string input, IUnitProvider unitProvider)
        {
            if (unitProvider == null)
            {
                unitProvider = UnitProvider.Default;
            }
            TorqueAngle result;
            // Uses the unit provider's Culture as the number format, as the LengthAngle overload
            // does.
            if (!unitProvider.TryParse(input, unitProvider.Culture, out result))
            {
                throw new FormatException("Invalid format.");
            }
            return result;
        }

        public static bool TryParse(string input, IFormatProvider provider,
            IUnitProvider unitProvider, out TorqueAngle result)
        {
            if (unitProvider == null)
            {
                unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            }
            // Returns false on failure; result then holds whatever the unit provider set.
            return unitProvider.TryParse(input, provider, out result);
        }

        /// <summary>
        ///     Parse a string in the format that is saved to JSON.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        public static TorqueAngle ParseJson(string input)
        {
            // Invariant culture with the default unit provider, through the three-argument
            // overload.
            return Parse(input, CultureInfo.InvariantCulture, null);
        }

        // Math defined locally for this type.

        public static TorqueAngle operator +(TorqueAngle x, TorqueAngle y)
        {
            return new TorqueAngle(x.value + y.value);
        }

        public static TorqueAngle Multiply(Torque x, Angle y)
        {
            // Multiplies the raw values of the torque and the angle without converting either.
            return new TorqueAngle(x.Value*y.Value);
        }

        public static TorqueAngle operator /(TorqueAngle x, double y)
        {
            return new TorqueAngle(x.value/y);
        }

        public static double operator /(TorqueAngle x, TorqueAngle y)
        {
            // Since the only unit has factor 1, dividing by NewtonMetreRadian returns the stored
            // value unchanged.
            return x.value/y.value;
        }

        public static bool operator ==(TorqueAngle x, TorqueAngle y)
        {
            // NaN equals NaN here because double.Equals is used, unlike the ordering operators.
            return x.value.Equals(y.value);
        }

        public static bool operator >(TorqueAngle x, TorqueAngle y)
        {
            return x.value > y.value;
        }

        public static bool operator >=(TorqueAngle x, TorqueAngle y)
        {
            return x.value >= y.value;
        }

        public static bool operator !=(TorqueAngle x, TorqueAngle y)
        {
            return !x.value.Equals(y.value);
        }

        public static bool operator <(TorqueAngle x, TorqueAngle y)
        {
            return x.value < y.value;
        }

        public static bool operator <=(TorqueAngle x, TorqueAngle y)
        {
            return x.value <= y.value;
        }

        public static TorqueAngle operator *(double x, TorqueAngle y)
        {
            return new TorqueAngle(x*y.value);
        }

        public static TorqueAngle operator *(TorqueAngle x, double y)
        {
            return new TorqueAngle(x.value*y);
        }

        public static TorqueAngle operator -(TorqueAngle x, TorqueAngle y)
        {
            return new TorqueAngle(x.value - y.value);
        }

        public static TorqueAngle operator +(TorqueAngle x)
        {
            return new TorqueAngle(x.value);
        }

        public static TorqueAngle operator -(TorqueAngle x)
        {
            return new TorqueAngle(-x.value);
        }

        public int CompareTo(TorqueAngle other)
        {
            // NaN sorts below all other values under double.CompareTo.
            return value.CompareTo(other.value);
        }

        public int CompareTo(object obj)
        {
            // Null or another boxed type makes the cast throw.
            return CompareTo((TorqueAngle) obj);
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((TorqueAngle) unit);
        }

        public double ConvertTo(TorqueAngle unit)
        {
            // With NewtonMetreRadian as the unit this returns the stored value itself; a unit of
            // zero gives infinity or NaN.
            return value/unit.Value;
        }

        public override bool Equals(object obj)
        {
            return (obj is TorqueAngle) && Equals((TorqueAngle) obj);
        }

        public bool Equals(TorqueAngle other)
        {
            return value.Equals(other.value);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public IQuantity MultiplyBy(double x)
        {
            return this*x;
        }

        public IQuantity Add(IQuantity x)
        {
            if (!(x is TorqueAngle))
            {
                // Only another TorqueAngle can be added; any other IQuantity is refused.
                throw new InvalidOperationException("Can only add quantities of the same types.");
            }
            return new TorqueAngle(value + ((TorqueAngle) x).Value);
        }

        public void SetFromString(string s, IUnitProvider provider)
        {
            // Replaces the stored value in place, using the given provider's culture for the
            // number.
            this.value = Parse(s, provider).value;
        }

        public override string ToString()
        {
            return ToString(null, UnitProvider.Default);
        }

        public string ToString(String format, IFormatProvider formatProvider = null)
        {
            var unitProvider = (formatProvider as IUnitProvider) ?? UnitProvider.Default;
            return ToString(format, formatProvider, unitProvider);
        }

        public String ToString(String format, IFormatProvider formatProvider, IUnitProvider unitProvider)
        {
            if (unitProvider == null)
            {
                unitProvider = (formatProvider as IUnitProvider) ?? UnitProvider.Default;
            }
            // The unit provider picks the unit and formats the text.
            return unitProvider.Format<TorqueAngle>(format, formatProvider, this);
        }
    }
}
