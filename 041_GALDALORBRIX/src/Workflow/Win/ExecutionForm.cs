/*
 * Shows a running workflow process. On the left are a navigator bar and a process tree, either or
 * both, then a splitter; on the right are a tool header, a resources bar and two tool containers.
 * A single ExecutionDesktopController, created in the constructor, is handed to every child
 * control, and most menu commands simply forward to it. Load restores layout from registry
 * preferences, applies view toggles and app-setting menu rules, activates the current or root
 * activity and may open a separate diagram window. Closing asks the controller first, then closes
 * the diagram and writes the preferences back.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Win.Toolbox;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Workflow.Win.PM;

namespace GALDALOR.BRIX.Workflow.Win
{
	/// <summary>
	/// A form to display a running process to the user.  The form
	/// contains two panes; the navigation tree on the left, and
	/// the context tool area on the right
	/// </summary>
    public class ExecutionForm : System.Windows.Forms.Form, IDesktopForm
    {
        /// <summary>
        /// App-setting keys. The show/disable menu keys are read in ConfigureMenus,
        /// ShowResourcesOnToolHeaderKey in Initialise and WorkflowToolHeaderHeightKey in the
        /// constructor.
        /// </summary>
        public const string ShowViewTreeMenuItemKey = "ShowViewTreeMenuItem";
        public const string ShowViewDiagramMenuItemKey = "ShowViewDiagramMenuItem";
        public const string ShowDebugMenuKey = "ShowDebugMenu";
        public const string ShowWorkflowMenuKey = "ShowWorkflowMenu";
        public const string ShowActionsMenuKey = "ShowActionsMenu";
        public const string DisableViewJobDetailsMenuKey = "DisableViewJobDetailsMenu";
        public const string DisableActivityOverviewMenuKey = "DisableActivityOverviewMenu";
        public const string ShowOfflineMenuItemsKey = "ShowOfflineMenuItems";
        public const string ShowDeleteJobOperationKey = "ShowDeleteJobOperation";
        public const string ShowResourcesOnToolHeaderKey = "ShowResourcesOnToolHeader";
        public const string WorkflowToolHeaderHeightKey = "WorkflowToolHeaderHeight";
        /// <summary>
        /// Type name of the control shown by Help &gt; About, read from the "HelpAboutCLRType" app
        /// setting; an empty value disables that menu item on every Help popup and makes the click
        /// handler return early.
        /// </summary>
        private string _helpAboutCLRType;
        /// <summary>
        /// The context tool is identified by its assembly-qualified name, while the description
        /// tool below uses Type.ToString(), which gives the namespace-qualified name without the
        /// assembly; either string is passed to the controller as DebugToolCLRType.
        /// </summary>
        private readonly string ContextToolCLRType = typeof(ToolContextTool).AssemblyQualifiedName;
        private readonly string DescriptionToolCLRType = typeof(DescriptionTool).ToString();
        /// <summary>
        /// Shared controller created once in the constructor and assigned to the navigators, the
        /// context menu and both tool containers, so all of them act on the same process and
        /// current activity.
        /// </summary>
        private ExecutionDesktopController _executionDC;
        /// <summary>
        /// The separate diagram window; null whenever no diagram is open, which ShowDiagram uses to
        /// decide whether to create or close one.
        /// </summary>
        private ToolForm _diagramForm;
        /// <summary>
        /// Set around programmatic closes of the diagram window so _diagramForm_Closing skips its
        /// work and does not uncheck menuShowDiagram.
        /// </summary>
        private bool _ignoreEvents = false;
        /// <summary>
        /// Cleared after the first activation that finds a diagram window, so the diagram is
        /// brought to front only once.
        /// </summary>
        private bool _firstTimeActivation = true;

		private System.Windows.Forms.StatusBar statusBar1;
		private WorkflowNavigatorBar workflowNavigator;
        private ProcessTreeNavigator processTreeNavigator1;
        private System.Windows.Forms.Splitter splitterNavigationToolArea;
        private ToolHeader toolHeader;
        private ToolContainer toolContainer1;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem menuFile;
        private System.Windows.Forms.MenuItem menuHelp;
        private System.Windows.Forms.MenuItem mnuClose;
        private System.Windows.Forms.MenuItem menuView;
        private System.Windows.Forms.MenuItem menuShowBar;
        private System.Windows.Forms.MenuItem menuShowTree;
        private System.Windows.Forms.MenuItem menuShowDiagram;
        private System.Windows.Forms.MenuItem menuDebug;
        private System.Windows.Forms.MenuItem activateContextToolMenuItem;
		private MenuItem mnuCheckOut;
		private MenuItem mnuCheckIn;
		private MenuItem mnuDiscard;
		private MenuItem mnuDelete;
        private MenuItem menuTasks;
        private MenuItem menuItem2;
        private ExecutionContextMenu _contextMenu;
        private MenuItem menuWorkflow;
		private MenuItem menuRefresh;
		private MenuItem exportProcessMenuItem;
        private WorkflowResourcesToolBar workflowResourcesToolBar1;
        private MenuItem menuActions;
        private MenuItem menuItemProcessInfo;
        private MenuItem menuItemActivityInfo;
        private MenuItem menuResources;
        private MenuItem menuItem1;
        private MenuItem mnuHelpJob;
        private MenuItem mnuHelpActivity;
        private MenuItem mnuHelpSep;
        private MenuItem mnuHelpAbout;
        private ToolContainer rightToolContainer;
        private Panel panel1;
        private Splitter rightSplitter;
        private Panel panel2;
        private FunGuiStandard funGuiStandard;
        private Panel panelToolHeader;
        private WorkflowResourcesToolBar workflowResourcesToolBar2;
        private MenuItem fileSaveMenuItem;
        private MenuItem activateDescriptionToolMenuItem;
	    private System.ComponentModel.IContainer components = null;

		public ExecutionForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Must come after InitializeComponent, which creates toolHeader and panelToolHeader.
            // The designer height of panelToolHeader (34) is the fallback when the app setting is
            // absent.
            toolHeader.SkinPrefix = "WF";
            int height = BxContext.GetIntValueFromAppSettings(WorkflowToolHeaderHeightKey, panelToolHeader.Height);
            panelToolHeader.Height = height;

			//
			// Configure the Desktop
			//
			_executionDC = new ExecutionDesktopController();
            // The connection starts as Direct here; the overview dialogs later switch to forced
            // offline mode only when this value is Offline.
            _executionDC.ConnectionType = BFConnectionType.Direct;
            // These child controls were given a null controller by the designer code, so they have
            // none until these assignments.
            processTreeNavigator1.ExecutionDesktopController = _executionDC;
            _contextMenu.ExecutionDesktopController = _executionDC;
            toolContainer1.DesktopController = _executionDC;
            rightToolContainer.DesktopController = _executionDC;
            workflowNavigator.BackColor = PLACommon.GetColorFromRGB(PLACommon.BarBackgroundRGB);
            toolHeader.BackColor = PLACommon.GetColorFromRGB(PLACommon.DarkBlueRGB);
            toolHeader.ForeColor = Color.White;
            // resource bar colors
            string customColor = ExplorerConfiguration.GetCustomColor("ColorToolHeaderBG", "WF", string.Empty);
            // An empty custom colour means no override is configured, so the header resources bar
            // falls back to the same dark blue used for the tool header.
            if (customColor.Length > 0)
                workflowResourcesToolBar2.BackColor = PLACommon.GetColorFromRGB(customColor);
            else
                workflowResourcesToolBar2.BackColor = PLACommon.GetColorFromRGB(PLACommon.DarkBlueRGB);
            // end resource bar colors

            //
            // Handle window resize events
            //
            this.SizeChanged += new EventHandler(ExecutionForm_SizeChanged);

            //
            // Configure the About dialog
            //
            _helpAboutCLRType = BxContext.GetStringValueFromAppSettings("HelpAboutCLRType", "");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed cleanup only runs on an explicit Dispose, not from a finalizer.
            if (disposing)
            {
                // A nonzero code means an exception is being processed while the form is disposed;
                // only then is the configured exception handler given a pre-handling call.
                int errorCode = Marshal.GetExceptionCode();

                if (errorCode != 0)
                {
                    string configName = BxContext.GetStringValueFromContext("ExplorerConfigName", DesktopController.DesktopContext, "");
                    string cliType = GetExceptionHandlerCLRType(configName);
                    if (!String.IsNullOrEmpty(cliType))
                    {
                        // The handler is resolved by type name and called as a static method (null
                        // target) with arguments (this form, null, null), and only when the type
                        // has exactly one member named PreHandleException.
                        Type type = Type.GetType(cliType);
                        if (type.GetMember("PreHandleException").Length == 1)
                            type.InvokeMember("PreHandleException", BindingFlags.InvokeMethod, null, null, new object[] { this, null, null }); 
                    }
                }

                if( components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Builds the app-setting key from the explorer configuration name. For example, config
        /// name "X" reads "ExceptionHandlerCLRType.X", and an empty name reads plain
        /// "ExceptionHandlerCLRType". The result is null when the key is absent.
        /// </summary>
        private static string GetExceptionHandlerCLRType(string configName)
        {
            if (configName.Length > 0)
            {
                return ConfigurationSettings.AppSettings["ExceptionHandlerCLRType." + configName];
            }
            else
                return ConfigurationSettings.AppSettings["ExceptionHandlerCLRType"];
        }
		
		/// <summary>
		/// Designer layout. Controls are docked in reverse order of adding, so the status bar takes
		/// the bottom edge. Left to right (x = 0, 216, 312, 317) come the navigator bar, the
		/// process tree, the splitter, then panel2 filling the rest. Inside panel2 the header panel
		/// and resources bar stack at the top above panel1, which holds toolContainer1 (fill) and
		/// the right splitter and container. Both debug menu items share one click handler.
		/// fileSaveMenuItem sits at index 5, between the separator and Close.
		/// </summary>
		private void InitializeComponent() 
		{
            this.components = new System.ComponentModel.Container();
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.menuFile = new System.Windows.Forms.MenuItem();
            this.mnuCheckOut = new System.Windows.Forms.MenuItem();
            this.mnuCheckIn = new System.Windows.Forms.MenuItem();
            this.mnuDiscard = new System.Windows.Forms.MenuItem();
            this.mnuDelete = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.mnuClose = new System.Windows.Forms.MenuItem();
            this.menuView = new System.Windows.Forms.MenuItem();
            this.menuShowBar = new System.Windows.Forms.MenuItem();
            this.menuShowTree = new System.Windows.Forms.MenuItem();
            this.menuShowDiagram = new System.Windows.Forms.MenuItem();
            this.menuRefresh = new System.Windows.Forms.MenuItem();
            this.menuWorkflow = new System.Windows.Forms.MenuItem();
            this.menuItemProcessInfo = new System.Windows.Forms.MenuItem();
            this.menuItemActivityInfo = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuTasks = new System.Windows.Forms.MenuItem();
            this.menuActions = new System.Windows.Forms.MenuItem();
            this.menuResources = new System.Windows.Forms.MenuItem();
            this.menuHelp = new System.Windows.Forms.MenuItem();
            this.mnuHelpJob = new System.Windows.Forms.MenuItem();
            this.mnuHelpActivity = new System.Windows.Forms.MenuItem();
            this.mnuHelpSep = new System.Windows.Forms.MenuItem();
            this.mnuHelpAbout = new System.Windows.Forms.MenuItem();
            this.menuDebug = new System.Windows.Forms.MenuItem();
            this.activateContextToolMenuItem = new System.Windows.Forms.MenuItem();
            this.activateDescriptionToolMenuItem = new System.Windows.Forms.MenuItem();
            this.exportProcessMenuItem = new System.Windows.Forms.MenuItem();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.splitterNavigationToolArea = new System.Windows.Forms.Splitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolContainer1 = new GALDALOR.BRIX.Win.Toolbox.ToolContainer();
            this.rightSplitter = new System.Windows.Forms.Splitter();
            this.rightToolContainer = new GALDALOR.BRIX.Win.Toolbox.ToolContainer();
            this.panel2 = new System.Windows.Forms.Panel();
            this.workflowResourcesToolBar1 = new GALDALOR.BRIX.Workflow.Win.WorkflowResourcesToolBar();
            this.panelToolHeader = new System.Windows.Forms.Panel();
            this.toolHeader = new GALDALOR.BRIX.Win.Toolbox.ToolHeader();
            this.workflowResourcesToolBar2 = new GALDALOR.BRIX.Workflow.Win.WorkflowResourcesToolBar();
            this.funGuiStandard = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard(this.components);
            this.processTreeNavigator1 = new GALDALOR.BRIX.Workflow.Win.ProcessTreeNavigator();
            this.workflowNavigator = new GALDALOR.BRIX.Workflow.Win.WorkflowNavigatorBar();
            this._contextMenu = new GALDALOR.BRIX.Workflow.Win.ExecutionContextMenu();
            this.fileSaveMenuItem = new System.Windows.Forms.MenuItem();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panelToolHeader.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuFile,
            this.menuView,
            this.menuWorkflow,
            this.menuTasks,
            this.menuActions,
            this.menuResources,
            this.menuHelp,
            this.menuDebug});
            // 
            // menuFile
            // 
            this.menuFile.Index = 0;
            this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuCheckOut,
            this.mnuCheckIn,
            this.mnuDiscard,
            this.mnuDelete,
            this.menuItem2,
            this.fileSaveMenuItem,
            this.mnuClose});
            this.menuFile.Text = "&File";
            this.menuFile.Popup += new System.EventHandler(this.menuFile_Popup);
            // 
            // mnuCheckOut
            // 
            this.mnuCheckOut.Index = 0;
            this.mnuCheckOut.Text = "Check &out";
            this.mnuCheckOut.Click += new System.EventHandler(this.mnuCheckOut_Click);
            // 
            // mnuCheckIn
            // 
            this.mnuCheckIn.Index = 1;
            this.mnuCheckIn.Text = "Check &in";
            this.mnuCheckIn.Click += new System.EventHandler(this.mnuCheckIn_Click);
            // 
            // mnuDiscard
            // 
            this.mnuDiscard.Index = 2;
            this.mnuDiscard.Text = "&Discard offline work";
            this.mnuDiscard.Click += new System.EventHandler(this.mnuDiscard_Click);
            // 
            // mnuDelete
            // 
            this.mnuDelete.Index = 3;
            this.mnuDelete.Text = "&Delete job";
            this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 4;
            this.menuItem2.Text = "-";
            // 
            // mnuClose
            // 
            this.mnuClose.Index = 6;
            this.mnuClose.Text = "&Close";
            this.mnuClose.Click += new System.EventHandler(this.mnuClose_Click);
            // 
            // menuView
            // 
            this.menuView.Index = 1;
            this.menuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuShowBar,
            this.menuShowTree,
            this.menuShowDiagram,
            this.menuRefresh});
            this.menuView.Text = "&View";
            // 
            // menuShowBar
            // 
            this.menuShowBar.Checked = true;
            this.menuShowBar.Index = 0;
            this.menuShowBar.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftN;
            this.menuShowBar.Text = "Navigation &Bar";
            this.menuShowBar.Click += new System.EventHandler(this.menuShowBar_Click);
            // 
            // menuShowTree
            // 
            this.menuShowTree.Index = 1;
            this.menuShowTree.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftE;
            this.menuShowTree.Text = "Navigation &Tree";
            this.menuShowTree.Click += new System.EventHandler(this.menuShowTree_Click);
            // 
            // menuShowDiagram
            // 
            this.menuShowDiagram.Index = 2;
            this.menuShowDiagram.Text = "&Diagram";
            this.menuShowDiagram.Click += new System.EventHandler(this.menuShowDiagram_Click);
            // 
            // menuRefresh
            // 
            this.menuRefresh.Index = 3;
            this.menuRefresh.Text = "&Refresh";
            this.menuRefresh.Click += new System.EventHandler(this.menuRefresh_Click);
            // 
            // menuWorkflow
            // 
            this.menuWorkflow.Index = 2;
            this.menuWorkflow.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemProcessInfo,
            this.menuItemActivityInfo,
            this.menuItem1});
            this.menuWorkflow.Text = "&Workflow";
            // 
            // menuItemProcessInfo
            // 
            this.menuItemProcessInfo.Index = 0;
            this.menuItemProcessInfo.Text = "&Process info";
            this.menuItemProcessInfo.Click += new System.EventHandler(this.menuItemProcessInfo_Click);
            // 
            // menuItemActivityInfo
            // 
            this.menuItemActivityInfo.Index = 1;
            this.menuItemActivityInfo.Text = "&Activity info";
            this.menuItemActivityInfo.Click += new System.EventHandler(this.menuItemActivityInfo_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 2;
            this.menuItem1.Text = "-";
            // 
            // menuTasks
            // 
            this.menuTasks.Index = 3;
            this.menuTasks.Text = "Navi&gation";
            // 
            // menuActions
            // 
            this.menuActions.Index = 4;
            this.menuActions.Text = "&Actions";
            // 
            // menuResources
            // 
            this.menuResources.Index = 5;
            this.menuResources.Text = "&Resources";
            // 
            // menuHelp
            // 
            this.menuHelp.Index = 6;
            this.menuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuHelpJob,
            this.mnuHelpActivity,
            this.mnuHelpSep,
            this.mnuHelpAbout});
            this.menuHelp.Text = "&Help";
            this.menuHelp.Popup += new System.EventHandler(this.menuHelp_Popup);
            // 
            // mnuHelpJob
            // 
            this.mnuHelpJob.Index = 0;
            this.mnuHelpJob.Text = "Job";
            this.mnuHelpJob.Click += new System.EventHandler(this.mnuHelpJob_Click);
            // 
            // mnuHelpActivity
            // 
            this.mnuHelpActivity.Index = 1;
            this.mnuHelpActivity.Text = "Activity";
            this.mnuHelpActivity.Click += new System.EventHandler(this.mnuHelpActivity_Click);
            // 
            // mnuHelpSep
            // 
            this.mnuHelpSep.Index = 2;
            this.mnuHelpSep.Text = "-";
            // 
            // mnuHelpAbout
            // 
            this.mnuHelpAbout.Index = 3;
            this.mnuHelpAbout.Text = "&About...";
            this.mnuHelpAbout.Click += new System.EventHandler(this.mnuHelpAbout_Click);
            // 
            // menuDebug
            // 
            this.menuDebug.Index = 7;
            this.menuDebug.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.activateContextToolMenuItem,
            this.activateDescriptionToolMenuItem,
            this.exportProcessMenuItem});
            this.menuDebug.ShowShortcut = false;
            this.menuDebug.Text = "Debug";
            // 
            // activateContextToolMenuItem
            // 
            this.activateContextToolMenuItem.Index = 0;
            this.activateContextToolMenuItem.Text = "&Context tool";
            this.activateContextToolMenuItem.Click += new System.EventHandler(this.activateDebugToolMenuItem_Click);
            // 
            // activateDescriptionToolMenuItem
            // 
            this.activateDescriptionToolMenuItem.Index = 1;
            this.activateDescriptionToolMenuItem.Text = "&Description tool";
            this.activateDescriptionToolMenuItem.Click += new System.EventHandler(this.activateDebugToolMenuItem_Click);
            // 
            // exportProcessMenuItem
            // 
            this.exportProcessMenuItem.Index = 2;
            this.exportProcessMenuItem.Text = "Export Process to XML";
            this.exportProcessMenuItem.Click += new System.EventHandler(this.exportProcessMenuItem_Click);
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 304);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(744, 22);
            this.statusBar1.TabIndex = 8;
            this.statusBar1.Text = "Ready";
            // 
            // splitterNavigationToolArea
            // 
            this.splitterNavigationToolArea.BackColor = System.Drawing.Color.White;
            this.splitterNavigationToolArea.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitterNavigationToolArea.Location = new System.Drawing.Point(312, 0);
            this.splitterNavigationToolArea.Name = "splitterNavigationToolArea";
            this.splitterNavigationToolArea.Size = new System.Drawing.Size(5, 304);
            this.splitterNavigationToolArea.TabIndex = 2;
            this.splitterNavigationToolArea.TabStop = false;
            this.splitterNavigationToolArea.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.toolContainer1);
            this.panel1.Controls.Add(this.rightSplitter);
            this.panel1.Controls.Add(this.rightToolContainer);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 56);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(427, 248);
            this.panel1.TabIndex = 10;
            // 
            // toolContainer1
            // 
            toolContainer1.ActiveTool = null;
            this.toolContainer1.BackColor = System.Drawing.SystemColors.Window;
            toolContainer1.DebugToolCLRType = "";
            toolContainer1.DesktopController = null;
            this.toolContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolContainer1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.toolContainer1.ForeColor = System.Drawing.Color.Black;
            this.toolContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolContainer1.Name = "toolContainer1";
            this.toolContainer1.Size = new System.Drawing.Size(326, 248);
            this.toolContainer1.TabIndex = 3;
            // 
            // rightSplitter
            // 
            this.rightSplitter.BackColor = System.Drawing.Color.White;
            this.rightSplitter.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.rightSplitter.Dock = System.Windows.Forms.DockStyle.Right;
            this.rightSplitter.Location = new System.Drawing.Point(326, 0);
            this.rightSplitter.Name = "rightSplitter";
            this.rightSplitter.Size = new System.Drawing.Size(5, 248);
            this.rightSplitter.TabIndex = 10;
            this.rightSplitter.TabStop = false;
            this.rightSplitter.Visible = false;
            // 
            // rightToolContainer
            // 
            rightToolContainer.ActiveTool = null;
            this.rightToolContainer.BackColor = System.Drawing.Color.White;
            rightToolContainer.DebugToolCLRType = "";
            rightToolContainer.DesktopController = null;
            this.rightToolContainer.Dock = System.Windows.Forms.DockStyle.Right;
            this.rightToolContainer.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.rightToolContainer.ForeColor = System.Drawing.Color.Black;
            this.rightToolContainer.Location = new System.Drawing.Point(331, 0);
            this.rightToolContainer.Name = "rightToolContainer";
            this.rightToolContainer.Size = new System.Drawing.Size(96, 248);
            this.rightToolContainer.TabIndex = 9;
            this.rightToolContainer.Visible = false;
            this.rightToolContainer.VisibleChanged += new System.EventHandler(this.rightToolContainer_VisibleChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Controls.Add(this.workflowResourcesToolBar1);
            this.panel2.Controls.Add(this.panelToolHeader);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(317, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(427, 304);
            this.panel2.TabIndex = 11;
            // 
            // workflowResourcesToolBar1
            // 
            this.workflowResourcesToolBar1.Activity = null;
            this.workflowResourcesToolBar1.AllowDrop = true;
            this.workflowResourcesToolBar1.BackColor = System.Drawing.SystemColors.Window;
            this.workflowResourcesToolBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.workflowResourcesToolBar1.Location = new System.Drawing.Point(0, 34);
            this.workflowResourcesToolBar1.Name = "workflowResourcesToolBar1";
            this.workflowResourcesToolBar1.RightAligned = true;
            this.workflowResourcesToolBar1.Shortcuts = null;
            this.workflowResourcesToolBar1.ShortcutsVisualisation = GALDALOR.BRIX.Win.PLA.ShortCutVisualisationEnum.FlatHorizontalToolBar;
            this.workflowResourcesToolBar1.Size = new System.Drawing.Size(427, 22);
            this.workflowResourcesToolBar1.TabIndex = 5;
            // 
            // panelToolHeader
            // 
            this.panelToolHeader.Controls.Add(this.toolHeader);
            this.panelToolHeader.Controls.Add(this.workflowResourcesToolBar2);
            this.panelToolHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelToolHeader.Location = new System.Drawing.Point(0, 0);
            this.panelToolHeader.Name = "panelToolHeader";
            this.panelToolHeader.Size = new System.Drawing.Size(427, 34);
            this.panelToolHeader.TabIndex = 11;
            // 
            // toolHeader
            // 
            this.toolHeader.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(49)), ((System.Byte)(106)), ((System.Byte)(197)));
            this.toolHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolHeader.ForeColor = System.Drawing.Color.White;
            this.toolHeader.Image = null;
            this.toolHeader.Location = new System.Drawing.Point(0, 0);
            this.toolHeader.Name = "toolHeader";
            this.toolHeader.Size = new System.Drawing.Size(322, 34);
            this.toolHeader.TabIndex = 4;
            this.toolHeader.Title = "Activity";
            // 
            // workflowResourcesToolBar2
            // 
            this.workflowResourcesToolBar2.Activity = null;
            this.workflowResourcesToolBar2.BackColor = System.Drawing.SystemColors.Menu;
            this.workflowResourcesToolBar2.Dock = System.Windows.Forms.DockStyle.Right;
            this.workflowResourcesToolBar2.Location = new System.Drawing.Point(322, 0);
            this.workflowResourcesToolBar2.Name = "workflowResourcesToolBar2";
            this.workflowResourcesToolBar2.RightAligned = false;
            this.workflowResourcesToolBar2.Shortcuts = null;
            this.workflowResourcesToolBar2.ShortcutsVisualisation = GALDALOR.BRIX.Win.PLA.ShortCutVisualisationEnum.FlatHorizontalToolBar;
            this.workflowResourcesToolBar2.Size = new System.Drawing.Size(105, 34);
            this.workflowResourcesToolBar2.TabIndex = 5;
            // 
            // funGuiStandard
            // 
            this.funGuiStandard.Control = this;
            // 
            // processTreeNavigator1
            // 
            this.processTreeNavigator1.Dock = System.Windows.Forms.DockStyle.Left;
            this.processTreeNavigator1.ExecutionDesktopController = null;
            this.processTreeNavigator1.Location = new System.Drawing.Point(216, 0);
            this.processTreeNavigator1.Name = "processTreeNavigator1";
            this.processTreeNavigator1.Size = new System.Drawing.Size(96, 304);
            this.processTreeNavigator1.TabIndex = 1;
            this.processTreeNavigator1.Visible = false;
            // 
            // workflowNavigator
            // 
            this.workflowNavigator.AutoScroll = true;
            this.workflowNavigator.BackColor = System.Drawing.Color.White;
            this.workflowNavigator.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.workflowNavigator.ConnectionType = GALDALOR.BRIX.Basis.BFConnectionType.Direct;
            this.workflowNavigator.DataSource = null;
            this.workflowNavigator.Dock = System.Windows.Forms.DockStyle.Left;
            this.workflowNavigator.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.workflowNavigator.Location = new System.Drawing.Point(0, 0);
            this.workflowNavigator.Name = "workflowNavigator";
            this.workflowNavigator.RenderState = null;
            this.workflowNavigator.SelectedId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.workflowNavigator.ShowAllSubNodesBelow = false;
            this.workflowNavigator.Size = new System.Drawing.Size(216, 304);
            this.workflowNavigator.SkinPrefix = "WF";
            this.workflowNavigator.Spacing = 6;
            this.workflowNavigator.TabIndex = 0;
            this.workflowNavigator.Visible = false;
            // 
            // _contextMenu
            // 
            this._contextMenu.Activity = null;
            this._contextMenu.ClientBehaviour = null;
            this._contextMenu.ExecutionDesktopController = null;
            // 
            // fileSaveMenuItem
            // 
            this.fileSaveMenuItem.Index = 5;
            this.fileSaveMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
            this.fileSaveMenuItem.Text = "Save";
            this.fileSaveMenuItem.Click += new System.EventHandler(this.fileSaveMenuItem_Click);
            // 
            // ExecutionForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(744, 326);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.splitterNavigationToolArea);
            this.Controls.Add(this.processTreeNavigator1);
            this.Controls.Add(this.workflowNavigator);
            this.Controls.Add(this.statusBar1);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.ForeColor = System.Drawing.Color.Black;
            this.Menu = this.mainMenu1;
            this.Name = "ExecutionForm";
            this.Text = "Work area";
            this.Load += new System.EventHandler(this.ExecuteForm_Load);
            this.Closed += new System.EventHandler(this.ExecutionForm_Closed);
            this.Activated += new System.EventHandler(this.ExecutionForm_Activated);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ExecuteForm_Closing);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panelToolHeader.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region Initialisation
        /// <summary>
        /// Runs during Load after LoadPreferences and UpdateViews, so its app-setting rules
        /// override restored preferences. For example, ShowViewTreeMenuItem=false hides the process
        /// tree even when the registry says ShowTree=True. It reads DesktopContext, so the
        /// controller must already exist.
        /// </summary>
        private void ConfigureMenus()
        {
            string text = Config.ResolveProjectInfoNameText(this.DesktopController.DesktopContext);
            // The process-info item's label uses the project-info name resolved from the desktop
            // context, e.g. "View <name> &Details".
            this.menuItemProcessInfo.Text = "View " + text + " &Details";
            
            // Every "show" key defaults to true and every "disable" key to false, except
            // ShowDeleteJobOperation, which defaults to false, so Delete job is hidden unless
            // configured.
            bool showTreeMenuItem = BxContext.GetBoolValueFromAppSettings(ShowViewTreeMenuItemKey, true);
            bool showDiagramMenuItem = BxContext.GetBoolValueFromAppSettings(ShowViewDiagramMenuItemKey, true);
            bool showDebugMenu = BxContext.GetBoolValueFromAppSettings(ShowDebugMenuKey, true);
            bool showWorkflowMenu = BxContext.GetBoolValueFromAppSettings(ShowWorkflowMenuKey, true);
            bool showActionsMenu = BxContext.GetBoolValueFromAppSettings(ShowActionsMenuKey, true);
            bool showOfflineMenuItem = BxContext.GetBoolValueFromAppSettings(ShowOfflineMenuItemsKey, true);
            bool disableViewJobDetailsMenu = BxContext.GetBoolValueFromAppSettings(DisableViewJobDetailsMenuKey, false);
            bool disableActivityOverviewMenu = BxContext.GetBoolValueFromAppSettings(DisableActivityOverviewMenuKey, false);
            bool showDeleteJobOperation = BxContext.GetBoolValueFromAppSettings(ShowDeleteJobOperationKey, false);

            if (disableViewJobDetailsMenu)
                menuItemProcessInfo.Visible = false;
            if (disableActivityOverviewMenu)
                menuItemActivityInfo.Visible = false;
            // The separator under the two info items is hidden only when both items are hidden;
            // Initialise can also hide it when the context menu is empty.
            if (disableViewJobDetailsMenu && disableActivityOverviewMenu)
                menuItem1.Visible = false;

            // Unchecking as well as hiding keeps the tree's state consistent so SavePreferences
            // writes ShowTree=False on close.
            if (!showTreeMenuItem)
            {
                menuShowTree.Checked = false;
                menuShowTree.Visible = false;
                processTreeNavigator1.Visible = false;
            }
            if (!showDiagramMenuItem)
            {
                menuShowDiagram.Checked = false;
                menuShowDiagram.Visible = false;
            }
            if (!showDebugMenu)
                menuDebug.Visible = false;
            if (!showWorkflowMenu)
                menuWorkflow.Visible = false;
            if (!showActionsMenu)
                menuActions.Visible = false;
            // The check-in, check-out and discard items and their trailing separator are shown or
            // hidden as a group.
            if (!showOfflineMenuItem)
            {
                mnuCheckOut.Visible = false;
                mnuCheckIn.Visible = false;
                mnuDiscard.Visible = false;
                menuItem2.Visible = false;
            }

            // The Save item is shown only when the controller reports support for the same
            // "FileSave" operation that fileSaveMenuItem_Click performs.
            this.fileSaveMenuItem.Visible = _executionDC.SupportsOperation("FileSave");
          
            if (!showDeleteJobOperation)
                mnuDelete.Visible = false;
        }
        #endregion Initialisation

        #region Public properties
        /// <summary>
        /// Returns the desktop controller for this form
        /// </summary>
        public IDesktopController DesktopController
        {
            get
            {
                return _executionDC;
            }
        }
        #endregion Public properties

        #region Public methods
        /// <summary>
        /// Initialise window content
        /// </summary>
        public void Initialise()
        {
            // Chooses which resources bar the controller fills. The setting decides whether the
            // bar in the tool header or the one below it is used, and the other one is hidden, so
            // only one is ever visible.
            WorkflowResourcesToolBar resourcesToolBar = workflowResourcesToolBar1;
            bool showOnToolHeader = BxContext.GetBoolValueFromAppSettings(ShowResourcesOnToolHeaderKey, false);
            if (showOnToolHeader)
            {
                // make resource bars switch
                workflowResourcesToolBar1.Visible = false;
                resourcesToolBar = workflowResourcesToolBar2;
            }
            else
            {
                workflowResourcesToolBar2.Visible = false;
            }
           
            // Passes the form's menus, status bar, navigators, chosen resources bar, header and
            // both tool containers to the controller. The null fills a slot this form does not
            // provide.
            _executionDC.InitialiseWindowComponents(
                this,
                this.toolContainer1,
                this.mainMenu1,
                _contextMenu,
                menuActions,
                menuResources,
                menuTasks,
                this.statusBar1,
                null,
                this.workflowNavigator,
                this.processTreeNavigator1,
                resourcesToolBar,
                toolHeader,
                rightToolContainer);

            // Context menu items are merged into the Workflow menu. If there are none, the
            // separator after the info items would have nothing below it, so it is hidden.
            if (_contextMenu.MenuItems.Count > 0)
                menuWorkflow.MergeMenu(_contextMenu);
            else
                menuItem1.Visible = false;
            // Lets the context menu refresh its items each time the Workflow menu opens.
            menuWorkflow.Popup += new EventHandler(_contextMenu.menu_Onpopup);
        }

        /// <summary>
        /// Returns the desktop context for this form
        /// </summary>
        public ContextPropertyCollection DesktopContext
        {
            get
            {
                return _executionDC.DesktopContext;
            }
        }
        #endregion Public methods

        #region Persistence methods
        /// <summary>
        /// Return the current content of this window
        /// </summary>
        public System.Guid ContentsId
        {
            get
            {
                return _executionDC.ContentsId;
            }
        }

        #endregion Persistence methods

        #region Form event handlers
        private void ExecuteForm_Load(object sender, System.EventArgs e)
        {
            // Layout is suspended across restoring sizes, toggling views and hiding menus, so the
            // form lays out once at ResumeLayout.
            this.SuspendLayout();
            panel1.SuspendLayout();
            panel2.SuspendLayout();

            this.LoadPreferences();

            UpdateViews();

            ConfigureMenus();

            panel2.ResumeLayout();
            panel1.ResumeLayout();
            this.ResumeLayout();

            // Fall back to the root activity when there is no current activity
            Guid selOID = _executionDC.CurrentActivityOID;
            // With no current activity the root activity is activated instead; if both are empty
            // nothing is activated.
            if (selOID == Guid.Empty)
                selOID = _executionDC.RootActivityOID;

            if (selOID != Guid.Empty)
                _executionDC.ActivateFirstItem(selOID);

            // If we have the diagram checked, we need to open it
            ShowDiagram(menuShowDiagram.Checked);
        }

        /// <summary>
        /// Restores the "ExecuteWindow" preferences written by SavePreferences. Each value is
        /// parsed inside its own try, so a missing or malformed entry leaves the designer default
        /// for that value only.
        /// </summary>
        private void LoadPreferences()
        {
            Rectangle testWindowRectangle = new Rectangle(this.Left, this.Top, this.Width, this.Height);
            FormWindowState testWindowState;

            // The current bounds are passed in as the starting rectangle; when a saved position
            // exists and the state is Maximized, only the state is applied and the saved rectangle
            // is ignored.
            if (RegistryPreferences.GetWindowPositionPreferences("ExecuteWindow", ref testWindowRectangle, out testWindowState, 300, 200))
            {
                if (testWindowState == FormWindowState.Maximized)
                    this.WindowState = testWindowState;
                else
                {
                    this.Left = testWindowRectangle.Left;
                    this.Top = testWindowRectangle.Top;
                    this.Width = testWindowRectangle.Width;
                    this.Height = testWindowRectangle.Height;
                }
            }

            string testValue = RegistryPreferences.Read("ExecuteWindow", "ToolAreaSplitter");
            int testSplitPos;
            try
            {
                testSplitPos = Int32.Parse(testValue);
                // Saved split positions of 10 or less are ignored, e.g. "5" keeps the current
                // position while "250" is applied.
                if (testSplitPos > 10)
                    splitterNavigationToolArea.SplitPosition = testSplitPos;
            }
            catch { ; }

            // If either ShowBar or ShowTree cannot be read, both are taken from the
            // ProcessExecutionView app setting instead, overriding even the one that did parse.
            bool useBXContextEntry = false;
            bool testBool;

            testValue = RegistryPreferences.Read("ExecuteWindow", "ShowBar");
            try
            {
                testBool = Boolean.Parse(testValue);
                menuShowBar.Checked = testBool;
            }
            catch
            {
                useBXContextEntry = true;
            }

            testValue = RegistryPreferences.Read("ExecuteWindow", "ShowTree");
            try
            {
                testBool = Boolean.Parse(testValue);
                menuShowTree.Checked = testBool;
            }
            catch
            {
                useBXContextEntry = true;
            }

            if (useBXContextEntry)
            {
                // The comparison ignores case. The default "ShowBar" checks only the bar,
                // "showtree" checks only the tree, and any other value (e.g. "None") leaves both
                // unchecked.
                string mode = BxContext.GetStringValueFromAppSettings("ProcessExecutionView", "ShowBar");

                menuShowBar.Checked = (String.Compare(mode, "ShowBar", true) == 0 );
                menuShowTree.Checked = (String.Compare(mode, "ShowTree", true) == 0);
            }

            testValue = RegistryPreferences.Read("ExecuteWindow", "ShowDiagram");
            try
            {
                testBool = Boolean.Parse(testValue);
                menuShowDiagram.Checked = testBool;
            }
            catch { ; }

            // Widths are applied without range checks; only a parse failure keeps the designer
            // width.
            testValue = RegistryPreferences.Read("ExecuteWindow", "NavigationBarWidth");
            try
            {
                int width = Int32.Parse(testValue);
                this.workflowNavigator.Width = width;
            }
            catch { ; }

            testValue = RegistryPreferences.Read("ExecuteWindow", "RightPaneWidth");
            try
            {
                int width = Int32.Parse(testValue);
                this.rightToolContainer.Width = width;
            }
            catch { ; }
        }

        /// <summary>
        /// Writes the same keys LoadPreferences reads; bool.ToString() yields "True" or "False",
        /// which Boolean.Parse reads back.
        /// </summary>
        private void SavePreferences()
        {
            RegistryPreferences.SetWindowPositionPreferences("ExecuteWindow", this.Left, this.Top, this.Width, this.Height, this.WindowState);
            RegistryPreferences.Write("ExecuteWindow", "ToolAreaSplitter", splitterNavigationToolArea.SplitPosition.ToString());
            RegistryPreferences.Write("ExecuteWindow", "ShowBar", menuShowBar.Checked.ToString());
            RegistryPreferences.Write("ExecuteWindow", "ShowTree", menuShowTree.Checked.ToString());
            RegistryPreferences.Write("ExecuteWindow", "ShowDiagram", menuShowDiagram.Checked.ToString());
            RegistryPreferences.Write("ExecuteWindow", "NavigationBarWidth", this.workflowNavigator.Width.ToString());
            RegistryPreferences.Write("ExecuteWindow", "RightPaneWidth", this.rightToolContainer.Width.ToString());
        }
        #endregion Form event handlers

        /// <summary>
        /// Applies the bar and tree check marks to the navigator controls and the splitter, and
        /// keeps the splitter position valid.
        /// </summary>
        private void UpdateViews()
        {
            int tree_splitPos = this.splitterNavigationToolArea.SplitPosition;
            // A SplitPosition of zero or less (it is -1 while the splitter has no control to size)
            // falls back to the saved value, and then to 200.
            if (tree_splitPos <= 0)
            {
                // Sort out the Navigation splitter positon
                string testValue = RegistryPreferences.Read("ExecuteWindow", "ToolAreaSplitter");
                try
                {
                    int testSplitPos;
                    testSplitPos = Int32.Parse(testValue);
                    tree_splitPos = testSplitPos;
                }
                catch { ; }

            }

            if (tree_splitPos <= 0)
                tree_splitPos = 200;   // Reasonable default

            // The splitter is shown whenever at least one navigator is shown, e.g. bar off and
            // tree on still shows it.
            if (this.splitterNavigationToolArea.Visible != (this.menuShowTree.Checked || this.menuShowBar.Checked))
                this.splitterNavigationToolArea.Visible = (this.menuShowTree.Checked || this.menuShowBar.Checked);

            if (this.workflowNavigator.Visible != this.menuShowBar.Checked)
                this.workflowNavigator.Visible = this.menuShowBar.Checked;

            if (this.processTreeNavigator1.Visible != this.menuShowTree.Checked)
                this.processTreeNavigator1.Visible = this.menuShowTree.Checked;

            // Set last, after visibility changes, so the position applies to whichever navigator
            // is now beside the splitter.
            this.splitterNavigationToolArea.SplitPosition = tree_splitPos;
        }

        #region Windows event handlers
        /// <summary>
        /// If the controller refuses to close, nothing is saved and the diagram stays open.
        /// </summary>
        private void ExecuteForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
			// Do we need to save
			e.Cancel = !this._executionDC.CanCloseWindow();

			if( ! e.Cancel )
			{
                // The diagram is closed with _ignoreEvents set, so its Closing handler leaves
                // menuShowDiagram checked; SavePreferences then stores ShowDiagram=True and the
                // diagram reopens next time.
                if (this._diagramForm != null)
                {
                    RegistryPreferences.SetWindowPositionPreferences("DiagramWindow", this._diagramForm.Left, this._diagramForm.Top, this._diagramForm.Width, this._diagramForm.Height, this._diagramForm.WindowState);
                    this._ignoreEvents = true;
                    this._diagramForm.Close();
                    this._diagramForm = null;
                    this._ignoreEvents = false;
                }

	            // Save this windows preferences
				this.SavePreferences();
			}
        }
        #endregion Windows event handlers

        #region Menu event handlers
		private void mnuClose_Click(object sender, System.EventArgs e)
		{
			// We handle the close in the ExecuteForm_Closing event
			this.Close();
		}

		private void mnuCheckOut_Click(object sender, System.EventArgs e)
		{
			_executionDC.CheckOut();
		}

		private void mnuCheckIn_Click(object sender, System.EventArgs e)
		{
			_executionDC.CheckIn();
		}

		private void mnuDiscard_Click(object sender, System.EventArgs e)
		{
			_executionDC.DiscardOfflineWork();
		}

		/// <summary>
		/// On success the form closes through the normal Close path, so ExecuteForm_Closing still
		/// asks the controller before closing.
		/// </summary>
		private void mnuDelete_Click(object sender, System.EventArgs e)
		{
			string message;
			if (! this._executionDC.DeleteProcess(out message))
				MessageBox.Show("Unable to delete the job: " + message, "Error deleting job");
			else
				Close();
		}

		/// <summary>
		/// Toggles the check mark first because UpdateViews reads it to decide visibility, then
		/// focuses the bar only when it was just shown.
		/// </summary>
		private void menuShowBar_Click(object sender, System.EventArgs e)
		{
			this.menuShowBar.Checked = ! this.menuShowBar.Checked;
			this.UpdateViews();

			if (this.menuShowBar.Checked)
				this.workflowNavigator.Focus();
		}

		private void menuShowTree_Click(object sender, System.EventArgs e)
		{
			this.menuShowTree.Checked = ! this.menuShowTree.Checked;
			this.UpdateViews();

			if (this.menuShowTree.Checked)
				this.processTreeNavigator1.Focus();
		}

		/// <summary>
		/// The check mark is the single record of whether a diagram should be open; it is also
		/// saved to preferences.
		/// </summary>
		private void menuShowDiagram_Click(object sender, System.EventArgs e)
		{
			this.menuShowDiagram.Checked = ! this.menuShowDiagram.Checked;
			this.ShowDiagram(this.menuShowDiagram.Checked);
		}

		private void menuShowTool_Click(object sender, System.EventArgs e)
		{
			if( this.toolContainer1.ActiveTool != null )
				this.toolContainer1.ActiveTool.Focus();
		}

		/// <summary>
		/// The two debug tool items act like a toggle pair. Clicking the unchecked Description item
		/// unchecks Context, sends the description tool type to the controller and checks
		/// Description. Clicking an already checked item sends an empty string, restoring the
		/// default tool, and unchecks it.
		/// </summary>
		private void activateDebugToolMenuItem_Click(object sender, System.EventArgs e)
		{
			MenuItem senderMenuItem = (MenuItem) sender;
			string toolCLRType = string.Empty;

			if (senderMenuItem == activateContextToolMenuItem)
			{
				activateDescriptionToolMenuItem.Checked = false;
				toolCLRType = this.ContextToolCLRType;
			}
			else if (senderMenuItem == activateDescriptionToolMenuItem)
			{
				activateContextToolMenuItem.Checked = false;
                toolCLRType = this.DescriptionToolCLRType;
			}

			// Revert to the default
			if (senderMenuItem.Checked)
				toolCLRType = String.Empty;

			_executionDC.DebugToolCLRType = toolCLRType;
			senderMenuItem.Checked = ! senderMenuItem.Checked;
		}
		#endregion Menu event handlers

		#region Tool event handlers
        /// <summary>
        /// Runs after Closing has allowed the close, so the controller is closed exactly when the
        /// window actually goes away.
        /// </summary>
        private void ExecutionForm_Closed(object sender, System.EventArgs e)
        {
			// Be very sure that we always call the disposecomponents!
			this._executionDC.Close();
        }
		#endregion Tool event handlers

        /// <summary>
        /// Enablement is recomputed each time the File menu opens. Discard follows the check-in
        /// rule, Delete follows the check-out rule, and the reason strings are discarded.
        /// </summary>
        private void menuFile_Popup(object sender, System.EventArgs e)
        {
			// Setup check in/out menu items
			string s;
			this.mnuCheckIn.Enabled = this._executionDC.CanCheckIn(out s);
			this.mnuCheckOut.Enabled = this._executionDC.CanCheckOut(out s);
            this.mnuDiscard.Enabled = this._executionDC.CanCheckIn(out s);
            this.mnuDelete.Enabled = this._executionDC.CanCheckOut(out s); ;
        }

        /// <summary>
        /// Opens a modal details dialog for the current activity, doing nothing when there is none.
        /// The tool gets a context whose "PLAItemId" is that activity's OID, while the title uses
        /// the root activity's name.
        /// </summary>
        public void OpenProcessOverview()
        {
            // Get process BO
            DSWorkflow.CActivity activity = _executionDC.CurrentActivity;
            if (activity == null) return;

            ContextProperty processProp = new ContextProperty("PLAItemId", activity.C_OID, PropertyType.Guid, "");
            ContextPropertyCollection toolContext = new ContextPropertyCollection();
            toolContext.Add("PLAItemId", processProp);

            // Create Process overview control
            ProcessOverviewTool processOverview = new ProcessOverviewTool();
            // The cast requires the overview tool's controller to be a PMProcessController; its
            // offline mode mirrors the desktop connection type.
            PMProcessController controller = (PMProcessController)processOverview.Controller;
            // Set offline status
            OfflineModeEnum offlineMode = OfflineModeEnum.ForceOnline;
            if (_executionDC.ConnectionType == BFConnectionType.Offline)
                offlineMode = OfflineModeEnum.ForceOffline;
            controller.OfflineMode = offlineMode;

            // Create Tool form
            ToolForm form = new ToolForm(this._executionDC);
            form.StartPosition = FormStartPosition.CenterParent;
            form.Text = "Details for " + _executionDC.RootActivity.mName;
            // The " - Offline" suffix needs both forced offline mode and the
            // ShowOfflineWindowTitle constant.
            if (controller.OfflineMode == OfflineModeEnum.ForceOffline
                && BRIXExplorerConstants.ShowOfflineWindowTitle)
                form.Text += " - Offline";

            form.SetToolChild(processOverview, toolContext, null);
            form.ShowButtons = true;
            form.ButtonOK.Visible = false;
            form.ButtonCancel.Text = "&Close";
            form.CancelButton = form.ButtonCancel;
            // The dialog has only a Close button, mapped as CancelButton so Escape also closes it;
            // it is disposed after ShowDialog returns.
            form.ShowDialog();
            form.Dispose();
        }

        /// <summary>
        /// Same dialog pattern as OpenProcessOverview, but the tool context is built for the
        /// current activity through ContextClientDSF, and the title uses that activity's name.
        /// </summary>
        private void ShowActivityOverview()
        {
            // Get process BO
            DSWorkflow.CActivity activity = _executionDC.CurrentActivity;
            if (activity == null) return;

            // Create Context for Control
            ContextPropertyCollection context = ContextClientDSF.CreateContext(ContextTypeEnum.ActivityToolContext, activity);

            // Create Process overview control
            ActivityOverviewTool activityOverview = new ActivityOverviewTool();
            PMProcessController controller = (PMProcessController)activityOverview.Controller;
            // Set offline status
            OfflineModeEnum offlineMode = OfflineModeEnum.ForceOnline;
            if (_executionDC.ConnectionType == BFConnectionType.Offline)
                offlineMode = OfflineModeEnum.ForceOffline;
            controller.OfflineMode = offlineMode;

            // Create Tool form
            ToolForm form = new ToolForm(this._executionDC);
            form.StartPosition = FormStartPosition.CenterParent;
            form.Text = "Activity Information for " + activity.mName;
            if (controller.OfflineMode == OfflineModeEnum.ForceOffline
                && BRIXExplorerConstants.ShowOfflineWindowTitle)
                form.Text += " - Offline";

            form.SetToolChild(activityOverview, context, null);
            form.ShowButtons = true;
            form.ButtonOK.Visible = false;
            form.ButtonCancel.Text = "&Close";
            form.CancelButton = form.ButtonCancel;
            form.ShowDialog();
            form.Dispose();
        }

        private void menuItemActivityInfo_Click(object sender, System.EventArgs e)
        {
            ShowActivityOverview();
        }

		private void ExecutionForm_Activated(object sender, EventArgs e)
		{
			// on first activation, bring the diagram to front

			if( this._diagramForm != null && this._firstTimeActivation )
			{
				// Brings to front a diagram opened during Load, which would otherwise sit behind
				// this form when it first activates.
				this._diagramForm.BringToFront();
				this._firstTimeActivation = false;
			}
		}

        private void menuItemProcessInfo_Click(object sender, System.EventArgs e)
        {
            OpenProcessOverview();
        }

        /// <summary>
        /// The current tool is disconnected before the data is refreshed and then reconnected to
        /// the same current activity OID, so it rebinds to the refreshed data.
        /// </summary>
        private void menuRefresh_Click(object sender, System.EventArgs e)
        {
            // Disconnect the current tool before refresh
            _executionDC.DeactivateCurrentItem();
            _executionDC.Refresh();
            // Reconnect the current tool
            _executionDC.ActivateItem(this._executionDC.CurrentActivityOID);
        }

		private void exportProcessMenuItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Export needs a loaded process; with no root activity the method returns without
				// showing the dialog.
				Guid processOID = _executionDC.RootActivityOID;
				if( processOID == Guid.Empty )
					return;

				SaveFileDialog saveDialog = new SaveFileDialog();
				saveDialog.Filter = "Workflow processes (*.xml)|*.xml|All Files (*.*)|*.*";
				saveDialog.DefaultExt = ".xml";
		
				DialogResult res = saveDialog.ShowDialog();

				if (res == DialogResult.OK)
				{
					DSWorkflow proc = _executionDC.GetProcess(processOID, false);
					// IgnoreSchema writes only the data rows, without an inline XSD. Any failure
					// here or in the dialog is reported in the message box below.
					proc.WriteXml(saveDialog.FileName, System.Data.XmlWriteMode.IgnoreSchema);
				}

				saveDialog.Dispose();
			}
			catch (Exception ex)
			{
				MessageBox.Show("Cannot export the process: " + ex.Message, "Error exporting process", MessageBoxButtons.OK, MessageBoxIcon.Stop);
			}
		}

        /// <summary>
        /// Resize only recomputes the height of the lower resources bar, not the one in the tool
        /// header.
        /// </summary>
        private void ExecutionForm_SizeChanged(object sender, EventArgs e)
        {
            this.workflowResourcesToolBar1.SetHeight();
        }

        private void menuHelp_Popup(object sender, EventArgs e)
        {
            // About is enabled only when a type name was configured.
            if (_helpAboutCLRType.Length == 0)
                mnuHelpAbout.Enabled = false;
            else
                mnuHelpAbout.Enabled = true;
            
            DSWorkflow.CActivity rootActivity = _executionDC.RootActivity;
            // With no job loaded, the job item, the activity item and the separator are all
            // hidden, leaving only About.
            if (rootActivity == null)
            {
                mnuHelpJob.Visible = false;
                mnuHelpActivity.Visible = false;
                mnuHelpSep.Visible = false;
            }
            else
            {                
                // The job item is labelled with the root activity's name and is enabled only when
                // that activity names a help type.
                mnuHelpJob.Text = rootActivity.mName;
                mnuHelpJob.Visible = true;
                mnuHelpSep.Visible = true;

                if (rootActivity.mHelpCLRType.Length > 0)
                    mnuHelpJob.Enabled = true;
                else
                    mnuHelpJob.Enabled = false;

                DSWorkflow.CActivity currentActivity = _executionDC.CurrentActivity;
                // With a job but no current activity, the method returns before touching the
                // activity item, so it keeps its previous state.
                if (currentActivity == null)
                    return;
                
                mnuHelpActivity.Visible = true;
                mnuHelpActivity.Text = currentActivity.mName;
                if (currentActivity.mHelpCLRType.Length > 0)
                    mnuHelpActivity.Enabled = true;
                else
                    mnuHelpActivity.Enabled = false;
            }
        }

        /// <summary>
        /// Repeats the checks made by menuHelp_Popup, because the click can still arrive with no
        /// job or no help type; a message box explains the missing help.
        /// </summary>
        private void mnuHelpJob_Click(object sender, EventArgs e)
        {
            DSWorkflow.CActivity rootActivity = _executionDC.RootActivity;
            if (rootActivity == null)
            {
                MessageBox.Show(this, "Job Help is not available, no job is loaded.");
                return;
            }

            string cliType = rootActivity.mHelpCLRType;
            if (cliType.Length == 0)
            {
                MessageBox.Show(this, "Help for this item is not available.");
                return;
            }
            ToolBoxCommon.ShowHelp(this, cliType);
        }

        /// <summary>
        /// Same checks as the job help, applied to the current activity.
        /// </summary>
        private void mnuHelpActivity_Click(object sender, EventArgs e)
        {
            DSWorkflow.CActivity currentActivity = _executionDC.CurrentActivity;
            if (currentActivity == null)
            {
                MessageBox.Show(this, "Activity Help is not available.");
                return;
            }

            string cliType = currentActivity.mHelpCLRType;
            if (cliType.Length == 0)
            {
                MessageBox.Show(this, "Help for this item is not available.");
                return;
            }
            ToolBoxCommon.ShowHelp(this, cliType);

        }

        /// <summary>
        /// Builds the About control from the configured type name and shows it in a modal tool form
        /// with only a Close button.
        /// </summary>
        private void mnuHelpAbout_Click(object sender, EventArgs e)
        {
            if (_helpAboutCLRType.Length == 0)
                return;

            ToolForm form = new ToolForm(this._executionDC);
            Control control = PLACommon.CreateControlFromType(_helpAboutCLRType, true);
            form.FormatToolForm(control, true, false);
            form.ButtonOK.Visible = false;
            form.ButtonCancel.Text = "&Close";

            form.SetToolChild(control);
            form.ShowDialog();
            form.Dispose();
        }

        private void rightToolContainer_VisibleChanged(object sender, EventArgs e)
        {
            // The right splitter shows and hides with the right container it resizes.
            rightSplitter.Visible = rightToolContainer.Visible;
        }

        /// <summary>
        /// Opens or closes the separate diagram window to match show, saving its position under
        /// "DiagramWindow" in both directions.
        /// </summary>
        private void ShowDiagram(bool show)
        {
            if (show == false)
            {
                if (this._diagramForm != null)
                {
                    RegistryPreferences.SetWindowPositionPreferences("DiagramWindow", this._diagramForm.Left, this._diagramForm.Top, this._diagramForm.Width, this._diagramForm.Height, this._diagramForm.WindowState);
                    // _ignoreEvents stops _diagramForm_Closing from saving again and from
                    // unchecking menuShowDiagram during this programmatic close.
                    this._ignoreEvents = true;
                    this._diagramForm.Close();
                    this._diagramForm = null;
                    this._ignoreEvents = false;
                }
            }
            else
            {
                // A window is created only if none is open and the main tool container has a
                // ToolContext. Otherwise nothing happens, and the menu item can stay checked with
                // no diagram shown.
                if (this._diagramForm == null && this.toolContainer1.ToolContext != null)
                {
                    this._diagramForm = new ToolForm(_executionDC);
                    this._diagramForm.Closing += new System.ComponentModel.CancelEventHandler(_diagramForm_Closing);
                    DiagramTool diagramTool = new DiagramTool();
                    this._diagramForm.FormatToolForm(diagramTool, false, true);
                    this._diagramForm.ShowInTaskbar = true;
                    this._diagramForm.MinimizeBox = true;

                    Rectangle tool_rect = new Rectangle(_diagramForm.Left, _diagramForm.Top, _diagramForm.Width, _diagramForm.Height);
                    FormWindowState tool_state;

                    // The same position rules as the main window apply: a saved Maximized state
                    // wins over the saved rectangle.
                    if (RegistryPreferences.GetWindowPositionPreferences("DiagramWindow", ref tool_rect, out tool_state, 300, 200))
                    {
                        if (tool_state == FormWindowState.Maximized)
                            _diagramForm.WindowState = tool_state;
                        else
                        {
                            _diagramForm.Left = tool_rect.Left;
                            _diagramForm.Top = tool_rect.Top;
                            _diagramForm.Width = tool_rect.Width;
                            _diagramForm.Height = tool_rect.Height;
                        }
                    }
    
                    // The diagram shares the main container's tool context, so it shows the same
                    // item as the tool area.
                    this._diagramForm.SetToolChild(diagramTool, toolContainer1.ToolContext, null);

                    _diagramForm.Show();
                    _diagramForm.BringToFront();
                }
            }
        }

        /// <summary>
        /// Handles the user closing the diagram window directly: saves its position, clears the
        /// field and unchecks the menu so SavePreferences stores ShowDiagram=False.
        /// </summary>
        private void _diagramForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (this._ignoreEvents)
                return;

            RegistryPreferences.SetWindowPositionPreferences("DiagramWindow", this._diagramForm.Left, this._diagramForm.Top, this._diagramForm.Width, this._diagramForm.Height, this._diagramForm.WindowState);
            this._diagramForm = null;
            this.menuShowDiagram.Checked = false;
        }

        private void fileSaveMenuItem_Click(object sender, System.EventArgs e)
        {
            // The operation name must match the one checked by SupportsOperation in
            // ConfigureMenus, which decides whether this item is visible.
            this._executionDC.PerformOperation("FileSave");
        }

    }
}
