namespace GALDALOR.NMCP.WorkflowManager.Win
{
    partial class AdminIcons
    {
        private System.ComponentModel.IContainer components;
        private GALDALOR.NMCP.Common.Win.NMCPDataGridView gridIcons;
        private System.Windows.Forms.BindingSource bindIcons;
        private System.Windows.Forms.ToolStrip stripIcons;
        private System.Windows.Forms.ToolStripButton btnAddIcon;
        private System.Windows.Forms.ToolStripButton btnDeleteIcon;
        private System.Windows.Forms.DataGridViewImageColumn iconDataGridViewImageColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fileNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.ToolStripButton btnRefresh;
        private System.Windows.Forms.ToolStripButton btnReplaceIcon;
        private System.Windows.Forms.Button btnClose;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdminIcons));
            this.gridIcons = new GALDALOR.NMCP.Common.Win.NMCPDataGridView();
            this.iconDataGridViewImageColumn = new System.Windows.Forms.DataGridViewImageColumn();
            this.fileNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bindIcons = new System.Windows.Forms.BindingSource(this.components);
            this.stripIcons = new System.Windows.Forms.ToolStrip();
            this.btnAddIcon = new System.Windows.Forms.ToolStripButton();
            this.btnReplaceIcon = new System.Windows.Forms.ToolStripButton();
            this.btnDeleteIcon = new System.Windows.Forms.ToolStripButton();
            this.btnRefresh = new System.Windows.Forms.ToolStripButton();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridIcons)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindIcons)).BeginInit();
            this.stripIcons.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridIcons
            // 
            this.gridIcons.AllowDrop = true;
            this.gridIcons.AllowUserToAddRows = false;
            this.gridIcons.AllowUserToDeleteRows = false;
            this.gridIcons.AutoGenerateColumns = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridIcons.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.gridIcons.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridIcons.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.iconDataGridViewImageColumn,
            this.fileNameDataGridViewTextBoxColumn});
            this.gridIcons.DataSource = this.bindIcons;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridIcons.DefaultCellStyle = dataGridViewCellStyle2;
            this.gridIcons.Location = new System.Drawing.Point(6, 26);
            this.gridIcons.MultiSelect = false;
            this.gridIcons.Name = "gridIcons";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridIcons.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.gridIcons.RowTemplate.Height = 24;
            this.gridIcons.Size = new System.Drawing.Size(242, 304);
            this.gridIcons.TabIndex = 0;
            this.gridIcons.DragDrop += new System.Windows.Forms.DragEventHandler(this.gridIcons_DragDrop);
            this.gridIcons.DragOver += new System.Windows.Forms.DragEventHandler(this.gridIcons_DragOver);
            // 
            // iconDataGridViewImageColumn
            // 
            this.iconDataGridViewImageColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.iconDataGridViewImageColumn.DataPropertyName = "Icon";
            this.iconDataGridViewImageColumn.HeaderText = "Icon";
            this.iconDataGridViewImageColumn.Name = "iconDataGridViewImageColumn";
            this.iconDataGridViewImageColumn.ReadOnly = true;
            this.iconDataGridViewImageColumn.Width = 34;
            // 
            // fileNameDataGridViewTextBoxColumn
            // 
            this.fileNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.fileNameDataGridViewTextBoxColumn.DataPropertyName = "FileName";
            this.fileNameDataGridViewTextBoxColumn.HeaderText = "File name";
            this.fileNameDataGridViewTextBoxColumn.Name = "fileNameDataGridViewTextBoxColumn";
            this.fileNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // bindIcons
            // 
            this.bindIcons.DataMember = "Icons";
            this.bindIcons.DataSource = null;
            this.bindIcons.CurrentChanged += new System.EventHandler(this.bindIcons_CurrentChanged);
            // 
            // stripIcons
            // 
            this.stripIcons.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.stripIcons.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAddIcon,
            this.btnReplaceIcon,
            this.btnDeleteIcon,
            this.btnRefresh});
            this.stripIcons.Location = new System.Drawing.Point(0, 0);
            this.stripIcons.Name = "stripIcons";
            this.stripIcons.Size = new System.Drawing.Size(260, 25);
            this.stripIcons.TabIndex = 1;
            this.stripIcons.Text = "toolStrip1";
            // 
            // btnAddIcon
            // 
            this.btnAddIcon.Image = global::GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Add_Function;
            this.btnAddIcon.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAddIcon.Name = "btnAddIcon";
            this.btnAddIcon.Size = new System.Drawing.Size(49, 22);
            this.btnAddIcon.Text = "Add";
            this.btnAddIcon.ToolTipText = "Add function";
            this.btnAddIcon.Click += new System.EventHandler(this.btnAddIcon_Click);
            // 
            // btnReplaceIcon
            // 
            this.btnReplaceIcon.Enabled = false;
            this.btnReplaceIcon.Image = global::GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Modify_Function;
            this.btnReplaceIcon.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnReplaceIcon.Name = "btnReplaceIcon";
            this.btnReplaceIcon.Size = new System.Drawing.Size(68, 22);
            this.btnReplaceIcon.Text = "Replace";
            this.btnReplaceIcon.ToolTipText = "Replace function";
            this.btnReplaceIcon.Click += new System.EventHandler(this.btnReplaceIcon_Click);
            // 
            // btnDeleteIcon
            // 
            this.btnDeleteIcon.Enabled = false;
            this.btnDeleteIcon.Image = global::GALDALOR.NMCP.WorkflowManager.Win.Properties.Resources.Delete_Function;
            this.btnDeleteIcon.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDeleteIcon.Name = "btnDeleteIcon";
            this.btnDeleteIcon.Size = new System.Drawing.Size(60, 22);
            this.btnDeleteIcon.Text = "Delete";
            this.btnDeleteIcon.ToolTipText = "Delete function";
            this.btnDeleteIcon.Click += new System.EventHandler(this.btnDeleteIcon_Click);
            // 
            // btnRefresh
            // 
            this.btnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("btnRefresh.Image")));
            this.btnRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(66, 22);
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.ToolTipText = "Refresh from database";
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnClose.Location = new System.Drawing.Point(171, 340);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 2;
            this.btnClose.Text = "&Close";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // AdminIcons
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(260, 369);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.stripIcons);
            this.Controls.Add(this.gridIcons);
            this.Name = "AdminIcons";
            this.Text = "Icon Library";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnClosed);
            this.Load += new System.EventHandler(this.OnLoad);
            ((System.ComponentModel.ISupportInitialize)(this.gridIcons)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindIcons)).EndInit();
            this.stripIcons.ResumeLayout(false);
            this.stripIcons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
