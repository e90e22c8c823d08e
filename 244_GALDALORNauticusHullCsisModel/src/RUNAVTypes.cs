/*
 * Converts the tank cover enum's values to and from their zero-based positions in value order, and
 * looks up a display text by position. Bad input returns "Invalid", "Undefined" or "Error" instead
 * of throwing.
 */
using System;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	public class RUNAVTypes
	{
		// This enum can be extended if new tank covers for additional types of ships are introduced.
		// First row must be empty!
		public enum Types
		{
			undefined = 0,
			LC_1A1RUNAV = 1,
			LC_1A1LC,
			LC_1A2RUNAV,
			LC_1A2LC
		}


		private static Type EnumType
		{
			get
			{
				return typeof(Types);
			}
		}

		public static int Count
		{
			get
			{
				return Enum.GetValues(EnumType).Length;
			}
		}

		public static object EnumFromIndex(int iIndex)
		{
			try
			{
				// An out-of-range index throws here and yields a boxed int 0 rather than a Types
				// value; index 2 gives 2.
				return ((int[])Enum.GetValues(EnumType))[iIndex];
			}
			catch (Exception)
			{
				// If index out of range, just return undefined
				return 0;
			}
		}

		public static int IndexOfEnum(object enumValue)
		{
			// Only a Types value or a boxed int is searched, and any other type gives -1;
			// Types.LC_1A2RUNAV gives 3.
			if (enumValue.GetType() == EnumType || enumValue.GetType() == typeof(Int32))
			{
				int[] values = (int[])(Enum.GetValues(EnumType));
				for (int i = 0; i < values.Length; i++) if (values[i] == (int)enumValue) return i;
			}
			return -1;
		}

		public static string[] GetShortTextArray()
		{
			var names = Enum.GetNames(EnumType);
			// Falls back to the raw enum names when the enum has more members than there are
			// texts, so every valid index stays in range.
			return shortTextArray == null || names.Length > shortTextArray.Length ? names : shortTextArray;
		}

		public static string ShortTextOfIndex(int index)
		{
			return index < 0 || index >= Count ? "Invalid" : GetShortTextArray()[index];
		}

		public static string ShortText(object enumval)
		{
			string tank_cover_mode = "Undefined";
			try
			{
				int index = IndexOfEnum(enumval);
				if (index >= 0)
					tank_cover_mode = ShortTextOfIndex(index);
			}
			catch (Exception)
			{
				tank_cover_mode = "Error";
			}
			return tank_cover_mode;
		}

		private static string[] shortTextArray = {
			"", "1A1 RUNAV","1A1 LC","1A2 RUNAV","1A2 LC"
		};
	}
}
