namespace GALDALOR.NMCP.WorkflowManager.Win
{
    partial class frmAddCalculation
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle headerCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeaderCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnBrowseAttachment = new System.Windows.Forms.Button();
            this.cboStatus = new System.Windows.Forms.ComboBox();
            this.lbStatus = new System.Windows.Forms.Label();
            this.txtComments = new System.Windows.Forms.TextBox();
            this.lbComments = new System.Windows.Forms.Label();
            this.txtDisplayName = new System.Windows.Forms.TextBox();
            this.lbRuleEdition = new System.Windows.Forms.Label();
            this.lbDisplayName = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.dtpCalcDate = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.cboRuleName = new System.Windows.Forms.ComboBox();
            this.cboRuleChapter = new System.Windows.Forms.ComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.rbToolFromNauticus = new System.Windows.Forms.RadioButton();
            this.rbToolFromLibrary = new System.Windows.Forms.RadioButton();
            this.label7 = new System.Windows.Forms.Label();
            this.rbToolFromAttachment = new System.Windows.Forms.RadioButton();
            this.dgvTools = new GALDALOR.NMCP.Common.Win.NMCPDataGridView();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ruleReferenceDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ruleEditionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.responsibleUnitDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.VersionNauticusToolLocal = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bindTools = new System.Windows.Forms.BindingSource(this.components);
            this.label8 = new System.Windows.Forms.Label();
            this.txtAttachment = new System.Windows.Forms.TextBox();
            this.cboRuleVersion = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtProductName = new System.Windows.Forms.TextBox();
            this.lbProductName = new System.Windows.Forms.Label();
            this.chkActivate = new System.Windows.Forms.CheckBox();
            this.collapsibleGroupBox1 = new GALDALOR.NMCP.Common.Win.CollapsibleGroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTools)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindTools)).BeginInit();
            this.collapsibleGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnBrowseAttachment
            // 
            this.btnBrowseAttachment.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseAttachment.Enabled = false;
            this.btnBrowseAttachment.Location = new System.Drawing.Point(470, 363);
            this.btnBrowseAttachment.Name = "btnBrowseAttachment";
            this.btnBrowseAttachment.Size = new System.Drawing.Size(59, 23);
            this.btnBrowseAttachment.TabIndex = 13;
            this.btnBrowseAttachment.Text = "&Browse...";
            this.btnBrowseAttachment.UseVisualStyleBackColor = true;
            this.btnBrowseAttachment.Click += new System.EventHandler(this.btnBrowseAttachment_Click);
            // 
            // cboStatus
            // 
            this.cboStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cboStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboStatus.FormattingEnabled = true;
            this.cboStatus.Location = new System.Drawing.Point(140, 110);
            this.cboStatus.Name = "cboStatus";
            this.cboStatus.Size = new System.Drawing.Size(389, 21);
            this.cboStatus.TabIndex = 7;
            // 
            // lbStatus
            // 
            this.lbStatus.AutoSize = true;
            this.lbStatus.Location = new System.Drawing.Point(9, 111);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new System.Drawing.Size(40, 13);
            this.lbStatus.TabIndex = 61;
            this.lbStatus.Text = "Status:";
            // 
            // txtComments
            // 
            this.txtComments.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtComments.Location = new System.Drawing.Point(140, 137);
            this.txtComments.Multiline = true;
            this.txtComments.Name = "txtComments";
            this.txtComments.Size = new System.Drawing.Size(389, 57);
            this.txtComments.TabIndex = 8;
            // 
            // lbComments
            // 
            this.lbComments.AutoSize = true;
            this.lbComments.Location = new System.Drawing.Point(9, 140);
            this.lbComments.Name = "lbComments";
            this.lbComments.Size = new System.Drawing.Size(59, 13);
            this.lbComments.TabIndex = 59;
            this.lbComments.Text = "Comments:";
            // 
            // txtDisplayName
            // 
            this.txtDisplayName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDisplayName.Location = new System.Drawing.Point(140, 31);
            this.txtDisplayName.Name = "txtDisplayName";
            this.txtDisplayName.Size = new System.Drawing.Size(389, 20);
            this.txtDisplayName.TabIndex = 0;
            this.txtDisplayName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtDisplayName_KeyDown);
            // 
            // lbRuleEdition
            // 
            this.lbRuleEdition.AutoSize = true;
            this.lbRuleEdition.Location = new System.Drawing.Point(9, 23);
            this.lbRuleEdition.Name = "lbRuleEdition";
            this.lbRuleEdition.Size = new System.Drawing.Size(90, 13);
            this.lbRuleEdition.TabIndex = 42;
            this.lbRuleEdition.Text = "Rule/code name:";
            // 
            // lbDisplayName
            // 
            this.lbDisplayName.AutoSize = true;
            this.lbDisplayName.Location = new System.Drawing.Point(9, 34);
            this.lbDisplayName.Name = "lbDisplayName";
            this.lbDisplayName.Size = new System.Drawing.Size(91, 13);
            this.lbDisplayName.TabIndex = 39;
            this.lbDisplayName.Text = "Calculation name:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(455, 604);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(374, 604);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 13;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(9, 86);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(86, 13);
            this.label3.TabIndex = 68;
            this.label3.Text = "Calculation date:";
            // 
            // dtpCalcDate
            // 
            this.dtpCalcDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtpCalcDate.Location = new System.Drawing.Point(140, 83);
            this.dtpCalcDate.Name = "dtpCalcDate";
            this.dtpCalcDate.Size = new System.Drawing.Size(93, 20);
            this.dtpCalcDate.TabIndex = 2;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(9, 50);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(100, 13);
            this.label4.TabIndex = 70;
            this.label4.Text = "Rule/code chapter:";
            // 
            // cboRuleName
            // 
            this.cboRuleName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cboRuleName.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cboRuleName.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboRuleName.FormattingEnabled = true;
            this.cboRuleName.Location = new System.Drawing.Point(128, 20);
            this.cboRuleName.Name = "cboRuleName";
            this.cboRuleName.Size = new System.Drawing.Size(373, 21);
            this.cboRuleName.TabIndex = 4;
            this.cboRuleName.SelectedIndexChanged += new System.EventHandler(this.cboRuleName_SelectedIndexChanged);
            this.cboRuleName.TextChanged += new System.EventHandler(this.cboRuleName_TextChanged);
            // 
            // cboRuleChapter
            // 
            this.cboRuleChapter.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cboRuleChapter.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cboRuleChapter.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboRuleChapter.FormattingEnabled = true;
            this.cboRuleChapter.Location = new System.Drawing.Point(128, 47);
            this.cboRuleChapter.Name = "cboRuleChapter";
            this.cboRuleChapter.Size = new System.Drawing.Size(373, 21);
            this.cboRuleChapter.TabIndex = 5;
            this.cboRuleChapter.SelectedIndexChanged += new System.EventHandler(this.cboRuleChapter_SelectedIndexChanged);
            this.cboRuleChapter.TextChanged += new System.EventHandler(this.cboRuleChapter_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label5.Location = new System.Drawing.Point(9, 7);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(152, 17);
            this.label5.TabIndex = 73;
            this.label5.Text = "General Information";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(9, 310);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(125, 17);
            this.label6.TabIndex = 74;
            this.label6.Text = "Calculation Tool";
            // 
            // rbToolFromNauticus
            // 
            this.rbToolFromNauticus.AutoSize = true;
            this.rbToolFromNauticus.Checked = true;
            this.rbToolFromNauticus.Location = new System.Drawing.Point(140, 340);
            this.rbToolFromNauticus.Name = "rbToolFromNauticus";
            this.rbToolFromNauticus.Size = new System.Drawing.Size(67, 17);
            this.rbToolFromNauticus.TabIndex = 9;
            this.rbToolFromNauticus.TabStop = true;
            this.rbToolFromNauticus.Text = "Nauticus";
            this.rbToolFromNauticus.UseVisualStyleBackColor = true;
            this.rbToolFromNauticus.Click += new System.EventHandler(this.rbToolFromNauticus_Click);
            // 
            // rbToolFromLibrary
            // 
            this.rbToolFromLibrary.AutoSize = true;
            this.rbToolFromLibrary.Location = new System.Drawing.Point(239, 340);
            this.rbToolFromLibrary.Name = "rbToolFromLibrary";
            this.rbToolFromLibrary.Size = new System.Drawing.Size(76, 17);
            this.rbToolFromLibrary.TabIndex = 10;
            this.rbToolFromLibrary.Text = "Tool library";
            this.rbToolFromLibrary.UseVisualStyleBackColor = true;
            this.rbToolFromLibrary.Click += new System.EventHandler(this.rbToolFromLibrary_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(9, 342);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(83, 13);
            this.label7.TabIndex = 77;
            this.label7.Text = "Select tool from:";
            // 
            // rbToolFromAttachment
            // 
            this.rbToolFromAttachment.AutoSize = true;
            this.rbToolFromAttachment.Location = new System.Drawing.Point(331, 340);
            this.rbToolFromAttachment.Name = "rbToolFromAttachment";
            this.rbToolFromAttachment.Size = new System.Drawing.Size(79, 17);
            this.rbToolFromAttachment.TabIndex = 11;
            this.rbToolFromAttachment.Text = "Attachment";
            this.rbToolFromAttachment.UseVisualStyleBackColor = true;
            this.rbToolFromAttachment.Click += new System.EventHandler(this.rbToolFromAttachment_Click);
            // 
            // dgvTools
            // 
            this.dgvTools.AllowUserToAddRows = false;
            this.dgvTools.AllowUserToDeleteRows = false;
            this.dgvTools.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvTools.AutoGenerateColumns = false;
            headerCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            headerCellStyle.BackColor = System.Drawing.SystemColors.Control;
            headerCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            headerCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvTools.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.dgvTools.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTools.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nameDataGridViewTextBoxColumn,
            this.descriptionDataGridViewTextBoxColumn,
            this.ruleReferenceDataGridViewTextBoxColumn,
            this.ruleEditionDataGridViewTextBoxColumn,
            this.responsibleUnitDataGridViewTextBoxColumn,
            this.VersionNauticusToolLocal});
            this.dgvTools.DataSource = this.bindTools;
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvTools.DefaultCellStyle = defaultCellStyle;
            this.dgvTools.Location = new System.Drawing.Point(12, 393);
            this.dgvTools.MultiSelect = false;
            this.dgvTools.Name = "dgvTools";
            rowHeaderCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeaderCellStyle.BackColor = System.Drawing.SystemColors.Control;
            rowHeaderCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            rowHeaderCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeaderCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeaderCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeaderCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvTools.RowHeadersDefaultCellStyle = rowHeaderCellStyle;
            this.dgvTools.RowTemplate.Height = 24;
            this.dgvTools.Size = new System.Drawing.Size(517, 203);
            this.dgvTools.TabIndex = 14;
            this.dgvTools.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvTools_ColumnHeaderMouseClick);
            this.dgvTools.SelectionChanged += new System.EventHandler(this.dgvTools_SelectionChanged);
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "Name";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            this.nameDataGridViewTextBoxColumn.MinimumWidth = 120;
            // 
            // descriptionDataGridViewTextBoxColumn
            // 
            this.descriptionDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
            this.descriptionDataGridViewTextBoxColumn.HeaderText = "Description";
            this.descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            this.descriptionDataGridViewTextBoxColumn.ReadOnly = true;
            this.descriptionDataGridViewTextBoxColumn.MinimumWidth = 100;
            this.descriptionDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // ruleReferenceDataGridViewTextBoxColumn
            // 
            this.ruleReferenceDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ruleReferenceDataGridViewTextBoxColumn.DataPropertyName = "RuleReference";
            this.ruleReferenceDataGridViewTextBoxColumn.HeaderText = "Rule reference";
            this.ruleReferenceDataGridViewTextBoxColumn.Name = "ruleReferenceDataGridViewTextBoxColumn";
            this.ruleReferenceDataGridViewTextBoxColumn.ReadOnly = true;
            this.ruleReferenceDataGridViewTextBoxColumn.Width = 102;
            // 
            // ruleEditionDataGridViewTextBoxColumn
            // 
            this.ruleEditionDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ruleEditionDataGridViewTextBoxColumn.DataPropertyName = "RuleEdition";
            this.ruleEditionDataGridViewTextBoxColumn.HeaderText = "Rule edition";
            this.ruleEditionDataGridViewTextBoxColumn.Name = "ruleEditionDataGridViewTextBoxColumn";
            this.ruleEditionDataGridViewTextBoxColumn.ReadOnly = true;
            this.ruleEditionDataGridViewTextBoxColumn.Width = 102;
            // 
            // responsibleUnitDataGridViewTextBoxColumn
            // 
            this.responsibleUnitDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.responsibleUnitDataGridViewTextBoxColumn.DataPropertyName = "ResponsibleUnit";
            this.responsibleUnitDataGridViewTextBoxColumn.HeaderText = "Responsible unit";
            this.responsibleUnitDataGridViewTextBoxColumn.Name = "responsibleUnitDataGridViewTextBoxColumn";
            this.responsibleUnitDataGridViewTextBoxColumn.ReadOnly = true;
            this.responsibleUnitDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.responsibleUnitDataGridViewTextBoxColumn.Width = 102;
            // 
            // VersionNauticusToolLocal
            // 
            this.VersionNauticusToolLocal.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.VersionNauticusToolLocal.DataPropertyName = "VersionNauticusToolLocal";
            this.VersionNauticusToolLocal.HeaderText = "Version";
            this.VersionNauticusToolLocal.Name = "VersionNauticusToolLocal";
            this.VersionNauticusToolLocal.ReadOnly = true;
            this.VersionNauticusToolLocal.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.VersionNauticusToolLocal.Width = 67;
            // 
            // bindTools
            // 
            this.bindTools.DataSource = typeof(GALDALOR.NMCP.WorkflowManager.Models.ICalculationTool);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(9, 368);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(64, 13);
            this.label8.TabIndex = 80;
            this.label8.Text = "Attachment:";
            // 
            // txtAttachment
            // 
            this.txtAttachment.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAttachment.Enabled = false;
            this.txtAttachment.Location = new System.Drawing.Point(140, 364);
            this.txtAttachment.Name = "txtAttachment";
            this.txtAttachment.ReadOnly = true;
            this.txtAttachment.Size = new System.Drawing.Size(324, 20);
            this.txtAttachment.TabIndex = 12;
            // 
            // cboRuleVersion
            // 
            this.cboRuleVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cboRuleVersion.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cboRuleVersion.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboRuleVersion.FormattingEnabled = true;
            this.cboRuleVersion.Location = new System.Drawing.Point(128, 74);
            this.cboRuleVersion.Name = "cboRuleVersion";
            this.cboRuleVersion.Size = new System.Drawing.Size(373, 21);
            this.cboRuleVersion.TabIndex = 6;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 77);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(98, 13);
            this.label1.TabIndex = 83;
            this.label1.Text = "Rule/code version:";
            // 
            // txtProductName
            // 
            this.txtProductName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProductName.Location = new System.Drawing.Point(140, 57);
            this.txtProductName.Name = "txtProductName";
            this.txtProductName.Size = new System.Drawing.Size(389, 20);
            this.txtProductName.TabIndex = 1;
            // 
            // lbProductName
            // 
            this.lbProductName.AutoSize = true;
            this.lbProductName.Location = new System.Drawing.Point(9, 60);
            this.lbProductName.Name = "lbProductName";
            this.lbProductName.Size = new System.Drawing.Size(60, 13);
            this.lbProductName.TabIndex = 85;
            this.lbProductName.Text = "Reference:";
            // 
            // chkActivate
            // 
            this.chkActivate.Checked = true;
            this.chkActivate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkActivate.Location = new System.Drawing.Point(12, 604);
            this.chkActivate.MinimumSize = new System.Drawing.Size(0, 30);
            this.chkActivate.Name = "chkActivate";
            this.chkActivate.Size = new System.Drawing.Size(240, 30);
            this.chkActivate.TabIndex = 86;
            this.chkActivate.Text = "Activate calculation when pressing OK";
            this.chkActivate.UseVisualStyleBackColor = true;
            // 
            // collapsibleGroupBox1
            // 
            this.collapsibleGroupBox1.Caption = "Rule/code settings";
            this.collapsibleGroupBox1.ContainsTrashCan = false;
            this.collapsibleGroupBox1.Controls.Add(this.lbRuleEdition);
            this.collapsibleGroupBox1.Controls.Add(this.cboRuleName);
            this.collapsibleGroupBox1.Controls.Add(this.label4);
            this.collapsibleGroupBox1.Controls.Add(this.cboRuleChapter);
            this.collapsibleGroupBox1.Controls.Add(this.label1);
            this.collapsibleGroupBox1.Controls.Add(this.cboRuleVersion);
            this.collapsibleGroupBox1.Location = new System.Drawing.Point(12, 200);
            this.collapsibleGroupBox1.Name = "collapsibleGroupBox1";
            this.collapsibleGroupBox1.Size = new System.Drawing.Size(518, 101);
            this.collapsibleGroupBox1.TabIndex = 87;
            // 
            // frmAddCalculation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(542, 639);
            this.Controls.Add(this.collapsibleGroupBox1);
            this.Controls.Add(this.chkActivate);
            this.Controls.Add(this.txtProductName);
            this.Controls.Add(this.lbProductName);
            this.Controls.Add(this.txtAttachment);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.dgvTools);
            this.Controls.Add(this.rbToolFromAttachment);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.rbToolFromLibrary);
            this.Controls.Add(this.rbToolFromNauticus);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.dtpCalcDate);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnBrowseAttachment);
            this.Controls.Add(this.cboStatus);
            this.Controls.Add(this.lbStatus);
            this.Controls.Add(this.txtComments);
            this.Controls.Add(this.lbComments);
            this.Controls.Add(this.txtDisplayName);
            this.Controls.Add(this.lbDisplayName);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Name = "frmAddCalculation";
            this.Text = "Add calculation";
            ((System.ComponentModel.ISupportInitialize)(this.dgvTools)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindTools)).EndInit();
            this.collapsibleGroupBox1.ResumeLayout(false);
            this.collapsibleGroupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button btnBrowseAttachment;
        private System.Windows.Forms.ComboBox cboStatus;
        private System.Windows.Forms.Label lbStatus;
        private System.Windows.Forms.TextBox txtComments;
        private System.Windows.Forms.Label lbComments;
        private System.Windows.Forms.TextBox txtDisplayName;
        private System.Windows.Forms.Label lbRuleEdition;
        private System.Windows.Forms.Label lbDisplayName;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.DateTimePicker dtpCalcDate;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cboRuleName;
        private System.Windows.Forms.ComboBox cboRuleChapter;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.RadioButton rbToolFromNauticus;
        private System.Windows.Forms.RadioButton rbToolFromLibrary;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.RadioButton rbToolFromAttachment;
        private GALDALOR.NMCP.Common.Win.NMCPDataGridView dgvTools;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtAttachment;
        private System.Windows.Forms.ComboBox cboRuleVersion;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.BindingSource bindTools;
        private System.Windows.Forms.TextBox txtProductName;
        private System.Windows.Forms.Label lbProductName;
        private System.Windows.Forms.CheckBox chkActivate;
        private GALDALOR.NMCP.Common.Win.CollapsibleGroupBox collapsibleGroupBox1;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ruleReferenceDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn responsibleUnitDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn ruleEditionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn VersionNauticusToolLocal;
    }
}
