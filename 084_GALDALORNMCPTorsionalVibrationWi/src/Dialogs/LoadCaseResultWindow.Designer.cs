namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    using System.Windows.Forms;
    
    partial class LoadCaseResultWindow
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private GALDALOR.NMCP.Common.Win.NMCPDataGridView dgvLoadCases;
        private System.Windows.Forms.BindingSource loadCaseBindingSource;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnAdd;
        private System.Windows.Forms.ToolStripButton btnDelete;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.DataGridViewTextBoxColumn indexDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn oIDDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn minSpeedDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn maxSpeedDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn stepDataGridViewTextBoxColumn;
        private DataGridViewComboBoxColumn Type;
        private DataGridViewButtonColumn FiringStatus;
        private DataGridViewButtonColumn generatorSet;
        private DataGridViewCheckBoxColumn ColEnable;
        private DataGridViewButtonColumn iceExcitationCase;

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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadCaseResultWindow));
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
            this.ColEnable = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.loadCaseBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btnAdd = new System.Windows.Forms.ToolStripButton();
            this.btnDelete = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnClose = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvLoadCases)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.loadCaseBindingSource)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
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
            this.ColEnable});
            this.dgvLoadCases.DataSource = this.loadCaseBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvLoadCases.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvLoadCases.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvLoadCases.Location = new System.Drawing.Point(0, 0);
            this.dgvLoadCases.MultiSelect = false;
            this.dgvLoadCases.Name = "dgvLoadCases";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvLoadCases.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvLoadCases.RowTemplate.Height = 24;
            this.dgvLoadCases.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvLoadCases.Size = new System.Drawing.Size(901, 348);
            this.dgvLoadCases.TabIndex = 4;
            this.dgvLoadCases.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.dgvLoadCases_CellBeginEdit);
            this.dgvLoadCases.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvLoadCases_CellClick);
            this.dgvLoadCases.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvLoadCases_CellContentClick);
            this.dgvLoadCases.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvLoadCases_CellEndEdit);
            this.dgvLoadCases.DataBindingComplete += new System.Windows.Forms.DataGridViewBindingCompleteEventHandler(this.dgvLoadCases_DataBindingComplete);
            // 
            // indexDataGridViewTextBoxColumn
            // 
            this.indexDataGridViewTextBoxColumn.DataPropertyName = "Index";
            this.indexDataGridViewTextBoxColumn.HeaderText = "Index";
            this.indexDataGridViewTextBoxColumn.Name = "indexDataGridViewTextBoxColumn";
            this.indexDataGridViewTextBoxColumn.ReadOnly = true;
            this.indexDataGridViewTextBoxColumn.Width = 50;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "Name";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.Width = 150;
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // 
            // oIDDataGridViewTextBoxColumn
            // 
            this.oIDDataGridViewTextBoxColumn.DataPropertyName = "OID";
            this.oIDDataGridViewTextBoxColumn.HeaderText = "OID";
            this.oIDDataGridViewTextBoxColumn.Name = "oIDDataGridViewTextBoxColumn";
            this.oIDDataGridViewTextBoxColumn.Visible = false;
            this.oIDDataGridViewTextBoxColumn.Width = 5;
            // 
            // minSpeedDataGridViewTextBoxColumn
            // 
            this.minSpeedDataGridViewTextBoxColumn.DataPropertyName = "MinSpeed";
            dataGridViewCellStyle4.Format = "N0";
            dataGridViewCellStyle4.NullValue = "0.00";
            this.minSpeedDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle4;
            this.minSpeedDataGridViewTextBoxColumn.HeaderText = "Min [rpm]";
            this.minSpeedDataGridViewTextBoxColumn.Name = "minSpeedDataGridViewTextBoxColumn";
            this.minSpeedDataGridViewTextBoxColumn.Width = 60;
            // 
            // maxSpeedDataGridViewTextBoxColumn
            // 
            this.maxSpeedDataGridViewTextBoxColumn.DataPropertyName = "MaxSpeed";
            dataGridViewCellStyle5.Format = "N0";
            dataGridViewCellStyle5.NullValue = "0.00";
            this.maxSpeedDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle5;
            this.maxSpeedDataGridViewTextBoxColumn.HeaderText = "Max [rpm]";
            this.maxSpeedDataGridViewTextBoxColumn.Name = "maxSpeedDataGridViewTextBoxColumn";
            this.maxSpeedDataGridViewTextBoxColumn.Width = 60;
            // 
            // stepDataGridViewTextBoxColumn
            // 
            this.stepDataGridViewTextBoxColumn.DataPropertyName = "StepSpeed";
            dataGridViewCellStyle6.Format = "N1";
            dataGridViewCellStyle6.NullValue = "0.00";
            this.stepDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle6;
            this.stepDataGridViewTextBoxColumn.HeaderText = "Step";
            this.stepDataGridViewTextBoxColumn.Name = "stepDataGridViewTextBoxColumn";
            this.stepDataGridViewTextBoxColumn.Width = 50;
            // 
            // Type
            // 
            this.Type.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.Type.DataPropertyName = "Type";
            this.Type.HeaderText = "Type";
            this.Type.Name = "Type";
            // 
            // FiringStatus
            // 
            this.FiringStatus.HeaderText = "Firing Status...";
            this.FiringStatus.Name = "FiringStatus";
            this.FiringStatus.Text = "Normalfiring...";
            // 
            // generatorSet
            // 
            this.generatorSet.HeaderText = "Generator set...";
            this.generatorSet.Name = "generatorSet";
            this.generatorSet.Text = "Generator set...";
            this.generatorSet.Width = 140;
            // 
            // iceExcitationCase
            // 
            this.iceExcitationCase.HeaderText = "Ice Excitation Case...";
            this.iceExcitationCase.Name = "iceExcitationCase";
            this.iceExcitationCase.Text = "Ice Excitation Case...";
            this.iceExcitationCase.Width = 140;
            // 
            // ColEnable
            // 
            this.ColEnable.DataPropertyName = "Enable";
            this.ColEnable.HeaderText = "Enable";
            this.ColEnable.Name = "ColEnable";
            this.ColEnable.Width = 50;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnAdd,
            this.btnDelete});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(902, 25);
            this.toolStrip1.TabIndex = 7;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // btnAdd
            // 
            this.btnAdd.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnAdd.Image = ((System.Drawing.Image)(resources.GetObject("btnAdd.Image")));
            this.btnAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(33, 22);
            this.btnAdd.Text = "Add";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnDelete.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.Image")));
            this.btnDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(44, 22);
            this.btnDelete.Text = "Delete";
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dgvLoadCases);
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(901, 348);
            this.panel1.TabIndex = 8;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnClose);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 376);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(902, 28);
            this.panel2.TabIndex = 9;
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(825, 2);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "OK";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // LoadCaseResultWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(902, 404);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.toolStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "LoadCaseResultWindow";
            this.Text = "Load case";
            ((System.ComponentModel.ISupportInitialize)(this.dgvLoadCases)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.loadCaseBindingSource)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
