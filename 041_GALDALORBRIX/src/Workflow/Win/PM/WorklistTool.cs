/*
 * Hosts a workflow worklist screen: a list of activities or jobs on top, a details pane below, and
 * a header panel with state check boxes, a job-template filter combo and a hit count. On first
 * entry InitialiseTool reads the mode and settings, wires list events and builds the shortcut set.
 * After that GetActivityList builds search criteria from the current responsible (a user or an org
 * unit), the mode and the filters, and hands them to the PMActivityListController. The responsible
 * id and name are resolved lazily and cached in fields, and changing them through the select
 * dialogs reloads the list. Menu and shortcut enabled states are recomputed from the selection and
 * from the controller's read/write and offline state whenever the selection, a row header or the
 * context menu changes.
 */
#region using
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using GALDALOR.BRIX.Win.PLA;
using Toolbox = GALDALOR.BRIX.Win.Toolbox;
using GALDALOR.BRIX.Basis;
using static GALDALOR.BRIX.Workflow.DSWorkflow;

using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;
using GALDALOR.BRIX.Security;
#endregion

namespace GALDALOR.BRIX.Workflow.Win.PM
{
    #region WorklistTool (CLASS)
    /// <summary>
    /// Summary description for WorklistTool.
    /// </summary>
    public class WorklistTool : GALDALOR.BRIX.Win.PLA.CtrlToolBase
    {
        #region CONSTANT DEFINITIONS...
        /// <summary>
        /// App settings key for the executable path that openWithRemotingMenuItem_Click launches.
        /// </summary>
        public const string WorkflowExplorerPathKey = "WorkflowExplorerPath";
        /// <summary>
        /// App settings key naming the initial sort. InitialiseTool maps "DueDate", "Name",
        /// "ProjectId" and "ProjectName", and any other value falls back to DueDate.
        /// </summary>
        public const string WorklistDefaultSortKey = "WorklistDefaultSortKey";
        /// <summary>
        /// Context or app settings key. When it is false, no Change Worklist shortcut is created
        /// and its context menu item is hidden.
        /// </summary>
        public const string ShowChangeWorklistOperationKey = "ShowChangeWorklistOperation";
        #endregion

        #region Instance variables...
        /// <summary>
        /// Read once from the "HideReassignment" app setting in InitialiseTool and passed on to the
        /// list tool when the shortcuts are built.
        /// </summary>
        private bool _hideReassignment = false;

        //List control fields.
        private PMActivityListController _ctrl = null;

        /// <summary>
        /// Shortcut array returned by Shortcuts. It stays null until
        /// CreateShortcutsAndConfigureTool has run, so it is null before the first EnterTool.
        /// </summary>
        private NavigationItem[] _navigationItems = null;
        /// <summary>
        /// Each of these shortcut fields is null when the current mode or settings did not create
        /// it. DisableEnableMenus checks every one for null before touching it or its context menu
        /// twin.
        /// </summary>
        protected NavigationItem _shortcutRefresh = null;
        protected NavigationItem _shortcutChangeWorklist = null;
        protected NavigationItem _shortcutCheckOut = null;
        protected NavigationItem _shortcutCheckIn = null;
        protected NavigationItem _shortcutForceDiscard = null;

        /// <summary>
        /// An empty value means "not yet resolved". The CurrentResponsibleId getter then derives
        /// the id and name from the context or from the logged-in user, and caches them here.
        /// </summary>
        private string _currentResponsibleId = string.Empty;
        private string _currentResponsibleName = string.Empty;
        /// <summary>
        /// Set while UpdateJobFilterCombo rebuilds the combo, so that its programmatic selection
        /// changes do not re-apply a job filter.
        /// </summary>
        private bool _ignoreEvents = false;
        #endregion

        #region Instance fields...
        private System.Windows.Forms.Panel panel1;
        private GALDALOR.BRIX.Win.Toolbox.FunGuiStandard funGuiStandard1;
        /// <summary>
        /// True only while SearchActivities runs inside GetActivityList. During that window the
        /// selection handler skips its save and update work.
        /// </summary>
        private bool _loadingData = false;
        /// <summary>
        /// Guards InitialiseTool so that event handlers are attached and shortcuts are built once
        /// per instance, however often EnterTool is called.
        /// </summary>
        private bool _initialised = false;

        #region Windows Form Designer generated fields...
        private System.ComponentModel.IContainer components;
        private ContextMenu contextMenu1;
        private System.Windows.Forms.Label labelWorklistHeader;
        private System.Windows.Forms.MenuItem menuItemWorklist;
        private System.Windows.Forms.MenuItem menuItemRefresh;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblHits;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem menuItemOfflineSeparator;
        private System.Windows.Forms.MenuItem menuItemCheckOut;
        private System.Windows.Forms.MenuItem menuItemCheckIn;
        private System.Windows.Forms.MenuItem menuItemForceDiscard;
        private System.Windows.Forms.Panel panelFilterJobs;
        private System.Windows.Forms.CheckBox chbActiveJobs;
        private System.Windows.Forms.CheckBox chbCompletedJobs;
        private System.Windows.Forms.CheckBox chbTerminatedJobs;

        private System.Windows.Forms.ImageList imageList1;
        private GALDALOR.BRIX.Win.Toolbox.FunToolBar funToolBar1;
        private ActivityInfoTool activityInfoTool1;
        private ActivityListTool activityListTool1;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem openWithRemotingMenuItem;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbJobFilter;
        private System.Windows.Forms.Splitter splitter1;
        #endregion
        #endregion

        #region Constructors...
        /// <summary>
        /// Constructor never explicitly called since we have a windows form designer
        /// </summary>
        public WorklistTool()
            : base()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }
        #endregion

