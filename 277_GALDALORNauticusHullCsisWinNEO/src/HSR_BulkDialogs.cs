using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// The HSR bulk carrier design and fatigue dialogs in their plain form (no pattern sketches): the loading patterns the user
	/// enters (draught, GM, kr, hold and ballast contents, load cases) for the notation and region the dialog is named for.
	/// </summary>
	public class HSR_BulkPlainDialog : HSR_ParentLCDialogBulk
	{
		private readonly ToolTip _toolTip = new ToolTip();
		private readonly bool _fatigue;

		protected HSR_BulkPlainDialog(string title, string patternPrefix, bool fatigue, CargoRegionEnum cargoRegion)
		{
			_fatigue = fatigue;
			CargoRegion = cargoRegion;
			BuildPlainDialog(title, patternPrefix, ContentsHint, fatigue);
		}

		protected override ToolTip ToolTip { get { return _toolTip; } }
		protected override bool isFatigueCondition() { return _fatigue; }

		public override void SetUp()
		{
			_lcManager.ToolTip = ToolTip;
			Text += " (" + GALDALOR.Nauticus.Hull.CsisModel.Enums.CargoRegion.ShortText(_cargoRegion) + ")";
		}
	}

	public class HSR_Design_Bulk_BCA_MidHoldEmpty_AftMost : HSR_Design_Bulk_BCA_MidHoldEmpty
	{
		public HSR_Design_Bulk_BCA_MidHoldEmpty_AftMost() { CargoRegion = CargoRegionEnum.AftRegion; }
	}

	public class HSR_Design_Bulk_BCA_MidHoldEmpty_ForeMost : HSR_Design_Bulk_BCA_MidHoldEmpty
	{
		public HSR_Design_Bulk_BCA_MidHoldEmpty_ForeMost() { CargoRegion = CargoRegionEnum.ForwardRegion; }
	}

	public class HSR_Design_Bulk_BCA_MidHoldLoaded_AftMost : HSR_Design_Bulk_BCA_MidHoldLoaded
	{
		public HSR_Design_Bulk_BCA_MidHoldLoaded_AftMost() { CargoRegion = CargoRegionEnum.AftRegion; }
	}

	public class HSR_Design_Bulk_BCA_MidHoldLoaded_ForeMost : HSR_Design_Bulk_BCA_MidHoldLoaded
	{
		public HSR_Design_Bulk_BCA_MidHoldLoaded_ForeMost() { CargoRegion = CargoRegionEnum.ForwardRegion; }
	}

	public class HSR_Design_Bulk_BCB_BCC_AftMost : HSR_Design_Bulk_BCB_BCC
	{
		public HSR_Design_Bulk_BCB_BCC_AftMost() { CargoRegion = CargoRegionEnum.AftRegion; }
	}

	public class HSR_Design_Bulk_BCB_BCC_ForeMost : HSR_Design_Bulk_BCB_BCC
	{
		public HSR_Design_Bulk_BCB_BCC_ForeMost() { CargoRegion = CargoRegionEnum.ForwardRegion; }
	}

	/// <summary>The bulk carrier fatigue dialog: fatigue patterns with their condition (full load, ballast ...).</summary>
	public class HSR_Fatigue_Bulk : HSR_BulkPlainDialog
	{
		public HSR_Fatigue_Bulk() : this(CargoRegionEnum.MidshipCargoArea) { }
		protected HSR_Fatigue_Bulk(CargoRegionEnum region) : base("Fatigue loading conditions for bulk carriers", "F", true, region) { }
	}

	public class HSR_Fatigue_Bulk_AftMost : HSR_Fatigue_Bulk
	{
		public HSR_Fatigue_Bulk_AftMost() : base(CargoRegionEnum.AftRegion) { }
	}

	public class HSR_Fatigue_Bulk_ForeMost : HSR_Fatigue_Bulk
	{
		public HSR_Fatigue_Bulk_ForeMost() : base(CargoRegionEnum.ForwardRegion) { }
	}
}
