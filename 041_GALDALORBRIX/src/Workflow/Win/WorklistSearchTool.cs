/*
 * A user/group search panel that fills a read-only grid with worklist rows and records the chosen
 * row as a SearchItem when the tool is left. EnterTool pre-fills the selector from any existing
 * SearchItem, binds the grid to the controller's CWorkList table and sets the OK button from the
 * row count. A search from the selector asks the controller for worklists by name and ID, then
 * refreshes the OK state. A double-click on a row presses OK, and BeforeLeave copies the current
 * row into a new SearchItem for the host to read.
 */
using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Win.PLA;
using GALDALOR.BRIX.Win.Toolbox;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.BRIX.Workflow.Win.PM;
using DSWorkflow = GALDALOR.BRIX.Workflow.DSWorkflow;

namespace GALDALOR.BRIX.Workflow.Win
{
    public class WorklistSearchTool : CtrlToolBase
    {
        /// <summary>
        /// Created on first read of Controller; BindData and the search handler use this field
        /// directly, so Controller must have been read or given a WorklistSearchController before
        /// EnterTool runs.
        /// </summary>
        private WorklistSearchController _ctrl;
        /// <summary>
        /// Serves two roles: its Name and ID pre-fill the selector on entry, and after leaving it
        /// holds the row the user chose.
        /// </summary>
        private SearchItem _searchItem;
        /// <summary>
        /// Supplied by the host form and may be null, in which case enabling and double-click
        /// confirmation are skipped.
        /// </summary>
        private Button _buttonOK;
        private Button _buttonCancel;

        public WorklistSearchTool() : base()
		{
			// Required designer stuff
			InitializeComponent();
		}

        #region Dispose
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
        #endregion

