namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    partial class DlgReport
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle columnHeadersCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeadersCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgReport));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.txtExportFolder = new System.Windows.Forms.TextBox();
            this.btnBrowseFolder = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.Label();
            this.btnFont = new System.Windows.Forms.Button();
            this.label7 = new System.Windows.Forms.Label();
            this.radioBtnColor = new System.Windows.Forms.RadioButton();
            this.radioBtnBlackWhite = new System.Windows.Forms.RadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this.radioBtnWord = new System.Windows.Forms.RadioButton();
            this.radioBtnExcel = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dgvResults = new GALDALOR.NMCP.Common.Win.NMCPDataGridView();
            this.colIsEnabled = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colOperatingModeIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLoadcaseIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colType = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSelectedMassesShaftString = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colResultName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.printResultBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblAspectRatio = new System.Windows.Forms.Label();
            this.lblAspectRatioDescription = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.cmbOperatingMode = new System.Windows.Forms.ComboBox();
            this.cmbLoadcase = new System.Windows.Forms.ComboBox();
            this.txtAspectRatio = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.btnDelete = new System.Windows.Forms.Button();
            this.chkTwoChartsOnPage = new System.Windows.Forms.CheckBox();
            this.chkFrequencyDomainResults = new System.Windows.Forms.CheckBox();
            this.chkUpdateDefaultSelectedResults = new System.Windows.Forms.CheckBox();
            this.chkSelectAllPrintResults = new System.Windows.Forms.CheckBox();
            this.chkTimeDomainResults = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printResultBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(588, 610);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(669, 610);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(16, 539);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(148, 13);
            this.label5.TabIndex = 10;
            this.label5.Text = "Export the report to this folder:";
            // 
            // txtExportFolder
            // 
            this.txtExportFolder.Location = new System.Drawing.Point(13, 556);
            this.txtExportFolder.Name = "txtExportFolder";
            this.txtExportFolder.Size = new System.Drawing.Size(286, 20);
            this.txtExportFolder.TabIndex = 11;
            // 
            // btnBrowseFolder
            // 
            this.btnBrowseFolder.Location = new System.Drawing.Point(306, 552);
            this.btnBrowseFolder.Name = "btnBrowseFolder";
            this.btnBrowseFolder.Size = new System.Drawing.Size(30, 23);
            this.btnBrowseFolder.TabIndex = 12;
            this.btnBrowseFolder.Text = "...";
            this.btnBrowseFolder.UseVisualStyleBackColor = true;
            this.btnBrowseFolder.Click += new System.EventHandler(this.btnBrowseFolder_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(388, 554);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(54, 13);
            this.label6.TabIndex = 13;
            this.label6.Text = "Font type:";
            // 
            // btnFont
            // 
            this.btnFont.Location = new System.Drawing.Point(448, 552);
            this.btnFont.Name = "btnFont";
            this.btnFont.Size = new System.Drawing.Size(30, 23);
            this.btnFont.TabIndex = 14;
            this.btnFont.Text = "...";
            this.btnFont.UseVisualStyleBackColor = true;
            this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(506, 554);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(33, 13);
            this.label7.TabIndex = 15;
            this.label7.Text = "Style:";
            // 
            // radioBtnColor
            // 
            this.radioBtnColor.AutoSize = true;
            this.radioBtnColor.Checked = true;
            this.radioBtnColor.Location = new System.Drawing.Point(3, 3);
            this.radioBtnColor.Name = "radioBtnColor";
            this.radioBtnColor.Size = new System.Drawing.Size(49, 17);
            this.radioBtnColor.TabIndex = 16;
            this.radioBtnColor.TabStop = true;
            this.radioBtnColor.Text = "Color";
            this.radioBtnColor.UseVisualStyleBackColor = true;
            // 
            // radioBtnBlackWhite
            // 
            this.radioBtnBlackWhite.AutoSize = true;
            this.radioBtnBlackWhite.Location = new System.Drawing.Point(3, 25);
            this.radioBtnBlackWhite.Name = "radioBtnBlackWhite";
            this.radioBtnBlackWhite.Size = new System.Drawing.Size(85, 17);
            this.radioBtnBlackWhite.TabIndex = 17;
            this.radioBtnBlackWhite.Text = "Black/White";
            this.radioBtnBlackWhite.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(653, 554);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(42, 13);
            this.label8.TabIndex = 18;
            this.label8.Text = "Format:";
            // 
            // radioBtnWord
            // 
            this.radioBtnWord.AutoSize = true;
            this.radioBtnWord.Checked = true;
            this.radioBtnWord.Location = new System.Drawing.Point(699, 552);
            this.radioBtnWord.Name = "radioBtnWord";
            this.radioBtnWord.Size = new System.Drawing.Size(51, 17);
            this.radioBtnWord.TabIndex = 19;
            this.radioBtnWord.TabStop = true;
            this.radioBtnWord.Text = "Word";
            this.radioBtnWord.UseVisualStyleBackColor = true;
            // 
            // radioBtnExcel
            // 
            this.radioBtnExcel.AutoSize = true;
            this.radioBtnExcel.Enabled = false;
            this.radioBtnExcel.Location = new System.Drawing.Point(699, 575);
            this.radioBtnExcel.Name = "radioBtnExcel";
            this.radioBtnExcel.Size = new System.Drawing.Size(51, 17);
            this.radioBtnExcel.TabIndex = 20;
            this.radioBtnExcel.Text = "Excel";
            this.radioBtnExcel.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.radioBtnColor);
            this.panel1.Controls.Add(this.radioBtnBlackWhite);
            this.panel1.Location = new System.Drawing.Point(545, 552);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(90, 50);
            this.panel1.TabIndex = 21;
            // 
            // dgvResults
            // 
            this.dgvResults.AllowUserToAddRows = false;
            this.dgvResults.AllowUserToDeleteRows = false;
            this.dgvResults.AutoGenerateColumns = false;
            columnHeadersCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            columnHeadersCellStyle.BackColor = System.Drawing.SystemColors.Control;
            columnHeadersCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            columnHeadersCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnHeadersCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeadersCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeadersCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvResults.ColumnHeadersDefaultCellStyle = columnHeadersCellStyle;
            this.dgvResults.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvResults.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIsEnabled,
            this.colOperatingModeIndex,
            this.colLoadcaseIndex,
            this.colType,
            this.colSelectedMassesShaftString,
            this.colResultName});
            this.dgvResults.DataSource = this.printResultBindingSource;
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvResults.DefaultCellStyle = defaultCellStyle;
            this.dgvResults.Location = new System.Drawing.Point(13, 98);
            this.dgvResults.MultiSelect = false;
            this.dgvResults.Name = "dgvResults";
            rowHeadersCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeadersCellStyle.BackColor = System.Drawing.SystemColors.Control;
            rowHeadersCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            rowHeadersCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeadersCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeadersCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeadersCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvResults.RowHeadersDefaultCellStyle = rowHeadersCellStyle;
            this.dgvResults.Size = new System.Drawing.Size(731, 425);
            this.dgvResults.TabIndex = 22;
            this.dgvResults.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgvResults_ColumnHeaderMouseClick);
            this.dgvResults.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvResults_DataBindingComplete);
            this.dgvResults.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dgvResults_RowsAdded);
            this.dgvResults.SelectionChanged += new System.EventHandler(this.dgvResults_SelectionChanged);
            this.dgvResults.KeyUp += new System.Windows.Forms.KeyEventHandler(this.dgvResults_KeyUp);
            // 
            // colIsEnabled
            // 
            this.colIsEnabled.DataPropertyName = "IsEnabled";
            this.colIsEnabled.HeaderText = "";
            this.colIsEnabled.Name = "colIsEnabled";
            this.colIsEnabled.Width = 20;
            // 
            // colOperatingModeIndex
            // 
            this.colOperatingModeIndex.DataPropertyName = "OperatingModeIndex";
            this.colOperatingModeIndex.HeaderText = "Operating mode";
            this.colOperatingModeIndex.Name = "colOperatingModeIndex";
            this.colOperatingModeIndex.ReadOnly = true;
            this.colOperatingModeIndex.Width = 110;
            // 
            // colLoadcaseIndex
            // 
            this.colLoadcaseIndex.DataPropertyName = "LoadcaseRealIndex";
            this.colLoadcaseIndex.HeaderText = "Load case";
            this.colLoadcaseIndex.Name = "colLoadcaseIndex";
            this.colLoadcaseIndex.ReadOnly = true;
            this.colLoadcaseIndex.Width = 80;
            // 
            // colType
            // 
            this.colType.DataPropertyName = "Type";
            this.colType.HeaderText = "Type";
            this.colType.Name = "colType";
            this.colType.ReadOnly = true;
            this.colType.Width = 60;
            // 
            // colSelectedMassesShaftString
            // 
            this.colSelectedMassesShaftString.DataPropertyName = "SelectedMassesShaftString";
            this.colSelectedMassesShaftString.HeaderText = "Mass/shaft ID";
            this.colSelectedMassesShaftString.Name = "colSelectedMassesShaftString";
            this.colSelectedMassesShaftString.ReadOnly = true;
            // 
            // colResultName
            // 
            this.colResultName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colResultName.DataPropertyName = "SelectedCategory";
            this.colResultName.HeaderText = "Result name";
            this.colResultName.Name = "colResultName";
            this.colResultName.ReadOnly = true;
            // 
            // printResultBindingSource
            // 
            this.printResultBindingSource.DataSource = typeof(GALDALOR.NMCP.TorsionalVibration.Model.Result.PrintResult);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 80);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(45, 13);
            this.label1.TabIndex = 23;
            this.label1.Text = "Results:";
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnMoveUp.BackgroundImage")));
            this.btnMoveUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnMoveUp.Location = new System.Drawing.Point(760, 263);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Size = new System.Drawing.Size(24, 24);
            this.btnMoveUp.TabIndex = 24;
            this.btnMoveUp.UseVisualStyleBackColor = true;
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnMoveDown.BackgroundImage")));
            this.btnMoveDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnMoveDown.Location = new System.Drawing.Point(760, 298);
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Size = new System.Drawing.Size(24, 24);
            this.btnMoveDown.TabIndex = 25;
            this.btnMoveDown.UseVisualStyleBackColor = true;
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(85, 13);
            this.label2.TabIndex = 26;
            this.label2.Text = "Operating mode:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(16, 34);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(60, 13);
            this.label3.TabIndex = 27;
            this.label3.Text = "Load case:";
            // 
            // lblAspectRatio
            // 
            this.lblAspectRatio.AutoSize = true;
            this.lblAspectRatio.Location = new System.Drawing.Point(16, 57);
            this.lblAspectRatio.Name = "lblAspectRatio";
            this.lblAspectRatio.Size = new System.Drawing.Size(85, 13);
            this.lblAspectRatio.TabIndex = 36;
            this.lblAspectRatio.Text = "Chart result aspect ratio:";
            // 
            // lblAspectRatioDescription
            // 
            this.lblAspectRatioDescription.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lblAspectRatioDescription.Location = new System.Drawing.Point(335, 55);
            this.lblAspectRatioDescription.Font = new System.Drawing.Font("Symbol", 7.8F, System.Drawing.FontStyle.Bold);
            this.lblAspectRatioDescription.Name = "lblAspectRatioDescription";
            this.lblAspectRatioDescription.Size = new System.Drawing.Size(10, 13);
            this.lblAspectRatioDescription.TabIndex = 38;
            this.lblAspectRatioDescription.String = "?";
            this.lblAspectRatioDescription.TabStop = true;
            this.lblAspectRatioDescription.ShowToolTip = true;
            this.lblAspectRatioDescription.Tooltip = "Aspect ratio = chart width / chart height ";
            // 
            // cmbOperatingMode
            // 
            this.cmbOperatingMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbOperatingMode.FormattingEnabled = true;
            this.cmbOperatingMode.Location = new System.Drawing.Point(137, 6);
            this.cmbOperatingMode.Name = "cmbOperatingMode";
            this.cmbOperatingMode.Size = new System.Drawing.Size(197, 21);
            this.cmbOperatingMode.TabIndex = 28;
            this.cmbOperatingMode.SelectedIndexChanged += new System.EventHandler(this.cmbOperatingMode_SelectedIndexChanged);
            // 
            // cmbLoadcase
            // 
            this.cmbLoadcase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLoadcase.FormattingEnabled = true;
            this.cmbLoadcase.Location = new System.Drawing.Point(137, 31);
            this.cmbLoadcase.Name = "cmbLoadcase";
            this.cmbLoadcase.Size = new System.Drawing.Size(197, 21);
            this.cmbLoadcase.TabIndex = 29;
            this.cmbLoadcase.SelectedIndexChanged += new System.EventHandler(this.cmbLoadcase_SelectedIndexChanged);
            // 
            // txtAspectRatio
            // 
            this.txtAspectRatio.Location = new System.Drawing.Point(137, 54);
            this.txtAspectRatio.Name = "txtAspectRatio";
            this.txtAspectRatio.Size = new System.Drawing.Size(197, 21);
            this.txtAspectRatio.EditWidth = 197;
            this.txtAspectRatio.TabIndex = 37;
            this.txtAspectRatio.ScientificFormat = false;
            this.txtAspectRatio.ShowToolTip = false;
            this.txtAspectRatio.ShowUnit = false;
            this.txtAspectRatio.Decimals = 2;
            this.txtAspectRatio.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtAspectRatio_ValueChanged);
            // 
            // btnDelete
            // 
            this.btnDelete.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnDelete.BackgroundImage")));
            this.btnDelete.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnDelete.Location = new System.Drawing.Point(760, 229);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(24, 23);
            this.btnDelete.TabIndex = 30;
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // chkTwoChartsOnPage
            // 
            this.chkTwoChartsOnPage.AutoSize = true;
            this.chkTwoChartsOnPage.Location = new System.Drawing.Point(390, 585);
            this.chkTwoChartsOnPage.Name = "chkTwoChartsOnPage";
            this.chkTwoChartsOnPage.Size = new System.Drawing.Size(138, 17);
            this.chkTwoChartsOnPage.TabIndex = 31;
            this.chkTwoChartsOnPage.Text = "Two charts in one page";
            this.chkTwoChartsOnPage.UseVisualStyleBackColor = true;
            // 
            // chkFrequencyDomainResults
            // 
            this.chkFrequencyDomainResults.AutoSize = true;
            this.chkFrequencyDomainResults.Location = new System.Drawing.Point(400, 9);
            this.chkFrequencyDomainResults.Name = "chkFrequencyDomainResults";
            this.chkFrequencyDomainResults.Size = new System.Drawing.Size(146, 17);
            this.chkFrequencyDomainResults.TabIndex = 32;
            this.chkFrequencyDomainResults.Text = "Frequency domain results";
            this.chkFrequencyDomainResults.UseVisualStyleBackColor = true;
            this.chkFrequencyDomainResults.CheckedChanged += new System.EventHandler(this.chkFrequencyDomainResults_CheckedChanged);
            // 
            // chkUpdateDefaultSelectedResults
            // 
            this.chkUpdateDefaultSelectedResults.AutoSize = true;
            this.chkUpdateDefaultSelectedResults.Location = new System.Drawing.Point(560, 9);
            this.chkUpdateDefaultSelectedResults.Name = "chkUpdateDefaultSelectedResults";
            this.chkUpdateDefaultSelectedResults.Size = new System.Drawing.Size(156, 17);
            this.chkUpdateDefaultSelectedResults.TabIndex = 34;
            this.chkUpdateDefaultSelectedResults.Text = "Update default selected results";
            this.chkUpdateDefaultSelectedResults.UseVisualStyleBackColor = true;
            this.chkUpdateDefaultSelectedResults.CheckedChanged += new System.EventHandler(this.chkUpdateDefaultSelectedResults_CheckedChanged);
            // 
            // chkSelectAllPrintResults
            // 
            this.chkSelectAllPrintResults.AutoSize = true;
            this.chkSelectAllPrintResults.Location = new System.Drawing.Point(560, 34);
            this.chkSelectAllPrintResults.Name = "chkSelectAllPrintResults";
            this.chkSelectAllPrintResults.Size = new System.Drawing.Size(156, 17);
            this.chkSelectAllPrintResults.TabIndex = 35;
            this.chkSelectAllPrintResults.Text = "Select all results";
            this.chkSelectAllPrintResults.UseVisualStyleBackColor = true;
            this.chkSelectAllPrintResults.Checked = true;
            this.chkSelectAllPrintResults.CheckedChanged += new System.EventHandler(this.chkSelectAllPrintResults_CheckedChanged);
            // 
            // chkTimeDomainResults
            // 
            this.chkTimeDomainResults.AutoSize = true;
            this.chkTimeDomainResults.Location = new System.Drawing.Point(400, 34);
            this.chkTimeDomainResults.Name = "chkTimeDomainResults";
            this.chkTimeDomainResults.Size = new System.Drawing.Size(119, 17);
            this.chkTimeDomainResults.TabIndex = 33;
            this.chkTimeDomainResults.Text = "Time domain results";
            this.chkTimeDomainResults.UseVisualStyleBackColor = true;
            this.chkTimeDomainResults.CheckedChanged += new System.EventHandler(this.chkTimeDomainResults_CheckedChanged);
            // 
            // DlgReport
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(796, 645);
            this.Controls.Add(this.chkTimeDomainResults);
            this.Controls.Add(this.chkFrequencyDomainResults);
            this.Controls.Add(this.chkUpdateDefaultSelectedResults);
            this.Controls.Add(this.chkSelectAllPrintResults);
            this.Controls.Add(this.chkTwoChartsOnPage);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.cmbLoadcase);
            this.Controls.Add(this.cmbOperatingMode);
            this.Controls.Add(this.txtAspectRatio);
            this.Controls.Add(this.lblAspectRatio);
            this.Controls.Add(this.lblAspectRatioDescription);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnMoveDown);
            this.Controls.Add(this.btnMoveUp);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dgvResults);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.radioBtnExcel);
            this.Controls.Add(this.radioBtnWord);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.btnFont);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.btnBrowseFolder);
            this.Controls.Add(this.txtExportFolder);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Name = "DlgReport";
            this.Text = "Print Report";
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printResultBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox txtExportFolder;
        private System.Windows.Forms.Button btnBrowseFolder;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnFont;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.RadioButton radioBtnColor;
        private System.Windows.Forms.RadioButton radioBtnBlackWhite;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.RadioButton radioBtnWord;
        private System.Windows.Forms.RadioButton radioBtnExcel;
        private System.Windows.Forms.Panel panel1;
        private GALDALOR.NMCP.Common.Win.NMCPDataGridView dgvResults;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnMoveUp;
        private System.Windows.Forms.Button btnMoveDown;
        public System.Windows.Forms.BindingSource printResultBindingSource;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblAspectRatio;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblAspectRatioDescription;
        private System.Windows.Forms.ComboBox cmbOperatingMode;
        private System.Windows.Forms.ComboBox cmbLoadcase;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtAspectRatio;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colIsEnabled;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOperatingModeIndex;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLoadcaseIndex;
        private System.Windows.Forms.DataGridViewTextBoxColumn colType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSelectedMassesShaftString;
        private System.Windows.Forms.DataGridViewTextBoxColumn colResultName;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.CheckBox chkTwoChartsOnPage;
        private System.Windows.Forms.CheckBox chkFrequencyDomainResults;
        private System.Windows.Forms.CheckBox chkUpdateDefaultSelectedResults;
        private System.Windows.Forms.CheckBox chkSelectAllPrintResults;
        private System.Windows.Forms.CheckBox chkTimeDomainResults;
    }
}
