namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    partial class StepDesignFeatureSimplified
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
            this.cmbDesignFeature3 = new System.Windows.Forms.ComboBox();
            this.cmbShaftType = new System.Windows.Forms.ComboBox();
            this.cmbDesignFeature2 = new System.Windows.Forms.ComboBox();
            this.lblSelectdesignfeature2 = new System.Windows.Forms.Label();
            this.lblSelectshafttypeanddesignfeature = new System.Windows.Forms.Label();
            this.lblSelectdesignfeature1 = new System.Windows.Forms.Label();
            this.cmbDesignFeature1 = new System.Windows.Forms.ComboBox();
            this.lblDesignFactor = new System.Windows.Forms.Label();
            this.lblK1 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblK2 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblK3 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtK1 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtK2 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtK3 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            ((System.ComponentModel.ISupportInitialize)(this.dataModelBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbDesignFeature3
            // 
            this.cmbDesignFeature3.AllowDrop = true;
            this.cmbDesignFeature3.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataModelBindingSource, "DesignFeature3", true));
            this.cmbDesignFeature3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDesignFeature3.FormattingEnabled = true;
            this.cmbDesignFeature3.Location = new System.Drawing.Point(31, 80);
            this.cmbDesignFeature3.Name = "cmbDesignFeature3";
            this.cmbDesignFeature3.Size = new System.Drawing.Size(582, 21);
            this.cmbDesignFeature3.TabIndex = 1;
            this.cmbDesignFeature3.Visible = false;
            // 
            // cmbShaftType
            // 
            this.cmbShaftType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbShaftType.FormattingEnabled = true;
            this.cmbShaftType.Location = new System.Drawing.Point(31, 41);
            this.cmbShaftType.Name = "cmbShaftType";
            this.cmbShaftType.Size = new System.Drawing.Size(583, 21);
            this.cmbShaftType.TabIndex = 0;
            this.cmbShaftType.Visible = false;
            // 
            // cmbDesignFeature2
            // 
            this.cmbDesignFeature2.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataModelBindingSource, "DesignFeature2", true));
            this.cmbDesignFeature2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDesignFeature2.FormattingEnabled = true;
            this.cmbDesignFeature2.Location = new System.Drawing.Point(31, 41);
            this.cmbDesignFeature2.Name = "cmbDesignFeature2";
            this.cmbDesignFeature2.Size = new System.Drawing.Size(583, 21);
            this.cmbDesignFeature2.TabIndex = 15;
            this.cmbDesignFeature2.Visible = false;
            // 
            // lblSelectdesignfeature2
            // 
            this.lblSelectdesignfeature2.AutoSize = true;
            this.lblSelectdesignfeature2.Location = new System.Drawing.Point(8, 15);
            this.lblSelectdesignfeature2.Name = "lblSelectdesignfeature2";
            this.lblSelectdesignfeature2.Size = new System.Drawing.Size(119, 13);
            this.lblSelectdesignfeature2.TabIndex = 14;
            this.lblSelectdesignfeature2.Text = "Select design feature2 :";
            this.lblSelectdesignfeature2.Visible = false;
            // 
            // lblSelectshafttypeanddesignfeature
            // 
            this.lblSelectshafttypeanddesignfeature.AutoSize = true;
            this.lblSelectshafttypeanddesignfeature.Location = new System.Drawing.Point(8, 15);
            this.lblSelectshafttypeanddesignfeature.Name = "lblSelectshafttypeanddesignfeature";
            this.lblSelectshafttypeanddesignfeature.Size = new System.Drawing.Size(183, 13);
            this.lblSelectshafttypeanddesignfeature.TabIndex = 12;
            this.lblSelectshafttypeanddesignfeature.Text = "Select shaft type and design feature :";
            this.lblSelectshafttypeanddesignfeature.Visible = false;
            // 
            // lblSelectdesignfeature1
            // 
            this.lblSelectdesignfeature1.AutoSize = true;
            this.lblSelectdesignfeature1.Location = new System.Drawing.Point(8, 15);
            this.lblSelectdesignfeature1.Name = "lblSelectdesignfeature1";
            this.lblSelectdesignfeature1.Size = new System.Drawing.Size(113, 13);
            this.lblSelectdesignfeature1.TabIndex = 13;
            this.lblSelectdesignfeature1.Text = "Select design feature1";
            // 
            // cmbDesignFeature1
            // 
            this.cmbDesignFeature1.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataModelBindingSource, "DesignFeature1", true));
            this.cmbDesignFeature1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDesignFeature1.FormattingEnabled = true;
            this.cmbDesignFeature1.Location = new System.Drawing.Point(31, 41);
            this.cmbDesignFeature1.Name = "cmbDesignFeature1";
            this.cmbDesignFeature1.Size = new System.Drawing.Size(584, 21);
            this.cmbDesignFeature1.TabIndex = 11;
            // 
            // lblDesignFactor
            // 
            this.lblDesignFactor.AutoSize = true;
            this.lblDesignFactor.Location = new System.Drawing.Point(645, 15);
            this.lblDesignFactor.Name = "lblDesignFactor";
            this.lblDesignFactor.Size = new System.Drawing.Size(76, 13);
            this.lblDesignFactor.TabIndex = 16;
            this.lblDesignFactor.Text = "Design factor :";
            // 
            // lblK1
            // 
            this.lblK1.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lblK1.Location = new System.Drawing.Point(665, 38);
            this.lblK1.Name = "lblK1";
            this.lblK1.ShowToolTip = false;
            this.lblK1.Size = new System.Drawing.Size(39, 21);
            this.lblK1.String = "K|31|1 = ";
            this.lblK1.TabIndex = 17;
            this.lblK1.TabStop = false;
            this.lblK1.Tooltip = "";
            // 
            // lblK2
            // 
            this.lblK2.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lblK2.Location = new System.Drawing.Point(665, 62);
            this.lblK2.Name = "lblK2";
            this.lblK2.ShowToolTip = false;
            this.lblK2.Size = new System.Drawing.Size(40, 21);
            this.lblK2.String = "K|32|1 =";
            this.lblK2.TabIndex = 17;
            this.lblK2.TabStop = false;
            this.lblK2.Tooltip = "";
            // 
            // lblK3
            // 
            this.lblK3.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.None;
            this.lblK3.Location = new System.Drawing.Point(665, 89);
            this.lblK3.Name = "lblK3";
            this.lblK3.ShowToolTip = false;
            this.lblK3.Size = new System.Drawing.Size(40, 21);
            this.lblK3.String = "K|33|1 =";
            this.lblK3.TabIndex = 17;
            this.lblK3.TabStop = false;
            this.lblK3.Tooltip = "";
            // 
            // txtK1
            // 
            this.txtK1.Decimals = 2;
            this.txtK1.EditWidth = 64;
            this.txtK1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtK1.ForceNumeric = true;
            this.txtK1.ForeColor = System.Drawing.Color.Black;
            this.txtK1.FormatType = "";
            this.txtK1.Location = new System.Drawing.Point(710, 37);
            this.txtK1.LockNumericInput = false;
            this.txtK1.Maximum = 0D;
            this.txtK1.Minimum = 0D;
            this.txtK1.Name = "txtK1";
            this.txtK1.Physical = "";
            this.txtK1.RangeCheck = false;
            this.txtK1.RangeCheckWarningText = null;
            this.txtK1.ReadOnly = false;
            this.txtK1.ScientificFormat = false;
            this.txtK1.ShowToolTip = false;
            this.txtK1.ShowUnit = true;
            this.txtK1.Size = new System.Drawing.Size(93, 21);
            this.txtK1.StorageUnit = "";
            this.txtK1.TabIndex = 18;
            this.txtK1.Unit = "-";
            this.txtK1.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtK1.UnitOffset = 5;
            this.txtK1.Value = 0D;
            this.txtK1.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtK1_ValueChanged);
            // 
            // txtK2
            // 
            this.txtK2.Decimals = 2;
            this.txtK2.EditWidth = 64;
            this.txtK2.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtK2.ForceNumeric = true;
            this.txtK2.ForeColor = System.Drawing.Color.Black;
            this.txtK2.FormatType = "";
            this.txtK2.Location = new System.Drawing.Point(710, 62);
            this.txtK2.LockNumericInput = false;
            this.txtK2.Maximum = 0D;
            this.txtK2.Minimum = 0D;
            this.txtK2.Name = "txtK2";
            this.txtK2.Physical = "";
            this.txtK2.RangeCheck = false;
            this.txtK2.RangeCheckWarningText = null;
            this.txtK2.ReadOnly = false;
            this.txtK2.ScientificFormat = false;
            this.txtK2.ShowToolTip = false;
            this.txtK2.ShowUnit = true;
            this.txtK2.Size = new System.Drawing.Size(93, 21);
            this.txtK2.StorageUnit = "";
            this.txtK2.TabIndex = 18;
            this.txtK2.Unit = "-";
            this.txtK2.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtK2.UnitOffset = 5;
            this.txtK2.Value = 0D;
            this.txtK2.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtK2_ValueChanged);
            // 
            // txtK3
            // 
            this.txtK3.Decimals = 2;
            this.txtK3.EditWidth = 64;
            this.txtK3.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtK3.ForceNumeric = true;
            this.txtK3.ForeColor = System.Drawing.Color.Black;
            this.txtK3.FormatType = "";
            this.txtK3.Location = new System.Drawing.Point(711, 89);
            this.txtK3.LockNumericInput = false;
            this.txtK3.Maximum = 0D;
            this.txtK3.Minimum = 0D;
            this.txtK3.Name = "txtK3";
            this.txtK3.Physical = "";
            this.txtK3.RangeCheck = false;
            this.txtK3.RangeCheckWarningText = null;
            this.txtK3.ReadOnly = false;
            this.txtK3.ScientificFormat = false;
            this.txtK3.ShowToolTip = false;
            this.txtK3.ShowUnit = true;
            this.txtK3.Size = new System.Drawing.Size(92, 21);
            this.txtK3.StorageUnit = "";
            this.txtK3.TabIndex = 18;
            this.txtK3.Unit = "-";
            this.txtK3.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtK3.UnitOffset = 5;
            this.txtK3.Value = 0D;
            this.txtK3.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtK3_ValueChanged);
            // 
            // StepDesignFeatureSimplified
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.txtK3);
            this.Controls.Add(this.txtK2);
            this.Controls.Add(this.txtK1);
            this.Controls.Add(this.lblK3);
            this.Controls.Add(this.lblK2);
            this.Controls.Add(this.lblK1);
            this.Controls.Add(this.lblDesignFactor);
            this.Controls.Add(this.cmbDesignFeature3);
            this.Controls.Add(this.cmbShaftType);
            this.Controls.Add(this.cmbDesignFeature2);
            this.Controls.Add(this.lblSelectdesignfeature2);
            this.Controls.Add(this.lblSelectshafttypeanddesignfeature);
            this.Controls.Add(this.lblSelectdesignfeature1);
            this.Controls.Add(this.cmbDesignFeature1);
            this.Name = "StepDesignFeatureSimplified";
            this.Size = new System.Drawing.Size(816, 153);
            ((System.ComponentModel.ISupportInitialize)(this.dataModelBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ComboBox cmbDesignFeature3;
        private System.Windows.Forms.ComboBox cmbShaftType;
        private System.Windows.Forms.ComboBox cmbDesignFeature2;
        private System.Windows.Forms.Label lblSelectdesignfeature2;
        private System.Windows.Forms.Label lblSelectshafttypeanddesignfeature;
        private System.Windows.Forms.Label lblSelectdesignfeature1;
        private System.Windows.Forms.ComboBox cmbDesignFeature1;
        private System.Windows.Forms.Label lblDesignFactor;
        private Common.Win.NMCPLabel lblK1;
        private Common.Win.NMCPLabel lblK2;
        private Common.Win.NMCPLabel lblK3;
        private Common.Win.TextBoxNumeric txtK1;
        private Common.Win.TextBoxNumeric txtK2;
        private Common.Win.TextBoxNumeric txtK3;

    }
}
