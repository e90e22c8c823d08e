/*
 * Supplies the default load combination lists of the aft and forward ore holds and of the MPV
 * hold. The partial-class methods delegate to LoadCombinationForOreDefaults.Empty or build MPV
 * combinations directly, so each call returns new objects that the caller may edit freely.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
	// The rule tables of the ore hold and MPV dialogs' default load combinations stand in no file: each combination starts empty
	// (named as the dialog's rows LC1, LC2 ..., no load cases, no hold contents) and the user enters draughts and load cases.
	public partial class LoadCombinationForAftOreHoldModel
	{
		/// <summary>
		/// Aft hold: LC1 to LC14. The empty-hold extras continue the numbering as LC15E and LC16E,
		/// and the full-hold extra is LC15F.
		/// </summary>
		private List<LoadCombinationForOre> StandardLoadCombinations(double scantlingDraught, double normalBallastDraught, double heavyBallastDraught,
			double damagedDraught, double maximumEmptySeaDraught, double maximumEmptyHarbourDraught, double minimumFullHarbourDraught, double mouldedBreadth) =>
			LoadCombinationForOreDefaults.Empty(Enumerable.Range(1, 14).Select(i => "LC" + i));
		private List<LoadCombinationForOre> AdditionalLoadCombinationsForEmptyHold(double mouldedBreadth) => LoadCombinationForOreDefaults.Empty("LC15E", "LC16E");
		private List<LoadCombinationForOre> AdditionalLoadCombinationsForFullHold(double mouldedBreadth) => LoadCombinationForOreDefaults.Empty("LC15F");
	}

	internal partial class LoadCombinationForForwardOreHoldModel
	{
		/// <summary>
		/// Forward hold: LC1 to LC13, with the extras LC14E and LC15E for an empty hold and LC14F
		/// for a full one.
		/// </summary>
		private List<LoadCombinationForOre> standardLoadCombinations(double scantlingDraught, double heavyBallastDraught, double normalBallastDraught,
			double damagedDraught, double maximumEmptySeaDraught, double maximumEmptyHarbourDraught, double minimumFullHarbourDraught, double mouldedBreadth) =>
			LoadCombinationForOreDefaults.Empty(Enumerable.Range(1, 13).Select(i => "LC" + i));
		private List<LoadCombinationForOre> additionalLoadCombinationsForEmptyHold(double mouldedBreadth) => LoadCombinationForOreDefaults.Empty("LC14E", "LC15E");
		private List<LoadCombinationForOre> additionalLoadCombinationsForFullHold(double mouldedBreadth) => LoadCombinationForOreDefaults.Empty("LC14F");
	}

	public partial class LoadCombinationModelForMpvHold
	{
		/// <summary>
		/// Fifteen MPV combinations, LC1 to LC15, with only Name set.
		/// </summary>
		private List<LoadCombinationForMpv> StandardLoadCombinations(double scantlingDraught, double deepestBallastDraught, double moldedBreadth) =>
			Enumerable.Range(1, 15).Select(i => new LoadCombinationForMpv { Name = "LC" + i }).ToList();
	}

	internal static class LoadCombinationForOreDefaults
	{
		/// <summary>
		/// Each combination gets its own Pattern instance, so editing one combination's hold
		/// contents never changes another's.
		/// </summary>
		public static List<LoadCombinationForOre> Empty(IEnumerable<string> names) =>
			names.Select(name => new LoadCombinationForOre { Name = name, Pattern = new Pattern<CompLoadTypeEnum>() }).ToList();
		/// <summary>
		/// The cast is needed. Without it a string[] argument would bind to this params overload
		/// again and recurse endlessly, because string[] is the more specific parameter type.
		/// </summary>
		public static List<LoadCombinationForOre> Empty(params string[] names) => Empty((IEnumerable<string>)names);
	}
}
