/*
 * Shows audit log entries from a PMAuditLogController's workflow data set in a read-only grid,
 * newest first. Entering the tool builds the toolbar shortcuts, binds the grid and enables the
 * refresh items, and leaving it unbinds the grid. Two table styles take turns being mapped to the
 * "CAuditLogEntry" table, chosen by the controller's AuditLogSelection. Refresh from the toolbar
 * or the context menu asks the controller to load the entries again. Only the Controller getter
 * creates a controller, so members that use _ctrl directly need Controller to have been read or
 * set first.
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

namespace GALDALOR.BRIX.Workflow.Win.PM
{
    public class AuditLogTool : CtrlToolBase
    {
        /// <summary>
        /// Created on first read of Controller; the setter stores null when the value given is not
        /// a PMAuditLogController.
        /// </summary>
        private PMAuditLogController _ctrl = null;
        private NavigationItem[] _navigationItems = null;
        /// <summary>
        /// Created in CreateShortcuts; EnableMenus dereferences it, so CreateShortcuts must run
        /// before EnableMenus.
        /// </summary>
        private NavigationItem _shortcutRefresh = null;
        private FunDataGrid funDataGrid1;
        private FunGuiStandard funGuiStandard1;
        private System.ComponentModel.IContainer components;
        private FunDataGridTableStyle tableStyleHierarchy;
        private Assetta.ColumnStyles.LabelColumn labelColumn1;
        private Assetta.ColumnStyles.LabelColumn labelColumn2;
        private Assetta.ColumnStyles.LabelColumn labelColumn3;
        private Assetta.ColumnStyles.LabelColumn labelColumn4;
        private Assetta.ColumnStyles.LabelColumn labelColumn5;
        private Assetta.ColumnStyles.LabelColumn labelColumn6;
        private Assetta.ColumnStyles.LabelColumn labelColumn7;
        /// <summary>
        /// Starts true and is copied into the controller on every BindData.
        /// </summary>
        private bool _loadAuditLogEntries=true;
        private FunDataGridTableStyle tableStyleActivity;
        private Assetta.ColumnStyles.LabelColumn labelColumn8;
        private Assetta.ColumnStyles.LabelColumn labelColumn9;
        private Assetta.ColumnStyles.LabelColumn labelColumn10;
        private Assetta.ColumnStyles.LabelColumn labelColumn11;
        private Assetta.ColumnStyles.LabelColumn labelColumn12;
        private Assetta.ColumnStyles.LabelColumn labelColumn13;
        private ContextMenu contextMenu1;
        private FunToolBar funToolBar1;
        private MenuItem menuItemRefresh;

        public AuditLogTool()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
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
            this.funDataGrid1 = new GALDALOR.BRIX.Win.Toolbox.FunDataGrid();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.menuItemRefresh = new System.Windows.Forms.MenuItem();
            this.tableStyleHierarchy = new GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle();
            this.labelColumn1 = new Assetta.ColumnStyles.LabelColumn();
            this.labelColumn2 = new Assetta.ColumnStyles.LabelColumn();
            this.labelColumn6 = new Assetta.ColumnStyles.LabelColumn();
            this.labelColumn3 = new Assetta.ColumnStyles.LabelColumn();
            this.labelColumn4 = new Assetta.ColumnStyles.LabelColumn();
            this.labelColumn7 = new Assetta.ColumnStyles.LabelColumn();
            this.labelColumn5 = new Assetta.ColumnStyles.LabelColumn();
            this.tableStyleActivity = new GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle();
            this.labelColumn8 = new Assetta.ColumnStyles.LabelColumn();
            this.labelColumn9 = new Assetta.ColumnStyles.LabelColumn();
            this.labelColumn10 = new Assetta.ColumnStyles.LabelColumn();
            this.labelColumn11 = new Assetta.ColumnStyles.LabelColumn();
            this.labelColumn13 = new Assetta.ColumnStyles.LabelColumn();
            this.labelColumn12 = new Assetta.ColumnStyles.LabelColumn();
            this.funGuiStandard1 = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard( this.components );
            this.funToolBar1 = new GALDALOR.BRIX.Win.Toolbox.FunToolBar( this.components );
            ( (System.ComponentModel.ISupportInitialize)( this.funDataGrid1 ) ).BeginInit();
            this.SuspendLayout();
            // 
            // funDataGrid1
            // 
            this.funDataGrid1.AllowNavigation = false;
            this.funDataGrid1.AlternatingBackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 233 ) ) ) ), ( (int)( ( (byte)( 245 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ) );
            this.funDataGrid1.BackColor = System.Drawing.Color.White;
            this.funDataGrid1.BackgroundColor = System.Drawing.Color.White;
            this.funDataGrid1.CaptionVisible = false;
            this.funDataGrid1.ContextMenu = this.contextMenu1;
            this.funDataGrid1.DataMember = "";
            this.funDataGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.funDataGrid1.FlatMode = true;
            this.funDataGrid1.ForeColor = System.Drawing.Color.Black;
            this.funDataGrid1.FullRowSelect = true;
            this.funDataGrid1.GridLineColor = System.Drawing.Color.Gainsboro;
            this.funDataGrid1.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.funDataGrid1.HeaderBackColor = System.Drawing.Color.Gainsboro;
            this.funDataGrid1.HeaderForeColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 17 ) ) ) ), ( (int)( ( (byte)( 85 ) ) ) ), ( (int)( ( (byte)( 147 ) ) ) ) );
            this.funDataGrid1.LinkColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 17 ) ) ) ), ( (int)( ( (byte)( 85 ) ) ) ), ( (int)( ( (byte)( 147 ) ) ) ) );
            this.funDataGrid1.Location = new System.Drawing.Point( 0, 28 );
            this.funDataGrid1.Name = "funDataGrid1";
            this.funDataGrid1.ParentRowsVisible = false;
            this.funDataGrid1.RowHeadersVisible = false;
            this.funDataGrid1.SelectionBackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 17 ) ) ) ), ( (int)( ( (byte)( 85 ) ) ) ), ( (int)( ( (byte)( 147 ) ) ) ) );
            this.funDataGrid1.SelectionForeColor = System.Drawing.Color.White;
            this.funDataGrid1.Size = new System.Drawing.Size( 448, 220 );
            this.funDataGrid1.TabIndex = 0;
            // Distinct names before adding: Mono refuses two styles with the same (empty) mapping name.
            this.tableStyleHierarchy.MappingName = "tableStyleHierarchy";
            this.tableStyleActivity.MappingName = "tableStyleActivity";
            this.funDataGrid1.TableStyles.AddRange( new System.Windows.Forms.DataGridTableStyle[] {
            this.tableStyleHierarchy,
            this.tableStyleActivity} );
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {
            this.menuItemRefresh} );
            // 
            // menuItemRefresh
            // 
            this.menuItemRefresh.Index = 0;
            this.menuItemRefresh.Text = "Refresh";
            this.menuItemRefresh.Click += new System.EventHandler( this.menuItemRefresh_Click );
            // 
            // tableStyleHierarchy
            // 
            this.tableStyleHierarchy.AlternatingBackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 233 ) ) ) ), ( (int)( ( (byte)( 245 ) ) ) ), ( (int)( ( (byte)( 255 ) ) ) ) );
            this.tableStyleHierarchy.BackColor = System.Drawing.Color.White;
            this.tableStyleHierarchy.DataGrid = this.funDataGrid1;
            this.tableStyleHierarchy.ForeColor = System.Drawing.Color.Black;
            this.tableStyleHierarchy.GridColumnStyles.AddRange( new System.Windows.Forms.DataGridColumnStyle[] {
            this.labelColumn1,
            this.labelColumn2,
            this.labelColumn6,
            this.labelColumn3,
            this.labelColumn4,
            this.labelColumn7,
            this.labelColumn5} );
            this.tableStyleHierarchy.GridLineColor = System.Drawing.Color.Gainsboro;
            this.tableStyleHierarchy.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.tableStyleHierarchy.HeaderBackColor = System.Drawing.Color.Gainsboro;
            this.tableStyleHierarchy.HeaderForeColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 17 ) ) ) ), ( (int)( ( (byte)( 85 ) ) ) ), ( (int)( ( (byte)( 147 ) ) ) ) );
            this.tableStyleHierarchy.LinkColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 17 ) ) ) ), ( (int)( ( (byte)( 85 ) ) ) ), ( (int)( ( (byte)( 147 ) ) ) ) );
            this.tableStyleHierarchy.MappingName = "tableStyleHierarchy";
            this.tableStyleHierarchy.MaxSizeColumns = new string[] {
        "mActivityName",
        "mOperation",
        "mLoggedByName",
        "mLoggedById",
        ""};
            this.tableStyleHierarchy.RowHeadersVisible = false;
            this.tableStyleHierarchy.SelectionBackColor = System.Drawing.Color.FromArgb( ( (int)( ( (byte)( 17 ) ) ) ), ( (int)( ( (byte)( 85 ) ) ) ), ( (int)( ( (byte)( 147 ) ) ) ) );
            this.tableStyleHierarchy.SelectionForeColor = System.Drawing.Color.White;
            this.tableStyleHierarchy.UseMaxSizeColumns = true;
            // 
            // labelColumn1
            // 
            this.labelColumn1.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.labelColumn1.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn1.BackColor = System.Drawing.SystemColors.Window;
            this.labelColumn1.ContextMenu = null;
            this.labelColumn1.DisabledWhenReadOnly = true;
            this.labelColumn1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn1.Format = "F2";
            this.labelColumn1.HeaderText = "Activity";
            this.labelColumn1.MappingName = "mActivityName";
            this.labelColumn1.RespectReadOnly = true;
            this.labelColumn1.SmoothScrolling = true;
            this.labelColumn1.StringTrimming = System.Drawing.StringTrimming.None;
            this.labelColumn1.Text = "";
            this.labelColumn1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelColumn1.UsingDataForText = true;
            this.labelColumn1.UsingTableStyleColors = true;
            this.labelColumn1.Width = 75;
            this.labelColumn1.WordWrap = true;
            // 
            // labelColumn2
            // 
            this.labelColumn2.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.labelColumn2.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn2.BackColor = System.Drawing.SystemColors.Window;
            this.labelColumn2.ContextMenu = null;
            this.labelColumn2.DisabledWhenReadOnly = true;
            this.labelColumn2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn2.Format = "F2";
            this.labelColumn2.HeaderText = "Operation";
            this.labelColumn2.MappingName = "mOperation";
            this.labelColumn2.RespectReadOnly = true;
            this.labelColumn2.SmoothScrolling = true;
            this.labelColumn2.StringTrimming = System.Drawing.StringTrimming.None;
            this.labelColumn2.Text = "";
            this.labelColumn2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelColumn2.UsingDataForText = true;
            this.labelColumn2.UsingTableStyleColors = true;
            this.labelColumn2.Width = 75;
            this.labelColumn2.WordWrap = true;
            // 
            // labelColumn6
            // 
            this.labelColumn6.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.labelColumn6.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn6.BackColor = System.Drawing.SystemColors.Window;
            this.labelColumn6.ContextMenu = null;
            this.labelColumn6.DisabledWhenReadOnly = true;
            this.labelColumn6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn6.Format = "G";
            this.labelColumn6.HeaderText = "Date";
            this.labelColumn6.MappingName = "mDBRegistrationDate";
            this.labelColumn6.RespectReadOnly = true;
            this.labelColumn6.SmoothScrolling = true;
            this.labelColumn6.StringTrimming = System.Drawing.StringTrimming.None;
            this.labelColumn6.Text = "";
            this.labelColumn6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelColumn6.UsingDataForText = true;
            this.labelColumn6.UsingTableStyleColors = true;
            this.labelColumn6.Width = 75;
            this.labelColumn6.WordWrap = true;
            // 
            // labelColumn3
            // 
            this.labelColumn3.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.labelColumn3.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn3.BackColor = System.Drawing.SystemColors.Window;
            this.labelColumn3.ContextMenu = null;
            this.labelColumn3.DisabledWhenReadOnly = true;
            this.labelColumn3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn3.Format = "F2";
            this.labelColumn3.HeaderText = "User ID";
            this.labelColumn3.MappingName = "mLoggedById";
            this.labelColumn3.RespectReadOnly = true;
            this.labelColumn3.SmoothScrolling = true;
            this.labelColumn3.StringTrimming = System.Drawing.StringTrimming.None;
            this.labelColumn3.Text = "";
            this.labelColumn3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelColumn3.UsingDataForText = true;
            this.labelColumn3.UsingTableStyleColors = true;
            this.labelColumn3.Width = 75;
            this.labelColumn3.WordWrap = true;
            // 
            // labelColumn4
            // 
            this.labelColumn4.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.labelColumn4.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn4.BackColor = System.Drawing.SystemColors.Window;
            this.labelColumn4.ContextMenu = null;
            this.labelColumn4.DisabledWhenReadOnly = true;
            this.labelColumn4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn4.Format = "F2";
            this.labelColumn4.HeaderText = "User";
            this.labelColumn4.MappingName = "mLoggedByName";
            this.labelColumn4.RespectReadOnly = true;
            this.labelColumn4.SmoothScrolling = true;
            this.labelColumn4.StringTrimming = System.Drawing.StringTrimming.None;
            this.labelColumn4.Text = "";
            this.labelColumn4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelColumn4.UsingDataForText = true;
            this.labelColumn4.UsingTableStyleColors = true;
            this.labelColumn4.Width = 75;
            this.labelColumn4.WordWrap = true;
            // 
            // labelColumn7
            // 
            this.labelColumn7.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.labelColumn7.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn7.BackColor = System.Drawing.SystemColors.Window;
            this.labelColumn7.ContextMenu = null;
            this.labelColumn7.DisabledWhenReadOnly = false;
            this.labelColumn7.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn7.Format = "F2";
            this.labelColumn7.HeaderText = "Status";
            this.labelColumn7.MappingName = "executionStatus";
            this.labelColumn7.NullText = "";
            this.labelColumn7.RespectReadOnly = true;
            this.labelColumn7.SmoothScrolling = true;
            this.labelColumn7.StringTrimming = System.Drawing.StringTrimming.None;
            this.labelColumn7.Text = "";
            this.labelColumn7.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelColumn7.UsingDataForText = true;
            this.labelColumn7.UsingTableStyleColors = true;
            this.labelColumn7.Width = 75;
            this.labelColumn7.WordWrap = true;
            // 
            // labelColumn5
            // 
            this.labelColumn5.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.labelColumn5.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn5.BackColor = System.Drawing.SystemColors.Window;
            this.labelColumn5.ContextMenu = null;
            this.labelColumn5.DisabledWhenReadOnly = true;
            this.labelColumn5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn5.Format = "F2";
            this.labelColumn5.HeaderText = "Description";
            this.labelColumn5.MappingName = "mDescription";
            this.labelColumn5.RespectReadOnly = true;
            this.labelColumn5.SmoothScrolling = true;
            this.labelColumn5.StringTrimming = System.Drawing.StringTrimming.None;
            this.labelColumn5.Text = "";
            this.labelColumn5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelColumn5.UsingDataForText = true;
            this.labelColumn5.UsingTableStyleColors = true;
            this.labelColumn5.Width = 75;
            this.labelColumn5.WordWrap = true;
            // 
            // tableStyleActivity
            // 
            this.tableStyleActivity.DataGrid = this.funDataGrid1;
            this.tableStyleActivity.GridColumnStyles.AddRange( new System.Windows.Forms.DataGridColumnStyle[] {
            this.labelColumn8,
            this.labelColumn9,
            this.labelColumn10,
            this.labelColumn11,
            this.labelColumn13,
            this.labelColumn12} );
            this.tableStyleActivity.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.tableStyleActivity.MappingName = "tableStyleActivity";
            this.tableStyleActivity.MaxSizeColumns = new string[] {
        "mOperation",
        "mLoggedByName",
        "mLoggedById"};
            this.tableStyleActivity.UseMaxSizeColumns = true;
            // 
            // labelColumn8
            // 
            this.labelColumn8.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.labelColumn8.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn8.BackColor = System.Drawing.SystemColors.Window;
            this.labelColumn8.ContextMenu = null;
            this.labelColumn8.DisabledWhenReadOnly = true;
            this.labelColumn8.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn8.Format = "F2";
            this.labelColumn8.HeaderText = "Operation";
            this.labelColumn8.MappingName = "mOperation";
            this.labelColumn8.RespectReadOnly = true;
            this.labelColumn8.SmoothScrolling = true;
            this.labelColumn8.StringTrimming = System.Drawing.StringTrimming.None;
            this.labelColumn8.Text = "";
            this.labelColumn8.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelColumn8.UsingDataForText = true;
            this.labelColumn8.UsingTableStyleColors = true;
            this.labelColumn8.Width = 75;
            this.labelColumn8.WordWrap = true;
            // 
            // labelColumn9
            // 
            this.labelColumn9.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.labelColumn9.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn9.BackColor = System.Drawing.SystemColors.Window;
            this.labelColumn9.ContextMenu = null;
            this.labelColumn9.DisabledWhenReadOnly = true;
            this.labelColumn9.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn9.Format = "G";
            this.labelColumn9.HeaderText = "Date";
            this.labelColumn9.MappingName = "mDBRegistrationDate";
            this.labelColumn9.RespectReadOnly = true;
            this.labelColumn9.SmoothScrolling = true;
            this.labelColumn9.StringTrimming = System.Drawing.StringTrimming.None;
            this.labelColumn9.Text = "";
            this.labelColumn9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelColumn9.UsingDataForText = true;
            this.labelColumn9.UsingTableStyleColors = true;
            this.labelColumn9.Width = 75;
            this.labelColumn9.WordWrap = true;
            // 
            // labelColumn10
            // 
            this.labelColumn10.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.labelColumn10.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn10.BackColor = System.Drawing.SystemColors.Window;
            this.labelColumn10.ContextMenu = null;
            this.labelColumn10.DisabledWhenReadOnly = true;
            this.labelColumn10.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn10.Format = "F2";
            this.labelColumn10.HeaderText = "User ID";
            this.labelColumn10.MappingName = "mLoggedById";
            this.labelColumn10.RespectReadOnly = true;
            this.labelColumn10.SmoothScrolling = true;
            this.labelColumn10.StringTrimming = System.Drawing.StringTrimming.None;
            this.labelColumn10.Text = "";
            this.labelColumn10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelColumn10.UsingDataForText = true;
            this.labelColumn10.UsingTableStyleColors = true;
            this.labelColumn10.Width = 75;
            this.labelColumn10.WordWrap = true;
            // 
            // labelColumn11
            // 
            this.labelColumn11.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.labelColumn11.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn11.BackColor = System.Drawing.SystemColors.Window;
            this.labelColumn11.ContextMenu = null;
            this.labelColumn11.DisabledWhenReadOnly = true;
            this.labelColumn11.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn11.Format = "F2";
            this.labelColumn11.HeaderText = "User";
            this.labelColumn11.MappingName = "mLoggedByName";
            this.labelColumn11.RespectReadOnly = true;
            this.labelColumn11.SmoothScrolling = true;
            this.labelColumn11.StringTrimming = System.Drawing.StringTrimming.None;
            this.labelColumn11.Text = "";
            this.labelColumn11.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelColumn11.UsingDataForText = true;
            this.labelColumn11.UsingTableStyleColors = true;
            this.labelColumn11.Width = 75;
            this.labelColumn11.WordWrap = true;
            // 
            // labelColumn13
            // 
            this.labelColumn13.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.labelColumn13.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn13.BackColor = System.Drawing.SystemColors.Window;
            this.labelColumn13.ContextMenu = null;
            this.labelColumn13.DisabledWhenReadOnly = false;
            this.labelColumn13.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn13.Format = "F2";
            this.labelColumn13.HeaderText = "Status";
            this.labelColumn13.MappingName = "executionStatus";
            this.labelColumn13.RespectReadOnly = true;
            this.labelColumn13.SmoothScrolling = true;
            this.labelColumn13.StringTrimming = System.Drawing.StringTrimming.None;
            this.labelColumn13.Text = "";
            this.labelColumn13.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelColumn13.UsingDataForText = true;
            this.labelColumn13.UsingTableStyleColors = true;
            this.labelColumn13.Width = 75;
            this.labelColumn13.WordWrap = true;
            // 
            // labelColumn12
            // 
            this.labelColumn12.ActiveBackColor = System.Drawing.SystemColors.Window;
            this.labelColumn12.ActiveForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn12.BackColor = System.Drawing.SystemColors.Window;
            this.labelColumn12.ContextMenu = null;
            this.labelColumn12.DisabledWhenReadOnly = true;
            this.labelColumn12.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelColumn12.Format = "F2";
            this.labelColumn12.HeaderText = "Description";
            this.labelColumn12.MappingName = "mDescription";
            this.labelColumn12.RespectReadOnly = true;
            this.labelColumn12.SmoothScrolling = true;
            this.labelColumn12.StringTrimming = System.Drawing.StringTrimming.None;
            this.labelColumn12.Text = "";
            this.labelColumn12.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.labelColumn12.UsingDataForText = true;
            this.labelColumn12.UsingTableStyleColors = true;
            this.labelColumn12.Width = 75;
            this.labelColumn12.WordWrap = true;
            // 
            // funGuiStandard1
            // 
            this.funGuiStandard1.Control = this;
            // 
            // funToolBar1
            // 
            this.funToolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.funToolBar1.DropDownArrows = true;
            this.funToolBar1.Location = new System.Drawing.Point( 0, 0 );
            this.funToolBar1.Name = "funToolBar1";
            this.funToolBar1.NavigationItems = null;
            this.funToolBar1.RightAligned = true;
            this.funToolBar1.ShortcutsVisualisation = GALDALOR.BRIX.Win.PLA.ShortCutVisualisationEnum.FlatHorizontalToolBar;
            this.funToolBar1.ShowToolTips = true;
            this.funToolBar1.Size = new System.Drawing.Size( 448, 28 );
            this.funToolBar1.TabIndex = 1;
            this.funToolBar1.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
            // 
            // AuditLogTool
            // 
            this.Controls.Add( this.funDataGrid1 );
            this.Controls.Add( this.funToolBar1 );
            this.Font = new System.Drawing.Font( "Verdana", 8.25F );
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "AuditLogTool";
            this.Size = new System.Drawing.Size( 448, 248 );
            ( (System.ComponentModel.ISupportInitialize)( this.funDataGrid1 ) ).EndInit();
            this.ResumeLayout( false );

        }
        #endregion

        public override IController Controller
        {
            get
            {
                if( _ctrl == null )
                    _ctrl = new PMAuditLogController();
                return _ctrl;
            }
            set
            {
                // Because of the "as" cast, any other controller type leaves _ctrl null, and the
                // next read of the getter then creates a fresh PMAuditLogController.
                _ctrl = value as PMAuditLogController;
            }
        }
        public override void EnterTool()
        {
            base.EnterTool();
            // Shortcuts must exist before EnableMenus runs, because it sets
            // _shortcutRefresh.Enabled.
            CreateShortcuts();
            BindData();
            EnableMenus(true);
        }
        public override void AfterLeave()
        {
            // Clears the grid's binding to the DataView before the base class handles leaving.
            UnBindData();
            base.AfterLeave();
        }

        /// <summary>
        /// Sets the load flag on both this tool and the controller, then asks the controller to
        /// fetch; it does not rebind the grid itself.
        /// </summary>
        private void RefreshData()
        {
            LoadAuditLogEntries = true; 
            _ctrl.LoadAuditLogEntries = true;
            _ctrl.GetAuditLogEntries();
        }

        [System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
        public PMAuditLogController.AuditLogSelectionEnum AuditLogSelection
        {
            get{return _ctrl.AuditLogSelection;}
            set{_ctrl.AuditLogSelection = value;}
        }

        public void EnableMenus(bool enable)
        {
            PMAuditLogController ctrl = this.Controller as PMAuditLogController;
            // Each item is enabled only when both the enable argument and the controller's
            // IsEnabled are true.
            _shortcutRefresh.Enabled = enable && ctrl.IsEnabled;
            menuItemRefresh.Enabled = enable && ctrl.IsEnabled;
        }

        public System.Guid CurrentActivityId
        {
            set{_ctrl.CurrentActivityId = value;}
        }
        /// <summary>
        /// Forces the load flag to true before rebinding, so entries are loaded even if the flag
        /// was cleared earlier.
        /// </summary>
        public void LoadData()
        {
            LoadAuditLogEntries = true;
            BindData();
        }
        public bool LoadAuditLogEntries
        {
            get{return _loadAuditLogEntries;}
            set{_loadAuditLogEntries = value;}
        }

        private void UnBindData()
        {
            funDataGrid1.SetDataBinding(null,"");
        }
        private void BindData()
        {
            // Binding is cleared first so the mapping changes below take effect on the new
            // binding.
            UnBindData();

            _ctrl.LoadAuditLogEntries = LoadAuditLogEntries;

            // With ActivityIncludingHierarchy, the hierarchy style and its Activity column render
            // the table; with CurrentActivity, the activity style renders it without an Activity
            // column. Any other value leaves both mappings as they were.
            if (this.AuditLogSelection == PMAuditLogController.AuditLogSelectionEnum.ActivityIncludingHierarchy)
            {
                tableStyleActivity.MappingName = "tableStyleActivity";
                tableStyleHierarchy.MappingName = "CAuditLogEntry";
            }
            else if (this.AuditLogSelection == PMAuditLogController.AuditLogSelectionEnum.CurrentActivity)
            {
                tableStyleHierarchy.MappingName = "tableStyleHierarchy";
                tableStyleActivity.MappingName = "CAuditLogEntry";
            }

            // A new view over the controller's entry table, made read-only and sorted by
            // mDBRegistrationDate descending so the newest entries show first.
            DataView dv = new DataView(_ctrl.WorkflowDataSet.CAuditLogEntryTable);
            dv.AllowDelete = false;
            dv.AllowEdit = false;
            dv.AllowNew = false;
            dv.Sort = "mDBRegistrationDate DESC";

            funDataGrid1.SetDataBinding(dv,"");
        }
        private void RefreshFunction_BeforeSelect(object sender, System.ComponentModel.CancelEventArgs e)
        {
            RefreshData();
        }
        /// <summary>
        /// Rebuilt on each EnterTool: index 0 is a separator heading and index 1 is the refresh
        /// item. Each rebuild creates a new item with its own BeforeSelect handler.
        /// </summary>
        private void CreateShortcuts()
        {
            // number of menu items
            int numberOfMenuItems = 2; 

            _navigationItems = new NavigationItem[numberOfMenuItems];

            _navigationItems[0] = NavigationItem.CreateMenuItem("History", null);
            _navigationItems[0].IsSeparator=true;
            
            _navigationItems[0].IconKey="Table,BRIXIcons";
            _navigationItems[0].ShowIcon = true;

            _shortcutRefresh = NavigationItem.CreateMenuItem("Refresh", null);
            _shortcutRefresh.BeforeSelect += new CancelEventHandler(RefreshFunction_BeforeSelect);
            _shortcutRefresh.IconKey="Search,BRIXIcons";
            _shortcutRefresh.ShowIcon = true;
            _navigationItems[1] = _shortcutRefresh;
            

            this.funToolBar1.NavigationItems = _navigationItems;
        }

        /// <summary>
        /// Same path as the toolbar's refresh shortcut.
        /// </summary>
        private void menuItemRefresh_Click( object sender, System.EventArgs e )
        {
            RefreshData();
        }

    }
}
