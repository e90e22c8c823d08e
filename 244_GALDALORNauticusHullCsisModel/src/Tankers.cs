/*
 * Maps the eight tanker Types values to zero-based positions and back, and looks up a display text
 * by position. Bad input returns "Invalid", "Undefined" or "Error" instead of throwing.
 */
using System;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	public class Tankers
	{
		// Row names must have same sequence AND their indcies (zero based) must be 
		// in line with HULL_RULE_VALS->TCScenario->NautilusTankConfig->TankType
		public enum Types
		{
			none = 0,
			Oil = 1,
			OilProducts = 2,
			Chemicals = 3,
			ChemicalsAndOil = 4,
			LiquefiedGas = 5,
			TankerForC_Chemicals 	= 6,
			TankerForC_Liquid		= 7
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
			if (enumValue.GetType() == EnumType || enumValue.GetType() == typeof(int))
			{
				int[] values = (int[])(Enum.GetValues(EnumType));
				// Values run in ascending order from 0 to 7, so each index equals its value:
				// ChemicalsAndOil gives 4, while an unmatched int such as 9 gives -1.
				for (int i = 0; i < values.Length; i++) if (values[i] == (int)enumValue) return i;
			}
			return -1;
		}

		public static string[] GetShortTextArray()
		{
			var names = Enum.GetNames(EnumType);
			return shortTextArray == null || names.Length > shortTextArray.Length ? names : shortTextArray;
		}

		public static string ShortTextOfIndex(int index)
		{
			// Checked against Count first, so -1 or 8 yields "Invalid" without touching the array.
			return index < 0 || index >= Count ? "Invalid" : GetShortTextArray()[index];
		}

		public static string ShortText(object enumval)
		{
			string tank_cover_mode = "Undefined";
			try
			{
				// A null argument throws in IndexOfEnum and is reported as "Error"; an unknown
				// value leaves "Undefined".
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
			"", "for Oil","for Oil Products", "for Chemicals", "for Chemicals and oil (Products)", "for Liquiefied Gas"
		};
	}
}
