/*
 * Holds one load combination dialog's model and its rule defaults, and persists the model as data
 * contract XML in the setup folder, in one file per model type, mid hold and cargo region.
 * Initialize must come first: it fixes the file name inputs, builds the defaults, loads the saved
 * model or falls back to defaults, then has the subclass build and fill the view.
 * UpdateAndSaveModel copies the view into the model and writes it. ResetToDefault only refreshes
 * the view and does not write. The tank presenter adds the ship's main dimensions and the mid
 * tank's bulkheads, and stores them before the base Initialize runs.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Controls;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
	/// <summary>
	/// Holds a load combination dialog's model and its rule defaults; the model the user saved last for the mid hold/tank and cargo
	/// region is read back from the setup folder (data contract XML), else the defaults are shown.
	/// </summary>
	public abstract class LoadCombinationPresenter<T> where T : class
	{
		public T Model { get; protected set; }
		public T DefaultModel { get; private set; }
		protected string SetupDirectory { get; private set; }
		protected int HoldNumber { get; private set; }
		/// <summary>
		/// Settable from outside, so changing it changes which file the next save writes.
		/// </summary>
		public CargoRegionEnum CargoRegion { get; set; }

		protected abstract T GetDefaultModel();
		protected abstract void InitializeView();
		protected abstract void UpdateModel();
		protected abstract void UpdateView();

		/// <summary>
		/// Named after the model type, hold number and region: T named TankModel with hold 3 gives
		/// TankModel_3_&lt;region&gt;.xml. There is no file at all when no setup folder was given.
		/// </summary>
		private string ModelFile => SetupDirectory == null ? null : Path.Combine(SetupDirectory, typeof(T).Name + "_" + HoldNumber + "_" + CargoRegion + ".xml");

		public void Initialize(string setupDirectory, int midHoldNumber, CargoRegionEnum cargoRegion)
		{
			// These must be set before GetDefaultModel and Load run, because the file name and the
			// defaults depend on them.
			SetupDirectory = setupDirectory;
			HoldNumber = midHoldNumber;
			CargoRegion = cargoRegion;
			DefaultModel = GetDefaultModel();
			// Model comes from its own GetDefaultModel call, not from DefaultModel, so edits to
			// Model leave DefaultModel as built unless the override returns a shared object.
			Model = Load() ?? GetDefaultModel();
			InitializeView();
			// InitializeView runs before UpdateView, so the controls exist by the time they are
			// filled.
			UpdateView();
		}

		private T Load()
		{
			// A missing file is not an error; the caller falls back to the defaults.
			if (ModelFile == null || !File.Exists(ModelFile))
				return null;
			try
			{
				using (var stream = File.OpenRead(ModelFile))
					return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
			}
			catch (SerializationException)
			{
				// An unreadable or mismatched XML file also falls back to the defaults. I/O errors
				// are not caught and reach the caller.
				return null;
			}
		}

		public void UpdateAndSaveModel()
		{
			// The view is copied into the model first, so the file holds what the user entered.
			// UpdateModel runs even when there is nowhere to save.
			UpdateModel();
			if (ModelFile == null)
				return;
			// The folder is created if needed, and File.Create overwrites any earlier save.
			Directory.CreateDirectory(SetupDirectory);
			using (var stream = File.Create(ModelFile))
				new DataContractSerializer(typeof(T)).WriteObject(stream, Model);
		}

		public void ResetToDefault()
		{
			// Nothing is written here, so the old file stays until the next UpdateAndSaveModel.
			Model = GetDefaultModel();
			UpdateView();
		}
	}

	public interface ILoadCombinationTankPresenter
	{
		ILoadCombinationTankModel ModelInterface { get; }
		void Initialize(EditCompartmentController ctrl, ShipData shipData, string setupDirectory, int midTankNo, CargoRegionEnum cargoRegion,
			double damagedDraught, double aftBulkheadPosition, double forwardBulkheadPosition);
	}

	public interface ILoadCombinationTankView
	{
		ILoadCombinationTankPresenter PresenterInterface { get; }
		bool DialogIsConfirmed(IWin32Window parentWindow);
	}

	public interface ILoadCombinationForTankViewControls
	{
		IDecimalControl CargoDensityControl { get; set; }
		IDecimalControl CargoPressureControl { get; set; }
		IDecimalControl AlsPoPressureControl { get; set; }
		IDecimalControl BallastDensityControl { get; set; }
		List<IDecimalExpressionControl> DraughtControl { get; }
		List<IDecimalExpressionControl> MetacentricHeightControl { get; }
		List<IDecimalExpressionControl> RollRadiusOfGyrationControl { get; }
		List<ILoadCaseControl> LoadCaseControl { get; }
		ITargetPositionsControl TargetPositionsControl { get; }
	}

	/// <summary>The tank dialogs' presenter: the main dimensions and the mid tank's bulkheads the rule defaults are worked out from.</summary>
	public abstract class LoadCombinationForTankPresenter<T> : LoadCombinationPresenter<T>, ILoadCombinationTankPresenter where T : LoadCombinationForTankModel
	{
		public abstract ILoadCombinationTankModel ModelInterface { get; }
		public EditCompartmentController GetEditCompartmentController { get; private set; }
		protected double RuleLength { get; private set; }
		protected double MouldedDepth { get; private set; }
		protected double MouldedBreadth { get; private set; }
		protected double ScantlingDraught { get; private set; }
		protected double MinimumBallastDraught { get; private set; }
		protected double DamagedDraught { get; private set; }
		protected double MidshipPosition { get; private set; }
		protected double AftBulkheadPosition { get; private set; }
		protected double ForwardBulkheadPosition { get; private set; }
		protected bool IsInitialized { get; private set; }

		/// <summary>Called from the presenters' constructors, before the view's controls exist; the view is filled in Initialize.</summary>
		protected void Initialized()
		{
			// IsInitialized is false from construction until Initialize below has filled the view.
			IsInitialized = false;
		}

		public void Initialize(EditCompartmentController ctrl, ShipData shipData, string setupDirectory, int midTankNo, CargoRegionEnum cargoRegion,
			double damagedDraught, double aftBulkheadPosition, double forwardBulkheadPosition)
		{
			GetEditCompartmentController = ctrl;
			RuleLength = shipData.GetShipL();
			MouldedDepth = shipData.GetShipD();
			MouldedBreadth = shipData.GetShipB();
			ScantlingDraught = shipData.GetShipT();
			shipData.GetShipMinimumBallastDraught(out var aft, out var fwd);
			// The smaller of the aft and forward minimum ballast draughts is used: aft 6.2 m and
			// forward 5.8 m give 5.8 m.
			MinimumBallastDraught = System.Math.Min(aft, fwd);
			DamagedDraught = damagedDraught;
			MidshipPosition = shipData.MidshipPosition;
			AftBulkheadPosition = aftBulkheadPosition;
			ForwardBulkheadPosition = forwardBulkheadPosition;
			// The dimensions and bulkhead positions above are set first, so they hold values when
			// GetDefaultModel, InitializeView and UpdateView run inside this call.
			Initialize(setupDirectory, midTankNo, cargoRegion);
			IsInitialized = true;
		}
	}
}
