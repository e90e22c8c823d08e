namespace GALDALOR.NMCP.ShaftAlignment.Win
{
  partial class DlgParamInput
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
      this.lblOldDescription = new System.Windows.Forms.Label();
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.lblNewDescription = new System.Windows.Forms.Label();
      this.lblWarning = new System.Windows.Forms.Label();
      this.newNumValue = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
      this.oldNumValue = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
      this.SuspendLayout();
      // 
      // lblOldDescription
      // 
      this.lblOldDescription.AutoSize = true;
      this.lblOldDescription.Location = new System.Drawing.Point(12, 13);
      this.lblOldDescription.Name = "lblOldDescription";
      this.lblOldDescription.Size = new System.Drawing.Size(103, 13);
      this.lblOldDescription.TabIndex = 1;
      this.lblOldDescription.Text = "Old bearing position:";
      // 
      // btnOK
      // 
      this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Location = new System.Drawing.Point(110, 115);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(71, 27);
      this.btnOK.TabIndex = 1;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(187, 115);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(71, 27);
      this.btnCancel.TabIndex = 2;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // lblNewDescription
      // 
      this.lblNewDescription.AutoSize = true;
      this.lblNewDescription.Location = new System.Drawing.Point(12, 42);
      this.lblNewDescription.Name = "lblNewDescription";
      this.lblNewDescription.Size = new System.Drawing.Size(109, 13);
      this.lblNewDescription.TabIndex = 5;
      this.lblNewDescription.Text = "New bearing position:";
      // 
      // lblWarning
      // 
      this.lblWarning.AutoSize = true;
      this.lblWarning.ForeColor = System.Drawing.Color.Red;
      this.lblWarning.Location = new System.Drawing.Point(12, 71);
      this.lblWarning.Name = "lblWarning";
      this.lblWarning.Size = new System.Drawing.Size(0, 13);
      this.lblWarning.TabIndex = 6;
      this.lblWarning.Visible = false;
      // 
      // newNumValue
      // 
      this.newNumValue.AccessibleDescription = ".AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;";
      this.newNumValue.BackColor = System.Drawing.Color.White;
      this.newNumValue.Decimals = 0;
      this.newNumValue.EditWidth = 70;
      this.newNumValue.Font = new System.Drawing.Font("Verdana", 8.25F);
      this.newNumValue.ForceNumeric = true;
      this.newNumValue.ForeColor = System.Drawing.Color.Black;
      this.newNumValue.FormatType = "";
      this.newNumValue.Location = new System.Drawing.Point(128, 38);
      this.newNumValue.LockNumericInput = false;
      this.newNumValue.Maximum = 0D;
      this.newNumValue.Minimum = 0D;
      this.newNumValue.Name = "newNumValue";
      this.newNumValue.Physical = "";
      this.newNumValue.RangeCheck = false;
      this.newNumValue.RangeCheckWarningText = null;
      this.newNumValue.ReadOnly = false;
      this.newNumValue.ScientificFormat = false;
      this.newNumValue.ShowToolTip = false;
      this.newNumValue.ShowUnit = true;
      this.newNumValue.Size = new System.Drawing.Size(130, 21);
      this.newNumValue.StorageUnit = "";
      this.newNumValue.TabIndex = 0;
      this.newNumValue.Unit = "";
      this.newNumValue.UnitOffset = 17;
      this.newNumValue.Value = 0D;
      this.newNumValue.ValueDouble = 0D;
      this.newNumValue.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.newNumValue_ValueChanged);
      this.newNumValue.Leave += new System.EventHandler(this.newNumValue_Leave);
      // 
      // oldNumValue
      // 
      this.oldNumValue.AccessibleDescription = ".AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;";
      this.oldNumValue.BackColor = System.Drawing.Color.White;
      this.oldNumValue.Decimals = 0;
      this.oldNumValue.EditWidth = 70;
      this.oldNumValue.Font = new System.Drawing.Font("Verdana", 8.25F);
      this.oldNumValue.ForceNumeric = true;
      this.oldNumValue.ForeColor = System.Drawing.Color.Black;
      this.oldNumValue.FormatType = "";
      this.oldNumValue.Location = new System.Drawing.Point(128, 9);
      this.oldNumValue.LockNumericInput = false;
      this.oldNumValue.Maximum = 0D;
      this.oldNumValue.Minimum = 0D;
      this.oldNumValue.Name = "oldNumValue";
      this.oldNumValue.Physical = "";
      this.oldNumValue.RangeCheck = false;
      this.oldNumValue.RangeCheckWarningText = null;
      this.oldNumValue.ReadOnly = true;
      this.oldNumValue.ScientificFormat = false;
      this.oldNumValue.ShowToolTip = false;
      this.oldNumValue.ShowUnit = true;
      this.oldNumValue.Size = new System.Drawing.Size(130, 21);
      this.oldNumValue.StorageUnit = "";
      this.oldNumValue.TabIndex = 3;
      this.oldNumValue.Unit = "";
      this.oldNumValue.UnitOffset = 17;
      this.oldNumValue.Value = 0D;
      this.oldNumValue.ValueDouble = 0D;
      // 
      // DlgParamInput
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(274, 154);
      this.Controls.Add(this.lblWarning);
      this.Controls.Add(this.lblNewDescription);
      this.Controls.Add(this.newNumValue);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.lblOldDescription);
      this.Controls.Add(this.oldNumValue);
      this.Name = "DlgParamInput";
      this.Text = "Move bearing";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.Label lblOldDescription;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private GALDALOR.NMCP.Common.Win.TextBoxNumeric oldNumValue;
    private GALDALOR.NMCP.Common.Win.TextBoxNumeric newNumValue;
    private System.Windows.Forms.Label lblNewDescription;
    private System.Windows.Forms.Label lblWarning;
  }
}
