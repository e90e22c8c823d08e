namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    partial class DlgInterval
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
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnDefault = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxNumeric1 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(143, 80);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(64, 24);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(213, 80);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(64, 24);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnDefault
            // 
            this.btnDefault.Location = new System.Drawing.Point(12, 80);
            this.btnDefault.Name = "btnDefault";
            this.btnDefault.Size = new System.Drawing.Size(90, 24);
            this.btnDefault.TabIndex = 2;
            this.btnDefault.Text = "Set default";
            this.btnDefault.UseVisualStyleBackColor = true;
            this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(76, 13);
            this.label1.TabIndex = 38;
            this.label1.Text = "Shaft Interval :";
            // 
            // textBoxNumeric1
            // 
            this.textBoxNumeric1.BackColor = System.Drawing.Color.White;
            this.textBoxNumeric1.Decimals = 0;
            this.textBoxNumeric1.EditWidth = 64;
            this.textBoxNumeric1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.textBoxNumeric1.ForceNumeric = true;
            this.textBoxNumeric1.ForeColor = System.Drawing.Color.Black;
            this.textBoxNumeric1.FormatType = "";
            this.textBoxNumeric1.Location = new System.Drawing.Point(117, 22);
            this.textBoxNumeric1.LockNumericInput = false;
            this.textBoxNumeric1.Maximum = 0D;
            this.textBoxNumeric1.Minimum = 0D;
            this.textBoxNumeric1.Name = "textBoxNumeric1";
            this.textBoxNumeric1.Physical = "Length";
            this.textBoxNumeric1.RangeCheck = false;
            this.textBoxNumeric1.RangeCheckWarningText = null;
            this.textBoxNumeric1.ReadOnly = false;
            this.textBoxNumeric1.ScientificFormat = false;
            this.textBoxNumeric1.ShowToolTip = false;
            this.textBoxNumeric1.ShowUnit = true;
            this.textBoxNumeric1.Size = new System.Drawing.Size(160, 21);
            this.textBoxNumeric1.StorageUnit = "";
            this.textBoxNumeric1.TabIndex = 37;
            this.textBoxNumeric1.Unit = "m";
            this.textBoxNumeric1.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.textBoxNumeric1.UnitOffset = 17;
            this.textBoxNumeric1.Value = 0D;
            // 
            // DlgInterval
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(282, 112);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxNumeric1);
            this.Controls.Add(this.btnDefault);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Name = "DlgInterval";
            this.Text = "Shaft Interval";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        protected GALDALOR.NMCP.Common.Win.TextBoxNumeric textBoxNumeric1;
        private System.Windows.Forms.Button btnDefault;
        private System.Windows.Forms.Label label1;
    }
}
