namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    partial class DlgPropeller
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DlgPropeller));
            this.btnOK = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.dgvConditionDependentProperties = new GALDALOR.NMCP.Common.Win.NMCPDataGridView();
            this.colIndex = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colOperatingConditionNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMassInWaterDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colGravityOffsetDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEntrainedWaterMassAxial = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEntrainedWaterMass = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEntrainedPolarMassMoment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colEntrainedDiametralMassMoment = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.conditionalInputBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.btnEntrainedWater = new System.Windows.Forms.Button();
            this.btnEntrainedWaterCalculator = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.propellerBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.shaftModelBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.btnAddCondition = new System.Windows.Forms.Button();
            this.btnRemoveCondition = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dgvConditionDependentProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.conditionalInputBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.propellerBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.shaftModelBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(658), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(278));
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(13), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(101));
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(268), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(13));
            this.label2.TabIndex = 15;
            this.label2.Text = "Operating condition dependent data (in water)";
            // 
            // dgvConditionDependentProperties
            // 
            this.dgvConditionDependentProperties.AllowUserToAddRows = false;
            this.dgvConditionDependentProperties.AllowUserToDeleteRows = false;
            this.dgvConditionDependentProperties.AllowUserToResizeRows = false;
            this.dgvConditionDependentProperties.AutoGenerateColumns = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvConditionDependentProperties.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvConditionDependentProperties.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvConditionDependentProperties.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colIndex,
            this.colOperatingConditionNameDataGridViewTextBoxColumn,
            this.colMassInWaterDataGridViewTextBoxColumn,
            this.colGravityOffsetDataGridViewTextBoxColumn,
            this.colEntrainedWaterMassAxial,
            this.colEntrainedWaterMass,
            this.colEntrainedPolarMassMoment,
            this.colEntrainedDiametralMassMoment});
            this.dgvConditionDependentProperties.DataSource = this.conditionalInputBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgvConditionDependentProperties.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgvConditionDependentProperties.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(16), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(117));
            this.dgvConditionDependentProperties.MultiSelect = false;
            this.dgvConditionDependentProperties.Name = "dgvConditionDependentProperties";
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgvConditionDependentProperties.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgvConditionDependentProperties.RowTemplate.Height = 24;
            this.dgvConditionDependentProperties.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(706), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(154));
            this.dgvConditionDependentProperties.TabIndex = 8;
            this.dgvConditionDependentProperties.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dgvConditionDependentProperties_CellFormatting);
            this.dgvConditionDependentProperties.CellParsing += new System.Windows.Forms.DataGridViewCellParsingEventHandler(this.dgvConditionDependentProperties_CellParsing);
            this.dgvConditionDependentProperties.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvConditionDependentProperties_CellValidating);
            this.dgvConditionDependentProperties.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvConditionDependentProperties_CellValueChanged);
            this.dgvConditionDependentProperties.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dgvConditionDependentProperties_DataError);
            // 
            // colIndex
            // 
            this.colIndex.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colIndex.DataPropertyName = "OperatingConditionIndex";
            this.colIndex.HeaderText = "Index\n";
            this.colIndex.Name = "colIndex";
            this.colIndex.ReadOnly = true;
            this.colIndex.Width = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(58);
            // 
            // colGravityOffsetDataGridViewTextBoxColumn
            // 
            this.colGravityOffsetDataGridViewTextBoxColumn.DataPropertyName = "GravityOffset";
            dataGridViewCellStyle4.Format = "N0";
            this.colGravityOffsetDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle4;
            this.colGravityOffsetDataGridViewTextBoxColumn.HeaderText = "Gravity offset";
            this.colGravityOffsetDataGridViewTextBoxColumn.Name = "colGravityOffsetDataGridViewTextBoxColumn";
            this.colGravityOffsetDataGridViewTextBoxColumn.ToolTipText = "Gravity center position correction refers to the propeller position. \r\nE.g., -100" +
    " mm means the propeller mass is applied at position of (Propeller Position - 100" +
    " mm)";
            // 
            // colEntrainedWaterMassAxial
            // 
            this.colEntrainedWaterMassAxial.DataPropertyName = "EntrainedWaterMassAxial";
            dataGridViewCellStyle4.Format = "N0";
            this.colEntrainedWaterMassAxial.DefaultCellStyle = dataGridViewCellStyle4;
            this.colEntrainedWaterMassAxial.HeaderText = "d_m_a";
            this.colEntrainedWaterMassAxial.Name = "colEntrainedWaterMassAxial";
            this.colEntrainedWaterMassAxial.ToolTipText = "Additional mass due to entrained water for axial vibration calculation";
            // 
            // colEntrainedWaterMass
            // 
            this.colEntrainedWaterMass.DataPropertyName = "EntrainedWaterMass";
            this.colEntrainedWaterMass.DefaultCellStyle = dataGridViewCellStyle4;
            this.colEntrainedWaterMass.HeaderText = "d_m_w";
            this.colEntrainedWaterMass.Name = "colEntrainedWaterMass";
            this.colEntrainedWaterMass.ToolTipText = "Additional mass due to entrained water for whirling vibration calculation";
            // 
            // colEntrainedPolarMassMoment
            // 
            this.colEntrainedPolarMassMoment.DataPropertyName = "EntrainedPolarMassMoment";
            dataGridViewCellStyle5.Format = "N0";
            this.colEntrainedPolarMassMoment.DefaultCellStyle = dataGridViewCellStyle5;
            this.colEntrainedPolarMassMoment.HeaderText = "d_Jp";
            this.colEntrainedPolarMassMoment.Name = "colEntrainedPolarMassMoment";
            this.colEntrainedPolarMassMoment.ToolTipText = "Additional polar mass moment of inertia due to entrained water";
            // 
            // colEntrainedDiametralMassMoment
            // 
            this.colEntrainedDiametralMassMoment.DataPropertyName = "EntrainedDiametralMassMoment";
            dataGridViewCellStyle6.Format = "N0";
            this.colEntrainedDiametralMassMoment.DefaultCellStyle = dataGridViewCellStyle6;
            this.colEntrainedDiametralMassMoment.HeaderText = "d_Jd";
            this.colEntrainedDiametralMassMoment.Name = "colEntrainedDiametralMassMoment";
            this.colEntrainedDiametralMassMoment.ToolTipText = "Additional diametrical mass moment of inertia due to entrained water";
            // 
            // colOperatingConditionNameDataGridViewTextBoxColumn
            // 
            this.colOperatingConditionNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.colOperatingConditionNameDataGridViewTextBoxColumn.DataPropertyName = "OperatingConditionName";
            this.colOperatingConditionNameDataGridViewTextBoxColumn.HeaderText = "Operating condition\n";
            this.colOperatingConditionNameDataGridViewTextBoxColumn.Name = "colOperatingConditionNameDataGridViewTextBoxColumn";
            // 
            // colMassInWaterDataGridViewTextBoxColumn
            // 
            this.colMassInWaterDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.colMassInWaterDataGridViewTextBoxColumn.DataPropertyName = "MassInWater";
            dataGridViewCellStyle4.Format = "N0";
            this.colMassInWaterDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle4;
            this.colMassInWaterDataGridViewTextBoxColumn.HeaderText = "Mass in water";
            this.colMassInWaterDataGridViewTextBoxColumn.Name = "colMassInWaterDataGridViewTextBoxColumn";
            this.colMassInWaterDataGridViewTextBoxColumn.ToolTipText = "Mass corrected for buoyancy, Mass in water = MassInAir - mass of displaced water";
            this.colMassInWaterDataGridViewTextBoxColumn.Width = 99;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(13), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(9));
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(75), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(65));
            this.label1.TabIndex = 35;
            this.label1.Text = "Mass in water:\r\nGravity offset:\r\nd_m_a:\r\nd_m_w:\r\nd_Jp:\r\nd_Jd:";
            // 
            // btnEntrainedWater
            // 
            this.btnEntrainedWater.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(568), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(91));
            this.btnEntrainedWater.Name = "btnEntrainedWater";
            this.btnEntrainedWater.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(154), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(23));
            this.btnEntrainedWater.TabIndex = 36;
            this.btnEntrainedWater.Text = "Entrained water (guidelines)...";
            this.btnEntrainedWater.UseVisualStyleBackColor = true;
            this.btnEntrainedWater.Click += new System.EventHandler(this.btnEntrainedWater_Click);
            // 
            // btnEntrainedWaterCalculator
            // 
            this.btnEntrainedWaterCalculator.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(406), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(91));
            this.btnEntrainedWaterCalculator.Name = "btnEntrainedWaterCalculator";
            this.btnEntrainedWaterCalculator.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(154), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(23));
            this.btnEntrainedWaterCalculator.TabIndex = 37;
            this.btnEntrainedWaterCalculator.Text = "Entrained water calculator";
            this.btnEntrainedWaterCalculator.UseVisualStyleBackColor = true;
            this.btnEntrainedWaterCalculator.Click += new System.EventHandler(this.btnEntrainedWaterCalculator_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(103), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(9));
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(339), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(65));
            this.label3.TabIndex = 38;
            this.label3.Text = resources.GetString("label3.Text");
            // 
            // propellerBindingSource
            // 
            this.propellerBindingSource.DataSource = typeof(GALDALOR.NMCP.ShaftAlignment.Model.Propeller);
            // 
            // shaftModelBindingSource
            // 
            this.shaftModelBindingSource.DataSource = typeof(GALDALOR.NMCP.ShaftAlignment.Model.DataModel);
            // 
            // btnAddCondition
            // 
            this.btnAddCondition.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(16), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(278));
            this.btnAddCondition.Name = "btnAddCondition";
            this.btnAddCondition.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(107), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.btnAddCondition.TabIndex = 39;
            this.btnAddCondition.Text = "Add condition";
            this.btnAddCondition.UseVisualStyleBackColor = true;
            this.btnAddCondition.Click += new System.EventHandler(this.btnAddCondition_Click);
            // 
            // btnRemoveCondition
            // 
            this.btnRemoveCondition.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(150), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(278));
            this.btnRemoveCondition.Name = "btnRemoveCondition";
            this.btnRemoveCondition.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(107), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.btnRemoveCondition.TabIndex = 40;
            this.btnRemoveCondition.Text = "Remove condition";
            this.btnRemoveCondition.UseVisualStyleBackColor = true;
            this.btnRemoveCondition.Click += new System.EventHandler(this.btnRemoveCondition_Click);
            // 
            // DlgPropeller
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ClientSize = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(734), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(308));
            this.Controls.Add(this.btnRemoveCondition);
            this.Controls.Add(this.btnAddCondition);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnEntrainedWaterCalculator);
            this.Controls.Add(this.btnEntrainedWater);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dgvConditionDependentProperties);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnOK);
            this.Name = "DlgPropeller";
            this.Text = "Propeller properties";
            ((System.ComponentModel.ISupportInitialize)(this.dgvConditionDependentProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.conditionalInputBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.propellerBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.shaftModelBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label label2;
        private GALDALOR.NMCP.Common.Win.NMCPDataGridView dgvConditionDependentProperties;
        private System.Windows.Forms.BindingSource propellerBindingSource;
        private System.Windows.Forms.BindingSource conditionalInputBindingSource;
        public System.Windows.Forms.BindingSource shaftModelBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIndex;
        private System.Windows.Forms.DataGridViewTextBoxColumn colOperatingConditionNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMassInWaterDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn colGravityOffsetDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEntrainedWaterMassAxial;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEntrainedWaterMass;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEntrainedPolarMassMoment;
        private System.Windows.Forms.DataGridViewTextBoxColumn colEntrainedDiametralMassMoment;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnEntrainedWater;
        private System.Windows.Forms.Button btnEntrainedWaterCalculator;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnAddCondition;
        private System.Windows.Forms.Button btnRemoveCondition;
    }
}
