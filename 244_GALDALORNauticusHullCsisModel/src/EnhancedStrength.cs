using System;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	/// <summary>
	/// Summary description for EnhancedStrengthTypes.
	/// </summary>
	public class EnhancedStrength
	{
		public enum Types
		{
			none =0,
			ES_S=1,
			ES_D=2,
			ES_D_S1820=3,
			ES_D_S171820=4,
		};

		/// <summary>
		/// Entries are matched to Types by position, not by value, so this array must keep the same
		/// order and length as the enum members.
		/// </summary>
		static string[] shortTextArray = new string[]
			{
				"", "ES(S)", "ES(D)",
				"ES(D, +S18,S20)","ES(D, +S17,S18,S20)"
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
				// Enum.GetValues returns values sorted by their unsigned magnitude, so the
				// position is the rank in that order; an index out of range falls back to 0.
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
			// A boxed int is accepted too, so ShortText(2) and ShortText(Types.ES_D) both find
			// position 2; any other type, including another enum, gives -1.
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
			// If the enum gains members the text array lacks, the raw enum names are used for
			// every entry, so indexing never runs past the array.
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
		/// Returns "Undefined" for a value not in Types and "Error" if the lookup throws, for
		/// example on null input.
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