        #region Dispose...
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the managed path releases the designer container; base.Dispose runs in both
            // cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code...
        /// <summary>
        /// Required method for Designer support; don't modify this method
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemRefresh = new System.Windows.Forms.MenuItem();
            this.menuItemWorklist = new System.Windows.Forms.MenuItem();
            this.menuItemOfflineSeparator = new System.Windows.Forms.MenuItem();
            this.menuItemCheckOut = new System.Windows.Forms.MenuItem();
            this.menuItemCheckIn = new System.Windows.Forms.MenuItem();
            this.menuItemForceDiscard = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.openWithRemotingMenuItem = new System.Windows.Forms.MenuItem();
            this.labelWorklistHeader = new System.Windows.Forms.Label();
            this.panelFilterJobs = new System.Windows.Forms.Panel();
            this.funToolBar1 = new GALDALOR.BRIX.Win.Toolbox.FunToolBar(this.components);
            this.chbTerminatedJobs = new System.Windows.Forms.CheckBox();
            this.chbCompletedJobs = new System.Windows.Forms.CheckBox();
            this.chbActiveJobs = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbJobFilter = new System.Windows.Forms.ComboBox();
            this.lblHits = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.funGuiStandard1 = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.activityListTool1 = new GALDALOR.BRIX.Workflow.Win.PM.ActivityListTool();
            this.activityInfoTool1 = new GALDALOR.BRIX.Workflow.Win.PM.ActivityInfoTool();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel1.SuspendLayout();
            this.panelFilterJobs.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.ContextMenu = this.contextMenu1;
            this.panel1.Controls.Add(this.labelWorklistHeader);
            this.panel1.Controls.Add(this.panelFilterJobs);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.cbJobFilter);
            this.panel1.Controls.Add(this.lblHits);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(760, 56);
            this.panel1.TabIndex = 0;
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem1,
            this.menuItemRefresh,
            this.menuItemWorklist,
            this.menuItemOfflineSeparator,
            this.menuItemCheckOut,
            this.menuItemCheckIn,
            this.menuItemForceDiscard,
            this.menuItem3,
            this.openWithRemotingMenuItem});
            this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 0;
            this.menuItem1.MergeOrder = 20;
            this.menuItem1.Text = "-";
            // 
            // menuItemRefresh
            // 
            this.menuItemRefresh.Index = 1;
            this.menuItemRefresh.MergeOrder = 21;
            this.menuItemRefresh.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.menuItemRefresh.Text = "Refresh ";
            this.menuItemRefresh.Click += new System.EventHandler(this.menuItemRefresh_Click);
            // 
            // menuItemWorklist
            // 
            this.menuItemWorklist.Index = 2;
            this.menuItemWorklist.MergeOrder = 22;
            this.menuItemWorklist.Text = "Change &Worklist...";
            this.menuItemWorklist.Click += new System.EventHandler(this.menuItemWorklist_Click);
            // 
            // menuItemOfflineSeparator
            // 
            this.menuItemOfflineSeparator.Index = 3;
            this.menuItemOfflineSeparator.MergeOrder = 23;
            this.menuItemOfflineSeparator.Text = "-";
            // 
            // menuItemCheckOut
            // 
            this.menuItemCheckOut.Index = 4;
            this.menuItemCheckOut.MergeOrder = 24;
            this.menuItemCheckOut.Text = "Take Job O&ffline";
            this.menuItemCheckOut.Click += new System.EventHandler(this.menuItemCheckOut_Click);
            // 
            // menuItemCheckIn
            // 
            this.menuItemCheckIn.Index = 5;
            this.menuItemCheckIn.MergeOrder = 25;
            this.menuItemCheckIn.Text = "Take Job O&nline";
            this.menuItemCheckIn.Click += new System.EventHandler(this.menuItemCheckIn_Click);
            // 
            // menuItemForceDiscard
            // 
            this.menuItemForceDiscard.Index = 6;
            this.menuItemForceDiscard.MergeOrder = 26;
            this.menuItemForceDiscard.Text = "Di&scard Offline Changes...";
            this.menuItemForceDiscard.Click += new System.EventHandler(this.menuItemForceDiscard_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 7;
            this.menuItem3.MergeOrder = 27;
            this.menuItem3.Text = "-";
            this.menuItem3.Visible = false;
            // 
            // openWithRemotingMenuItem
            // 
            this.openWithRemotingMenuItem.Index = 8;
            this.openWithRemotingMenuItem.MergeOrder = 28;
            this.openWithRemotingMenuItem.Text = "Open With Remoting...";
            this.openWithRemotingMenuItem.Visible = false;
            this.openWithRemotingMenuItem.Click += new System.EventHandler(this.openWithRemotingMenuItem_Click);
            // 
            // labelWorklistHeader
            // 
            this.labelWorklistHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.labelWorklistHeader.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelWorklistHeader.Location = new System.Drawing.Point(6, 4);
            this.labelWorklistHeader.Name = "labelWorklistHeader";
            this.labelWorklistHeader.Size = new System.Drawing.Size(364, 20);
            this.labelWorklistHeader.TabIndex = 0;
            this.labelWorklistHeader.Text = "Responsible:";
            // 
            // panelFilterJobs
            // 
            this.panelFilterJobs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panelFilterJobs.Controls.Add(this.funToolBar1);
            this.panelFilterJobs.Controls.Add(this.chbTerminatedJobs);
            this.panelFilterJobs.Controls.Add(this.chbCompletedJobs);
            this.panelFilterJobs.Controls.Add(this.chbActiveJobs);
            this.panelFilterJobs.Location = new System.Drawing.Point(376, 1);
            this.panelFilterJobs.Name = "panelFilterJobs";
            this.panelFilterJobs.Size = new System.Drawing.Size(376, 27);
            this.panelFilterJobs.TabIndex = 3;
            // 
            // funToolBar1
            // 
            this.funToolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.funToolBar1.Divider = false;
            this.funToolBar1.Dock = System.Windows.Forms.DockStyle.None;
            this.funToolBar1.DropDownArrows = true;
            this.funToolBar1.Location = new System.Drawing.Point(243, -1);
            this.funToolBar1.Name = "funToolBar1";
            this.funToolBar1.NavigationItems = null;
            this.funToolBar1.RightAligned = false;
            this.funToolBar1.ShortcutsVisualisation = GALDALOR.BRIX.Win.PLA.ShortCutVisualisationEnum.FlatHorizontalToolBar;
            this.funToolBar1.ShowToolTips = true;
            this.funToolBar1.Size = new System.Drawing.Size(77, 26);
            this.funToolBar1.TabIndex = 3;
            this.funToolBar1.TabStop = true;
            this.funToolBar1.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
            // 
            // chbTerminatedJobs
            // 
            this.chbTerminatedJobs.Location = new System.Drawing.Point(154, 0);
            this.chbTerminatedJobs.Name = "chbTerminatedJobs";
            this.chbTerminatedJobs.Size = new System.Drawing.Size(88, 24);
            this.chbTerminatedJobs.TabIndex = 2;
            this.chbTerminatedJobs.Text = "Terminated";
            // 
            // chbCompletedJobs
            // 
            this.chbCompletedJobs.Location = new System.Drawing.Point(69, 0);
            this.chbCompletedJobs.Name = "chbCompletedJobs";
            this.chbCompletedJobs.Size = new System.Drawing.Size(88, 24);
            this.chbCompletedJobs.TabIndex = 1;
            this.chbCompletedJobs.Text = "Historic";
            // 
            // chbActiveJobs
            // 
            this.chbActiveJobs.Checked = true;
            this.chbActiveJobs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chbActiveJobs.Location = new System.Drawing.Point(7, 0);
            this.chbActiveJobs.Name = "chbActiveJobs";
            this.chbActiveJobs.Size = new System.Drawing.Size(64, 24);
            this.chbActiveJobs.TabIndex = 0;
            this.chbActiveJobs.Text = "Active";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(5, 38);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(355, 16);
            this.label1.TabIndex = 4;
            this.label1.Text = "(Use Shift-Click/ Ctrl-Click in grey column to multi-select)";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbJobFilter
            // 
            this.cbJobFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbJobFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbJobFilter.Location = new System.Drawing.Point(456, 33);
            this.cbJobFilter.MaxDropDownItems = 24;
            this.cbJobFilter.Name = "cbJobFilter";
            this.cbJobFilter.Size = new System.Drawing.Size(192, 21);
            this.cbJobFilter.TabIndex = 6;
            this.cbJobFilter.SelectedIndexChanged += new System.EventHandler(this.cbJobFilter_SelectedIndexChanged);
            // 
            // lblHits
            // 
            this.lblHits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblHits.Location = new System.Drawing.Point(656, 38);
            this.lblHits.Name = "lblHits";
            this.lblHits.Size = new System.Drawing.Size(96, 16);
            this.lblHits.TabIndex = 4;
            this.lblHits.Text = "(0 tasks)";
            this.lblHits.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Location = new System.Drawing.Point(384, 38);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 16);
            this.label2.TabIndex = 5;
            this.label2.Text = "Job Filter:";
            // 
            // funGuiStandard1
            // 
            this.funGuiStandard1.Control = this;
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // activityListTool1
            // 
            this.activityListTool1.ActivityRowFilter = GALDALOR.BRIX.Workflow.Win.PM.ActivityListTool.ActivityFilterEnum.AllActivities;
            this.activityListTool1.BackColor = System.Drawing.Color.White;
            this.activityListTool1.ContextMenu = this.contextMenu1;
            this.activityListTool1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.activityListTool1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.activityListTool1.ForeColor = System.Drawing.Color.Black;
            this.activityListTool1.Location = new System.Drawing.Point(0, 56);
            this.activityListTool1.Name = "activityListTool1";
            this.activityListTool1.Size = new System.Drawing.Size(760, 244);
            this.activityListTool1.SpecifiedActivityId = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.activityListTool1.TabIndex = 1;
            this.activityListTool1.TableStyleName = "tableStyleWorklist";
            this.activityListTool1.Worklistmode = WorkflowModeEnum.None;
            // 
            // activityInfoTool1
            // 
            this.activityInfoTool1.BackColor = System.Drawing.Color.White;
            this.activityInfoTool1.ContextMenu = this.contextMenu1;
            this.activityInfoTool1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.activityInfoTool1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.activityInfoTool1.ForeColor = System.Drawing.Color.Black;
            this.activityInfoTool1.HeaderText = "Details Selected ";
            this.activityInfoTool1.Location = new System.Drawing.Point(0, 303);
            this.activityInfoTool1.MasterDataView = null;
            this.activityInfoTool1.Name = "activityInfoTool1";
            this.activityInfoTool1.SaveOnLeave = true;
            this.activityInfoTool1.Size = new System.Drawing.Size(760, 225);
            this.activityInfoTool1.TabIndex = 2;
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 300);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(760, 3);
            this.splitter1.TabIndex = 3;
            this.splitter1.TabStop = false;
            // 
            // WorklistTool
            // 
            this.Controls.Add(this.activityListTool1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.activityInfoTool1);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "WorklistTool";
            this.Size = new System.Drawing.Size(760, 528);
            this.panel1.ResumeLayout(false);
            this.panelFilterJobs.ResumeLayout(false);
            this.panelFilterJobs.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #region OVERRIDDEN METHODS FROM BASE CLASS (PLA)

        /// <summary>
        /// Lazily creates a PMActivityListController the first time it is read, so code that
        /// reaches _ctrl through this getter gets a non-null controller. The setter keeps only a
        /// PMActivityListController. Any other type leaves _ctrl null, and the next read creates a
        /// fresh controller.
        /// </summary>
        public override IController Controller
        {
            get
            {
                if (_ctrl == null)
                {
                    _ctrl = new PMActivityListController();
                }
                return _ctrl;
            }
            set
            {
                _ctrl = value as PMActivityListController;
            }
        }

        /// <summary>
        /// Entry runs in this order: one-time setup, shared binding context, base entry, details
        /// bound to the list's data, optional auto search, then menu state and stored UI
        /// preferences.
        /// </summary>
        public override void EnterTool()
        {
            if (!_initialised)
            {
                InitialiseTool();
            }

            // Both child tools use this control's BindingContext. ActivityCurrencyManager looks up
            // the list's DataView here, so it sees the same row position and count as the list and
            // the details pane.
            activityListTool1.BindingContext = this.BindingContext;
            activityInfoTool1.BindingContext = this.BindingContext;

            //Always do base Enter.
            base.EnterTool();
            // The details pane follows the list through this view, so it is assigned before any
            // search fills the view.
            activityInfoTool1.MasterDataView = activityListTool1.DataSource;
            // "AutoSearch" from the tool context defaults to true. When it is false, the list
            // stays empty until a refresh or a change of responsible.
            if (BxContext.GetBoolValueFromContext("AutoSearch", Controller.ToolContext, true))
                GetActivityList(true);

            // The label of the completed check box is configurable and defaults to "Historic", as
            // in the designer.
            chbCompletedJobs.Text = BxContext.GetStringValueFromAppSettings(
                "CompletedStateText", "Historic");

            DisableEnableMenus();

            // Read user interface preferences from context/appsettings.
            activityListTool1.ReadUserInterfacePreferences();
        }

        /// <summary>
        /// Runs once per instance from EnterTool. The mode is pushed to the list tool first,
        /// because the header, the shortcut set and the criteria all depend on it.
        /// </summary>
        private void InitialiseTool()
        {
            activityListTool1.Worklistmode = WorklistMode;
            // SetWorklistHeader also resolves and caches the responsible through
            // CurrentResponsibleId, and it sets _initialised.
            SetWorklistHeader();

            this._hideReassignment = BxContext.GetBoolValueFromAppSettings("HideReassignment", false);

            // The handlers are attached here behind the _initialised guard, so none of them is
            // attached twice.
            activityListTool1.SelectionChanged += new EventHandler(activityListTool1_SelectionChanged);
            activityListTool1.RowHeaderClick += new EventHandler(activityListTool1_RowHeaderClick);
            activityListTool1.RefreshData += new EventHandler(activityListTool1_RefreshData);

            activityListTool1.TableStyleName = "tableStyleWorklist";

            // Example: a setting of "ProjectName" selects ActivitySortEnum.ProjectName. A value
            // spelled differently, such as "Duedate", falls to the default branch and sorts by due
            // date.
            string defaultSort = BxContext.GetStringValueFromAppSettings(WorklistDefaultSortKey, ActivityListTool.ActivitySortEnum.DueDate.ToString());
            ActivityListTool.ActivitySortEnum sort = ActivityListTool.ActivitySortEnum.DueDate;
            switch (defaultSort)
            {
                case "DueDate": sort = ActivityListTool.ActivitySortEnum.DueDate; break;
                case "Name": sort = ActivityListTool.ActivitySortEnum.Name; break;
                case "ProjectId": sort = ActivityListTool.ActivitySortEnum.ProjectId; break;
                case "ProjectName": sort = ActivityListTool.ActivitySortEnum.ProjectName; break;
                default: sort = ActivityListTool.ActivitySortEnum.DueDate; break;
            }
            activityListTool1.ActivitySort = sort;

            // The shortcuts must exist before DisableEnableMenus sets their enabled state.
            CreateShortcutsAndConfigureTool();
            CreateContextMenu();

            _initialised = true;
        }

        /// <summary>
        /// Saves pending edits in the details pane and the list's UI preferences before the base
        /// decides whether the tool may be left.
        /// </summary>
        public override bool BeforeLeave()
        {
            activityInfoTool1.SaveProjectInfo();

            SaveUserInterfacePreferences();

            return base.BeforeLeave();
        }

        void SaveUserInterfacePreferences()
        {
            activityListTool1.SaveUserInterfacePreferences();
        }

        #region Support for shortcuts overridden from ICtrlTool.
        /// <summary>
        /// Returns the array built by CreateShortcutsAndConfigureTool: the list-tool items first,
        /// then the worklist group and the optional offline group.
        /// </summary>
        public override GALDALOR.BRIX.Win.PLA.NavigationItem[] Shortcuts
        {
            get { return _navigationItems; }
        }
        #endregion

        /// <summary>
        /// Fixed value; the designer toolbar is configured with the same visualisation.
        /// </summary>
        public override ShortCutVisualisationEnum ShortcutsVisualisation
        {
            get { return ShortCutVisualisationEnum.FlatHorizontalToolBar; }
        }
        #endregion

        #region OVERRIDDEN METHODS FROM CTRLTOOLBASE CLASS

        /// <summary>
        /// Fixed security service alias that this tool reports to the base class.
        /// </summary>
        public override string SecurityServiceAlias
        {
            get { return "BX_WF_BASIC"; }
        }



        #endregion

        #region PRIVATE PROPERTIES...

        /// <summary>
        /// Returns null when the list's DataSource is not a DataView. Otherwise it returns that
        /// view's currency manager from this control's binding context, whose Count gives the
        /// number of visible rows.
        /// </summary>
        private CurrencyManager ActivityCurrencyManager
        {
            get
            {
                DataView view = activityListTool1.DataSource as DataView;
                if (view == null)
                    return null;
                else
                    return this.BindingContext[view] as CurrencyManager;
            }
        }

        /// <summary>
        /// Lazily resolves the responsible. With an empty cache it takes "WFResponsibleId" from the
        /// tool context, or else the logged-in user's name and full name. If the name is still
        /// missing or equals the id, it is looked up through the security service (non-local
        /// connection with BRIX security users) or through the controller's worklist, and falls
        /// back to the id itself. In UnitJobs and UnitWorklist modes the user id and name are then
        /// replaced by the org unit's. A non-empty value set through the setter bypasses all of
        /// this.
        /// </summary>
        private string CurrentResponsibleId
        {
            get
            {
                if (_currentResponsibleId == string.Empty)
                {
                    if (!Controller.ToolContext.ContainsKey("WFResponsibleId"))
                    {
                        _currentResponsibleId = this.Controller.DesktopController.UserInfo.UserName;
                        _currentResponsibleName = this.Controller.DesktopController.UserInfo.FullName;
                    }
                    else
                    {
                        _currentResponsibleId = (string)Controller.ToolContext["WFResponsibleId"].Value;
                    }
                    
                    // Fill _currentResponsibleName ?.
                    if (_currentResponsibleName == null || _currentResponsibleName.Length == 0 || string.Compare(_currentResponsibleId, _currentResponsibleName, true) == 0)
                    {
                        // The Controller getter has already been read earlier in this getter, so
                        // _ctrl exists by the time it is used directly here.
                        if (this._ctrl.DesktopController.ConnectionType != BFConnectionType.Local &&
                            BasisCommon.UseBrixSecurityUsers)
                        {
                            ISecurityAuth securityAuth = Controller.DesktopController.Security;
                            if (securityAuth != null)
                            {
                                UserInfo userInfo = securityAuth.ValidateUser(_currentResponsibleId);
                                if (userInfo != null) _currentResponsibleName = userInfo.FullName;
                            }
                        }
                        else
                        {
                            CWorkList worklist = _ctrl.GetWorklist(_currentResponsibleId);
                            if (worklist != null)
                                _currentResponsibleName = worklist.mResponsibleName;
                        }

                        // Example: id "u1" with no name found anywhere gives the header text "u1
                        // (u1)".
                        if (_currentResponsibleName == null || _currentResponsibleName.Length == 0) 
                            _currentResponsibleName = _currentResponsibleId;
                    }

                    // The unit lookup runs on the resolved user id, so a unit list opens on the
                    // unit of the current user or of the context's responsible.
                    if (WorklistMode == WorkflowModeEnum.UnitJobs || WorklistMode == WorkflowModeEnum.UnitWorklist)
                    {
                        string orgUnitName = null;
                        string orgUnitId = null;
                        _ctrl.GetOrgUnit(this._currentResponsibleId, out orgUnitName, out orgUnitId);
                        
                        // Replace user id with org unit id?
                        this._currentResponsibleId = orgUnitId;
                        this._currentResponsibleName = orgUnitName;
                    }
                }

                return _currentResponsibleId;
            }
            // Callers set the id and the name together. The getter recomputes them only when the
            // id is empty again.
            set
            {
                _currentResponsibleId = value;
            }
        }

        private string CurrentResponsibleName
        {
            get
            {
                return _currentResponsibleName;
            }
            set
            {
                _currentResponsibleName = value;
            }
        }

        #region TakeOffline, TakeOnline, DeleteOfflineInfo

        /// <summary>
        /// While the list tool's mode is still None (the designer value), the "WorklistMode"
        /// context value is read and stored in the list tool, defaulting to Worklist. Later reads
        /// return the stored value.
        /// </summary>
        public WorkflowModeEnum WorklistMode
        {
            get
            {
                if (activityListTool1.Worklistmode == WorkflowModeEnum.None)
                {
                    // Overwrite from context.
                    activityListTool1.Worklistmode = (WorkflowModeEnum)BxContext.GetEnumValueFromContext(
                        "WorklistMode", typeof(WorkflowModeEnum), Controller.ToolContext, WorkflowModeEnum.Worklist);
                }

                return activityListTool1.Worklistmode;
            }
            set
            {
                activityListTool1.Worklistmode = value;
            }
        }

        /// <summary>
        /// Value cached by InitialiseTool from the "HideReassignment" app setting, default false.
        /// </summary>
        bool HideReassignment
        {
            get
            {
                return this._hideReassignment;
            }
        }

        /// <summary>
        /// The target id key is read from the application settings,
        /// because the target id is different for different task search options 
        /// </summary>
        string TargetIdKey
        {
            // Read on every access, so a changed app setting takes effect on the next header or
            // search. The default key is "VesselID".
            get
            {
                return BxContext.GetStringValueFromAppSettings("TargetIdkey", "VesselID");
            }
        }
        
        #endregion

        /// <summary>
        /// Set the WL header.
        /// </summary>
        void SetWorklistHeader()
        {
            // The id must be read first, because the id getter fills the cached name that the next
            // line reads.
            string id   = CurrentResponsibleId;
            string name = CurrentResponsibleName;
            ContextPropertyCollection criteria = _ctrl.GetSearchCriteriaPreDefinedSearch(WorklistMode, TargetIdKey, id, name);
            // Example: name "User One" and id "u1" give "User One (u1)", so Worklist mode shows
            // "Worklist for User One (u1)".
            string idAndName = name+" ("+id+")";
            if (WorklistMode == WorkflowModeEnum.Worklist || WorklistMode == WorkflowModeEnum.OfflineWorklist)
            {
                labelWorklistHeader.Text = "Worklist for " + idAndName;
            }
            else if (WorklistMode == WorkflowModeEnum.Jobs)
            {
                labelWorklistHeader.Text = "Jobs for " + idAndName;
            }
            else if (WorklistMode == WorkflowModeEnum.UnitWorklist)
            {
                labelWorklistHeader.Text = "Worklist for unit " + idAndName;
            }
            else if (WorklistMode == WorkflowModeEnum.UnitJobs)
            {
                // "SEARCH" is the marker name that SelectUnit stores for a wildcard search, so the
                // id here is a pattern such as "AB%".
                if (name == "SEARCH")
                    labelWorklistHeader.Text = "Search for unit id starting with " + id;
                else
                    labelWorklistHeader.Text = "Unit " + idAndName;
            }
            else if (WorklistMode == WorkflowModeEnum.TemplateJobs)
            {
                string templateName = string.Empty;
                if (Controller.ToolContext.ContainsKey("TemplateName"))
                    templateName = (string)Controller.ToolContext["TemplateName"].Value;
                labelWorklistHeader.Text = "Jobs based on template "+templateName;
            }
            else if (WorklistMode == WorkflowModeEnum.TargetJobs)
            {
                string targetId = "";
                // The target id comes from the context under the configurable TargetIdKey, and the
                // prefix text is resolved from the same context. A missing id leaves an empty
                // string.
                if (Controller.ToolContext.ContainsKey(this.TargetIdKey))
                    targetId = (string)Controller.ToolContext[this.TargetIdKey].Value;

                string projectInfoTargetText = Config.ResolveProjectInfoTargetText(Controller.ToolContext);

                labelWorklistHeader.Text = projectInfoTargetText + " " + targetId + ":";
            }
            else if (WorklistMode == WorkflowModeEnum.CustomerJobs)
            {
                string customerId = string.Empty;
                if (Controller.ToolContext.ContainsKey("CustomerID"))
                    customerId = (string)Controller.ToolContext["CustomerID"].Value;

                labelWorklistHeader.Text = "Customer " + customerId;
            }
            else if (WorklistMode == WorkflowModeEnum.SentJobs)
            {
                labelWorklistHeader.Text = "Jobs sent by " + idAndName;
            }

            // Modes not listed here, such as OfflineJobs, leave the header text unchanged.
            _initialised = true;
        }

        
        /// <summary>
        /// Get activities for the specified responsibleId
        /// </summary>
        private void GetActivityList(bool selectFirstItem)
        {
            // Cleared when a value the search needs is empty. The method then returns before any
            // search, and the list keeps its previous contents.
            bool allContextPropertiesSet = true;
            PMActivityListController _pmActivityListController = this.Controller as PMActivityListController;
            string responsibleId = CurrentResponsibleId;
            string responsibleName = CurrentResponsibleName;
            WorkflowModeEnum worklistMode = this.WorklistMode;
            // The predefined criteria hold the target and customer ids for those modes. The job
            // modes add the execution state filter below.
            ContextPropertyCollection criteria = _ctrl.GetSearchCriteriaPreDefinedSearch(worklistMode, TargetIdKey, responsibleId, responsibleName);

            if (responsibleId == string.Empty)
                allContextPropertiesSet = false;


            // Only Worklist mode flags the list for role reassignment on activities.
            if (worklistMode == WorkflowModeEnum.Worklist)
                this.activityListTool1.SpecifyActivityToReassignRoles = true;
            else if (worklistMode == WorkflowModeEnum.Jobs || 
                worklistMode == WorkflowModeEnum.UnitJobs ||
                worklistMode == WorkflowModeEnum.TargetJobs ||
                worklistMode == WorkflowModeEnum.CustomerJobs ||
                worklistMode == WorkflowModeEnum.OfflineJobs ||
                worklistMode == WorkflowModeEnum.SentJobs)
            {
                SetJobFilter(criteria);
                if (worklistMode == WorkflowModeEnum.TargetJobs)
                {
                    // The indexer expects the predefined criteria to contain this key in
                    // TargetJobs mode. An empty id stops the search.
                    string targetId = (string)criteria["CProjectInfo.mTargetId"].Value;

                    if (targetId == string.Empty)
                        allContextPropertiesSet = false;
                }
                else if (worklistMode == WorkflowModeEnum.CustomerJobs)
                {
                    string customerId = (string)criteria["CProjectInfo.mCustomerId"].Value;
                    if (customerId == string.Empty)
                        allContextPropertiesSet = false;
                }
            }
            
            if (!allContextPropertiesSet)
                return;

            // The flag makes activityListTool1_SelectionChanged skip its work while rows load. It
            // is cleared before SelectFirstItem, so that this selection does update the details
            // and the menus.
            _loadingData = true;
            this.activityInfoTool1.HeaderText = "Details Selected Job:";
            // The status bar text at index 1 is saved here and restored after the search.
            string oldStatus = Controller.DesktopController.GetStatusBarText(1);
            Controller.DesktopController.SetStatusBarText(1, "Loading data...");

            Cursor oldCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            
            _pmActivityListController.SearchActivities(criteria);

            _loadingData = false;
            // Icons are refreshed after loading and before any row is selected.
            this.activityListTool1.UpdateIconIndices(true, true);

            if (selectFirstItem)
            {
                activityListTool1.SelectFirstItem();
            }
            UpdateHits();
            // The header is rewritten after the search so that it shows the responsible resolved
            // while the criteria were built.
            SetWorklistHeader();

            Cursor.Current = oldCursor;
            Controller.DesktopController.SetStatusBarText(1, oldStatus);

            // Visibility of the details pane follows the "ShowWorklistDetails" app setting,
            // default true, after the pane has been refreshed for the current selection.
            bool showWorklistDetails = BxContext.GetBoolValueFromAppSettings("ShowWorklistDetails", true);
            activityInfoTool1.UpdateView();
            activityInfoTool1.Visible = showWorklistDetails;

            // The list tool's template names are read after each search, so the job filter combo
            // is rebuilt last.
            UpdateJobFilterCombo();
        }

        /// <summary>
        /// Adds one "CActivity.mExecutionState" criterion holding the OR of the states for each
        /// checked box. Example: Active and Terminated checked gives NotStarted | Started |
        /// Suspended | Unknown | Terminated. With no box checked it only shows a message, and
        /// GetActivityList goes on to search without a state criterion.
        /// </summary>
        private void SetJobFilter(ContextPropertyCollection criteria)
        {
            ContextProperty cpa = null;
            if (!chbActiveJobs.Checked && !chbTerminatedJobs.Checked && !chbCompletedJobs.Checked)
            {
                MessageBox.Show("Select at least one filter", "Cannot Perform Search", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                cpa = null;
                ExecutionStateEnum excludefilter = 0;

                if (chbActiveJobs.Checked)
                    excludefilter = excludefilter
                        | ExecutionStateEnum.NotStarted
                        | ExecutionStateEnum.Started
                        | ExecutionStateEnum.Suspended
                        | ExecutionStateEnum.Unknown;

                if (chbCompletedJobs.Checked)
                    excludefilter |= ExecutionStateEnum.Completed;

                if (chbTerminatedJobs.Checked)
                    excludefilter |= ExecutionStateEnum.Terminated;

                cpa = new ContextProperty("CActivity.mExecutionState", (int)excludefilter);
                criteria.Add(cpa.Key, cpa);
            }
        }

        /// <summary>
        /// Example: 12 rows in the bound view produce "(12 Hits)".
        /// </summary>
        private void UpdateHits()
        {
            string hits = "Hits";
            lblHits.Text = string.Format("({0} {1})", ActivityCurrencyManager.Count, hits);
        }
        
        /// <summary>
        /// Recomputes enabled states from the controller and the current selection. Every operation
        /// requires read/write tool state and an enabled controller. Offline operations also need a
        /// single or multiple selection, the explorer online, and permission from the controller's
        /// EnabledOperations. The context menu items copy the Enabled value of their shortcut
        /// twins.
        /// </summary>
        private void DisableEnableMenus()
        {
            PMActivityListController _pmActivityListController =
                this.Controller as PMActivityListController;

            bool enabled = _pmActivityListController.ToolState == ToolStateEnum.ReadWrite
                && _pmActivityListController.IsEnabled;

            bool multipleActivitiesSelected = activityListTool1.MultipleActivitiesSelected;
            bool singleActivitySelected = false;

            bool isExplorerOffline = _pmActivityListController.IsExplorerOffline;
            bool isOffline = _pmActivityListController.IsOffline;

            CActivity activity = null;

            // A multi-selection takes precedence over SelectedActivity, so the single flag is
            // false whenever several rows are selected.
            if (multipleActivitiesSelected)
                singleActivitySelected = false;
            else
            {
                activity = activityListTool1.SelectedActivity;
                if (activity != null)
                    singleActivitySelected = true;
            }

            // Stays null when nothing is selected, and that null is what GetEnabledOperations
            // receives.
            CActivity[] activities = null;
            if (multipleActivitiesSelected)
                activities = activityListTool1.SelectedActivities;
            else if (singleActivitySelected)
                activities = new CActivity[] { activity };

            EnabledOperations ops = _pmActivityListController.GetEnabledOperations(activities);

            activityListTool1.DisableEnableMenus(enabled, singleActivitySelected, multipleActivitiesSelected, isOffline, ops);
            // Changing the worklist is also blocked while the controller is offline.
            if (_shortcutChangeWorklist != null)
                _shortcutChangeWorklist.Enabled = enabled && (!isOffline);

            if (_shortcutRefresh != null)
                _shortcutRefresh.Enabled = enabled;

            bool singleOrMultipleSelected = singleActivitySelected || multipleActivitiesSelected;
            // Check-out is the only offline operation that also requires the controller itself to
            // be online.
            if (_shortcutCheckOut != null)
                _shortcutCheckOut.Enabled = enabled && singleOrMultipleSelected && !isOffline && !isExplorerOffline
                    && ops.IsEnabled(PMOfflineController.OperationEnum.CheckOut);

            if (_shortcutCheckIn != null)
                _shortcutCheckIn.Enabled = enabled && singleOrMultipleSelected && !isExplorerOffline
                    && ops.IsEnabled(PMOfflineController.OperationEnum.CheckIn);

            if (_shortcutForceDiscard != null)
                _shortcutForceDiscard.Enabled = enabled && singleOrMultipleSelected && !isExplorerOffline
                    && ops.IsEnabled(PMOfflineController.OperationEnum.ForceDiscard);


            // Mirrors the shortcuts onto the context menu. Items whose shortcut was not created
            // keep their previous Enabled value, and CreateShortcutsAndConfigureTool hides them.
            if (_shortcutChangeWorklist != null)
                menuItemWorklist.Enabled = this._shortcutChangeWorklist.Enabled;
            if (_shortcutCheckOut != null)
                menuItemCheckOut.Enabled = this._shortcutCheckOut.Enabled;
            if (_shortcutCheckIn != null)
                menuItemCheckIn.Enabled = this._shortcutCheckIn.Enabled;
            if (_shortcutForceDiscard != null)
                menuItemForceDiscard.Enabled = this._shortcutForceDiscard.Enabled;
        }

        /// <summary>
        /// Merges the list tool's menu into contextMenu1. The worklist items carry MergeOrder 20 to
        /// 28, which decides where they sort among the merged items.
        /// </summary>
        private void CreateContextMenu()
        {
            contextMenu1.MergeMenu(activityListTool1.ToolMenu);
        }


        /// <summary>
        /// Reads display names and operation switches from the context or app settings and adjusts
        /// them per WorklistMode. It then has the list tool build its shortcuts, appends a
        /// "Worklist" group (Refresh and an optional Change Worklist) and an optional "Offline"
        /// group, and sets the context menu items' visibility to match.
        /// </summary>
        private void CreateShortcutsAndConfigureTool()
        {
            string reassignActivityName = BxContext.GetStringValueFromContextOrAppSettings("ReassignActivitiesName", Controller.ToolContext, "Reassign &Activities");
            ReassignActivitiesOptionEnum reassignActivityOption = (ReassignActivitiesOptionEnum)BxContext.
                GetEnumValueFromContextOrAppSettings("ReassignActivitiesOption", typeof(ReassignActivitiesOptionEnum), Controller.ToolContext, ReassignActivitiesOptionEnum.UseReassignActivitiesTool);


            string reassignRolesName = BxContext.GetStringValueFromContextOrAppSettings("ReassignRolesName", Controller.ToolContext, "Reassign Roles");
            RoleMappingOptionEnum reassignRolesOption = (RoleMappingOptionEnum)BxContext.GetEnumValueFromContextOrAppSettings("ReassignRolesOption",
                typeof(RoleMappingOptionEnum), Controller.ToolContext, RoleMappingOptionEnum.ShowAllRoles);

            string reassignJobResponsibilityName = BxContext.GetStringValueFromContextOrAppSettings("ReassignJobResponsibilityName", Controller.ToolContext, "Reassign &Job Responsibility");

            bool showEditCommentOperation = BxContext.GetBoolValueFromContextOrAppSettings("ShowEditCommentOperation", Controller.ToolContext, false);
            bool showChangeDueDateOperation = BxContext.GetBoolValueFromContextOrAppSettings("ShowChangeDueDateOperation", Controller.ToolContext, true);
            bool showCompleteProcessOperation = BxContext.GetBoolValueFromContextOrAppSettings("ShowCompleteProcessOperation", Controller.ToolContext, false);
            bool showTerminateProcessOperation = BxContext.GetBoolValueFromContextOrAppSettings("ShowTerminateProcessOperation", Controller.ToolContext, false);
            bool showReassignTasksOperation = false;

            // True when "ShowOfflineOperations" is false. It then cancels the offline group below,
            // whatever the mode decided.
            bool showHideOfflineOperations = !BxContext.GetBoolValueFromContextOrAppSettings("ShowOfflineOperations", Controller.ToolContext, true);

            // When this flag is true, the "Offline" group is added. Only Worklist mode and the two
            // offline modes set it.
            bool hideOfflineMenuEntry = false;

            bool showDeleteJobOperation = BxContext.GetBoolValueFromContextOrAppSettings("ShowDeleteJobOperation", Controller.ToolContext, false);
            bool showChangeWorklistOperation = BxContext.GetBoolValueFromContextOrAppSettings(ShowChangeWorklistOperationKey, Controller.ToolContext, true);
            bool showEditOnHoldOperation = BxContext.GetBoolValueFromContextOrAppSettings("ShowEditOnHoldOperation", Controller.ToolContext, false);

            // The designer's toolbar is hidden in every mode.
            funToolBar1.Visible = false;

            switch (WorklistMode)
            {
                case WorkflowModeEnum.None:
                    break;
                case WorkflowModeEnum.Worklist:
                case WorkflowModeEnum.UnitWorklist:
                    reassignJobResponsibilityName = null;
                    if (WorklistMode == WorkflowModeEnum.Worklist)
                        hideOfflineMenuEntry = true;

                    panelFilterJobs.Visible = false;
                    break;
                case WorkflowModeEnum.Jobs:
                case WorkflowModeEnum.UnitJobs:
                case WorkflowModeEnum.TargetJobs:
                case WorkflowModeEnum.CustomerJobs:
                case WorkflowModeEnum.SentJobs:
                    // The job responsibility name doubles as a switch. "USE_REASSIGN_ACTIVITIES"
                    // (any case) keeps only the activity operation, "USE_REASSIGN_ROLES" keeps
                    // only the roles operation, and any other text keeps only job responsibility.
                    // Trace for the first case: the job name is cleared, then Compare(null,
                    // "USE_REASSIGN_ROLES") is non-zero, so the roles name is cleared too.
                    if (string.Compare(reassignJobResponsibilityName, "USE_REASSIGN_ACTIVITIES", true) != 0)
                        reassignActivityName = null;
                    else
                        reassignJobResponsibilityName = null;

                    if (string.Compare(reassignJobResponsibilityName, "USE_REASSIGN_ROLES", true) != 0)
                        reassignRolesName = null;
                    else
                        reassignJobResponsibilityName = null;

                    panelFilterJobs.Visible = true;
                    break;
                // The offline modes pass null names for all three reassignment operations. They
                // also switch off the edit comment, due date, complete, terminate and delete
                // operations, and switch on reassign tasks.
                case WorkflowModeEnum.OfflineJobs:
                case WorkflowModeEnum.OfflineWorklist:
                    // Only plain job tracking.
                    reassignActivityName = null;
                    reassignRolesName = null;
                    reassignJobResponsibilityName = null;

                    showEditCommentOperation = false;
                    showChangeDueDateOperation = false;
                    showCompleteProcessOperation = false;
                    showTerminateProcessOperation = false;
                    showDeleteJobOperation = false;
                    showReassignTasksOperation = true;

                    hideOfflineMenuEntry = true;

                    panelFilterJobs.Visible = false;
                    panelFilterJobs.Enabled = false;
                    break;
                case WorkflowModeEnum.TemplateJobs:
                    break;
            }

            if (showHideOfflineOperations)
                hideOfflineMenuEntry = false;


            // Null names and the operation flags are passed straight through to the list tool.
            NavigationItem[] navigationItems = activityListTool1.CreateShortcutsAndConfigureTool(
                reassignActivityName, reassignActivityOption,
                reassignRolesName, reassignRolesOption, reassignJobResponsibilityName,
                showCompleteProcessOperation, showChangeDueDateOperation, showEditCommentOperation,
                showTerminateProcessOperation, showDeleteJobOperation, showEditOnHoldOperation,
                showReassignTasksOperation, HideReassignment);

            ArrayList shortcuts = new ArrayList();
            // The list tool's items come first, so the worklist and offline groups follow them in
            // the shortcut array.
            shortcuts.AddRange(navigationItems); // Activity tool specific shortcuts.

            // Add worklist specific shortcuts.
            NavigationItem separatorItem;
            separatorItem = NavigationItem.CreateMenuItem("Worklist", null);
            separatorItem.IconKey = "ExplorerLeftMenuMyPageMyTasks,BRIXIcons";
            separatorItem.ShowIcon = true;
            separatorItem.IsSeparator = true;
            shortcuts.Add(separatorItem);
            
            _shortcutRefresh = NavigationItem.CreateMenuItem("&Refresh", null);
            _shortcutRefresh.IconKey = "Refresh,BRIXIcons";
            _shortcutRefresh.ShowIcon = true;
            _shortcutRefresh.BeforeSelect += this._shortcutRefresh_BeforeSelect;
            shortcuts.Add(_shortcutRefresh);

            // Reset on every build, so a mode without Change Worklist leaves the field null for
            // DisableEnableMenus.
            _shortcutChangeWorklist = null;
            if (showChangeWorklistOperation &&
                (WorklistMode == WorkflowModeEnum.Worklist || 
                WorklistMode == WorkflowModeEnum.Jobs ||
                WorklistMode == WorkflowModeEnum.UnitJobs ||
                WorklistMode == WorkflowModeEnum.UnitWorklist || 
                WorklistMode == WorkflowModeEnum.SentJobs))
            {
                _shortcutChangeWorklist = NavigationItem.CreateMenuItem("Change &Worklist", null);

                // Jobs, SentJobs and the unit modes retitle the shortcut, and the context menu
                // item copies that title.
                if (WorklistMode == WorkflowModeEnum.UnitJobs || WorklistMode == WorkflowModeEnum.UnitWorklist)
                    _shortcutChangeWorklist.Title = "Change &Unit";
                else if (WorklistMode == WorkflowModeEnum.Jobs)
                    _shortcutChangeWorklist.Title = "View other responsible\'s jobs";
                else if (WorklistMode == WorkflowModeEnum.SentJobs)
                    _shortcutChangeWorklist.Title = "View other user\'s sent jobs";
                
                _shortcutChangeWorklist.IconKey = "ExplorerLeftMenuMyPageMyTasks,BRIXIcons";
                _shortcutChangeWorklist.ShowIcon = true;
                _shortcutChangeWorklist.BeforeSelect += this._shortcutChangeWorklist_BeforeSelect;
                shortcuts.Add(_shortcutChangeWorklist);
                menuItemWorklist.Text = this._shortcutChangeWorklist.Title;
            }
            // The context menu item is visible only when the shortcut was created.
            this.menuItemWorklist.Visible = null != _shortcutChangeWorklist;

            // Reset together, so each offline field ends up null unless it is created below.
            _shortcutCheckOut = _shortcutCheckIn = _shortcutForceDiscard = null;
            if (hideOfflineMenuEntry)
            {
                separatorItem = NavigationItem.CreateMenuItem("Offline", null);
                separatorItem.IconKey = "ImportExport,BRIXIcons";
                separatorItem.ShowIcon = true;
                separatorItem.IsSeparator = true;
                shortcuts.Add(separatorItem);

                // Only Worklist mode gets check-out; the offline modes get check-in and discard
                // only.
                if (WorklistMode == WorkflowModeEnum.Worklist)
                {
                    _shortcutCheckOut = NavigationItem.CreateMenuItem("Take Jobs O&ffline", null);
                    _shortcutCheckOut.IconKey = "ImportExport,BRIXIcons";
                    _shortcutCheckOut.ShowIcon = true;
                    _shortcutCheckOut.BeforeSelect += this._shortcutCheckOut_BeforeSelect;
                    shortcuts.Add(_shortcutCheckOut);
                }

                _shortcutCheckIn = NavigationItem.CreateMenuItem("Take Jobs O&nline", null);
                _shortcutCheckIn.IconKey = "TakeJobOnline,BRIXIcons";
                _shortcutCheckIn.ShowIcon = true;
                _shortcutCheckIn.BeforeSelect += this._shortcutCheckIn_BeforeSelect;
                shortcuts.Add(_shortcutCheckIn);
            
                _shortcutForceDiscard = NavigationItem.CreateMenuItem("Di&scard Offline Changes", null);
                _shortcutForceDiscard.IconKey = "Attention bullet,BRIXIcons";
                _shortcutForceDiscard.ShowIcon = true;
				_shortcutForceDiscard.BeforeSelect += this._shortcutForceDiscard_BeforeSelect;
                shortcuts.Add(_shortcutForceDiscard);
            }

            // The offline separator shows when at least one offline item exists.
            this.menuItemOfflineSeparator.Visible = (null != _shortcutCheckOut || null != _shortcutCheckIn || null != _shortcutForceDiscard);
            this.menuItemCheckOut.Visible = null != _shortcutCheckOut;
            this.menuItemCheckIn.Visible = null != _shortcutCheckIn;
            this.menuItemForceDiscard.Visible = null != _shortcutForceDiscard;


            // Copied into a fixed array, which the Shortcuts property returns.
            _navigationItems = new NavigationItem[shortcuts.Count];
            shortcuts.CopyTo(_navigationItems);
        }
        #endregion

        #region Private helper functions...

        /// <summary>
        /// Select a responsible
        /// </summary>
        private void SelectUser()
        {
            // Opens ChangeWorklistTool in a modal tool form, seeded with the current responsible.
            ChangeWorklistTool pmt = new ChangeWorklistTool();
            pmt.SelectedName = CurrentResponsibleName;
            pmt.SelectedID   = CurrentResponsibleId;
            // Worklist mode asks for a worklist; every other mode that reaches this dialog asks
            // for a responsible user.
            bool worklist = WorklistMode == WorkflowModeEnum.Worklist;
            pmt.SelectResponsibleNotWorklist = !worklist;
            Toolbox.ToolForm p = new Toolbox.ToolForm(Controller.DesktopController);

            p.SetToolChild(pmt, Controller.ToolContext, null);
            p.ShowButtons = true;
            p.ButtonOK.Visible = false;
            p.StartPosition = FormStartPosition.CenterParent;
            if ( worklist )
                p.Text = "Select Worklist";
            else
                p.Text = "Select User";
			
            p.ShowDialog();
            // The new responsible is applied only when the dialog was not cancelled and a row with
            // a non-empty OID was chosen. The header is set first, and RefreshData(false) then
            // selects the first row.
            if (p.DialogResult != DialogResult.Cancel)
            {
                if (pmt.SelectedOID != Guid.Empty)
                {
                    CurrentResponsibleId = pmt.SelectedID;
                    CurrentResponsibleName = pmt.SelectedName;
                    SetWorklistHeader();
                    RefreshData(false);
                }
            }
            p.Dispose();
        }

        private void ChangeResponsible()
        {
            // Pending edits in the details pane are saved before either dialog can reload the
            // list.
            activityInfoTool1.SaveProjectInfo();
            if (WorklistMode == WorkflowModeEnum.UnitWorklist || WorklistMode == WorkflowModeEnum.UnitJobs)
                SelectUnit();
            else
                SelectUser();
        }

        /// <summary>
        /// Opens ResponsibleUnitSelector seeded with the current unit id and name. Auto search is
        /// off for UnitJobs and on for UnitWorklist.
        /// </summary>
        void SelectUnit()
        {
            ResponsibleUnitSelector selector = new ResponsibleUnitSelector();
            selector.TextID = this.CurrentResponsibleId;
            selector.TextName = this.CurrentResponsibleName;
            selector.UpdateSelection();

            if (this.WorklistMode == WorkflowModeEnum.UnitJobs)
                selector.AutoSearch = false;
            else
                selector.AutoSearch = true;
            
            Toolbox.ToolForm p = new Toolbox.ToolForm(Controller.DesktopController);

            p.SetToolChild(selector, Controller.ToolContext, null);
            p.ShowButtons = true;
            p.StartPosition = FormStartPosition.CenterParent;
            p.Text = "Select Unit";

            p.ShowDialog();
            if (p.DialogResult != DialogResult.Cancel)
            {
                bool refreshData = false;

                // First, check for a valid selected org unit id.
                if (TextLength(selector.SelectedID)>0)
                {
                    this.CurrentResponsibleId = selector.SelectedID;
                    this.CurrentResponsibleName = selector.SelectedName;
                    refreshData = true;
                }
                // Second, allow user to search using "%" wildcards.
                else if (TextLength(selector.TextID)>1)
                {
                    this.CurrentResponsibleId = this.AddWildcard(selector.TextID);
                    this.CurrentResponsibleName = "SEARCH";
                    refreshData = true;
                }
                // Last, disallow search using name filter alone.
                else if (this.TextLength(selector.TextName)>0)
                {
                    MessageBox.Show("Cannot search for wildcard name, specify an id.");
                }
                
                if (refreshData)
                {
                    SetWorklistHeader();
                    RefreshData(false);
                }
            }
            p.Dispose();
        }

        /// <summary>
        /// Counts the characters other than "%". Example: "%A%" gives 1.
        /// </summary>
        int TextLength(string txt)
        {
            return RemoveWildcards(txt).Length;
        }

        /// <summary>
        /// Suffix-only form. Example: "AB" gives "AB%", and "AB%" stays unchanged.
        /// </summary>
        string AddWildcard(string txt)
        {
            return AddWildcard(txt, true, false);
        }

        string AddWildcard(string txt, bool postfix, bool prefix)
        {
            if (prefix && !txt.StartsWith("%"))
                txt = "%" + txt;
            if (postfix && !txt.EndsWith("%"))
                txt += "%";
            return txt;

        }

        /// <summary>
        /// Removes every "%", so "A%B%" becomes "AB".
        /// </summary>
        string RemoveWildcards(string txt)
        {
            return txt.Replace("%", "");

        }

        /// <summary>
        /// Reloads the list. With keepSelection the first-item selection is skipped, and the
        /// previously selected activity is reselected by OID after the search. Without it, the
        /// first row is selected.
        /// </summary>
        private void RefreshData(bool keepSelection)
        {
            Guid oldOid = Guid.Empty;
            CActivity oldActivity = activityListTool1.SelectedActivity;
            if (oldActivity != null)
                oldOid = oldActivity.C_OID;
            GetActivityList(!keepSelection);
            if (keepSelection && oldOid != Guid.Empty)
                activityListTool1.SelectItemByOID(oldOid);
        }

        /// <summary>
        /// Saves the details pane and runs the offline manager for the operation. It reloads,
        /// keeping the selection, only when the list tool reports true.
        /// </summary>
        private void ShowOfflineManager(PMOfflineController.OperationEnum operation)
        {
            activityInfoTool1.SaveProjectInfo();
            if (activityListTool1.ShowOfflineManager(operation))
                RefreshData(true);
        }
        
        #endregion

        #region Events.

        /// <summary>
        /// Same reload as the Refresh shortcut, keeping the selection.
        /// </summary>
        private void RefreshSearch_BeforeSelect(object sender, CancelEventArgs e)
        {
            RefreshData(true);
        }

        /// <summary>
        /// Ignored during loading. Otherwise it saves the details pane, shows the new selection and
        /// recomputes the menu state.
        /// </summary>
        private void activityListTool1_SelectionChanged(object sender, System.EventArgs info)
        {
            if (!_loadingData)
            {
                activityInfoTool1.SaveProjectInfo();
                activityInfoTool1.UpdateView();
                this.DisableEnableMenus();
            }
        }

        /// <summary>
        /// A row header click recomputes only the menu state, without the save and details update
        /// done on a selection change.
        /// </summary>
        private void activityListTool1_RowHeaderClick(object sender, System.EventArgs e)
        {
            DisableEnableMenus();
        }

        private void _shortcutRefresh_BeforeSelect(object sender, CancelEventArgs e)
        {
            RefreshData(true);
        }
        private void _shortcutChangeWorklist_BeforeSelect(object sender, CancelEventArgs e)
        {
            ChangeResponsible();
        }
        private void _shortcutCheckOut_BeforeSelect(object sender, CancelEventArgs e)
        {
            ShowOfflineManager(PMOfflineController.OperationEnum.CheckOut);
        }
        private void _shortcutCheckIn_BeforeSelect(object sender, CancelEventArgs e)
        {
            ShowOfflineManager(PMOfflineController.OperationEnum.CheckIn);
        }

        /// <summary>
        /// Plain discard, as opposed to the force discard used by the shortcut and the menu item.
        /// </summary>
        private void _shortcutDiscard_BeforeSelect(object sender, CancelEventArgs e)
        {
            ShowOfflineManager(PMOfflineController.OperationEnum.Discard);
        }

        private void _shortcutForceDiscard_BeforeSelect(object sender, CancelEventArgs e)
        {
            ShowOfflineManager(PMOfflineController.OperationEnum.ForceDiscard);
        }

        private void menuItemRefresh_Click(object sender, System.EventArgs e)
        {
            RefreshData(true);
        }

        private void menuItemWorklist_Click(object sender, System.EventArgs e)
        {
            ChangeResponsible();
        }

        private void menuItemCheckOut_Click(object sender, System.EventArgs e)
        {
            ShowOfflineManager(PMOfflineController.OperationEnum.CheckOut);
        }

        private void menuItemCheckIn_Click(object sender, System.EventArgs e)
        {
            ShowOfflineManager(PMOfflineController.OperationEnum.CheckIn);
        }

        private void menuItemForceDiscard_Click(object sender, System.EventArgs e)
        {
            ShowOfflineManager(PMOfflineController.OperationEnum.ForceDiscard);
        }

        /// <summary>
        /// Starts an external workflow explorer process on the selected activity's root process.
        /// Nothing happens when there is no selection or the root OID is empty.
        /// </summary>
        private void openWithRemotingMenuItem_Click(object sender, System.EventArgs e)
        {
            CActivity activity = this.activityListTool1.SelectedActivity;
            if (activity == null) return;

            PMActivityListController background = this.Controller as PMActivityListController;
            IUserInfo userInfo = background.DesktopController.UserInfo;
            BFConnectionType connectionType = background.DesktopController.ConnectionType;

            Guid rootOid = Guid.Empty;
            // A null root column means the activity is treated as its own root.
            if (activity.IsmRootOIDNull())
                rootOid = activity.C_OID;
            else
                rootOid = activity.mRootOID;

            if (rootOid == Guid.Empty) return;

            OfflineModeEnum mode = background.OfflineMode;
            // When the root is checked out in the offline cache for this user, the child process
            // is started in ForceOffline mode.
            if (OfflineCacheManager.Instance.IsCheckedOut(rootOid, true, userInfo))
                mode = OfflineModeEnum.ForceOffline;

            ContextPropertyCollection childContext = new ContextPropertyCollection(2);
            childContext.Add(new ContextProperty("PLAItemId", activity.C_OID));
            childContext.Add(new ContextProperty("OfflineMode", mode));

            Process p = new Process();
            // Executable path from the WorkflowExplorerPath app setting, with a built-in default.
            p.StartInfo.FileName = BxContext.GetStringValueFromAppSettings(WorkflowExplorerPathKey, @"C:\GALDALOR.BRIX.Workflow.exe");


            // Argument layout: "/processOID:<guid> /userName:<name> /connectionType:<type>
            // /desktopContext:<context>", where the context carries PLAItemId and OfflineMode.
            StringBuilder sb = new StringBuilder();
            sb.Append("/processOID:");
            sb.Append(rootOid.ToString());
            sb.Append(" /userName:");
            sb.Append(userInfo.UserName);
            sb.Append(" /connectionType:");
            sb.Append(connectionType);
            sb.Append(" /desktopContext:");
            sb.Append(childContext.GetCommaSeparatedContext());

            p.StartInfo.Arguments = sb.ToString();

            // A failed start disposes the process object and reports the exception message.
            try
            {
                p.Start();
            }
            catch (Exception ex)
            {
                // Cleanup.
                p.Dispose();
                MessageBox.Show("Could not start process, ex.Message:" + ex.Message);
            }
        }

        /// <summary>
        /// The menu state is recomputed just before the context menu opens.
        /// </summary>
        private void contextMenu1_Popup(object sender, System.EventArgs e)
        {
            DisableEnableMenus();
        }

        #region UpdateJobFilterCombo

        /// <summary>
        /// Raised by the list tool; reloads while keeping the selected activity.
        /// </summary>
        private void activityListTool1_RefreshData(object sender, System.EventArgs e)
        {
            this.RefreshData(true);
        }

        /// <summary>
        /// Rebuilds the combo from the list tool's template names, with "&lt;All Jobs&gt;" first.
        /// The old selection is restored when its text still exists. Otherwise, or when nothing was
        /// selected, the job filter is cleared with null and "&lt;All Jobs&gt;" is selected.
        /// _ignoreEvents keeps these changes from reaching cbJobFilter_SelectedIndexChanged.
        /// </summary>
        private void UpdateJobFilterCombo()
        {
            _ignoreEvents = true;

            string oldSelection = cbJobFilter.SelectedItem as string;
            cbJobFilter.Items.Clear();

            string[] templateNames = this.activityListTool1.TemplateNames;
            cbJobFilter.Items.Add("<All Jobs>");
            foreach (string item in templateNames)
                cbJobFilter.Items.Add(item);

            if (!string.IsNullOrEmpty(oldSelection))
            {
                cbJobFilter.SelectedItem = oldSelection;
            }

            if (cbJobFilter.SelectedIndex == -1)
            {
                activityListTool1.ApplyJobFilter(null);
                cbJobFilter.SelectedIndex = 0;    
            }

            // Focus goes back to the list after the rebuild.
            activityListTool1.Focus();
            _ignoreEvents = false;
        }

        #endregion

        /// <summary>
        /// Handles user changes only. "&lt;All Jobs&gt;" is sent as a single empty string, and any
        /// other text is sent as that template name.
        /// </summary>
        private void cbJobFilter_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_ignoreEvents) return;

            string jobFilter = cbJobFilter.Text;
            if (jobFilter == "<All Jobs>")
                jobFilter = "";

            activityListTool1.ApplyJobFilter(new string[] { jobFilter });
        }
        #endregion Events
    }
    #endregion
}
