/*
 * Turns HSR load-case values into short labels such as "HSM-1" and builds lists of value/label
 * pairs for different subsets of load cases. Both ShortText overloads end in one integer switch,
 * so each label is written once and every DataSource property reuses it when pairing a value with
 * its text. Each property getter builds a new ArrayList of HSRLoadCaseEntry objects on every read,
 * and the class keeps no state between calls. The lists differ only in which load cases they
 * include, and none of them contains Undefined.
 */
using System.Collections;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
	/// <summary>
	///		The HSR load combinations are as follows:
	///		HSM1/HSM2 - Horizontal hogging
	///		HSA1/HSA2 - Horizontal sagging
	///		FSM1/FSM2 - Forward shear
	///
	///		The HVOBM load combinations are as follows:
	///				BSR1P/BSR2P BSR1S/BSR2S - Sideforces, Port resp Starboard hogging
	///				BSP1P/BSP2P BSP1S/BSP2S - Sideforces, Port resp Starboard sagging
	///				OST1P/OST2P OST1S/OST2S - Holding horizontal torque, Port resp Starboard
	///				OSA1P/OSA2P OSA1S/OSA2S - Holding horizontal yaw, Port resp Starboard
	///
	///  LC 23	Static combination
	/// </summary>
	public class HSRLoadCase
	{
		/// <summary>
		/// The constructor does nothing and every other member is static, so an instance holds no
		/// data of its own.
		/// </summary>
		public HSRLoadCase()
		{
		}

		/// <summary>
		/// Looks up the label for a raw integer through a single switch. For example, passing
		/// (int)HSRLoadCaseEnum.BSR_2S returns "BSR-2S".
		/// </summary>
		public static string ShortText(int type)
		{ 
			// Preset to "<undefined>" so that any integer with no matching case, such as one cast
			// from outside the enum's range, falls through the default branch and still gets this
			// text rather than null.
			string ret = "<undefined>";

			switch (type)
			{
				// Undefined is listed here even though the default branch gives the same text, so
				// the result is the same whether or not this case exists.
				case (int)HSRLoadCaseEnum.Undefined: ret = "<undefined>"; break;				
				case (int)HSRLoadCaseEnum.HSM_1: ret = "HSM-1"; break;
				case (int)HSRLoadCaseEnum.HSM_2: ret = "HSM-2"; break;
				case (int)HSRLoadCaseEnum.HSA_1: ret = "HSA-1"; break;
				case (int)HSRLoadCaseEnum.HSA_2: ret = "HSA-2"; break;
				case (int)HSRLoadCaseEnum.FSM_1: ret = "FSM-1"; break;
				case (int)HSRLoadCaseEnum.FSM_2: ret = "FSM-2"; break;
				case (int)HSRLoadCaseEnum.BSR_1P: ret = "BSR-1P"; break;
				case (int)HSRLoadCaseEnum.BSR_2P: ret = "BSR-2P"; break;
				case (int)HSRLoadCaseEnum.BSR_1S: ret = "BSR-1S"; break;
				case (int)HSRLoadCaseEnum.BSR_2S: ret = "BSR-2S"; break;
				case (int)HSRLoadCaseEnum.BSP_1P: ret = "BSP-1P"; break;
				case (int)HSRLoadCaseEnum.BSP_2P: ret = "BSP-2P"; break;
				case (int)HSRLoadCaseEnum.BSP_1S: ret = "BSP-1S"; break;
				case (int)HSRLoadCaseEnum.BSP_2S: ret = "BSP-2S"; break;
				case (int)HSRLoadCaseEnum.OST_1P: ret = "OST-1P"; break;
				case (int)HSRLoadCaseEnum.OST_2P: ret = "OST-2P"; break;
				case (int)HSRLoadCaseEnum.OST_1S: ret = "OST-1S"; break;
				case (int)HSRLoadCaseEnum.OST_2S: ret = "OST-2S"; break;
				case (int)HSRLoadCaseEnum.OSA_1P: ret = "OSA-1P"; break;
				case (int)HSRLoadCaseEnum.OSA_2P: ret = "OSA-2P"; break;
				case (int)HSRLoadCaseEnum.OSA_1S: ret = "OSA-1S"; break;
				case (int)HSRLoadCaseEnum.OSA_2S: ret = "OSA-2S"; break;
				// Static is the only label without a dash and a number suffix.
				case (int)HSRLoadCaseEnum.Static: ret = "Static"; break;
				default: break;
			}
		
			return ret;

		}

		/// <summary>
		/// Casts to int and delegates, so the enum and integer overloads always agree. A new enum
		/// member that gets no case in the integer switch is labelled "&lt;undefined&gt;".
		/// </summary>
		public static string ShortText(HSRLoadCaseEnum type)
		{
			return ShortText((int)type);
		}


		// all
		public static ArrayList DataSource
		{
			get
			{
				// A new list is made on each read, so a caller may add, remove or sort entries
				// without affecting other callers. The cost is that each access repeats all the
				// allocations.
				ArrayList list = new ArrayList();

				// Adding in pairs and groups fixes the order of the returned list: HSM, HSA, FSM,
				// BSR, BSP, OST, OSA, then Static. This gives 2+2+2+4+4+4+4+1 = 23 entries, which
				// is every listed case except Undefined.
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.HSM_1, ShortText(HSRLoadCaseEnum.HSM_1)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.HSM_2, ShortText(HSRLoadCaseEnum.HSM_2)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.HSA_1, ShortText(HSRLoadCaseEnum.HSA_1)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.HSA_2, ShortText(HSRLoadCaseEnum.HSA_2)));

				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.FSM_1, ShortText(HSRLoadCaseEnum.FSM_1)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.FSM_2, ShortText(HSRLoadCaseEnum.FSM_2)));

				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSR_1P, ShortText(HSRLoadCaseEnum.BSR_1P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSR_2P, ShortText(HSRLoadCaseEnum.BSR_2P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSR_1S, ShortText(HSRLoadCaseEnum.BSR_1S)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSR_2S, ShortText(HSRLoadCaseEnum.BSR_2S)));

				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSP_1P, ShortText(HSRLoadCaseEnum.BSP_1P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSP_2P, ShortText(HSRLoadCaseEnum.BSP_2P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSP_1S, ShortText(HSRLoadCaseEnum.BSP_1S)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSP_2S, ShortText(HSRLoadCaseEnum.BSP_2S)));

				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OST_1P, ShortText(HSRLoadCaseEnum.OST_1P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OST_2P, ShortText(HSRLoadCaseEnum.OST_2P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OST_1S, ShortText(HSRLoadCaseEnum.OST_1S)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OST_2S, ShortText(HSRLoadCaseEnum.OST_2S)));

				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OSA_1P, ShortText(HSRLoadCaseEnum.OSA_1P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OSA_2P, ShortText(HSRLoadCaseEnum.OSA_2P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OSA_1S, ShortText(HSRLoadCaseEnum.OSA_1S)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OSA_2S, ShortText(HSRLoadCaseEnum.OSA_2S)));

				// Static is appended last, after all the paired cases.
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.Static, ShortText(HSRLoadCaseEnum.Static)));

				return list;
			}
		}

		// used for fatigue
		public static ArrayList DataSourceFatigue
		{
			get
			{
				// Builds a subset with the same order as DataSource. The HSA and OSA groups are
				// left out, so it holds 2+2+4+4+4+1 = 17 entries.
				ArrayList list = new ArrayList();

				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.HSM_1, ShortText(HSRLoadCaseEnum.HSM_1)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.HSM_2, ShortText(HSRLoadCaseEnum.HSM_2)));

				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.FSM_1, ShortText(HSRLoadCaseEnum.FSM_1)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.FSM_2, ShortText(HSRLoadCaseEnum.FSM_2)));

				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSR_1P, ShortText(HSRLoadCaseEnum.BSR_1P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSR_2P, ShortText(HSRLoadCaseEnum.BSR_2P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSR_1S, ShortText(HSRLoadCaseEnum.BSR_1S)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSR_2S, ShortText(HSRLoadCaseEnum.BSR_2S)));

				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSP_1P, ShortText(HSRLoadCaseEnum.BSP_1P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSP_2P, ShortText(HSRLoadCaseEnum.BSP_2P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSP_1S, ShortText(HSRLoadCaseEnum.BSP_1S)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSP_2S, ShortText(HSRLoadCaseEnum.BSP_2S)));

				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OST_1P, ShortText(HSRLoadCaseEnum.OST_1P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OST_2P, ShortText(HSRLoadCaseEnum.OST_2P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OST_1S, ShortText(HSRLoadCaseEnum.OST_1S)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OST_2S, ShortText(HSRLoadCaseEnum.OST_2S)));

				// Unlike DataSourceDynamic, this list keeps Static as its final entry.
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.Static, ShortText(HSRLoadCaseEnum.Static)));

				return list;
			}
		}

		// used for Dynamic
		public static ArrayList DataSourceDynamic
		{
			get
			{
				// Uses the same order as DataSource but stops before Static, so it holds 23 - 1 =
				// 22 entries.
				ArrayList list = new ArrayList();

				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.HSM_1, ShortText(HSRLoadCaseEnum.HSM_1)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.HSM_2, ShortText(HSRLoadCaseEnum.HSM_2)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.HSA_1, ShortText(HSRLoadCaseEnum.HSA_1)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.HSA_2, ShortText(HSRLoadCaseEnum.HSA_2)));

				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.FSM_1, ShortText(HSRLoadCaseEnum.FSM_1)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.FSM_2, ShortText(HSRLoadCaseEnum.FSM_2)));

				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSR_1P, ShortText(HSRLoadCaseEnum.BSR_1P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSR_2P, ShortText(HSRLoadCaseEnum.BSR_2P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSR_1S, ShortText(HSRLoadCaseEnum.BSR_1S)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSR_2S, ShortText(HSRLoadCaseEnum.BSR_2S)));

				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSP_1P, ShortText(HSRLoadCaseEnum.BSP_1P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSP_2P, ShortText(HSRLoadCaseEnum.BSP_2P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSP_1S, ShortText(HSRLoadCaseEnum.BSP_1S)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.BSP_2S, ShortText(HSRLoadCaseEnum.BSP_2S)));

				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OST_1P, ShortText(HSRLoadCaseEnum.OST_1P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OST_2P, ShortText(HSRLoadCaseEnum.OST_2P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OST_1S, ShortText(HSRLoadCaseEnum.OST_1S)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OST_2S, ShortText(HSRLoadCaseEnum.OST_2S)));

				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OSA_1P, ShortText(HSRLoadCaseEnum.OSA_1P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OSA_2P, ShortText(HSRLoadCaseEnum.OSA_2P)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OSA_1S, ShortText(HSRLoadCaseEnum.OSA_1S)));
				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.OSA_2S, ShortText(HSRLoadCaseEnum.OSA_2S)));

				// Static is never added here. DataSourceStatic supplies it on its own, so this
				// list and that one together cover the same cases as DataSource.
				return list;
			}
		}

		// used for Static
		public static ArrayList DataSourceStatic
		{
			get
			{
				// Holds a single entry, Static. It is still returned as an ArrayList of
				// HSRLoadCaseEntry, so callers can handle it the same way as the other lists.
				ArrayList list = new ArrayList();

				list.Add(new HSRLoadCaseEntry((int)HSRLoadCaseEnum.Static, ShortText(HSRLoadCaseEnum.Static)));

				return list;
			}
		}
	}
}
