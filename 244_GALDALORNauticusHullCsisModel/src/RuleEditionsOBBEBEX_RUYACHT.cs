using System;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	/// <summary>
	/// Summary description for RuleEditionsOBBEBEX_RUYACHT.
	/// </summary>
	public class RuleEditionsOBBEBEX_RUYACHT
	{
		public static int Count
		{
			get
			{
				return Enum.GetValues(typeof(RuleEditionsOBBEBEX_RUYACHTEnum)).Length;
			}
		}

		/// <summary>
		/// No range check here: an out-of-range index throws; ShortText(int) checks it first.
		/// </summary>
		public static RuleEditionsOBBEBEX_RUYACHTEnum TypeFromIndex(int iIndex)
		{
			return (RuleEditionsOBBEBEX_RUYACHTEnum)((int[])Enum.GetValues(typeof(RuleEditionsOBBEBEX_RUYACHTEnum)))[iIndex];	
		}
		/// <summary>
		/// Gets the ordinal value of the specified enumeration value.
		/// </summary>
		/// <param name="enumValue">Member enumeration.</param>
		/// <returns>Ordinal value of the enumeration value, or -1 if the specified enumeration value is not a member of this enumeration.</returns>
		public static int IndexFromType(int enumValue)
		{
			int[ ] values = (int[]) Enum.GetValues(typeof(RuleEditionsOBBEBEX_RUYACHTEnum));
			for( int i = 0; i < values.Length; i++ )
			{
				if( values[ i ] == enumValue )
				{
					return i;
				}
			}
			// A value with no member below 201900 maps to position 0; a larger value with no
			// member gives -1.
			if(enumValue < 201900)
				return 0;
			return -1;
		}
		public static int IndexFromType(RuleEditionsOBBEBEX_RUYACHTEnum type)
		{
			return IndexFromType((int)type);
		}
		public static string ShortText(RuleEditionsOBBEBEX_RUYACHTEnum type)
		{
			string retVal = "Unknown";
			// Both branches give "September 2021", so every member shows the same text.
			if(type == RuleEditionsOBBEBEX_RUYACHTEnum.September2021)
				retVal = "September 2021";
			else
				retVal = "September 2021";

			return retVal;
		}
		/// <summary>
		/// The index is a list position; a value outside 0..Count-1 gives "Invalid".
		/// </summary>
		public static string ShortText(int index)
		{
			if ((index < 0) || (index >= Count))
			{
				return "Invalid";
			}
			return ShortText(TypeFromIndex(index));
		}
	}
}
