/*
 * Provides a WinForms explorer window base and a plain controller for it. ExplorerFormBase keeps
 * one ExplorerControllerBase, assigned through the ExplorerController property after construction.
 * Its protected helpers go through that controller to open editor windows, to load or save
 * profiles from a file, the database or the default, and to change the active tool's state. Window
 * geometry is restored from registry preferences on load, and it is saved on closing only when the
 * controller allows the close. Unhandled app-domain exceptions are logged with the desktop
 * controller's user name and connection type.
 */
namespace GALDALOR.BRIX.Explorer.Win
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
    using GALDALOR.BRIX.Win.Toolbox;
    using GALDALOR.BRIX.Win.PLA;
	using GALDALOR.BRIX.Basis;

	/// <summary>
	/// Controller that adds only a component container to ExplorerControllerBase.
	/// </summary>
	public class ExplorerController : ExplorerControllerBase
	{
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The container goes to the base constructor so the controller can be sited in an
		/// externally managed container.
		/// </summary>
		public ExplorerController(System.ComponentModel.IContainer container)
			:
			base(container)
		{
			InitializeComponent();
		}

		public ExplorerController()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
	}

	public class ExplorerFormBase : System.Windows.Forms.Form, IDesktopForm
	{
		/// <summary>
		/// Both DesktopController and ExplorerController return this one field, so it must be set
		/// before any helper, the Closing handler or the exception handler runs.
		/// </summary>
		private ExplorerControllerBase _explorerController;
		private System.ComponentModel.Container components = null;

		public ExplorerFormBase()
		{
			InitializeComponent();
			// The subscription lasts for the app domain, and the handler reads DesktopController,
			// so it also depends on the controller having been set.
			AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Only the container created in InitializeComponent is disposed here, and the
				// controller is not disposed by this form.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Wiring Closing here routes every close of the form through ExplorerFormBase_Closing.
		/// </summary>
		private void InitializeComponent()
		{
			AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			ClientSize = new System.Drawing.Size(292, 271);
			this.Name = "ExplorerFormBase";
			this.Text = "ExplorerFormBase";
			this.Closing += new CancelEventHandler(ExplorerFormBase_Closing);
		}

		public virtual void Initialise()
		{
		}

		/// <summary>
		/// Returns the same controller as ExplorerController, typed as the IDesktopForm interface
		/// expects.
		/// </summary>
		public IDesktopController DesktopController
		{
			get
			{
				return _explorerController;
			}
		}

		public ExplorerControllerBase ExplorerController
		{
			get
			{
				return _explorerController;
			}
			set
			{
				_explorerController = value;
			}
		}

		protected Guid GetActiveToolId()
		{
			return this.ExplorerController.ToolContainer.ActiveToolId;
		}

		/// <summary>
		/// The type is named as "Namespace.Type,Assembly", and a fixed Guid is passed to
		/// CreateNewWindow as the window oid.
		/// </summary>
		protected void OpenProcessEditor()
		{
			string type = "GALDALOR.BRIX.Workflow.Win.ProcessEditorMain,GALDALOR.BRIX.Components.Win";
			Guid oid = new Guid("44D8572B-1D09-467c-81B4-CA28C68A9328");

			this.ExplorerController.CreateNewWindow(type, oid, null);
		}

		protected void OpenProfileEditor()
		{
			string type = "GALDALOR.BRIX.Explorer.Win.Editor.ProfileEditor,GALDALOR.BRIX.Components.Win";
			Guid oid = new Guid("54D8572C-1D09-467c-81B4-CA28C68A9328");

			this.ExplorerController.CreateNewWindow(type, oid, null);
		}

		/// <summary>
		/// The dialog starts at the controller's current profile file, and CheckFileExists rejects
		/// missing files before any load is tried. A failed load shows the controller's error text.
		/// </summary>
		protected void OpenProfileFromFile()
		{
			System.Windows.Forms.OpenFileDialog dlg = new System.Windows.Forms.OpenFileDialog();
			dlg.Filter = "Explorer profiles (*.xml)|*.xml|All Files (*.*)|*.*";
			dlg.FileName = this.ExplorerController.ProfileFileName;
			dlg.DefaultExt = ".xml";
			dlg.CheckFileExists = true;
			dlg.CheckPathExists = true;
			System.Windows.Forms.DialogResult result = dlg.ShowDialog();

			if (result == System.Windows.Forms.DialogResult.OK)
			{
				string errorMessage;
				if (!this.ExplorerController.LoadProfileFromFile(dlg.FileName, out errorMessage))
					System.Windows.Forms.MessageBox.Show("Could not open profile from file: " + errorMessage + ".");
			}

			dlg.Dispose();
		}

		/// <summary>
		/// The controller writes the profile only after the user confirms a path with OK.
		/// </summary>
		protected void SaveProfileToFileAs()
		{
			System.Windows.Forms.SaveFileDialog dlg = new System.Windows.Forms.SaveFileDialog();
			dlg.Filter = "Explorer profiles (*.xml)|*.xml|All Files (*.*)|*.*";
			dlg.FileName = this.ExplorerController.ProfileFileName;
			dlg.DefaultExt = ".xml";
			System.Windows.Forms.DialogResult result = dlg.ShowDialog();

			if (result == System.Windows.Forms.DialogResult.OK)
				this.ExplorerController.SaveProfileToFile(dlg.FileName);

			dlg.Dispose();
		}

		/// <summary>
		/// The search tool is hosted in a modal ToolForm whose OK and Cancel buttons are handed to
		/// it. Only a found item with a non-empty OID is loaded.
		/// </summary>
		protected void OpenProfileFromDB()
		{
			ProfileSearchTool searchTool = new ProfileSearchTool();
			searchTool.ActiveOnly = true;
			searchTool.ActiveOnlyEnabled = false;
			searchTool.SearchOnEnter = true;

			ToolForm form = new GALDALOR.BRIX.Win.Toolbox.ToolForm(this.ExplorerController);
			form.ShowButtons = true;
			form.ShowInTaskbar = false;
			form.StartPosition = FormStartPosition.CenterParent;
			form.Text =  "Select Profile";
			form.SetToolChild(searchTool, new ContextPropertyCollection(), null);
			searchTool.ButtonOK = form.ButtonOK;
			searchTool.ButtonCancel = form.ButtonCancel;

			if (form.ShowDialog() == DialogResult.OK)
			{
				if (searchTool.FoundItem != null && searchTool.FoundItem.OID != Guid.Empty)
				{
					string errorMessage;
					if (!this.ExplorerController.LoadProfileFromDB(searchTool.FoundItem.OID, out errorMessage))
						MessageBox.Show("Could not open profile from DB: " + errorMessage + ".");
				}
			}

			form.Dispose();
		}

		protected void OpenDefaultProfile()
		{
			string errorMessage;
			if (!this.ExplorerController.LoadDefaultProfile(out errorMessage))
				MessageBox.Show("Could not open default profile: " + errorMessage + ".");
		}

		protected void SetItemReadOnly()
		{
			// Guid.Empty is treated as no active tool, so the state is left unchanged.
			Guid activeToolID = GetActiveToolId();
			if (activeToolID != Guid.Empty)
				this.ExplorerController.ChangeState(activeToolID, ToolStateEnum.ReadOnly);
		}

		protected void SetItemReadWrite()
		{
			Guid activeToolID = GetActiveToolId();
			if (activeToolID != Guid.Empty)
				this.ExplorerController.ChangeState(activeToolID, ToolStateEnum.ReadWrite);
		}

		/// <summary>
		/// Used as the registry preference key, so a derived window that overrides it keeps its
		/// position separate.
		/// </summary>
		protected virtual string PreferencesName
		{
			get { return "Explorer"; }
		}

		protected virtual void SavePreferences(string name)
		{
            GALDALOR.BRIX.Win.RegistryPreferences.SetWindowPositionPreferences(name, this.Left, this.Top, this.Width, this.Height, this.WindowState); 
		}

		protected virtual void RestorePreferences(string name)
		{
			Rectangle r = new Rectangle(this.Left, this.Top, this.Width, this.Height);
			FormWindowState windowState;
			// If no stored preference is found, the form keeps its current bounds. For a stored
			// Maximized state only the state is applied. Otherwise, for example, r = (100, 50,
			// 800, 600) gives Left 100, Top 50, Width 800 and Height 600.
			if (GALDALOR.BRIX.Win.RegistryPreferences.GetWindowPositionPreferences(name, ref r, out windowState, 300, 200))
			{
				if (windowState == FormWindowState.Maximized)
					this.WindowState = FormWindowState.Maximized;
				else
				{
					this.Left = r.Left;
					this.Top = r.Top;
					this.Width = r.Width;
					this.Height = r.Height;
				}
			}
		}
		
		protected override void OnLoad(System.EventArgs e)
		{
			// Restoring after base.OnLoad lets the stored geometry replace the initial 292x271
			// client size.
			base.OnLoad(e);

			RestorePreferences(this.PreferencesName);
		}

		private void ExplorerFormBase_Closing(object sender, CancelEventArgs e)
		{
			// Preferences are saved only for a close that the controller does not veto.
			e.Cancel = !(this.ExplorerController.CanCloseWindow());
			if (!e.Cancel)
				this.SavePreferences(this.PreferencesName);
		}

		private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			string programName = "GALDALOR.BRIX.Explorer";
			string user = this.DesktopController.UserInfo.UserName;
			BFConnectionType connectionType = this.DesktopController.ConnectionType;

			// ExceptionObject need not be an Exception; in that case only an error text is logged.
			Exception ex = e.ExceptionObject as Exception;
			if (ex != null)
				BxLog.LogException(programName, "Unhandled exception in the app domain", ex, user, connectionType, null, true);
			else
				BxLog.LogError("GALDALOR.BRIX.Explorer", "Unhandled exception in the app domain: eception object is null", user, connectionType, null, true);
		}

		/// <summary>
		/// Static, so it uses no form state. When willExit is false, ToolBoxCommon gets the first
		/// chance, and a handled exception is neither logged nor shown. With willExit true the
		/// message ends with ", the application will exit.", followed by a new line and e.Message.
		/// </summary>
		public static void HandleException(Exception e, bool willExit)
		{
			bool handled = false;
			if (!willExit)
				handled = ToolBoxCommon.HandleWellKnownException(e);
			if (handled)
				return;

			string message = "An unhandled exception occured in the application";
			if (willExit)
				message += ", the application will exit.";
			else
				message += ".";
			if (e != null)
				message += Environment.NewLine + e.Message;
			// Logged with an empty user name and a null connection type, because the static method
			// has no controller to read them from.
			BxLog.LogException("ExplorerForm.HandleException", message, e, string.Empty, null, true);
			ErrorDialog.Show(null, message, "Explorer");
		}
	}
}
