/*
 * A Windows Forms control for reassigning the responsible person of workflow roles. EnterTool
 * reads its read/write flag and button labels from the tool context or app settings. It then binds
 * a filtered, read-only view of the role table to the upper grid and listens to that view's
 * currency manager. Each change of role selection fills the responsible selector and shows that
 * role's activities in the lower grid. A completed search enables the update button, and clicking
 * it calls the controller's UpdateRoleMap and raises RefreshData; UpdateUI recomputes enabled,
 * visible and layout state after each step, and AfterLeave unbinds everything.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.Toolbox;
using GALDALOR.BRIX.Win.PLA;
using Assetta.ColumnStyles;
using System.Data;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
    public class RoleMappingTool : CtrlToolBase
    {
        /// <summary>
        /// Raised at the end of the try block in btnUpdate_Click, after UpdateRoleMap returns
        /// without throwing, so the host can reload its data; skipped when nothing is subscribed.
        /// </summary>
        public event System.EventHandler RefreshData;

        /// <summary>
        /// None means "not read yet": the RoleMappingOption getter then loads it from the tool
        /// context, and AfterLeave puts it back to None so the next entry reads it again.
        /// </summary>
        private RoleMappingOptionEnum _roleMappingOption = RoleMappingOptionEnum.None;
        /// <summary>
        /// Set in EnterTool; when false, UpdateUI hides the whole reassign panel and the update-all
        /// checkbox.
        /// </summary>
        private bool _roleMappingReadWrite = false;
        /// <summary>
        /// When true, EnterTool turns read/write on without consulting the context, app settings or
        /// the project's read-only flag.
        /// </summary>
        private bool _forceRoleMappingReadWrite = false;
        /// <summary>
        /// True while btnUpdate_Click runs, so currency changes caused by UpdateRoleMap do not
        /// rebind the selector and activity grid halfway through the update.
        /// </summary>
        private bool _suppressRoleDetailUpdate = false;

        /// <summary>
        /// Defaults, replaced in EnterTool by context or app-settings values; an empty activities
        /// name hides cbUpdateAll and an empty roles name hides the whole update panel.
        /// </summary>
        private string _reassignActivitiesName = "Reassign &Activities";
        private string _reassignRolesName = "Reassign Roles";

        /// <summary>
        /// Cleared by BindData when ReassignCurrentUserRoles falls back to all roles; UpdateUI then
        /// hides the activity panel and lets the role grid fill the control.
        /// </summary>
        private bool _showActivityList = true;
        /// <summary>
        /// Gates the update button, which is enabled only while this is false; it is set true on
        /// entry and after each update and cleared when a responsible search completes.
        /// </summary>
        private bool _hasAssigned = false;

        PMProcessController _ctrl;
        private System.Data.DataView _roleDataView;
        private System.Data.DataView _activityDataView;
        private System.ComponentModel.IContainer components;
        private GALDALOR.BRIX.Workflow.Win.PM.ResponsibleSelector responsibleSelector;
        private System.Windows.Forms.TextBox txtComment;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.CheckBox cbUpdateAll;
        private System.Windows.Forms.Panel panelUpdate;
        private GALDALOR.BRIX.Win.Toolbox.FunDataGrid activityDataGrid;
        private GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle activityDataGridTableStyle;
        private GALDALOR.BRIX.Win.Toolbox.FunDataGrid roleDataGrid;
        private GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle roleDataGridTableStyle;
        private System.Windows.Forms.Label labelUpdateHeader;
        private System.Windows.Forms.Label labelComment;
        private System.Windows.Forms.Splitter splitterTop;
        private Assetta.ColumnStyles.LabelColumn activityNameColumn;
        private Assetta.ColumnStyles.LabelColumn activityResponsibleColumn;
        private Assetta.ColumnStyles.LabelColumn activityStatusColumn;
        private Assetta.ColumnStyles.LabelColumn roleNameColumn;
        private Assetta.ColumnStyles.LabelColumn roleResponsibleColumn;
        private System.Windows.Forms.Label activitiesHeaderLabel;
        private System.Windows.Forms.Panel activitiesPanel;
        private System.Windows.Forms.Panel panelUpdateOuter;
        private GALDALOR.BRIX.Win.Toolbox.FunGuiStandard funGuiStandard;

        /// <summary>
        /// The comment label takes its caption from Config with a colon appended, replacing the
        /// designer's "Comment:" text.
        /// </summary>
        public RoleMappingTool()
        {
            InitializeComponent();
            labelComment.Text = Config.ResolveActivityCommentName() + ":";
            ToolTip toolTip = new ToolTip();
            toolTip.AutoPopDelay = 3000;
            toolTip.InitialDelay = 1000;
            toolTip.ReshowDelay = 500;
            toolTip.SetToolTip(this.cbUpdateAll, "Some of the activities may be reassigned to other participants, update these also!");
            toolTip.SetToolTip(this.btnUpdate, "Update rolemap on selected role");
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.activityDataGrid = new GALDALOR.BRIX.Win.Toolbox.FunDataGrid();
            this.activityDataGridTableStyle = new GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle();
            this.activityNameColumn = new Assetta.ColumnStyles.LabelColumn();
            this.activityResponsibleColumn = new Assetta.ColumnStyles.LabelColumn();
            this.activityStatusColumn = new Assetta.ColumnStyles.LabelColumn();
            this.activitiesHeaderLabel = new System.Windows.Forms.Label();
            this.cbUpdateAll = new System.Windows.Forms.CheckBox();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.txtComment = new System.Windows.Forms.TextBox();
            this.roleDataGrid = new GALDALOR.BRIX.Win.Toolbox.FunDataGrid();
            this.roleDataGridTableStyle = new GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle();
            this.roleNameColumn = new Assetta.ColumnStyles.LabelColumn();
            this.roleResponsibleColumn = new Assetta.ColumnStyles.LabelColumn();
            this.labelUpdateHeader = new System.Windows.Forms.Label();
            this.panelUpdate = new System.Windows.Forms.Panel();
            this.labelComment = new System.Windows.Forms.Label();
            this.activitiesPanel = new System.Windows.Forms.Panel();
            this.splitterTop = new System.Windows.Forms.Splitter();
            this.funGuiStandard = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard(this.components);
            this.panelUpdateOuter = new System.Windows.Forms.Panel();
            this.responsibleSelector = new GALDALOR.BRIX.Workflow.Win.PM.ResponsibleSelector();
            ((System.ComponentModel.ISupportInitialize)(this.activityDataGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.roleDataGrid)).BeginInit();
            this.panelUpdate.SuspendLayout();
            this.activitiesPanel.SuspendLayout();
            this.panelUpdateOuter.SuspendLayout();
            this.SuspendLayout();
            // 
            // activityDataGrid
            // 
            this.activityDataGrid.AllowNavigation = false;
            this.activityDataGrid.AlternatingBackColor = System.Drawing.Color.FromArgb(((byte)(233)), ((byte)(245)), ((byte)(255)));
            this.activityDataGrid.BackColor = System.Drawing.Color.White;
            this.activityDataGrid.BackgroundColor = System.Drawing.Color.White;
            this.activityDataGrid.CaptionVisible = false;
            this.activityDataGrid.DataMember = "";
            this.activityDataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.activityDataGrid.FlatMode = true;
            this.activityDataGrid.ForeColor = System.Drawing.Color.Black;
            this.activityDataGrid.GridLineColor = System.Drawing.Color.Gainsboro;
            this.activityDataGrid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.activityDataGrid.HeaderBackColor = System.Drawing.Color.Gainsboro;
            this.activityDataGrid.HeaderForeColor = System.Drawing.Color.FromArgb(((byte)(17)), ((byte)(85)), ((byte)(147)));
            this.activityDataGrid.LinkColor = System.Drawing.Color.FromArgb(((byte)(17)), ((byte)(85)), ((byte)(147)));
            this.activityDataGrid.Location = new System.Drawing.Point(0, 23);
            this.activityDataGrid.Name = "activityDataGrid";
            this.activityDataGrid.ParentRowsVisible = false;
            this.activityDataGrid.RowHeadersVisible = false;
            this.activityDataGrid.RowHeaderWidth = 5;
            this.activityDataGrid.SelectionBackColor = System.Drawing.Color.FromArgb(((byte)(17)), ((byte)(85)), ((byte)(147)));
            this.activityDataGrid.SelectionForeColor = System.Drawing.Color.White;
            this.activityDataGrid.Size = new System.Drawing.Size(600, 249);
            this.activityDataGrid.TabIndex = 1;
            this.activityDataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.activityDataGridTableStyle});
            // 
            // activityDataGridTableStyle
            // 
            this.activityDataGridTableStyle.AlternatingBackColor = System.Drawing.Color.FromArgb(((byte)(233)), ((byte)(245)), ((byte)(255)));
            this.activityDataGridTableStyle.BackColor = System.Drawing.Color.White;
            this.activityDataGridTableStyle.DataGrid = this.activityDataGrid;
            this.activityDataGridTableStyle.ForeColor = System.Drawing.Color.Black;
            this.activityDataGridTableStyle.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.activityNameColumn,
            this.activityResponsibleColumn,
            this.activityStatusColumn});
            this.activityDataGridTableStyle.GridLineColor = System.Drawing.Color.Gainsboro;
            this.activityDataGridTableStyle.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.activityDataGridTableStyle.HeaderBackColor = System.Drawing.Color.Gainsboro;
            this.activityDataGridTableStyle.HeaderForeColor = System.Drawing.Color.FromArgb(((byte)(17)), ((byte)(85)), ((byte)(147)));
            this.activityDataGridTableStyle.LinkColor = System.Drawing.Color.FromArgb(((byte)(17)), ((byte)(85)), ((byte)(147)));
            this.activityDataGridTableStyle.MappingName = "CActivity";
            this.activityDataGridTableStyle.MaxSizeColumns = new string[] {
        "mName",
        "mResponsibleId",
        "executionStatus"};
            this.activityDataGridTableStyle.PreferredColumnWidth = 100;
            this.activityDataGridTableStyle.RowHeadersVisible = false;
            this.activityDataGridTableStyle.RowHeaderWidth = 5;
            this.activityDataGridTableStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((byte)(17)), ((byte)(85)), ((byte)(147)));
            this.activityDataGridTableStyle.SelectionForeColor = System.Drawing.Color.White;
            this.activityDataGridTableStyle.UseMaxSizeColumns = true;
            // 
            // activityNameColumn
            // 
            this.activityNameColumn.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.activityNameColumn.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.activityNameColumn.BackColor = System.Drawing.SystemColors.Window;
            this.activityNameColumn.ContextMenu = null;
            this.activityNameColumn.DisabledWhenReadOnly = true;
            this.activityNameColumn.ForeColor = System.Drawing.Color.Black;
            this.activityNameColumn.Format = "F2";
            this.activityNameColumn.HeaderText = "Activity";
            this.activityNameColumn.MappingName = "mName";
            this.activityNameColumn.RespectReadOnly = true;
            this.activityNameColumn.SmoothScrolling = true;
            this.activityNameColumn.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.activityNameColumn.Text = "";
            this.activityNameColumn.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.activityNameColumn.UsingDataForText = true;
            this.activityNameColumn.UsingTableStyleColors = true;
            this.activityNameColumn.Width = 75;
            this.activityNameColumn.WordWrap = false;
            // 
            // activityResponsibleColumn
            // 
            this.activityResponsibleColumn.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.activityResponsibleColumn.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.activityResponsibleColumn.BackColor = System.Drawing.SystemColors.Window;
            this.activityResponsibleColumn.ContextMenu = null;
            this.activityResponsibleColumn.DisabledWhenReadOnly = true;
            this.activityResponsibleColumn.ForeColor = System.Drawing.Color.Black;
            this.activityResponsibleColumn.Format = "F2";
            this.activityResponsibleColumn.HeaderText = "Responsible";
            this.activityResponsibleColumn.MappingName = "mResponsibleId";
            this.activityResponsibleColumn.RespectReadOnly = true;
            this.activityResponsibleColumn.SmoothScrolling = true;
            this.activityResponsibleColumn.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.activityResponsibleColumn.Text = "";
            this.activityResponsibleColumn.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.activityResponsibleColumn.UsingDataForText = true;
            this.activityResponsibleColumn.UsingTableStyleColors = true;
            this.activityResponsibleColumn.Width = 75;
            this.activityResponsibleColumn.WordWrap = false;
            // 
            // activityStatusColumn
            // 
            this.activityStatusColumn.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.activityStatusColumn.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.activityStatusColumn.BackColor = System.Drawing.SystemColors.Window;
            this.activityStatusColumn.ContextMenu = null;
            this.activityStatusColumn.DisabledWhenReadOnly = true;
            this.activityStatusColumn.ForeColor = System.Drawing.Color.Black;
            this.activityStatusColumn.Format = "F2";
            this.activityStatusColumn.HeaderText = "Status";
            this.activityStatusColumn.MappingName = "executionStatus";
            this.activityStatusColumn.RespectReadOnly = true;
            this.activityStatusColumn.SmoothScrolling = true;
            this.activityStatusColumn.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.activityStatusColumn.Text = "";
            this.activityStatusColumn.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.activityStatusColumn.UsingDataForText = true;
            this.activityStatusColumn.UsingTableStyleColors = true;
            this.activityStatusColumn.Width = 75;
            this.activityStatusColumn.WordWrap = false;
            // 
            // activitiesHeaderLabel
            // 
            this.activitiesHeaderLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.activitiesHeaderLabel.Font = new System.Drawing.Font("Verdana", 12F);
            this.activitiesHeaderLabel.Location = new System.Drawing.Point(0, 0);
            this.activitiesHeaderLabel.Name = "activitiesHeaderLabel";
            this.activitiesHeaderLabel.Size = new System.Drawing.Size(600, 23);
            this.activitiesHeaderLabel.TabIndex = 0;
            this.activitiesHeaderLabel.Tag = "h2";
            this.activitiesHeaderLabel.Text = "Activities associated with selected role:";
            this.activitiesHeaderLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // cbUpdateAll
            // 
            this.cbUpdateAll.Checked = true;
            this.cbUpdateAll.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbUpdateAll.Dock = System.Windows.Forms.DockStyle.Top;
            this.cbUpdateAll.Location = new System.Drawing.Point(0, 23);
            this.cbUpdateAll.Name = "cbUpdateAll";
            this.cbUpdateAll.Size = new System.Drawing.Size(600, 24);
            this.cbUpdateAll.TabIndex = 1;
            this.cbUpdateAll.Text = "Update all activities associated with selected role";
            // 
            // btnUpdate
            // 
            this.btnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpdate.BackColor = System.Drawing.Color.FromArgb(((byte)(212)), ((byte)(208)), ((byte)(200)));
            this.btnUpdate.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnUpdate.Location = new System.Drawing.Point(488, 16);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(104, 20);
            this.btnUpdate.TabIndex = 3;
            this.btnUpdate.Text = "&Reassign Role";
            this.btnUpdate.UseVisualStyleBackColor = false;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // txtComment
            // 
            this.txtComment.AcceptsReturn = true;
            this.txtComment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtComment.Location = new System.Drawing.Point(96, 64);
            this.txtComment.Multiline = true;
            this.txtComment.Name = "txtComment";
            this.txtComment.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtComment.Size = new System.Drawing.Size(312, 40);
            this.txtComment.TabIndex = 2;
            // 
            // roleDataGrid
            // 
            this.roleDataGrid.AllowNavigation = false;
            this.roleDataGrid.AlternatingBackColor = System.Drawing.Color.FromArgb(((byte)(233)), ((byte)(245)), ((byte)(255)));
            this.roleDataGrid.BackColor = System.Drawing.Color.White;
            this.roleDataGrid.BackgroundColor = System.Drawing.Color.White;
            this.roleDataGrid.CaptionVisible = false;
            this.roleDataGrid.DataMember = "";
            this.roleDataGrid.Dock = System.Windows.Forms.DockStyle.Top;
            this.roleDataGrid.FlatMode = true;
            this.roleDataGrid.ForeColor = System.Drawing.Color.Black;
            this.roleDataGrid.FullRowSelect = true;
            this.roleDataGrid.GridLineColor = System.Drawing.Color.Gainsboro;
            this.roleDataGrid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.roleDataGrid.HeaderBackColor = System.Drawing.Color.Gainsboro;
            this.roleDataGrid.HeaderForeColor = System.Drawing.Color.FromArgb(((byte)(17)), ((byte)(85)), ((byte)(147)));
            this.roleDataGrid.LinkColor = System.Drawing.Color.FromArgb(((byte)(17)), ((byte)(85)), ((byte)(147)));
            this.roleDataGrid.Location = new System.Drawing.Point(0, 0);
            this.roleDataGrid.Name = "roleDataGrid";
            this.roleDataGrid.ParentRowsVisible = false;
            this.roleDataGrid.RowHeadersVisible = false;
            this.roleDataGrid.RowHeaderWidth = 5;
            this.roleDataGrid.SelectionBackColor = System.Drawing.Color.FromArgb(((byte)(17)), ((byte)(85)), ((byte)(147)));
            this.roleDataGrid.SelectionForeColor = System.Drawing.Color.White;
            this.roleDataGrid.Size = new System.Drawing.Size(600, 104);
            this.roleDataGrid.TabIndex = 0;
            this.roleDataGrid.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.roleDataGridTableStyle});
            // 
            // roleDataGridTableStyle
            // 
            this.roleDataGridTableStyle.AlternatingBackColor = System.Drawing.Color.FromArgb(((byte)(233)), ((byte)(245)), ((byte)(255)));
            this.roleDataGridTableStyle.BackColor = System.Drawing.Color.White;
            this.roleDataGridTableStyle.DataGrid = this.roleDataGrid;
            this.roleDataGridTableStyle.ForeColor = System.Drawing.Color.Black;
            this.roleDataGridTableStyle.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.roleNameColumn,
            this.roleResponsibleColumn});
            this.roleDataGridTableStyle.GridLineColor = System.Drawing.Color.Gainsboro;
            this.roleDataGridTableStyle.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.roleDataGridTableStyle.HeaderBackColor = System.Drawing.Color.Gainsboro;
            this.roleDataGridTableStyle.HeaderForeColor = System.Drawing.Color.FromArgb(((byte)(17)), ((byte)(85)), ((byte)(147)));
            this.roleDataGridTableStyle.LinkColor = System.Drawing.Color.FromArgb(((byte)(17)), ((byte)(85)), ((byte)(147)));
            this.roleDataGridTableStyle.MappingName = "CRole";
            this.roleDataGridTableStyle.MaxSizeColumns = new string[] {
        "mName",
        "mResponsibleId"};
            this.roleDataGridTableStyle.RowHeadersVisible = false;
            this.roleDataGridTableStyle.RowHeaderWidth = 5;
            this.roleDataGridTableStyle.SelectionBackColor = System.Drawing.Color.FromArgb(((byte)(17)), ((byte)(85)), ((byte)(147)));
            this.roleDataGridTableStyle.SelectionForeColor = System.Drawing.Color.White;
            this.roleDataGridTableStyle.UseMaxSizeColumns = true;
            // 
            // roleNameColumn
            // 
            this.roleNameColumn.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.roleNameColumn.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.roleNameColumn.BackColor = System.Drawing.SystemColors.Window;
            this.roleNameColumn.ContextMenu = null;
            this.roleNameColumn.DisabledWhenReadOnly = true;
            this.roleNameColumn.ForeColor = System.Drawing.Color.Black;
            this.roleNameColumn.Format = "F2";
            this.roleNameColumn.HeaderText = "Role";
            this.roleNameColumn.MappingName = "mName";
            this.roleNameColumn.RespectReadOnly = true;
            this.roleNameColumn.SmoothScrolling = true;
            this.roleNameColumn.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.roleNameColumn.Text = "";
            this.roleNameColumn.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.roleNameColumn.UsingDataForText = true;
            this.roleNameColumn.UsingTableStyleColors = true;
            this.roleNameColumn.Width = 75;
            this.roleNameColumn.WordWrap = false;
            // 
            // roleResponsibleColumn
            // 
            this.roleResponsibleColumn.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.roleResponsibleColumn.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.roleResponsibleColumn.BackColor = System.Drawing.SystemColors.Window;
            this.roleResponsibleColumn.ContextMenu = null;
            this.roleResponsibleColumn.DisabledWhenReadOnly = true;
            this.roleResponsibleColumn.ForeColor = System.Drawing.Color.Black;
            this.roleResponsibleColumn.Format = "F2";
            this.roleResponsibleColumn.HeaderText = "Responsible";
            this.roleResponsibleColumn.MappingName = "mResponsibleId";
            this.roleResponsibleColumn.RespectReadOnly = true;
            this.roleResponsibleColumn.SmoothScrolling = true;
            this.roleResponsibleColumn.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
            this.roleResponsibleColumn.Text = "";
            this.roleResponsibleColumn.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            this.roleResponsibleColumn.UsingDataForText = true;
            this.roleResponsibleColumn.UsingTableStyleColors = true;
            this.roleResponsibleColumn.Width = 75;
            this.roleResponsibleColumn.WordWrap = false;
            // 
            // labelUpdateHeader
            // 
            this.labelUpdateHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.labelUpdateHeader.Font = new System.Drawing.Font("Verdana", 12F);
            this.labelUpdateHeader.Location = new System.Drawing.Point(0, 0);
            this.labelUpdateHeader.Name = "labelUpdateHeader";
            this.labelUpdateHeader.Size = new System.Drawing.Size(600, 23);
            this.labelUpdateHeader.TabIndex = 0;
            this.labelUpdateHeader.Tag = "h2";
            this.labelUpdateHeader.Text = "Reassign Role:";
            // 
            // panelUpdate
            // 
            this.panelUpdate.Controls.Add(this.labelComment);
            this.panelUpdate.Controls.Add(this.btnUpdate);
            this.panelUpdate.Controls.Add(this.txtComment);
            this.panelUpdate.Controls.Add(this.responsibleSelector);
            this.panelUpdate.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelUpdate.Location = new System.Drawing.Point(0, 47);
            this.panelUpdate.Name = "panelUpdate";
            this.panelUpdate.Size = new System.Drawing.Size(600, 112);
            this.panelUpdate.TabIndex = 2;
            // 
            // labelComment
            // 
            this.labelComment.Location = new System.Drawing.Point(8, 64);
            this.labelComment.Name = "labelComment";
            this.labelComment.Size = new System.Drawing.Size(76, 23);
            this.labelComment.TabIndex = 1;
            this.labelComment.Text = "Comment:";
            // 
            // activitiesPanel
            // 
            this.activitiesPanel.Controls.Add(this.activityDataGrid);
            this.activitiesPanel.Controls.Add(this.activitiesHeaderLabel);
            this.activitiesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.activitiesPanel.Location = new System.Drawing.Point(0, 104);
            this.activitiesPanel.Name = "activitiesPanel";
            this.activitiesPanel.Size = new System.Drawing.Size(600, 272);
            this.activitiesPanel.TabIndex = 2;
            // 
            // splitterTop
            // 
            this.splitterTop.BackColor = System.Drawing.Color.White;
            this.splitterTop.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.splitterTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.splitterTop.Location = new System.Drawing.Point(0, 104);
            this.splitterTop.Name = "splitterTop";
            this.splitterTop.Size = new System.Drawing.Size(600, 5);
            this.splitterTop.TabIndex = 1;
            this.splitterTop.TabStop = false;
            // 
            // funGuiStandard
            // 
            this.funGuiStandard.Control = this;
            // 
            // panelUpdateOuter
            // 
            this.panelUpdateOuter.Controls.Add(this.panelUpdate);
            this.panelUpdateOuter.Controls.Add(this.cbUpdateAll);
            this.panelUpdateOuter.Controls.Add(this.labelUpdateHeader);
            this.panelUpdateOuter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelUpdateOuter.Location = new System.Drawing.Point(0, 376);
            this.panelUpdateOuter.Name = "panelUpdateOuter";
            this.panelUpdateOuter.Size = new System.Drawing.Size(600, 160);
            this.panelUpdateOuter.TabIndex = 4;
            // 
            // responsibleSelector
            // 
            this.responsibleSelector.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.responsibleSelector.AutoSearch = true;
            this.responsibleSelector.BackColor = System.Drawing.Color.White;
            this.responsibleSelector.FindIDButtonText = "F&ind";
            this.responsibleSelector.FindNameButtonText = "Fi&nd";
            this.responsibleSelector.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.responsibleSelector.ForeColor = System.Drawing.Color.Black;
            this.responsibleSelector.InputFieldsLeftPosition = 88;
            this.responsibleSelector.LabelID = "Signat&ure:";
            this.responsibleSelector.LabelName = "Na&me:";
            this.responsibleSelector.Location = new System.Drawing.Point(8, 8);
            this.responsibleSelector.Name = "responsibleSelector";
            this.responsibleSelector.ShowMandatoryCue = true;
            this.responsibleSelector.Size = new System.Drawing.Size(473, 56);
            this.responsibleSelector.TabIndex = 0;
            this.responsibleSelector.TextID = "";
            this.responsibleSelector.TextID2 = "";
            this.responsibleSelector.TextName = "";
            this.responsibleSelector.SearchIsCompleted += new GALDALOR.BRIX.Win.Toolbox.Selector.SearchEventHandler(this.responsibleSelector_SearchIsCompleted);
            // 
            // RoleMappingTool
            // 
            this.Controls.Add(this.splitterTop);
            this.Controls.Add(this.activitiesPanel);
            this.Controls.Add(this.roleDataGrid);
            this.Controls.Add(this.panelUpdateOuter);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "RoleMappingTool";
            this.Size = new System.Drawing.Size(600, 536);
            ((System.ComponentModel.ISupportInitialize)(this.activityDataGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.roleDataGrid)).EndInit();
            this.panelUpdate.ResumeLayout(false);
            this.panelUpdate.PerformLayout();
            this.activitiesPanel.ResumeLayout(false);
            this.panelUpdateOuter.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Lazily creates a default PMProcessController if none was assigned.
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
                // The as-cast stores null for any other controller type, and the getter then
                // replaces it with a new default PMProcessController.
                _ctrl = value as PMProcessController;
            }
        }

        public override void EnterTool()
        {
            base.EnterTool();
            _showActivityList = true;
            // Determine if role assignment is read only or read write
            bool projectIsReadOnly = Config.ProjectDetailsReadOnly;
            // Unless forced, the RoleMappingReadWrite setting is read with the inverse of the
            // project's read-only flag passed as the last argument.
            if(_forceRoleMappingReadWrite)
                _roleMappingReadWrite = true;
            else
                _roleMappingReadWrite = BxContext.GetBoolValueFromContextOrAppSettings("RoleMappingReadWrite", Controller.ToolContext, !projectIsReadOnly);
            // Get project name
            string projectName = string.Empty;
            DSWorkflow.CProjectInfo projectInfo = ProjectInfoDSF.GetProjectInfo(_ctrl.WorkflowDataSet);
            if(projectInfo != null)
                projectName = projectInfo.mName;
            // Get button texts
            _reassignActivitiesName = BxContext.GetStringValueFromContextOrAppSettings("ReassignActivitiesName", Controller.ToolContext, _reassignActivitiesName);
            _reassignRolesName = BxContext.GetStringValueFromContextOrAppSettings("ReassignRolesName", Controller.ToolContext, _reassignRolesName);
            // Starts true so the update button stays disabled until the user completes a
            // responsible search.
            _hasAssigned = true;
            this.btnUpdate.Text = _reassignRolesName;
            // Update texts
            System.Text.StringBuilder updateHeaderText = new System.Text.StringBuilder();
            // Strips '&' mnemonic markers from the label; with the default name and a project
            // called "P1" the header reads "Reassign Roles: P1".
            updateHeaderText.AppendFormat("{0}: ", _reassignRolesName.Replace("&", string.Empty));
            if (projectName.Length > 0)
                updateHeaderText.Append(projectName);
            labelUpdateHeader.Text = updateHeaderText.ToString();
            // Get and initialize role data
            BindData();
            // Update enabled and visual state
            UpdateUI();
            // Disable complete role reassignment screen
            if((_ctrl.DesktopController.ConnectionType == BFConnectionType.Offline) || HasActivitiesOffline()) 
            {
                // The whole control is disabled when the desktop connection is offline or any
                // workflow items are checked out. The window title is changed only if a parent
                // form exists and the offline title constant allows it.
                this.Enabled = false;
                if ((this.ParentForm != null) && BRIXExplorerConstants.ShowOfflineWindowTitle)
                    this.ParentForm.Text = this.ParentForm.Text + " - Reassign is unavailable when the job is checked out";
            }
        }

        public override void AfterStateChange()
        {   
            // Refreshes enabled and visible state after the tool state changes.
            base.AfterStateChange ();
            //Update color state   
            UpdateUI();
        }

        /// <summary>
        /// True when OfflineDSF reports at least one offline id in the workflow data set.
        /// </summary>
        private bool HasActivitiesOffline()
        {
            Guid[] ids = OfflineDSF.GetOfflineIds(_ctrl.WorkflowDataSet);
            if (ids.Length > 0)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Unbinds first, while the view still exists, then resets the option so the next EnterTool
        /// rereads it from the context.
        /// </summary>
        public override void AfterLeave()
        {
            UnbindData();
            _roleMappingOption = RoleMappingOptionEnum.None;
            base.AfterLeave ();
        }

        /// <summary>
        /// The getter falls back to ShowAllRoles when the context has no value. BindData may also
        /// overwrite the option with ShowAllRoles, and that value holds until AfterLeave.
        /// </summary>
        public RoleMappingOptionEnum RoleMappingOption
        {
            get
            {
                if(_roleMappingOption == RoleMappingOptionEnum.None)
                    _roleMappingOption = (RoleMappingOptionEnum) BxContext.GetEnumValueFromContext("RoleMappingOptions", typeof(RoleMappingOptionEnum), Controller.ToolContext, RoleMappingOptionEnum.ShowAllRoles);
                return _roleMappingOption;
            }
            set
            {
                _roleMappingOption = value;
            }
        }

        /// <summary>
        /// Hidden from the designer property grid; it must be set before EnterTool runs to take
        /// effect.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool ForceRoleMappingReadWrite
        {
            get
            {
                return _forceRoleMappingReadWrite;
            }
            set
            {
                _forceRoleMappingReadWrite = value;
            }
        }

        /// <summary>
        /// Builds a new non-editable view over CRoleTable, filters it by RoleMappingOption, binds
        /// it to the role grid and subscribes to its currency manager. It selects the first row and
        /// fills the details; UnbindData undoes these steps.
        /// </summary>
        private void BindData()
        {
            string userid = Controller.DesktopController.UserInfo.UserName;
            // Get data to be displayed in the role grid control
            _roleDataView = new System.Data.DataView(_ctrl.WorkflowDataSet.CRoleTable);
            _roleDataView.AllowNew = false;
            _roleDataView.AllowDelete = false;
            _roleDataView.AllowEdit = false;
            switch (RoleMappingOption)
            {
                case RoleMappingOptionEnum.None:
                case RoleMappingOptionEnum.ShowAllRoles:
                    break;
                case RoleMappingOptionEnum.ShowCurrentUserRoles:
                    // Makes the filter comparison ignore case on the whole table; single quotes in
                    // the user name are doubled to escape them, so O'Neil becomes 'O''Neil'.
                    _ctrl.WorkflowDataSet.CRoleTable.CaseSensitive = false;
                    _roleDataView.RowFilter = "mResponsibleId='" + (userid == null ? null : userid.Replace("'", "''")) + "'";
                    break;
                // With more than one project role, the view is narrowed to the default role of the
                // context activity only when that role's responsible matches the user, ignoring
                // case. With no roles or no match it shows all roles and hides the activity list;
                // with exactly one role it stays unfiltered.
                case RoleMappingOptionEnum.ReassignCurrentUserRoles:
                    // Single case handling
                    DSWorkflow.CProjectInfo projectInfo = ProjectInfoDSF.GetProjectInfo(_ctrl.WorkflowDataSet);
                    DSWorkflow.CRole[] roles = null;
                    if(projectInfo != null)
                        roles = projectInfo.rCRoleSet();
                    System.Guid activityOID = BxContext.GetGuidValueFromContext("RoleMappingActivityOID", Controller.ToolContext, System.Guid.Empty);
                    DSWorkflow.CActivity activity = _ctrl.WorkflowDataSet.CActivityTable.FindByC_OID(activityOID);
                    if(roles == null || roles.Length == 0)
                    {
                        RoleMappingOption = RoleMappingOptionEnum.ShowAllRoles;
                        _showActivityList = false;
                    }
                    else if (roles.Length == 1)
                    {
                        // Do nothing (Only one role in drop-down list)
                    }
                    else if ((activity != null)&&(activity.rCDefaultRole != null)&&(string.Compare(activity.rCDefaultRole.mResponsibleId, userid, true) == 0))
                        _roleDataView.RowFilter = "C_OID='" + activity.rCDefaultRole.C_OID + "'";
                    else
                    {
                        RoleMappingOption = RoleMappingOptionEnum.ShowAllRoles;
                        _showActivityList = false;
                    }
                    break;
            }

            this.roleDataGrid.SetDataBinding(_roleDataView, string.Empty);
            this.roleDataGrid.AutoSizeGrid(this.roleDataGridTableStyle);
            // Must come after the view is assigned, because the CurrencyManager property looks up
            // the manager for the current _roleDataView.
            CurrencyManager.CurrentChanged += new System.EventHandler(this.currencyManager_CurrentChanged);
            if (_roleDataView.Count > 0) this.roleDataGrid.Select(0);

            // Fills the selector and activity grid for the current row directly, without waiting
            // for a CurrentChanged event.
            UpdateRoleDetailsView();
        }

        /// <summary>
        /// The handler is detached while _roleDataView is still set, so CurrencyManager returns the
        /// same manager. Clearing the view then makes SelectedRole null, so UpdateRoleDetailsView
        /// unbinds the activity grid.
        /// </summary>
        private void UnbindData()
        {
            if (_roleDataView != null)
            {
                this.roleDataGrid.SetDataBinding(null, string.Empty);
                CurrencyManager.CurrentChanged -= new System.EventHandler(this.currencyManager_CurrentChanged);
                _roleDataView = null;
                UpdateRoleDetailsView();
            }        
        }

        /// <summary>
        /// Null when no view is bound; otherwise the BindingContext manager for the role view with
        /// an empty data member.
        /// </summary>
        private System.Windows.Forms.CurrencyManager CurrencyManager
        {
            get
            {
                if (_roleDataView == null)
                    return null;
                else
                    return (System.Windows.Forms.CurrencyManager)this.BindingContext[_roleDataView, string.Empty];
            }
        }

        /// <summary>
        /// Null when unbound, empty, or with no current position; otherwise the current
        /// DataRowView's row cast to the typed role row.
        /// </summary>
        private DSWorkflow.CRole SelectedRole
        {
            get
            {
                System.Windows.Forms.CurrencyManager cm = CurrencyManager;

                if (cm == null || cm.Count == 0 || cm.Position < 0)
                    return null;

                System.Data.DataRowView drv = (System.Data.DataRowView) cm.Current;
                return (DSWorkflow.CRole) drv.Row;
            }
        }

        /// <summary>
        /// Does nothing until the selector holds an ID. The checkbox value is read before the
        /// update so it decides whether the role's activities are reassigned too.
        /// </summary>
        private void btnUpdate_Click(object sender, System.EventArgs e)
        {
            if (responsibleSelector.SelectedID == string.Empty)
            {
                return;
            }
            bool updateActivities = cbUpdateAll.Checked;
            try
            {
                // Turn-off role data grid update when current role data row is updated
                _suppressRoleDetailUpdate = true;
                // Get selected role
                DSWorkflow.CRole sr = SelectedRole;
                // Perform update
                if(sr != null)
                {
                    _ctrl.UpdateRoleMap(sr.mName, this.responsibleSelector.SelectedName, this.responsibleSelector.SelectedID, txtComment.Text, updateActivities);
                    _hasAssigned = true;
                }
                // If current role has been destroyed then draw current selected role, this implies that role data grid update
                // has to be performed
                if(SelectedRole == null) 
                    if (_roleDataView.Count > 0) this.roleDataGrid.Select(0);
                // Notify tool parent about certain changes, maybe refresh data (activity list might possibly be affected also)
                if(RefreshData != null)
                    RefreshData(this, new EventArgs());
            }
            catch (Exception ex)
            {
                // The catch takes every Exception, so the statements after it always run and
                // suppression is cleared on success and failure alike.
                MessageBox.Show("Update role-map failed.  " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            // Turn role details update on again
            _suppressRoleDetailUpdate = false;
            // Manual update of data grid view
            UpdateRoleDetailsView();
            // Make sure we update the UI to reflect changes in participant constraints and UI state
            UpdateUI();
        }

        private void currencyManager_CurrentChanged(object sender, System.EventArgs e)
        {
            UpdateRoleDetailsView();
        }

        /// <summary>
        /// Creates a new read-only activity view on each call. It is filtered to activities whose
        /// rDefaultRole equals the selected role's OID, and the activity grid is cleared when no
        /// role is selected.
        /// </summary>
        private void UpdateRoleDetailsView()
        {
            // Don't update role details when suppressed (update role operations)
            if (_suppressRoleDetailUpdate)
                return;
            // Handle role details
            DSWorkflow.CRole sr = SelectedRole;
            if(sr != null)
            {
                this.responsibleSelector.SelectedName = sr.mResponsibleName;
                this.responsibleSelector.SelectedID = sr.mResponsibleId;
                _activityDataView = new System.Data.DataView(_ctrl.WorkflowDataSet.CActivityTable);
                _activityDataView.AllowNew = false;
                _activityDataView.AllowDelete = false;
                _activityDataView.AllowEdit = false;
                _activityDataView.RowFilter = "rDefaultRole='" + sr.C_OID + "'";
                this.activityDataGrid.SetDataBinding(_activityDataView, string.Empty);
                this.activityDataGrid.AutoSizeGrid(this.activityDataGridTableStyle);
            }
            else
            {
                if (_activityDataView != null)
                {
                    this.activityDataGrid.SetDataBinding(null, string.Empty);
                    _activityDataView = null;
                }
            }
        }

        /// <summary>
        /// Control state depends on the controller being read/write, enabled and not offline, plus
        /// a selected role.
        /// </summary>
        private void UpdateUI()
        {
            PMActivityListController ctrl = Controller as PMActivityListController;
            bool singleCtrl = ctrl.ToolState == ToolStateEnum.ReadWrite && ctrl.IsEnabled;
            bool inProgressWOSubset = ctrl.IsOffline;
            // Get if a responsible is valid
            DSWorkflow.CRole sr = SelectedRole;
            bool enableRoleConstraints = singleCtrl && !inProgressWOSubset && (sr != null);
            // Handle control enabled state
            this.cbUpdateAll.Enabled = enableRoleConstraints;
            this.responsibleSelector.ReadOnly = !enableRoleConstraints;
            this.txtComment.ReadOnly = !enableRoleConstraints;
            // The button additionally needs _hasAssigned false, i.e. a search completed since the
            // last update or entry.
            this.btnUpdate.Enabled = enableRoleConstraints && !_hasAssigned;
            // Reassignment of roles uses a single visual mode which give the perception of a different tool
            bool isReassigningRoles = !(RoleMappingOption == RoleMappingOptionEnum.ReassignCurrentUserRoles);
            roleDataGrid.Visible = isReassigningRoles;
            if(!_showActivityList)
            {
                // The parent form shrinks only on the first pass, while the role grid is not yet
                // docked Fill; later UpdateUI calls skip the subtraction.
                if (roleDataGrid.Dock != DockStyle.Fill && this.ParentForm != null)
                    this.ParentForm.Height -= activitiesPanel.Height;
                roleDataGrid.Dock = DockStyle.Fill;
            }
            splitterTop.Visible = (isReassigningRoles&&_showActivityList);
            activitiesPanel.Visible = (isReassigningRoles&&_showActivityList);
            if (!isReassigningRoles)
            {
                // The update panel's height plus the tool-window caption plus 60 pixels; for
                // example 160 + 18 + 60 = 238 if the caption were 18 pixels high.
                int newHeight = panelUpdateOuter.Height + SystemInformation.ToolWindowCaptionHeight + 60;  // Padding
                if (this.ParentForm != null)
                    this.ParentForm.Height = newHeight;
                this.Height = newHeight;
                // Docked to the top so the update panel sits at the top once the role grid is
                // hidden.
                panelUpdateOuter.Dock = DockStyle.Top; 
            } 
            // Handle update boxes and texts
            panelUpdateOuter.Visible =  _roleMappingReadWrite && !string.IsNullOrEmpty(_reassignRolesName);
            // Like the panel visibility above, the checkbox shows only in read/write mode and only
            // with a non-empty activities label.
            cbUpdateAll.Visible =_roleMappingReadWrite && _reassignActivitiesName != null && _reassignActivitiesName.Length > 0;
        }

        /// <summary>
        /// A completed search re-enables the update button, subject to the other conditions in
        /// UpdateUI.
        /// </summary>
        private void responsibleSelector_SearchIsCompleted(object sender, GALDALOR.BRIX.Win.Toolbox.SearchEventArgs e)
        {
            _hasAssigned = false;
            UpdateUI();
        }
    }
}
