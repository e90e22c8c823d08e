/*
 * Hosts a profile search control and offers import, migrate, export, delete and activation
 * toggling for profiles, both through a context menu and through navigation shortcuts. Each menu
 * item handler and each shortcut handler calls the same public method. That method opens a file
 * dialog or checks the selected profile, then hands the work to a ProfileListController. UpdateUI
 * recomputes which actions are enabled from the controller's state and the current selection; it
 * runs when the tool is entered and whenever the search control's selection changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Explorer.Win.Editor;

namespace GALDALOR.BRIX.Explorer.Win
{
	public class ProfileAdminTool : CtrlToolBase
	{
    /// <summary>
    /// Must equal the number of slots filled in CreateShortcuts: one header entry plus five
    /// actions.
    /// </summary>
    private const int _noShortcuts = 6;

		private ProfileListController 	_ctrl;
		private NavigationItem[] 				_shortcuts;
		private NavigationItem					_shortcutImport;
		private NavigationItem					_shortcutExport;
		private NavigationItem					_shortcutDelete;
		private NavigationItem					_shortcutToggleActiveState;
		private NavigationItem					_shortcutMigrate;

		private ProfileSearchTool profileSearchTool;
    private System.ComponentModel.Container components = null;
    private ContextMenu contextMenu;
    private MenuItem mnuImport;
    private MenuItem mnuExport;
    private MenuItem mnuToggleActiveState;
    private MenuItem mnuMigrate;
    private MenuItem mnuDelete;
    

    public ProfileAdminTool()
    {
      InitializeComponent();
      // UpdateUI reads the shortcut fields, so they must exist before the tool is entered.
      CreateShortcuts();
    }

    protected override void Dispose( bool disposing )
    {
      if ( disposing )
      {
        if (components != null)
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

		#region Component Designer generated code
    
    private void InitializeComponent()
    {
			this.profileSearchTool = new ProfileSearchTool();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.mnuImport = new System.Windows.Forms.MenuItem();
			this.mnuMigrate = new System.Windows.Forms.MenuItem();
			this.mnuExport = new System.Windows.Forms.MenuItem();
			this.mnuDelete = new System.Windows.Forms.MenuItem();
			this.mnuToggleActiveState = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			// 
			// profileSearchTool
			// 
			this.profileSearchTool.ActiveOnly = false;
			this.profileSearchTool.ActiveOnlyEnabled = true;
			this.profileSearchTool.ButtonCancel = null;
			this.profileSearchTool.ButtonOK = null;
			this.profileSearchTool.Dock = System.Windows.Forms.DockStyle.Fill;
			this.profileSearchTool.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.profileSearchTool.ForeColor = System.Drawing.Color.Black;
			this.profileSearchTool.HeaderText = "Profile Administration:";
			this.profileSearchTool.Location = new System.Drawing.Point(0, 0);
			this.profileSearchTool.Name = "profileSearchTool";
			this.profileSearchTool.SearchOnEnter = true;
			this.profileSearchTool.Size = new System.Drawing.Size(592, 352);
			this.profileSearchTool.TabIndex = 0;
			this.profileSearchTool.SelectedProfileChanged += new System.EventHandler(this.profileSearchTool_SelectedProfileChanged);
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mnuImport,
																						this.mnuMigrate,
																						this.mnuExport,
																						this.mnuDelete,
																						this.mnuToggleActiveState});
			// 
			// mnuImport
			// 
			this.mnuImport.Index = 0;
			this.mnuImport.Text = "Import From File...";
			this.mnuImport.Click += new System.EventHandler(this.mnuImport_Click);
			// 
			// mnuMigrate
			// 
			this.mnuMigrate.Index = 1;
			this.mnuMigrate.Text = "Migrate File...";
			this.mnuMigrate.Click += new System.EventHandler(this.mnuMigrate_Click);
			// 
			// mnuExport
			// 
			this.mnuExport.Index = 2;
			this.mnuExport.Text = "Export To File...";
			this.mnuExport.Click += new System.EventHandler(this.mnuExport_Click);
			// 
			// mnuDelete
			// 
			this.mnuDelete.Index = 3;
			this.mnuDelete.Text = "Delete";
			this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
			// 
			// mnuToggleActiveState
			// 
			this.mnuToggleActiveState.Index = 4;
			this.mnuToggleActiveState.Text = "Toggle Activation";
			this.mnuToggleActiveState.Click += new System.EventHandler(this.mnuToggleActiveState_Click);
			// 
			// ProfileAdminTool
			// 
			this.ContextMenu = this.contextMenu;
			this.Controls.Add(this.profileSearchTool);
			this.Name = "ProfileAdminTool";
			this.Size = new System.Drawing.Size(592, 352);
			this.ResumeLayout(false);

		}
    #endregion

    private void CreateShortcuts()
    {
			// Slot 0 is a separator titled Profile without an icon; slots 1 to 5 follow the same
			// order as the context menu.
			_shortcuts = new NavigationItem[_noShortcuts];
			
			_shortcuts[0] = NavigationItem.CreateMenuItem("Profile", null);
			_shortcuts[0].IsSeparator = true;
			_shortcuts[0].ShowIcon = false;

			_shortcutImport = NavigationItem.CreateMenuItem("Import From File", null);
			// The action runs from BeforeSelect, so choosing the shortcut starts the operation at
			// once; the cancel argument is left untouched.
			_shortcutImport.BeforeSelect += new CancelEventHandler(_shortcutImport_BeforeSelect);
			_shortcuts[1] = _shortcutImport;

			_shortcutMigrate = NavigationItem.CreateMenuItem("Migrate File", null);
			_shortcutMigrate.BeforeSelect += new CancelEventHandler(_shortcutMigrate_BeforeSelect);
			_shortcuts[2] = _shortcutMigrate;

			_shortcutExport = NavigationItem.CreateMenuItem("Export To File", null);
			_shortcutExport.BeforeSelect += new CancelEventHandler(_shortcutExport_BeforeSelect);
			_shortcuts[3] = _shortcutExport;

			_shortcutDelete = NavigationItem.CreateMenuItem("Delete", null);
			_shortcutDelete.BeforeSelect += new CancelEventHandler(_shortcutDelete_BeforeSelect);
			_shortcuts[4] = _shortcutDelete;

			_shortcutToggleActiveState = NavigationItem.CreateMenuItem("Toggle Activation", null);
			_shortcutToggleActiveState.BeforeSelect += new CancelEventHandler(_shortcutToggleActiveState_BeforeSelect);
			_shortcuts[5] = _shortcutToggleActiveState;
    }

    #region Overriden Properties

    public override IController Controller
    {
      get
      {
        // Created on first read, so a tool that was never given a controller still gets one.
        if(_ctrl == null) _ctrl = new ProfileListController();
				return _ctrl;
      }
      set
      {
				// A value that is not a ProfileListController is stored as null, and the next read
				// of the getter then creates a fresh controller.
				_ctrl = value as ProfileListController;
			}
		}
		
		public override NavigationItem[] Shortcuts
		{
			get
			{
				return _shortcuts;
			}
		}

    #endregion

		#region Overriden Methods

		public override void EnterTool()
		{
			base.EnterTool ();
			// Refreshes enablement after the base class has entered the tool.
			UpdateUI();
		}

		#endregion
		
		#region Public Methods

    public void ImportProfileFromFile()
    {
      try
      {
        OpenFileDialog	dlg	=	new OpenFileDialog();
        dlg.Filter					= "Explorer Profiles (*.xml)|*.xml|All Files (*.*)|*.*";
        dlg.DefaultExt				= ".xml";
        dlg.CheckFileExists			= true;
				dlg.CheckPathExists         = true;
        DialogResult result			= dlg.ShowDialog();
				
        if (result == DialogResult.OK)
				{
          // Calls the field directly, not the Controller property; any exception from the
          // controller is caught and shown in the error box below.
          _ctrl.ImportProfileFromFile( dlg.FileName);
				}
				
        dlg.Dispose();
      }
      catch(Exception ex)
      {
				MessageBox.Show(this, "Cannot import the profile: " + ex.Message, "Error importing profile", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
    } //	ImportProfileFromFile

		public void MigrateProfileFile()
		{
			try
			{
				OpenFileDialog	dlg	=	new OpenFileDialog();
				dlg.Filter				= "Explorer Profiles (*.xml)|*.xml|All Files (*.*)|*.*";
				dlg.DefaultExt				= ".xml";
				dlg.CheckFileExists			= true;
				dlg.CheckPathExists         = true;
				DialogResult result			= dlg.ShowDialog();
				
				if (result == DialogResult.OK)
				{
					string message;
					// There are three outcomes: false shows an error with the message, true with a
					// non-empty message shows that message as information, and true with an empty
					// message reports success.
					bool success = _ctrl.MigrateProfileFile(dlg.FileName, out message);
					if (success == false)
						MessageBox.Show(this, "Could not migrate profile " + dlg.FileName+": " + message, "Error migrating profile", MessageBoxButtons.OK, MessageBoxIcon.Error);
					else if (message != string.Empty)
						MessageBox.Show(this, "Could not migrate profile " + dlg.FileName+": " + message, "Migrating profile", MessageBoxButtons.OK, MessageBoxIcon.Information);
					else
						MessageBox.Show(this, "Successfully migrated profile " + dlg.FileName, "Migrating profile", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
	
				dlg.Dispose();
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, "Cannot migrate the profile: " + ex.Message, "Error migrating profile", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		} //	MigrateProfileFile
		
		public void ExportProfileToFile()
    {
      // The selection is read before the dialog opens, so the export uses the profile that was
      // selected when the call began.
      ExplorerDataSet.CProfile selectedProfile	= profileSearchTool.SelectedProfile;      

      if(selectedProfile == null)
      {
				MessageBox.Show(this, "No profile is selected.", "Error exporting profile", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
      }

      try
      {
        SaveFileDialog dlg	=	new SaveFileDialog();
        dlg.Filter			= "Explorer Profiles (*.xml)|*.xml|All Files (*.*)|*.*";
        dlg.DefaultExt		= ".xml";
        DialogResult result	= dlg.ShowDialog();
				
        if (result == DialogResult.OK)
				{
					_ctrl.ExportProfileToFile(selectedProfile.C_OID, dlg.FileName);
					MessageBox.Show(this, "Successfully exported profile " + dlg.FileName, "Exporting profile", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
        dlg.Dispose();
      }
      catch(Exception ex)
      {
        MessageBox.Show("Cannot export the profile: " + ex.Message, "Error exporting profile", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }              
    } //	ExportProfileToFile

    public void DeleteProfile()
    {
      ExplorerDataSet.CProfile selectedProfile	= profileSearchTool.SelectedProfile;      
      if(selectedProfile == null)
      {
				MessageBox.Show(this, "No profile is selected.", "Error deleting profile", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
      // No confirmation is asked here, and the controller receives the row itself rather than its
      // id.
      _ctrl.DeleteProfile(selectedProfile);
    } //	DeleteProfile

		public void ToggleActiveState()
		{
			ExplorerDataSet.CProfile selectedProfile = profileSearchTool.SelectedProfile;
			if(selectedProfile == null)
			{
				MessageBox.Show(this, "No profile is selected.", "Cannot toggle activation state", MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			
			// Goes through the Controller property, so a controller is created if none is set yet.
			ProfileListController plc = Controller as ProfileListController;
			// Passes the inverse of the current flag, so an active profile is deactivated and an
			// inactive one activated.
			plc.UpdateProfileActiveState(selectedProfile, !selectedProfile.mActive);
		} // ToggleActiveState
		#endregion

		#region Private Methods

		private void UpdateUI()
		{
			// Idle means the controller is enabled and in ReadWrite state, and export, delete and
			// toggle also need a selected profile. For example, an enabled controller in ReadWrite
			// with nothing selected turns import and migrate on and the other three off.
			bool isEnabled = ( _ctrl != null && _ctrl.IsEnabled );
			bool idle = ( isEnabled && _ctrl.ToolState == ToolStateEnum.ReadWrite );
			bool selected = ( profileSearchTool.SelectedProfile != null );
            
			_shortcutImport.Enabled						= idle;
			// Migrate follows isEnabled alone, so it stays available while the controller is
			// enabled but not in ReadWrite state.
			_shortcutMigrate.Enabled					= isEnabled ? true : idle;
			_shortcutExport.Enabled						= idle ? selected : false;
			_shortcutDelete.Enabled						= idle ? selected : false;
			_shortcutToggleActiveState.Enabled			= idle ? selected : false;

			// Context menu items copy the shortcut states, so after each UpdateUI both entry
			// points agree.
			mnuImport.Enabled							= _shortcutImport.Enabled;
			mnuExport.Enabled							= _shortcutExport.Enabled;
			mnuDelete.Enabled							= _shortcutDelete.Enabled;
			mnuToggleActiveState.Enabled				= _shortcutToggleActiveState.Enabled;
			mnuMigrate.Enabled							= _shortcutMigrate.Enabled;
		}
		#endregion

		#region Event Handlers Context Menu

		private void mnuImport_Click(object sender, System.EventArgs e)
		{
			ImportProfileFromFile();
		}

		private void mnuMigrate_Click(object sender, System.EventArgs e)
		{
			MigrateProfileFile();
		}

		private void mnuExport_Click(object sender, System.EventArgs e)
		{
			ExportProfileToFile();
		}
		
		private void mnuDelete_Click(object sender, System.EventArgs e)
		{
			DeleteProfile();
		}
		
		private void mnuToggleActiveState_Click(object sender, System.EventArgs e)
		{
			ToggleActiveState();
		}
		#endregion

		#region Event Handlers Shortcut Menu

		private void _shortcutImport_BeforeSelect(object sender, CancelEventArgs e)
		{
			ImportProfileFromFile();
		}

		private void _shortcutMigrate_BeforeSelect(object sender, CancelEventArgs e)
		{
			MigrateProfileFile();
		}

		private void _shortcutExport_BeforeSelect(object sender, CancelEventArgs e)
		{
			ExportProfileToFile();
		}

		private void _shortcutDelete_BeforeSelect(object sender, CancelEventArgs e)
		{
			DeleteProfile();
		}

		private void _shortcutToggleActiveState_BeforeSelect(object sender, CancelEventArgs e)
		{
			ToggleActiveState();
		}
		#endregion

		#region Event Handlers Controls
		/// <summary>
		/// A selection change can switch export, delete and toggle on or off, so enablement is
		/// recomputed each time.
		/// </summary>
		private void profileSearchTool_SelectedProfileChanged(object sender, System.EventArgs e)
		{
			UpdateUI();
		}
		#endregion
	} //	ProfileAdminTool class
} //	GALDALOR.BRIX.Explorer.Win namespace
