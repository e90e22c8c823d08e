using System;
using System.Collections;
using System.Text;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// A list entry with a key to store and a text to show, for binding combo boxes.
	/// </summary>
	public class KeyDisplayValueItem
	{
		private object _key;
		private string _displayValue;

		public KeyDisplayValueItem(object key, string displayValue)
		{
			_key = key;
			_displayValue = displayValue;
		}

		public object Key { get { return _key; } }

		public string DisplayValue { get { return _displayValue; } }

		public override string ToString()
		{
			return _displayValue;
		}

		/// <summary>
		/// One item per enum member: the member's int value as key, its name split into words as text.
		/// With includeEmpty a first item with a null key and empty text lets "no value" be chosen.
		/// </summary>
		public static ArrayList CreateFromEnum(Type enumType, bool includeEmpty)
		{
			ArrayList items = new ArrayList();
			if (includeEmpty)
				items.Add(new KeyDisplayValueItem(null, string.Empty));
			foreach (object value in Enum.GetValues(enumType))
				items.Add(new KeyDisplayValueItem(Convert.ToInt32(value), FoundationCommon.ExpandConcatenatedString(Enum.GetName(enumType, value))));
			return items;
		}
	}

	public static class FoundationCommon
	{
		/// <summary>
		/// Splits a name written in one word into words: "ReadOnlyValue" gives "Read Only Value".
		/// A run of capitals stays together ("PMAImport" gives "PMA Import").
		/// </summary>
		public static string ExpandConcatenatedString(string text)
		{
			if (text == null) return null;
			StringBuilder sb = new StringBuilder(text.Length + 8);
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (i > 0 && char.IsUpper(c))
				{
					char prev = text[i - 1];
					bool nextLower = i + 1 < text.Length && char.IsLower(text[i + 1]);
					if (char.IsLower(prev) || char.IsDigit(prev) || (char.IsUpper(prev) && nextLower))
						sb.Append(' ');
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
