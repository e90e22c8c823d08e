/*
 * Lists the data items of the current workflow activity and of every activity below it in a grid,
 * and sorts each item by whether its input and output are internal or external. Assigning
 * BindingSource subscribes to its CurrentChanged event. Each change of the current activity
 * rebuilds a DataTable by walking the activity tree recursively, classifying every data item, and
 * binding that table to the grid through bindingSourcedataItems. Four checkboxes choose which
 * classifications are visible, and UpdateFilter turns them into a row filter on the hidden Type
 * column. A toolbar button writes the current table to an XML file and starts a process with that
 * file.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.Collections;

namespace GALDALOR.BRIX.Workflow.Win.Editor
{
    public class DataItemReportTool : GALDALOR.BRIX.Win.PLA.SimpleToolBase, IToolBindingSource
    {
        private BindingSource bindingSource1;
        private DataGridView dataGridView1;
        /// <summary>
        /// Replaced on every rebuild. It holds one row per data item, with the item's
        /// classification as an int in the Type column, which both the filter and the export read.
        /// </summary>
        private DataTable _dataFlowTable = null;
        private ToolStrip toolStrip1;
        private ToolStripButton toolStripButton1;
        private GALDALOR.BRIX.Win.Toolbox.FunGuiStandard funGuiStandard1;
        private Panel panel1;
        private CheckBox checkBoxOutputs;
        private CheckBox checkBoxInternalInput;
        private CheckBox checkBoxExternalInput;
        private CheckBox checkBoxInternalOut;
        private BindingSource bindingSourcedataItems;
        private DataGridViewTextBoxColumn Column1;
        private DataGridViewTextBoxColumn Column2;
        private DataGridViewTextBoxColumn Column3;
        private DataGridViewTextBoxColumn Column4;
        private DataGridViewTextBoxColumn columnInternal;
        /// <summary>
        /// While true, UpdateFilter returns at once.
        /// </summary>
        private bool _updatedata = false;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Members are numbered from 0 in declaration order: Unknown 0, ExternalIn 1, ExternalOut
        /// 2, InternalIn 3, InternalOut 4, InternalInOut 5, ExternalInExternalOut 6,
        /// InternalInExternalOut 7, ExternalInInternalOut 8. These ints are stored in rows and
        /// written into filter expressions, so reordering members changes both.
        /// </summary>
        private enum TempDataItemType
        { 
            Unknown,
            ExternalIn,
            ExternalOut,
            InternalIn,
            InternalOut,
            InternalInOut,
            ExternalInExternalOut,
            InternalInExternalOut,
            ExternalInInternalOut
        }

        public DataItemReportTool()
        {
            InitializeComponent();
        }

        public override void EnterTool()
        {
            base.EnterTool();
            // Setting the four checkboxes raises CheckedChanged four times. The flag makes
            // UpdateFilter skip those calls, so the filter is set in a single step once all boxes
            // are set.
            _updatedata = true;
            checkBoxExternalInput.Checked = true;
            checkBoxInternalInput.Checked = true;
            checkBoxInternalOut.Checked = true;
            checkBoxOutputs.Checked = true;

            // With column generation off, only the five designer columns appear, so the Type
            // column stays in the table but is never shown.
            dataGridView1.AutoGenerateColumns = false;
            dataGridView1.DataSource = bindingSourcedataItems;
            _updatedata = false;
            UpdateFilter();
        }
        
        /// <summary>
        /// Each assignment adds a CurrentChanged handler to the assigned source and builds the
        /// table right away, so the grid matches the row that is already current.
        /// </summary>
        public BindingSource BindingSource
        {
            get
            {
                return bindingSource1;
            }
            set
            {
                bindingSource1 = value;
                bindingSource1.CurrentChanged +=new EventHandler(bindingSource1_CurrentChanged);
                CreateDataitemOverviewTable();
            }
        }

        void bindingSource1_CurrentChanged(object sender, EventArgs e)
        {
            CreateDataitemOverviewTable();
        }

        /// <summary>
        /// Yields null when there is no current row or when the current row is not a CActivity.
        /// </summary>
        private DSWorkflow.CActivity CurrentActivity
        {
            get
            {
                DataRowView r = (bindingSource1.Current as DataRowView);
                if (r == null)
                    return null;
                return r.Row as DSWorkflow.CActivity;
            }
        }

        /// <summary>
        /// A new empty table is created before the current activity is checked. With no activity
        /// the method returns before rebinding, so the grid keeps showing the previous table while
        /// the export would write the new, empty one.
        /// </summary>
        private void CreateDataitemOverviewTable()
        {
            _dataFlowTable = new DataTable("DataItems");
            _dataFlowTable.Columns.Add("Activity", typeof(string));
            _dataFlowTable.Columns.Add("Input", typeof(string));
            _dataFlowTable.Columns.Add("Output", typeof(string));
            _dataFlowTable.Columns.Add("Description", typeof(string));
            _dataFlowTable.Columns.Add("Type", typeof(int));
            _dataFlowTable.Columns.Add("Internal", typeof(string));

            DSWorkflow wf = (bindingSource1.DataSource as DSWorkflow);
            DSWorkflow.CActivity parent = CurrentActivity;
            if (parent == null)
                return;

            GetSubProcess(parent);

            bindingSourcedataItems.DataSource = _dataFlowTable;
        }

        /// <summary>
        /// Walks the tree depth-first in pre-order: an activity's own items are added before its
        /// children's, and children are visited in the order of the SortedList returned by
        /// GetSortedChilds.
        /// </summary>
        private void GetSubProcess(DSWorkflow.CActivity activity)
        {
            if (activity.rCDataItemSet().Length > 0)
            {
                AddDataItemsForActivity(activity);
            }
            SortedList childActivities = ActivityDSF.GetSortedChilds(activity);
            if (childActivities.Count != 0)
            {
                foreach (DSWorkflow.CActivity child in childActivities.Values)
                {
                    GetSubProcess(child);
                }
            }
        }

        private void AddDataItemsForActivity(DSWorkflow.CActivity activity)
        {
            foreach (DSWorkflow.CDataItem di in activity.rCDataItemSet())
            {
                // A usage type that matches none of the branches below stays Unknown (0). Such
                // rows show only when all four boxes are checked, because only then is the filter
                // removed.
                TempDataItemType type = TempDataItemType.Unknown;
                string usingActivities = String.Empty;
                string producingActivities = String.Empty;
                string internalExternal = String.Empty;

                // For External usage, an item with at least one producing entry counts as
                // InternalIn; with none it counts as ExternalIn.
                if (di.mUsageType == (int)UsageTypeEnum.External)
                {
                    if (di.rRProducingSet().Length > 0)
                        type = TempDataItemType.InternalIn;
                    else
                        type = TempDataItemType.ExternalIn;
                }
                else if (di.mUsageType == (int)UsageTypeEnum.Internal)
                {
                    // For Internal usage, an item with at least one using entry counts as
                    // InternalOut; with none it counts as ExternalOut.
                    if (di.rRUsingSet().Length > 0)
                        type = TempDataItemType.InternalOut;
                    else
                        type = TempDataItemType.ExternalOut;
                }
                else if (di.mUsageType == (int)UsageTypeEnum.InOut)
                {
                    // The two flags pick one of four combined types. For example, an item that is
                    // produced but not used becomes InternalInExternalOut (7).
                    bool producing = (di.rRProducingSet().Length > 0);
                    bool using_ = (di.rRUsingSet().Length > 0);


                    if(producing && using_)
                        type = TempDataItemType.InternalInOut;
                    else if (producing && !using_)
                        type = TempDataItemType.InternalInExternalOut;
                    else if (!producing && using_)
                        type = TempDataItemType.ExternalInInternalOut;
                    else
                        type = TempDataItemType.ExternalInExternalOut;
                }
                else if (di.mUsageType == (int)UsageTypeEnum.In)
                {
                    type = TempDataItemType.InternalInOut;
                }
                else if (di.mUsageType == (int)UsageTypeEnum.Out )
                {
                    type = TempDataItemType.ExternalInExternalOut;
                }

                AddRowToTempTable(activity.mName, di.mName, di.mDescription, (int)type);
            }
        }

        private void AddRowToTempTable(string activity, string dataitemName, string description, int type)
        {
            // Rows.Add with no values appends an empty row to the table; the assignments at the
            // end of this method fill it.
            DataRow row = _dataFlowTable.Rows.Add();
            string di_in = String.Empty;
            string di_out = String.Empty;
            string internalExternal = String.Empty;

            // Combined types put the name in both Input and Output. Unknown matches no case, so
            // its Input, Output and Internal cells stay empty strings.
            switch ((TempDataItemType)type)
            {
                case TempDataItemType.ExternalIn:
                    di_in = dataitemName;
                    internalExternal = "External";
                    break;
                case TempDataItemType.ExternalOut:
                    di_out = dataitemName;
                    internalExternal = "External";
                    break;
                case TempDataItemType.InternalIn:
                    di_in = dataitemName;
                    internalExternal = "Internal";
                    break;
                case TempDataItemType.InternalOut:
                    di_out = dataitemName;
                    internalExternal = "Internal";
                    break;
                case TempDataItemType.InternalInOut:
                    di_in = dataitemName;
                    di_out = dataitemName;
                    internalExternal = "Internal";
                    break;
                case TempDataItemType.ExternalInExternalOut:
                    di_in = dataitemName;
                    di_out = dataitemName;
                    internalExternal = "External";
                    break;
                case TempDataItemType.InternalInExternalOut:
                    di_in = dataitemName;
                    di_out = dataitemName;
                    internalExternal = "Internal in, external out";
                    break;
                case TempDataItemType.ExternalInInternalOut:
                    di_in = dataitemName;
                    di_out = dataitemName;
                    internalExternal = "External in, internal out";
                    break;
            }

            row["Activity"] = activity;
            row["Input"] = di_in;
            row["Output"] = di_out;
            row["Description"] = description;
            row["Type"] = type;
            row["Internal"] = internalExternal;
        }

        private void checkBoxExternalInput_CheckedChanged(object sender, EventArgs e)
        {
            UpdateFilter();
        }

        private void checkBoxOutputs_CheckedChanged(object sender, EventArgs e)
        {
            UpdateFilter();
        }

        private void checkBoxInternalInput_CheckedChanged(object sender, EventArgs e)
        {
            UpdateFilter();
        }

        private void checkBoxInternalOut_CheckedChanged(object sender, EventArgs e)
        {
            UpdateFilter();
        }

        /// <summary>
        /// Builds an OR chain of Type comparisons. A single type is included when its own box is
        /// checked. A combined type is included only when the boxes for both of its sides are
        /// checked, so InternalInExternalOut (7) needs Internal Inputs and External Outputs. With
        /// only External Outputs and External Inputs checked, the result is "Type = '2' OR Type =
        /// '1' OR Type = '6'".
        /// </summary>
        private void UpdateFilter()
        {
            if (_updatedata)
                return;

            StringBuilder sb = new StringBuilder();
            // With every box checked, the filter is removed instead of built, which also lets
            // Unknown rows through.
            if (checkBoxOutputs.Checked && checkBoxExternalInput.Checked && checkBoxInternalOut.Checked && checkBoxInternalInput.Checked)
            {
                bindingSourcedataItems.RemoveFilter();
                return;
            }
            if (checkBoxOutputs.Checked)
            {
                sb.Append("Type = '");
                sb.Append((int)TempDataItemType.ExternalOut);
                sb.Append("'");
            }
            if (checkBoxExternalInput.Checked)
            {
                // Only the first term omits the OR prefix; the builder's length shows whether a
                // term was already written.
                if (sb.Length == 0)
                    sb.Append("Type = '");
                else
                    sb.Append(" OR Type = '");
                sb.Append((int)TempDataItemType.ExternalIn);
                sb.Append("'");
            }

            if (checkBoxExternalInput.Checked && checkBoxOutputs.Checked)
            {
                if (sb.Length == 0)
                    sb.Append("Type = '");
                else
                    sb.Append(" OR Type = '");
                sb.Append((int)TempDataItemType.ExternalInExternalOut);
                sb.Append("'");
            }
            if (checkBoxInternalInput.Checked)
            {
                if (sb.Length == 0)
                    sb.Append("Type = '");
                else
                    sb.Append(" OR Type = '");
                sb.Append((int)TempDataItemType.InternalIn);
                sb.Append("'");
            }
            if (checkBoxInternalOut.Checked)
            {
                if (sb.Length == 0)
                    sb.Append("Type = '");
                else
                    sb.Append(" OR Type = '");
                sb.Append((int)TempDataItemType.InternalOut);
                sb.Append("'");
            }
            if (checkBoxInternalOut.Checked && checkBoxInternalInput.Checked)
            {
                if (sb.Length == 0)
                    sb.Append("Type = '");
                else
                    sb.Append(" OR Type = '");
                sb.Append((int)TempDataItemType.InternalInOut);
                sb.Append("'");
            }

            if (checkBoxInternalInput.Checked && checkBoxOutputs.Checked)
            {
                if (sb.Length == 0)
                    sb.Append("Type = '");
                else
                    sb.Append(" OR Type = '");
                sb.Append((int)TempDataItemType.InternalInExternalOut);
                sb.Append("'");
            }

            if (checkBoxExternalInput.Checked && checkBoxInternalOut.Checked)
            {
                if (sb.Length == 0)
                    sb.Append("Type = '");
                else
                    sb.Append(" OR Type = '");
                sb.Append((int)TempDataItemType.ExternalInInternalOut);
                sb.Append("'");
            }



            bindingSourcedataItems.Filter = sb.ToString();
        }

        /// <summary>
        /// Writes the whole table, whatever the current filter, to a new file named by a GUID with
        /// an .xml extension. The target directory is created first if absent. The file path and a
        /// fixed executable path are then passed to ProcessRunner.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            string directory = "C:\\Temp";
            string xmlfile = Guid.NewGuid().ToString();

            if (System.IO.Directory.Exists(directory) == false)
                System.IO.Directory.CreateDirectory(directory);

            xmlfile = directory + "\\" +xmlfile+ ".xml";
            // WriteXml names the row elements after the table name "DataItems" set when the table
            // was built.
            _dataFlowTable.WriteXml(xmlfile);

            string excelPath = @"C:\Program Files\Microsoft Office\OFFICE11\Excel.exe";

            if (excelPath.Length == 0)
                return;
            GALDALOR.BRIX.Win.Toolbox.ProcessRunner pr = new GALDALOR.BRIX.Win.Toolbox.ProcessRunner(excelPath, "", xmlfile);
            pr.StartProcess();

        }

        #region Windows Form Designer generated code
        /// <summary>
        /// components owns the two binding sources and funGuiStandard1, so disposing it releases
        /// them together with this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Binds each grid column to a table column by DataPropertyName and wires the checkbox
        /// CheckedChanged handlers. Because of that wiring, setting Checked in EnterTool reaches
        /// UpdateFilter.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataItemReportTool));
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.checkBoxInternalOut = new System.Windows.Forms.CheckBox();
            this.checkBoxOutputs = new System.Windows.Forms.CheckBox();
            this.checkBoxInternalInput = new System.Windows.Forms.CheckBox();
            this.checkBoxExternalInput = new System.Windows.Forms.CheckBox();
            this.bindingSourcedataItems = new System.Windows.Forms.BindingSource(this.components);
            this.funGuiStandard1 = new GALDALOR.BRIX.Win.Toolbox.FunGuiStandard(this.components);
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnInternal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourcedataItems)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AllowUserToOrderColumns = true;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = System.Drawing.Color.White;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4,
            this.columnInternal});
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 68);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.ShowEditingIcon = false;
            this.dataGridView1.Size = new System.Drawing.Size(580, 206);
            this.dataGridView1.TabIndex = 0;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(580, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(84, 22);
            this.toolStripButton1.Text = "Export to Excel";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.checkBoxInternalOut);
            this.panel1.Controls.Add(this.checkBoxOutputs);
            this.panel1.Controls.Add(this.checkBoxInternalInput);
            this.panel1.Controls.Add(this.checkBoxExternalInput);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(580, 43);
            this.panel1.TabIndex = 2;
            // 
            // checkBoxInternalOut
            // 
            this.checkBoxInternalOut.AutoSize = true;
            this.checkBoxInternalOut.Location = new System.Drawing.Point(128, 23);
            this.checkBoxInternalOut.Name = "checkBoxInternalOut";
            this.checkBoxInternalOut.Size = new System.Drawing.Size(119, 17);
            this.checkBoxInternalOut.TabIndex = 3;
            this.checkBoxInternalOut.Text = "Internal Outputs";
            this.checkBoxInternalOut.UseVisualStyleBackColor = true;
            this.checkBoxInternalOut.CheckedChanged += new System.EventHandler(this.checkBoxInternalOut_CheckedChanged);
            // 
            // checkBoxOutputs
            // 
            this.checkBoxOutputs.AutoSize = true;
            this.checkBoxOutputs.Location = new System.Drawing.Point(7, 23);
            this.checkBoxOutputs.Name = "checkBoxOutputs";
            this.checkBoxOutputs.Size = new System.Drawing.Size(121, 17);
            this.checkBoxOutputs.TabIndex = 2;
            this.checkBoxOutputs.Text = "External Outputs";
            this.checkBoxOutputs.UseVisualStyleBackColor = true;
            this.checkBoxOutputs.CheckedChanged += new System.EventHandler(this.checkBoxOutputs_CheckedChanged);
            // 
            // checkBoxInternalInput
            // 
            this.checkBoxInternalInput.AutoSize = true;
            this.checkBoxInternalInput.Location = new System.Drawing.Point(128, 5);
            this.checkBoxInternalInput.Name = "checkBoxInternalInput";
            this.checkBoxInternalInput.Size = new System.Drawing.Size(111, 17);
            this.checkBoxInternalInput.TabIndex = 1;
            this.checkBoxInternalInput.Text = "Internal Inputs";
            this.checkBoxInternalInput.UseVisualStyleBackColor = true;
            this.checkBoxInternalInput.CheckedChanged += new System.EventHandler(this.checkBoxInternalInput_CheckedChanged);
            // 
            // checkBoxExternalInput
            // 
            this.checkBoxExternalInput.AutoSize = true;
            this.checkBoxExternalInput.Location = new System.Drawing.Point(7, 5);
            this.checkBoxExternalInput.Name = "checkBoxExternalInput";
            this.checkBoxExternalInput.Size = new System.Drawing.Size(113, 17);
            this.checkBoxExternalInput.TabIndex = 0;
            this.checkBoxExternalInput.Text = "External Inputs";
            this.checkBoxExternalInput.UseVisualStyleBackColor = true;
            this.checkBoxExternalInput.CheckedChanged += new System.EventHandler(this.checkBoxExternalInput_CheckedChanged);
            // 
            // funGuiStandard1
            // 
            this.funGuiStandard1.Control = this;
            // 
            // Column1
            // 
            this.Column1.DataPropertyName = "Activity";
            this.Column1.HeaderText = "Activity";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // Column2
            // 
            this.Column2.DataPropertyName = "Input";
            this.Column2.HeaderText = "Input";
            this.Column2.Name = "Column2";
            this.Column2.ReadOnly = true;
            // 
            // Column3
            // 
            this.Column3.DataPropertyName = "Output";
            this.Column3.HeaderText = "Output";
            this.Column3.Name = "Column3";
            this.Column3.ReadOnly = true;
            // 
            // Column4
            // 
            this.Column4.DataPropertyName = "Description";
            this.Column4.HeaderText = "Description";
            this.Column4.Name = "Column4";
            this.Column4.ReadOnly = true;
            // 
            // columnInternal
            // 
            this.columnInternal.DataPropertyName = "Internal";
            this.columnInternal.HeaderText = "Internal/External";
            this.columnInternal.Name = "columnInternal";
            this.columnInternal.ReadOnly = true;
            // 
            // DataItemReportTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "DataItemReportTool";
            this.Size = new System.Drawing.Size(580, 274);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSourcedataItems)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
