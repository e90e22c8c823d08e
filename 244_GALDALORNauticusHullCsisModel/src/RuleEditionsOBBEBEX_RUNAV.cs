using System;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	/// <summary>
	/// Summary description for RuleEditionsOBBEBEX_RUNAV.
	/// </summary>
	public class RuleEditionsOBBEBEX_RUNAV
	{
		public static int Count
		{
			get
			{
				return Enum.GetValues(typeof(RuleEditionsOBBEBEX_RUNAVEnum)).Length;
			}
		}

		/// <summary>
		/// No range check here: an out-of-range index throws; ShortText(int) checks it first.
		/// </summary>
		public static RuleEditionsOBBEBEX_RUNAVEnum TypeFromIndex(int iIndex)
		{
			return (RuleEditionsOBBEBEX_RUNAVEnum)((int[])Enum.GetValues(typeof(RuleEditionsOBBEBEX_RUNAVEnum)))[iIndex];	
		}
		/// <summary>
		/// Gets the ordinal value of the specified enumeration value.
		/// </summary>
		/// <param name="enumValue">Member enumeration.</param>
		/// <returns>Ordinal value of the enumeration value, or -1 if the specified enumeration value is not a member of this enumeration.</returns>
		public static int IndexFromType(int enumValue)
		{
			int[ ] values = (int[]) Enum.GetValues(typeof(RuleEditionsOBBEBEX_RUNAVEnum));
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
		public static int IndexFromType(RuleEditionsOBBEBEX_RUNAVEnum type)
		{
			return IndexFromType((int)type);
		}
		public static string ShortText(RuleEditionsOBBEBEX_RUNAVEnum type)
		{
			string retVal = "Unknown";
			// Only July2024 has its own text; every other member shows "July 2022".
			if(type == RuleEditionsOBBEBEX_RUNAVEnum.July2024)
				retVal = "July 2024";
			else
				retVal = "July 2022";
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
