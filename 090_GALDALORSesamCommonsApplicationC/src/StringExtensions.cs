using System;
using System.Collections;
using System.Linq;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    public static class StringExtensions
    {
        /// <summary>
        /// True for null, the empty string and a string of white space only.
        /// </summary>
        public static bool IsNullOrEmptyOrBlank(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }

        /// <summary>
        /// The string repeated the given number of times.
        /// </summary>
        public static string Repeat(this string value, int count)
        {
            return string.Concat(Enumerable.Repeat(value, count));
        }

        /// <summary>
        /// Joins the items with the separator, each formatted with the format (when it is formattable) and the
        /// provider.
        /// </summary>
        public static string ItemsToString(this IEnumerable items, string format, IFormatProvider provider, string separator)
        {
            return string.Join(separator, items.Cast<object>().Select(i => i is IFormattable f ? f.ToString(format, provider) : Convert.ToString(i, provider)));
        }

        /// <summary>
        /// A hash of the text; with <paramref name="deterministic"/> it is the same on every run and machine (64-bit
        /// FNV-1a over the characters), otherwise the runtime's string hash.
        /// </summary>
        public static StringHash GetHashCode(this string value, bool deterministic)
        {
            if (!deterministic)
            {
                return new StringHash(value.GetHashCode());
            }

            unchecked
            {
                var hash = (long)14695981039346656037UL;
                foreach (var c in value)
                {
                    hash = (hash ^ c) * 1099511628211L;
                }

                return new StringHash(hash);
            }
        }
    }

    /// <summary>
    /// A string hash, as 64 and 32 bits.
    /// </summary>
    public struct StringHash
    {
        public StringHash(long value)
        {
            Long = value;
        }

        public long Long { get; }

        public int Int => unchecked((int)(Long ^ (Long >> 32)));
    }
}
