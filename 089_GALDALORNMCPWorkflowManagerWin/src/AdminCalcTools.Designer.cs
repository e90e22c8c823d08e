namespace GALDALOR.NMCP.WorkflowManager.Win
{
    partial class AdminCalcTools
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdminCalcTools));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.backgroundWorkerTools = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerRevisions = new System.ComponentModel.BackgroundWorker();
            this.bindRevisions = new System.Windows.Forms.BindingSource(this.components);
            this.bindTools = new System.Windows.Forms.BindingSource(this.components);
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.dsWorkflow1 = new GALDALOR.BRIX.Workflow.DSWorkflow();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.lvMessages = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.gridRevisions = new GALDALOR.NMCP.Common.Win.NMCPDataGridView();
            this.gridTools = new GALDALOR.NMCP.Common.Win.NMCPDataGridView();
            this.columnToolName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnToolType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnToolDescription = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnToolRuleRef = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnToolResponsibleUnit = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnToolRuleEdition = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnToolFileName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnToolFileLastModified = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnToolCheckOutStatus = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.lbRevisionHistory = new System.Windows.Forms.Label();
            this.stripTools = new System.Windows.Forms.ToolStrip();
            this.btnAddTool = new System.Windows.Forms.ToolStripButton();
            this.btnEdit = new System.Windows.Forms.ToolStripButton();
            this.btnDeleteTool = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.btnCheckOut = new System.Windows.Forms.ToolStripButton();
            this.btnCheckIn = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.cboToolType = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripLabel2 = new System.Windows.Forms.ToolStripLabel();
            this.txtToolName = new System.Windows.Forms.ToolStripTextBox();
            this.lbAvailableTools = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnEditRevision = new System.Windows.Forms.ToolStripButton();
            this.btnDownload = new System.Windows.Forms.ToolStripButton();
            this.btnDownloadOpenSubRevision = new System.Windows.Forms.ToolStripButton();
            this.lblToolCount = new System.Windows.Forms.Label();
            this.miniToolStrip = new System.Windows.Forms.ToolStrip();
            this.RevisionDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RevisionResponsible = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.columnVersion = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionDataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.bindRevisions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindTools)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsWorkflow1)).BeginInit();
            this.tableLayoutPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridRevisions)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridTools)).BeginInit();
            this.stripTools.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // backgroundWorkerTools
            // 
            this.backgroundWorkerTools.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerTools_DoWork);
            this.backgroundWorkerTools.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerTools_RunWorkerCompleted);
            // 
            // backgroundWorkerRevisions
            // 
            this.backgroundWorkerRevisions.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerRevisions_DoWork);
            this.backgroundWorkerRevisions.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorkerRevisions_RunWorkerCompleted);
            // 
            // bindRevisions
            // 
            this.bindRevisions.DataSource = typeof(GALDALOR.NMCP.WorkflowManager.Models.ICalculationTool);
            // 
            // bindTools
            // 
            this.bindTools.DataSource = typeof(GALDALOR.NMCP.WorkflowManager.Models.ICalculationTool);
            this.bindTools.CurrentChanged += new System.EventHandler(this.bindTools_CurrentChanged);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "Ok");
            this.imageList.Images.SetKeyName(1, "NotOK");
            // 
            // dsWorkflow1
            // 
            this.dsWorkflow1.DataSetName = "DSWorkflow";
            this.dsWorkflow1.Locale = new System.Globalization.CultureInfo("nb-NO");
            this.dsWorkflow1.SchemaSerializationMode = System.Data.SchemaSerializationMode.IncludeSchema;
            // 
            // tableLayoutPanel3
            // 
            this.tableLayoutPanel3.ColumnCount = 1;
            this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel3.Controls.Add(this.lvMessages, 0, 7);
            this.tableLayoutPanel3.Controls.Add(this.gridRevisions, 0, 6);
            this.tableLayoutPanel3.Controls.Add(this.gridTools, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.lbRevisionHistory, 0, 4);
            this.tableLayoutPanel3.Controls.Add(this.stripTools, 0, 1);
            this.tableLayoutPanel3.Controls.Add(this.lbAvailableTools, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.toolStrip1, 0, 5);
            this.tableLayoutPanel3.Controls.Add(this.lblToolCount, 0, 3);
            this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel3.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            this.tableLayoutPanel3.RowCount = 8;
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 53.84615F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 23.07692F));
            this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 23.07692F));
            this.tableLayoutPanel3.Size = new System.Drawing.Size(922, 501);
            this.tableLayoutPanel3.TabIndex = 12;
            // 
            // lvMessages
            // 
            this.lvMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvMessages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvMessages.FullRowSelect = true;
            this.lvMessages.Location = new System.Drawing.Point(3, 416);
            this.lvMessages.Name = "lvMessages";
            this.lvMessages.Size = new System.Drawing.Size(916, 82);
            this.lvMessages.SmallImageList = this.imageList;
            this.lvMessages.TabIndex = 0;
            this.lvMessages.UseCompatibleStateImageBehavior = false;
            this.lvMessages.View = System.Windows.Forms.View.List;
            this.columnHeader1.Width = 720;
            // 
            // gridRevisions
            // 
            this.gridRevisions.AllowUserToAddRows = false;
            this.gridRevisions.AllowUserToDeleteRows = false;
            this.gridRevisions.AutoGenerateColumns = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridRevisions.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.gridRevisions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridRevisions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.RevisionDate,
            this.RevisionResponsible,
            this.Column1,
            this.columnVersion,
            this.descriptionDataGridViewTextBoxColumn1});
            this.gridRevisions.DataSource = this.bindRevisions;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridRevisions.DefaultCellStyle = dataGridViewCellStyle2;
            this.gridRevisions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridRevisions.Location = new System.Drawing.Point(3, 330);
            this.gridRevisions.MultiSelect = false;
            this.gridRevisions.Name = "gridRevisions";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridRevisions.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.gridRevisions.RowTemplate.Height = 24;
            this.gridRevisions.Size = new System.Drawing.Size(916, 80);
            this.gridRevisions.TabIndex = 14;
            // 
            // gridTools
            // 
            this.gridTools.AllowDrop = true;
            this.gridTools.AllowUserToAddRows = false;
            this.gridTools.AllowUserToDeleteRows = false;
            this.gridTools.AllowUserToResizeRows = false;
            this.gridTools.AutoGenerateColumns = false;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridTools.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.gridTools.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridTools.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.columnToolName,
            this.columnToolType,
            this.columnToolDescription,
            this.columnToolRuleRef,
            this.columnToolRuleEdition,
            this.columnToolResponsibleUnit,
            this.columnToolFileName,
            this.columnToolFileLastModified,
            this.columnToolCheckOutStatus});
            this.gridTools.DataSource = this.bindTools;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridTools.DefaultCellStyle = dataGridViewCellStyle5;
            this.gridTools.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridTools.Location = new System.Drawing.Point(3, 53);
            this.gridTools.MultiSelect = false;
            this.gridTools.Name = "gridTools";
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridTools.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.gridTools.RowTemplate.Height = 24;
            this.gridTools.Size = new System.Drawing.Size(916, 196);
            this.gridTools.TabIndex = 2;
            this.gridTools.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.gridTools_ColumnHeaderMouseClick);
            this.gridTools.DragDrop += new System.Windows.Forms.DragEventHandler(this.gridTools_DragDrop);
            this.gridTools.DragOver += new System.Windows.Forms.DragEventHandler(this.gridTools_DragOver);
            this.gridTools.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.gridTools_MouseDoubleClick);
            // 
            // columnToolName
            // 
            this.columnToolName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnToolName.DataPropertyName = "Name";
            this.columnToolName.HeaderText = "Tool name";
            this.columnToolName.Name = "columnToolName";
            this.columnToolName.ReadOnly = true;
            // 
            // columnToolType
            // 
            this.columnToolType.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.columnToolType.DataPropertyName = "ToolTypeDescription";
            this.columnToolType.HeaderText = "Tool type";
            this.columnToolType.Name = "columnToolType";
            this.columnToolType.ReadOnly = true;
            this.columnToolType.Width = 70;
            // 
            // columnToolDescription
            // 
            this.columnToolDescription.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnToolDescription.DataPropertyName = "Description";
            this.columnToolDescription.HeaderText = "Description";
            this.columnToolDescription.Name = "columnToolDescription";
            this.columnToolDescription.ReadOnly = true;
            // 
            // columnToolRuleRef
            // 
            this.columnToolRuleRef.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnToolRuleRef.DataPropertyName = "RuleReference";
            this.columnToolRuleRef.HeaderText = "Rule reference";
            this.columnToolRuleRef.Name = "columnToolRuleRef";
            this.columnToolRuleRef.ReadOnly = true;
            // 
            // columnToolResponsibleUnit
            // 
            this.columnToolResponsibleUnit.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnToolResponsibleUnit.DataPropertyName = "ResponsibleUnit";
            this.columnToolResponsibleUnit.HeaderText = "Responsible unit";
            this.columnToolResponsibleUnit.Name = "columnToolResponsibleUnit";
            this.columnToolResponsibleUnit.ReadOnly = true;
            // 
            // columnToolRuleEdition
            // 
            this.columnToolRuleEdition.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnToolRuleEdition.DataPropertyName = "RuleEdition";
            this.columnToolRuleEdition.HeaderText = "Rule edition";
            this.columnToolRuleEdition.Name = "columnToolRuleEdition";
            this.columnToolRuleEdition.ReadOnly = true;
            // 
            // columnToolFileName
            // 
            this.columnToolFileName.DataPropertyName = "FullName";
            this.columnToolFileName.HeaderText = "File name";
            this.columnToolFileName.Name = "columnToolFileName";
            this.columnToolFileName.ReadOnly = true;
            // 
            // columnToolFileLastModified
            // 
            this.columnToolFileLastModified.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnToolFileLastModified.DataPropertyName = "RevisionDate";
            this.columnToolFileLastModified.HeaderText = "File last modified";
            this.columnToolFileLastModified.Name = "columnToolFileLastModified";
            this.columnToolFileLastModified.ReadOnly = true;
            // 
            // columnToolCheckOutStatus
            // 
            this.columnToolCheckOutStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.columnToolCheckOutStatus.DataPropertyName = "CheckOutStatus";
            this.columnToolCheckOutStatus.HeaderText = "Checked out";
            this.columnToolCheckOutStatus.Name = "columnToolCheckOutStatus";
            this.columnToolCheckOutStatus.ReadOnly = true;
            this.columnToolCheckOutStatus.Width = 67;
            // 
            // lbRevisionHistory
            // 
            this.lbRevisionHistory.AutoSize = true;
            this.lbRevisionHistory.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold);
            this.lbRevisionHistory.Location = new System.Drawing.Point(3, 277);
            this.lbRevisionHistory.Name = "lbRevisionHistory";
            this.lbRevisionHistory.Size = new System.Drawing.Size(262, 18);
            this.lbRevisionHistory.TabIndex = 12;
            this.lbRevisionHistory.Text = "Revision history for selected tool:";
            // 
            // stripTools
            // 
            this.stripTools.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.stripTools.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAddTool,
            this.btnEdit,
            this.btnDeleteTool,
            this.toolStripSeparator1,
            this.btnRefresh,
            this.btnCheckOut,
            this.btnCheckIn,
            this.toolStripSeparator2,
            this.toolStripLabel1,
            this.cboToolType,
            this.toolStripLabel2,
            this.txtToolName});
            this.stripTools.Location = new System.Drawing.Point(0, 25);
            this.stripTools.Name = "stripTools";
            this.stripTools.Size = new System.Drawing.Size(922, 25);
            this.stripTools.TabIndex = 1;
            this.stripTools.Text = "toolStrip1";
            // 
            // btnAddTool
            // 
            this.btnAddTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnAddTool.Image = ((System.Drawing.Image)(resources.GetObject("btnAddTool.Image")));
            this.btnAddTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAddTool.Name = "btnAddTool";
            this.btnAddTool.Size = new System.Drawing.Size(33, 22);
            this.btnAddTool.Text = "Add";
            this.btnAddTool.Click += new System.EventHandler(this.btnAddTool_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnEdit.Image = ((System.Drawing.Image)(resources.GetObject("btnEdit.Image")));
            this.btnEdit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(31, 22);
            this.btnEdit.Text = "Edit";
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnDeleteTool
            // 
            this.btnDeleteTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnDeleteTool.Image = ((System.Drawing.Image)(resources.GetObject("btnDeleteTool.Image")));
            this.btnDeleteTool.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDeleteTool.Name = "btnDeleteTool";
            this.btnDeleteTool.Size = new System.Drawing.Size(44, 22);
            this.btnDeleteTool.Text = "Delete";
            this.btnDeleteTool.Click += new System.EventHandler(this.btnDeleteTool_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnRefresh.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("btnRefresh.Image")));
            this.btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(50, 22);
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnCheckOut
            // 
            this.btnCheckOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnCheckOut.Image = ((System.Drawing.Image)(resources.GetObject("btnCheckOut.Image")));
            this.btnCheckOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCheckOut.Name = "btnCheckOut";
            this.btnCheckOut.Size = new System.Drawing.Size(67, 22);
            this.btnCheckOut.Text = "Check Out";
            this.btnCheckOut.ToolTipText = "Check out selected tool";
            this.btnCheckOut.Click += new System.EventHandler(this.btnCheckOut_Click);
            // 
            // btnCheckIn
            // 
            this.btnCheckIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnCheckIn.Image = ((System.Drawing.Image)(resources.GetObject("btnCheckIn.Image")));
            this.btnCheckIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCheckIn.Name = "btnCheckIn";
            this.btnCheckIn.Size = new System.Drawing.Size(57, 22);
            this.btnCheckIn.Text = "Check In";
            this.btnCheckIn.ToolTipText = "Check in edited tool";
            this.btnCheckIn.Click += new System.EventHandler(this.btnCheckIn_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(60, 22);
            this.toolStripLabel1.Text = "Tool type:";
            // 
            // cboToolType
            // 
            this.cboToolType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboToolType.Name = "cboToolType";
            this.cboToolType.Size = new System.Drawing.Size(100, 25);
            this.cboToolType.SelectedIndexChanged += new System.EventHandler(this.cboToolType_SelectedIndexChanged);
            // 
            // toolStripLabel2
            // 
            this.toolStripLabel2.Name = "toolStripLabel2";
            this.toolStripLabel2.Size = new System.Drawing.Size(67, 22);
            this.toolStripLabel2.Text = "Tool name:";
            // 
            // txtToolName
            // 
            this.txtToolName.Name = "txtToolName";
            this.txtToolName.Size = new System.Drawing.Size(100, 25);
            this.txtToolName.Leave += new System.EventHandler(this.txtToolName_Leave);
            this.txtToolName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtToolName_KeyDown);
            // 
            // lbAvailableTools
            // 
            this.lbAvailableTools.AutoSize = true;
            this.lbAvailableTools.Font = new System.Drawing.Font("Microsoft Sans Serif", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbAvailableTools.Location = new System.Drawing.Point(3, 0);
            this.lbAvailableTools.Name = "lbAvailableTools";
            this.lbAvailableTools.Size = new System.Drawing.Size(208, 18);
            this.lbAvailableTools.TabIndex = 2;
            this.lbAvailableTools.Text = "Available calculation tools:";
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnEditRevision,
            this.btnDownload,
            this.btnDownloadOpenSubRevision});
            this.toolStrip1.Location = new System.Drawing.Point(0, 302);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(922, 25);
            this.toolStrip1.TabIndex = 15;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnEditRevision
            // 
            this.btnEditRevision.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnEditRevision.Image = ((System.Drawing.Image)(resources.GetObject("btnEditRevision.Image")));
            this.btnEditRevision.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnEditRevision.Name = "btnEditRevision";
            this.btnEditRevision.Size = new System.Drawing.Size(31, 22);
            this.btnEditRevision.Text = "Edit";
            this.btnEditRevision.ToolTipText = "Edit revision description";
            this.btnEditRevision.Click += new System.EventHandler(this.btnEditRevision_Click);
            // 
            // btnDownload
            // 
            this.btnDownload.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnDownload.Image = ((System.Drawing.Image)(resources.GetObject("btnDownload.Image")));
            this.btnDownload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDownload.Name = "btnDownload";
            this.btnDownload.Size = new System.Drawing.Size(65, 22);
            this.btnDownload.Text = "Download";
            this.btnDownload.ToolTipText = "Syncronize selected revision to local disk";
            this.btnDownload.Click += new System.EventHandler(this.btnSyncSubRevision_Click);
            // 
            // btnDownloadOpenSubRevision
            // 
            this.btnDownloadOpenSubRevision.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnDownloadOpenSubRevision.Image = ((System.Drawing.Image)(resources.GetObject("btnDownloadOpenSubRevision.Image")));
            this.btnDownloadOpenSubRevision.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDownloadOpenSubRevision.Name = "btnDownloadOpenSubRevision";
            this.btnDownloadOpenSubRevision.Size = new System.Drawing.Size(120, 22);
            this.btnDownloadOpenSubRevision.Text = "Download and Open";
            this.btnDownloadOpenSubRevision.ToolTipText = "Download and open selected revision to local disk";
            this.btnDownloadOpenSubRevision.Click += new System.EventHandler(this.btnSyncOpenSubRevision_Click);
            // 
            // lblToolCount
            // 
            this.lblToolCount.AutoSize = true;
            this.lblToolCount.ForeColor = System.Drawing.Color.DarkBlue;
            this.lblToolCount.Location = new System.Drawing.Point(3, 252);
            this.lblToolCount.Name = "lblToolCount";
            this.lblToolCount.Size = new System.Drawing.Size(206, 13);
            this.lblToolCount.TabIndex = 16;
            this.lblToolCount.Text = "Number of calculation tools in the library: 0";
            // 
            // miniToolStrip
            // 
            this.miniToolStrip.AutoSize = false;
            this.miniToolStrip.CanOverflow = false;
            this.miniToolStrip.Dock = System.Windows.Forms.DockStyle.None;
            this.miniToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.miniToolStrip.Location = new System.Drawing.Point(225, 3);
            this.miniToolStrip.Name = "miniToolStrip";
            this.miniToolStrip.Size = new System.Drawing.Size(757, 25);
            this.miniToolStrip.TabIndex = 15;
            // 
            // RevisionDate
            // 
            this.RevisionDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.RevisionDate.DataPropertyName = "RevisionDate";
            this.RevisionDate.HeaderText = "Date";
            this.RevisionDate.Name = "RevisionDate";
            this.RevisionDate.ReadOnly = true;
            // 
            // RevisionResponsible
            // 
            this.RevisionResponsible.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.RevisionResponsible.DataPropertyName = "RevisionResponsible";
            this.RevisionResponsible.HeaderText = "User";
            this.RevisionResponsible.Name = "RevisionResponsible";
            this.RevisionResponsible.ReadOnly = true;
            // 
            // Column1
            // 
            this.Column1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Column1.DataPropertyName = "RevisionAction";
            this.Column1.HeaderText = "Action";
            this.Column1.Name = "Column1";
            this.Column1.ReadOnly = true;
            // 
            // columnVersion
            // 
            this.columnVersion.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.columnVersion.DataPropertyName = "Version";
            this.columnVersion.HeaderText = "Version";
            this.columnVersion.Name = "columnVersion";
            this.columnVersion.ReadOnly = true;
            // 
            // descriptionDataGridViewTextBoxColumn1
            // 
            this.descriptionDataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.descriptionDataGridViewTextBoxColumn1.DataPropertyName = "RevisionDescription";
            this.descriptionDataGridViewTextBoxColumn1.HeaderText = "Comments to revision";
            this.descriptionDataGridViewTextBoxColumn1.MaxInputLength = 200;
            this.descriptionDataGridViewTextBoxColumn1.Name = "descriptionDataGridViewTextBoxColumn1";
            // 
            // AdminCalcTools
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel3);
            this.Name = "AdminCalcTools";
            this.Size = new System.Drawing.Size(922, 501);
            ((System.ComponentModel.ISupportInitialize)(this.bindRevisions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindTools)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dsWorkflow1)).EndInit();
            this.tableLayoutPanel3.ResumeLayout(false);
            this.tableLayoutPanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridRevisions)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridTools)).EndInit();
            this.stripTools.ResumeLayout(false);
            this.stripTools.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.BindingSource bindRevisions;
        private System.Windows.Forms.BindingSource bindTools;
        private System.ComponentModel.BackgroundWorker backgroundWorkerTools;
        private System.ComponentModel.BackgroundWorker backgroundWorkerRevisions;
        private System.Windows.Forms.ImageList imageList;
        private GALDALOR.BRIX.Workflow.DSWorkflow dsWorkflow1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.ListView lvMessages;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private GALDALOR.NMCP.Common.Win.NMCPDataGridView gridRevisions;
        private GALDALOR.NMCP.Common.Win.NMCPDataGridView gridTools;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnToolName;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnToolType;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnToolDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnToolRuleRef;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnToolResponsibleUnit;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnToolRuleEdition;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnToolFileName;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnToolFileLastModified;
        private System.Windows.Forms.DataGridViewCheckBoxColumn columnToolCheckOutStatus;
        private System.Windows.Forms.Label lbRevisionHistory;
        private System.Windows.Forms.ToolStrip stripTools;
        private System.Windows.Forms.ToolStripButton btnAddTool;
        private System.Windows.Forms.ToolStripButton btnEdit;
        private System.Windows.Forms.ToolStripButton btnDeleteTool;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btnRefresh;
        private System.Windows.Forms.ToolStripButton btnCheckOut;
        private System.Windows.Forms.ToolStripButton btnCheckIn;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox cboToolType;
        private System.Windows.Forms.ToolStripLabel toolStripLabel2;
        private System.Windows.Forms.ToolStripTextBox txtToolName;
        private System.Windows.Forms.Label lbAvailableTools;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnEditRevision;
        private System.Windows.Forms.ToolStripButton btnDownload;
        private System.Windows.Forms.ToolStripButton btnDownloadOpenSubRevision;
        private System.Windows.Forms.Label lblToolCount;
        private System.Windows.Forms.ToolStrip miniToolStrip;
        private System.Windows.Forms.DataGridViewTextBoxColumn RevisionDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn RevisionResponsible;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewTextBoxColumn columnVersion;
        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn1;
    }
}
