using System.Windows.Forms;

using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.GearFaceloadDistribution.Win
{
    partial class ucHelixCorrection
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
            this.components = new System.ComponentModel.Container();
            this.chkCrowning = new System.Windows.Forms.CheckBox();
            this.dataBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.chkCorrection = new System.Windows.Forms.CheckBox();
            this.chkPCurved = new System.Windows.Forms.CheckBox();
            this.chkPLinear = new System.Windows.Forms.CheckBox();
            this.txtCrowningLeft = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtCrowningRight = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPExtensionLeft = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPAmountLeft = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPExtensionRight = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPAmountRight = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtCorrectionAmount = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.cboCorrectionSide = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label29 = new System.Windows.Forms.Label();
            this.ucHIResult = new ucHelixImage();
            this.ucHICorrection = new ucHelixImage();
            this.ucHIPRelief = new ucHelixImage();
            this.ucHICrowning = new ucHelixImage();
            this.label30 = new System.Windows.Forms.Label();
            this.label31 = new System.Windows.Forms.Label();
            this.label32 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.txtWAmountRight = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWExtensionRight = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWAmountLeft = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWExtensionLeft = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.chkWLinear = new System.Windows.Forms.CheckBox();
            this.chkWCurved = new System.Windows.Forms.CheckBox();
            this.ucHIWRelief = new ucHelixImage();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // chkCrowning
            // 
            this.chkCrowning.AutoSize = true;
            this.chkCrowning.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", this.dataBindingSource, "Crowning", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.chkCrowning.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(78), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3));
            this.chkCrowning.Name = "chkCrowning";
            this.chkCrowning.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(96), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.chkCrowning.TabIndex = 0;
            this.chkCrowning.Text = "Crowning";
            this.chkCrowning.UseVisualStyleBackColor = true;
            this.chkCrowning.CheckedChanged += new System.EventHandler(this.chkCrowning_CheckedChanged);
            // 
            // dataBindingSource
            // 
            this.dataBindingSource.DataSource = typeof(Data);
            // 
            // chkCorrection
            // 
            this.chkCorrection.AutoSize = true;
            this.chkCorrection.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", this.dataBindingSource, "Correction", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.chkCorrection.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(78), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(223));
            this.chkCorrection.Name = "chkCorrection";
            this.chkCorrection.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(138), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.chkCorrection.TabIndex = 9;
            this.chkCorrection.Text = "Helix correction";
            this.chkCorrection.UseVisualStyleBackColor = true;
            this.chkCorrection.CheckedChanged += new System.EventHandler(this.chkCorrection_CheckedChanged);
            // 
            // chkPCurved
            // 
            this.chkPCurved.AutoSize = true;
            this.chkPCurved.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", this.dataBindingSource, "PCurved", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.chkPCurved.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(467), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3));
            this.chkPCurved.Name = "chkPCurved";
            this.chkPCurved.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(149), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.chkPCurved.TabIndex = 3;
            this.chkPCurved.Text = "Curved end relief";
            this.chkPCurved.UseVisualStyleBackColor = true;
            this.chkPCurved.CheckedChanged += new System.EventHandler(this.chkPCurved_CheckedChanged);
            // 
            // chkPLinear
            // 
            this.chkPLinear.AutoSize = true;
            this.chkPLinear.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", this.dataBindingSource, "PLinear", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.chkPLinear.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(627), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3));
            this.chkPLinear.Name = "chkPLinear";
            this.chkPLinear.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(141), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.chkPLinear.TabIndex = 4;
            this.chkPLinear.Text = "Linear end relief";
            this.chkPLinear.UseVisualStyleBackColor = true;
            this.chkPLinear.CheckedChanged += new System.EventHandler(this.chkPLinear_CheckedChanged);
            // 
            // txtCrowningLeft
            // 
            this.txtCrowningLeft.BackColor = System.Drawing.Color.White;
            this.txtCrowningLeft.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "CrownLeft", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtCrowningLeft.Decimals = 1;
            this.txtCrowningLeft.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtCrowningLeft.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtCrowningLeft.ForceNumeric = true;
            this.txtCrowningLeft.ForeColor = System.Drawing.Color.Black;
            this.txtCrowningLeft.FormatType = "";
            this.txtCrowningLeft.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(8), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(63));
            this.txtCrowningLeft.LockNumericInput = false;
            this.txtCrowningLeft.Maximum = 0D;
            this.txtCrowningLeft.Minimum = 0D;
            this.txtCrowningLeft.Name = "txtCrowningLeft";
            this.txtCrowningLeft.Physical = "Length";
            this.txtCrowningLeft.RangeCheck = false;
            this.txtCrowningLeft.RangeCheckWarningText = null;
            this.txtCrowningLeft.ReadOnly = false;
            this.txtCrowningLeft.ScientificFormat = false;
            this.txtCrowningLeft.ShowToolTip = false;
            this.txtCrowningLeft.ShowUnit = true;
            this.txtCrowningLeft.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(43));
            this.txtCrowningLeft.StorageUnit = "um";
            this.txtCrowningLeft.TabIndex = 1;
            this.txtCrowningLeft.Unit = "um";
            this.txtCrowningLeft.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Center;
            this.txtCrowningLeft.UnitOffset = 30;
            this.txtCrowningLeft.Value = 0D;
            this.txtCrowningLeft.ValueDouble = 0D;
            this.txtCrowningLeft.Leave += new System.EventHandler(this.txtCrowningLeft_Leave);
            // 
            // txtCrowningRight
            // 
            this.txtCrowningRight.BackColor = System.Drawing.Color.White;
            this.txtCrowningRight.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "CrownRight", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtCrowningRight.Decimals = 1;
            this.txtCrowningRight.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtCrowningRight.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtCrowningRight.ForceNumeric = true;
            this.txtCrowningRight.ForeColor = System.Drawing.Color.Black;
            this.txtCrowningRight.FormatType = "";
            this.txtCrowningRight.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(259), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(63));
            this.txtCrowningRight.LockNumericInput = false;
            this.txtCrowningRight.Maximum = 0D;
            this.txtCrowningRight.Minimum = 0D;
            this.txtCrowningRight.Name = "txtCrowningRight";
            this.txtCrowningRight.Physical = "Length";
            this.txtCrowningRight.RangeCheck = false;
            this.txtCrowningRight.RangeCheckWarningText = null;
            this.txtCrowningRight.ReadOnly = false;
            this.txtCrowningRight.ScientificFormat = false;
            this.txtCrowningRight.ShowToolTip = false;
            this.txtCrowningRight.ShowUnit = true;
            this.txtCrowningRight.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(43));
            this.txtCrowningRight.StorageUnit = "um";
            this.txtCrowningRight.TabIndex = 2;
            this.txtCrowningRight.Unit = "um";
            this.txtCrowningRight.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Center;
            this.txtCrowningRight.UnitOffset = 17;
            this.txtCrowningRight.Value = 0D;
            this.txtCrowningRight.ValueDouble = 0D;
            this.txtCrowningRight.Leave += new System.EventHandler(this.txtCrowningRight_Leave);
            // 
            // txtPExtensionLeft
            // 
            this.txtPExtensionLeft.BackColor = System.Drawing.Color.White;
            this.txtPExtensionLeft.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PExtLeft", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtPExtensionLeft.Decimals = 1;
            this.txtPExtensionLeft.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtPExtensionLeft.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPExtensionLeft.ForceNumeric = true;
            this.txtPExtensionLeft.ForeColor = System.Drawing.Color.Black;
            this.txtPExtensionLeft.FormatType = "";
            this.txtPExtensionLeft.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(397), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(53));
            this.txtPExtensionLeft.LockNumericInput = false;
            this.txtPExtensionLeft.Maximum = 0D;
            this.txtPExtensionLeft.Minimum = 0D;
            this.txtPExtensionLeft.Name = "txtPExtensionLeft";
            this.txtPExtensionLeft.Physical = "Length";
            this.txtPExtensionLeft.RangeCheck = false;
            this.txtPExtensionLeft.RangeCheckWarningText = null;
            this.txtPExtensionLeft.ReadOnly = false;
            this.txtPExtensionLeft.ScientificFormat = false;
            this.txtPExtensionLeft.ShowToolTip = false;
            this.txtPExtensionLeft.ShowUnit = true;
            this.txtPExtensionLeft.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(43));
            this.txtPExtensionLeft.StorageUnit = "mm";
            this.txtPExtensionLeft.TabIndex = 5;
            this.txtPExtensionLeft.Unit = "mm";
            this.txtPExtensionLeft.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Center;
            this.txtPExtensionLeft.UnitOffset = 17;
            this.txtPExtensionLeft.Value = 0D;
            this.txtPExtensionLeft.ValueDouble = 0D;
            this.txtPExtensionLeft.Leave += new System.EventHandler(this.txtPExtensionLeft_Leave);
            // 
            // txtPAmountLeft
            // 
            this.txtPAmountLeft.BackColor = System.Drawing.Color.White;
            this.txtPAmountLeft.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PAmountLeft", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtPAmountLeft.Decimals = 1;
            this.txtPAmountLeft.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtPAmountLeft.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPAmountLeft.ForceNumeric = true;
            this.txtPAmountLeft.ForeColor = System.Drawing.Color.Black;
            this.txtPAmountLeft.FormatType = "";
            this.txtPAmountLeft.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(397), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(127));
            this.txtPAmountLeft.LockNumericInput = false;
            this.txtPAmountLeft.Maximum = 0D;
            this.txtPAmountLeft.Minimum = 0D;
            this.txtPAmountLeft.Name = "txtPAmountLeft";
            this.txtPAmountLeft.Physical = "Length";
            this.txtPAmountLeft.RangeCheck = false;
            this.txtPAmountLeft.RangeCheckWarningText = null;
            this.txtPAmountLeft.ReadOnly = false;
            this.txtPAmountLeft.ScientificFormat = false;
            this.txtPAmountLeft.ShowToolTip = false;
            this.txtPAmountLeft.ShowUnit = true;
            this.txtPAmountLeft.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(43));
            this.txtPAmountLeft.StorageUnit = "um";
            this.txtPAmountLeft.TabIndex = 6;
            this.txtPAmountLeft.Unit = "um";
            this.txtPAmountLeft.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Center;
            this.txtPAmountLeft.UnitOffset = 17;
            this.txtPAmountLeft.Value = 0D;
            this.txtPAmountLeft.ValueDouble = 0D;
            this.txtPAmountLeft.Leave += new System.EventHandler(this.txtPAmountLeft_Leave);
            // 
            // txtPExtensionRight
            // 
            this.txtPExtensionRight.BackColor = System.Drawing.Color.White;
            this.txtPExtensionRight.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PExtRight", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtPExtensionRight.Decimals = 1;
            this.txtPExtensionRight.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtPExtensionRight.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPExtensionRight.ForceNumeric = true;
            this.txtPExtensionRight.ForeColor = System.Drawing.Color.Black;
            this.txtPExtensionRight.FormatType = "";
            this.txtPExtensionRight.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(648), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(53));
            this.txtPExtensionRight.LockNumericInput = false;
            this.txtPExtensionRight.Maximum = 0D;
            this.txtPExtensionRight.Minimum = 0D;
            this.txtPExtensionRight.Name = "txtPExtensionRight";
            this.txtPExtensionRight.Physical = "Length";
            this.txtPExtensionRight.RangeCheck = false;
            this.txtPExtensionRight.RangeCheckWarningText = null;
            this.txtPExtensionRight.ReadOnly = false;
            this.txtPExtensionRight.ScientificFormat = false;
            this.txtPExtensionRight.ShowToolTip = false;
            this.txtPExtensionRight.ShowUnit = true;
            this.txtPExtensionRight.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(43));
            this.txtPExtensionRight.StorageUnit = "mm";
            this.txtPExtensionRight.TabIndex = 7;
            this.txtPExtensionRight.Unit = "mm";
            this.txtPExtensionRight.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Center;
            this.txtPExtensionRight.UnitOffset = 17;
            this.txtPExtensionRight.Value = 0D;
            this.txtPExtensionRight.ValueDouble = 0D;
            this.txtPExtensionRight.Leave += new System.EventHandler(this.txtPExtensionRight_Leave);
            // 
            // txtPAmountRight
            // 
            this.txtPAmountRight.BackColor = System.Drawing.Color.White;
            this.txtPAmountRight.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PAmountRight", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtPAmountRight.Decimals = 1;
            this.txtPAmountRight.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtPAmountRight.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPAmountRight.ForceNumeric = true;
            this.txtPAmountRight.ForeColor = System.Drawing.Color.Black;
            this.txtPAmountRight.FormatType = "";
            this.txtPAmountRight.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(648), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(127));
            this.txtPAmountRight.LockNumericInput = false;
            this.txtPAmountRight.Maximum = 0D;
            this.txtPAmountRight.Minimum = 0D;
            this.txtPAmountRight.Name = "txtPAmountRight";
            this.txtPAmountRight.Physical = "Length";
            this.txtPAmountRight.RangeCheck = false;
            this.txtPAmountRight.RangeCheckWarningText = null;
            this.txtPAmountRight.ReadOnly = false;
            this.txtPAmountRight.ScientificFormat = false;
            this.txtPAmountRight.ShowToolTip = false;
            this.txtPAmountRight.ShowUnit = true;
            this.txtPAmountRight.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(43));
            this.txtPAmountRight.StorageUnit = "um";
            this.txtPAmountRight.TabIndex = 8;
            this.txtPAmountRight.Unit = "um";
            this.txtPAmountRight.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Center;
            this.txtPAmountRight.UnitOffset = 17;
            this.txtPAmountRight.Value = 0D;
            this.txtPAmountRight.ValueDouble = 0D;
            this.txtPAmountRight.Leave += new System.EventHandler(this.txtPAmountRight_Leave);
            // 
            // txtCorrectionAmount
            // 
            this.txtCorrectionAmount.BackColor = System.Drawing.Color.White;
            this.txtCorrectionAmount.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "CorrAmount", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtCorrectionAmount.Decimals = 1;
            this.txtCorrectionAmount.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtCorrectionAmount.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtCorrectionAmount.ForceNumeric = true;
            this.txtCorrectionAmount.ForeColor = System.Drawing.Color.Black;
            this.txtCorrectionAmount.FormatType = "";
            this.txtCorrectionAmount.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(259), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(268));
            this.txtCorrectionAmount.LockNumericInput = false;
            this.txtCorrectionAmount.Maximum = 0D;
            this.txtCorrectionAmount.Minimum = 0D;
            this.txtCorrectionAmount.Name = "txtCorrectionAmount";
            this.txtCorrectionAmount.Physical = "Length";
            this.txtCorrectionAmount.RangeCheck = false;
            this.txtCorrectionAmount.RangeCheckWarningText = null;
            this.txtCorrectionAmount.ReadOnly = false;
            this.txtCorrectionAmount.ScientificFormat = false;
            this.txtCorrectionAmount.ShowToolTip = false;
            this.txtCorrectionAmount.ShowUnit = true;
            this.txtCorrectionAmount.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(43));
            this.txtCorrectionAmount.StorageUnit = "um";
            this.txtCorrectionAmount.TabIndex = 10;
            this.txtCorrectionAmount.Unit = "um";
            this.txtCorrectionAmount.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Center;
            this.txtCorrectionAmount.UnitOffset = 17;
            this.txtCorrectionAmount.Value = 0D;
            this.txtCorrectionAmount.ValueDouble = 0D;
            this.txtCorrectionAmount.Leave += new System.EventHandler(this.txtCorrectionAmount_Leave);
            // 
            // cboCorrectionSide
            // 
            this.cboCorrectionSide.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataBindingSource, "CorrSide", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cboCorrectionSide.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboCorrectionSide.FormattingEnabled = true;
            this.cboCorrectionSide.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(259), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(346));
            this.cboCorrectionSide.Name = "cboCorrectionSide";
            this.cboCorrectionSide.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(69), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(25));
            this.cboCorrectionSide.TabIndex = 11;
            this.cboCorrectionSide.SelectedIndexChanged += new System.EventHandler(this.cboCorrectionSide_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(5), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(37));
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(56), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(23));
            this.label1.TabIndex = 21;
            this.label1.Text = "Left";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(259), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(37));
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(69), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(23));
            this.label2.TabIndex = 23;
            this.label2.Text = "Right";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(377), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(101));
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(84), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(20));
            this.label5.TabIndex = 25;
            this.label5.Text = "Amount";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(374), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(28));
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(82), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(22));
            this.label6.TabIndex = 24;
            this.label6.Text = "Extension";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(648), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(101));
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(89), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(20));
            this.label7.TabIndex = 28;
            this.label7.Text = "Amount";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(648), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(28));
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(89), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(22));
            this.label8.TabIndex = 27;
            this.label8.Text = "Extension";
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(259), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240));
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(69), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(19));
            this.label14.TabIndex = 31;
            this.label14.Text = "Amount";
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(259), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(326));
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(16));
            this.label15.TabIndex = 32;
            this.label15.Text = "Side";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(75), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(416));
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(201), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(17));
            this.label16.TabIndex = 18;
            this.label16.Text = "Result of lead modifications";
            // 
            // label29
            // 
            this.label29.AutoSize = true;
            this.label29.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(257), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(494));
            this.label29.Name = "label29";
            this.label29.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(31), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(17));
            this.label29.TabIndex = 20;
            this.label29.Text = "TIE";
            // 
            // ucHIResult
            // 
            this.ucHIResult.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(78), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(438));
            this.ucHIResult.Name = "ucHIResult";
            this.ucHIResult.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(175), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(120));
            this.ucHIResult.TabIndex = 19;
            // 
            // ucHICorrection
            // 
            this.ucHICorrection.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(78), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(246));
            this.ucHICorrection.Name = "ucHICorrection";
            this.ucHICorrection.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(175), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(120));
            this.ucHICorrection.TabIndex = 30;
            // 
            // ucHIPRelief
            // 
            this.ucHIPRelief.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(467), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(37));
            this.ucHIPRelief.Name = "ucHIPRelief";
            this.ucHIPRelief.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(175), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(120));
            this.ucHIPRelief.TabIndex = 26;
            // 
            // ucHICrowning
            // 
            this.ucHICrowning.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(78), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(37));
            this.ucHICrowning.Name = "ucHICrowning";
            this.ucHICrowning.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(175), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(120));
            this.ucHICrowning.TabIndex = 22;
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(648), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(310));
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(73), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.label30.TabIndex = 37;
            this.label30.Text = "Amount";
            // 
            // label31
            // 
            this.label31.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(648), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240));
            this.label31.Name = "label31";
            this.label31.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(89), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(19));
            this.label31.TabIndex = 36;
            this.label31.Text = "Extension";
            // 
            // label32
            // 
            this.label32.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(377), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(310));
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(84), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.label32.TabIndex = 34;
            this.label32.Text = "Amount";
            // 
            // label33
            // 
            this.label33.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(371), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(240));
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(85), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(19));
            this.label33.TabIndex = 33;
            this.label33.Text = "Extension";
            // 
            // txtWAmountRight
            // 
            this.txtWAmountRight.BackColor = System.Drawing.Color.White;
            this.txtWAmountRight.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WAmountRight", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtWAmountRight.Decimals = 1;
            this.txtWAmountRight.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtWAmountRight.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWAmountRight.ForceNumeric = true;
            this.txtWAmountRight.ForeColor = System.Drawing.Color.Black;
            this.txtWAmountRight.FormatType = "";
            this.txtWAmountRight.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(648), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(337));
            this.txtWAmountRight.LockNumericInput = false;
            this.txtWAmountRight.Maximum = 0D;
            this.txtWAmountRight.Minimum = 0D;
            this.txtWAmountRight.Name = "txtWAmountRight";
            this.txtWAmountRight.Physical = "Length";
            this.txtWAmountRight.RangeCheck = false;
            this.txtWAmountRight.RangeCheckWarningText = null;
            this.txtWAmountRight.ReadOnly = false;
            this.txtWAmountRight.ScientificFormat = false;
            this.txtWAmountRight.ShowToolTip = false;
            this.txtWAmountRight.ShowUnit = true;
            this.txtWAmountRight.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(43));
            this.txtWAmountRight.StorageUnit = "um";
            this.txtWAmountRight.TabIndex = 17;
            this.txtWAmountRight.Unit = "um";
            this.txtWAmountRight.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Center;
            this.txtWAmountRight.UnitOffset = 17;
            this.txtWAmountRight.Value = 0D;
            this.txtWAmountRight.ValueDouble = 0D;
            this.txtWAmountRight.Leave += new System.EventHandler(this.txtWAmountRight_Leave);
            // 
            // txtWExtensionRight
            // 
            this.txtWExtensionRight.BackColor = System.Drawing.Color.White;
            this.txtWExtensionRight.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WExtRight", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtWExtensionRight.Decimals = 1;
            this.txtWExtensionRight.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtWExtensionRight.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWExtensionRight.ForceNumeric = true;
            this.txtWExtensionRight.ForeColor = System.Drawing.Color.Black;
            this.txtWExtensionRight.FormatType = "";
            this.txtWExtensionRight.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(648), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(262));
            this.txtWExtensionRight.LockNumericInput = false;
            this.txtWExtensionRight.Maximum = 0D;
            this.txtWExtensionRight.Minimum = 0D;
            this.txtWExtensionRight.Name = "txtWExtensionRight";
            this.txtWExtensionRight.Physical = "Length";
            this.txtWExtensionRight.RangeCheck = false;
            this.txtWExtensionRight.RangeCheckWarningText = null;
            this.txtWExtensionRight.ReadOnly = false;
            this.txtWExtensionRight.ScientificFormat = false;
            this.txtWExtensionRight.ShowToolTip = false;
            this.txtWExtensionRight.ShowUnit = true;
            this.txtWExtensionRight.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(43));
            this.txtWExtensionRight.StorageUnit = "mm";
            this.txtWExtensionRight.TabIndex = 16;
            this.txtWExtensionRight.Unit = "mm";
            this.txtWExtensionRight.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Center;
            this.txtWExtensionRight.UnitOffset = 17;
            this.txtWExtensionRight.Value = 0D;
            this.txtWExtensionRight.ValueDouble = 0D;
            this.txtWExtensionRight.Leave += new System.EventHandler(this.txtWExtensionRight_Leave);
            // 
            // txtWAmountLeft
            // 
            this.txtWAmountLeft.BackColor = System.Drawing.Color.White;
            this.txtWAmountLeft.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WAmountLeft", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtWAmountLeft.Decimals = 1;
            this.txtWAmountLeft.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtWAmountLeft.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWAmountLeft.ForceNumeric = true;
            this.txtWAmountLeft.ForeColor = System.Drawing.Color.Black;
            this.txtWAmountLeft.FormatType = "";
            this.txtWAmountLeft.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(397), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(337));
            this.txtWAmountLeft.LockNumericInput = false;
            this.txtWAmountLeft.Maximum = 0D;
            this.txtWAmountLeft.Minimum = 0D;
            this.txtWAmountLeft.Name = "txtWAmountLeft";
            this.txtWAmountLeft.Physical = "Length";
            this.txtWAmountLeft.RangeCheck = false;
            this.txtWAmountLeft.RangeCheckWarningText = null;
            this.txtWAmountLeft.ReadOnly = false;
            this.txtWAmountLeft.ScientificFormat = false;
            this.txtWAmountLeft.ShowToolTip = false;
            this.txtWAmountLeft.ShowUnit = true;
            this.txtWAmountLeft.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(43));
            this.txtWAmountLeft.StorageUnit = "um";
            this.txtWAmountLeft.TabIndex = 15;
            this.txtWAmountLeft.Unit = "um";
            this.txtWAmountLeft.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Center;
            this.txtWAmountLeft.UnitOffset = 17;
            this.txtWAmountLeft.Value = 0D;
            this.txtWAmountLeft.ValueDouble = 0D;
            this.txtWAmountLeft.Leave += new System.EventHandler(this.txtWAmountLeft_Leave);
            // 
            // txtWExtensionLeft
            // 
            this.txtWExtensionLeft.BackColor = System.Drawing.Color.White;
            this.txtWExtensionLeft.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WExtLeft", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtWExtensionLeft.Decimals = 1;
            this.txtWExtensionLeft.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtWExtensionLeft.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWExtensionLeft.ForceNumeric = true;
            this.txtWExtensionLeft.ForeColor = System.Drawing.Color.Black;
            this.txtWExtensionLeft.FormatType = "";
            this.txtWExtensionLeft.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(397), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(262));
            this.txtWExtensionLeft.LockNumericInput = false;
            this.txtWExtensionLeft.Maximum = 0D;
            this.txtWExtensionLeft.Minimum = 0D;
            this.txtWExtensionLeft.Name = "txtWExtensionLeft";
            this.txtWExtensionLeft.Physical = "Length";
            this.txtWExtensionLeft.RangeCheck = false;
            this.txtWExtensionLeft.RangeCheckWarningText = null;
            this.txtWExtensionLeft.ReadOnly = false;
            this.txtWExtensionLeft.ScientificFormat = false;
            this.txtWExtensionLeft.ShowToolTip = false;
            this.txtWExtensionLeft.ShowUnit = true;
            this.txtWExtensionLeft.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(43));
            this.txtWExtensionLeft.StorageUnit = "mm";
            this.txtWExtensionLeft.TabIndex = 14;
            this.txtWExtensionLeft.Unit = "mm";
            this.txtWExtensionLeft.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Center;
            this.txtWExtensionLeft.UnitOffset = 17;
            this.txtWExtensionLeft.Value = 0D;
            this.txtWExtensionLeft.ValueDouble = 0D;
            this.txtWExtensionLeft.Leave += new System.EventHandler(this.txtWExtensionLeft_Leave);
            // 
            // chkWLinear
            // 
            this.chkWLinear.AutoSize = true;
            this.chkWLinear.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", this.dataBindingSource, "WLinear", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.chkWLinear.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(622), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(218));
            this.chkWLinear.Name = "chkWLinear";
            this.chkWLinear.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(141), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.chkWLinear.TabIndex = 13;
            this.chkWLinear.Text = "Linear end relief";
            this.chkWLinear.UseVisualStyleBackColor = true;
            this.chkWLinear.CheckedChanged += new System.EventHandler(this.chkWLinear_CheckedChanged);
            // 
            // chkWCurved
            // 
            this.chkWCurved.AutoSize = true;
            this.chkWCurved.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", this.dataBindingSource, "WCurved", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.chkWCurved.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(467), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(218));
            this.chkWCurved.Name = "chkWCurved";
            this.chkWCurved.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(149), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.chkWCurved.TabIndex = 12;
            this.chkWCurved.Text = "Curved end relief";
            this.chkWCurved.UseVisualStyleBackColor = true;
            this.chkWCurved.CheckedChanged += new System.EventHandler(this.chkWCurved_CheckedChanged);
            // 
            // ucHIWRelief
            // 
            this.ucHIWRelief.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(467), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(246));
            this.ucHIWRelief.Name = "ucHIWRelief";
            this.ucHIWRelief.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(175), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(120));
            this.ucHIWRelief.TabIndex = 35;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(533), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(160));
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(49), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(17));
            this.label3.TabIndex = 29;
            this.label3.Text = "Pinion";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(532), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(369));
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(51), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(17));
            this.label4.TabIndex = 38;
            this.label4.Text = "Wheel";
            // 
            // ucHelixCorrection
            // 
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label30);
            this.Controls.Add(this.label31);
            this.Controls.Add(this.label32);
            this.Controls.Add(this.label33);
            this.Controls.Add(this.chkWLinear);
            this.Controls.Add(this.chkWCurved);
            this.Controls.Add(this.ucHIWRelief);
            this.Controls.Add(this.label29);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.label15);
            this.Controls.Add(this.label14);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cboCorrectionSide);
            this.Controls.Add(this.chkPLinear);
            this.Controls.Add(this.chkPCurved);
            this.Controls.Add(this.chkCorrection);
            this.Controls.Add(this.chkCrowning);
            this.Controls.Add(this.ucHIResult);
            this.Controls.Add(this.ucHICorrection);
            this.Controls.Add(this.ucHIPRelief);
            this.Controls.Add(this.ucHICrowning);
            this.Controls.Add(this.txtCrowningLeft);
            this.Controls.Add(this.txtCrowningRight);
            this.Controls.Add(this.txtPExtensionLeft);
            this.Controls.Add(this.txtPAmountLeft);
            this.Controls.Add(this.txtPAmountRight);
            this.Controls.Add(this.txtPExtensionRight);
            this.Controls.Add(this.txtCorrectionAmount);
            this.Controls.Add(this.txtWExtensionLeft);
            this.Controls.Add(this.txtWExtensionRight);
            this.Controls.Add(this.txtWAmountRight);
            this.Controls.Add(this.txtWAmountLeft);
            this.AutoScroll = true;
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "ucHelixCorrection";
            this.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(864), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(609));
            ((System.ComponentModel.ISupportInitialize)(this.dataBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private ucHelixImage ucHICrowning;
        private ucHelixImage ucHIPRelief;
        private ucHelixImage ucHICorrection;
        private ucHelixImage ucHIResult;
        private CheckBox chkCrowning;
        private CheckBox chkCorrection;
        private CheckBox chkPCurved;
        private CheckBox chkPLinear;
        private BindingSource dataBindingSource;
        private TextBoxNumeric txtCrowningLeft;
        private TextBoxNumeric txtCrowningRight;
        private TextBoxNumeric txtPExtensionLeft;
        private TextBoxNumeric txtPAmountLeft;
        private TextBoxNumeric txtPExtensionRight;
        private TextBoxNumeric txtPAmountRight;
        private TextBoxNumeric txtCorrectionAmount;
        private ComboBox cboCorrectionSide;
        private Label label1;
        private Label label2;
        private Label label5;
        private Label label6;
        private Label label7;
        private Label label8;
        private Label label14;
        private Label label15;
        private Label label16;
        private Label label29;
        private Label label30;
        private Label label31;
        private Label label32;
        private Label label33;
        private TextBoxNumeric txtWAmountRight;
        private TextBoxNumeric txtWExtensionRight;
        private TextBoxNumeric txtWAmountLeft;
        private TextBoxNumeric txtWExtensionLeft;
        private CheckBox chkWLinear;
        private CheckBox chkWCurved;
        private ucHelixImage ucHIWRelief;
        private Label label3;
        private Label label4;
    }
}
