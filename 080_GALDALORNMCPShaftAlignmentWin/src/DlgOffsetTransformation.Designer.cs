namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    partial class DlgOffsetTransformation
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
            this.rdoTransformOffsets = new System.Windows.Forms.RadioButton();
            this.rdoKeepOffsets = new System.Windows.Forms.RadioButton();
            this.lblAdjustOffset = new System.Windows.Forms.Label();
            this.txtAdjustOffset = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblNote = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // rdoTransformOffsets
            // 
            this.rdoTransformOffsets.AutoSize = true;
            this.rdoTransformOffsets.Location = new System.Drawing.Point(22, 14);
            this.rdoTransformOffsets.Name = "rdoTransformOffsets";
            this.rdoTransformOffsets.Size = new System.Drawing.Size(131, 20);
            this.rdoTransformOffsets.TabIndex = 0;
            this.rdoTransformOffsets.TabStop = true;
            this.rdoTransformOffsets.Text = "Transform offsets";
            this.rdoTransformOffsets.UseVisualStyleBackColor = true;
            this.rdoTransformOffsets.Click += new System.EventHandler(this.rdoTransformOffsets_Click);
            // 
            // rdoKeepOffsets
            // 
            this.rdoKeepOffsets.AutoSize = true;
            this.rdoKeepOffsets.Location = new System.Drawing.Point(229, 14);
            this.rdoKeepOffsets.Name = "rdoKeepOffsets";
            this.rdoKeepOffsets.Size = new System.Drawing.Size(102, 20);
            this.rdoKeepOffsets.TabIndex = 1;
            this.rdoKeepOffsets.TabStop = true;
            this.rdoKeepOffsets.Text = "Keep offsets";
            this.rdoKeepOffsets.UseVisualStyleBackColor = true;
            this.rdoKeepOffsets.Click += new System.EventHandler(this.rdoKeepOffsets_Click);
            // 
            // lblAdjustOffset
            // 
            this.lblAdjustOffset.AutoSize = true;
            this.lblAdjustOffset.Location = new System.Drawing.Point(22, 51);
            this.lblAdjustOffset.Name = "lblAdjustOffset";
            this.lblAdjustOffset.Size = new System.Drawing.Size(177, 16);
            this.lblAdjustOffset.TabIndex = 2;
            this.lblAdjustOffset.Text = "Adjust offset of reference line";
            // 
            // txtAdjustOffset
            // 
            this.txtAdjustOffset.Decimals = 3;
            this.txtAdjustOffset.EditWidth = 84;
            this.txtAdjustOffset.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtAdjustOffset.ForceNumeric = true;
            this.txtAdjustOffset.ForeColor = System.Drawing.Color.Black;
            this.txtAdjustOffset.FormatType = "";
            this.txtAdjustOffset.Location = new System.Drawing.Point(229, 47);
            this.txtAdjustOffset.LockNumericInput = false;
            this.txtAdjustOffset.Maximum = 0D;
            this.txtAdjustOffset.Minimum = 0D;
            this.txtAdjustOffset.Name = "txtAdjustOffset";
            this.txtAdjustOffset.Physical = "Length";
            this.txtAdjustOffset.RangeCheck = false;
            this.txtAdjustOffset.RangeCheckWarningText = null;
            this.txtAdjustOffset.ReadOnly = false;
            this.txtAdjustOffset.ScientificFormat = false;
            this.txtAdjustOffset.ShowToolTip = false;
            this.txtAdjustOffset.ShowUnit = true;
            this.txtAdjustOffset.Size = new System.Drawing.Size(140, 24);
            this.txtAdjustOffset.StorageUnit = "";
            this.txtAdjustOffset.TabIndex = 3;
            this.txtAdjustOffset.Unit = "mm";
            this.txtAdjustOffset.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtAdjustOffset.UnitOffset = 10;
            this.txtAdjustOffset.Value = 0D;
            this.txtAdjustOffset.ValueDouble = 0D;
            // 
            // lblNote
            // 
            this.lblNote.AllowDrop = true;
            this.lblNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblNote.Location = new System.Drawing.Point(22, 82);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(347, 39);
            this.lblNote.TabIndex = 4;
            this.lblNote.Text = "Note: positive value will lift the reference line and negative value will lower " +
                "the reference line.";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(292, 134);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 5;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // DlgOffsetTransformation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(392, 171);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblNote);
            this.Controls.Add(this.txtAdjustOffset);
            this.Controls.Add(this.lblAdjustOffset);
            this.Controls.Add(this.rdoKeepOffsets);
            this.Controls.Add(this.rdoTransformOffsets);
            this.Name = "DlgOffsetTransformation";
            this.Text = "Offset transformation";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.RadioButton rdoTransformOffsets;
        private System.Windows.Forms.RadioButton rdoKeepOffsets;
        private System.Windows.Forms.Label lblAdjustOffset;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtAdjustOffset;
        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.Button btnOK;
    }
}
