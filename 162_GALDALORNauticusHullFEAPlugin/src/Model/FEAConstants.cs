/*
 * Holds fixed setup choices for the FEA plugin: enums for model type and exporting mode, plus
 * tables that map option codes to display labels. ModelTypeOptions lists its labels in the same
 * order as the ModelTypeEnum members, so index 0 matches CargoHoldPartialShip.
 */
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Model
{
	public static class FEAConstants
	{
		public enum ModelTypeEnum
		{
			CargoHoldPartialShip,
			GlobalModel
		}

		public enum ModeExportingMode
		{
			MExtrusion,
			M3d,
			MTrvBhd
		}

		public static Dictionary<string, string> ClosedOrOpenDeckOptions = new Dictionary<string, string>
		{
			{ "0", "Ship with closed decks" },
			{ "1", "Ship with large deck openings (e.g. container ship, bulk carrier, ore carrier)" }
		};

		public static Dictionary<string, string> FixedOrFreeOptions = new Dictionary<string, string>
		{
			{ "0", "Free" },
			{ "1", "Fixed" }
		};

		/// <summary>
		/// The codes here are "0" and "2", so a lookup with "1" fails, unlike FixedOrFreeOptions.
		/// </summary>
		public static Dictionary<string, string> RigidedLinkedOrFreeOptions = new Dictionary<string, string>
		{
			{ "0", "Free" },
			{ "2", "RL" }
		};

		public static List<string> ModelTypeOptions = new List<string> { "Cargo hold/partial ship", "Global model" };

		public static Dictionary<CargoRegionEnum, string> CargoHoldRegionOptions = new Dictionary<CargoRegionEnum, string>
		{
			{
				CargoRegionEnum.Midship,
				"Midship cargo region"
			},
			{
				CargoRegionEnum.Aft,
				"Aft region"
			},
			{
				CargoRegionEnum.Forward,
				"Forward region"
			},
			{
				CargoRegionEnum.AftMostCargoHold,
				"Aftmost cargo hold"
			},
			{
				CargoRegionEnum.ForeMostCargoHold,
				"Foremost cargo hold"
			}
		};
	}
}
