namespace GALDALOR.NMCP.WorkflowManager.Win
{
    partial class frmStatistics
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgvStatistics = new GALDALOR.NMCP.Common.Win.NMCPDataGridView();
            this.dgvTextBoxColumnName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvTextBoxColumnCount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvTextBoxColumnSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgvTextBoxColumnAverage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvStatistics)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvStatistics
            // 
            this.dgvStatistics.AllowUserToAddRows = false;
            this.dgvStatistics.AllowUserToDeleteRows = false;
            this.dgvStatistics.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvStatistics.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dgvTextBoxColumnName,
            this.dgvTextBoxColumnCount,
            this.dgvTextBoxColumnSize,
            this.dgvTextBoxColumnAverage});
            this.dgvStatistics.Location = new System.Drawing.Point(12, 12);
            this.dgvStatistics.Name = "dgvStatistics";
            this.dgvStatistics.ReadOnly = true;
            this.dgvStatistics.Size = new System.Drawing.Size(396, 196);
            this.dgvStatistics.TabIndex = 0;
            // 
            // dgvTextBoxColumnName
            // 
            this.dgvTextBoxColumnName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dgvTextBoxColumnName.HeaderText = "Name";
            this.dgvTextBoxColumnName.Name = "dgvTextBoxColumnName";
            this.dgvTextBoxColumnName.ReadOnly = true;
            // 
            // dgvTextBoxColumnCount
            // 
            this.dgvTextBoxColumnCount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dgvTextBoxColumnCount.HeaderText = "Count";
            this.dgvTextBoxColumnCount.Name = "dgvTextBoxColumnCount";
            this.dgvTextBoxColumnCount.ReadOnly = true;
            this.dgvTextBoxColumnCount.Width = 60;
            // 
            // dgvTextBoxColumnSize
            // 
            this.dgvTextBoxColumnSize.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dgvTextBoxColumnSize.HeaderText = "Size";
            this.dgvTextBoxColumnSize.Name = "dgvTextBoxColumnSize";
            this.dgvTextBoxColumnSize.ReadOnly = true;
            this.dgvTextBoxColumnSize.Width = 52;
            // 
            // dgvTextBoxColumnAverage
            // 
            this.dgvTextBoxColumnAverage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dgvTextBoxColumnAverage.HeaderText = "Average";
            this.dgvTextBoxColumnAverage.Name = "dgvTextBoxColumnAverage";
            this.dgvTextBoxColumnAverage.ReadOnly = true;
            this.dgvTextBoxColumnAverage.Width = 72;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(333, 214);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // frmStatistics
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(420, 245);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.dgvStatistics);
            this.Name = "frmStatistics";
            this.Text = "Database statistics";
            ((System.ComponentModel.ISupportInitialize)(this.dgvStatistics)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private GALDALOR.NMCP.Common.Win.NMCPDataGridView dgvStatistics;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvTextBoxColumnName;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvTextBoxColumnCount;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvTextBoxColumnSize;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgvTextBoxColumnAverage;
    }
}
