/*
 * Turns plain settings objects into Windows Forms pages and answers rule getter calls from them.
 * Each page creates one PageInput and hands it to the shared base constructor, which shows it in a
 * property grid. The page keeps the same instance in Input. Edits made in the grid change that
 * object directly, and every getter reads Input at call time, so each call reflects whatever the
 * grid holds at that moment.
 */
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.GALRETO;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>The page's input shown in a property grid with OK and Cancel (the pages below have no designer).</summary>
	public class StandardDesignLoadCombinationsPage : StandardDesignLoadCombinationsBase
	{
		/// <summary>
		/// The grid edits the very object passed in, so a subclass holding the same reference sees
		/// every change without copying values back.
		/// </summary>
		protected StandardDesignLoadCombinationsPage(EditCompartmentController ctrl, CargoRegionEnum cargoRegion, object input) : base(ctrl, cargoRegion)
		{
			// The grid is added before the button strip. WinForms docks the last-added control
			// first, so the strip claims the bottom edge and the grid fills what is left.
			Controls.Add(new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = input });
			// Right-to-left flow puts the first button added, Cancel, at the right edge, with OK
			// to its left.
			var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
			// When the page is shown as a modal form, clicking either button sets that result and
			// closes the form without an extra handler.
			buttons.Controls.Add(new Button { Text = "Cancel", DialogResult = DialogResult.Cancel });
			buttons.Controls.Add(new Button { Text = "OK", DialogResult = DialogResult.OK });
			Controls.Add(buttons);
			// The title is the runtime type name, so each subclass gets a caption such as
			// RV5_Design_Container without per-class code.
			Text = GetType().Name;
		}
	}

	/// <summary>Container holds without fuel oil tanks: per pattern one hold and one deck container weight (20 ft and 40 ft alike).</summary>
	public class RV5_Design_Container : StandardDesignLoadCombinationsPage
	{
		/// <summary>
		/// The public settable properties are what the grid lists and edits; a new page starts at
		/// zero and false.
		/// </summary>
		public class PageInput
		{
			public int ContainersInStackHold { get; set; }
			public double ContainerWeightHold { get; set; }
			public double ContainerWeightDeck { get; set; }
			public bool WaterBallastTanksPoFilled { get; set; }
			public bool WaterBallastTanksSbFilled { get; set; }
			public bool FuelOilTanksFilled { get; set; }
		}
		/// <summary>
		/// Readonly, so it stays the same object the grid edits.
		/// </summary>
		public readonly PageInput Input;

		public RV5_Design_Container(EditCompartmentController ctrl, CargoRegionEnum cargoRegion, bool irregular) : this(ctrl, cargoRegion, new PageInput()) { }
		/// <summary>
		/// A constructor initializer can't both create an object and keep it, so this overload
		/// receives the new PageInput and passes that one instance to both the base grid and the
		/// field.
		/// </summary>
		private RV5_Design_Container(EditCompartmentController ctrl, CargoRegionEnum cargoRegion, PageInput input) : base(ctrl, cargoRegion, input) { Input = input; }

		public int GetContainersInStackHold() => Input.ContainersInStackHold;
		/// <summary>
		/// Every call returns the single hold weight from the input, whatever the argument.
		/// </summary>
		public double GetContainerWeightHold(int p) => Input.ContainerWeightHold;
		public double GetContainerWeightDeck(int p) => Input.ContainerWeightDeck;
		/// <summary>
		/// True if the grid box is ticked or the base AreWaterBallastTanksFilled reports true for
		/// the same argument. For example, an unticked box with a base result of true gives true.
		/// Ticking can only add filled tanks, never clear what the base reports.
		/// </summary>
		public bool AreWaterBallastTanksPoFilled(int p) => Input.WaterBallastTanksPoFilled || AreWaterBallastTanksFilled(p);
		public bool AreWaterBallastTanksSbFilled(int p) => Input.WaterBallastTanksSbFilled || AreWaterBallastTanksFilled(p);
		/// <summary>
		/// Unlike the ballast getters, this reads only the grid value, with no base check.
		/// </summary>
		public bool AreFuelOilTanksFilled(int p) => Input.FuelOilTanksFilled;
	}

	/// <summary>Container holds with fuel oil tanks under a bay.</summary>
	public class RV5_Design_ContainerHFO : StandardDesignLoadCombinationsPage
	{
		public class PageInput
		{
			public double FuelOilDensity { get; set; }
			public double ContainerWeight20FtHold { get; set; }
			public double ContainerWeight40FtHold { get; set; }
			public int ContainersInStackHoldOther { get; set; }
			public int ContainersInStackHoldFoBay { get; set; }
			public double ContainerWeight20FtDeck { get; set; }
			public double ContainerWeight40FtDeck { get; set; }
			/// <summary>
			/// Defaults to FuelOil, so GetFuelOilTankContent swaps in LflFuel when isLfl is true.
			/// Any other content chosen in the grid is returned unchanged as its int value,
			/// whatever isLfl is.
			/// </summary>
			public CompLoadTypeEnum FuelOilTankContent { get; set; } = CompLoadTypeEnum.FuelOil;
		}
		public readonly PageInput Input;

		public RV5_Design_ContainerHFO(EditCompartmentController ctrl, CargoRegionEnum cargoRegion, bool irregular, int indexOfBayAboveFuelOilTanks)
			: this(ctrl, cargoRegion, new PageInput()) { }
		private RV5_Design_ContainerHFO(EditCompartmentController ctrl, CargoRegionEnum cargoRegion, PageInput input) : base(ctrl, cargoRegion, input) { Input = input; }

		public double GetFuelOilDensity() => Input.FuelOilDensity;
		public double GetContainerWeight20FtHold() => Input.ContainerWeight20FtHold;
		public double GetContainerWeight40FtHold() => Input.ContainerWeight40FtHold;
		public int GetContainersInStackHoldOther() => Input.ContainersInStackHoldOther;
		public int GetContainersInStackHoldFoBay() => Input.ContainersInStackHoldFoBay;
		public double GetContainerWeight20FtDeck() => Input.ContainerWeight20FtDeck;
		public double GetContainerWeight40FtDeck() => Input.ContainerWeight40FtDeck;
		/// <summary>Light fuel (LFL) replaces fuel oil where the rules apply it.</summary>
		public int GetFuelOilTankContent(int p, int yIndex, bool isLfl) =>
			(int)(isLfl && Input.FuelOilTankContent == CompLoadTypeEnum.FuelOil ? CompLoadTypeEnum.LflFuel : Input.FuelOilTankContent);
	}

	/// <summary>Fatigue of container holds with fuel gas tanks; no user defined accelerations or pressures.</summary>
	public class RV5_Fatigue_ContainerGasFuel : StandardDesignLoadCombinationsPage
	{
		/// <summary>
		/// Only 40 ft weights are asked here; the stack counts are split between the bay over the
		/// tanks and the other bays.
		/// </summary>
		public class PageInput
		{
			public double FuelGasDensity { get; set; }
			public double FuelGasVapourP { get; set; }
			public double ContainerWeight40FtHold { get; set; }
			public int ContainersInStackHoldOther { get; set; }
			public int ContainersInStackHoldFoBay { get; set; }
			public double ContainerWeight40FtDeck { get; set; }
		}
		public readonly PageInput Input;

		public RV5_Fatigue_ContainerGasFuel(EditCompartmentController ctrl, CargoRegionEnum cargoRegion, bool irregular, int indexOfBayAboveFuelGasTank)
			: this(ctrl, cargoRegion, new PageInput()) { }
		private RV5_Fatigue_ContainerGasFuel(EditCompartmentController ctrl, CargoRegionEnum cargoRegion, PageInput input) : base(ctrl, cargoRegion, input) { Input = input; }

		public double GetFuelGasDensity() => Input.FuelGasDensity;
		public double GetFuelGasVapourP() => Input.FuelGasVapourP;
		public double GetContainerWeight40FtHold() => Input.ContainerWeight40FtHold;
		public int GetContainersInStackHoldOther() => Input.ContainersInStackHoldOther;
		public int GetContainersInStackHoldFoBay() => Input.ContainersInStackHoldFoBay;
		public double GetContainerWeight40FtDeck() => Input.ContainerWeight40FtDeck;
		/// <summary>
		/// Returns null rather than an empty object, meaning no accelerations are given.
		/// </summary>
		public GALRETOCommand_PrescriptiveLoads.AccelerationsInterface UserDefinedAccelerations() => null;
		public GALRETOCommand_PrescriptiveLoads.DynamicPressureInterface UserDefinedPressure() => null;
		/// <summary>
		/// Always the FuelGas value cast to int; the grid can't change it.
		/// </summary>
		public int GetFuelGasTankContent() => (int)CompLoadTypeEnum.FuelGas;
	}
}
