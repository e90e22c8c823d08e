using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Quantities
{
    using Point3D = OBBEBEX.One.Geometry.Point3D;

    /// <summary>
    ///     A 3D position.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof (Position3DConverter))]
    public struct Position3D : IFormattable
    {
        /// <summary>
        ///     The undefined position.
        /// </summary>
        private static readonly Position3D UndefinedPosition = new Position3D(new Length(double.NaN),
            new Length(double.NaN), new Length(double.NaN));

        /// <summary>
        ///     Constructor.
        /// </summary>
        public Position3D(Length x, Length y, Length z) : this()
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="lengthUnit"></param>
        public Position3D(Point3D point, Length lengthUnit) : this()
        {
            // Point coordinates are read as counts of lengthUnit, e.g. point (1, 2, 3) with a unit
            // of 1 mm gives 1 mm, 2 mm, 3 mm.
            X = point.X*lengthUnit;
            Y = point.Y*lengthUnit;
            Z = point.Z*lengthUnit;
        }

        /// <summary>
        ///     A position of the numbers in the given unit.
        /// </summary>
        public Position3D(double x, double y, double z, Length unit) : this(x * unit, y * unit, z * unit)
        {
        }

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        public Position3D(double x, double y, double z) : this()
        {
            // Each double goes through Length's own constructor, not through a unit the caller
            // chooses.
            X = new Length(x);
            Y = new Length(y);
            Z = new Length(z);
        }

        /// <summary>
        ///     Get the undefined position.
        /// </summary>
        public static Position3D Undefined
        {
            // All three components are NaN. Parsing empty text gives this value, and formatting it
            // gives null.
            get { return UndefinedPosition; }
        }

        /// <summary>
        ///     X component
        /// </summary>
        [XmlIgnore]
        public Length X { get; private set; }

        /// <summary>
        ///     Y component
        /// </summary>
        [XmlIgnore]
        public Length Y { get; private set; }

        /// <summary>
        ///     Z component
        /// </summary>
        [XmlIgnore]
        public Length Z { get; private set; }

        /// <summary>
        ///     XML serialization value.
        /// </summary>
        [XmlText]
        public string XmlValue
        {
            // Round-trip format with invariant culture, matching the setter. Undefined gives null,
            // which reads back as Undefined.
            get { return ToString("R", CultureInfo.InvariantCulture); }
            set
            {
                // Must use the same culture as the getter, or the separator rule may choose a
                // different delimiter.
                var position = Parse(value, CultureInfo.InvariantCulture);
                X = position.X;
                Y = position.Y;
                Z = position.Z;
            }
        }

        /// <summary>
        ///     Check whether a position is undefined.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public static bool IsUndefined(Position3D point)
        {
            // Only a position with all three components NaN counts as undefined. A partly NaN
            // position still formats.
            return double.IsNaN(point.X.Value) && double.IsNaN(point.Y.Value)
                   && double.IsNaN(point.Z.Value);
        }

        /// <summary>
        ///     The difference of two positions.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static Direction3D operator -(Position3D a, Position3D b)
        {
            // Componentwise difference, e.g. (3, 4, 5) m minus (1, 1, 1) m gives (2, 3, 4) m.
            // Subtracting from Undefined gives all NaN, which is again undefined.
            return new Direction3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        /// <summary>
        ///     Parse.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="provider"></param>
        /// <returns></returns>
        /// <exception cref="System.FormatException"></exception>
        public static Position3D Parse(string source, IFormatProvider provider)
        {
            // Empty or whitespace text gives Undefined instead of an error.
            if (String.IsNullOrWhiteSpace(source))
            {
                return Undefined;
            }
            // Shares the separator rule with Direction3D, so both types read and write the same
            // text layout.
            var components = source.Split(Direction3D.GetNumericListSeparator(provider));
            if (components.Length < 2)
            {
                // The whitespace fallback works only when each component is a single token, as in
                // "1 2 3".
                components = Regex.Split(source.Trim(), @"\s+");
            }
            if (components.Length < 2)
            {
                throw new FormatException("Invalid Position3D format");
            }
            // Any component after the third is ignored.
            var x = Length.Parse(components[0], provider);
            var y = Length.Parse(components[1], provider);
            // Z defaults to zero when only two components are given.
            Length z = 0.0*Length.Metre;
            if (components.Length > 2)
            {
                z = Length.Parse(components[2], provider);
            }
            return new Position3D(x, y, z);
        }

        /// <summary>
        ///     Convert to a point.
        /// </summary>
        /// <returns></returns>
        public Point3D ToPoint3D(Length unit)
        {
            // Each component is expressed as a count of the given unit, e.g. 2 m with a unit of 1
            // mm gives 2000.
            return new Point3D(X.ConvertTo(unit), Y.ConvertTo(unit), Z.ConvertTo(unit));
        }

        /// <summary>
        ///     Convert to a point.
        /// </summary>
        /// <returns></returns>
        public Point3D ToPoint3D()
        {
            // Raw component values, with no conversion to a chosen unit.
            return new Point3D(X.Value, Y.Value, Z.Value);
        }

        /// <summary>
        ///     Format as a string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A null provider means the current culture supplies both the separator and the number
            // format.
            return ConvertToString(null, null);
        }

        /// <summary>
        ///     Format as a string.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="provider"></param>
        /// <returns></returns>
        public string ToString(string format, IFormatProvider provider)
        {
            return ConvertToString(format, provider);
        }

        /// <summary>
        ///     Internal format method.
        /// </summary>
        /// <param name="format"></param>
        /// <param name="provider"></param>
        /// <returns></returns>
        internal string ConvertToString(string format, IFormatProvider provider)
        {
            // Undefined formats as null, not as an empty string.
            if (IsUndefined(this))
            {
                return null;
            }
            var listSeparator = Direction3D.GetNumericListSeparator(provider);
            // Every component gets the same format, and the separator plus a space comes between
            // components.
            var formatString = "{1:" + format + "}{0} {2:" + format + "}{0} {3:" + format + "}";
            return string.Format(provider, formatString, listSeparator, X, Y, Z);
        }
    }

    /// <summary>
    ///     TypeConverter for converting from strings to positions.
    /// </summary>
    public sealed class Position3DConverter : TypeConverter
    {
        /// <summary>
        ///     Check converting from.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="sourceType"></param>
        /// <returns></returns>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return (sourceType == typeof (string)) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        ///     Check converting to.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return (destinationType == typeof (string)) || base.CanConvertTo(context, destinationType);
        }

        /// <summary>
        ///     Convert from.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value == null)
            {
                // Null is rejected; only an empty or whitespace string maps to Undefined.
                throw GetConvertFromException(value);
            }
            string stringValue = value as string;
            if (stringValue != null)
            {
                return Position3D.Parse(stringValue, culture);
            }
            return base.ConvertFrom(context, culture, value);
        }

        /// <summary>
        ///     Convert to.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destinationType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
            Type destinationType)
        {
            if (value is Position3D)
            {
                var position = (Position3D) value;
                if (destinationType == typeof (string))
                {
                    // Uses a null format, so an Undefined position converts to a null string.
                    return position.ConvertToString(null, culture);
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    ///     Extensions methods for converting points to positions.
    /// </summary>
    public static class Position3DExtensions
    {
        /// <summary>
        ///     Convert a position to a point.
        /// </summary>
        /// <param name="position"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static Point3D ToPoint3D(this Position3D position, Length unit)
        {
            // The instance method ToPoint3D(Length) has the same signature and wins in
            // instance-call syntax, so this is reached only as a static call.
            return new Point3D(position.X.ConvertTo(unit), position.Y.ConvertTo(unit), position.Z.ConvertTo(unit));
        }

        /// <summary>
        ///     Convert a point to a position.
        /// </summary>
        /// <param name="point"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static Position3D ToPosition3D(this Point3D point, Length unit)
        {
            // Inverse of ToPoint3D(unit).
            return new Position3D(point.X*unit, point.Y*unit, point.Z*unit);
        }
    }
}
