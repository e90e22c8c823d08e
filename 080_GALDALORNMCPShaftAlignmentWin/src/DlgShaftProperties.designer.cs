namespace GALDALOR.NMCP.ShaftAlignment.Win
{
  
    partial class DlgShaftProperties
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
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.shaftBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.textBoxNumeric1 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.textBoxNumeric2 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.numMass = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.numDiamInner = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.numMassConcentrated = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.numDiamOuterFwd = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.numDiamOuterAft = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.numLength = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            ((System.ComponentModel.ISupportInitialize)(this.shaftBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(327, 380);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(71, 27);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(250, 380);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(71, 27);
            this.btnOK.TabIndex = 9;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(14, 96);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 13);
            this.label1.TabIndex = 41;
            this.label1.Text = "Length:";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label18.Location = new System.Drawing.Point(12, 75);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(92, 13);
            this.label18.TabIndex = 40;
            this.label18.Text = "Shaft geometry";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(14, 123);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(100, 13);
            this.label2.TabIndex = 43;
            this.label2.Text = "Diameter outer (aft):";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(14, 150);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(105, 13);
            this.label3.TabIndex = 45;
            this.label3.Text = "Diameter outer (fwd):";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(14, 239);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(387, 13);
            this.label4.TabIndex = 46;
            this.label4.Text = "Concentrated mass (added to the forward end of the shaft element)";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(14, 266);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 13);
            this.label5.TabIndex = 48;
            this.label5.Text = "Mass:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(16, 30);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(66, 13);
            this.label6.TabIndex = 50;
            this.label6.Text = "Description :";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(14, 9);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(103, 13);
            this.label7.TabIndex = 49;
            this.label7.Text = "Shaft description";
            // 
            // txtDescription
            // 
            this.txtDescription.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.shaftBindingSource, "Description", true));
            this.txtDescription.Location = new System.Drawing.Point(187, 27);
            this.txtDescription.Name = "txtDescription";
            this.txtDescription.Size = new System.Drawing.Size(198, 20);
            this.txtDescription.TabIndex = 0;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(14, 177);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(78, 13);
            this.label8.TabIndex = 53;
            this.label8.Text = "Diameter inner:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(14, 203);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(101, 13);
            this.label9.TabIndex = 55;
            this.label9.Text = "Mass (by geometry):";
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(14, 293);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(145, 13);
            this.label10.TabIndex = 57;
            this.label10.Text = "Polar mass moment of Inertia:";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(14, 320);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(164, 13);
            this.label11.TabIndex = 59;
            this.label11.Text = "Diametral mass moment of inertia:";
            // 
            // textBoxNumeric1
            // 
            this.textBoxNumeric1.BackColor = System.Drawing.Color.White;
            this.textBoxNumeric1.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.shaftBindingSource, "MassPolarInertia", true));
            this.textBoxNumeric1.Decimals = 0;
            this.textBoxNumeric1.EditWidth = 64;
            this.textBoxNumeric1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.textBoxNumeric1.ForceNumeric = true;
            this.textBoxNumeric1.ForeColor = System.Drawing.Color.Black;
            this.textBoxNumeric1.FormatType = "Inertia";
            this.textBoxNumeric1.Location = new System.Drawing.Point(187, 293);
            this.textBoxNumeric1.LockNumericInput = false;
            this.textBoxNumeric1.Maximum = 0;
            this.textBoxNumeric1.Minimum = 0;
            this.textBoxNumeric1.Name = "textBoxNumeric1";
            this.textBoxNumeric1.Physical = "Inertia";
            this.textBoxNumeric1.RangeCheck = false;
            this.textBoxNumeric1.RangeCheckWarningText = null;
            this.textBoxNumeric1.ReadOnly = false;
            this.textBoxNumeric1.ScientificFormat = false;
            this.textBoxNumeric1.ShowToolTip = false;
            this.textBoxNumeric1.ShowUnit = true;
            this.textBoxNumeric1.Size = new System.Drawing.Size(137, 21);
            this.textBoxNumeric1.StorageUnit = "kgm2";
            this.textBoxNumeric1.TabIndex = 7;
            this.textBoxNumeric1.Unit = "kgm2";
            this.textBoxNumeric1.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.textBoxNumeric1.UnitOffset = 17;
            this.textBoxNumeric1.Value = 0;
            // 
            // textBoxNumeric2
            // 
            this.textBoxNumeric2.BackColor = System.Drawing.Color.White;
            this.textBoxNumeric2.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.shaftBindingSource, "MassDiametralInertia", true));
            this.textBoxNumeric2.Decimals = 0;
            this.textBoxNumeric2.EditWidth = 64;
            this.textBoxNumeric2.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.textBoxNumeric2.ForceNumeric = true;
            this.textBoxNumeric2.ForeColor = System.Drawing.Color.Black;
            this.textBoxNumeric2.FormatType = "Inertia";
            this.textBoxNumeric2.Location = new System.Drawing.Point(187, 320);
            this.textBoxNumeric2.LockNumericInput = false;
            this.textBoxNumeric2.Maximum = 0;
            this.textBoxNumeric2.Minimum = 0;
            this.textBoxNumeric2.Name = "textBoxNumeric2";
            this.textBoxNumeric2.Physical = "Inertia";
            this.textBoxNumeric2.RangeCheck = false;
            this.textBoxNumeric2.RangeCheckWarningText = null;
            this.textBoxNumeric2.ReadOnly = false;
            this.textBoxNumeric2.ScientificFormat = false;
            this.textBoxNumeric2.ShowToolTip = false;
            this.textBoxNumeric2.ShowUnit = true;
            this.textBoxNumeric2.Size = new System.Drawing.Size(137, 21);
            this.textBoxNumeric2.StorageUnit = "kgm2";
            this.textBoxNumeric2.TabIndex = 8;
            this.textBoxNumeric2.Unit = "kgm2";
            this.textBoxNumeric2.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.textBoxNumeric2.UnitOffset = 17;
            this.textBoxNumeric2.Value = 0;
            // 
            // numMass
            // 
            this.numMass.BackColor = System.Drawing.Color.White;
            this.numMass.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.shaftBindingSource, "Mass", true));
            this.numMass.Decimals = 0;
            this.numMass.EditWidth = 64;
            this.numMass.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numMass.ForceNumeric = true;
            this.numMass.ForeColor = System.Drawing.Color.Black;
            this.numMass.FormatType = "Mass";
            this.numMass.Location = new System.Drawing.Point(187, 203);
            this.numMass.LockNumericInput = false;
            this.numMass.Maximum = 120000;
            this.numMass.Minimum = 0;
            this.numMass.Name = "numMass";
            this.numMass.Physical = "Mass";
            this.numMass.RangeCheck = true;
            this.numMass.RangeCheckWarningText = null;
            this.numMass.ReadOnly = true;
            this.numMass.ScientificFormat = false;
            this.numMass.ShowToolTip = false;
            this.numMass.ShowUnit = true;
            this.numMass.Size = new System.Drawing.Size(137, 21);
            this.numMass.StorageUnit = "";
            this.numMass.TabIndex = 5;
            this.numMass.Unit = "kg";
            this.numMass.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.numMass.UnitOffset = 17;
            this.numMass.Value = 0;
            this.numMass.Leave += new System.EventHandler(this.numMass_Leave);
            // 
            // numDiamInner
            // 
            this.numDiamInner.BackColor = System.Drawing.Color.White;
            this.numDiamInner.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.shaftBindingSource, "DiameterInner", true));
            this.numDiamInner.Decimals = 0;
            this.numDiamInner.EditWidth = 64;
            this.numDiamInner.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numDiamInner.ForceNumeric = true;
            this.numDiamInner.ForeColor = System.Drawing.Color.Black;
            this.numDiamInner.FormatType = "DimensionSmall";
            this.numDiamInner.Location = new System.Drawing.Point(187, 177);
            this.numDiamInner.LockNumericInput = false;
            this.numDiamInner.Maximum = 120000;
            this.numDiamInner.Minimum = 0;
            this.numDiamInner.Name = "numDiamInner";
            this.numDiamInner.Physical = "Length";
            this.numDiamInner.RangeCheck = true;
            this.numDiamInner.RangeCheckWarningText = null;
            this.numDiamInner.ReadOnly = false;
            this.numDiamInner.ScientificFormat = false;
            this.numDiamInner.ShowToolTip = false;
            this.numDiamInner.ShowUnit = true;
            this.numDiamInner.Size = new System.Drawing.Size(137, 21);
            this.numDiamInner.StorageUnit = "mm";
            this.numDiamInner.TabIndex = 4;
            this.numDiamInner.Unit = "mm";
            this.numDiamInner.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.numDiamInner.UnitOffset = 17;
            this.numDiamInner.Value = 0;
            this.numDiamInner.Leave += new System.EventHandler(this.numDiamInner_Leave);
            // 
            // numMassConcentrated
            // 
            this.numMassConcentrated.BackColor = System.Drawing.Color.White;
            this.numMassConcentrated.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.shaftBindingSource, "MassConcentrated", true));
            this.numMassConcentrated.Decimals = 0;
            this.numMassConcentrated.EditWidth = 64;
            this.numMassConcentrated.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numMassConcentrated.ForceNumeric = true;
            this.numMassConcentrated.ForeColor = System.Drawing.Color.Black;
            this.numMassConcentrated.FormatType = "Mass";
            this.numMassConcentrated.Location = new System.Drawing.Point(187, 266);
            this.numMassConcentrated.LockNumericInput = false;
            this.numMassConcentrated.Maximum = 120000;
            this.numMassConcentrated.Minimum = 0;
            this.numMassConcentrated.Name = "numMassConcentrated";
            this.numMassConcentrated.Physical = "Mass";
            this.numMassConcentrated.RangeCheck = true;
            this.numMassConcentrated.RangeCheckWarningText = null;
            this.numMassConcentrated.ReadOnly = false;
            this.numMassConcentrated.ScientificFormat = false;
            this.numMassConcentrated.ShowToolTip = false;
            this.numMassConcentrated.ShowUnit = true;
            this.numMassConcentrated.Size = new System.Drawing.Size(137, 21);
            this.numMassConcentrated.StorageUnit = "kg";
            this.numMassConcentrated.TabIndex = 6;
            this.numMassConcentrated.Unit = "kg";
            this.numMassConcentrated.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.numMassConcentrated.UnitOffset = 17;
            this.numMassConcentrated.Value = 0;
            this.numMassConcentrated.Leave += new System.EventHandler(this.numMassConcentrated_Leave);
            // 
            // numDiamOuterFwd
            // 
            this.numDiamOuterFwd.BackColor = System.Drawing.Color.White;
            this.numDiamOuterFwd.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.shaftBindingSource, "DiameterOuterFwd", true));
            this.numDiamOuterFwd.Decimals = 0;
            this.numDiamOuterFwd.EditWidth = 64;
            this.numDiamOuterFwd.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numDiamOuterFwd.ForceNumeric = true;
            this.numDiamOuterFwd.ForeColor = System.Drawing.Color.Black;
            this.numDiamOuterFwd.FormatType = "DimensionSmall";
            this.numDiamOuterFwd.Location = new System.Drawing.Point(187, 150);
            this.numDiamOuterFwd.LockNumericInput = false;
            this.numDiamOuterFwd.Maximum = 120000;
            this.numDiamOuterFwd.Minimum = 0;
            this.numDiamOuterFwd.Name = "numDiamOuterFwd";
            this.numDiamOuterFwd.Physical = "Length";
            this.numDiamOuterFwd.RangeCheck = true;
            this.numDiamOuterFwd.RangeCheckWarningText = null;
            this.numDiamOuterFwd.ReadOnly = false;
            this.numDiamOuterFwd.ScientificFormat = false;
            this.numDiamOuterFwd.ShowToolTip = false;
            this.numDiamOuterFwd.ShowUnit = true;
            this.numDiamOuterFwd.Size = new System.Drawing.Size(137, 21);
            this.numDiamOuterFwd.StorageUnit = "mm";
            this.numDiamOuterFwd.TabIndex = 3;
            this.numDiamOuterFwd.Unit = "mm";
            this.numDiamOuterFwd.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.numDiamOuterFwd.UnitOffset = 17;
            this.numDiamOuterFwd.Value = 0;
            this.numDiamOuterFwd.Leave += new System.EventHandler(this.numDiamOuterFwd_Leave);
            // 
            // numDiamOuterAft
            // 
            this.numDiamOuterAft.BackColor = System.Drawing.Color.White;
            this.numDiamOuterAft.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.shaftBindingSource, "DiameterOuterAft", true));
            this.numDiamOuterAft.Decimals = 0;
            this.numDiamOuterAft.EditWidth = 64;
            this.numDiamOuterAft.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numDiamOuterAft.ForceNumeric = true;
            this.numDiamOuterAft.ForeColor = System.Drawing.Color.Black;
            this.numDiamOuterAft.FormatType = "DimensionSmall";
            this.numDiamOuterAft.Location = new System.Drawing.Point(187, 123);
            this.numDiamOuterAft.LockNumericInput = false;
            this.numDiamOuterAft.Maximum = 120000;
            this.numDiamOuterAft.Minimum = 0;
            this.numDiamOuterAft.Name = "numDiamOuterAft";
            this.numDiamOuterAft.Physical = "Length";
            this.numDiamOuterAft.RangeCheck = true;
            this.numDiamOuterAft.RangeCheckWarningText = null;
            this.numDiamOuterAft.ReadOnly = false;
            this.numDiamOuterAft.ScientificFormat = false;
            this.numDiamOuterAft.ShowToolTip = false;
            this.numDiamOuterAft.ShowUnit = true;
            this.numDiamOuterAft.Size = new System.Drawing.Size(137, 21);
            this.numDiamOuterAft.StorageUnit = "mm";
            this.numDiamOuterAft.TabIndex = 2;
            this.numDiamOuterAft.Unit = "mm";
            this.numDiamOuterAft.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.numDiamOuterAft.UnitOffset = 17;
            this.numDiamOuterAft.Value = 0;
            this.numDiamOuterAft.Leave += new System.EventHandler(this.numDiamOuterAft_Leave);
            // 
            // numLength
            // 
            this.numLength.BackColor = System.Drawing.Color.White;
            this.numLength.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.shaftBindingSource, "Length", true));
            this.numLength.Decimals = 0;
            this.numLength.EditWidth = 64;
            this.numLength.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numLength.ForceNumeric = true;
            this.numLength.ForeColor = System.Drawing.Color.Black;
            this.numLength.FormatType = "DimensionSmall";
            this.numLength.Location = new System.Drawing.Point(187, 96);
            this.numLength.LockNumericInput = false;
            this.numLength.Maximum = 120000;
            this.numLength.Minimum = 0;
            this.numLength.Name = "numLength";
            this.numLength.Physical = "Length";
            this.numLength.RangeCheck = true;
            this.numLength.RangeCheckWarningText = null;
            this.numLength.ReadOnly = false;
            this.numLength.ScientificFormat = false;
            this.numLength.ShowToolTip = false;
            this.numLength.ShowUnit = true;
            this.numLength.Size = new System.Drawing.Size(137, 21);
            this.numLength.StorageUnit = "mm";
            this.numLength.TabIndex = 1;
            this.numLength.Unit = "mm";
            this.numLength.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.numLength.UnitOffset = 17;
            this.numLength.Value = 0;
            this.numLength.Leave += new System.EventHandler(this.numLength_Leave);
            // 
            // DlgShaftProperties
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(410, 419);
            this.Controls.Add(this.textBoxNumeric1);
            this.Controls.Add(this.textBoxNumeric2);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.numMass);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.numDiamInner);
            this.Controls.Add(this.txtDescription);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.numMassConcentrated);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.numDiamOuterFwd);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numDiamOuterAft);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.numLength);
            this.Controls.Add(this.label18);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Name = "DlgShaftProperties";
            this.Text = "Shaft Properties";
            ((System.ComponentModel.ISupportInitialize)(this.shaftBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Label label1;
        public Common.Win.TextBoxNumeric numLength;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label2;
        private Common.Win.TextBoxNumeric numDiamOuterAft;
        private System.Windows.Forms.Label label3;
        private Common.Win.TextBoxNumeric numDiamOuterFwd;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private Common.Win.TextBoxNumeric numMassConcentrated;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtDescription;
        private System.Windows.Forms.BindingSource shaftBindingSource;
        private System.Windows.Forms.Label label8;
        private Common.Win.TextBoxNumeric numDiamInner;
        private System.Windows.Forms.Label label9;
        private Common.Win.TextBoxNumeric numMass;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label11;
        private Common.Win.TextBoxNumeric textBoxNumeric2;
        private Common.Win.TextBoxNumeric textBoxNumeric1;
    }
}
