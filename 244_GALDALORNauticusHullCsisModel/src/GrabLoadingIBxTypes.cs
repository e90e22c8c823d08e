using System;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	/// <summary>
	/// Summary description for GrabLoadingIBxTypes.
	/// </summary>
	public class GrabLoadingIBxTypes
	{
		public enum Types
		{
			undefined = 0,
			IB1 = 1,
			IB2 = 2,
			IB3 = 3,
		};

		/// <summary>
		/// Entries are matched to Types by position, so this array must follow the enum order; the
		/// empty first entry belongs to undefined.
		/// </summary>
		static string[] shortTextArray = new string[]
			{
				"", "IB-1", "IB-2", "IB-3",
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
				// An index outside the enum range is caught and returns 0, which is the value of
				// undefined.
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
			// A boxed int is also accepted, so 3 and Types.IB3 both map to position 3; any other
			// type gives -1.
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
			// When the enum has more members than this array, the raw enum names are returned
			// instead, so indexing stays in range.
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
		/// Gives "Undefined" for values outside Types and "Error" if the lookup throws, for example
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
