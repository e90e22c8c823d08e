/*
 * Escapes tab, backspace, carriage return, line feed, form feed, backslash, double quote and the
 * null character with backslash sequences taken from a fixed map.
 */
using System.Collections.Generic;
using System.Text;

namespace GALDALOR.Commons.ModelCore
{
	public static class StringExtensions
	{
		private static readonly Dictionary<char, string> CharToStringMap = new Dictionary<char, string>
		{
			{ '\t', "\\t" },
			{ '\b', "\\b" },
			{ '\r', "\\r" },
			{ '\n', "\\n" },
			{ '\\', "\\\\" },
			{ '\f', "\\f" },
			{ '"', "\\\"" },
			{ '\0', "\\x00" },
		};

		/// <summary>
		/// Null and empty input both return an empty string; e.g. a tab followed by a quote becomes
		/// \t\", four characters.
		/// </summary>
		public static string Escape(this string value)
		{
			if (string.IsNullOrEmpty(value)) return string.Empty;

			var builder = new StringBuilder(value.Length + 4);
			foreach (var character in value)
			{
				if (CharToStringMap.ContainsKey(character))
					builder.Append(CharToStringMap[character]);
				else
					builder.Append(character);
			}
			return builder.ToString();
		}
	}
}
