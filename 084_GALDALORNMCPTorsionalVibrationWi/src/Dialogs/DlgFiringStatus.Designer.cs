using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    partial class DlgFiringStatus
    {
        private System.ComponentModel.IContainer components = null;
        private NMCPDataGridView dgwFiringStatus;
        private System.Windows.Forms.BindingSource firingStatusBindingSource;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btOk;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.DataGridViewTextBoxColumn EngineName;
        private System.Windows.Forms.DataGridViewTextBoxColumn cylinderIndexDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn cylinderNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewComboBoxColumn firingStatusDataGridViewComboBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn firingPercentDataGridViewTextBoxColumn;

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
            this.dgwFiringStatus = new NMCPDataGridView();
            this.EngineName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cylinderIndexDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.cylinderNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.firingStatusDataGridViewComboBoxColumn = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.firingPercentDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.firingStatusBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.btOk = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dgwFiringStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.firingStatusBindingSource)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgwFiringStatus
            // 
            this.dgwFiringStatus.AllowUserToAddRows = false;
            this.dgwFiringStatus.AllowUserToDeleteRows = false;
            this.dgwFiringStatus.AutoGenerateColumns = false;
            columnHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            columnHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
            columnHeaderStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            columnHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            columnHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            columnHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            columnHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgwFiringStatus.ColumnHeadersDefaultCellStyle = columnHeaderStyle;
            this.dgwFiringStatus.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgwFiringStatus.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.EngineName,
            this.cylinderIndexDataGridViewTextBoxColumn,
            this.cylinderNameDataGridViewTextBoxColumn,
            this.firingStatusDataGridViewComboBoxColumn,
            this.firingPercentDataGridViewTextBoxColumn});
            this.dgwFiringStatus.DataSource = this.firingStatusBindingSource;
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.NullValue = null;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgwFiringStatus.DefaultCellStyle = defaultCellStyle;
            this.dgwFiringStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgwFiringStatus.Location = new System.Drawing.Point(0, 0);
            this.dgwFiringStatus.Margin = new System.Windows.Forms.Padding(0);
            this.dgwFiringStatus.MultiSelect = false;
            this.dgwFiringStatus.Name = "dgwMisfiring";
            rowHeaderStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            rowHeaderStyle.BackColor = System.Drawing.SystemColors.Control;
            rowHeaderStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            rowHeaderStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            rowHeaderStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            rowHeaderStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            rowHeaderStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgwFiringStatus.RowHeadersDefaultCellStyle = rowHeaderStyle;
            this.dgwFiringStatus.RowHeadersVisible = false;
            this.dgwFiringStatus.RowTemplate.Height = 24;
            this.dgwFiringStatus.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgwFiringStatus.Size = new System.Drawing.Size(658, 240);
            this.dgwFiringStatus.TabIndex = 0;
            this.dgwFiringStatus.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgwMisfiring_CellBeginEdit);
            this.dgwFiringStatus.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgwMisfiring_CellEndEdit);
            // 
            // EngineName
            // 
            this.EngineName.DataPropertyName = "EngineName";
            this.EngineName.HeaderText = "Engine Name";
            this.EngineName.Name = "EngineName";
            this.EngineName.ReadOnly = true;
            this.EngineName.Width = 150;
            // 
            // cylinderIndexDataGridViewTextBoxColumn
            // 
            this.cylinderIndexDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.cylinderIndexDataGridViewTextBoxColumn.DataPropertyName = "CylinderName";
            this.cylinderIndexDataGridViewTextBoxColumn.HeaderText = "Cylinder Name";
            this.cylinderIndexDataGridViewTextBoxColumn.Name = "cylinderIndexDataGridViewTextBoxColumn";
            this.cylinderIndexDataGridViewTextBoxColumn.ReadOnly = true;
            this.cylinderIndexDataGridViewTextBoxColumn.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            // 
            // cylinderNameDataGridViewTextBoxColumn
            // 
            this.cylinderNameDataGridViewTextBoxColumn.DataPropertyName = "BankName";
            this.cylinderNameDataGridViewTextBoxColumn.HeaderText = "Bank";
            this.cylinderNameDataGridViewTextBoxColumn.Name = "cylinderNameDataGridViewTextBoxColumn";
            this.cylinderNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // firingStatusDataGridViewComboBoxColumn
            // 
            this.firingStatusDataGridViewComboBoxColumn.DataPropertyName = "FiringStatus";
            this.firingStatusDataGridViewComboBoxColumn.HeaderText = "Firing Status";
            this.firingStatusDataGridViewComboBoxColumn.Name = "firingStatusDataGridViewComboBoxColumn";
            this.firingStatusDataGridViewComboBoxColumn.Width = 136;
            // 
            // firingPercentDataGridViewTextBoxColumn
            // 
            this.firingPercentDataGridViewTextBoxColumn.DataPropertyName = "FiringPercent";
            this.firingPercentDataGridViewTextBoxColumn.HeaderText = "Firing Percent [%]";
            this.firingPercentDataGridViewTextBoxColumn.Name = "firingPercentDataGridViewTextBoxColumn";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btOk);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 240);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(658, 28);
            this.panel1.TabIndex = 1;
            // 
            // btOk
            // 
            this.btOk.Location = new System.Drawing.Point(580, 3);
            this.btOk.Name = "btOk";
            this.btOk.Size = new System.Drawing.Size(75, 23);
            this.btOk.TabIndex = 0;
            this.btOk.Text = "OK";
            this.btOk.UseVisualStyleBackColor = true;
            this.btOk.Click += new System.EventHandler(this.btOk_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.dgwFiringStatus);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(658, 240);
            this.panel2.TabIndex = 2;
            // 
            // DlgFiringStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(658, 268);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "DlgFiringStatus";
            this.Text = "Firing Status...";
            ((System.ComponentModel.ISupportInitialize)(this.dgwFiringStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.firingStatusBindingSource)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
