using System.Windows.Forms;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    partial class DlgConditionDependent
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblHeading1;
        private System.Windows.Forms.Label lblHeading2;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.BindingSource conditionDependentBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex1;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOperatingConditionDescription1;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colGapSag;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colJack;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colJackContinueAfterReachTop;
        private System.Windows.Forms.DataGridViewTextBoxColumn colJackStiffness;
        private System.Windows.Forms.CheckBox test;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colTemporarySupport;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTemporarySupportOffset;
        private System.Windows.Forms.DataGridViewTextBoxColumn colDLV;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLV;
        private System.Windows.Forms.DataGridViewTextBoxColumn colLH;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMV;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMH;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOffset;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex2;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOperatingConditionDescription2;
        private System.Windows.Forms.DataGridViewTextBoxColumn colClearance;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBearingTEV;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBearingTEH;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBearingRPC;
        private System.Windows.Forms.DataGridViewTextBoxColumn colHullDeflection;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBearingVOC;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            this.conditionDependentBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.superToolTipInfoWrapper1 = new NMCP.Common.Win.SuperToolTipInfoWrapper();
            this.superToolTipInfo1 = new NMCP.Common.Win.SuperToolTipInfo();
            this.colIndex1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOperatingConditionDescription1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGapSag = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colJack = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colJackContinueAfterReachTop = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colJackStiffness = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.test = new System.Windows.Forms.CheckBox();
            this.colTemporarySupport = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colTemporarySupportOffset = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colDLV = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLV = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLH = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMV = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMH = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOffset = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIndex2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOperatingConditionDescription2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colClearance = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBearingTEV = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBearingTEH = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBearingRPC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBearingVOC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colHullDeflection = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblHeading1 = new System.Windows.Forms.Label();
            this.lblHeading2 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.dgvGrid2 = new NMCP.Common.Win.NMCPDataGridView();
            this.dgvGrid1 = new NMCP.Common.Win.NMCPDataGridView();
            this.btnAddCondition = new System.Windows.Forms.Button();
            this.btnRemoveCondition = new System.Windows.Forms.Button();
            this.picDirOfLoads = new System.Windows.Forms.PictureBox();
            this.btnCopyValuesVertical = new System.Windows.Forms.Button();
            this.superToolTip1 = new NMCP.Common.Win.SuperToolTip(this.components);
            this.btnCopyValuesHorizontal = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGrid2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDirOfLoads)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.conditionDependentBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // conditionDependentBindingSource
            // 
            this.conditionDependentBindingSource.DataSource = typeof(GALDALOR.NMCP.ShaftAlignment.Model.ConditionDependentPropertiesBearing);
            // 
            // colIndex1
            // 
            this.colIndex1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colIndex1.DataPropertyName = "OperatingConditionIndex";
            this.colIndex1.HeaderText = "Id\n";
            this.colIndex1.Name = "colIndex1";
            this.colIndex1.ReadOnly = true;
            // 
            // colOperatingConditionDescription1
            // 
            this.colOperatingConditionDescription1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colOperatingConditionDescription1.DataPropertyName = "OperatingConditionName";
            this.colOperatingConditionDescription1.HeaderText = "Condition name\n";
            this.colOperatingConditionDescription1.Name = "colOperatingConditionDescription1";
            // 
            // colGapSag
            // 
            this.colGapSag.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colGapSag.DataPropertyName = "GapSag";
            this.colGapSag.HeaderText = "Open?\n";
            this.colGapSag.Name = "colGapSag";
            // 
            // colJack
            // 
            this.colJack.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colJack.DataPropertyName = "Jack";
            this.colJack.HeaderText = "Jack?\n";
            this.colJack.Name = "colJack";
            // 
            // colJackStiffness
            // 
            this.colJackStiffness.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colJackStiffness.DefaultCellStyle = dataGridViewCellStyle1;
            this.colJackStiffness.DataPropertyName = "JackStiffness";
            this.colJackStiffness.HeaderText = "JackStiffness\n[N/m]";
            this.colJackStiffness.Name = "colJackStiffness";
            // 
            // colJackContinueAfterReachTop
            // 
            this.colJackContinueAfterReachTop.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colJackContinueAfterReachTop.DataPropertyName = "CalculateWhenReachTop";
            this.colJackContinueAfterReachTop.HeaderText = "Continue after reach top";
            this.colJackContinueAfterReachTop.Name = "colJackContinueAfterReachTop";
            // 
            // colTemporarySupport
            // 
            this.colTemporarySupport.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colTemporarySupport.DataPropertyName = "TemporarySupport";
            this.colTemporarySupport.HeaderText = "Temp support?\n";
            this.colTemporarySupport.Name = "colTemporarySupport";
            // 
            // colTemporarySupportOffset
            // 
            this.colTemporarySupportOffset.DataPropertyName = "TemporarySupportOffset";
            dataGridViewCellStyle1.Format = "F0";
            dataGridViewCellStyle1.NullValue = null;
            this.colTemporarySupportOffset.DefaultCellStyle = dataGridViewCellStyle1;
            this.colTemporarySupportOffset.HeaderText = "Offset\n[mm]";
            this.colTemporarySupportOffset.Name = "colTemporarySupportOffset";
            this.colTemporarySupportOffset.ToolTipText = "Temporary support offset";
            // 
            // colDLV
            // 
            this.colDLV.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colDLV.DataPropertyName = "DistributedLoadVertical";
            this.colDLV.DefaultCellStyle = dataGridViewCellStyle1;
            this.colDLV.HeaderText = "Distributed\n[N/m]";
            this.colDLV.Name = "colDLV";
            // 
            // colLV
            // 
            this.colLV.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colLV.DataPropertyName = "ExternalLoadVertical";
            this.colLV.DefaultCellStyle = dataGridViewCellStyle1;
            this.colLV.HeaderText = "Load\n[N]";
            this.colLV.Name = "colLV";
            // 
            // colLH
            // 
            this.colLH.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colLH.DataPropertyName = "ExternalLoadHorizontal";
            this.colLH.DefaultCellStyle = dataGridViewCellStyle1;
            this.colLH.HeaderText = "Load\n[N]";
            this.colLH.Name = "colLH";
            // 
            // colMV
            // 
            this.colMV.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colMV.DataPropertyName = "ExternalMomentVertical";
            this.colMV.DefaultCellStyle = dataGridViewCellStyle1;
            this.colMV.HeaderText = "Moment\n[Nm]";
            this.colMV.Name = "colMV";
            // 
            // colMH
            // 
            this.colMH.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colMH.DataPropertyName = "ExternalMomentHorizontal";
            this.colMH.DefaultCellStyle = dataGridViewCellStyle1;
            this.colMH.HeaderText = "Moment\n[Nm]";
            this.colMH.Name = "colMH";
            // 
            // colOffset
            // 
            this.colOffset.DataPropertyName = "ExternalForceOffset";
            this.colOffset.DefaultCellStyle = dataGridViewCellStyle1;
            this.colOffset.HeaderText = "Applied position corr\n[m]";
            this.colOffset.Width = 160;
            this.colOffset.ToolTipText = "Adjust the position of applied load or bending moment.\nE.g. -100 mm means the applied load will be on the position of\n (Shaft PositionFwd - 100 mm)";
            this.colOffset.Name = "colOffset";
            // 
            // colIndex2
            // 
            this.colIndex2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colIndex2.DataPropertyName = "OperatingConditionIndex";
            this.colIndex2.HeaderText = "Id\n";
            this.colIndex2.Name = "colIndex2";
            this.colIndex2.ReadOnly = true;
            // 
            // colOperatingConditionDescription2
            // 
            this.colOperatingConditionDescription2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colOperatingConditionDescription2.DataPropertyName = "OperatingConditionName";
            this.colOperatingConditionDescription2.HeaderText = "Condition name\n";
            this.colOperatingConditionDescription2.MinimumWidth = 100;
            this.colOperatingConditionDescription2.Name = "colOperatingConditionDescription2";
            // 
            // colClearance
            // 
            this.colClearance.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colClearance.DataPropertyName = "Wear";
            this.colClearance.DefaultCellStyle = dataGridViewCellStyle1;
            this.colClearance.HeaderText = "Bearing wear\n[mm]";
            this.colClearance.Name = "colClearance";
            this.colClearance.ToolTipText = "Bearing wear";
            // 
            // colBearingTEV
            // 
            this.colBearingTEV.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colBearingTEV.DataPropertyName = "ThermalExpansionVertical";
            this.colBearingTEV.DefaultCellStyle = dataGridViewCellStyle1;
            this.colBearingTEV.HeaderText = "Vertical\n[mm]";
            this.colBearingTEV.Name = "colBearingTEV";
            this.colBearingTEV.ToolTipText = "Thermal expansion vertical";
            // 
            // colBearingTEH
            // 
            this.colBearingTEH.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colBearingTEH.DataPropertyName = "ThermalExpansionHorizontal";
            this.colBearingTEH.DefaultCellStyle = dataGridViewCellStyle1;
            this.colBearingTEH.HeaderText = "Horizontal\n[mm]";
            this.colBearingTEH.Name = "colBearingTEH";
            this.colBearingTEH.ToolTipText = "Thermal expansion horizontal";
            // 
            // colBearingRPC
            // 
            this.colBearingRPC.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colBearingRPC.DataPropertyName = "PositionReactionPointCorrection";
            this.colBearingRPC.DefaultCellStyle = dataGridViewCellStyle1;
            this.colBearingRPC.HeaderText = "ReactionPointCorr\n[mm]";
            this.colBearingRPC.Name = "colBearingRPC";
            this.colBearingRPC.ToolTipText = "Correction for reaction point position from the aft edge of bearing";
            // 
            // colBearingVOC
            // 
            this.colBearingVOC.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colBearingVOC.DataPropertyName = "VerticalOffsetCorrection";
            this.colBearingVOC.DefaultCellStyle = dataGridViewCellStyle1;
            this.colBearingVOC.HeaderText = "VerticalOffsetCorr";
            this.colBearingVOC.Name = "colBearingVOC";
            this.colBearingVOC.ToolTipText = "Vertical Offset correction";
            // 
            // colHullDeflection
            // 
            this.colHullDeflection.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colHullDeflection.DataPropertyName = "HullDeflection";
            this.colHullDeflection.DefaultCellStyle = dataGridViewCellStyle1;
            this.colHullDeflection.HeaderText = "Hull def\n[mm]";
            this.colHullDeflection.Name = "colHullDeflection";
            this.colHullDeflection.ToolTipText = "Hull Deflection";
            // 
            // lblHeading1
            // 
            this.lblHeading1.AutoSize = true;
            this.lblHeading1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeading1.Location = new System.Drawing.Point(14, 230);
            this.lblHeading1.Name = "lblHeading1";
            this.lblHeading1.Size = new System.Drawing.Size(0, 13);
            this.lblHeading1.TabIndex = 1;
            // 
            // lblHeading2
            // 
            this.lblHeading2.AutoSize = true;
            this.lblHeading2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeading2.Location = new System.Drawing.Point(14, 433);
            this.lblHeading2.Name = "lblHeading2";
            this.lblHeading2.Size = new System.Drawing.Size(0, 13);
            this.lblHeading2.TabIndex = 7;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(623, 624);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(64, 24);
            this.btnOK.TabIndex = 10;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // dgvGrid2
            // 
            this.dgvGrid2.AllowUserToAddRows = false;
            this.dgvGrid2.AllowUserToDeleteRows = false;
            this.dgvGrid2.AllowUserToResizeRows = false;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvGrid2.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dgvGrid2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle7.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvGrid2.DefaultCellStyle = dataGridViewCellStyle7;
            this.dgvGrid2.Location = new System.Drawing.Point(12, 451);
            this.dgvGrid2.MultiSelect = false;
            this.dgvGrid2.Name = "dgvGrid2";
            dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle8.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvGrid2.RowHeadersDefaultCellStyle = dataGridViewCellStyle8;
            this.dgvGrid2.RowTemplate.Height = 24;
            this.dgvGrid2.Size = new System.Drawing.Size(675, 169);
            this.dgvGrid2.TabIndex = 11;
            this.dgvGrid2.Visible = false;
            this.dgvGrid2.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvGrid_CellClick);
            this.dgvGrid2.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvGrid_CellFormatting);
            this.dgvGrid2.CellParsing += new System.Windows.Forms.DataGridViewCellParsingEventHandler(this.dgvGrid_CellParsing);
            this.dgvGrid2.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvGrid2_CellValueChanged);
            // 
            // dgvGrid1
            // 
            this.dgvGrid1.AllowUserToAddRows = false;
            this.dgvGrid1.AllowUserToDeleteRows = false;
            dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvGrid1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.dgvGrid1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle10.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle10.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle10.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle10.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle10.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle10.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle10.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvGrid1.DefaultCellStyle = dataGridViewCellStyle10;
            this.dgvGrid1.Location = new System.Drawing.Point(12, 246);
            this.dgvGrid1.MultiSelect = false;
            this.dgvGrid1.Name = "dgvGrid1";
            dataGridViewCellStyle11.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle11.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle11.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle11.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle11.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle11.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvGrid1.RowHeadersDefaultCellStyle = dataGridViewCellStyle11;
            this.dgvGrid1.RowTemplate.Height = 24;
            this.dgvGrid1.Size = new System.Drawing.Size(675, 169);
            this.dgvGrid1.TabIndex = 8;
            this.dgvGrid1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvGrid1_CellContentClick);
            this.dgvGrid1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvGrid_CellClick);
            this.dgvGrid1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvGrid_CellFormatting);
            this.dgvGrid1.CellParsing += new System.Windows.Forms.DataGridViewCellParsingEventHandler(this.dgvGrid_CellParsing);
            this.dgvGrid1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvGrid1_CellValueChanged);
            // 
            // btnAddCondition
            // 
            this.btnAddCondition.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnAddCondition.Location = new System.Drawing.Point(12, 624);
            this.btnAddCondition.Name = "btnAddCondition";
            this.btnAddCondition.Size = new System.Drawing.Size(107, 24);
            this.btnAddCondition.TabIndex = 12;
            this.btnAddCondition.Text = "Add condition";
            this.btnAddCondition.UseVisualStyleBackColor = true;
            this.btnAddCondition.Click += new System.EventHandler(this.btnAddCondition_Click);
            // 
            // btnRemoveCondition
            // 
            this.btnRemoveCondition.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnRemoveCondition.Location = new System.Drawing.Point(140, 624);
            this.btnRemoveCondition.Name = "btnRemoveCondition";
            this.btnRemoveCondition.Size = new System.Drawing.Size(107, 24);
            this.btnRemoveCondition.TabIndex = 13;
            this.btnRemoveCondition.Text = "Remove condition";
            this.btnRemoveCondition.UseVisualStyleBackColor = true;
            this.btnRemoveCondition.Click += new System.EventHandler(this.btnRemoveCondition_Click);
            // 
            // picDirOfLoads
            // 
            this.picDirOfLoads.Image = global::GALDALOR.NMCP.ShaftAlignment.Model.Properties.Resources.LoadDirectionDefinition;
            this.picDirOfLoads.Location = new System.Drawing.Point(12, 9);
            this.picDirOfLoads.Name = "picDirOfLoads";
            this.picDirOfLoads.Size = new System.Drawing.Size(675, 192);
            this.picDirOfLoads.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.picDirOfLoads.TabIndex = 14;
            this.picDirOfLoads.TabStop = false;
            // 
            // btnCopyValuesVertical
            // 
            this.btnCopyValuesVertical.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCopyValuesVertical.Location = new System.Drawing.Point(612, 220);
            this.btnCopyValuesVertical.Name = "btnCopyValuesVertical";
            this.btnCopyValuesVertical.Size = new System.Drawing.Size(75, 23);
            this.btnCopyValuesVertical.TabIndex = 15;
            this.btnCopyValuesVertical.Text = "Copy values";
            this.btnCopyValuesVertical.UseVisualStyleBackColor = true;
            this.btnCopyValuesVertical.Click += new System.EventHandler(this.btnCopyValuesVertical_Click);
            // 
            // btnCopyValuesHorizontal
            // 
            this.btnCopyValuesHorizontal.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCopyValuesHorizontal.Location = new System.Drawing.Point(612, 423);
            this.btnCopyValuesHorizontal.Name = "btnCopyValuesHorizontal";
            this.btnCopyValuesHorizontal.Size = new System.Drawing.Size(75, 23);
            this.superToolTipInfo1.BackgroundGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.superToolTipInfo1.BackgroundGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.superToolTipInfo1.BackgroundGradientMiddle = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.superToolTipInfo1.BodyFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.superToolTipInfo1.BodyText = "Apply the horizontal load values \n\rin condition 1 to all the other conditions.";
            this.superToolTipInfoWrapper1.SuperToolTipInfo = this.superToolTipInfo1;
            this.superToolTipInfoWrapper1.UseSuperToolTip = true;
            this.superToolTip1.SetSuperStuff(this.btnCopyValuesHorizontal, this.superToolTipInfoWrapper1);
            this.btnCopyValuesHorizontal.TabIndex = 16;
            this.btnCopyValuesHorizontal.Text = "Copy values";
            this.btnCopyValuesHorizontal.UseVisualStyleBackColor = true;
            this.btnCopyValuesHorizontal.Click += new System.EventHandler(this.btnCopyValuesHorizontal_Click);
            // 
            // DlgConditionDependent
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(699, 658);
            this.Controls.Add(this.btnCopyValuesHorizontal);
            this.Controls.Add(this.btnCopyValuesVertical);
            this.Controls.Add(this.picDirOfLoads);
            this.Controls.Add(this.btnRemoveCondition);
            this.Controls.Add(this.btnAddCondition);
            this.Controls.Add(this.dgvGrid2);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.dgvGrid1);
            this.Controls.Add(this.lblHeading2);
            this.Controls.Add(this.lblHeading1);
            this.Name = "DlgConditionDependent";
            this.Text = "Condition Dependent Input";
            ((System.ComponentModel.ISupportInitialize)(this.dgvGrid2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDirOfLoads)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.conditionDependentBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private NMCP.Common.Win.NMCPDataGridView dgvGrid1;
        private NMCP.Common.Win.NMCPDataGridView dgvGrid2;
        private Button btnAddCondition;
        private Button btnRemoveCondition;
        private PictureBox picDirOfLoads;
        private Button btnCopyValuesVertical;
        private NMCP.Common.Win.SuperToolTipInfoWrapper superToolTipInfoWrapper1;
        private NMCP.Common.Win.SuperToolTipInfo superToolTipInfo1;
        public NMCP.Common.Win.SuperToolTip superToolTip1;
        private Button btnCopyValuesHorizontal;
    }
}
