/*
 * Drives the main window: it checks out a licence at start-up, checks it back in when the
 * application exits, owns the tab view models and carries out the menu commands that create, open,
 * import, save and run a model. Model data lives in the DataStore singleton. This class tracks the
 * file name and path the model is saved under, along with flags for whether a model is loaded,
 * valid, or imported from FEM but not yet saved; these flags gate Save and Run. Log messages are
 * posted to the window's dispatcher and kept as a rolling list shown newest first. The ICCP tab is
 * added or removed when message-bus notifications say sections have changed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Forms.VisualStyles;
using System.Windows.Input;

using SyteLio.GUI.DataAccess;
using SyteLio.GUI.DataTypes.Mesh;
using SyteLio.GUI.Logging;
using SyteLio.GUI.Utilities.DotNet;
using SyteLio.GUI.Utilities.ExecuteProcess;

using FrazerNash.Utilities.Wpf.Commands;
using FrazerNash.Utilities.Wpf.MvvM;

using OBBEBEX.One.Licensing;
using OBBEBEX.One.Licensing.ServiceFactory;

using SyteLio.GUI.Utilities.ViewModel;
using SyteLio.GUI.ViewModels;
using SyteLio.GUI.Utilities.Messaging;
using SyteLio.GUI.ViewModels.TabViewModels;

namespace SyteLio.GUI.ViewModels
{
	class MainWindowViewModel : ObservableObject
	{

		#region Classes, Enums, etc
		private static readonly ILogger logger = LoggingManager.GetLogger(typeof(MainWindowViewModel));
		#endregion
		#region Fields
		/// <summary>
		/// Static so that the static OnExit handler can check in the same licence; it holds -1
		/// after a failed checkout.
		/// </summary>
		private static long licenceHandle;
		/// <summary>
		/// Holds the thread returned by ExecuteProcess.Execute for the latest solver run; RunModel
		/// checks IsAlive so it will not start a second run alongside it.
		/// </summary>
		private Thread solverThread;

		#endregion
		#region Properties
		/// <summary>
		/// Recomputed from MeshValidation.IsMeshValid on each save and each run attempt; RunEnabled
		/// depends on it.
		/// </summary>
		private bool modelIsValid;
		public bool ModelIsValid
		{
			get
			{
				return modelIsValid;
			}
		}

		/// <summary>
		/// True from a successful FEM import until Save or Save As, and RunModel refuses to run
		/// while it is set.
		/// </summary>
		private bool femNotSavedAsDat;
		/// <summary>
		/// Null when the registry lookup in Initialise finds nothing, which makes XtractInstalled
		/// false.
		/// </summary>
		private string xtractExeFilePath;
		public bool XtractInstalled
		{
			get
			{
				return xtractExeFilePath != null;
			}

		}

		private string modelFileNameWithoutExtension;
		public string ModelTitle
		{
			get
			{
				return "SyteLio: " + modelFileNameWithoutExtension;
			}
		}

		private ObservableCollection<TabViewModelBase> tabs;
		public ObservableCollection<TabViewModelBase> Tabs
		{
			get
			{
				return tabs;
			}
		}

		public bool SaveEnabled
		{
			get
			{
				// Depends only on the path, so a failed open or import, which falls back to
				// NewModel, disables saving again.
				return modelFileNameAndPath != null;
			}
		}

		public bool RunEnabled
		{
			get
			{
				return modelIsValid && !modelSolverIsRunning;
			}
		}
		#endregion
		#region Commands
		public ICommand NewModelCommand { get; }
		public ICommand OpenModelCommand { get; }
		public ICommand SaveModelCommand { get; }
		public ICommand SaveAsModelCommand { get; }
		public ICommand RunModelCommand { get; }
		public ICommand RunXtractCommand { get; }
		public ICommand ImportFEMCommand { get; }
		public ICommand ExitCommand { get; }
		public ICommand AboutCommand { get; }
		public ICommand HelpCommand { get; }
		public ICommand LicencesCommand { get; }

		#endregion

		#region Constructor and initialisation
		public MainWindowViewModel(MainWindow mainWindow)
		{
			MainWindow = mainWindow;

			// The handler and licence handle are static, so check-in is tied to application exit
			// rather than to this instance.
			Application.Current.Exit += OnExit;

			messages = new List<string>();
			// Each log message is posted to the window's dispatcher with BeginInvoke, so messages
			// and MessageString only change on the UI thread.
			Action<string> action = message => MainWindow.Dispatcher.BeginInvoke(new Action(() => UpdateMessages(message)));
			LoggingManager.Setup(action);
			logger.Info("Welcome to SyteLio");
			logger.Info("Please refer to \"Help - Licences\" for NLog and Oxyplot licensing credits.");

			logger.Info($"Software version is {GlobalConstants.Version.ToString()}");

			GetDotNetVersion.Get45PlusFromRegistry();
			// A failed checkout leaves the handle at -1 and asks the main window to close.
			if (!CheckOutLicence(out licenceHandle))
			{	// Invalid licence
				logger.Error("Invalid Licence");
				MainWindow.Close();
			}

			Initialise();

			NewModelCommand = new RelayCommand(o => NewModel());
			OpenModelCommand = new RelayCommand(o => OpenModelFiles());
			SaveModelCommand = new RelayCommand(o => SaveModelFiles());
			SaveAsModelCommand = new RelayCommand(o => SaveModelFilesAs());
			ExitCommand = new RelayCommand(o => Exit());
			RunModelCommand = new RelayCommand(o => RunModel());
			RunXtractCommand = new RelayCommand(o => RunXtract());
			ImportFEMCommand = new RelayCommand(o => ImportFEM());
			AboutCommand = new RelayCommand(o=> displayAbout());
			HelpCommand = new RelayCommand(o => displayHelp());
			LicencesCommand = new RelayCommand(o => displayLicences());

			// Subscribes last, after Initialise has created the tab view models that SetTabs adds
			// or removes when "SectionMaterialChanged" arrives.
			MessageBus.Instance.Subscribe<MessageBusMsgArgs>(ProcessMessage);
		}

		private static void OnExit(object sender, EventArgs e)
		{
			// A failed check-in is only logged, because the application is already exiting.
			bool b = CheckInLicence(licenceHandle);
			if (b)
			{	// Licence checked in OK.
				logger.Info("Licence checked in");
				return;
			}
			logger.Warning("Licence check in failed");
		}

		private void Initialise()
		{
			// RunXtract relies on this path, which is looked up once here and not refreshed later.
			xtractExeFilePath = ObbebexXtract.GetXtractFilePathFromRegistry();
			if (xtractExeFilePath == null)
			{
				logger.Info("Sesam Xtract not found.");
			}

			DataStore.Instance.Initialise();
			geometryTabVM = new GeometryTabVM();
			solverTabVM = new SolverTabVM();
			materialTabVM = new MaterialsTabVM();
			// The ICCP tab view model is created once but left out of the initial tab list;
			// AddIccpTab and RemoveIccpTab insert and remove this same instance, so its state
			// survives being hidden.
			iccpTabVM = new IccpTabVM();

			tabs = new ObservableCollection<TabViewModelBase>
			{
				geometryTabVM,
				solverTabVM,
				materialTabVM,
			};

			modelSolverIsRunning = false;

			modelLoaded = false;
			modelIsValid = false;
			femNotSavedAsDat = false;
			modelFileNameWithoutExtension = "";
		}

		private void displayAbout()
		{
			string name = GlobalConstants.Identity.Name;
			string version = GlobalConstants.Identity.Version.ToString();
			string buildDate = "Built on " + GlobalConstants.BuildDate.ToShortDateString();

			// Shows the name, version and build date on three lines in a WinForms message box.
			System.Windows.Forms.MessageBox.Show(string.Format(GlobalConstants.DefaultCulture, "{0}\n{1}\n{2}", name, version, buildDate), "About SyteLio", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information, System.Windows.Forms.MessageBoxDefaultButton.Button1);
		}

		private void displayHelp()
		{
			try
			{
				using (Process fileopener = new Process())
				{
					fileopener.StartInfo.FileName = GlobalConstants.HelpFilePath;
					// UseShellExecute lets the shell open the file with whatever application is
					// registered for its type.
					fileopener.StartInfo.UseShellExecute = true;
					fileopener.Start();
				}
			}
			catch (Exception e)
			{
				logger.Error($"An error displaying help information.");
				logger.Trace(e.Message);
			}
		}

		private void displayLicences()
		{
			try
			{
				using (Process fileopener = new Process())
				{
					// Opens the third-party licence file the same way displayHelp opens the help
					// file; any failure is logged, not thrown.
					fileopener.StartInfo.FileName = GlobalConstants.ExternalLicencesFilePath;
					fileopener.StartInfo.UseShellExecute = true;
					fileopener.Start();
				}
			}
			catch (Exception e)
			{
				logger.Error($"An error displaying licence information.");
				logger.Trace(e.Message);
			}
		}


		private void ProcessMessage(MessageBusMsgArgs msgArgs)
		{
			// Only "SectionMaterialChanged" is handled; any other message name, such as "New Model
			// Loaded", is ignored here.
			switch (msgArgs.messageName)
			{
				case "SectionMaterialChanged":
					SetTabs();
					break;
				default:
					break;
			}
		}
		#endregion
		#region Private methods
		/// <summary>
		/// Refresh the entire view of the model files.  This will be expensive.
		/// When data is being read in from the model files
		/// When data is being initialised
		/// </summary>
		private void RefreshView()
		{
			SetTabs();

			OnPropertyChanged(() => ModelTitle);
			OnPropertyChanged(() => SaveEnabled);
		}

		public void SetTabs()
		{
			// The ICCP tab is shown exactly when at least one section in the data store has
			// IsIccpAnode set; turning the last such section off removes the tab on the next
			// change message.
			if (DataStore.Instance.Sections.Where(d => d.IsIccpAnode).Count() > 0)
			{
				AddIccpTab();
			}
			else
			{
				RemoveIccpTab();
			}
		}

		private void AddIccpTab()
		{
			// Returns early if an ICCP tab is already present, so repeated calls never add a
			// second copy.
			foreach (TabViewModelBase tab in Tabs)
			{
				if (tab is IccpTabVM)
				{
					return;
				}
			}
			logger.Trace($"ICCP Anode detected.  Iccp functionality enabled.");
			Tabs.Add(iccpTabVM);
			OnPropertyChanged(() => Tabs);
		}
		private void RemoveIccpTab()
		{
			// Walks backwards so RemoveAt does not shift items that have not yet been checked;
			// every ICCP tab found is removed.
			for (int i = Tabs.Count - 1; i >= 0; i--)
			{
				if (Tabs[i] is IccpTabVM)
				{
					logger.Trace($"There are no ICCP Anodes.  Iccp functionality has been disabled.");
					Tabs.RemoveAt(i);
					OnPropertyChanged(() => Tabs);
				}
			}
		}
		#endregion
		#region Commands
		public MainWindow MainWindow { get; set; }

		private GeometryTabVM geometryTabVM;
		private SolverTabVM solverTabVM;
		private MaterialsTabVM materialTabVM;
		private IccpTabVM iccpTabVM;

		private bool modelSolverIsRunning;
		private bool modelLoaded;
		private string modelFileNameAndPath, modelFilePath;
		private List<string> messages;

		private void NewModel()
		{
			// The prompt only appears after a successful load. After a failed open or import,
			// modelLoaded is already false, so the fallback call here skips the prompt.
			if (modelLoaded)
			{
				var result = System.Windows.Forms.MessageBox.Show($"Existing model data will be replaced", "Warning", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning);
				if (result.Equals(System.Windows.Forms.DialogResult.Cancel))
				{
					return;
				}
			}
			// With the path cleared, Save and Save As log that no model is defined until one is
			// opened or imported; the null name leaves the title as "SyteLio: ".
			modelFileNameAndPath = null;
			modelFilePath = null;
			modelFileNameWithoutExtension = null;
			DataStore.Instance.Initialise();

			RefreshView();
			// Published only after the data store is reset and the tabs refreshed, so subscribers
			// see the empty model.
			MessageBus.Instance.Publish(new MessageBusMsgArgs(this, "New Model Loaded"));

			// These flags are cleared last, which also undoes femNotSavedAsDat when this is called
			// as the fallback for a failed import.
			modelLoaded = false;
			femNotSavedAsDat = false;

		}

		/// <summary>
		/// Read in Original GUI *.txt files and convert to latest model .dat file
		/// </summary>
		private void OpenModelFiles()
		{
			if (modelLoaded)
			{
				var result = System.Windows.Forms.MessageBox.Show($"Existing model data will be replaced", "Warning", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning);
				if (result.Equals(System.Windows.Forms.DialogResult.Cancel))
				{
					return;
				}
			}

			System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
			openFileDialog.Filter = "Mesh data files (*.dat)|*.dat";
			var result1 = openFileDialog.ShowDialog();

			if (result1 != System.Windows.Forms.DialogResult.OK)
			{
				return;
			}
			femNotSavedAsDat = false;

			// The name is stored without its extension; for example, D:\runs\hull.dat gives path
			// D:\runs, name hull and modelFileNameAndPath D:\runs\hull, which is what
			// ReadInRemusData and WriteOutRemusData receive.
			modelFileNameWithoutExtension = Path.GetFileNameWithoutExtension(openFileDialog.FileName);
			modelFilePath = Path.GetDirectoryName(openFileDialog.FileName);
			modelFileNameAndPath = Path.Combine(modelFilePath, modelFileNameWithoutExtension);

			// A false result falls back to NewModel, which clears the names that were just set.
			modelLoaded = DataStore.Instance.ReadInRemusData(modelFileNameAndPath);
			if (!modelLoaded)
			{
				logger.Warning($"Model \"{modelFileNameWithoutExtension}\" invalid.");
				NewModel();
				return;
			}

			logger.Trace($"Model \"{modelFileNameWithoutExtension}\" loaded.");

			RefreshView();
			MessageBus.Instance.Publish(new MessageBusMsgArgs(this, "New Model Loaded"));
		}

		private void SaveModelFiles()
		{
			if (ModelExistsForSave())
			{
				DataStore.Instance.WriteOutRemusData(modelFileNameAndPath);

				// Validity is rechecked after every save, and ModelIsValid and RunEnabled are
				// raised so the Run command reflects it.
				modelIsValid = MeshValidation.IsMeshValid();
				if (modelIsValid)
				{
					logger.Trace($"Model is valid.");
				}
				else
				{
					logger.Warning($"Model is invalid.");
				}
				OnPropertyChanged(() => ModelIsValid);
				OnPropertyChanged(() => RunEnabled);
				logger.Info($"Model \"{modelFileNameWithoutExtension}\" saved.");
				femNotSavedAsDat = false;
			}
		}

		private void SaveModelFilesAs()
		{
			if (ModelExistsForSave())
			{
				// Create a save file dialog and get the model file to save
				System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();
				saveFileDialog.Filter = "Model files (*.dat)|*.dat";
				saveFileDialog.Title = "Select model name and save all related files";
				// The dialog result is not checked; if the user cancels, FileName stays empty and
				// the block below is skipped.
				saveFileDialog.ShowDialog();
				if (saveFileDialog.FileName != "")
				{
					modelFileNameWithoutExtension = Path.GetFileNameWithoutExtension(saveFileDialog.FileName);
					modelFilePath = Path.GetDirectoryName(saveFileDialog.FileName);
					// The new names replace the old ones before the write, so later Save calls go
					// to the new location and the title changes.
					modelFileNameAndPath = Path.Combine(modelFilePath, modelFileNameWithoutExtension);

					DataStore.Instance.WriteOutRemusData(modelFileNameAndPath);

					modelIsValid = MeshValidation.IsMeshValid();
					if (modelIsValid)
					{
						logger.Trace($"Model is valid.");
					}
					else
					{
						logger.Warning($"Model is invalid.");
					}
					OnPropertyChanged(() => ModelIsValid);
					OnPropertyChanged(() => RunEnabled);
					logger.Info($"Model \"{modelFileNameWithoutExtension}\" saved.");

					femNotSavedAsDat = false;

					OnPropertyChanged(() => SaveEnabled);
					OnPropertyChanged(() => ModelTitle);
				}
			}
		}

		private void RunModel()
		{
			// An imported FEM mesh must be saved first. After that, validity is checked again on
			// every run attempt, even if a save has just checked it.
			if (femNotSavedAsDat)
			{
				logger.Warning($"Cannot run model \"{modelFileNameWithoutExtension}\".  Model has not been saved.");
				return;
			}
			modelIsValid = MeshValidation.IsMeshValid();
			OnPropertyChanged(() => ModelIsValid);
			OnPropertyChanged(() => RunEnabled);
			if (!modelIsValid)
			{
				logger.Warning($"Cannot run model \"{modelFileNameWithoutExtension}\".  Model is invalid.");
				return;
			}

			bool abort = false;
			// Each limit from GlobalConstants is checked and logged before the run is aborted, so
			// the user sees every problem at once; the combined-length check is skipped when the
			// directory alone is already too long.
			if (modelFileNameWithoutExtension.Count() > GlobalConstants.MaxAnalysisNameLengthForSolver)
			{
				logger.Warning($"File name {modelFileNameWithoutExtension} exceeds maximum permissible length of {GlobalConstants.MaxAnalysisNameLengthForSolver}");
				abort = true;
			}
			if (modelFilePath.Count() > GlobalConstants.MaxAnalysisDirLengthForSolver)
			{
				logger.Warning($"Directory path {modelFilePath} exceeds maximum permissible length of {GlobalConstants.MaxAnalysisDirLengthForSolver}");
				abort = true;
			}
			else if (modelFileNameWithoutExtension.Count() + modelFilePath.Count() > GlobalConstants.MaxAnalysisFullPathLengthForSolver)
			{
				logger.Warning($"Combined length of File name {modelFileNameWithoutExtension} and Directory name {modelFilePath} exceeds maximum permissible length of {GlobalConstants.MaxAnalysisFullPathLengthForSolver}");
				abort = true;
			}
			if (abort)
			{
				logger.Warning($"Run aborted - Check warnings");
				return;
			}

			string analysisName = modelFileNameWithoutExtension;
			// Only one solver thread runs at a time; a live thread blocks the request with an info
			// message rather than queueing it.
			if (solverThread != null && solverThread.IsAlive == true)
			{
				logger.Info("Solver is already running");
				return;
			}
			else
			{
				solverThread = ExecuteProcess.Execute(analysisName, modelFilePath);
			}
		}

		private void RunXtract()
		{
			// Results are expected in the model directory as final_<name>.vtf; for example, model
			// hull looks for final_hull.vtf.
			string analysisName = modelFileNameWithoutExtension + ".vtf";

			string resultsFilePath = modelFilePath + "\\final_" + analysisName;
			bool fileExists = File.Exists(resultsFilePath);
			if (!fileExists)
			{
				logger.Warning("There are no model results to display in Xtract.");
				return;
			}

			// Checks that a registry path was found and that the executable still exists at that
			// path.
			if (!XtractInstalled || !File.Exists(xtractExeFilePath))
			{
				logger.Warning($"Xtract application not found.");
				return;
			}

			var startInfo = new ProcessStartInfo();
			startInfo.Arguments = "\"" + resultsFilePath + "\"";
			startInfo.FileName = xtractExeFilePath;
			startInfo.WorkingDirectory = modelFilePath;

			try
			{
				// The viewer is started and its Process object disposed at once; the method does
				// not wait for the viewer to exit.
				using (var process = Process.Start(startInfo))
				{
				}
			}
			catch (Exception e)
			{
				logger.Error("An error occured starting Xtract.");
				logger.Trace(e.Message);
			}

		}

		private void ImportFEM()
		{
			if (modelLoaded)
			{
				var result = System.Windows.Forms.MessageBox.Show($"Existing model data will be replaced", "Warning", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning);
				if (result.Equals(System.Windows.Forms.DialogResult.Cancel))
				{
					return;
				}
			}

			System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog();
			openFileDialog.Filter = "SESAM FEM Mesh files (*.fem)|*.fem";
			var result1 = openFileDialog.ShowDialog();

			if (result1 != System.Windows.Forms.DialogResult.OK)
			{
				return;
			}

			// The names come from the .fem file, so a later Save writes under the same base name
			// in that file's directory, while the import itself is given the full file name with
			// its extension.
			modelFileNameWithoutExtension = Path.GetFileNameWithoutExtension(openFileDialog.FileName);
			modelFilePath = Path.GetDirectoryName(openFileDialog.FileName);
			modelFileNameAndPath = Path.Combine(modelFilePath, modelFileNameWithoutExtension);

			modelLoaded = DataStore.Instance.ImportFEMMeshData(openFileDialog.FileName);
			if (!modelLoaded)
			{
				logger.Warning($"FEM Mesh \"{modelFileNameWithoutExtension}\" invalid.");
				NewModel();
				return;
			}
			logger.Trace($"FEM Mesh data loaded");
			RefreshView();
			MessageBus.Instance.Publish(new MessageBusMsgArgs(this, "New Model Loaded"));
			// Set only after a successful import, so RunModel refuses to run until Save or Save As
			// clears it.
			femNotSavedAsDat = true;
		}

		private void Exit()
		{
			// With no model loaded, the window closes without a prompt.
			if (modelLoaded)
			{
				var result = System.Windows.Forms.MessageBox.Show($"All unsaved model data will be lost", "Warning", System.Windows.Forms.MessageBoxButtons.OKCancel, System.Windows.Forms.MessageBoxIcon.Warning);
				if (result.Equals(System.Windows.Forms.DialogResult.Cancel))
				{
					return;
				}
			}
			MainWindow.Close();
		}


		#endregion

		#region Licencing
		private static bool CheckOutLicence(out long handle)
		{
			var licensingService = LicenseServiceFactory.BuildLicensingService();
			try
			{
				// Checkout is keyed on the application name and the build date as a float, both
				// taken from GlobalConstants.
				handle = licensingService.CheckOut(GlobalConstants.LicenceApplicationName, GlobalConstants.BuildDateForLicenceAsFloat);
				logger.Info($"Licence checked out for {GlobalConstants.LicenceApplicationName}, {GlobalConstants.BuildDateForLicenceText}");
				long d = licensingService.DaysLeft(handle);

				// Zero days left still returns true after the error box; fewer than 30 days only
				// logs a warning.
				if (d == 0)
				{
					logger.Warning($"Zero days left on {GlobalConstants.LicenceApplicationName} licence");
					System.Windows.Forms.MessageBox.Show($"Zero days left on SyteLio licence.", "SyteLio Licence Error",
						System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error,
						System.Windows.Forms.MessageBoxDefaultButton.Button1);
				}
				else if (d < 30)
				{
					logger.Warning($"Only {d} days left on {GlobalConstants.LicenceApplicationName} licence");
				}
				else
				{
					logger.Info($"{d} days left on {GlobalConstants.LicenceApplicationName} licence");

				}

				string hostId = licensingService.FlexLMHostId;
				return true;
			}
			catch (LicensingException le)
			{
				logger.Error(@"Licence error: {0}", le.Message);
				logger.Error(le.DetailedErrorInfo);
				System.Windows.Forms.MessageBox.Show(le.DetailedErrorInfo, "SyteLio Licence Error",
					System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error,
					System.Windows.Forms.MessageBoxDefaultButton.Button1);
				// Any failure gives handle -1 and false, but only a LicensingException shows its
				// detailed information in a message box.
				handle = -1;
				return false;
			}
			catch (Exception e)
			{
				logger.Error(@"Licence error: {0}", e.Message);
				handle = -1;
				return false;
			}
		}

		private static bool CheckInLicence(long handle)
		{
			var licensingService = LicenseServiceFactory.BuildLicensingService();
			try
			{
				licensingService.CheckIn(handle);
				return true;
			}
			catch (LicensingException le)
			{
				logger.Error(@"Licence error: {0}", le.Message);
				logger.Error(le.DetailedErrorInfo);
				return false;
			}
			catch (Exception e)
			{
				logger.Error(@"Licence error: {0}", e.Message);
				return false;
			}
		}


		#endregion

		#region Message logging
		public string MessageString
		{
			get
			{
				// Rebuilt on every read by concatenation, newest message first, with each message
				// ending in CRLF.
				string s = "";
				for (int i = messages.Count - 1; i >= 0; i--)
				{
					s += messages[i] + "\r\n";
				}
				return s;
			}
		}

		private void UpdateMessages(string message)
		{
			messages.Add(message);
			// Caps the history at 500 entries by dropping the oldest one, so the 501st message
			// evicts the first.
			if (messages.Count > 500)
			{
				messages.RemoveAt(0);
			}
			OnPropertyChanged(() => MessageString);
		}
		#endregion

		#region Private methods
		private bool ModelExistsForSave()
		{
			// Shared guard for Save and Save As; returning false skips writing, validation and the
			// saved message.
			if (modelFileNameAndPath == null)
			{
				logger.Info("No model defined. Nothing to save.");
				return false;
			}
			return true;
		}
		#endregion

	}
}
