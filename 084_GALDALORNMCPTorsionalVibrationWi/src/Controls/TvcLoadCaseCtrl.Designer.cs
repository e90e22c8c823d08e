namespace GALDALOR.NMCP.TorsionalVibration.Win.Controls
{
    partial class TvcLoadCaseCtrl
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TvcLoadCaseCtrl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.toolStripLoadCases = new System.Windows.Forms.ToolStrip();
            this.btnDeleteLoadCase = new System.Windows.Forms.ToolStripButton();
            this.btnAddLoadCase = new System.Windows.Forms.ToolStripButton();
            this.tabControlOperatingMode = new System.Windows.Forms.TabControl();
            this.tabPageLoadCase = new System.Windows.Forms.TabPage();
            this.dgvLoadCases = new GALDALOR.NMCP.Common.Win.NMCPDataGridView();
            this.indexDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.oIDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.minSpeedDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.maxSpeedDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.stepDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Type = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.FiringStatus = new System.Windows.Forms.DataGridViewButtonColumn();
            this.generatorSet = new System.Windows.Forms.DataGridViewButtonColumn();
            this.iceExcitationCase = new System.Windows.Forms.DataGridViewButtonColumn();
            this.ColFindWorstMisfiring = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.ColBSRSetting = new System.Windows.Forms.DataGridViewButtonColumn();
            this.ColEnable = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.loadCaseBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.tabPagePowerInfo = new System.Windows.Forms.TabPage();
            this.txtBoxOperatingModeDescription = new System.Windows.Forms.TextBox();
            this.toolStripLoadCases.SuspendLayout();
            this.tabControlOperatingMode.SuspendLayout();
            this.tabPageLoadCase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLoadCases)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.loadCaseBindingSource)).BeginInit();
            this.tabPagePowerInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripLoadCases
            // 
            this.toolStripLoadCases.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStripLoadCases.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.toolStripLoadCases.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(240)))), ((int)(((byte)(240)))), ((int)(((byte)(240)))));
            this.toolStripLoadCases.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStripLoadCases.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAddLoadCase,
            this.btnDeleteLoadCase});
            this.toolStripLoadCases.Location = new System.Drawing.Point(240, 0);
            this.toolStripLoadCases.Name = "toolStripLoadCases";
            this.toolStripLoadCases.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.toolStripLoadCases.Size = new System.Drawing.Size(111, 22);
            this.toolStripLoadCases.TabIndex = 1;
            this.toolStripLoadCases.Text = "toolStripLoadCases";
            // 
            // btnDeleteLoadCase
            // 
            this.btnDeleteLoadCase.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnDeleteLoadCase.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDeleteLoadCase.Name = "btnDeleteLoadCase";
            this.btnDeleteLoadCase.Size = new System.Drawing.Size(57, 22);
            this.btnDeleteLoadCase.Text = "Delete";
            this.btnDeleteLoadCase.ToolTipText = "Delete load case";
            this.btnDeleteLoadCase.Click += new System.EventHandler(this.btnDeleteLoadCase_Click);
            // 
            // btnAddLoadCase
            // 
            this.btnAddLoadCase.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnAddLoadCase.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAddLoadCase.Name = "btnAddLoadCase";
            this.btnAddLoadCase.Size = new System.Drawing.Size(41, 22);
            this.btnAddLoadCase.Text = "Add";
            this.btnAddLoadCase.ToolTipText = "Add load case";
            this.btnAddLoadCase.Click += new System.EventHandler(this.btnAddLoadCase_Click);
            // 
            // tabControlOperatingMode
            // 
            this.tabControlOperatingMode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlOperatingMode.Controls.Add(this.tabPagePowerInfo);
            this.tabControlOperatingMode.Controls.Add(this.tabPageLoadCase);
            this.tabControlOperatingMode.Location = new System.Drawing.Point(0, 0);
            this.tabControlOperatingMode.Margin = new System.Windows.Forms.Padding(0);
            this.tabControlOperatingMode.Padding = new System.Drawing.Point(0, 0);
            this.tabControlOperatingMode.Name = "tabControlOperatingMode";
            this.tabControlOperatingMode.SelectedIndex = 0;
            this.tabControlOperatingMode.Size = new System.Drawing.Size(1042, 379);
            this.tabControlOperatingMode.ItemSize = new System.Drawing.Size(100, 24);
            this.tabControlOperatingMode.TabIndex = 0;
            this.tabControlOperatingMode.SelectedIndexChanged += new System.EventHandler(this.tabControlOperatingMode_SelectedIndexChanged);
            // 
            // tabPageLoadCase
            // 
            this.tabPageLoadCase.Controls.Add(this.dgvLoadCases);
            this.tabPageLoadCase.Location = new System.Drawing.Point(0, 25);
            this.tabPageLoadCase.Name = "tabPageLoadCase";
            this.tabPageLoadCase.Padding = new System.Windows.Forms.Padding(0);
            this.tabPageLoadCase.Margin = new System.Windows.Forms.Padding(0);
            this.tabPageLoadCase.Size = new System.Drawing.Size(1034, 350);
            this.tabPageLoadCase.TabIndex = 0;
            this.tabPageLoadCase.Text = "Load cases";
            this.tabPageLoadCase.UseVisualStyleBackColor = true;
            // 
            // dgvLoadCases
            // 
            this.dgvLoadCases.AllowUserToAddRows = false;
            this.dgvLoadCases.AllowUserToDeleteRows = false;
            this.dgvLoadCases.AutoGenerateColumns = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLoadCases.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvLoadCases.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvLoadCases.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.indexDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.oIDDataGridViewTextBoxColumn,
            this.minSpeedDataGridViewTextBoxColumn,
            this.maxSpeedDataGridViewTextBoxColumn,
            this.stepDataGridViewTextBoxColumn,
            this.Type,
            this.FiringStatus,
            this.generatorSet,
            this.iceExcitationCase,
            this.ColFindWorstMisfiring,
            this.ColBSRSetting,
            this.ColEnable});
            this.dgvLoadCases.DataSource = this.loadCaseBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvLoadCases.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvLoadCases.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.dgvLoadCases.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvLoadCases.Location = new System.Drawing.Point(0, 0);
            this.dgvLoadCases.Margin = new System.Windows.Forms.Padding(0);
            this.dgvLoadCases.MultiSelect = false;
            this.dgvLoadCases.Name = "dgvLoadCases";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLoadCases.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvLoadCases.RowHeadersWidth = 20;
            this.dgvLoadCases.RowTemplate.Height = 24;
            this.dgvLoadCases.Size = new System.Drawing.Size(1028, 344);
            this.dgvLoadCases.TabIndex = 0;
            this.dgvLoadCases.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgvLoadCases_CellBeginEdit);
            this.dgvLoadCases.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvLoadCases_CellClick);
            this.dgvLoadCases.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvLoadCases_CellContentClick);
            this.dgvLoadCases.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvLoadCases_CellEndEdit);
            this.dgvLoadCases.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvLoadCases_CellValueChanged);
            this.dgvLoadCases.CurrentCellDirtyStateChanged += new System.EventHandler(this.dgvLoadCases_CurrentCellDirtyStateChanged);
            this.dgvLoadCases.CommitOrCancelCellEdit += new GALDALOR.NMCP.Common.Win.CommitOrCancelCellEditEventHandler(this.dgvLoadCases_CommitOrCancelCellEdit);
            this.dgvLoadCases.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvLoadCases_DataBindingComplete);
            // 
            // indexDataGridViewTextBoxColumn
            // 
            this.indexDataGridViewTextBoxColumn.DataPropertyName = "Index";
            this.indexDataGridViewTextBoxColumn.HeaderText = "Index";
            this.indexDataGridViewTextBoxColumn.MinimumWidth = 6;
            this.indexDataGridViewTextBoxColumn.Name = "indexDataGridViewTextBoxColumn";
            this.indexDataGridViewTextBoxColumn.ReadOnly = true;
            this.indexDataGridViewTextBoxColumn.Width = 60;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "Name";
            this.nameDataGridViewTextBoxColumn.MinimumWidth = 160;
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            // 
            // oIDDataGridViewTextBoxColumn
            // 
            this.oIDDataGridViewTextBoxColumn.DataPropertyName = "OID";
            this.oIDDataGridViewTextBoxColumn.HeaderText = "OID";
            this.oIDDataGridViewTextBoxColumn.MinimumWidth = 6;
            this.oIDDataGridViewTextBoxColumn.Name = "oIDDataGridViewTextBoxColumn";
            this.oIDDataGridViewTextBoxColumn.Visible = false;
            this.oIDDataGridViewTextBoxColumn.Width = 6;
            // 
            // minSpeedDataGridViewTextBoxColumn
            // 
            this.minSpeedDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.minSpeedDataGridViewTextBoxColumn.HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.minSpeedDataGridViewTextBoxColumn.DataPropertyName = "MinSpeed";
            this.minSpeedDataGridViewTextBoxColumn.HeaderText = "Min [rpm]";
            this.minSpeedDataGridViewTextBoxColumn.MinimumWidth = 6;
            this.minSpeedDataGridViewTextBoxColumn.Name = "minSpeedDataGridViewTextBoxColumn";
            this.minSpeedDataGridViewTextBoxColumn.Width = 80;
            // 
            // maxSpeedDataGridViewTextBoxColumn
            // 
            this.maxSpeedDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.maxSpeedDataGridViewTextBoxColumn.HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.maxSpeedDataGridViewTextBoxColumn.DataPropertyName = "MaxSpeed";
            this.maxSpeedDataGridViewTextBoxColumn.HeaderText = "Max [rpm]";
            this.maxSpeedDataGridViewTextBoxColumn.MinimumWidth = 6;
            this.maxSpeedDataGridViewTextBoxColumn.Name = "maxSpeedDataGridViewTextBoxColumn";
            this.maxSpeedDataGridViewTextBoxColumn.Width = 85;
            // 
            // stepDataGridViewTextBoxColumn
            // 
            this.stepDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.stepDataGridViewTextBoxColumn.HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleRight;
            this.stepDataGridViewTextBoxColumn.DataPropertyName = "StepSpeed";
            this.stepDataGridViewTextBoxColumn.HeaderText = "Step";
            this.stepDataGridViewTextBoxColumn.MinimumWidth = 6;
            this.stepDataGridViewTextBoxColumn.Name = "stepDataGridViewTextBoxColumn";
            this.stepDataGridViewTextBoxColumn.Width = 50;
            // 
            // Type
            // 
            this.Type.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Type.DataPropertyName = "Type";
            this.Type.HeaderText = "Type";
            this.Type.MinimumWidth = 140;
            this.Type.Name = "Type";
            // 
            // FiringStatus
            // 
            this.FiringStatus.HeaderText = "Firing Status...";
            this.FiringStatus.MinimumWidth = 6;
            this.FiringStatus.Name = "FiringStatus";
            this.FiringStatus.Width = 125;
            // 
            // generatorSet
            // 
            this.generatorSet.HeaderText = GeneratorSet;
            this.generatorSet.MinimumWidth = 6;
            this.generatorSet.Name = "generatorSet";
            this.generatorSet.Width = 110;
            // 
            // iceExcitationCase
            // 
            this.iceExcitationCase.HeaderText = "External Torque Excitation";
            this.iceExcitationCase.MinimumWidth = 6;
            this.iceExcitationCase.Name = "iceExcitationCase";
            this.iceExcitationCase.Width = 110;
            // 
            // ColFindWorstMisfiring
            // 
            this.ColFindWorstMisfiring.DataPropertyName = "FindWorstMisfiring";
            this.ColFindWorstMisfiring.HeaderText = "Find Worst Misfiring";
            this.ColFindWorstMisfiring.MinimumWidth = 6;
            this.ColFindWorstMisfiring.Name = "ColFindWorstMisfiring";
            this.ColFindWorstMisfiring.Width = 92;
            // 
            // ColBSRSetting
            // 
            this.ColBSRSetting.DataPropertyName = "BSRSetting";
            this.ColBSRSetting.HeaderText = "BSR Setting";
            this.ColBSRSetting.MinimumWidth = 6;
            this.ColBSRSetting.Name = "ColBSRSetting";
            this.ColBSRSetting.Width = 110;
            // 
            // ColEnable
            // 
            this.ColEnable.DataPropertyName = "Enable";
            this.ColEnable.HeaderText = "Enable";
            this.ColEnable.MinimumWidth = 6;
            this.ColEnable.Name = "ColEnable";
            this.ColEnable.Width = 60;
            // 
            // tabPagePowerInfo
            // 
            this.tabPagePowerInfo.Controls.Add(this.txtBoxOperatingModeDescription);
            this.tabPagePowerInfo.Location = new System.Drawing.Point(0, 25);
            this.tabPagePowerInfo.Name = "tabPagePowerInfo";
            this.tabPagePowerInfo.Padding = new System.Windows.Forms.Padding(0);
            this.tabPagePowerInfo.Size = new System.Drawing.Size(1034, 350);
            this.tabPagePowerInfo.TabIndex = 1;
            this.tabPagePowerInfo.Text = "Power information";
            this.tabPagePowerInfo.UseVisualStyleBackColor = true;
            // 
            // txtBoxOperatingModeDescription
            // 
            this.txtBoxOperatingModeDescription.BackColor = System.Drawing.Color.White;
            this.txtBoxOperatingModeDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtBoxOperatingModeDescription.Location = new System.Drawing.Point(0, 0);
            this.txtBoxOperatingModeDescription.Multiline = true;
            this.txtBoxOperatingModeDescription.Name = "txtBoxOperatingModeDescription";
            this.txtBoxOperatingModeDescription.ReadOnly = true;
            this.txtBoxOperatingModeDescription.Size = new System.Drawing.Size(1028, 344);
            this.txtBoxOperatingModeDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtBoxOperatingModeDescription.TabIndex = 0;
            // 
            // TvcLoadCaseCtrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripLoadCases);
            this.Controls.Add(this.tabControlOperatingMode);
            this.Name = "TvcLoadCaseCtrl";
            this.Size = new System.Drawing.Size(1042, 400);
            this.SizeChanged += new System.EventHandler(this.TvcLoadCaseCtrl_SizeChanged);
            this.toolStripLoadCases.ResumeLayout(false);
            this.toolStripLoadCases.PerformLayout();
            this.tabControlOperatingMode.ResumeLayout(false);
            this.tabControlOperatingMode.PerformLayout();
            this.tabPageLoadCase.ResumeLayout(false);
            this.tabPageLoadCase.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLoadCases)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.loadCaseBindingSource)).EndInit();
            this.tabPagePowerInfo.ResumeLayout(false);
            this.tabPagePowerInfo.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStripLoadCases;
        private System.Windows.Forms.TabControl tabControlOperatingMode;
        private System.Windows.Forms.TabPage tabPageLoadCase;
        private System.Windows.Forms.TabPage tabPagePowerInfo;
        private GALDALOR.NMCP.Common.Win.NMCPDataGridView dgvLoadCases;
        private System.Windows.Forms.BindingSource loadCaseBindingSource;
        private System.Windows.Forms.ToolStripButton btnDeleteLoadCase;
        private System.Windows.Forms.ToolStripButton btnAddLoadCase;
        private System.Windows.Forms.TextBox txtBoxOperatingModeDescription;
        private System.Windows.Forms.DataGridViewTextBoxColumn indexDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn oIDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn minSpeedDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn maxSpeedDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn stepDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn Type;
        private System.Windows.Forms.DataGridViewButtonColumn FiringStatus;
        private System.Windows.Forms.DataGridViewButtonColumn generatorSet;
        private System.Windows.Forms.DataGridViewButtonColumn iceExcitationCase;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColFindWorstMisfiring;
        private System.Windows.Forms.DataGridViewButtonColumn ColBSRSetting;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColEnable;
    }
}
