/*
 * Lets the user import a classic-format vessel into a new workspace from the ribbon's application
 * menu. Browsing to a folder asks the shared ImportFromClassicViewModel to list its vessels.
 * Picking a list entry stores the entry's relative path in the view model and fills in the vessel
 * ID. Every text or selection change re-evaluates whether Import can be pressed. Import checks the
 * names, replaces the current workspace with a new project, shows ImportProgress on the same view
 * model, and on success announces the loaded workspace and clears its undo history.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;
using WorkspaceChangeAction = GALDALOR.Commons.Plugin.Messages.WorkspaceChangeAction;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.FrameTable.Plugin.Commands;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Commands;
using GALDALOR.Nauticus.Hull.ApplicationMenu.ViewModel;
using GALDALOR.Nauticus.ShipData.Plugin.Commands;
using GALDALOR.Sesam.Commons.ApplicationCore;
using TextBox = System.Windows.Controls.TextBox;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using DialogResult = System.Windows.Forms.DialogResult;


namespace GALDALOR.Nauticus.Hull.ApplicationMenu.UserControls {
	/// <summary>
	/// Interaction logic for ImportFromClassicControl.xaml
	/// </summary>
	public partial class ImportFromClassicControl : UserControl {

		/// <summary>
		/// Resolved once from ServiceContainer in the constructor and kept for the control's
		/// lifetime.
		/// </summary>
		private readonly IWorkspaceService WorkspaceService;
		private readonly IPluginStorageService PluginStorageService;
		private readonly IPluginService PluginService;
		private readonly IEventAggregator EventAggregator;
		/// <summary>
		/// Carries the WorkspaceName and VesselID values that ProjectNewFromVessel reads, so Import
		/// sets them before calling it.
		/// </summary>
		private readonly ApplicationMenuCommands _appCommands = new ApplicationMenuCommands();
		private readonly ImportFromClassicViewModel _impViewModel;
		private readonly ShipDataCommands _shipCommands;
		private readonly FrameTableCommands _frameCommands;
		/// <summary>
		/// Set after the first lookup of the combo box's inner text box, so its input filter is
		/// attached at most once, even if the lookup found nothing.
		/// </summary>
		private bool _gotVesselTxtBox;
		/// <summary>
		/// Invalid file-name characters. They are checked per keystroke in both inputs and checked
		/// again in Import on the full strings.
		/// </summary>
		private static readonly char[] SpecialChars = Path.GetInvalidFileNameChars();

		public ImportFromClassicControl() {
			InitializeComponent();
			WorkspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
			PluginService = ServiceContainer.Current.Resolve<IPluginService>();
			PluginStorageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
			EventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
			_shipCommands = new ShipDataCommands();
			_frameCommands = new FrameTableCommands(EventAggregator, WorkspaceService, PluginStorageService);

			// The view model is both the XAML binding source and the state that ImportProgress
			// later runs the import from.
			_impViewModel = new ImportFromClassicViewModel();
            DataContext = _impViewModel;
            lstViewJobs.SelectedIndex = -1;
		}

		/// <summary>
		/// Runs when the control is loaded: refreshes the known vessels and sets the Import
		/// button's enabled state.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e) {
            _impViewModel.GetExistingVessels();
			EnableDisableButtons();
		}


		/// <summary>
		/// The dialog's start folder is the typed folder if there is one. Otherwise it is the last
		/// classic vessel folder reported by ExportToClassic, and otherwise the client root.
		/// </summary>
		private void BtnBrowse_OnClick(object sender, ExecuteRoutedEventArgs e) {

			try {
				using (FolderBrowserDialog dlg = new FolderBrowserDialog()) {
					if (!System.String.IsNullOrWhiteSpace(txtVesselDir.Text)) {
						dlg.SelectedPath = txtVesselDir.Text;
					}
					else {
                        var lastDir = GALDALOR.Nauticus.Hull.CSA_Plugin.Commands.ExportToClassic.ClassicVesselFolder();
                        if (!System.String.IsNullOrWhiteSpace(lastDir))
                        {
                            dlg.SelectedPath = lastDir;
                        }
                        else
                        {
                            dlg.SelectedPath = PluginStorageService.ClientRoot;
						}
                        
					}
					dlg.Description = "Choose a folder and click OK to get the Nauticus Hull vessels";
					dlg.ShowNewFolderButton = false;
					// Vessels are listed only when the user confirms the dialog. Cancelling leaves
					// the folder text and the list unchanged.
					if (dlg.ShowDialog() == DialogResult.OK) {
						txtVesselDir.Text = dlg.SelectedPath;
						if (!String.IsNullOrEmpty(txtVesselDir.Text)) {
							_impViewModel.GetClassicVesselsInDirectory(txtVesselDir.Text);
						}
					}
				}
				// Closes and reopens the application menu, whether the dialog was confirmed or
				// cancelled.
				RelaunchBackstage();
			}
			catch (Exception exception) {
				LogService.Error(exception, true);
			}
		}

		private void BtnImport_OnClick(object sender, ExecuteRoutedEventArgs e) {

			try {
				// The wait cursor stays while the whole import runs, including the modal progress
				// window. The finally block resets it even if Import throws.
				Mouse.OverrideCursor = Cursors.Wait;
				Import(txtWorkspace.Text, cmbVesselID.Text);
				Mouse.OverrideCursor = null;
			}
			catch (Exception exception) {
				LogService.Error(exception, true);
			}
			finally {
				Mouse.OverrideCursor = null;
			}
		}

		/// <summary>
		/// Needs a workspace name, a vessel ID and a selected classic vessel. VesselFullName is
		/// only set by choosing an entry in the job list.
		/// </summary>
		private void Import(string workspacename, string vesselid) {
			if (!string.IsNullOrEmpty(workspacename) && !String.IsNullOrEmpty(vesselid) && !String.IsNullOrEmpty(_impViewModel.VesselFullName)) {
				// Check for invalid chars in both workspace and vesselid
				int idxWorkspace = workspacename.IndexOfAny(SpecialChars);
				// IndexOfAny returns -1 when no invalid character is present. For example, on
				// Windows "Ship:1" gives 4, because ':' is not allowed in file names, and the
				// warning is shown instead.
				int idxVesselId = vesselid.IndexOfAny(SpecialChars);
				if (idxWorkspace == -1 && idxVesselId == -1) {
					if (_appCommands.CanCloseWorkspace())
						_appCommands.CloseWorkspace();
					_appCommands.WorkspaceName = "";
					_appCommands.VesselID = "";
					_appCommands.WorkspaceName = workspacename;
					_appCommands.VesselID = vesselid;
					_appCommands.ProjectNewFromVessel();
					// If creating the project produced no current workspace, the import dialog is
					// never shown.
					if (WorkspaceService.CurrentWorkspace == null) return;
					_impViewModel.NewVesselId = vesselid;

					// Shares this control's view model, so the progress window starts the import
					// using the selected vessel and NewVesselId.
					var importProgress = new ImportProgress {
						DataContext = _impViewModel,
						Owner = Application.Current.MainWindow
					};
					bool? result = importProgress.ShowDialog();
					// The refresh runs unless the progress window reports failure. If it fails,
					// the inputs are kept so the user can retry.
					if (result != false) {
						// Refresh
						var ps = PluginService as GALDALOR.Commons.Plugin.Service.PluginService;
						// The refresh needs the concrete PluginService with at least one category.
						// Subscribers to WorkspaceLoaded are notified first, then the undo history
						// is cleared so it starts empty for the imported workspace.
						if (ps != null && ps.Categories.Any()) {
							var undoService = ps.Workspace.GetUndoRedoService();
							EventAggregator.Publish(new WorkspaceChanged(WorkspaceChangeAction.WorkspaceLoaded, ps.Workspace));
							if (undoService != null) {
								undoService.Clear();
							}
							if (result == true)
								Console.WriteLine("Import done.");
						}
						txtWorkspace.Text = "";
						cmbVesselID.Text = "";
						cmbVesselID.SelectedIndex = -1;
					}
					Mouse.OverrideCursor = null;
				}
				else {
					MessageBox.Show("Workspace or Vessel cannot contain special symbols", "Wrong Input", MessageBoxButton.OK, MessageBoxImage.Information);
				}
			}
			else {
				MessageBox.Show("Old VesselId, new vessel and workspace name must be defined.", "Wrong Input", MessageBoxButton.OK, MessageBoxImage.Information);
				// Run this to limit a apparent bug. When we wrote in the "Name of new vessel" in error, we apparently couldn't select
				// any vessel in the list, because the system believes we have not selected a Vessel to be opended/imported.
				RelaunchBackstage();
			}
		}

		/// <summary>
		/// Climbs the logical Parent chain until it reaches a Ribbon or leaves FrameworkElements.
		/// If no Ribbon is found, it does nothing.
		/// </summary>
		private void RelaunchBackstage() {
			DependencyObject obj = this.Parent;
			while (obj is FrameworkElement) {
				var ribbon = obj as Ribbon;
				if (ribbon != null)
					break;
				obj = ((FrameworkElement)obj).Parent;
			}
			var  fileRibbon = obj as Ribbon;
			if (fileRibbon != null) {
				fileRibbon.IsApplicationMenuOpen = false;
				// The reopen is queued at Loaded priority, so it happens after the close has been
				// processed rather than in the same pass.
				Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Loaded, new Action(() => {
					fileRibbon.IsApplicationMenuOpen = true;
				}));
			}
		}

		private void LstViewJobs_OnSelectionChanged(object sender, SelectionChangedEventArgs e) {
			// A null or non-WorkspaceInfo selection hides the input panel. A real entry supplies
			// the relative path used by Import and a suggested vessel ID.
			if (lstViewJobs.SelectedItem is WorkspaceInfo) {
				var v = (WorkspaceInfo) lstViewJobs.SelectedItem;
				_impViewModel.VesselFullName = v.RelPath;
				cmbVesselID.Text = v.Vessel;
                StkInput.Visibility = Visibility.Visible;
			} else {
				StkInput.Visibility = Visibility.Hidden;
			}
			EnableDisableButtons();
		}

		private void TxtVesselDir_OnTextChanged(object sender, TextChangedEventArgs e) {
		}

		private void CmbVesselID_OnTextChanged(object sender, TextChangedEventArgs e) {
			EnableDisableButtons();
		}


		private void txtWorkspace_TextChanged(object sender, TextChangedEventArgs e) {
			EnableDisableButtons();
		}

		private void EnableDisableButtons() {
			// Uses the same three non-empty checks as the start of Import.
			BtnImport.IsEnabled = !string.IsNullOrEmpty(cmbVesselID.Text) && !String.IsNullOrEmpty(txtWorkspace.Text) && !String.IsNullOrEmpty(_impViewModel.VesselFullName);
		}

		/// <summary>
		/// Enter imports with trimmed values and requires non-blank text. Import still rejects the
		/// request if no vessel has been selected.
		/// </summary>
		private void Text_OnPreviewKeyDown(object sender, KeyEventArgs e) {
			if (e.Key == Key.Enter) {
				if (!String.IsNullOrWhiteSpace(txtWorkspace.Text) && !String.IsNullOrWhiteSpace(cmbVesselID.Text)) {
					try {
						MouseCursor.SetBusyState();
						Import(txtWorkspace.Text.Trim(), cmbVesselID.Text.Trim());
					}
					catch (Exception exception) {
						LogService.Error("Fail to import. ", exception);
					}
				}else {
					// If one of the mandatory fields is empty, mark event as handled so that the import cannot be triggered
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// Allow only system approved characters 
		/// </summary>
		private void txtWorkspace_PreviewTextInput(object sender, TextCompositionEventArgs e) {
			// Marking the event handled discards the whole typed chunk if any character in it is
			// invalid.
			e.Handled = !AreAllValidChars(e.Text);
		}

		/// <summary>
		/// Allow only system approved characters in the editable part of the combo box
		/// </summary>
		private void cmbVesselTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e) {
			e.Handled = !AreAllValidChars(e.Text);
		}

		/// <summary>
		/// The editable text box of the combo box exists only inside its applied template, so it is
		/// looked up here rather than in the constructor.
		/// </summary>
		private void cmbVesselID_RequestBringIntoView(object sender, RequestBringIntoViewEventArgs e) {
			if (!_gotVesselTxtBox) {
				var textbox = cmbVesselID.Template.FindName("PART_EditableTextBox", cmbVesselID) as TextBox;
				if (textbox != null) {
					textbox.PreviewTextInput += cmbVesselTextBox_PreviewTextInput;
				}
				_gotVesselTxtBox = true;
			}
		}

		/// <summary>
		/// Check that all chars in input string are valid characters and not special system characters
		/// </summary>
		private bool AreAllValidChars(string text) {
			// Returns false at the first invalid character. An empty string returns true.
			var txt = text;
			foreach (var c in txt) {
				if (SpecialChars.Contains(c)) {
					return false;
				}
			}
			return true;
		}
	}
}
