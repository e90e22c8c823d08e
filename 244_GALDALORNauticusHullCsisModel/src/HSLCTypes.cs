using System;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	/// <summary>
	/// Summary description for HSLCTypes.
	/// </summary>
	public class HSLCTypes
	{
		public enum Types
		{
			undefined = 0,
			LC_1A1HSLC = 1,
			LC_1A1LC = 2,
			LC_1A2HSLC = 3,
			LC_1A2LC = 4,
		};

		/// <summary>
		/// Entries are matched to Types by position, so this array must keep the enum order and
		/// length.
		/// </summary>
		static string[] shortTextArray = new string[]
			{
				"", "1A1 HSLC", "1A1 LC", "1A2 HSLC", "1A2 LC"
			};

		#region Earlier
		private static System.Type EnumType
		{
			get { return typeof(Types); }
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
				// An out-of-range index is caught and returns 0, the value of undefined.
				return ((int[])Enum.GetValues(EnumType))[iIndex];	
			}
			catch
			{
				return 0;
			}
		}
		/// <summary>
		/// Gets the ordinal value of the specified enumeration value.
		/// </summary>
		/// <param name="enumValue">Member enumeration.</param>
		/// <returns>Ordinal value of the enumeration value, or -1 if the specified enumeration value is not a member of this enumeration.</returns>
		public static int IndexOfEnum (object enumValue)
		{
			Type valueType = enumValue.GetType( );
			// Accepts a boxed int as well, so 4 and Types.LC_1A2LC both find position 4; other
			// types give -1.
			if( valueType == EnumType || valueType == typeof(int) ) // Accept also enum values decasted from int.
			{
				int[ ] values = (int[]) Enum.GetValues( EnumType );
				for( int i = 0; i < values.Length; i++ )
				{
					if( values[ i ] == (int) enumValue )
					{
						return i;
					}
				}
			}
			return -1;
		}

		public static string[] GetShortTextArray()
		{
			string[] textArray = Enum.GetNames(EnumType);
			// If the enum outgrows this array, raw enum names are shown instead so indexing stays
			// in range.
			if (shortTextArray == null || textArray.Length > shortTextArray.Length)
			{
				return textArray;
			}
			return shortTextArray;
		}

		public static string ShortTextOfIndex(int index)
		{
			if ((index < 0) || (index >= Count))
			{
				return "Invalid";
			}
			return GetShortTextArray()[index];
		}

		/// <summary>
		/// Returns "Undefined" for unknown values and "Error" when the lookup throws, for example
		/// on null.
		/// </summary>
		public static string ShortText(object enumval)
		{
			string retVal = "Undefined";
			try
			{
				int index = IndexOfEnum(enumval);
				if (index >= 0)
				{
					retVal = ShortTextOfIndex(index);
				}
			}
			catch
			{
				retVal="Error";
			}
			return retVal;
		}
		#endregion
	}
}
