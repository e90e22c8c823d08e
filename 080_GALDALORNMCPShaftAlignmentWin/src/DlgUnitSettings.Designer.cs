namespace GALDALOR.NMCP.ShaftAlignment.Win
{
  partial class DlgUnitSettings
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
      System.Windows.Forms.DataGridViewCellStyle columnHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle rowHeaderStyle = new System.Windows.Forms.DataGridViewCellStyle();
      System.Windows.Forms.DataGridViewCellStyle centeredCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnSetDefault = new System.Windows.Forms.Button();
      this.label1 = new System.Windows.Forms.Label();
      this.dgvUnitSettings = new GALDALOR.NMCP.Common.Win.NMCPDataGridView();
      this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.unitsDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
      this.decimalsDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.scientificDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
      this.previewDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
      this.unitSettingBindingSource = new System.Windows.Forms.BindingSource(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.dgvUnitSettings)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.unitSettingBindingSource)).BeginInit();
      this.SuspendLayout();
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(504, 532);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(64, 24);
      this.btnCancel.TabIndex = 48;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // btnOK
      // 
      this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Location = new System.Drawing.Point(425, 532);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(64, 24);
      this.btnOK.TabIndex = 47;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnSetDefault
      // 
      this.btnSetDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnSetDefault.Location = new System.Drawing.Point(15, 532);
      this.btnSetDefault.Name = "btnSetDefault";
      this.btnSetDefault.Size = new System.Drawing.Size(90, 24);
      this.btnSetDefault.TabIndex = 49;
      this.btnSetDefault.Text = "Set default";
      this.btnSetDefault.UseVisualStyleBackColor = true;
      this.btnSetDefault.Click += new System.EventHandler(this.btnSetDefault_Click);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label1.Location = new System.Drawing.Point(12, 10);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(157, 13);
      this.label1.TabIndex = 50;
      this.label1.Text = "Units for input and results:";
      // 
      // dgvUnitSettings
      // 
      this.dgvUnitSettings.AllowUserToAddRows = false;
      this.dgvUnitSettings.AllowUserToDeleteRows = false;
      this.dgvUnitSettings.AutoGenerateColumns = false;
      this.dgvUnitSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.dgvUnitSettings.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
      columnHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      columnHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
      columnHeaderStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
      columnHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
      columnHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      columnHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      columnHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dgvUnitSettings.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
      this.dgvUnitSettings.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dgvUnitSettings.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nameDataGridViewTextBoxColumn,
            this.unitsDataGridViewTextBoxColumn,
            this.decimalsDataGridViewTextBoxColumn,
            this.scientificDataGridViewCheckBoxColumn,
            this.previewDataGridViewTextBoxColumn});
      this.dgvUnitSettings.DataSource = this.unitSettingBindingSource;
      defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
      defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
      defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
      this.dgvUnitSettings.DefaultCellStyle = defaultCellStyle;
      this.dgvUnitSettings.Location = new System.Drawing.Point(15, 35);
      this.dgvUnitSettings.MultiSelect = false;
      this.dgvUnitSettings.Name = "dgvUnitSettings";
      rowHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      rowHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
      rowHeaderStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      rowHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
      rowHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
      rowHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
      rowHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
      this.dgvUnitSettings.RowHeadersDefaultCellStyle = rowHeaderStyle;
      this.dgvUnitSettings.RowTemplate.Height = 24;
      this.dgvUnitSettings.Size = new System.Drawing.Size(554, 484);
      this.dgvUnitSettings.TabIndex = 51;
      this.dgvUnitSettings.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvUnitSettings_CellValueChanged);
      this.dgvUnitSettings.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvUnitSettings_DataBindingComplete);
      // 
      // nameDataGridViewTextBoxColumn
      // 
      this.nameDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.nameDataGridViewTextBoxColumn.HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
      this.nameDataGridViewTextBoxColumn.FillWeight = 200F;
      this.nameDataGridViewTextBoxColumn.HeaderText = "Name";
      this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
      this.nameDataGridViewTextBoxColumn.ReadOnly = true;
      // 
      // unitsDataGridViewTextBoxColumn
      // 
      this.unitsDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.unitsDataGridViewTextBoxColumn.HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      this.unitsDataGridViewTextBoxColumn.DataPropertyName = "Units";
      this.unitsDataGridViewTextBoxColumn.FillWeight = 120F;
      this.unitsDataGridViewTextBoxColumn.HeaderText = "Units";
      this.unitsDataGridViewTextBoxColumn.Name = "unitsDataGridViewTextBoxColumn";
      this.unitsDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
      this.unitsDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
      // 
      // decimalsDataGridViewTextBoxColumn
      // 
      this.decimalsDataGridViewTextBoxColumn.DataPropertyName = "Decimals";
      centeredCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      this.decimalsDataGridViewTextBoxColumn.DefaultCellStyle = centeredCellStyle;
      this.decimalsDataGridViewTextBoxColumn.HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      this.decimalsDataGridViewTextBoxColumn.FillWeight = 100F;
      this.decimalsDataGridViewTextBoxColumn.HeaderText = "Decimals";
      this.decimalsDataGridViewTextBoxColumn.Name = "decimalsDataGridViewTextBoxColumn";
      // 
      // scientificDataGridViewCheckBoxColumn
      // 
      this.scientificDataGridViewCheckBoxColumn.DefaultCellStyle = centeredCellStyle;
      this.scientificDataGridViewCheckBoxColumn.HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
      this.scientificDataGridViewCheckBoxColumn.DataPropertyName = "Scientific";
      this.scientificDataGridViewCheckBoxColumn.FillWeight = 100F;
      this.scientificDataGridViewCheckBoxColumn.HeaderText = "Scientific";
      this.scientificDataGridViewCheckBoxColumn.Name = "scientificDataGridViewCheckBoxColumn";
      // 
      // previewDataGridViewTextBoxColumn
      // 
      this.previewDataGridViewTextBoxColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
      this.previewDataGridViewTextBoxColumn.HeaderCell.Style.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
      this.previewDataGridViewTextBoxColumn.DataPropertyName = "Preview";
      this.previewDataGridViewTextBoxColumn.HeaderText = "Preview";
      this.previewDataGridViewTextBoxColumn.Name = "previewDataGridViewTextBoxColumn";
      this.previewDataGridViewTextBoxColumn.FillWeight = 150F;
      this.previewDataGridViewTextBoxColumn.ReadOnly = true;
      // 
      // unitSettingBindingSource
      // 
      this.unitSettingBindingSource.DataSource = typeof(GALDALOR.NMCP.Common.Unit.UnitSetting);
      // 
      // DlgUnitSettings
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(581, 565);
      this.Controls.Add(this.dgvUnitSettings);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.btnSetDefault);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Name = "DlgUnitSettings";
      this.Text = "Unit settings";
      ((System.ComponentModel.ISupportInitialize)(this.dgvUnitSettings)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.unitSettingBindingSource)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnSetDefault;
    private System.Windows.Forms.Label label1;
    private GALDALOR.NMCP.Common.Win.NMCPDataGridView dgvUnitSettings;
    private System.Windows.Forms.BindingSource unitSettingBindingSource;
    private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewComboBoxColumn unitsDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn decimalsDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewCheckBoxColumn scientificDataGridViewCheckBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn previewDataGridViewTextBoxColumn;
  }
}
