/*
 * Main Windows Forms window of the Explorer. It lays out a navigation bar on the left, a header, a
 * resource toolbar, a central tool pane and an optional right pane, and leaves profile loading and
 * tool activation to an ExplorerController. The constructors create the controls, check
 * configuration and login, build a desktop context from the profile names and command-line
 * switches, initialise the controller and then wire the GUI to it. Controller events (profile
 * changed, profile tool or resource tool activated, context saved) update the header, the
 * navigator selection, the resource toolbar and the menus, and record the active profile and tool
 * in fields that the Help and Actions menus read later. Layout preferences are written to and read
 * back from the registry.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Configuration;

using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Win.Toolbox;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Explorer.Win
{
	/// <summary>
	/// Implementation of the Explorer.
	/// </summary>
	public class ExplorerForm : ExplorerFormBase, IExplorerForm
	{
		#region Class Data

        /// <summary>
        /// App-setting keys read by ConfigureMenus; a missing setting defaults to true, so the
        /// menus stay visible unless a setting turns them off.
        /// </summary>
        public const string ShowProfileMenuItemsKey = "ShowProfileMenuItems";
        public const string ShowToolsMenuKey = "ShowToolsMenu";
        public const string ShowDebugMenuKey = "ShowDebugMenu";
        public const string ShowViewMenuKey = "ShowViewMenu";

        #region Attributes

        /// <summary>
        /// Created in InitializeComponent with the components container; every profile, tool and
        /// context operation on this form goes through it.
        /// </summary>
        private ExplorerController _explorerController;
        /// <summary>
        /// Profile loaded from the controller's dataset, refreshed on each ProfileChanged event;
        /// stays null until a profile is loaded, and the Help menu and About checks rely on that.
        /// </summary>
        private ExplorerDataSet.CProfile _activeProfile = null;
        /// <summary>
        /// Profile tool row and the ITool instance the tool container held when that tool was
        /// activated; the Actions menu reads its shortcuts through _activeProfileToolTool.
        /// </summary>
        private ExplorerDataSet.CProfileTool _activeProfileTool = null;
        private ITool _activeProfileToolTool = null;
        /// <summary>
        /// Resource tool row and instance; both are cleared whenever a profile tool is activated
        /// and are set when an embedded resource tool is activated.
        /// </summary>
        private ExplorerDataSet.CResourceTool _activeResourceTool = null;
        private ITool _activeResourceToolTool = null;

        // event handlers for action buttons
        private EventHandler _actionMenuVisibleChanged = null;
        /// <summary>
        /// Built once in the constructor and passed to actionMenu.SetActionData on every profile
        /// tool activation, so the same two delegate instances are reused each time.
        /// </summary>
        private EventHandler _actionMenuEnabledChanged = null;
        /// <summary>
        /// Assembly-qualified name of ToolContextTool, given to the controller as DebugToolCLRType
        /// when the Debug menu's Activate Context Tool item is switched on.
        /// </summary>
        private readonly string ContextToolCLRType = typeof (ToolContextTool).AssemblyQualifiedName;
        /// <summary>
        /// Set to false when a workflow window opens from the startup context;
        /// ExplorerForm_VisibleChanged then keeps this form hidden.
        /// </summary>
        private bool _formVisible = true;
        #endregion Attributes

        #region Controls

        private MainMenu mainMenu;
        private MenuItem exitMenuItem;
        private MenuItem openProfileMenuItem;
        private MenuItem saveProfileAsMenuItem;
        private MenuItem setItemReadOnlymenuItem;
        private MenuItem setItemReadWriteMenuItem;
        private MenuItem navigatorBarMenuItem;
        private MenuItem toolMenuItem;
        private MenuItem activateContextToolMenuItem;

        // status bar
        private StatusBar statusBar;
        private MenuItem separatorMenuItem2;

		private System.ComponentModel.IContainer components;

		private MenuItem openProfileFromDatabaseMenuItem;
        private MenuItem openDefaultProfileMenuItem;
        private Splitter splitter1;
        private ExplorerNavigationBar navigatorBar;
        /// <summary>
        /// Main tool pane, handed to the controller in Initialise; its ActiveTool and ToolContext
        /// are read by the activation handlers and by ToolState.
        /// </summary>
        private ToolContainer toolContainer;
        private ToolHeader toolHeader;
        private MenuItem fileMenu;
        private MenuItem viewMenu;
        private MenuItem debugMenu;
        private MenuItem helpMenu;
        /// <summary>
        /// Separator under the profile items in the File menu; ConfigureMenus hides it together
        /// with them.
        /// </summary>
        private MenuItem menuItem4;
		private ExplorerNavigatorMenuItem navigationMenu;
        private MenuItem mnuProfileHelp;
        private MenuItem aboutExplorerMenuItem;
        private MenuItem mnuProfileToolHelp;
        private MainMenu mainMenu1;
        /// <summary>
        /// Debug menu item that opens the profile editor.
        /// </summary>
        private MenuItem menuItem1;
		private ExplorerResourcesMenuItem actionMenu;
		private ExplorerResourcesMenuItem resourcesMenu;
        private MenuItem menuItem2;
        private MenuItem mnuSep;
        /// <summary>
        /// Right-docked pane, hidden at start; rightSplitter's visibility follows it and its width
        /// is saved in the preferences.
        /// </summary>
        private ToolContainer rightToolContainer;
        /// <summary>
        /// Resource toolbar under the header; it is rebuilt by BuildResourceBars and enabled only
        /// when the active tool is ReadWrite.
        /// </summary>
        private ExplorerResourcesToolBar explorerResourcesToolBar1;
        private Panel panel1;
        private Splitter rightSplitter;
        #endregion Controls

        #endregion Class Data

        #region Constructor & Destructor

        /// <summary>
        /// Constructor of the Explorer.
        /// </summary>
        public ExplorerForm()
		{
            // Must run first: it constructs _explorerController and every control the following
            // lines and the other constructors use.
            InitializeComponent();

            // The "ExplorerIcon" app setting can point to an icon file; when the setting is empty
            // or the file does not exist, the icon from the form's resources set in
            // InitializeComponent is kept.
            string iconFilePath = BxContext.GetStringValueFromAppSettings("ExplorerIcon", string.Empty);
            if (iconFilePath.Length > 0 && File.Exists(iconFilePath))
            {
                Icon imageIcon = new Icon(iconFilePath);
                this.Icon = imageIcon;
            }

            // sequence of constructing and initializing
            this.ExplorerController = _explorerController;
            //
            explorerResourcesToolBar1.RightClicked += new MouseEventHandler(explorerResourcesToolBar1_RightClicked);
            // Resource toolbar events are wired here, outside InitializeComponent; a selection
            // activates the chosen resource tool and a right-click goes to
            // ShowToolContextMenuItems.
            explorerResourcesToolBar1.BeforeSelect += new CancelEventHandler(explorerResourcesToolBar1_BeforeSelect);

            // Created before any controller event can fire, so ProfileToolActivated always passes
            // non-null handlers to the Actions menu.
            _actionMenuVisibleChanged = new EventHandler(this.menuAction_VisibleChanged);
            _actionMenuEnabledChanged = new EventHandler(this.menuAction_EnabledChanged);
        }

        /// <summary>
        /// Constructor of the Explorer.
        /// </summary>
        /// <param name="configName">The name of the profile item (the name of the profile).</param>
        /// <param name="name">The name of the profile item.</param>
        /// <param name="nameType">The name type of the name of the profile item.</param>
		public ExplorerForm(string configName, string name, string nameType)
            : this(configName, name, nameType, null)
		{
		}

        /// <summary>
        /// Constructor of the Explorer.
        /// </summary>
        /// <param name="configName">The name of the profile item (the name of the profile).</param>
        /// <param name="name">The name of the profile item.</param>
        /// <param name="nameType">The name type of the name of the profile item.</param>
        /// <param name="commandLineArguments">The command line arguments.</param>
        public ExplorerForm(string configName, string name, string nameType, string[] commandLineArguments)
            : this()
		{
            // some last minute version upgrade checking
            //  appConfigFile is the new name of the config file
            if (System.Configuration.ConfigurationSettings.AppSettings["ApplicationFolder"] == null || System.Configuration.ConfigurationSettings.AppSettings["InstallationFolder"] == null)
            {
                // Shown when either the ApplicationFolder or the InstallationFolder app setting is
                // missing; OK carries on with the old configuration files.
                string errorMsg = "There have been a change in the configuration files.\n\n"
                    + "You should copy new versions of the configuration files to the folder:\n   "
                    + Application.StartupPath + " \n\n"
                    + "Typically the following files should be copied from the Bin folder of the build:\n"
                    + "   GALDALOR.BRIX.Explorer.exe.config\n"
                    + "   BRIX.config\n"
                    + "   Application.config (e.g. NPS.config for NPS)\n\n"
                    + "The application may not function correctly with the old configuration files.\n\n"
                    + "Press Cancel to exit (ignore the following error message).";
                // Cancel calls Close, but the statements after this block in the constructor still
                // run.
                if (MessageBox.Show(this, errorMsg, "Configuration file upgrade needed", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                    this.Close();
            }

            // initialise the basics
            _explorerController.InitialiseBasics(this, commandLineArguments);

            // see if the login was successful
            if (_explorerController.UserInfo == null)
                this.Close();

            // sequence of constructing and initializing
            ContextPropertyCollection desktopContext = new ContextPropertyCollection();
            // The three constructor arguments enter the desktop context under these names;
            // ParseCommandLineArguments refuses -p overrides that use any of them, so they cannot
            // be replaced from the command line.
            desktopContext.Add(new ContextProperty("ExplorerConfigName", configName));
            desktopContext.Add(new ContextProperty("ProfileName", name));
            desktopContext.Add(new ContextProperty("ProfileNameType", nameType));

            // parse the commandline into the desktopcontext as per command line, 
            string perrmsg;
            // Adds the parsed switch values to desktopContext; a null argument array adds nothing
            // and counts as success, while a parse failure shows the reason and closes the form.
            if (!ParseCommandLineArguments(commandLineArguments, desktopContext, out perrmsg))
            {
                // not much point to continue
                MessageBox.Show("Command line arguments could not be parsed: " + perrmsg, "Invalid Command Line Arguments",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Close is requested, but the controller and GUI initialisation below still run.
                this.Close();
            }

            // A fresh Guid is passed together with the desktop context built above; this has to
            // happen before Initialise, which hands the tool containers to the already initialised
            // controller.
            _explorerController.Initialise(System.Guid.NewGuid(), desktopContext, null, null, null, commandLineArguments);

            // initialize the GUI
            Initialise();
		}

        #region Main Class

        #region HandleException

        /// <summary>
        /// Gracefully catch an exception our.
        /// </summary>
        /// <param name="e">The exception.</param>
        public static void HandleException(Exception e)
        {
            // Static so it can be called without a form instance; it only forwards the exception
            // to the base class with the flag set to true.
            ExplorerFormBase.HandleException(e, true);
        }

        #endregion HandleException

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			// Only an explicit Dispose releases the components container; the main menus created
			// with that container are disposed with it.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base class disposes in both the explicit and the finaliser path.
			base.Dispose( disposing );
		}

        #endregion Dispose

        #region Initialisation

        #region InitializeComponent

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container ();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (ExplorerForm));
            this._explorerController = new ExplorerController (this.components);
            this.statusBar = new StatusBar ();
            this.mainMenu = new MainMenu (this.components);
            this.fileMenu = new MenuItem ();
            this.openProfileMenuItem = new MenuItem ();
            this.saveProfileAsMenuItem = new MenuItem ();
            this.openProfileFromDatabaseMenuItem = new MenuItem ();
            this.openDefaultProfileMenuItem = new MenuItem ();
            this.menuItem4 = new MenuItem ();
            this.exitMenuItem = new MenuItem ();
            this.viewMenu = new MenuItem ();
            this.navigatorBarMenuItem = new MenuItem ();
            this.toolMenuItem = new MenuItem ();
            this.navigationMenu = new GALDALOR.BRIX.Explorer.Win.ExplorerNavigatorMenuItem ();
            this.actionMenu = new GALDALOR.BRIX.Explorer.Win.ExplorerResourcesMenuItem ();
            this.resourcesMenu = new GALDALOR.BRIX.Explorer.Win.ExplorerResourcesMenuItem ();
            this.helpMenu = new MenuItem ();
            this.mnuProfileHelp = new MenuItem ();
            this.mnuProfileToolHelp = new MenuItem ();
            this.mnuSep = new MenuItem ();
            this.aboutExplorerMenuItem = new MenuItem ();
            this.debugMenu = new MenuItem ();
            this.setItemReadOnlymenuItem = new MenuItem ();
            this.setItemReadWriteMenuItem = new MenuItem ();
            this.separatorMenuItem2 = new MenuItem ();
            this.activateContextToolMenuItem = new MenuItem ();
            this.menuItem2 = new MenuItem ();
            this.menuItem1 = new MenuItem ();
            this.navigatorBar = new GALDALOR.BRIX.Explorer.Win.ExplorerNavigationBar ();
            this.splitter1 = new Splitter ();
            this.toolContainer = new GALDALOR.BRIX.Win.Toolbox.ToolContainer ();
            this.toolHeader = new GALDALOR.BRIX.Win.Toolbox.ToolHeader ();
            this.mainMenu1 = new MainMenu (this.components);
            this.rightToolContainer = new GALDALOR.BRIX.Win.Toolbox.ToolContainer ();
            this.explorerResourcesToolBar1 = new GALDALOR.BRIX.Explorer.Win.ExplorerResourcesToolBar ();
            this.panel1 = new Panel ();
            this.rightSplitter = new Splitter ();
            this.panel1.SuspendLayout ();
            this.SuspendLayout ();
            // 
            // _explorerController
            // 
            this._explorerController.ConnectionType = GALDALOR.BRIX.Basis.BFConnectionType.typeNone;
            this._explorerController.DebugToolCLRType = "";
            this._explorerController.WindowTitle = "";
            this._explorerController.ProfileChanged += new System.EventHandler (this._explorerController_ProfileChanged);
            this._explorerController.ProfileToolActivated += new ItemEventHandler (this._explorerController_ProfileToolActivated);
            this._explorerController.EmbeddedResourceToolActivated += new ItemEventHandler (this._explorerController_EmbeddedResourceToolActivated);
            this._explorerController.ToolContextSaved += new System.EventHandler (this._explorerController_ToolContextSaved);
            // 
            // statusBar
            // 
            this.statusBar.Location = new Point (0, 419);
            this.statusBar.Name = "statusBar";
            this.statusBar.Size = new Size (680, 22);
            this.statusBar.TabIndex = 3;
            this.statusBar.Text = "Ready";
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange (new MenuItem[] {
            this.fileMenu,
            this.viewMenu,
            this.navigationMenu,
            this.actionMenu,
            this.resourcesMenu,
            this.helpMenu,
            this.debugMenu});
            // 
            // fileMenu
            // 
            this.fileMenu.Index = 0;
            this.fileMenu.MenuItems.AddRange (new MenuItem[] {
            this.openProfileMenuItem,
            this.saveProfileAsMenuItem,
            this.openProfileFromDatabaseMenuItem,
            this.openDefaultProfileMenuItem,
            this.menuItem4,
            this.exitMenuItem});
            this.fileMenu.Text = "&File";
            // 
            // openProfileMenuItem
            // 
            this.openProfileMenuItem.Index = 0;
            this.openProfileMenuItem.Shortcut = Shortcut.CtrlO;
            this.openProfileMenuItem.Text = "&Open Profile...";
            this.openProfileMenuItem.Click += new System.EventHandler (this.openProfileMenuItem_Click);
            // 
            // saveProfileAsMenuItem
            // 
            this.saveProfileAsMenuItem.Index = 1;
            this.saveProfileAsMenuItem.Text = "Save Profile &As...";
            this.saveProfileAsMenuItem.Click += new System.EventHandler (this.saveProfileAsMenuItem_Click);
            // 
            // openProfileFromDatabaseMenuItem
            // 
            this.openProfileFromDatabaseMenuItem.Index = 2;
            this.openProfileFromDatabaseMenuItem.Text = "Open Profile From &Database";
            this.openProfileFromDatabaseMenuItem.Click += new System.EventHandler (this.openProfileFromDatabaseMenuItem_Click);
            // 
            // openDefaultProfileMenuItem
            // 
            this.openDefaultProfileMenuItem.Index = 3;
            this.openDefaultProfileMenuItem.Text = "Open D&efault Profile";
            this.openDefaultProfileMenuItem.Click += new System.EventHandler (this.openDefaultProfileMenuItem_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 4;
            this.menuItem4.Text = "-";
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Index = 5;
            this.exitMenuItem.Text = "E&xit";
            this.exitMenuItem.Click += new System.EventHandler (this.exitMenuItem_Click);
            // 
            // viewMenu
            // 
            this.viewMenu.Index = 1;
            this.viewMenu.MenuItems.AddRange (new MenuItem[] {
            this.navigatorBarMenuItem,
            this.toolMenuItem});
            this.viewMenu.Text = "&View";
            // 
            // navigatorBarMenuItem
            // 
            this.navigatorBarMenuItem.Checked = true;
            this.navigatorBarMenuItem.Index = 0;
            this.navigatorBarMenuItem.Shortcut = Shortcut.CtrlShiftN;
            this.navigatorBarMenuItem.Text = "&Navigation Bar";
            this.navigatorBarMenuItem.Click += new System.EventHandler (this.navigatorBarMenuItem_Click);
            // 
            // toolMenuItem
            // 
            this.toolMenuItem.Index = 1;
            this.toolMenuItem.Shortcut = Shortcut.CtrlShiftT;
            this.toolMenuItem.Text = "&Active Tool";
            this.toolMenuItem.Click += new System.EventHandler (this.toolMenuItem_Click);
            // 
            // navigationMenu
            // 
            this.navigationMenu.DataSet = null;
            this.navigationMenu.Index = 2;
            this.navigationMenu.Text = "Navi&gation";
            this.navigationMenu.ItemSelected += new ItemIdCancelEventHandler (this.navigationMenu_ItemSelected);
            // 
            // actionMenu
            // 
            this.actionMenu.Index = 3;
            this.actionMenu.Text = "&Actions";
            this.actionMenu.ItemSelected += new ItemIdCancelEventHandler (this.actionMenu_ItemSelected);
            // 
            // resourcesMenu
            // 
            this.resourcesMenu.Index = 4;
            this.resourcesMenu.Text = "&Resources";
            this.resourcesMenu.ItemSelected += new ItemIdCancelEventHandler (this.resourcesMenu_ItemSelected);
            // 
            // helpMenu
            // 
            this.helpMenu.Index = 5;
            this.helpMenu.MenuItems.AddRange (new MenuItem[] {
            this.mnuProfileHelp,
            this.mnuProfileToolHelp,
            this.mnuSep,
            this.aboutExplorerMenuItem});
            this.helpMenu.Text = "&Help";
            this.helpMenu.Popup += new System.EventHandler (this.helpMenu_Popup);
            // 
            // mnuProfileHelp
            // 
            this.mnuProfileHelp.Index = 0;
            this.mnuProfileHelp.Shortcut = Shortcut.F1;
            this.mnuProfileHelp.Text = "Profile Help...";
            this.mnuProfileHelp.Click += new System.EventHandler (this.mnuProfileHelp_Click);
            // 
            // mnuProfileToolHelp
            // 
            this.mnuProfileToolHelp.Index = 1;
            this.mnuProfileToolHelp.Text = "Profile Tool Help...";
            this.mnuProfileToolHelp.Click += new System.EventHandler (this.mnuProfileToolHelp_Click);
            // 
            // mnuSep
            // 
            this.mnuSep.Index = 2;
            this.mnuSep.Text = "-";
            // 
            // aboutExplorerMenuItem
            // 
            this.aboutExplorerMenuItem.Index = 3;
            this.aboutExplorerMenuItem.Text = "About...";
            this.aboutExplorerMenuItem.Click += new System.EventHandler (this.aboutExplorerMenuItem_Click);
            // 
            // debugMenu
            // 
            this.debugMenu.Index = 6;
            this.debugMenu.MenuItems.AddRange (new MenuItem[] {
            this.setItemReadOnlymenuItem,
            this.setItemReadWriteMenuItem,
            this.separatorMenuItem2,
            this.activateContextToolMenuItem,
            this.menuItem2,
            this.menuItem1});
            this.debugMenu.Text = "Debug";
            // 
            // setItemReadOnlymenuItem
            // 
            this.setItemReadOnlymenuItem.Index = 0;
            this.setItemReadOnlymenuItem.Text = "Set Item Read-Only";
            this.setItemReadOnlymenuItem.Click += new System.EventHandler (this.setItemReadOnlymenuItem_Click);
            // 
            // setItemReadWriteMenuItem
            // 
            this.setItemReadWriteMenuItem.Index = 1;
            this.setItemReadWriteMenuItem.Text = "Set Item Read-Write";
            this.setItemReadWriteMenuItem.Click += new System.EventHandler (this.setItemReadWriteMenuItem_Click);
            // 
            // separatorMenuItem2
            // 
            this.separatorMenuItem2.Index = 2;
            this.separatorMenuItem2.Text = "-";
            // 
            // activateContextToolMenuItem
            // 
            this.activateContextToolMenuItem.Index = 3;
            this.activateContextToolMenuItem.Text = "Activate Context Tool";
            this.activateContextToolMenuItem.Click += new System.EventHandler (this.activateContextToolMenuItem_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 4;
            this.menuItem2.Text = "-";
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 5;
            this.menuItem1.Text = "Profile Editor";
            this.menuItem1.Click += new System.EventHandler (this.menuItem1_Click);
            // 
            // navigatorBar
            // 
            this.navigatorBar.AutoScroll = true;
            this.navigatorBar.BackColor = System.Drawing.Color.FromArgb (((int) (((byte) (104)))), ((int) (((byte) (126)))), ((int) (((byte) (217)))));
            this.navigatorBar.Dock = DockStyle.Left;
            this.navigatorBar.ExplorerController = null;
            this.navigatorBar.Font = new System.Drawing.Font ("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte) (0)));
            this.navigatorBar.Location = new Point (0, 0);
            this.navigatorBar.Name = "navigatorBar";
            this.navigatorBar.Preferences = null;
            this.navigatorBar.RootProfileTool = null;
            this.navigatorBar.SelectedId = new System.Guid ("00000000-0000-0000-0000-000000000000");
            this.navigatorBar.Size = new Size (176, 419);
            this.navigatorBar.SkinPrefix = null;
            this.navigatorBar.Spacing = 6;
            this.navigatorBar.TabIndex = 4;
            this.navigatorBar.BeforeSelect += new System.ComponentModel.CancelEventHandler (this.navigatorBar_BeforeSelect);
            this.navigatorBar.RightClicked += new MouseEventHandler (this.navigatorBar_RightClicked);
            this.navigatorBar.ContextPropertyValueChanged += new ItemEventHandler (this.navigatorBar_ContextPropertyValueChanged);
            // 
            // splitter1
            // 
            this.splitter1.Location = new Point (176, 0);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new Size (5, 419);
            this.splitter1.TabIndex = 5;
            this.splitter1.TabStop = false;
            // 
            // toolContainer
            // 
            this.toolContainer.ActiveTool = null;
            this.toolContainer.BackColor = System.Drawing.Color.White;
            this.toolContainer.DebugToolCLRType = "";
            this.toolContainer.DesktopController = null;
            this.toolContainer.Dock = DockStyle.Fill;
            this.toolContainer.Font = new System.Drawing.Font ("Verdana", 8.25F);
            this.toolContainer.ForeColor = System.Drawing.Color.Black;
            this.toolContainer.Location = new Point (0, 0);
            this.toolContainer.Name = "toolContainer";
            this.toolContainer.Size = new Size (337, 359);
            this.toolContainer.TabIndex = 6;
            // 
            // toolHeader
            // 
            this.toolHeader.BackColor = System.Drawing.Color.FromArgb (((int) (((byte) (104)))), ((int) (((byte) (126)))), ((int) (((byte) (217)))));
            this.toolHeader.Dock = DockStyle.Top;
            this.toolHeader.ForeColor = System.Drawing.Color.White;
            this.toolHeader.Image = null;
            this.toolHeader.Location = new Point (181, 0);
            this.toolHeader.Name = "toolHeader";
            this.toolHeader.Size = new Size (499, 34);
            this.toolHeader.TabIndex = 9;
            this.toolHeader.Title = "Activity";
            // 
            // rightToolContainer
            // 
            this.rightToolContainer.ActiveTool = null;
            this.rightToolContainer.BackColor = System.Drawing.Color.White;
            this.rightToolContainer.DebugToolCLRType = "";
            this.rightToolContainer.DesktopController = null;
            this.rightToolContainer.Dock = DockStyle.Right;
            this.rightToolContainer.Font = new System.Drawing.Font ("Verdana", 8.25F);
            this.rightToolContainer.ForeColor = System.Drawing.Color.Black;
            this.rightToolContainer.Location = new Point (342, 0);
            this.rightToolContainer.Name = "rightToolContainer";
            this.rightToolContainer.Size = new Size (157, 359);
            this.rightToolContainer.TabIndex = 13;
            this.rightToolContainer.Visible = false;
            this.rightToolContainer.VisibleChanged += new System.EventHandler (this.rightToolContainer_VisibleChanged);
            // 
            // explorerResourcesToolBar1
            // 
            this.explorerResourcesToolBar1.AllowDrop = true;
            this.explorerResourcesToolBar1.BackColor = System.Drawing.SystemColors.Window;
            this.explorerResourcesToolBar1.Dock = DockStyle.Top;
            this.explorerResourcesToolBar1.Location = new Point (181, 34);
            this.explorerResourcesToolBar1.Name = "explorerResourcesToolBar1";
            this.explorerResourcesToolBar1.ProfileTool = null;
            this.explorerResourcesToolBar1.RightAligned = false;
            this.explorerResourcesToolBar1.Shortcuts = null;
            this.explorerResourcesToolBar1.ShortcutsVisualisation = GALDALOR.BRIX.Win.PLA.ShortCutVisualisationEnum.FlatHorizontalToolBar;
            this.explorerResourcesToolBar1.Size = new Size (499, 26);
            this.explorerResourcesToolBar1.TabIndex = 15;
            // 
            // panel1
            // 
            this.panel1.Controls.Add (this.toolContainer);
            this.panel1.Controls.Add (this.rightSplitter);
            this.panel1.Controls.Add (this.rightToolContainer);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point (181, 60);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size (499, 359);
            this.panel1.TabIndex = 16;
            // 
            // rightSplitter
            // 
            this.rightSplitter.Dock = DockStyle.Right;
            this.rightSplitter.Location = new Point (337, 0);
            this.rightSplitter.Name = "rightSplitter";
            this.rightSplitter.Size = new Size (5, 359);
            this.rightSplitter.TabIndex = 14;
            this.rightSplitter.TabStop = false;
            // 
            // ExplorerForm
            // 
            this.AutoScaleBaseSize = new Size (5, 13);
            this.ClientSize = new Size (680, 441);
            this.Controls.Add (this.panel1);
            this.Controls.Add (this.explorerResourcesToolBar1);
            this.Controls.Add (this.toolHeader);
            this.Controls.Add (this.splitter1);
            this.Controls.Add (this.navigatorBar);
            this.Controls.Add (this.statusBar);
            this.Icon = ((System.Drawing.Icon) (resources.GetObject ("$this.Icon")));
            this.Menu = this.mainMenu;
            this.Name = "ExplorerForm";
            this.Text = "Form";
            this.SizeChanged += new System.EventHandler (this.ExplorerForm_SizeChanged);
            this.panel1.ResumeLayout (false);
            this.ResumeLayout (false);

		}

        #endregion InitializeComponent

        #region Initialise

        /// <summary>
        /// Initialise the object and readies it for use.
        /// </summary>
        public override void Initialise()
        {
            // The base initialisation runs first; after it the navigator bar gets the controller,
            // the menus are trimmed from app settings, and both tool containers are handed to the
            // controller.
            base.Initialise();

            // initialise the controls
            this.navigatorBar.ExplorerController = _explorerController;
            // Reads the app settings only once, at startup.
            ConfigureMenus();
            // From here on the controller places tools into toolContainer and rightToolContainer.
            _explorerController.InitialiseWindowComponents(this, toolContainer, rightToolContainer);
        }

        #endregion Initialise


        #region WindowTitle

        /// <summary>
        /// Gets or sets the window title for the frame window for this profile (ITool implementation)
        /// </summary>
        /// <value>Window title</value>
        public string WindowTitle
        {
            // Returns the form's Text directly; on a background thread the value may still be the
            // old one until a queued setter has run.
            get
            {
                return this.Text;
            }
            set
            {
                // On a non-UI thread the assignment is queued with BeginInvoke and the setter
                // returns at once; the queued delegate calls the setter again on the UI thread,
                // where InvokeRequired is false, so the Text is then set.
                if (this.InvokeRequired)
                {
                    System.Windows.Forms.MethodInvoker simple = delegate() { this.WindowTitle = value; };
                    this.BeginInvoke(simple);
                    return;
                }

                this.Text = value;
            }
        }

        #endregion WindowTitle

        #region StatusText

        /// <summary>
        /// Text of the status bar ("Ready" at start); it can be set from any thread, with the same
        /// BeginInvoke marshalling as WindowTitle.
        /// </summary>
        public string StatusText
        {
            get
            {
                return this.statusBar.Text;
            }
            set
            {
                // Queues the assignment asynchronously when called off the UI thread, so the
                // status bar changes only once the UI thread runs the delegate.
                if (this.InvokeRequired)
                {
                    System.Windows.Forms.MethodInvoker simple = delegate() { this.StatusText = value; };
                    this.BeginInvoke(simple);
                    return;
                }

                statusBar.Text = value;
            }
        }

        #endregion StatusText

        #region Misc

        /// <summary>
        /// After the base load, the navigator's visibility is matched to its View menu check, and
        /// the controller is asked to open a workflow job named in the context.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            UpdateViews();

            Form wfWindow = _explorerController.OpenWorkflowJobSpecifiedInContext();
            // When a workflow window is returned, the Explorer stays hidden and out of the
            // taskbar, and it closes when that window closes.
            if (wfWindow != null)
            {
                // Setting Visible directly during load would be undone when the form is shown, so
                // the VisibleChanged handler hides the form whenever it becomes visible.
                _formVisible = false;
                this.ShowInTaskbar = false;
                this.VisibleChanged += ExplorerForm_VisibleChanged;
                wfWindow.FormClosed += new FormClosedEventHandler(workflowWindow_FormClosed);
            }
        }

        /// <summary>
        /// Forces Visible back to false while _formVisible is false; hiding raises VisibleChanged
        /// again, but the value is then already false, so it settles.
        /// </summary>
        void ExplorerForm_VisibleChanged(object sender, EventArgs e)
        {
            if (!_formVisible)
                this.Visible = _formVisible;
        }

        /// <summary>
        /// Closing the workflow window closes this hidden Explorer form as well.
        /// </summary>
        void workflowWindow_FormClosed(object sender, FormClosedEventArgs e)
        {
            Close();
        }

        #endregion Misc

        #endregion Initialisation

        #endregion Constructor & Destructor

        #region Event Handling

        /// <summary>
        /// Lets the resource toolbar recompute its height for the new size of the form.
        /// </summary>
        private void ExplorerForm_SizeChanged(object sender, System.EventArgs e)
        {
            explorerResourcesToolBar1.SetHeight();
        }

        /// <summary>
        /// Keeps the right splitter shown only while the right pane is shown, so no bare splitter
        /// is left when the pane hides.
        /// </summary>
        private void rightToolContainer_VisibleChanged(object sender, EventArgs e)
        {
            this.rightSplitter.Visible = this.rightToolContainer.Visible;
        }

        private void exitMenuItem_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Toggles the check first and then applies it through UpdateViews; focus moves to the bar
        /// only when it has just been shown. The check state is saved as ShowNavigationBar in the
        /// preferences.
        /// </summary>
        private void navigatorBarMenuItem_Click(object sender, System.EventArgs e)
        {
            navigatorBarMenuItem.Checked = !navigatorBarMenuItem.Checked;
            UpdateViews();
            if (navigatorBarMenuItem.Checked)
                navigatorBar.Focus();
        }

        /// <summary>
        /// Ctrl+Shift+T focuses the active tool; nothing happens when no tool is active.
        /// </summary>
        private void toolMenuItem_Click(object sender, System.EventArgs e)
        {
            if (toolContainer.ActiveTool != null)
                toolContainer.ActiveTool.Focus();
        }

        private void resourceToolMenuItem_Click(object sender, System.EventArgs e)
        {
            explorerResourcesToolBar1.Focus();
        }

        private void explorerEditorMenuItem_Click(object sender, System.EventArgs e)
        {
            OpenProfileEditor();
        }

        private void openProfileMenuItem_Click(object sender, System.EventArgs e)
        {
            OpenProfileFromFile();
        }

        private void saveProfileAsMenuItem_Click(object sender, System.EventArgs e)
        {
            SaveProfileToFileAs();
        }

        private void setItemReadOnlymenuItem_Click(object sender, EventArgs e)
        {
            SetItemReadOnly();
        }

        private void setItemReadWriteMenuItem_Click(object sender, EventArgs e)
        {
            SetItemReadWrite();
        }

        /// <summary>
        /// Works as a toggle. First click: Checked is false, so DebugToolCLRType becomes
        /// ContextToolCLRType and the item becomes checked. Second click: Checked is true, so the
        /// type is cleared to empty and the item is unchecked.
        /// </summary>
        private void activateContextToolMenuItem_Click(object sender, EventArgs e)
        {
            var mnu = (MenuItem)sender;

            var toolCLRType = String.Empty;
            // Only this menu item maps to a tool type; any other sender would set an empty type.
            if (mnu == activateContextToolMenuItem)
            {
                toolCLRType = ContextToolCLRType;
            }

            if (mnu.Checked)
                toolCLRType = String.Empty;

            ExplorerController.DebugToolCLRType = toolCLRType;

            mnu.Checked = !mnu.Checked;
        }

        private void openProfileFromDatabaseMenuItem_Click(object sender, System.EventArgs e)
        {
            OpenProfileFromDB();
        }

        private void openDefaultProfileMenuItem_Click(object sender, System.EventArgs e)
        {
            OpenDefaultProfile();
        }

        /// <summary>
        /// Needs a loaded profile with a non-empty mHelpUrl; otherwise a message box explains why
        /// no help is shown.
        /// </summary>
        private void mnuProfileHelp_Click(object sender, System.EventArgs e)
        {
            if (_activeProfile == null)
            {
                MessageBox.Show(this, "Profile Help is not available, no profile is loaded.");
                return;
            }
            string helpUrl = _activeProfile.mHelpUrl;
            if (helpUrl.Length == 0)
            {
                MessageBox.Show(this, "Help for this item is not available.");
                return;
            }
            ToolBoxCommon.ShowHelp(this, helpUrl);
        }

        /// <summary>
        /// Same checks as profile help, but made against the active profile tool's mHelpUrl.
        /// </summary>
        private void mnuProfileToolHelp_Click(object sender, System.EventArgs e)
        {
            if (_activeProfileTool == null)
            {
                MessageBox.Show(this, "No Tool is acvtive");
                return;
            }
            string helpUrl = _activeProfileTool.mHelpUrl;
            if (helpUrl.Length == 0)
            {
                MessageBox.Show(this, "Help for this item is not available.");
                return;
            }
            ToolBoxCommon.ShowHelp(this, helpUrl);
        }

        /// <summary>
        /// When the "HelpAboutCLRType" app setting is empty, the profile About dialog is shown;
        /// otherwise a control of that type is created and shown modally in a ToolForm.
        /// </summary>
        private void aboutExplorerMenuItem_Click(object sender, System.EventArgs e)
        {
            string toolCLRTypeName = BxContext.GetStringValueFromAppSettings("HelpAboutCLRType", "");
            if (toolCLRTypeName.Length == 0)
            {
                ShowProfileAbout();
            }
            else
            {
                // put the tool on a form, we have no tool parent, so we do it ourselfs
                ToolForm toolform = new ToolForm((IDesktopController)_explorerController);
                Control ctrl = PLACommon.CreateControlFromType(toolCLRTypeName, true);
                toolform.FormatToolForm(ctrl, true, false);
                // OK is hidden and Cancel is relabelled "&Close", so the dialog has a single way
                // out; the form is disposed once ShowDialog returns.
                toolform.ButtonOK.Visible = false;
                toolform.ButtonCancel.Text = "&Close";
                toolform.SetToolChild(ctrl);
                toolform.ShowDialog();
                toolform.Dispose();
            }
        }

        /// <summary>
        /// Runs every time the Help menu opens, so the items follow the profile and tool that are
        /// current at that moment.
        /// </summary>
        private void helpMenu_Popup(object sender, System.EventArgs e)
        {
            // Without a profile only About remains; both help items and their separator are
            // hidden.
            if (_activeProfile == null)
            {
                mnuProfileHelp.Visible = false;
                mnuProfileToolHelp.Visible = false;
                mnuSep.Visible = false;
            }
            else
            {
                mnuProfileHelp.Visible = true;
                mnuSep.Visible = true;

                // figure out if there is help text on this profile
                if (_activeProfile.mHelpUrl.Length > 0)
                    mnuProfileHelp.Enabled = true;
                else
                    mnuProfileHelp.Enabled = false;

                // With a profile but no active tool, the method stops here and does not touch the
                // tool help item.
                if (_activeProfileTool == null)
                    return;

                // figure out if there is help text on this tool
                mnuProfileToolHelp.Visible = true;
                // The tool help item is titled with the active tool's name and is enabled only
                // when that tool has a help URL.
                mnuProfileToolHelp.Text = _activeProfileTool.mName;
                if (_activeProfileTool.mHelpUrl.Length > 0)
                    mnuProfileToolHelp.Enabled = true;
                else
                    mnuProfileToolHelp.Enabled = false;
            }
        }

        private void menuItem1_Click(object sender, System.EventArgs e)
        {
            OpenProfileEditor();
        }

        private void processEditorMenuItem_Click(object sender, System.EventArgs e)
        {
            OpenProcessEditor();
        }

        /// <summary>
        /// A newly loaded profile resets the navigator root and preferences and the Navigation
        /// menu's dataset, and the profile help item takes the profile's name.
        /// </summary>
        private void _explorerController_ProfileChanged(object sender, System.EventArgs e)
        {
            _activeProfile = ProfileDSF.GetProfile(ExplorerController.ExplorerDS);
            navigatorBar.RootProfileTool = ProfileToolDSF.GetRootProfileTool(_activeProfile);
            navigatorBar.Preferences = ExplorerController.ProfilePreferences;
            navigationMenu.DataSet = ExplorerController.ExplorerDS;
            mnuProfileHelp.Text = _activeProfile.mName;
        }

        // event fired when the current profile tool changes
        private void _explorerController_ProfileToolActivated(object sender, ItemEventArgs e)
        {
            // The event item is a profile tool row; the header shows its name, the user's full
            // name and the tool container's current context, plus the tool's icon if it has one.
            ExplorerDataSet.CProfileTool profileTool = (ExplorerDataSet.CProfileTool)e.Item;

            // set the header
            toolHeader.Title = ToolHeader.CreateToolHeaderLabel(profileTool.mName, _explorerController.UserInfo.FullName, this.toolContainer.ToolContext);
            if (profileTool.mIcon != null && profileTool.mIcon.Length > 0)
                toolHeader.Image = ResourceUtility.GetImage(profileTool.mIcon);
            else
                toolHeader.Image = null;

            // A profile tool replaces any resource tool, so both resource fields are cleared; the
            // navigator highlights the tool by its OID.
            this._activeProfileTool = profileTool;
            // Records the tool instance the container holds when the event fires;
            // BuildResourceBars and the Actions menu take their shortcuts from it.
            this._activeProfileToolTool = toolContainer.ActiveTool as ITool;
            this._activeResourceTool = null;
            this._activeResourceToolTool = null;
            navigatorBar.SelectedId = profileTool.C_OID;

            // build the resource bars
            BuildResourceBars(this._activeProfileTool, this._activeProfileToolTool);

            // Reads the state of the tool now active in the container; only ReadWrite enables the
            // resource toolbar.
            ToolStateEnum toolState = ToolState;

            // The Resources and Actions menus are rebuilt for this tool; the Actions menu gets the
            // shared handlers so its items follow their navigation items.
            resourcesMenu.SetResourceData(this._activeProfileTool, this._activeProfileToolTool);
            actionMenu.SetActionData(this._activeProfileTool, this._activeProfileToolTool, _actionMenuVisibleChanged,
                _actionMenuEnabledChanged);

            // enable or disable according to ehether or not the toolis ready or not..
            EnableDisableResourceBarsMenus(toolState);
        }

        /// <summary>
        /// An embedded resource tool opens inside the current profile tool; the assert below
        /// requires an active profile tool.
        /// </summary>
        private void _explorerController_EmbeddedResourceToolActivated(object sender, ItemEventArgs e)
        {
            ExplorerDataSet.CResourceTool resourceTool = (ExplorerDataSet.CResourceTool)e.Item;

            BxAssert.ValidOp(_activeProfileTool != null, "There must be an active profile tool to activate a resource tool.");

            // set the header
            toolHeader.Title = ToolHeader.CreateToolHeaderLabel(string.Format("{0}: {1}", this._activeProfileTool.mName, resourceTool.mName), _explorerController.UserInfo.FullName, toolContainer.ToolContext);
            if (resourceTool.mIcon != null && resourceTool.mIcon.Length > 0)
                toolHeader.Image = ResourceUtility.GetImage(resourceTool.mIcon);
            else
                toolHeader.Image = null;

            // _activeProfileTool is kept, so help and Actions still refer to the profile tool; the
            // navigator selection is cleared with Guid.Empty because a resource tool has no
            // navigator entry.
            this._activeResourceTool = resourceTool;
            this._activeResourceToolTool = toolContainer.ActiveTool as ITool;
            navigatorBar.SelectedId = Guid.Empty;

            // The state is read before the bars are rebuilt; the toolbar keeps the profile tool's
            // resource list but takes its shortcuts from the resource tool instance.
            ToolStateEnum toolState = ToolState;

            // build the resource bars
            BuildResourceBars(this._activeProfileTool, this._activeResourceToolTool);

            // enable or disable according to ehether or not the toolis ready or not..
            EnableDisableResourceBarsMenus(toolState);
        }

        /// <summary>
        /// Because the header label includes the tool context, it is rebuilt after a context save;
        /// with no active profile tool or no context the header is left unchanged.
        /// </summary>
        private void _explorerController_ToolContextSaved(object sender, EventArgs e)
        {
            if (_activeProfileTool == null || this.toolContainer.ToolContext == null)
                return;

            // set the header
            toolHeader.Title = ToolHeader.CreateToolHeaderLabel(_activeProfileTool.mName, _explorerController.UserInfo.FullName,
                this.toolContainer.ToolContext);
            if (_activeProfileTool.mIcon != null && _activeProfileTool.mIcon.Length > 0)
                toolHeader.Image = ResourceUtility.GetImage(_activeProfileTool.mIcon);
            else
                toolHeader.Image = null;
        }

        /// <summary>
        /// ReadWrite enables the resource toolbar; any other state disables it.
        /// </summary>
        private void EnableDisableResourceBarsMenus(ToolStateEnum toolState)
        {
            bool enable = toolState == ToolStateEnum.ReadWrite;

            explorerResourcesToolBar1.EnableToolBar = enable;
        }

        /// <summary>
        /// A tool that is neither ISimpleTool nor ICtrlTool, including no active tool at all,
        /// counts as ReadWrite. When a tool implements both, the ISimpleTool state wins; an
        /// ICtrlTool reports through its Controller.
        /// </summary>
        private ToolStateEnum ToolState
        {
            get
            {
                ISimpleTool simpleTool = toolContainer.ActiveTool as ISimpleTool;
                ICtrlTool ctrlTool = toolContainer.ActiveTool as ICtrlTool;

                if (simpleTool == null && ctrlTool == null)
                    return ToolStateEnum.ReadWrite;
                else if (simpleTool != null)
                    return simpleTool.ToolState;
                else if (ctrlTool != null)
                    return ctrlTool.Controller.ToolState;
                else
                    return ToolStateEnum.ReadWrite;
            }
        }

        // event fired before the new item is actually selected
        private void navigatorBar_BeforeSelect(object sender, CancelEventArgs e)
        {
            // The selection is cancelled when the controller refuses to activate the item, so the
            // navigator keeps its previous selection.
            e.Cancel = !_explorerController.ActivateItem(((NavigationItem)sender).ItemId);
        }

        /// <summary>
        /// The context menu is shown at the click point relative to the clicked control, and only
        /// if it ends up with items.
        /// </summary>
        private void navigatorBar_RightClicked(object sender, MouseEventArgs e)
        {
            // create a new menu
            ContextMenu cm = new ContextMenu();

            if (_activeProfileToolTool != null)
            {
                ContextMenu myMenu = null;
                if (myMenu != null)
                {
                    if (cm.MenuItems.Count > 0 && myMenu.MenuItems.Count > 0)
                        cm.MenuItems.Add("-");
                    cm.MergeMenu(myMenu);
                }
            }

            if (cm != null && cm.MenuItems.Count > 0)
                cm.Show((Control)sender, new Point(e.X, e.Y));
        }

        /// <summary>
        /// Editing a context property in the navigator closes the active tool, saves the new
        /// context and reopens the same tool so it runs with the new values.
        /// </summary>
        private void navigatorBar_ContextPropertyValueChanged(object sender, ItemEventArgs e)
        {
            ContextPropertyCollection context = (ContextPropertyCollection)e.Item;

            // first deactivate the tool
            Guid activeToolId = toolContainer.ActiveToolId;
            if (activeToolId != Guid.Empty)
            {
                // When the controller refuses to deactivate the tool, the change is abandoned and
                // nothing is saved.
                if (!_explorerController.DeactivateCurrentItem())
                    return;
            }

            // save the context
            _explorerController.SaveToolContext(Guid.Empty, context);

            // now re-open the tool
            if (activeToolId != Guid.Empty)
                _explorerController.ActivateItem(activeToolId);
        }

        /// <summary>
        /// The result of the activation is ignored; the menu selection is never cancelled.
        /// </summary>
        private void navigationMenu_ItemSelected(object sender, ItemIdCancelEventArgs e)
        {
            _explorerController.ActivateItem(e.ItemId);
        }

        /// <summary>
        /// Rebuilds the resource toolbar for a tool. With a null tool instance the bar gets no
        /// shortcuts and the flat horizontal layout.
        /// </summary>
        private void BuildResourceBars(ExplorerDataSet.CProfileTool profileTool, ITool profileToolTool)
        {
            // get the shortcuts from the profiletooltool
            NavigationItem [] shortcuts = null;
            ShortCutVisualisationEnum visualisation = ShortCutVisualisationEnum.FlatHorizontalToolBar;
            // Old shortcuts and hotkeys are cleared first so nothing from the previous tool stays
            // active.
            explorerResourcesToolBar1.Shortcuts = null;
            explorerResourcesToolBar1.DeleteHotKeys();

            if (profileToolTool != null)
            {
                shortcuts = profileToolTool.Shortcuts;
                visualisation = profileToolTool.ShortcutsVisualisation;
            }
            ExplorerDataSet.CResourceTool[] resourceTools = ResourceToolDSF.GetAllResourceTools(profileTool);
            int numResourceTools = resourceTools.Length;

            // ProfileTool and Shortcuts are set before DrawBar, which draws from them.
            explorerResourcesToolBar1.ShortcutsVisualisation = visualisation;
            explorerResourcesToolBar1.ProfileTool = profileTool;
            explorerResourcesToolBar1.Shortcuts = shortcuts;
            explorerResourcesToolBar1.DrawBar();
        }

        /// <summary>
        /// Keeps an Actions menu entry's Visible value in step with the navigation item that raised
        /// the event, matched by ItemId; if no menu entry matches, nothing happens.
        /// </summary>
        private void menuAction_VisibleChanged(object sender, EventArgs e)
        {
            NavigationItem navigationItem = (NavigationItem)sender;
            MenuItem mni = IconMenuItem.FindMenuItem(this.actionMenu, navigationItem.ItemId);
            if (mni != null)
                mni.Visible = navigationItem.Visible;
        }

        /// <summary>
        /// Same matching as for visibility, applied to Enabled.
        /// </summary>
        private void menuAction_EnabledChanged(object sender, EventArgs e)
        {
            NavigationItem navigationItem = (NavigationItem)sender;
            MenuItem mni = IconMenuItem.FindMenuItem(this.actionMenu, navigationItem.ItemId);
            if (mni != null)
                mni.Enabled = navigationItem.Enabled;
        }

        private void resourcesBar_BeforeSelect(object sender, CancelEventArgs e)
        {
            Guid itemId = ((NavigationItem)sender).ItemId;
            _explorerController.ActivateResourceTool(itemId, true);
        }

        private void resourcesBar_RightClicked(object sender, MouseEventArgs e)
        {
            Guid resourceToolId = ((NavigationItem)sender).ItemId;
            ShowToolContextMenuItems(resourceToolId, (Control)sender, e.X, e.Y);
        }

        /// <summary>
        /// Selecting a resource on the toolbar asks the controller to activate that resource tool;
        /// e.Cancel is never set, so the selection always goes through.
        /// </summary>
        private void explorerResourcesToolBar1_BeforeSelect(object sender, CancelEventArgs e)
        {
            Guid itemId = ((NavigationItem)sender).ItemId;
            _explorerController.ActivateResourceTool(itemId, true);
        }

        private void explorerResourcesToolBar1_RightClicked(object sender, MouseEventArgs e)
        {
            Guid resourceToolId = ((NavigationItem)sender).ItemId;
            ShowToolContextMenuItems(resourceToolId, (Control)sender, e.X, e.Y);
        }

        private void ShowToolContextMenuItems(Guid resourceToolId, Control ctrl, int x, int y)
        {
        }

        private void resourcesMenu_ItemSelected(object sender, ItemIdCancelEventArgs e)
        {
            _explorerController.ActivateResourceTool(e.ItemId, true);
        }

        /// <summary>
        /// Looks the selected id up among the active profile tool instance's shortcuts and clicks
        /// the matching item; this requires a profile tool instance to be active.
        /// </summary>
        private void actionMenu_ItemSelected(object sender, ItemIdCancelEventArgs e)
        {
            NavigationItem navigationItem = NavigationItem.FindNavigationItem(e.ItemId, _activeProfileToolTool.Shortcuts);
            if (navigationItem != null)
                navigationItem.PerformClick();
        }

        #endregion Event Handling

        #region Misc

        /// <summary>
        /// Each app setting defaults to true; false hides the matching menu part.
        /// </summary>
        private void ConfigureMenus()
        {
            // check the appsettings to see if anything ought to be hidden..
            bool showProfileMenuItems = BxContext.GetBoolValueFromAppSettings(ShowProfileMenuItemsKey, true);
            bool showToolsMenu = BxContext.GetBoolValueFromAppSettings(ShowToolsMenuKey, true);
            bool showDebugMenu = BxContext.GetBoolValueFromAppSettings(ShowDebugMenuKey, true);
            bool showViewMenu = BxContext.GetBoolValueFromAppSettings(ShowViewMenuKey, true);
            // Hiding the profile items and their separator leaves Exit as the only visible File
            // entry.
            if (!showProfileMenuItems) {
                openProfileMenuItem.Visible = false;
                saveProfileAsMenuItem.Visible = false;
                openProfileFromDatabaseMenuItem.Visible = false;
                openDefaultProfileMenuItem.Visible = false;
                menuItem4.Visible = false;
            }
            if (!showDebugMenu)
                debugMenu.Visible = false;
            if (!showViewMenu)
                viewMenu.Visible = false;
        }

        /// <summary>
        /// Assigns Visible only when it differs from the menu check, so no redundant layout pass is
        /// triggered.
        /// </summary>
        private void UpdateViews()
        {
            if (navigatorBar.Visible != navigatorBarMenuItem.Checked)
                navigatorBar.Visible = navigatorBarMenuItem.Checked;
        }


        /// <summary>
        /// Needs a loaded profile; shows its name, version and group together with the source it
        /// was loaded from.
        /// </summary>
        private void ShowProfileAbout()
        {
            if (_activeProfile == null)
            {
                MessageBox.Show(this, "About Profile is not available, no profile is loaded.");
                return;
            }
            AboutProfileForm about = new AboutProfileForm();
            about.ProfileName = _activeProfile.mName;
            about.ProfileVersion = _activeProfile.mVersion;
            about.ProfileGroup = _activeProfile.mGroup;
            string filename = ExplorerController.ProfileFileName;
            // An empty ProfileFileName is shown as "Database", i.e. the profile did not come from
            // a file.
            if (filename.Length == 0)
            {
                filename = "Database";
            }
            about.LoadedFrom = filename;
            about.ShowDialog();
        }

        /// <summary>
        /// Parse the command line arguments, placing them in the desktopcontext.
        /// </summary>
        /// <param name="commandLineArguments">commandline arguments</param>
        /// <param name="errorMsg">res the Error msg, if a problem</param>
        /// <returns>false, parsing failed. (errorMsg should say why)</returns>
        private static bool ParseCommandLineArguments(string[] commandLineArguments, ContextPropertyCollection desktopContext,
            out string errorMsg)
        {
            // A null argument array is valid input and leaves the context unchanged.
            errorMsg = string.Empty;
            if (commandLineArguments == null)
                return true;

            // Values are collected in locals and added after the loop, so when a switch is
            // repeated the last occurrence wins; values left empty are not added.
            Guid rootActivityOid = Guid.Empty;
            string toolName = string.Empty;
            Guid toolOid = Guid.Empty;
            string activityAlias = string.Empty;
            Guid activityOid = Guid.Empty;

            ContextPropertyCollection overrideProperties = new ContextPropertyCollection();

            bool tryparse = true;

            // Each recognised switch consumes the following argument as its value and advances i
            // past it. A switch given as the last argument has no value, so parsing returns
            // false with an error message. Unrecognised
            // arguments are skipped one at a time.
            for (int i = 0; i < commandLineArguments.Length; i++)
            {
                string arg = commandLineArguments[i];
                // This check runs before the switch, so the value indexing at i + 1 below always
                // stays inside the array.
                if ((arg == "-j" || arg == "-t" || arg == "-a" || arg == "-p") && i + 1 >= commandLineArguments.Length)
                {
                    errorMsg = "Missing value for command line switch: " + arg;
                    return false;
                }
                switch (arg)
                {
                    case "-j":  // Root activity OID
                        // The value must be a valid Guid string; a malformed one sets errorMsg
                        // and parsing returns false.
                        try
                        {
                            // ++i consumes the value, so the catch block reports the value and not
                            // the switch.
                            rootActivityOid = new Guid(commandLineArguments[++i]);
                        }
                        catch (FormatException)
                        {
                            errorMsg = "Invalid root activity OID (use -j Guid): " + commandLineArguments[i];
                            return false;
                        }
                        break;

                    // A value that parses as a Guid becomes ToolOID and clears the name; any other
                    // value, such as "Orders", is kept as ToolName. Any exception from the Guid
                    // constructor counts as "not a Guid".
                    case "-t":  // Tool name and OID
                        toolName = commandLineArguments[i + 1];
                        tryparse = true;
                        try
                        {
                            toolOid = new Guid(toolName);
                        }
                        catch
                        {
                            tryparse = false;
                        }
                        if (tryparse)
                            toolName = string.Empty;
                        i++;
                        break;

                    // Same rule as -t: a Guid value becomes ActivityOID, any other value becomes
                    // ActivityAlias.
                    case "-a":  // Activity alias and activity OID
                        activityAlias = commandLineArguments[i + 1];
                        tryparse = true;
                        try
                        {

                            activityOid = new Guid(activityAlias);
                        }
                        catch
                        {
                            tryparse = false;
                        }
                        if (tryparse)
                            activityAlias = string.Empty;
                        i++;
                        break;

                    case "-p":  // Override property
                        // Needs exactly one '=': "Color=Red" gives name Color and value Red, while
                        // "A=B=C" (three parts) and "A" (one part) are rejected.
                        string[] tmp = commandLineArguments[i + 1].Split('=');
                        if (tmp.Length != 2)
                        {
                            errorMsg = "Invalid format of property (use -p PropertyName=PropertyValue): "
                                + commandLineArguments[i + 1];
                            return false;
                        }
                        string name = tmp[0];
                        // Comparison ignores case, so "profilename" is refused too; these are the
                        // names the constructor and this method place in the context themselves.
                        if (string.Compare(name, "RootActivityOID", true) == 0
                            || string.Compare(name, "ToolName", true) == 0
                            || string.Compare(name, "ToolOID", true) == 0
                            || string.Compare(name, "ActivityAlias", true) == 0
                            || string.Compare(name, "ActivityOID", true) == 0
                            || string.Compare(name, "ExplorerConfigName", true) == 0
                            || string.Compare(name, "ProfileName", true) == 0
                            || string.Compare(name, "ProfileNameType", true) == 0
                            || string.Compare(name, "ProfileName", true) == 0
                            || string.Compare(name, "FileName", true) == 0
                            || string.Compare(name, "DefaultProfile", true) == 0
                            )
                        {
                            errorMsg = string.Format("The property name '{0}' cannot be used since it is reserved for internal use.",
                                name);
                            return false;
                        }
                        try
                        {
                            // The value is passed through Expand on the overrides collected so
                            // far, with ignoreNotFound set; any exception it throws becomes the
                            // error message.
                            tmp[1] = overrideProperties.Expand(tmp[1], /* ignoreNotFound=*/ true);
                        }
                        catch (Exception e)
                        {
                            errorMsg = e.Message;
                            return false;
                        }
                        // A repeated property name overwrites the earlier value instead of adding
                        // a second entry.
                        if (overrideProperties.Contains(name))
                            overrideProperties[name].Value = tmp[1];
                        else
                            overrideProperties.Add(new ContextProperty(name, tmp[1]));

                        i++;
                        break;
                }
            }

            // Only values that were actually given are added; the -p overrides are merged into the
            // context last.
            if (rootActivityOid != Guid.Empty) desktopContext.Add(new ContextProperty("RootActivityOID", rootActivityOid));
            if (!string.IsNullOrEmpty(toolName)) desktopContext.Add(new ContextProperty("ToolName", toolName));
            if (toolOid != Guid.Empty) desktopContext.Add(new ContextProperty("ToolOID", toolOid));
            if (!string.IsNullOrEmpty(activityAlias)) desktopContext.Add(new ContextProperty("ActivityAlias", activityAlias));
            if (activityOid != Guid.Empty) desktopContext.Add(new ContextProperty("ActivityOID", activityOid));
            if (overrideProperties.Count > 0) desktopContext.MergeFrom(overrideProperties);

            return true;
        }

        #endregion Misc

        #region Preferences

        /// <summary>
        /// Save preferences to registry.
        /// </summary>
        /// <param name="name">name of key to store preferences for</param>
        protected override void SavePreferences(string name)
        {
            // Stored under the given key after the base class has saved its own values: the
            // navigator width, the navigation bar check state and the right pane width.
            base.SavePreferences(name);
            RegistryPreferences.Write(name, "NavigationBarWidth", this.navigatorBar.Width.ToString());
            RegistryPreferences.Write(name, "ShowNavigationBar", this.navigatorBarMenuItem.Checked.ToString());
            RegistryPreferences.Write(name, "RightPaneWidth", this.rightToolContainer.Width.ToString());
        }

        /// <summary>
        /// Restore preferences from registry.
        /// </summary>
        /// <param name="name">name of key to restore preferences from</param>
        protected override void RestorePreferences(string name)
        {
            // Each value is restored on its own; a missing or malformed entry is swallowed and
            // that part of the layout keeps its current value.
            base.RestorePreferences(name);
            string key = RegistryPreferences.Read(name, "NavigationBarWidth");
            int value;
            try
            {
                value = Int32.Parse(key);
                this.navigatorBar.Width = value;
            }
            catch { }
            key = RegistryPreferences.Read(name, "ShowNavigationBar");
            try
            {
                bool isVisible = Boolean.Parse(key);
                // Only the menu check is restored here; UpdateViews later applies it to the
                // navigation bar's visibility.
                this.navigatorBarMenuItem.Checked = isVisible;
            }
            catch { }
            key = RegistryPreferences.Read(name, "RightPaneWidth");
            try
            {
                value = Int32.Parse(key);
                this.rightToolContainer.Width = value;
            }
            catch { }
        }

        #endregion Preferences
        #endregion Main Class
    }
}
