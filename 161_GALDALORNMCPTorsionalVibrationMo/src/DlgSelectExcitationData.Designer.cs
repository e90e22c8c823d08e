namespace GALDALOR.NMCP.TorsionalVibration.Model
{
    partial class DlgSelectExcitationData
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.label1 = new System.Windows.Forms.Label();
            this.radioBtnFromFile = new System.Windows.Forms.RadioButton();
            this.btnRadioLibrary = new System.Windows.Forms.RadioButton();
            this.txtFilePath = new System.Windows.Forms.TextBox();
            this.btnSelectFile = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnExample = new System.Windows.Forms.Button();
            this.btnPressureExample = new System.Windows.Forms.Button();
            this.dgvExcitationLibrary = new GALDALOR.NMCP.Common.Win.NMCPDataGridView();
            this.dataFormatDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.engineTypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.engineMarkDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.engineFamilyDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.firingTypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lastModifiedByDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lastModifiedDateDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.engineExcitationFileBindingSource = new System.Windows.Forms.BindingSource(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgvExcitationLibrary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.engineExcitationFileBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(13, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(153, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Select the excitation data from:";
            // 
            // radioBtnFromFile
            // 
            this.radioBtnFromFile.AutoSize = true;
            this.radioBtnFromFile.Location = new System.Drawing.Point(16, 29);
            this.radioBtnFromFile.Name = "radioBtnFromFile";
            this.radioBtnFromFile.Size = new System.Drawing.Size(41, 17);
            this.radioBtnFromFile.TabIndex = 1;
            this.radioBtnFromFile.TabStop = true;
            this.radioBtnFromFile.Text = "File";
            this.radioBtnFromFile.UseVisualStyleBackColor = true;
            this.radioBtnFromFile.CheckedChanged += new System.EventHandler(this.radioBtnFromFile_CheckedChanged);
            // 
            // btnRadioLibrary
            // 
            this.btnRadioLibrary.AutoSize = true;
            this.btnRadioLibrary.Location = new System.Drawing.Point(16, 88);
            this.btnRadioLibrary.Name = "btnRadioLibrary";
            this.btnRadioLibrary.Size = new System.Drawing.Size(56, 17);
            this.btnRadioLibrary.TabIndex = 2;
            this.btnRadioLibrary.TabStop = true;
            this.btnRadioLibrary.Text = "Library";
            this.btnRadioLibrary.UseVisualStyleBackColor = true;
            this.btnRadioLibrary.CheckedChanged += new System.EventHandler(this.btnRadioLibrary_CheckedChanged);
            // 
            // txtFilePath
            // 
            this.txtFilePath.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.txtFilePath.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
            this.txtFilePath.Location = new System.Drawing.Point(16, 53);
            this.txtFilePath.Name = "txtFilePath";
            this.txtFilePath.Size = new System.Drawing.Size(712, 20);
            this.txtFilePath.TabIndex = 3;
            // 
            // btnSelectFile
            // 
            this.btnSelectFile.Location = new System.Drawing.Point(734, 51);
            this.btnSelectFile.Name = "btnSelectFile";
            this.btnSelectFile.Size = new System.Drawing.Size(26, 23);
            this.btnSelectFile.TabIndex = 4;
            this.btnSelectFile.Text = "...";
            this.btnSelectFile.UseVisualStyleBackColor = true;
            this.btnSelectFile.Click += new System.EventHandler(this.btnSelectFile_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(604, 424);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 5;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(685, 424);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnClear
            // 
            this.btnClear.Location = new System.Drawing.Point(16, 424);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 23);
            this.btnClear.TabIndex = 7;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClear_Click);
            // 
            // btnExample
            // 
            this.btnExample.Location = new System.Drawing.Point(97, 424);
            this.btnExample.Name = "btnExample";
            this.btnExample.Size = new System.Drawing.Size(234, 23);
            this.btnExample.TabIndex = 9;
            this.btnExample.Text = "Harmonic component data - Nauticus format";
            this.btnExample.UseVisualStyleBackColor = true;
            this.btnExample.Click += new System.EventHandler(this.btnExample_Click);
            // 
            // btnPressureExample
            // 
            this.btnPressureExample.Location = new System.Drawing.Point(337, 424);
            this.btnPressureExample.Name = "btnPressureExample";
            this.btnPressureExample.Size = new System.Drawing.Size(240, 23);
            this.btnPressureExample.TabIndex = 10;
            this.btnPressureExample.Text = "Digitized cylinder pressure - Nauticus format";
            this.btnPressureExample.UseVisualStyleBackColor = true;
            this.btnPressureExample.Click += new System.EventHandler(this.btnPressureExample_Click);
            // 
            // dgvExcitationLibrary
            // 
            this.dgvExcitationLibrary.AllowUserToAddRows = false;
            this.dgvExcitationLibrary.AllowUserToDeleteRows = false;
            this.dgvExcitationLibrary.AllowUserToOrderColumns = true;
            this.dgvExcitationLibrary.AutoGenerateColumns = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvExcitationLibrary.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvExcitationLibrary.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvExcitationLibrary.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.dataFormatDataGridViewTextBoxColumn,
            this.engineTypeDataGridViewTextBoxColumn,
            this.engineMarkDataGridViewTextBoxColumn,
            this.engineFamilyDataGridViewTextBoxColumn,
            this.firingTypeDataGridViewTextBoxColumn,
            this.lastModifiedByDataGridViewTextBoxColumn,
            this.lastModifiedDateDataGridViewTextBoxColumn});
            this.dgvExcitationLibrary.DataSource = this.engineExcitationFileBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvExcitationLibrary.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvExcitationLibrary.Location = new System.Drawing.Point(16, 111);
            this.dgvExcitationLibrary.MultiSelect = false;
            this.dgvExcitationLibrary.Name = "dgvExcitationLibrary";
            this.dgvExcitationLibrary.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvExcitationLibrary.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvExcitationLibrary.RowTemplate.Height = 24;
            this.dgvExcitationLibrary.Size = new System.Drawing.Size(744, 307);
            this.dgvExcitationLibrary.TabIndex = 8;
            // 
            // dataFormatDataGridViewTextBoxColumn
            // 
            this.dataFormatDataGridViewTextBoxColumn.DataPropertyName = "DataFormat";
            this.dataFormatDataGridViewTextBoxColumn.HeaderText = "Data format";
            this.dataFormatDataGridViewTextBoxColumn.Name = "dataFormatDataGridViewTextBoxColumn";
            this.dataFormatDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // engineTypeDataGridViewTextBoxColumn
            // 
            this.engineTypeDataGridViewTextBoxColumn.DataPropertyName = "EngineType";
            this.engineTypeDataGridViewTextBoxColumn.HeaderText = "Engine type";
            this.engineTypeDataGridViewTextBoxColumn.Name = "engineTypeDataGridViewTextBoxColumn";
            this.engineTypeDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // engineMarkDataGridViewTextBoxColumn
            // 
            this.engineMarkDataGridViewTextBoxColumn.DataPropertyName = "EngineMark";
            this.engineMarkDataGridViewTextBoxColumn.HeaderText = "Mark";
            this.engineMarkDataGridViewTextBoxColumn.Name = "engineMarkDataGridViewTextBoxColumn";
            this.engineMarkDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // engineFamilyDataGridViewTextBoxColumn
            // 
            this.engineFamilyDataGridViewTextBoxColumn.DataPropertyName = "EngineFamily";
            this.engineFamilyDataGridViewTextBoxColumn.HeaderText = "Family/tier";
            this.engineFamilyDataGridViewTextBoxColumn.Name = "engineFamilyDataGridViewTextBoxColumn";
            this.engineFamilyDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // firingTypeDataGridViewTextBoxColumn
            // 
            this.firingTypeDataGridViewTextBoxColumn.DataPropertyName = "FiringType";
            this.firingTypeDataGridViewTextBoxColumn.HeaderText = "Firing type";
            this.firingTypeDataGridViewTextBoxColumn.Name = "firingTypeDataGridViewTextBoxColumn";
            this.firingTypeDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // lastModifiedByDataGridViewTextBoxColumn
            // 
            this.lastModifiedByDataGridViewTextBoxColumn.DataPropertyName = "LastModifiedBy";
            this.lastModifiedByDataGridViewTextBoxColumn.HeaderText = "Last modified by";
            this.lastModifiedByDataGridViewTextBoxColumn.Name = "lastModifiedByDataGridViewTextBoxColumn";
            this.lastModifiedByDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // lastModifiedDateDataGridViewTextBoxColumn
            // 
            this.lastModifiedDateDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.lastModifiedDateDataGridViewTextBoxColumn.DataPropertyName = "LastModifiedDate";
            this.lastModifiedDateDataGridViewTextBoxColumn.HeaderText = "Last modified date";
            this.lastModifiedDateDataGridViewTextBoxColumn.Name = "lastModifiedDateDataGridViewTextBoxColumn";
            this.lastModifiedDateDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // engineExcitationFileBindingSource
            // 
            this.engineExcitationFileBindingSource.DataSource = typeof(GALDALOR.NMCP.WorkflowManager.Models.IEngineExcitationFile);
            // 
            // DlgSelectExcitationData
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(772, 459);
            this.Controls.Add(this.btnPressureExample);
            this.Controls.Add(this.btnExample);
            this.Controls.Add(this.dgvExcitationLibrary);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnSelectFile);
            this.Controls.Add(this.txtFilePath);
            this.Controls.Add(this.btnRadioLibrary);
            this.Controls.Add(this.radioBtnFromFile);
            this.Controls.Add(this.label1);
            this.Name = "DlgSelectExcitationData";
            this.Text = "Browse engine excitation data";
            ((System.ComponentModel.ISupportInitialize)(this.dgvExcitationLibrary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.engineExcitationFileBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radioBtnFromFile;
        private System.Windows.Forms.RadioButton btnRadioLibrary;
        private System.Windows.Forms.TextBox txtFilePath;
        private System.Windows.Forms.Button btnSelectFile;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnClear;
        private GALDALOR.NMCP.Common.Win.NMCPDataGridView dgvExcitationLibrary;
        private System.Windows.Forms.BindingSource engineExcitationFileBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataFormatDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn engineTypeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn engineMarkDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn engineFamilyDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn firingTypeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn lastModifiedByDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn lastModifiedDateDataGridViewTextBoxColumn;
        private System.Windows.Forms.Button btnExample;
        private System.Windows.Forms.Button btnPressureExample;
    }
}
