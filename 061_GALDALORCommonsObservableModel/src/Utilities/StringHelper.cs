using System;
using System.Globalization;
using System.Text;

namespace GALDALOR.Commons.ObservableModel.Utilities
{
    /// <summary>
    /// Contains helper functions for strings.
    /// </summary>
    public static class StringHelper
    {
        /// <summary>
        /// A formatting function that uses the invariant culture format.
        /// </summary>
        /// <param name="format">The format to use.</param>
        /// <param name="args">The arguments to the format</param>
        /// <returns>The formatted string.</returns>
        public static string Format(string format, params object[] args)
        {
            // The invariant culture keeps output independent of the thread's culture, so 1.5
            // formats as "1.5" and never as "1,5".
            return string.Format(CultureInfo.InvariantCulture, format, args);
        }

        /// <summary>
        /// Indicates whether the given string contains reserved characters.A non-literal '\' is allowed in the string.
        /// </summary>
        /// <param name="value">The string to test.</param>
        /// <returns>A value indicating whether the string contains reserved characters.</returns>
        public static bool ContainsReservedCharExceptBackslash(this string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                // Null, empty and whitespace-only input return false, so a string made only of
                // tabs or newlines is reported as having no reserved characters.
                return false;
            }

            for (int i = 0; i < value.Length; i++)
            {
                char ch = value[i];
                switch (ch)
                {
                    case '\"':
                    case '\b':
                    case '\f':
                    case '\n':
                    case '\r':
                    case '\t':
                    case '>':
                        return true;
                }
                // Catches the remaining control characters below space, such as U+0001; every
                // listed case except quote and '>' is also below space.
                if ((ch < ' '))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Escapes a string that's in literal format.
        /// </summary>
        /// <param name="value">The string to escape.</param>
        /// <returns>The escaped string.</returns>
        public static string Escape(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                // Null comes back as an empty string, never as null.
                return string.Empty;
            }

            StringBuilder builder = new StringBuilder(value.Length + 4);
            for (int i = 0; i < value.Length; i++)
            {
                char ch = value[i];
                switch (ch)
                {
                    case '\"':
                    case '\b':
                    case '\f':
                    case '\n':
                    case '\r':
                    case '\t':
                    case '>':
                    case '\\':
                        builder.Append('\\');
                        // The five control characters become their letter, as in C#, so a tab is
                        // written as backslash t; quote, '>' and backslash are written unchanged
                        // after a backslash.
                        builder.Append(ch == '\b' ? 'b' : ch == '\f' ? 'f' : ch == '\n' ? 'n' : ch == '\r' ? 'r' : ch == '\t' ? 't' : ch);
                        continue;
                }
                if ((ch < ' '))
                {
                    // The hex is padded to four digits: char 0x1B gives "1B", "0001B" keeps its
                    // last four as "001B", and the output is backslash u001B.
                    string str2 = "000" + ((int)ch).ToString("X", CultureInfo.InvariantCulture);
                    builder.Append(@"\u" + str2.Substring(str2.Length - 4));
                }
                else
                {
                    builder.Append(ch);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Unescapes a string that's in literal format to normal.
        /// </summary>
        /// <param name="value">The string to unescape.</param>
        /// <returns>The string in its final format.</returns>
        public static string Unescape(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            StringBuilder builder = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                var ch = value[i];
                if (ch == '\\')
                {
                    // A backslash as the last character has nothing to escape and throws.
                    if (i + 1 == value.Length)
                    {
                        throw new InvalidOperationException("Invalid escape character");
                    }

                    char nextChar = value[i + 1];

                    switch (nextChar)
                    {
                        // An escaped single quote is accepted too, although Escape never writes
                        // one.
                        case '\'':
                        case '"':
                        case '\\':
                        case '>':
                            builder.Append(nextChar);
                            i++;
                            continue;
                        case 'b':
                            builder.Append('\b');
                            i++;
                            continue;
                        case 't':
                            builder.Append('\t');
                            i++;
                            continue;
                        case 'n':
                            builder.Append('\n');
                            i++;
                            continue;
                        case 'f':
                            builder.Append('\f');
                            i++;
                            continue;
                        case 'r':
                            builder.Append('\r');
                            i++;
                            continue;
                        case 'x':
                            // Reads exactly two hex digits after x; i += 3 plus the loop's
                            // increment skips all four characters. Fewer than two remaining
                            // characters make Substring throw, and non-hex digits make Parse throw
                            // FormatException.
                            string hex = value.Substring(i + 2, 2);
                            var anotherBy = byte.Parse(hex, NumberStyles.HexNumber);
                            builder.Append((char)anotherBy);
                            i += 3;
                            continue;
                        case 'u':
                            // Reads four hex digits, the form Escape writes, and skips six
                            // characters in total, so backslash u001B turns back into char 0x1B.
                            string hex4 = value.Substring(i + 2, 4);
                            uint codepoint = uint.Parse(hex4, NumberStyles.HexNumber);
                            builder.Append((char)codepoint);
                            i += 5;
                            continue;
                    }
                }
                // Reached for plain characters and for a backslash before any other character.
                // That backslash is kept and the next character is handled on the next pass, so
                // backslash q stays backslash q.
                builder.Append(ch);
            }
            return builder.ToString();
        }
    }
}
