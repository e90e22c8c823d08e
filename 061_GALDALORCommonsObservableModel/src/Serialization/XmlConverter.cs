/*
 * Converts the primitive numeric types, bool, char, string, decimal, DateTime, Guid and any enum
 * to and from the text stored in XML. IsTypeSupported answers from a set built once by the static
 * constructor, plus a separate enum test. ConvertToString picks its branch by the value's runtime
 * type and ConvertFromString by the type the caller passes, so the writer and reader must agree on
 * the type. The numeric and bool branches use XmlConvert, which gives culture-independent text.
 * DateTime is stored as UTC and read back as local time, and any other type throws
 * InvalidOperationException in either direction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace GALDALOR.Commons.ObservableModel.Serialization
{
    /// <summary>
    /// Converts value types from and to xml string
    /// </summary>
    public static class XmlConverter
    {
        /// <summary>
        /// Shared by both conversion methods for types they have no branch for; {0} receives the
        /// type.
        /// </summary>
        private const string UNKNOWN_TYPE = "Unknown property type: {0}";

        /// <summary>
        /// A static constructor runs once, before the first use of any member, so knownTypes is
        /// filled before IsTypeSupported can read it.
        /// </summary>
        static XmlConverter()
        {
            knownTypes = new HashSet<Type>(GetKnownTypes());
        }

        /// <summary>
        /// Holds only the fixed list from GetKnownTypes; enums are matched by IsEnum instead, since
        /// no set could list them all.
        /// </summary>
        private static readonly HashSet<Type> knownTypes;
   

        /// <summary>
        /// Determines if the given type is supported for xml conversion
        /// </summary>
        public static bool IsTypeSupported(Type type)
        {
            // A null type throws NullReferenceException here. Nullable types such as int? are not
            // in the set and are not enums, so they report false.
            return type.IsEnum || knownTypes.Contains(type);
        }

        /// <summary>
        /// Converts an object to a string.  Type of object must be supported type.
        /// </summary>
        public static string ConvertToString(object value)
        {
            // An empty string is allowed and passes through the string branch unchanged; only null
            // is rejected.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // The runtime type of the boxed value decides the branch, so a boxed int? that holds a
            // value arrives here as int.
            Type type = value.GetType();

            // Guid.ToString writes the default hyphenated form, which Guid.Parse in
            // ConvertFromString accepts.
            if (type == typeof(Guid))
            {
                return value.ToString();
            }

            // A char becomes a one-character string, which XmlConvert.ToChar turns back into the
            // char when reading.
            if (type == typeof(string) || type == typeof(char))
            {
                return value.ToString();
            }
            else if (type == typeof(byte))
            {
                // Each XmlConvert overload writes invariant text; for example true becomes "true"
                // and 1.5 becomes "1.5", whatever the current culture.
                return XmlConvert.ToString((byte)value);
            }
            else if (type == typeof(sbyte))
            {
                return XmlConvert.ToString((sbyte)value);
            }
            else if (type == typeof(Int16))
            {
                return XmlConvert.ToString((short)value);
            }
            else if (type == typeof(bool))
            {
                return XmlConvert.ToString((bool)value);
            }
            else if (type == typeof(Int32))
            {
                 return XmlConvert.ToString((int)value);
            }
            else if (type == typeof(Int64))
            {
                 return XmlConvert.ToString((long)value);
            }
            else if (type == typeof(uint))
            {
                return XmlConvert.ToString((uint)value);
            }
            else if (type == typeof(ulong))
            {
                return XmlConvert.ToString((ulong)value);
            }
            else if (type == typeof(decimal))
            {
                return XmlConvert.ToString((decimal)value);
            }
            else if (type == typeof(float))
            {
                return XmlConvert.ToString((float)value);
            }
            else if (type == typeof(double))
            {
                return XmlConvert.ToString((double)value);
            }
            else if (type.IsEnum)
            {
                // Enums are written by name, not by number. A value with no declared name, such as
                // a combination of flags, is written as its combined names or its number.
                return value.ToString();
            }
            else if (type == typeof(DateTime))
            {
                // The value is written in UTC form, and a Local value is converted first.
                // ConvertFromString converts back with ToLocalTime, so a round trip gives a
                // Local-kind value.
                return XmlConvert.ToString((DateTime)value,  XmlDateTimeSerializationMode.Utc);
            }
            else
            {
                // Types with no branch here reach this exception.
                throw new InvalidOperationException(string.Format(UNKNOWN_TYPE, type));
            }
        }

        /// <summary>
        /// Converts a string to an object of the give type
        /// </summary>
        public static object ConvertFromString(string value, Type type)
        {
            // Null text is rejected. An empty string is returned as is for string, but most other
            // branches throw a FormatException on it.
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }
            else if (type == null)
            {
                throw new ArgumentNullException("type");
            }

            // Guid.Parse throws FormatException when the text is not a valid Guid.
            if (type == typeof(Guid))
            {
                return Guid.Parse(value);
            }
            // A string needs no parsing, and the same instance is returned.
            if (type == typeof(string))
            {
                return value;
            }
            else if (type == typeof(char))
            {
                // XmlConvert.ToChar requires exactly one character and throws on longer or empty
                // text.
                return XmlConvert.ToChar(value);
            }
            else if (type == typeof(byte))
            {
                // The XmlConvert parsers throw FormatException on bad text and OverflowException
                // when the value does not fit; for example "256" overflows a byte.
                return XmlConvert.ToByte(value);
            }
            else if (type == typeof(sbyte))
            {
                return XmlConvert.ToSByte(value);
            }
            else if (type == typeof(Int16))
            {
                return XmlConvert.ToInt16(value);
            }
            else if (type == typeof(bool))
            {
                // XmlConvert.ToBoolean accepts "true", "false", "1" and "0", with surrounding
                // whitespace allowed.
                return XmlConvert.ToBoolean(value);
            }
            else if (type == typeof(Int32))
            {
                return XmlConvert.ToInt32(value);
            }
            else if (type == typeof(Int64))
            {
                return XmlConvert.ToInt64(value);
            }
            else if (type == typeof(uint))
            {
                return XmlConvert.ToUInt32(value);
            }
            else if (type == typeof(ulong))
            {
                return XmlConvert.ToUInt64(value);
            }
            else if (type == typeof(decimal))
            {
                return XmlConvert.ToDecimal(value);
            }
            else if (type == typeof(float))
            {
                return XmlConvert.ToSingle(value);
            }
            else if (type == typeof(double))
            {
                return XmlConvert.ToDouble(value);
            }
            else if (type.IsEnum)
            {
                // Enum.Parse is case-sensitive here. It accepts a declared name, comma-separated
                // flag names, or numeric text, so every form ConvertToString produces reads back.
                return Enum.Parse(type, value);
            }
            else if (type == typeof(DateTime))
            {
                // The text is read as UTC and then shifted to the machine's local time.
                return XmlConvert.ToDateTime(value, XmlDateTimeSerializationMode.Utc).ToLocalTime();
            }
            else
            {
                // Types with no branch here end up at this exception.
                throw new InvalidOperationException(string.Format(UNKNOWN_TYPE, type));
            }
        }

        /// <summary>
        /// Returns the list of known BCL types which can be converted to xml
        /// </summary>
        private static IEnumerable<Type> GetKnownTypes()
        {
            // The order does not matter because the sequence only fills a HashSet. Each type
            // listed has a branch in both conversion methods; ushort is absent and is therefore
            // unsupported.
            yield return typeof(bool);
            yield return typeof(char);
            yield return typeof(byte);
            yield return typeof(sbyte);
            yield return typeof(short);
            yield return typeof(int);
            yield return typeof(uint);
            yield return typeof(long);
            yield return typeof(ulong);
            yield return typeof(float);
            yield return typeof(double);
            yield return typeof(decimal);
            yield return typeof(string);
            yield return typeof(DateTime);
            yield return typeof(Guid);
        }
    }
}
