using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Quantities
{
    /// <summary>
    ///     A 3D direction.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof (Direction3DConverter))]
    public struct Direction3D : IFormattable
    {
        /// <summary>
        ///     The undefined direction.
        /// </summary>
        private static readonly Direction3D UndefinedDirection = new Direction3D(new Length(double.NaN),
            new Length(double.NaN), new Length(double.NaN));

        /// <summary>
        ///     Constructor.
        /// </summary>
        public Direction3D(Length x, Length y, Length z) : this()
        {
            // Components are kept exactly as given. Nothing normalises them to unit length, so any
            // magnitude is accepted, including zero or NaN.
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        ///     A direction of the numbers in the given unit.
        /// </summary>
        public Direction3D(double x, double y, double z, Length unit) : this(x * unit, y * unit, z * unit)
        {
        }

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="z"></param>
        public Direction3D(double x, double y, double z) : this()
        {
            // Each double goes through Length's own constructor, so it is read in whatever unit
            // that constructor uses, not in a unit the caller chooses.
            X = new Length(x);
            Y = new Length(y);
            Z = new Length(z);
        }

        /// <summary>
        ///     Get the undefined direction 
        /// </summary>
        public static Direction3D Undefined
        {
            // All three components are NaN. Parsing empty text gives this value, and formatting it
            // gives null.
            get { return UndefinedDirection; }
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
            // Round-trip format with invariant culture fixes the separator at ',' whatever the
            // machine culture. For Undefined this returns null, and the setter reads that back as
            // Undefined.
            get { return ToString("R", CultureInfo.InvariantCulture); }
            set
            {
                // Must use the same culture as the getter. Otherwise the separator rule could pick
                // a different delimiter and the text would not read back.
                var direction = Parse(value, CultureInfo.InvariantCulture);
                X = direction.X;
                Y = direction.Y;
                Z = direction.Z;
            }
        }

        /// <summary>
        ///     Check whether a direction is undefined.
        /// </summary>
        /// <param name="direction"></param>
        /// <returns></returns>
        public static bool IsUndefined(Direction3D direction)
        {
            // Only a direction with all three components NaN counts as undefined. One or two NaN
            // components still count as defined and format normally.
            return double.IsNaN(direction.X.Value) && double.IsNaN(direction.Y.Value) && double.IsNaN(direction.Z.Value);
        }

        /// <summary>
        ///     Parse.
        /// </summary>
        /// <param name="source"></param>
        /// <param name="provider"></param>
        /// <returns></returns>
        /// <exception cref="FormatException"></exception>
        public static Direction3D Parse(string source, IFormatProvider provider)
        {
            // Empty or whitespace text gives Undefined instead of an error. This mirrors
            // ConvertToString, which writes Undefined as null.
            if (string.IsNullOrWhiteSpace(source))
            {
                return Undefined;
            }
            // Splits on the culture's list separator, e.g. "1.5, 2, 3" in invariant culture, or
            // "1,5; 2; 3" where the decimal separator is a comma.
            var components = source.Split(GetNumericListSeparator(provider));
            if (components.Length < 2)
            {
                // Fallback when the separator is absent: split on runs of whitespace. "1 2 3"
                // works, but a component that contains a space becomes two pieces.
                components = Regex.Split(source.Trim(), @"\s+");
            }
            if (components.Length < 2)
            {
                throw new FormatException("Invalid Direction3D format");
            }
            // Any component after the third is ignored.
            var x = Length.Parse(components[0], provider);
            var y = Length.Parse(components[1], provider);
            // Z is optional, so "1, 2" gives a direction in the XY plane with Z zero.
            Length z = 0.0*Length.Metre;
            if (components.Length > 2)
            {
                z = Length.Parse(components[2], provider);
            }
            return new Direction3D(x, y, z);
        }

        /// <summary>
        ///     Format as a string.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A null provider makes both the separator lookup and string.Format use the current
            // culture, so this text differs between machines.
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
        ///     Convert to a vector.
        /// </summary>
        /// <returns></returns>
        public Vector3D ToVector3D()
        {
            // Raw Value of each component, with no conversion to a chosen unit.
            return new Vector3D(X.Value, Y.Value, Z.Value);
        }

        /// <summary>
        ///     Convert to a vector.
        /// </summary>
        /// <param name="unit"></param>
        /// <returns></returns>
        public Vector3D ToVector3D(Length unit)
        {
            // Each component is expressed as a count of the given unit, e.g. 2 m with a unit of 1
            // mm gives 2000.
            return new Vector3D(X.ConvertTo(unit), Y.ConvertTo(unit), Z.ConvertTo(unit));
        }

        /// <summary>
        ///     Get the numeric separator.
        /// </summary>
        /// <param name="provider"></param>
        /// <returns></returns>
        internal static char GetNumericListSeparator(IFormatProvider provider)
        {
            var listSeparator = ',';
            var instance = NumberFormatInfo.GetInstance(provider);
            // The list separator is a comma unless the culture's decimal separator starts with
            // one, in which case it is a semicolon. This keeps the list split from cutting
            // decimals apart.
            if ((instance.NumberDecimalSeparator.Length > 0) && (listSeparator == instance.NumberDecimalSeparator[0]))
            {
                listSeparator = ';';
            }
            return listSeparator;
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
            var listSeparator = GetNumericListSeparator(provider);
            // With format "R" this builds "{1:R}{0} {2:R}{0} {3:R}". Every component gets the same
            // format, and the separator plus a space comes between components.
            var formatString = "{1:" + format + "}{0} {2:" + format + "}{0} {3:" + format + "}";
            return string.Format(provider, formatString, listSeparator, X, Y, Z);
        }
    }

    /// <summary>
    ///     TypeConverter for converting from strings to directions.
    /// </summary>
    public sealed class Direction3DConverter : TypeConverter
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
                // Null is rejected with the base converter's exception, while an empty string maps
                // to Undefined.
                throw GetConvertFromException(value);
            }
            string stringValue = value as string;
            if (stringValue != null)
            {
                // A null culture makes the separator rule fall back to the current culture.
                return Direction3D.Parse(stringValue, culture);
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
            if (value is Direction3D)
            {
                var direction = (Direction3D) value;
                if (destinationType == typeof (string))
                {
                    // Uses a null format, so an Undefined direction converts to a null string.
                    return direction.ConvertToString(null, culture);
                }
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    ///     Extensions methods for converting vectors to directions.
    /// </summary>
    public static class Direction3DExtensions
    {
        /// <summary>
        ///     Convert a vector to a direction.
        /// </summary>
        /// <param name="vector"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static Direction3D ToDirection3D(this Vector3D vector, Length unit)
        {
            // Inverse of ToVector3D(unit): vector (1, 2, 3) with a unit of 1 mm gives 1 mm, 2 mm,
            // 3 mm.
            return new Direction3D(vector.X*unit, vector.Y*unit, vector.Z*unit);
        }

        /// <summary>
        ///     Convert a direction to a vector.
        /// </summary>
        /// <param name="direction"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static Vector3D ToVector3D(this Direction3D direction, Length unit)
        {
            // The instance method ToVector3D(Length) has the same signature and wins in
            // instance-call syntax. This extension is reached only by calling it as a static
            // method.
            return new Vector3D(direction.X.ConvertTo(unit), direction.Y.ConvertTo(unit), direction.Z.ConvertTo(unit));
        }

        /// <summary>
        ///     Convert a direction to a translation matrix.
        /// </summary>
        /// <param name="translation"></param>
        /// <param name="unit"></param>
        /// <returns></returns>
        public static Matrix3D ToTranslationMatrix3D(this Direction3D? translation)
        {
            return ToTranslationMatrix3D(translation, Length.Metre);
        }

        public static Matrix3D ToTranslationMatrix3D(this Direction3D? translation, Length unit)
        {
            // A missing translation means no offset, so the identity matrix is returned.
            if (!translation.HasValue)
            {
                return Matrix3D.Identity;
            }
            // Matrix entries are counts of the given unit, which must match the unit of the
            // geometry being transformed.
            var matrix = Matrix3D.Translation(translation.Value.ToVector3D(unit));
            return matrix;
        }
    }
}
