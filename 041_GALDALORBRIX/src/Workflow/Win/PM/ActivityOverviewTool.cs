/*
 * Shows one activity from a bound activity list: a header info tool sits above a tab control with
 * General, Input/Output, Dependencies and History pages. EnterTool builds the reassign and
 * change-due-date menu items, switches the audit log to current-activity mode, then UpdateUI
 * enables those items and removes tabs turned off by settings. UpdateDetailsView reads the current
 * row through a CurrencyManager, pushes its id into the controller and the audit log, and
 * refreshes the child tools. The History tab loads its entries only while it is selected, and both
 * commands open a modal ToolForm on a one-element SelectedActivities array.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win.Toolbox;
using static GALDALOR.BRIX.Workflow.DSWorkflow;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
    public class ActivityOverviewTool : CtrlToolBase
    {
        /// <summary>
        /// UpdateUI looks these names up in the controller's ToolContext or app settings; when the
        /// result is false, the matching tab page is removed.
        /// </summary>
        public const string ShowActivityDependencies = "ShowActivityDependencies";
        public const string ShowActivityInputOutput = "ShowActivityInputOutput";

        #region Class fields
        
        private System.Windows.Forms.TabPage tabPage4;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Length of the shortcut array: the separator at index 0 plus the two commands at indices
        /// 1 and 2.
        /// </summary>
        const int max = 3;
        private PMProcessController _ctrl;
        private NavigationItem[] _navigationItems;
        private NavigationItem _shortcutReassign;
        private NavigationItem _shortcutChangeDueDate;
        private NavigationItem _shortcutSplitter;
        private GeneralActivityInfoTool generalActivityInfoTool1;        
        private FunTabControl funTabControl1;
        private ActivityDetailsTool activityDetailsTool1;
        private ActivityDependencyTool activityDependencyTool1;
        private DataItemTool dataItemTool1;
        /// <summary>
        /// Created with LoadAuditLogEntries off; entries come in through explicit LoadData calls
        /// made only while the History tab is selected.
        /// </summary>
        private AuditLogTool auditLogTool1;
        private TabPage tabPageGeneral;
        private TabPage tabPageDependencies;
        private TabPage tabPageHistory;
        private TabPage tabPageInOut;
        /// <summary>
        /// When set, ActivityCurrencyManager binds to this view; while null, it falls back to the
        /// controller's DataViewManager and its CActivity member.
        /// </summary>
        private DataView _masterDataView;
        private FunGuiStandard funGuiStandard1;

        #endregion

        #region Constructor & Destructor

        public ActivityOverviewTool()
        {
            InitializeComponent();
        }

        /// <summary>
        /// components owns funGuiStandard1, so disposing the container releases it as well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.generalActivityInfoTool1 = new GeneralActivityInfoTool();
            this.funTabControl1 = new GALDALOR.BRIX.Win.Toolbox.FunTabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.activityDetailsTool1 = new ActivityDetailsTool();
            this.tabPageInOut = new System.Windows.Forms.TabPage();
            this.dataItemTool1 = new DataItemTool();
            this.tabPageDependencies = new System.Windows.Forms.TabPage();
            this.activityDependencyTool1 = new ActivityDependencyTool();
            this.tabPageHistory = new System.Windows.Forms.TabPage();
            this.auditLogTool1 = new AuditLogTool();
            funGuiStandard1 = new FunGuiStandard(components);
            this.funTabControl1.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            this.tabPageInOut.SuspendLayout();
            this.tabPageDependencies.SuspendLayout();
            this.tabPageHistory.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPage4
            // 
            this.tabPage4.Location = new System.Drawing.Point(0, 0);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.TabIndex = 0;
            // 
            // generalActivityInfoTool1
            // 
            this.generalActivityInfoTool1.BackColor = System.Drawing.Color.White;
            this.generalActivityInfoTool1.Dock = System.Windows.Forms.DockStyle.Top;
            this.generalActivityInfoTool1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.generalActivityInfoTool1.ForeColor = System.Drawing.Color.Black;
            this.generalActivityInfoTool1.Location = new System.Drawing.Point(0, 0);
            this.generalActivityInfoTool1.Name = "generalActivityInfoTool1";
            this.generalActivityInfoTool1.Size = new System.Drawing.Size(696, 40);
            this.generalActivityInfoTool1.TabIndex = 2;
            // 
            // funTabControl1
            // 
            this.funTabControl1.Controls.Add(this.tabPageGeneral);
            this.funTabControl1.Controls.Add(this.tabPageInOut);
            this.funTabControl1.Controls.Add(this.tabPageDependencies);
            this.funTabControl1.Controls.Add(this.tabPageHistory);
            this.funTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.funTabControl1.HotTrack = true;
            this.funTabControl1.Location = new System.Drawing.Point(0, 40);
            this.funTabControl1.Name = "funTabControl1";
            this.funTabControl1.Padding = new System.Drawing.Point(8, 3);
            this.funTabControl1.SelectedIndex = 0;
            this.funTabControl1.Size = new System.Drawing.Size(696, 416);
            this.funTabControl1.TabIndex = 3;
            this.funTabControl1.SelectedIndexChanged += new System.EventHandler(this.funTabControl1_SelectedIndexChanged);
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Controls.Add(this.activityDetailsTool1);
            this.tabPageGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabPageGeneral.Name = "tabPageGeneral";
            this.tabPageGeneral.Size = new System.Drawing.Size(688, 390);
            this.tabPageGeneral.TabIndex = 0;
            this.tabPageGeneral.Text = "General";
            // 
            // activityDetailsTool1
            // 
            this.activityDetailsTool1.BackColor = System.Drawing.Color.White;
            this.activityDetailsTool1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.activityDetailsTool1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.activityDetailsTool1.ForeColor = System.Drawing.Color.Black;
            this.activityDetailsTool1.Location = new System.Drawing.Point(0, 0);
            this.activityDetailsTool1.Name = "activityDetailsTool1";
            this.activityDetailsTool1.Size = new System.Drawing.Size(688, 390);
            this.activityDetailsTool1.TabIndex = 0;
            // 
            // tabPageInOut
            // 
            this.tabPageInOut.Controls.Add(this.dataItemTool1);
            this.tabPageInOut.Location = new System.Drawing.Point(4, 22);
            this.tabPageInOut.Name = "tabPageInOut";
            this.tabPageInOut.Size = new System.Drawing.Size(688, 390);
            this.tabPageInOut.TabIndex = 3;
            this.tabPageInOut.Text = "Input/Output";
            // 
            // dataItemTool1
            // 
            this.dataItemTool1.BackColor = System.Drawing.Color.White;
            this.dataItemTool1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataItemTool1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.dataItemTool1.ForeColor = System.Drawing.Color.Black;
            this.dataItemTool1.Location = new System.Drawing.Point(0, 0);
            this.dataItemTool1.Name = "dataItemTool1";
            this.dataItemTool1.Size = new System.Drawing.Size(688, 390);
            this.dataItemTool1.TabIndex = 0;
            // 
            // tabPageDependencies
            // 
            this.tabPageDependencies.Controls.Add(this.activityDependencyTool1);
            this.tabPageDependencies.Location = new System.Drawing.Point(4, 22);
            this.tabPageDependencies.Name = "tabPageDependencies";
            this.tabPageDependencies.Size = new System.Drawing.Size(688, 390);
            this.tabPageDependencies.TabIndex = 1;
            this.tabPageDependencies.Text = "Dependencies";
            this.tabPageDependencies.Visible = false;
            // 
            // activityDependencyTool1
            // 
            this.activityDependencyTool1.BackColor = System.Drawing.Color.White;
            this.activityDependencyTool1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.activityDependencyTool1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.activityDependencyTool1.ForeColor = System.Drawing.Color.Black;
            this.activityDependencyTool1.Location = new System.Drawing.Point(0, 0);
            this.activityDependencyTool1.Name = "activityDependencyTool1";
            this.activityDependencyTool1.Size = new System.Drawing.Size(688, 390);
            this.activityDependencyTool1.TabIndex = 0;
            // 
            // tabPageHistory
            // 
            this.tabPageHistory.Controls.Add(this.auditLogTool1);
            this.tabPageHistory.Location = new System.Drawing.Point(4, 22);
            this.tabPageHistory.Name = "tabPageHistory";
            this.tabPageHistory.Size = new System.Drawing.Size(688, 390);
            this.tabPageHistory.TabIndex = 2;
            this.tabPageHistory.Text = "History";
            this.tabPageHistory.Visible = false;
            // 
            // auditLogTool1
            // 
            this.auditLogTool1.BackColor = System.Drawing.Color.White;
            this.auditLogTool1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.auditLogTool1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.auditLogTool1.ForeColor = System.Drawing.Color.Black;
            this.auditLogTool1.LoadAuditLogEntries = false;
            this.auditLogTool1.Location = new System.Drawing.Point(0, 0);
            this.auditLogTool1.Name = "auditLogTool1";
            this.auditLogTool1.Size = new System.Drawing.Size(688, 390);
            this.auditLogTool1.TabIndex = 1;
            // 
            // funGuiStandard1
            //
            funGuiStandard1.Control = this;
            // 
            // ActivityOverviewTool
            //
            this.Controls.Add(this.funTabControl1);
            this.Controls.Add(this.generalActivityInfoTool1);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "ActivityOverviewTool";
            this.Size = new System.Drawing.Size(696, 456);
            this.funTabControl1.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            this.tabPageInOut.ResumeLayout(false);
            this.tabPageDependencies.ResumeLayout(false);
            this.tabPageHistory.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region ControllerTool Interface

        /// <summary>
        /// The getter creates a PMProcessController on first use. Because the setter uses 'as', a
        /// controller of any other type stores null, and the next get then builds a fresh one.
        /// </summary>
        public override IController Controller
        {
            get
            {
                if (_ctrl == null)
                    _ctrl = new PMProcessController();
                return _ctrl;
            }
            set
            {
                _ctrl = value as PMProcessController;
            }
        }

        /// <summary>
        /// CreateShortcuts must come before UpdateUI, because UpdateUI sets Enabled on
        /// _shortcutReassign and _shortcutChangeDueDate, which stay null until they are created.
        /// </summary>
        public override void EnterTool()
        {
            CreateShortcuts();
            base.EnterTool();
            auditLogTool1.AuditLogSelection = PMAuditLogController.AuditLogSelectionEnum.CurrentActivity;
            UpdateUI();
        }

        public override NavigationItem[] Shortcuts
        {
            get
            {
                return null;
            }
        }

        public DataView MasterDataView
        {
            set
            {
                _masterDataView = value;
            }
            get
            {
                return _masterDataView;
            }
        }

        public void UpdateDetailsView()
        {
            // Does nothing until a controller has been assigned or created through the Controller
            // getter.
            if ( _ctrl == null) return;

            CActivity newActivity = SelectedActivity;

            if (newActivity != null)
            {
                // The same id goes to both the controller and the audit log tool, so every child
                // view follows the selected row.
                _ctrl.CurrentActivityId = newActivity.C_OID;
                auditLogTool1.CurrentActivityId = newActivity.C_OID;

                // now load tabs individually
                if (funTabControl1.SelectedTab.Name == tabPageHistory.Name) auditLogTool1.LoadData();
                // All other child tools refresh on every selection change, whatever tab is
                // showing; only the audit log waits until its tab is selected.
                UpdateChildViews();

            }
        }

        private CActivity SelectedActivity
        {
            get
            {
                CurrencyManager currencyManager = ActivityCurrencyManager;
                // Returns null for a missing binding, an empty list or a list with no current row.
                if (currencyManager == null || currencyManager.Count == 0 || currencyManager.Current == null)
                    return null;

                DataRowView drv;
                CActivity act;
                drv = (DataRowView)currencyManager.Current;
                // The cast requires the bound view's rows to be typed CActivity rows; any other
                // row type throws InvalidCastException.
                act = (CActivity)drv.Row;
                return act;
            }
        }
        private CurrencyManager ActivityCurrencyManager
        {
            get
            {
                // Asking BindingContext with the same source and member returns the shared
                // CurrencyManager, so this control follows the position set by other controls
                // bound to that source.
                if (_masterDataView != null)
                    return (CurrencyManager)this.BindingContext[_masterDataView, ""];
                else
                    return (CurrencyManager)this.BindingContext[_ctrl.DataViewManager, "CActivity"];
            }
        }

        #endregion ControllerTool Interface

        #region Private methods

        private void UpdateChildViews()
        {
            generalActivityInfoTool1.UpdateView();
            activityDependencyTool1.UpdateView();
            activityDetailsTool1.UpdateView();
            dataItemTool1.UpdateView();
        }

        private void UpdateUI()
        {
            PMActivityListController activityListController = Controller as PMActivityListController;
            // For example, with ReadWrite state, IsEnabled true and IsOffline true, enable is true
            // but onlineAndEnabled is false, so both commands are disabled.
            bool enable = (activityListController.ToolState == ToolStateEnum.ReadWrite) && activityListController.IsEnabled;

            bool offline = activityListController.IsOffline;

            bool onlineAndEnabled = enable && !offline;
            _shortcutReassign.Enabled = onlineAndEnabled;
            _shortcutChangeDueDate.Enabled = onlineAndEnabled;

            // process tab visibility parameters
            if (!BxContext.GetBoolValueFromContextOrAppSettings(ShowActivityDependencies, _ctrl.ToolContext, true) && funTabControl1.TabPages.Contains(tabPageDependencies))
                funTabControl1.TabPages.Remove(tabPageDependencies);
            // The Contains checks make repeated EnterTool calls harmless, because a page is
            // removed at most once.
            if (!BxContext.GetBoolValueFromContextOrAppSettings(ShowActivityInputOutput, _ctrl.ToolContext, true) && funTabControl1.TabPages.Contains(tabPageInOut))
                funTabControl1.TabPages.Remove(tabPageInOut);

            // General is the first page added and is never removed, so index 0 always selects it.
            funTabControl1.SelectedIndex = 0;
        }

        private void CreateShortcuts()
        {
            const int reassignNdx = 1;
            const int changeDueDateNdx = 2;

            NavigationItem[] shortcutArray = new NavigationItem[max];
            // A separator item titled "Selected Activities" heads the command group.
            _shortcutSplitter = NavigationItem.CreateMenuItem("Commands", null);
            _shortcutSplitter.IsSeparator = true;
            _shortcutSplitter.Title = "Selected Activities";
            _shortcutSplitter.Icon = null;
            shortcutArray[0] = _shortcutSplitter;

            _shortcutReassign = NavigationItem.CreateMenuItem("Reassign Activit&y", null);
            _shortcutReassign.BeforeSelect += new CancelEventHandler(ReassignFunction_BeforeSelect);
            _shortcutReassign.IconKey = "SendJob,BRIXIcons";
            _shortcutReassign.ShowIcon = true;
            shortcutArray[reassignNdx] = _shortcutReassign;

            _shortcutChangeDueDate = NavigationItem.CreateMenuItem("Change D&ue-Date", null);
            _shortcutChangeDueDate.BeforeSelect += new CancelEventHandler(ChangeDueDateFunction_BeforeSelect);
            _shortcutChangeDueDate.IconKey = "Annotated,BRIXIcons";
            _shortcutChangeDueDate.ShowIcon = true;
            shortcutArray[changeDueDateNdx] = _shortcutChangeDueDate;

            _navigationItems = shortcutArray;
        }
        /// <summary>
        /// The command runs inside the BeforeSelect handler and does not cancel the selection.
        /// </summary>
        private void ReassignFunction_BeforeSelect(object sender, CancelEventArgs e)
        {
            ReassignActivities(_ctrl.CurrentActivity);
        }

        private void ChangeDueDateFunction_BeforeSelect(object sender, CancelEventArgs e)
        {
            ChangeDueDate(_ctrl.CurrentActivity);
        }

        /// <summary>
        /// Setting SelectedActivities to a one-element array, together with ActivitySet
        /// SelectedActivities, limits the tool to this activity.
        /// </summary>
        private void ChangeDueDate(CActivity activity)
        {
            ChangeDueDateTool tool = new ChangeDueDateTool();
            tool.ActivitySet = ActivityListTool.ActivitySetEnum.SelectedActivities;
            _ctrl.SelectedActivities = new CActivity[] { activity };

            // Create the container and initialize it.
            ToolForm container = new ToolForm(Controller.DesktopController);

            container.SetToolChild(tool, null, Controller);
            container.ShowButtons = true;

            container.StartPosition = FormStartPosition.CenterParent;
            container.Text = "Change Due Date";


            // ShowDialog blocks until the dialog closes, and a form shown modally is not disposed
            // on close, hence the explicit Dispose.
            container.ShowDialog(this.TopLevelControl);

            container.Dispose();
        }

        public void ReassignActivities(CActivity activity)
        {
            // Activities whose mCanHaveWorkItem is false get only an information message, and no
            // dialog opens.
            if (!activity.mCanHaveWorkItem)
            {
                MessageBox.Show("Only tasks can be reassigned.", "No tasks", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;

            }
            ReassignTool tool = new ReassignTool();
            tool.ActivitySet = ActivityListTool.ActivitySetEnum.SelectedActivities;
            _ctrl.SelectedActivities = new CActivity[] { activity };

            // Create the container and initialize it.
            ToolForm container = new ToolForm(Controller.DesktopController);

            container.SetToolChild(tool, null, Controller);
            container.ShowButtons = true;

            container.StartPosition = FormStartPosition.CenterParent;
            container.Text = "Reassign: ";
            // The container's OK and Cancel buttons are hidden and handed to the tool, which then
            // decides when they show and what they do.
            container.ButtonCancel.Visible = false;
            container.ButtonOK.Visible = false;
            tool.CancelButton = container.ButtonCancel;
            tool.UpdateButton = container.ButtonOK;

            container.ShowDialog(this.TopLevelControl);

            container.Dispose();
        }

        /// <summary>
        /// Runs the same reassign action as the shortcut, on the controller's current activity.
        /// </summary>
        private void menuItemReassign_Click(object sender, EventArgs e)
        {
            ReassignActivities(_ctrl.CurrentActivity);
        }

        private void menuItemChangeDueDate_Click(object sender, EventArgs e)
        {
            ChangeDueDate(_ctrl.CurrentActivity);
        }
        #endregion        
        /// <summary>
        /// Each tab switch refreshes the project info, and selecting History loads its entries at
        /// that moment.
        /// </summary>
        private void funTabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            _ctrl.UpdateProjectInfo();

            // load tab contents
            if (funTabControl1.SelectedTab.Name == tabPageHistory.Name) auditLogTool1.LoadData();
        }
    }
}
