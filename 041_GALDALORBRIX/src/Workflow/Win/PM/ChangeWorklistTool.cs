/*
 * Lets the user pick either a worklist row from the grid or a responsible found by the selector.
 * The choice is stored in one lazily created SearchItem, which the host reads back through
 * SelectedOID, SelectedName and SelectedID. EnterTool loads the current user's accessible
 * worklists from the controller and binds them to the grid, and AfterLeave unbinds them again.
 * Both buttons end by pressing the parent form's cancel button with its result switched to OK.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.Toolbox;
using GALDALOR.BRIX.Basis;
using Assetta.ColumnStyles;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
	public class ChangeWorklistTool : GALDALOR.BRIX.Win.PLA.CtrlToolBase
	{
		#region private declarations
		private GALDALOR.BRIX.Win.PLA.SearchItem _searchItem;
		private ResponsibleSelector responsibleSelector1;
		private System.Windows.Forms.Label label1;
		private GALDALOR.BRIX.Win.Toolbox.FunDataGrid funDataGrid1;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button buttonSelectWorklist;
		private GALDALOR.BRIX.Win.Toolbox.FunGuiStandard funGuiStandard1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button buttonViewWorklist;
		private WorklistSearchController _ctrl;
		private GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle funDataGridTableStyle2;
		private Assetta.ColumnStyles.LabelColumn labelColumn3;
		private Assetta.ColumnStyles.LabelColumn labelColumn4;
		private System.Windows.Forms.Panel panel3;
		/// <summary>
		/// When false, BindData loads nothing and the grid stays unbound.
		/// </summary>
		private bool _displayWorklists = true;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion private declarations

		public ChangeWorklistTool()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			this.label1 = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.buttonViewWorklist = new System.Windows.Forms.Button();
			this.buttonSelectWorklist = new System.Windows.Forms.Button();
			this.funDataGrid1 = new GALDALOR.BRIX.Win.Toolbox.FunDataGrid();
			this.funDataGridTableStyle2 = new GALDALOR.BRIX.Win.Toolbox.FunDataGridTableStyle();
			this.labelColumn4 = new Assetta.ColumnStyles.LabelColumn();
			this.labelColumn3 = new Assetta.ColumnStyles.LabelColumn();
			this.funGuiStandard1 = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard(this.components);
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.responsibleSelector1 = new ResponsibleSelector();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.funDataGrid1)).BeginInit();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Dock = System.Windows.Forms.DockStyle.Top;
			this.label1.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(528, 23);
			this.label1.TabIndex = 1;
			this.label1.Tag = "";
			this.label1.Text = "Worklists for:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.buttonViewWorklist);
			this.panel1.Controls.Add(this.responsibleSelector1);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(528, 95);
			this.panel1.TabIndex = 2;
			// 
			// buttonViewWorklist
			// 
			this.buttonViewWorklist.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200)));
			this.buttonViewWorklist.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonViewWorklist.Location = new System.Drawing.Point(3, 67);
			this.buttonViewWorklist.Name = "buttonViewWorklist";
			this.buttonViewWorklist.Size = new System.Drawing.Size(128, 20);
			this.buttonViewWorklist.TabIndex = 4;
			this.buttonViewWorklist.Text = "&View Worklist";
			this.buttonViewWorklist.UseVisualStyleBackColor = false;
			this.buttonViewWorklist.Click += new System.EventHandler(this.buttonViewWorklist_Click);
			// 
			// buttonSelectWorklist
			// 
			this.buttonSelectWorklist.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(212)), ((System.Byte)(208)), ((System.Byte)(200)));
			this.buttonSelectWorklist.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.buttonSelectWorklist.Location = new System.Drawing.Point(3, 6);
			this.buttonSelectWorklist.Name = "buttonSelectWorklist";
			this.buttonSelectWorklist.Size = new System.Drawing.Size(128, 20);
			this.buttonSelectWorklist.TabIndex = 2;
			this.buttonSelectWorklist.Text = "Select &Worklist";
			this.buttonSelectWorklist.UseVisualStyleBackColor = false;
			this.buttonSelectWorklist.Click += new System.EventHandler(this.buttonSelectWorklist_Click);
			// 
			// funDataGrid1
			// 
			this.funDataGrid1.AllowNavigation = false;
			this.funDataGrid1.AlternatingBackColor = System.Drawing.Color.FromArgb(((System.Byte)(233)), ((System.Byte)(245)), ((System.Byte)(255)));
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
			this.funDataGrid1.HeaderForeColor = System.Drawing.Color.FromArgb(((System.Byte)(17)), ((System.Byte)(85)), ((System.Byte)(147)));
			this.funDataGrid1.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(17)), ((System.Byte)(85)), ((System.Byte)(147)));
			this.funDataGrid1.Location = new System.Drawing.Point(0, 23);
			this.funDataGrid1.Name = "funDataGrid1";
			this.funDataGrid1.ParentRowsVisible = false;
			this.funDataGrid1.RowHeadersVisible = false;
			this.funDataGrid1.RowHeaderWidth = 5;
			this.funDataGrid1.SelectionBackColor = System.Drawing.Color.FromArgb(((System.Byte)(17)), ((System.Byte)(85)), ((System.Byte)(147)));
			this.funDataGrid1.SelectionForeColor = System.Drawing.Color.White;
			this.funDataGrid1.Size = new System.Drawing.Size(528, 52);
			this.funDataGrid1.TabIndex = 3;
			this.funDataGrid1.TableStyles.AddRange(new System.Windows.Forms.DataGridTableStyle[] {
																									 this.funDataGridTableStyle2});
			this.funDataGrid1.UseMaxSizeColumn = true;
			// 
			// funDataGridTableStyle2
			// 
			this.funDataGridTableStyle2.AlternatingBackColor = System.Drawing.Color.FromArgb(((System.Byte)(233)), ((System.Byte)(245)), ((System.Byte)(255)));
			this.funDataGridTableStyle2.BackColor = System.Drawing.Color.White;
			this.funDataGridTableStyle2.DataGrid = this.funDataGrid1;
			this.funDataGridTableStyle2.ForeColor = System.Drawing.Color.Black;
			this.funDataGridTableStyle2.GridColumnStyles.AddRange(new System.Windows.Forms.DataGridColumnStyle[] {
																													this.labelColumn4,
																													this.labelColumn3});
			this.funDataGridTableStyle2.GridLineColor = System.Drawing.Color.Gainsboro;
			this.funDataGridTableStyle2.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
			this.funDataGridTableStyle2.HeaderBackColor = System.Drawing.Color.Gainsboro;
			this.funDataGridTableStyle2.HeaderForeColor = System.Drawing.Color.FromArgb(((System.Byte)(17)), ((System.Byte)(85)), ((System.Byte)(147)));
			this.funDataGridTableStyle2.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(17)), ((System.Byte)(85)), ((System.Byte)(147)));
			this.funDataGridTableStyle2.MappingName = "CWorkList";
			this.funDataGridTableStyle2.MaxSizeColumns = new string[] {
																		  "mResponsibleId",
																		  "mResponsibleName"};
			this.funDataGridTableStyle2.RowHeadersVisible = false;
			this.funDataGridTableStyle2.RowHeaderWidth = 5;
			this.funDataGridTableStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(((System.Byte)(17)), ((System.Byte)(85)), ((System.Byte)(147)));
			this.funDataGridTableStyle2.SelectionForeColor = System.Drawing.Color.White;
			this.funDataGridTableStyle2.UseMaxSizeColumns = true;
			// 
			// labelColumn4
			// 
			this.labelColumn4.ActiveBackColor = System.Drawing.SystemColors.Window;
			this.labelColumn4.ActiveForeColor = System.Drawing.SystemColors.WindowText;
			this.labelColumn4.BackColor = System.Drawing.SystemColors.Window;
			this.labelColumn4.ContextMenu = null;
			this.labelColumn4.DisabledWhenReadOnly = true;
			this.labelColumn4.ForeColor = System.Drawing.Color.Black;
			this.labelColumn4.Format = "F2";
			this.labelColumn4.HeaderText = "Signature";
			this.labelColumn4.MappingName = "mResponsibleId";
			this.labelColumn4.RespectReadOnly = true;
			this.labelColumn4.SmoothScrolling = true;
			this.labelColumn4.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.labelColumn4.Text = "";
			this.labelColumn4.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.labelColumn4.UsingDataForText = true;
			this.labelColumn4.UsingTableStyleColors = true;
			this.labelColumn4.Width = 75;
			this.labelColumn4.WordWrap = false;
			// 
			// labelColumn3
			// 
			this.labelColumn3.ActiveBackColor = System.Drawing.SystemColors.Window;
			this.labelColumn3.ActiveForeColor = System.Drawing.SystemColors.WindowText;
			this.labelColumn3.BackColor = System.Drawing.SystemColors.Window;
			this.labelColumn3.ContextMenu = null;
			this.labelColumn3.DisabledWhenReadOnly = true;
			this.labelColumn3.ForeColor = System.Drawing.Color.Black;
			this.labelColumn3.Format = "F2";
			this.labelColumn3.HeaderText = "Name";
			this.labelColumn3.MappingName = "mResponsibleName";
			this.labelColumn3.RespectReadOnly = true;
			this.labelColumn3.SmoothScrolling = true;
			this.labelColumn3.StringTrimming = System.Drawing.StringTrimming.EllipsisCharacter;
			this.labelColumn3.Text = "";
			this.labelColumn3.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this.labelColumn3.UsingDataForText = true;
			this.labelColumn3.UsingTableStyleColors = true;
			this.labelColumn3.Width = 75;
			this.labelColumn3.WordWrap = false;
			// 
			// funGuiStandard1
			// 
			this.funGuiStandard1.Control = this;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.funDataGrid1);
			this.panel2.Controls.Add(this.panel3);
			this.panel2.Controls.Add(this.label1);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel2.Location = new System.Drawing.Point(0, 95);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(528, 111);
			this.panel2.TabIndex = 4;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.buttonSelectWorklist);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.panel3.Location = new System.Drawing.Point(0, 75);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(528, 36);
			this.panel3.TabIndex = 4;
			// 
			// responsibleSelector1
			// 
			this.responsibleSelector1.AutoSearch = true;
			this.responsibleSelector1.BackColor = System.Drawing.Color.White;
			this.responsibleSelector1.FindIDButtonText = "F&ind";
			this.responsibleSelector1.FindNameButtonText = "Fi&nd";
			this.responsibleSelector1.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.responsibleSelector1.ForeColor = System.Drawing.Color.Black;
			this.responsibleSelector1.LabelID = "Responsible &ID:";
			this.responsibleSelector1.LabelName = "&Responsible:";
			this.responsibleSelector1.Location = new System.Drawing.Point(3, 5);
			this.responsibleSelector1.Name = "responsibleSelector1";
			this.responsibleSelector1.Size = new System.Drawing.Size(512, 74);
			this.responsibleSelector1.TabIndex = 0;
			this.responsibleSelector1.TextID = "";
			this.responsibleSelector1.TextID2 = "";
			this.responsibleSelector1.TextName = "";
			this.responsibleSelector1.SearchIsCompleted += new GALDALOR.BRIX.Win.Toolbox.Selector.SearchEventHandler(this.responsibleSelector1_SearchIsCompleted);
			// 
			// ChangeWorklistTool
			// 
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Font = new System.Drawing.Font("Verdana", 8.25F);
			this.ForeColor = System.Drawing.Color.Black;
			this.Name = "ChangeWorklistTool";
			this.Size = new System.Drawing.Size(528, 241);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.funDataGrid1)).EndInit();
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region data for this tool
		public override void EnterTool()
		{
			// The base entry runs first, and only then is the data loaded and focus moved to the
			// grid.
			base.EnterTool ();

			// get the data
			BindData();

			// set the focus to the grid
			funDataGrid1.Focus();
		}

		/// <summary>
		/// The grid binding is released before the base leave logic runs.
		/// </summary>
		public override void AfterLeave()
		{
			// release all data that is bound
			UnBindData();

			base.AfterLeave();		
		}

		/// <summary>
		/// looks funny but needed for binding purposes.
		/// the type declaration of the "_ctrl" variable is needed in order to bind
		/// the tool to a visual studio project
		/// </summary>
		public override GALDALOR.BRIX.Win.PLA.IController Controller
		{
			get
			{
				// The controller is created on first read, so any code reaching _ctrl through this
				// property gets an instance.
				if (_ctrl == null)
					_ctrl = new WorklistSearchController();				
				return _ctrl;
			}
			set
			{
				// A value of another controller type yields null here, and the next get then
				// creates a fresh WorklistSearchController.
				_ctrl = value as WorklistSearchController;
			}
		}

		public bool SelectResponsibleNotWorklist
		{
			set
			{
				_displayWorklists = !value;
				// Setting false only re-enables loading; it does not restore the button text or
				// the visibility of panel2.
				if(value)
				{
					buttonViewWorklist.Text = "Select responsible";
					panel2.Visible = false;
				}
			}
		}
		#endregion data for this tool

		#region local data

		private GALDALOR.BRIX.Win.PLA.SearchItem SearchItem
		{
			get 
			{ 
				// Created on demand so the SelectedName and SelectedID setters work before any
				// selection has been made.
				if (_searchItem == null)
					_searchItem = new GALDALOR.BRIX.Win.PLA.SearchItem();
				return _searchItem; 
			}
		}

		/// <summary>
		/// releases all data references by this tool 
		/// </summary>
		private void UnBindData()
		{
			// the datagrid must be released, because we dispose the data, and the datagrid will get an exception.
			funDataGrid1.SetDataBinding(null, "");
		}

		/// <summary>
		/// retrieves and binds all data necessary for this tool 
		/// </summary>
		private void BindData()
		{
			// Reading Controller rather than _ctrl ensures _ctrl exists before the _ctrl calls
			// below.
			string responsible = Controller.DesktopController.UserInfo.FullName;
			string id = Controller.DesktopController.UserInfo.UserName;

			if (_displayWorklists)
			{
				label1.Text = "Worklist(s) for "+responsible;
				// the view for returning items reacts on the responsible using this tool
				_ctrl.GetAllWorklistsAccessibleForResponsible(responsible, id);
		
				// The view is made read-only, so the grid only displays and selects rows.
				DataView view = new DataView(_ctrl.WorkflowDataSet.CWorkListTable);
				view.AllowDelete = false;
				view.AllowEdit = false;
				view.AllowNew = false;

				// bind with the datagrid
				funDataGrid1.SetDataBinding(view, "");

				// The first row is selected only when rows exist, giving the Select button a
				// current row.
				if (_ctrl.WorkflowDataSet.CWorkListTable.Rows.Count > 0)
				{
					funDataGrid1.Select(0);
				}
			}
		}

		#endregion local data


		private void responsibleSelector1_SearchIsCompleted(object sender, SearchEventArgs e)
		{
			// Replaces the whole SearchItem, so values set earlier through SelectedName or
			// SelectedID are discarded.
			_searchItem = e.FoundItem;
		}

		private void buttonSelectWorklist_Click(object sender, System.EventArgs e)
		{
			DSWorkflow.CWorkList workList = SelectedWorkList;
			// A null result means the grid has no current row, so nothing is stored and the form
			// stays open.
			if (workList == null)
				return;
			SearchItem.ID = workList.mResponsibleId;
			SearchItem.Name = workList.mResponsibleName;
			SearchItem.OID = workList.C_OID;
			CloseFormWithOK();
		}

		private void buttonViewWorklist_Click(object sender, System.EventArgs e)
		{
			// Without BRIX security users the form closes at once, without checking whether a
			// responsible was found.
			if (!BasisCommon.UseBrixSecurityUsers)
			{
				CloseFormWithOK();
				return;
			}

			// Does nothing until the selector has completed a search.
			if (_searchItem == null)
				return;

			// A security user ID is accepted directly; any other ID is treated as a group and
			// needs a group worklist.
			if (_ctrl.IsSecurityUser(_searchItem.ID))
				CloseFormWithOK();
			else
			{
				if (_ctrl.HasGroupWorklist(_searchItem.Name,_searchItem.ID))
					CloseFormWithOK();
				else
				{
					string text = $"Group {_searchItem.Name} does not have a Worklist defined. Contact system administrator.";
					MessageBox.Show(text, "Group does not have worklist",MessageBoxButtons.OK, MessageBoxIcon.Hand);
				}
			}
		}

		private void CloseFormWithOK()
		{
			// close the window
			if(ParentForm!=null && ParentForm.CancelButton!=null)
			{
				// Closing is done by marking the cancel button as OK and clicking it; without a
				// parent form or cancel button, nothing happens.
				ParentForm.CancelButton.DialogResult = DialogResult.OK;
				ParentForm.CancelButton.PerformClick();
			}
		} 
	
		private DSWorkflow.CWorkList SelectedWorkList
		{
			get
			{
				DSWorkflow.CWorkList workList = null;

				// When the grid has no rows, Position is -1 and the property returns null.
				CurrencyManager cm = (CurrencyManager)this.BindingContext[funDataGrid1.DataSource,funDataGrid1.DataMember]; 
				if (cm!=null && cm.Position > -1)
				{ 
					DataRowView current = cm.Current as DataRowView;
					workList = current.Row as DSWorkflow.CWorkList;
				} 
				return workList;
			}
		}

		[Browsable(false)]
		public Guid SelectedOID
		{
			get { return SearchItem.OID; }
		}

		[Browsable(false)]
		[DefaultValue("")]
		public string SelectedName
		{
			get { return SearchItem.Name; }
			set { SearchItem.Name = value; }
		}

		[Browsable(false)]
		[DefaultValue("")]
		public string SelectedID
		{
			get { return SearchItem.ID; }
			set { SearchItem.ID = value; }
		}
	}
}
