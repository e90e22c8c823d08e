using System;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	/// <summary>
	/// Summary description for IceClass.
	/// </summary>
	public class IceClass
	{
		public enum Types
		{
			none =0,
			ICEC=1,
			ICE1AX=2,
			ICE1AF=3,
			ICE1A=4,
			ICE1B=5,
			ICE1C=6,
			ICEBREAKER=7,
			SEALER=8,
		};

		/// <summary>
		/// Entries are matched to Types by position, so this array must keep the enum order; for
		/// example position 2 is ICE1AX and reads "ICE 1A*".
		/// </summary>
		static string[] shortTextArray = new string[]
			{
				"", "ICE C", "ICE 1A*", "ICE 1A*F", "ICE 1A", "ICE 1B", "ICE 1C", "Icebreaker","Sealer"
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
				// An out-of-range index is caught and returns 0, the value of none.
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
			// A boxed int is accepted as well, so 7 and Types.ICEBREAKER both find position 7; any
			// other type gives -1.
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
			// If the enum gains members this array lacks, raw enum names are returned for all
			// entries.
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
		/// Returns "Undefined" for values outside Types and "Error" if the lookup throws, for
		/// example on null.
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
