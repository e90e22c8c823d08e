/*
 * A Windows Forms tool control that lists related-process activities in a read-only grid, with a
 * parent-process label above it, and offers open, details and refresh actions through both a
 * toolbar and a context menu. EnterTool builds the toolbar shortcuts, binds the grid to a
 * non-editable view over the controller's CActivity table and auto-sizes the columns. Refresh
 * pushes the LoadData flag to the controller, asks it for the related processes of its current
 * activity and then updates the parent label. Open and details both act on the row at the grid's
 * current position. The controller is created on first read of Controller (the constructor does
 * this), and BindData and RefreshData then use the _ctrl field directly.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;

using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win.Toolbox;

using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
    public class RelatedProcessTool : CtrlToolBase
    {
        private System.ComponentModel.IContainer components;
        private GALDALOR.BRIX.Win.Toolbox.FunDataGrid funDataGrid1;
        private System.Windows.Forms.Panel panel1;
        private GALDALOR.BRIX.Win.Toolbox.FunGuiStandard funGuiStandard1;
        private GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle funDataGridTableStyle1;
        private Assetta.ColumnStyles.LabelColumn labelColumn1;
        private Assetta.ColumnStyles.LabelColumn labelColumn2;
        private Assetta.ColumnStyles.LabelColumn labelColumn3;
        private Assetta.ColumnStyles.LabelColumn labelColumn4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblParentProcess;

        /// <summary>
        /// Filled by CreateShortcuts with four entries and handed to the toolbar; it stays null
        /// until EnterTool runs.
        /// </summary>
        private NavigationItem[] _navigationItems = null;
        private NavigationItem _shortcutRefreshRelatedProcess = null;
        private NavigationItem _shortcutOpenRelatedProcess = null;
        private NavigationItem _shortcutDetailsRelatedProcess = null;

        /// <summary>
        /// Starts true and is copied into the controller before each bind and refresh.
        /// </summary>
        private bool _loadData = true;

        private ContextMenu contextMenu1;
        private MenuItem menuItemDetails;
        private MenuItem menuItemOpen;
        private PMRelatedProcessController _ctrl;
        private MenuItem menuItemRefresh;
        private GALDALOR.BRIX.Win.Toolbox.FunToolBar funToolBar1;
        private Assetta.ColumnStyles.LabelColumn colProjectName;
        private Assetta.ColumnStyles.LabelColumn colProjectId;


     #region Constructors

      /// <summary>
      /// InitializeComponent gives the project columns the fixed headers "Job" and "Job Id", so the
      /// configured captions must be set after it. Reading Controller here also creates the
      /// controller.
      /// </summary>
      public RelatedProcessTool()
      {
         this.InitializeComponent();

         string projectInfoNameInList = Config.ResolveProjectInfoNameInList(this.Controller.ToolContext);
         string projectInfoCaption = Config.ResolveProjectInfoNameText(Controller.ToolContext);

         this.colProjectId.HeaderText = projectInfoCaption + " ID";
         this.colProjectName.HeaderText = projectInfoNameInList;
      }

     #endregion

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
          if (disposing)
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
         this.funDataGrid1 = new GALDALOR.BRIX.Win.Toolbox.FunDataGrid();
         this.contextMenu1 = new System.Windows.Forms.ContextMenu();
         this.menuItemOpen = new System.Windows.Forms.MenuItem();
         this.menuItemDetails = new System.Windows.Forms.MenuItem();
         this.menuItemRefresh = new System.Windows.Forms.MenuItem();
         this.funDataGridTableStyle1 = new GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle();
         this.labelColumn1 = new Assetta.ColumnStyles.LabelColumn();
         this.labelColumn2 = new Assetta.ColumnStyles.LabelColumn();
         this.labelColumn4 = new Assetta.ColumnStyles.LabelColumn();
         this.labelColumn3 = new Assetta.ColumnStyles.LabelColumn();
         this.colProjectName = new Assetta.ColumnStyles.LabelColumn();
         this.colProjectId = new Assetta.ColumnStyles.LabelColumn();
         this.panel1 = new System.Windows.Forms.Panel();
         this.funToolBar1 = new GALDALOR.BRIX.Win.Toolbox.FunToolBar(this.components);
         this.lblParentProcess = new System.Windows.Forms.Label();
         this.label1 = new System.Windows.Forms.Label();
         this.funGuiStandard1 = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard(this.components);
         ((System.ComponentModel.ISupportInitialize)(this.funDataGrid1)).BeginInit();
         this.panel1.SuspendLayout();
         this.SuspendLayout();
         // 
         // funDataGrid1
         // 
         this.funDataGrid1.AllowNavigation = false;
         this.funDataGrid1.AlternatingBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(245)))), ((int)(((byte)(255)))));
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
         this.funDataGrid1.HeaderForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
         this.funDataGrid1.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
         this.funDataGrid1.Location = new System.Drawing.Point(0, 56);
         this.funDataGrid1.Name = "funDataGrid1";
         this.funDataGrid1.ParentRowsVisible = false;
         this.funDataGrid1.RowHeadersVisible = false;
         this.funDataGrid1.RowHeaderWidth = 15;
         this.funDataGrid1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
         this.funDataGrid1.SelectionForeColor = System.Drawing.Color.White;
         this.funDataGrid1.Size = new System.Drawing.Size(600, 248);
         this.funDataGrid1.TabIndex = 0;
         this.funDataGrid1.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.funDataGridTableStyle1});
         this.funDataGrid1.UseMaxSizeColumn = true;
         // 
         // contextMenu1
         // 
         this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemOpen,
            this.menuItemDetails,
            this.menuItemRefresh});
         // 
         // menuItemOpen
         // 
         this.menuItemOpen.Index = 0;
         this.menuItemOpen.Text = "&Open";
         this.menuItemOpen.Click += new System.EventHandler(this.menuItemOpen_Click);
         // 
         // menuItemDetails
         // 
         this.menuItemDetails.Index = 1;
         this.menuItemDetails.Text = "Job &Details";
         this.menuItemDetails.Click += new System.EventHandler(this.menuItemDetails_Click);
         // 
         // menuItemRefresh
         // 
         this.menuItemRefresh.Index = 2;
         this.menuItemRefresh.Shortcut = System.Windows.Forms.Shortcut.F5;
         this.menuItemRefresh.Text = "Refresh";
         this.menuItemRefresh.Click += new System.EventHandler(this.menuItemRefresh_Click);
         // 
         // funDataGridTableStyle1
         // 
         this.funDataGridTableStyle1.DataGrid = this.funDataGrid1;
         this.funDataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.colProjectName,
            this.colProjectId,
            this.labelColumn1,
            this.labelColumn2,
            this.labelColumn4,
            this.labelColumn3});
         this.funDataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
         this.funDataGridTableStyle1.MappingName = "CActivity";
         this.funDataGridTableStyle1.MaxSizeColumns = new string[] {
        "mName",
        "projectInfoName"};
         this.funDataGridTableStyle1.UseMaxSizeColumns = true;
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
         this.labelColumn1.HeaderText = "Activity Description";
         this.labelColumn1.MappingName = "mName";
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
         this.labelColumn2.HeaderText = "Responsible";
         this.labelColumn2.MappingName = "mResponsibleId";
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
         // labelColumn4
         // 
         this.labelColumn4.ActiveBackColor = System.Drawing.SystemColors.Window;
         this.labelColumn4.ActiveForeColor = System.Drawing.SystemColors.WindowText;
         this.labelColumn4.BackColor = System.Drawing.SystemColors.Window;
         this.labelColumn4.ContextMenu = null;
         this.labelColumn4.DisabledWhenReadOnly = true;
         this.labelColumn4.ForeColor = System.Drawing.SystemColors.WindowText;
         this.labelColumn4.Format = "d";
         this.labelColumn4.HeaderText = "Due Date";
         this.labelColumn4.MappingName = "mDueDate";
         this.labelColumn4.NullText = "";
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
         // labelColumn3
         // 
         this.labelColumn3.ActiveBackColor = System.Drawing.SystemColors.Window;
         this.labelColumn3.ActiveForeColor = System.Drawing.SystemColors.WindowText;
         this.labelColumn3.BackColor = System.Drawing.SystemColors.Window;
         this.labelColumn3.ContextMenu = null;
         this.labelColumn3.DisabledWhenReadOnly = false;
         this.labelColumn3.ForeColor = System.Drawing.SystemColors.WindowText;
         this.labelColumn3.Format = "F2";
         this.labelColumn3.HeaderText = "Exec.Status";
         this.labelColumn3.MappingName = "executionStatus";
         this.labelColumn3.RespectReadOnly = true;
         this.labelColumn3.SmoothScrolling = true;
         this.labelColumn3.StringTrimming = System.Drawing.StringTrimming.None;
         this.labelColumn3.Text = "";
         this.labelColumn3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         this.labelColumn3.UsingDataForText = true;
         this.labelColumn3.UsingTableStyleColors = true;
         this.labelColumn3.WordWrap = true;
         // 
         // colProjectName
         // 
         this.colProjectName.ActiveBackColor = System.Drawing.SystemColors.Window;
         this.colProjectName.ActiveForeColor = System.Drawing.SystemColors.WindowText;
         this.colProjectName.BackColor = System.Drawing.SystemColors.Window;
         this.colProjectName.ContextMenu = null;
         this.colProjectName.DisabledWhenReadOnly = false;
         this.colProjectName.ForeColor = System.Drawing.SystemColors.WindowText;
         this.colProjectName.Format = "F2";
         this.colProjectName.HeaderText = "Job";
         this.colProjectName.MappingName = "projectInfoName";
         this.colProjectName.RespectReadOnly = true;
         this.colProjectName.SmoothScrolling = true;
         this.colProjectName.StringTrimming = System.Drawing.StringTrimming.None;
         this.colProjectName.Text = "";
         this.colProjectName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         this.colProjectName.UsingDataForText = true;
         this.colProjectName.UsingTableStyleColors = true;
         this.colProjectName.Width = 75;
         this.colProjectName.WordWrap = true;
         // 
         // colProjectId
         // 
         this.colProjectId.ActiveBackColor = System.Drawing.SystemColors.Window;
         this.colProjectId.ActiveForeColor = System.Drawing.SystemColors.WindowText;
         this.colProjectId.BackColor = System.Drawing.SystemColors.Window;
         this.colProjectId.ContextMenu = null;
         this.colProjectId.DisabledWhenReadOnly = false;
         this.colProjectId.ForeColor = System.Drawing.SystemColors.WindowText;
         this.colProjectId.Format = "F2";
         this.colProjectId.HeaderText = "Job Id";
         this.colProjectId.MappingName = "projectInfoId";
         this.colProjectId.RespectReadOnly = true;
         this.colProjectId.SmoothScrolling = true;
         this.colProjectId.StringTrimming = System.Drawing.StringTrimming.None;
         this.colProjectId.Text = "";
         this.colProjectId.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
         this.colProjectId.UsingDataForText = true;
         this.colProjectId.UsingTableStyleColors = true;
         this.colProjectId.Width = 75;
         this.colProjectId.WordWrap = true;
         // 
         // panel1
         // 
         this.panel1.Controls.Add(this.funToolBar1);
         this.panel1.Controls.Add(this.lblParentProcess);
         this.panel1.Controls.Add(this.label1);
         this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
         this.panel1.Location = new System.Drawing.Point(0, 0);
         this.panel1.Name = "panel1";
         this.panel1.Size = new System.Drawing.Size(600, 56);
         this.panel1.TabIndex = 1;
         // 
         // funToolBar1
         // 
         this.funToolBar1.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
         this.funToolBar1.DropDownArrows = true;
         this.funToolBar1.Location = new System.Drawing.Point(0, 0);
         this.funToolBar1.Name = "funToolBar1";
         this.funToolBar1.NavigationItems = null;
         this.funToolBar1.RightAligned = false;
         this.funToolBar1.ShortcutsVisualisation = GALDALOR.BRIX.Win.PLA.ShortCutVisualisationEnum.HorizontalToolBarUsingDropDownMenu;
         this.funToolBar1.ShowToolTips = true;
         this.funToolBar1.Size = new System.Drawing.Size(600, 28);
         this.funToolBar1.TabIndex = 2;
         this.funToolBar1.TextAlign = System.Windows.Forms.ToolBarTextAlign.Right;
         // 
         // lblParentProcess
         // 
         this.lblParentProcess.Location = new System.Drawing.Point(112, 40);
         this.lblParentProcess.Name = "lblParentProcess";
         this.lblParentProcess.Size = new System.Drawing.Size(400, 23);
         this.lblParentProcess.TabIndex = 1;
         this.lblParentProcess.Text = "<none>";
         // 
         // label1
         // 
         this.label1.Location = new System.Drawing.Point(0, 40);
         this.label1.Name = "label1";
         this.label1.TabIndex = 0;
         this.label1.Text = "Parent process:";
         // 
         // funGuiStandard1
         // 
         this.funGuiStandard1.Control = this;
         // 
         // RelatedProcessTool
         // 
         this.Controls.Add(this.funDataGrid1);
         this.Controls.Add(this.panel1);
         this.Font = new System.Drawing.Font("Verdana", 8.25F);
         this.ForeColor = System.Drawing.Color.Black;
         this.Name = "RelatedProcessTool";
         this.Size = new System.Drawing.Size(600, 304);
         ((System.ComponentModel.ISupportInitialize)(this.funDataGrid1)).EndInit();
         this.panel1.ResumeLayout(false);
         this.ResumeLayout(false);

      }
      #endregion

      public override GALDALOR.BRIX.Win.PLA.IController Controller
      {
         // Lazily creates a default controller, so every read returns a non-null instance.
         get { if (_ctrl == null) _ctrl = new PMRelatedProcessController(); return _ctrl; }
         // A value that is not a PMRelatedProcessController leaves _ctrl null, so the next read
         // creates a fresh default controller.
         set { _ctrl = value as PMRelatedProcessController; }
      }

      public override void EnterTool()
      {
         base.EnterTool ();
         // Shortcuts are built before binding; the shortcut fields stay null until this runs.
         CreateShortcuts();

         BindData();

         funDataGrid1.AutoSizeGrid(funDataGridTableStyle1);
      }

      private void BindData()
      {
         _ctrl.LoadData = this.LoadData;

         DSWorkflow ds = this.Controller.DataSet as DSWorkflow;
         // The view blocks add, edit and delete so the grid stays display-only over the
         // controller's table.
         DataView dv = new DataView(ds.CActivityTable);
         dv.AllowDelete = false;
         dv.AllowEdit = false;
         dv.AllowNew = false;

         // An empty data member binds the grid to the view itself; SelectedActivity looks up its
         // CurrencyManager with the same source and "" key.
         funDataGrid1.SetDataBinding( dv, "" );
         UpdateParentInfo();
      }

      private void UpdateParentInfo()
      {
         DSWorkflow.CActivity parentAct = this._ctrl.RelatedParent;
         if (parentAct != null)
            this.lblParentProcess.Text = parentAct.mName;
      }

      protected void RefreshData()
      {
         // Forces a reload whatever the current flag holds, and the controller receives the flag
         // before it fetches.
         LoadData = true;
         _ctrl.LoadData = LoadData;
         _ctrl.GetRelatedProcesses(_ctrl.CurrentActivityId);

         UpdateParentInfo();

      }

      /// <summary>
      /// If true the list with the related processes (when needed) should be reloaded
      /// </summary>
      public bool LoadData
      {
         get { return _loadData; }
         set { _loadData = value; }
      }

      /// <summary>
      /// Only load the associated processes when there are none...
      /// </summary>
      public void LoadRelatedProcess()
      {
         // Reloads only when the activity table is empty; a table with rows is left as it is.
         if(_ctrl.WorkflowDataSet.CActivityTable.Rows.Count == 0)
            RefreshData();
      }

    public ContextMenu ToolMenu
    {
      get { return contextMenu1; }
    }


        public void EnableMenus(bool enable)
        {
            PMActivityListController ctrl = this.Controller as PMActivityListController;
            bool bOffLine = ctrl.IsOffline;

            // Enabled only when the caller asks for it, the controller is enabled and it is not
            // offline. The same state goes to the toolbar shortcuts and the matching context menu
            // items.
            bool enableCondition = enable && ctrl.IsEnabled && !bOffLine;

            _shortcutDetailsRelatedProcess.Enabled = enableCondition;
            _shortcutRefreshRelatedProcess.Enabled = enableCondition;
            _shortcutOpenRelatedProcess.Enabled = enableCondition;
            menuItemDetails.Enabled = enableCondition;
            menuItemRefresh.Enabled = enableCondition;
            menuItemOpen.Enabled = enableCondition;
        }


      private void CreateShortcuts()
    {
        // One header entry, which is a separator with an icon, followed by three actions: open,
        // details and refresh.
        int nCount = 4;

        _navigationItems = new NavigationItem[nCount];
        _navigationItems[0] = NavigationItem.CreateMenuItem("Related Processes", null);
        _navigationItems[0].IsSeparator = true;
        _navigationItems[0].ShowIcon = true;
        _navigationItems[0].IconKey = "Attach general,BRIXIcons";


        _shortcutOpenRelatedProcess = NavigationItem.CreateMenuItem("&Open", null);
        // The action runs on BeforeSelect, and the handlers never set e.Cancel.
        _shortcutOpenRelatedProcess.BeforeSelect += new System.ComponentModel.CancelEventHandler(this.OpenFunction_BeforeSelect);
        _navigationItems[1] = _shortcutOpenRelatedProcess;
        _navigationItems[1].ShowIcon = true;
        _navigationItems[1].IconKey = "Open,BRIXIcons";


        _shortcutDetailsRelatedProcess = NavigationItem.CreateMenuItem("Job &Details", null);
        _shortcutDetailsRelatedProcess.BeforeSelect += new System.ComponentModel.CancelEventHandler(this.DetailsFunction_BeforeSelect);
        _navigationItems[2] = _shortcutDetailsRelatedProcess;
        _navigationItems[2].ShowIcon = true;
        _navigationItems[2].IconKey = "Contents,BRIXIcons";


        _shortcutRefreshRelatedProcess = NavigationItem.CreateMenuItem("&Refresh", null);
        _shortcutRefreshRelatedProcess.BeforeSelect += new System.ComponentModel.CancelEventHandler(this.RefreshFunction_BeforeSelect);
        _navigationItems[3] = _shortcutRefreshRelatedProcess;
        _navigationItems[3].ShowIcon = true;
        _navigationItems[3].IconKey = "Search,BRIXIcons";

        

        // Hands the finished array to the toolbar, which shows it as a horizontal bar with
        // drop-down menus.
        this.funToolBar1.NavigationItems= _navigationItems;
    }

      private void OpenFunction_BeforeSelect( object sender, System.ComponentModel.CancelEventArgs e )
      {
         this.OpenProcess();
      }

      private void RefreshFunction_BeforeSelect( object sender, System.ComponentModel.CancelEventArgs e )
      {
         this.RefreshData();
      }

      private void DetailsFunction_BeforeSelect( object sender, System.ComponentModel.CancelEventArgs e )
      {
         this.DisplayDetails();
      }

		private void menuItemOpen_Click(object sender, System.EventArgs e)
		{
			this.OpenProcess();		
		}

		private void menuItemDetails_Click(object sender, System.EventArgs e)
		{
			this.DisplayDetails();
		}

		private void OpenProcess()
		{
			try
			{
				// SelectedActivity is null when the grid has no current row. Any exception from
				// the controller is shown to the user in a message box instead of propagating.
				this._ctrl.OpenExecutionWindow(SelectedActivity);
			}
			catch(Exception x)
            {
				MessageBox.Show(x.Message, "Cannot open Workflow Explorer", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

      // Display the details page of the process overview
      private void DisplayDetails()
		{
			DSWorkflow.CActivity act = SelectedActivity;
			if (act == null) return;
          
            // The activity's C_OID is passed as the string context property "PLAItemId" to the
            // overview tool hosted in the form.
            ContextProperty cpPLAItem = new ContextProperty("PLAItemId", act.C_OID, PropertyType.String, "");
            ContextPropertyCollection contextProperties = new ContextPropertyCollection();
            contextProperties.Add("PLAItemId", cpPLAItem);

            ProcessOverviewTool tool = new ProcessOverviewTool();
            ToolForm alert = new ToolForm(this.Controller.DesktopController);
            {
               alert.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
               alert.Text = "Job Details";
               alert.SetToolChild(tool, contextProperties, null);
               alert.ShowButtons = true;
               // Only a Close button remains. Making it the CancelButton lets Escape close the
               // form, which Show opens modelessly.
               alert.ButtonOK.Visible = false;
               alert.ButtonCancel.Text = "&Close";
               alert.CancelButton = alert.ButtonCancel;
               alert.Show();
            }
		}

		private void menuItemRefresh_Click(object sender, System.EventArgs e)
		{
			RefreshData();
		}

		private DSWorkflow.CActivity SelectedActivity
		{
			get 
			{
				// Position is negative when the bound view has no rows, for example right after an
				// empty load.
				CurrencyManager cm = this.BindingContext[funDataGrid1.DataSource, ""] as CurrencyManager;
				if (cm == null || cm.Position < 0) return null;

				DataRowView drv = cm.Current as DataRowView;

				// The "as" cast yields null if the row is not a typed CActivity row.
				return drv.Row as DSWorkflow.CActivity;
			}
		}
	}
}
