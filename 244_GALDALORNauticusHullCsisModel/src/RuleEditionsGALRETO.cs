using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
	/// <summary>
	/// Helper class for the MELVENIX-RV-C5 rule edition setting in Ship.
	/// </summary>
	public class RuleEditionsGALRETO
	{
		/// <summary>
		/// The number of enums (= number of edtion types).
		/// </summary>
		public static int Count
		{
			get
			{
				return Enum.GetValues(typeof(RuleEditionsGALRETO_HEnum)).Length;
			}
		}

		/// <summary>
		/// Convert an index to a RuleEditionsGALRETO_HEnum value.
		/// </summary>
		/// <param name="iIndex">the index</param>
		/// <returns>the enum value</returns>
		public static RuleEditionsGALRETO_HEnum TypeFromIndex(int iIndex)
		{
			// The index is a position in value order. A negative index or one at or above Count
			// throws instead of falling back.
			return (RuleEditionsGALRETO_HEnum)Enum.GetValues(typeof(RuleEditionsGALRETO_HEnum)).GetValue(iIndex);
		}

		/// <summary>
		/// Convert a RuleEditionsGALRETO_HEnum value to an index.
		/// </summary>
		/// <param name="enumValue">the enum value</param>
		/// <returns>the index</returns>
		public static int IndexFromType(int enumValue)
		{
			// This cast only works while the enum's underlying type is int. Enum.GetValues orders
			// members by value, so indexes follow value order, not declaration order.
			int[] values = (int[])Enum.GetValues(typeof(RuleEditionsGALRETO_HEnum));
			for (int i = 0; i < values.Length; i++) if (values[i] == enumValue) return i;
			// Values that match no member map to index 0 when below 201700 and to -1 otherwise.
			// For example, 201500 gives 0 and 201800 gives -1.
			return enumValue < 201700 ? 0 : -1;
		}

		/// <summary>
		/// Convert a RuleEditionsGALRETO_HEnum value to an index.
		/// </summary>
		/// <param name="type">the type</param>
		/// <returns>the index</returns>
		public static int IndexFromType(RuleEditionsGALRETO_HEnum type)
		{
			return IndexFromType((int)type);
		}

		/// <summary>
		/// Get the short text corresponding to an enum type.
		/// </summary>
		/// <param name="type">the type</param>
		/// <returns>short text</returns>
		public static string ShortText(RuleEditionsGALRETO_HEnum type)
		{
			// Type of the MELVENIX-RV-C5 rule edition

			string stype = "Unknown";
			switch (type)
			{
				case RuleEditionsGALRETO_HEnum.July2016:
					stype = "July 2016";
					break;
				case RuleEditionsGALRETO_HEnum.January2017:
					stype = "Jan. 2017";
					break;
				case RuleEditionsGALRETO_HEnum.July2017:
					stype = "July 2017";
					break;
				case RuleEditionsGALRETO_HEnum.January2018:
					stype = "Jan. 2018";
					break;
				case RuleEditionsGALRETO_HEnum.July2018:
					stype = "July 2018";
					break;
				case RuleEditionsGALRETO_HEnum.July2019:
					stype = "July 2019";
					break;
				case RuleEditionsGALRETO_HEnum.July2020:
					stype = "July 2020";
					break;
				case RuleEditionsGALRETO_HEnum.July2021:
					stype = "July 2021";
					break;
				case RuleEditionsGALRETO_HEnum.July2022:
					stype = "July 2022";
					break;
				case RuleEditionsGALRETO_HEnum.July2023:
					stype = "July 2023";
					break;
				case RuleEditionsGALRETO_HEnum.July2024:
					stype = "July 2024";
					break;
				case RuleEditionsGALRETO_HEnum.July2025:
					stype = "July 2025";
					break;
				default:
					// Values without a case are shown as the oldest edition, not "Unknown". A new
					// member needs its own case here.
					stype = "July 2016";
					break;
			}
			return stype;
		}

		/// <summary>
		/// Returns the latest rule edition of MELVENIX-RV-C5.
		/// </summary>
		/// <returns>RuleEditionsGALRETO_HEnum</returns>
		public static RuleEditionsGALRETO_HEnum GetLatestRuleEdition()
		{
			// The newest edition is the member with the largest numeric value.
			RuleEditionsGALRETO_HEnum e = Enum.GetValues(typeof(RuleEditionsGALRETO_HEnum)).Cast<RuleEditionsGALRETO_HEnum>().Max();
			if (ShortText(e).Contains("IACS"))
			{
				IEnumerable<RuleEditionsGALRETO_HEnum> ie = Enum.GetValues(typeof(RuleEditionsGALRETO_HEnum)).Cast<RuleEditionsGALRETO_HEnum>();
				RuleEditionsGALRETO_HEnum latest = e;
				e = 0;
				// This loop takes the largest value strictly below the maximum, so the entry just
				// before the newest one is chosen.
				foreach(var k in ie)
					if ((int)k > (int)e && (int)k < (int)latest)
						e = k;
			}
			return e;
		}

		/// <summary>
		/// Get the short text corresponding to an index.
		/// </summary>
		/// <param name="index">the index</param>
		/// <returns>short text</returns>
		public static string ShortText(int index)
		{
			// The bounds check comes first so an out-of-range index gives "Invalid" instead of
			// throwing in TypeFromIndex.
			return index < 0 || index >= Count ? "Invalid" : ShortText(TypeFromIndex(index));
		}
	}

}
