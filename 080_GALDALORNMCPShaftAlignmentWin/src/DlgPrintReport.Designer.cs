namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    partial class DlgPrintReport
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckedListBox lstTextFiles;
        private System.Windows.Forms.CheckedListBox lstCharts;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnTextResultUp;
        private System.Windows.Forms.Button btnTextResultDown;
        private System.Windows.Forms.Button btnChartResultDown;
        private System.Windows.Forms.Button btnChartResultUp;
        private System.Windows.Forms.Label lblExportReportToFolder;
        private System.Windows.Forms.TextBox textboxExportFolder;
        private System.Windows.Forms.Button btnBrowseFolder;
        private System.Windows.Forms.Label lblFontType;
        private System.Windows.Forms.Button btnSelectFont;
        private System.Windows.Forms.Label lblStyle;
        private System.Windows.Forms.RadioButton radioButtonColor;
        private System.Windows.Forms.RadioButton radioButtonBlackWhite;
        private GALDALOR.NMCP.Common.Win.NMCPDataGridView dgvConditions;
        private System.Windows.Forms.CheckBox cbSortByConditon;
        private System.Windows.Forms.CheckBox cbSortByName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColShow;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColIndex;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColConditionName;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColSelectAll;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColOpenCondition;
        private System.Windows.Forms.GroupBox gbOilChart;
        private System.Windows.Forms.GroupBox gbResultAlignment;
        private System.Windows.Forms.GroupBox gbOutputSequence;
        private System.Windows.Forms.CheckBox chkOutputInCondition;
        private System.Windows.Forms.CheckBox chkOutputInTextChart;
        private System.Windows.Forms.CheckBox chkOutputInChartText;
        private System.Windows.Forms.CheckBox chkOutputTextInTableFormat;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgPrintReport));
            System.Windows.Forms.DataGridViewCellStyle headerCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle rowHeaderCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle selectAllCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle openConditionCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.btnOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lstTextFiles = new System.Windows.Forms.CheckedListBox();
            this.lstCharts = new System.Windows.Forms.CheckedListBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnTextResultDown = new System.Windows.Forms.Button();
            this.btnTextResultUp = new System.Windows.Forms.Button();
            this.btnChartResultDown = new System.Windows.Forms.Button();
            this.btnChartResultUp = new System.Windows.Forms.Button();
            this.lblExportReportToFolder = new System.Windows.Forms.Label();
            this.textboxExportFolder = new System.Windows.Forms.TextBox();
            this.btnBrowseFolder = new System.Windows.Forms.Button();
            this.lblFontType = new System.Windows.Forms.Label();
            this.btnSelectFont = new System.Windows.Forms.Button();
            this.lblStyle = new System.Windows.Forms.Label();
            this.radioButtonColor = new System.Windows.Forms.RadioButton();
            this.radioButtonBlackWhite = new System.Windows.Forms.RadioButton();
            this.dgvConditions = new GALDALOR.NMCP.Common.Win.NMCPDataGridView();
            this.ColShow = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColConditionName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColSelectAll = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColOpenCondition = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.cbSortByConditon = new System.Windows.Forms.CheckBox();
            this.cbSortByName = new System.Windows.Forms.CheckBox();
            this.gbOilChart = new System.Windows.Forms.GroupBox();
            this.gbResultAlignment = new System.Windows.Forms.GroupBox();
            this.gbOutputSequence = new System.Windows.Forms.GroupBox();
            this.chkOutputInCondition = new System.Windows.Forms.CheckBox();
            this.chkOutputInTextChart = new System.Windows.Forms.CheckBox();
            this.chkOutputInChartText = new System.Windows.Forms.CheckBox();
            this.chkOutputTextInTableFormat = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgvConditions)).BeginInit();
            this.gbResultAlignment.SuspendLayout();
            this.gbOutputSequence.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(927, 857);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(95, 33);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(16, 240);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(227, 17);
            this.label1.TabIndex = 11;
            this.label1.Text = "Select text files to be printed :";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.label2.Location = new System.Drawing.Point(551, 240);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(188, 17);
            this.label2.TabIndex = 12;
            this.label2.Text = "Select charts to be printed :";
            // 
            // lstTextFiles
            // 
            this.lstTextFiles.CheckOnClick = true;
            this.lstTextFiles.FormattingEnabled = true;
            this.lstTextFiles.Location = new System.Drawing.Point(16, 260);
            this.lstTextFiles.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lstTextFiles.Name = "lstTextFiles";
            this.lstTextFiles.Size = new System.Drawing.Size(475, 514);
            this.lstTextFiles.Sorted = false;
            this.lstTextFiles.TabIndex = 13;
            this.lstTextFiles.HorizontalScrollbar = true;
            this.lstTextFiles.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstTextFiles_ItemCheck);
            this.lstTextFiles.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MouseClickOnListBox);
            // 
            // lstCharts
            // 
            this.lstCharts.CheckOnClick = true;
            this.lstCharts.FormattingEnabled = true;
            this.lstCharts.Location = new System.Drawing.Point(555, 260);
            this.lstCharts.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.lstCharts.Name = "lstCharts";
            this.lstCharts.Size = new System.Drawing.Size(475, 514);
            this.lstCharts.Sorted = false;
            this.lstCharts.TabIndex = 14;
            this.lstCharts.HorizontalScrollbar = true;
            this.lstCharts.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.lstCharts_ItemCheck);
            this.lstCharts.MouseClick += new System.Windows.Forms.MouseEventHandler(this.MouseClickOnListBox);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(16, 11);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(223, 17);
            this.label6.TabIndex = 15;
            this.label6.Text = "Filter for operating conditions";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCancel.Location = new System.Drawing.Point(1029, 857);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(95, 33);
            this.btnCancel.TabIndex = 18;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnTextResultDown
            // 
            this.btnTextResultDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnTextResultDown.BackgroundImage")));
            this.btnTextResultDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnTextResultDown.Location = new System.Drawing.Point(500, 500);
            this.btnTextResultDown.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnTextResultDown.Name = "btnTextResultDown";
            this.btnTextResultDown.Size = new System.Drawing.Size(32, 30);
            this.btnTextResultDown.TabIndex = 20;
            this.btnTextResultDown.UseVisualStyleBackColor = true;
            this.btnTextResultDown.Click += new System.EventHandler(this.btnTextResultDown_Click);
            // 
            // btnTextResultUp
            // 
            this.btnTextResultUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnTextResultUp.BackgroundImage")));
            this.btnTextResultUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnTextResultUp.Location = new System.Drawing.Point(500, 460);
            this.btnTextResultUp.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnTextResultUp.Name = "btnTextResultUp";
            this.btnTextResultUp.Size = new System.Drawing.Size(32, 30);
            this.btnTextResultUp.TabIndex = 19;
            this.btnTextResultUp.UseVisualStyleBackColor = true;
            this.btnTextResultUp.Click += new System.EventHandler(this.btnTextResultUp_Click);
            // 
            // btnChartResultDown
            // 
            this.btnChartResultDown.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnChartResultDown.BackgroundImage")));
            this.btnChartResultDown.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnChartResultDown.Location = new System.Drawing.Point(1039, 500);
            this.btnChartResultDown.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnChartResultDown.Name = "btnChartResultDown";
            this.btnChartResultDown.Size = new System.Drawing.Size(32, 30);
            this.btnChartResultDown.TabIndex = 22;
            this.btnChartResultDown.UseVisualStyleBackColor = true;
            this.btnChartResultDown.Click += new System.EventHandler(this.btnChartResultDown_Click);
            // 
            // btnChartResultUp
            // 
            this.btnChartResultUp.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnChartResultUp.BackgroundImage")));
            this.btnChartResultUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnChartResultUp.Location = new System.Drawing.Point(1039, 460);
            this.btnChartResultUp.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnChartResultUp.Name = "btnChartResultUp";
            this.btnChartResultUp.Size = new System.Drawing.Size(32, 30);
            this.btnChartResultUp.TabIndex = 21;
            this.btnChartResultUp.UseVisualStyleBackColor = true;
            this.btnChartResultUp.Click += new System.EventHandler(this.btnChartResultUp_Click);
            // 
            // lblExportReportToFolder
            // 
            this.lblExportReportToFolder.AutoSize = true;
            this.lblExportReportToFolder.Location = new System.Drawing.Point(12, 798);
            this.lblExportReportToFolder.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblExportReportToFolder.Name = "lblExportReportToFolder";
            this.lblExportReportToFolder.Size = new System.Drawing.Size(200, 17);
            this.lblExportReportToFolder.TabIndex = 23;
            this.lblExportReportToFolder.Text = "Export the report to this folder:";
            // 
            // textboxExportFolder
            // 
            this.textboxExportFolder.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.textboxExportFolder.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystem;
            this.textboxExportFolder.Location = new System.Drawing.Point(16, 817);
            this.textboxExportFolder.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.textboxExportFolder.Name = "textboxExportFolder";
            this.textboxExportFolder.Size = new System.Drawing.Size(432, 22);
            this.textboxExportFolder.TabIndex = 24;
            this.textboxExportFolder.TextChanged += new System.EventHandler(this.textboxExportFolder_TextChanged);
            // 
            // btnBrowseFolder
            // 
            this.btnBrowseFolder.Location = new System.Drawing.Point(457, 817);
            this.btnBrowseFolder.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnBrowseFolder.Name = "btnBrowseFolder";
            this.btnBrowseFolder.Size = new System.Drawing.Size(35, 28);
            this.btnBrowseFolder.TabIndex = 25;
            this.btnBrowseFolder.Text = "...";
            this.btnBrowseFolder.UseVisualStyleBackColor = true;
            this.btnBrowseFolder.Click += new System.EventHandler(this.btnBrowseFolder_Click);
            // 
            // lblFontType
            // 
            this.lblFontType.AutoSize = true;
            this.lblFontType.Location = new System.Drawing.Point(551, 798);
            this.lblFontType.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFontType.Name = "lblFontType";
            this.lblFontType.Size = new System.Drawing.Size(71, 17);
            this.lblFontType.TabIndex = 27;
            this.lblFontType.Text = "Font type:";
            // 
            // btnSelectFont
            // 
            this.btnSelectFont.Location = new System.Drawing.Point(631, 792);
            this.btnSelectFont.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.btnSelectFont.Name = "btnSelectFont";
            this.btnSelectFont.Size = new System.Drawing.Size(35, 28);
            this.btnSelectFont.TabIndex = 29;
            this.btnSelectFont.Text = "...";
            this.btnSelectFont.UseVisualStyleBackColor = true;
            this.btnSelectFont.Click += new System.EventHandler(this.btnSelectFont_Click);
            // 
            // lblStyle
            // 
            this.lblStyle.AutoSize = true;
            this.lblStyle.Location = new System.Drawing.Point(808, 798);
            this.lblStyle.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStyle.Name = "lblStyle";
            this.lblStyle.Size = new System.Drawing.Size(43, 17);
            this.lblStyle.TabIndex = 30;
            this.lblStyle.Text = "Style:";
            // 
            // radioButtonColor
            // 
            this.radioButtonColor.AutoSize = true;
            this.radioButtonColor.Location = new System.Drawing.Point(860, 798);
            this.radioButtonColor.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.radioButtonColor.Name = "radioButtonColor";
            this.radioButtonColor.Size = new System.Drawing.Size(62, 21);
            this.radioButtonColor.TabIndex = 31;
            this.radioButtonColor.TabStop = true;
            this.radioButtonColor.Text = "Color";
            this.radioButtonColor.UseVisualStyleBackColor = true;
            this.radioButtonColor.CheckedChanged += new System.EventHandler(this.radioButtonColor_CheckedChanged);
            // 
            // radioButtonBlackWhite
            // 
            this.radioButtonBlackWhite.AutoSize = true;
            this.radioButtonBlackWhite.Location = new System.Drawing.Point(860, 824);
            this.radioButtonBlackWhite.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.radioButtonBlackWhite.Name = "radioButtonBlackWhite";
            this.radioButtonBlackWhite.Size = new System.Drawing.Size(116, 21);
            this.radioButtonBlackWhite.TabIndex = 32;
            this.radioButtonBlackWhite.TabStop = true;
            this.radioButtonBlackWhite.Text = "Black && White";
            this.radioButtonBlackWhite.UseVisualStyleBackColor = true;
            this.radioButtonBlackWhite.CheckedChanged += new System.EventHandler(this.radioButtonBlackWhite_CheckedChanged);
            // 
            // chkOutputTextInTableFormat
            // 
            this.chkOutputTextInTableFormat.AutoSize = true;
            this.chkOutputTextInTableFormat.Location = new System.Drawing.Point(552, 825);
            this.chkOutputTextInTableFormat.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkOutputTextInTableFormat.Name = "chkOutputTextInTableFormat";
            this.chkOutputTextInTableFormat.Size = new System.Drawing.Size(323, 21);
            this.chkOutputTextInTableFormat.TabIndex = 35;
            this.chkOutputTextInTableFormat.Text = "Output text results in table format";
            this.chkOutputTextInTableFormat.UseVisualStyleBackColor = true;
            // 
            // dgvConditions
            // 
            this.dgvConditions.AllowUserToAddRows = false;
            this.dgvConditions.AllowUserToDeleteRows = false;
            headerCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            headerCellStyle.BackColor = System.Drawing.SystemColors.Control;
            headerCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            headerCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvConditions.ColumnHeadersDefaultCellStyle = headerCellStyle;
            this.dgvConditions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvConditions.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColShow,
            this.ColIndex,
            this.ColConditionName,
            this.ColSelectAll,
            this.ColOpenCondition});
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvConditions.DefaultCellStyle = defaultCellStyle;
            this.dgvConditions.Location = new System.Drawing.Point(20, 31);
            this.dgvConditions.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.dgvConditions.MultiSelect = false;
            this.dgvConditions.Name = "dgvConditions";
            rowHeaderCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeaderCellStyle.BackColor = System.Drawing.SystemColors.Control;
            rowHeaderCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            rowHeaderCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeaderCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeaderCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeaderCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvConditions.RowHeadersDefaultCellStyle = rowHeaderCellStyle;
            this.dgvConditions.RowTemplate.Height = 24;
            this.dgvConditions.Size = new System.Drawing.Size(565, 185);
            this.dgvConditions.TabIndex = 33;
            this.dgvConditions.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvConditions_CellContentClick);
            this.dgvConditions.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgvConditions_CellPainting);
            this.dgvConditions.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvConditions_CellValueChanged);
            // 
            // ColShow
            // 
            this.ColShow.HeaderText = "";
            this.ColShow.Name = "ColShow";
            this.ColShow.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColShow.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ColShow.Width = 25;
            // 
            // ColIndex
            // 
            this.ColIndex.HeaderText = "Index";
            this.ColIndex.Name = "ColIndex";
            this.ColIndex.ReadOnly = true;
            this.ColIndex.Width = 60;
            // 
            // ColConditionName
            // 
            this.ColConditionName.HeaderText = "Condition Name";
            this.ColConditionName.Name = "ColConditionName";
            this.ColConditionName.ReadOnly = true;
            this.ColConditionName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColConditionName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.ColConditionName.Width = 200;
            // 
            // ColSelectAll
            // 
            selectAllCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            selectAllCellStyle.NullValue = false;
            this.ColSelectAll.DefaultCellStyle = selectAllCellStyle;
            this.ColSelectAll.HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ColSelectAll.HeaderText = "Select All";
            this.ColSelectAll.Name = "ColSelectAll";
            this.ColSelectAll.Width = 100;
            // 
            // ColOpenCondition
            // 
            this.ColOpenCondition.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            openConditionCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            openConditionCellStyle.NullValue = false;
            this.ColOpenCondition.DefaultCellStyle = openConditionCellStyle;
            this.ColOpenCondition.HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.ColOpenCondition.HeaderText = "Only open-shaft results";
            this.ColOpenCondition.Name = "ColOpenCondition";
            this.ColOpenCondition.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColOpenCondition.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            // 
            // cbSortByConditon
            // 
            this.cbSortByConditon.AutoSize = true;
            this.cbSortByConditon.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.cbSortByConditon.Location = new System.Drawing.Point(10, 53);
            this.cbSortByConditon.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cbSortByConditon.Name = "cbSortByConditon";
            this.cbSortByConditon.Size = new System.Drawing.Size(323, 21);
            this.cbSortByConditon.TabIndex = 34;
            this.cbSortByConditon.Text = "Align the results by operating conditions";
            this.cbSortByConditon.UseVisualStyleBackColor = true;
            this.cbSortByConditon.CheckedChanged += new System.EventHandler(this.cbSortByConditon_CheckedChanged);
            // 
            // cbSortByName
            // 
            this.cbSortByName.AutoSize = true;
            this.cbSortByName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.cbSortByName.Location = new System.Drawing.Point(10, 25);
            this.cbSortByName.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.cbSortByName.Name = "cbSortByName";
            this.cbSortByName.Size = new System.Drawing.Size(260, 21);
            this.cbSortByName.TabIndex = 35;
            this.cbSortByName.Text = "Align the results by result types";
            this.cbSortByName.UseVisualStyleBackColor = true;
            this.cbSortByName.CheckedChanged += new System.EventHandler(this.cbSortByName_CheckedChanged);
            // 
            // gbOilChart
            // 
            this.gbOilChart.Location = new System.Drawing.Point(900, 110);
            this.gbOilChart.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gbOilChart.Name = "gbOilChart";
            this.gbOilChart.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gbOilChart.Size = new System.Drawing.Size(240, 120);
            this.gbOilChart.TabIndex = 37;
            this.gbOilChart.TabStop = false;
            this.gbOilChart.Text = "groupBox1";
            // 
            // gbResultAlignment
            // 
            this.gbResultAlignment.Controls.Add(this.cbSortByName);
            this.gbResultAlignment.Controls.Add(this.cbSortByConditon);
            this.gbResultAlignment.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbResultAlignment.Location = new System.Drawing.Point(595, 25);
            this.gbResultAlignment.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gbResultAlignment.Name = "gbResultAlignment";
            this.gbResultAlignment.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gbResultAlignment.Size = new System.Drawing.Size(435, 80);
            this.gbResultAlignment.TabIndex = 37;
            this.gbResultAlignment.TabStop = false;
            this.gbResultAlignment.Text = "Results Alignment";
            this.gbResultAlignment.Controls.Add(this.cbSortByName);
            this.gbResultAlignment.Controls.Add(this.cbSortByConditon);
            // 
            // chkOutputInCondition
            // 
            this.chkOutputInCondition.AutoSize = true;
            this.chkOutputInCondition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.chkOutputInCondition.Location = new System.Drawing.Point(10, 25);
            this.chkOutputInCondition.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkOutputInCondition.Name = "chkOutputInCondition";
            this.chkOutputInCondition.Size = new System.Drawing.Size(323, 21);
            this.chkOutputInCondition.TabIndex = 34;
            this.chkOutputInCondition.Text = "Output results in operating condition sequence";
            this.chkOutputInCondition.UseVisualStyleBackColor = true;
            this.chkOutputInCondition.CheckedChanged += new System.EventHandler(this.chkOutputInCondition_CheckedChanged);
            // 
            // chkOutputInTextChart
            // 
            this.chkOutputInTextChart.AutoSize = true;
            this.chkOutputInTextChart.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.chkOutputInTextChart.Location = new System.Drawing.Point(10, 53);
            this.chkOutputInTextChart.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkOutputInTextChart.Name = "chkOutputInTextChart";
            this.chkOutputInTextChart.Size = new System.Drawing.Size(323, 21);
            this.chkOutputInTextChart.TabIndex = 34;
            this.chkOutputInTextChart.Text = "Output results in text and chart sequence";
            this.chkOutputInTextChart.UseVisualStyleBackColor = true;
            this.chkOutputInTextChart.CheckedChanged += new System.EventHandler(this.chkOutputInTextChart_CheckedChanged);
            // 
            // chkOutputInChartText
            // 
            this.chkOutputInChartText.AutoSize = true;
            this.chkOutputInChartText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.chkOutputInChartText.Location = new System.Drawing.Point(10, 81);
            this.chkOutputInChartText.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.chkOutputInChartText.Name = "chkOutputInChartText";
            this.chkOutputInChartText.Size = new System.Drawing.Size(323, 21);
            this.chkOutputInChartText.TabIndex = 34;
            this.chkOutputInChartText.Text = "Output results in chart and text sequence";
            this.chkOutputInChartText.UseVisualStyleBackColor = true;
            this.chkOutputInChartText.CheckedChanged += new System.EventHandler(this.chkOutputInChartText_CheckedChanged);
            // 
            // gbOutputSequence
            // 
            this.gbOutputSequence.Controls.Add(this.chkOutputInCondition);
            this.gbOutputSequence.Controls.Add(this.chkOutputInTextChart);
            this.gbOutputSequence.Controls.Add(this.chkOutputInChartText);
            this.gbOutputSequence.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbOutputSequence.Location = new System.Drawing.Point(595, 110);
            this.gbOutputSequence.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gbOutputSequence.Name = "gbOutputSequence";
            this.gbOutputSequence.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.gbOutputSequence.Size = new System.Drawing.Size(435, 108);
            this.gbOutputSequence.TabIndex = 37;
            this.gbOutputSequence.TabStop = false;
            this.gbOutputSequence.Text = "Output sequence";
            // 
            // DlgPrintReport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(1153, 905);
            this.Controls.Add(this.gbResultAlignment);
            this.Controls.Add(this.gbOutputSequence);
            this.Controls.Add(this.dgvConditions);
            this.Controls.Add(this.chkOutputTextInTableFormat);
            this.Controls.Add(this.radioButtonBlackWhite);
            this.Controls.Add(this.radioButtonColor);
            this.Controls.Add(this.lblStyle);
            this.Controls.Add(this.btnSelectFont);
            this.Controls.Add(this.lblFontType);
            this.Controls.Add(this.btnBrowseFolder);
            this.Controls.Add(this.textboxExportFolder);
            this.Controls.Add(this.lblExportReportToFolder);
            this.Controls.Add(this.btnChartResultDown);
            this.Controls.Add(this.btnChartResultUp);
            this.Controls.Add(this.btnTextResultDown);
            this.Controls.Add(this.btnTextResultUp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.lstCharts);
            this.Controls.Add(this.lstTextFiles);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gbOilChart);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "DlgPrintReport";
            this.Text = "Print Report";
            ((System.ComponentModel.ISupportInitialize)(this.dgvConditions)).EndInit();
            this.gbOilChart.ResumeLayout(false);
            this.gbResultAlignment.ResumeLayout(false);
            this.gbResultAlignment.PerformLayout();
            this.gbOutputSequence.ResumeLayout(false);
            this.gbOutputSequence.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