        #region Designer
        /// <summary>
        /// The table style takes effect only for a bound table named CWorkList; its two columns
        /// show mResponsibleId and mResponsibleName, the same fields
        /// SetSearchItemToSelectedWorkList copies out.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.responsibleSelector = new GALDALOR.BRIX.Workflow.Win.PM.ResponsibleSelector();
            this.funDataGrid1 = new GALDALOR.BRIX.Win.Toolbox.FunDataGrid();
            this.funDataGridTableStyle1 = new GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle();
            this.labelColumn1 = new Assetta.ColumnStyles.LabelColumn();
            this.labelColumn2 = new Assetta.ColumnStyles.LabelColumn();
            this.funGuiStandard = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.funDataGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("Verdana", 12F);
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(448, 23);
            this.label1.TabIndex = 0;
            this.label1.Tag = "h2";
            this.label1.Text = "Search for User/Group:";
            // 
            // responsibleSelector
            // 
            this.responsibleSelector.BackColor = System.Drawing.Color.White;
            this.responsibleSelector.Dock = System.Windows.Forms.DockStyle.Top;
            this.responsibleSelector.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.responsibleSelector.ForeColor = System.Drawing.Color.Black;
            this.responsibleSelector.InputFieldsLeftPosition = 80;
            this.responsibleSelector.Location = new System.Drawing.Point(0, 23);
            this.responsibleSelector.Name = "responsibleSelector";
            this.responsibleSelector.ResolveSearcherCLRType = false;
            this.responsibleSelector.SelectedOID = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.responsibleSelector.Size = new System.Drawing.Size(448, 65);
            this.responsibleSelector.TabIndex = 1;
            this.responsibleSelector.TextID = "";
            this.responsibleSelector.TextID2 = "";
            this.responsibleSelector.TextName = "";
            this.responsibleSelector.ToolContext = null;
            this.responsibleSelector.SearchIsInitiated += new GALDALOR.BRIX.Win.Toolbox.Selector.SearchEventHandler(this.responsibleSelector_SearchIsInitiated);
            // 
            // funDataGrid1
            // 
            this.funDataGrid1.AllowNavigation = false;
            this.funDataGrid1.AlternatingBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(245)))), ((int)(((byte)(255)))));
            this.funDataGrid1.BackColor = System.Drawing.Color.White;
            this.funDataGrid1.BackgroundColor = System.Drawing.Color.White;
            this.funDataGrid1.CaptionVisible = false;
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
            this.funDataGrid1.Location = new System.Drawing.Point(0, 88);
            this.funDataGrid1.MaxSizeColumn = "mResponsibleName";
            this.funDataGrid1.Name = "funDataGrid1";
            this.funDataGrid1.ParentRowsVisible = false;
            this.funDataGrid1.RowHeadersVisible = false;
            this.funDataGrid1.RowHeaderWidth = 15;
            this.funDataGrid1.SelectionBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(17)))), ((int)(((byte)(85)))), ((int)(((byte)(147)))));
            this.funDataGrid1.SelectionForeColor = System.Drawing.Color.White;
            this.funDataGrid1.Size = new System.Drawing.Size(448, 192);
            this.funDataGrid1.TabIndex = 2;
            this.funDataGrid1.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
            this.funDataGridTableStyle1});
            this.funDataGrid1.UseMaxSizeColumn = true;
            this.funDataGrid1.DoubleClick += new System.EventHandler(this.funDataGrid1_DoubleClick);
            // 
            // funDataGridTableStyle1
            // 
            this.funDataGridTableStyle1.DataGrid = this.funDataGrid1;
            this.funDataGridTableStyle1.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
            this.labelColumn1,
            this.labelColumn2});
            this.funDataGridTableStyle1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.funDataGridTableStyle1.MappingName = "CWorkList";
            this.funDataGridTableStyle1.MaxSizeColumns = new string[] {
        "mResponsibleId",
        "mResponsibleName"};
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
            this.labelColumn1.HeaderText = "Signature";
            this.labelColumn1.MappingName = "mResponsibleId";
            this.labelColumn1.RespectReadOnly = true;
            this.labelColumn1.SmoothScrolling = true;
            this.labelColumn1.StringTrimming = System.Drawing.StringTrimming.None;
            this.labelColumn1.Text = "";
            this.labelColumn1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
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
            this.labelColumn2.HeaderText = "Name";
            this.labelColumn2.MappingName = "mResponsibleName";
            this.labelColumn2.RespectReadOnly = true;
            this.labelColumn2.SmoothScrolling = true;
            this.labelColumn2.StringTrimming = System.Drawing.StringTrimming.None;
            this.labelColumn2.Text = "";
            this.labelColumn2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.labelColumn2.UsingDataForText = true;
            this.labelColumn2.UsingTableStyleColors = true;
            this.labelColumn2.Width = 75;
            this.labelColumn2.WordWrap = true;
            // 
            // funGuiStandard
            // 
            this.funGuiStandard.Control = this;
            // 
            // WorklistSearchTool
            // 
            this.Controls.Add(this.funDataGrid1);
            this.Controls.Add(this.responsibleSelector);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "WorklistSearchTool";
            this.Size = new System.Drawing.Size(448, 280);
            ((System.ComponentModel.ISupportInitialize)(this.funDataGrid1)).EndInit();
            this.ResumeLayout(false);

        }

        private Label label1;
        private ResponsibleSelector responsibleSelector;
        private FunDataGrid funDataGrid1;
        private FunGuiStandard funGuiStandard;
        private IContainer components;
        private FunDataGridTableStyle funDataGridTableStyle1;
        private Assetta.ColumnStyles.LabelColumn labelColumn1;
        private Assetta.ColumnStyles.LabelColumn labelColumn2;
        #endregion
        /// <summary>
        /// The getter creates a controller if none exists, so it never returns null.
        /// </summary>
        public override GALDALOR.BRIX.Win.PLA.IController Controller 
		{
			get
			{
				if (_ctrl == null) 
				{
					_ctrl = new WorklistSearchController();
				}
				return _ctrl;
			}
			set
			{
				// A controller of another type leaves _ctrl null, and the getter then creates a
				// fresh WorklistSearchController.
				_ctrl = value as WorklistSearchController;
			}
		}

        #region Overrides of CtrlToolBase

        public override void EnterTool()
        {
            base.EnterTool();

            // Binding must come first because UpdateUI reads the currency manager for the grid's
            // data source, which only holds rows once the grid is bound.
            BindData();
            UpdateUI();
        }


        public override bool BeforeLeave()
        {
            // If the base vetoes leaving, the previous SearchItem is left untouched.
            if (!base.BeforeLeave()) return false;

            SetSearchItemToSelectedWorkList();
            return true;
        }
        
        #endregion

        #region Properties

        public SearchItem SearchItem
        {
            get { return _searchItem; }
            set { _searchItem = value; }
        }

        public Button ButtonOK
        {
            get { return _buttonOK; }
            set { _buttonOK = value; }
        }

        public Button ButtonCancel
        {
            get { return _buttonCancel; }
            set { _buttonCancel = value; }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// The selector is pre-filled only when a SearchItem already exists; otherwise it keeps its
        /// current input.
        /// </summary>
        private void BindData()
        {
            if (_searchItem != null)
            {
                responsibleSelector.SelectedName = _searchItem.Name;
                responsibleSelector.SelectedID = _searchItem.ID;
            }

            // The view makes the grid read-only, so rows cannot be added, edited or deleted
            // through it.
            DataView dv = new DataView(_ctrl.WorkflowDataSet.CWorkListTable);
            dv.AllowNew = false;
            dv.AllowEdit = false;
            dv.AllowDelete = false;

            // Because a DataView follows its table, rows the controller later puts in
            // CWorkListTable appear in the grid without rebinding.
            funDataGrid1.SetDataBinding(dv, "");
        }

        private DSWorkflow.CWorkList CurrentWorklist
        {
            get
            {
                CurrencyManager cm = (CurrencyManager)BindingContext[funDataGrid1.DataSource, funDataGrid1.DataMember];
                // An empty list gives no current row, so callers get null rather than a failed
                // cast.
                if (cm == null || cm.Count == 0 || cm.Current == null) return null;
                
                DataRowView drv = (DataRowView)cm.Current;
                return (DSWorkflow.CWorkList)drv.Row;
            }
        }

        private void SetSearchItemToSelectedWorkList()
        {
            // A new SearchItem is always built. OID stays Guid.Empty when no row is current, which
            // tells the caller nothing was chosen.
            SearchItem = new SearchItem();
            SearchItem.OID = Guid.Empty;
            
            DSWorkflow.CWorkList wl = CurrentWorklist;
            if (wl != null)
            {
                SearchItem.OID = wl.C_OID;
                SearchItem.Name = wl.mResponsibleName;
                SearchItem.ID = wl.mResponsibleId;
            }
        }

        /// <summary>
        /// For example, with three rows the grid gets focus, row 0 is selected, OK is enabled and
        /// becomes the form's accept button so Enter confirms.
        /// </summary>
        private void UpdateUI()
        {
            CurrencyManager cm = (CurrencyManager)BindingContext[funDataGrid1.DataSource, funDataGrid1.DataMember];
            // With no rows, OK is disabled and stays disabled until a search returns rows.
            if (cm != null && cm.Count > 0)
            {
                funDataGrid1.Focus();
                funDataGrid1.Select(0);
                if (ButtonOK != null)
                {
                    ButtonOK.Enabled = true;
                    if (ParentForm != null) ParentForm.AcceptButton = ButtonOK;
                }
            }
            else
            {
                if (ButtonOK != null) ButtonOK.Enabled = false;
            }
        }

        private void responsibleSelector_SearchIsInitiated(object sender, SearchEventArgs e)
        {
            // The typed input replaces SearchItem before any rows are known, so a leave with no
            // current row still builds a fresh SearchItem with an empty OID.
            SearchItem = e.SearchItem;
            _ctrl.GetWorklists(e.SearchItem.Name, e.SearchItem.ID);
            // The search input is echoed back as the found item. UpdateUI runs afterwards so OK
            // and the grid focus reflect the new row count.
            e.FoundItem = e.SearchItem;
            UpdateUI();
        }

        private void funDataGrid1_DoubleClick(object sender, EventArgs e)
        {
	        // Double-click confirms only when OK itself could be clicked, so it follows the same
	        // enabled rule that UpdateUI sets from the row count.
	        if (_buttonOK == null || !_buttonOK.Enabled) return;

	        Point pos = funDataGrid1.PointToClient(Cursor.Position);
	        DataGrid.HitTestInfo hti = funDataGrid1.HitTest(pos);
	        // A double-click on a header should not confirm a choice. The position comes from
	        // Cursor.Position because EventArgs carries no point.
	        if (hti.Type == DataGrid.HitTestType.RowHeader || hti.Type == DataGrid.HitTestType.ColumnHeader ) return;

	        // PerformClick raises OK's Click as if the user pressed it, so the host handles a
	        // double-click the same way as the button.
	        if (CurrentWorklist != null) _buttonOK.PerformClick();
        }
        #endregion

    }
}
