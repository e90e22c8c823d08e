namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    public partial class StepSectionalDataDetailed
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.txtKHtau = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtDin = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtAlphaB = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtAlphaT = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtMb = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtMt = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtStochasticBendStress = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtRotatingBendStress = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtKhsigma = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtRy = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtKL = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtDout = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.btnShowNotch = new System.Windows.Forms.Button();
            this.cmbNotchType = new System.Windows.Forms.ComboBox();
            this.label27 = new System.Windows.Forms.Label();
            this.lblDo = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblDi = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblSigmabmax = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblRy = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblSigmab = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblMt = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblMb = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbAlfab = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbAlfat = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblKL = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblKHtau = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblKHsigma = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lblSigmaX = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtSigmaX = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            ((System.ComponentModel.ISupportInitialize)(this.dataModelBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // txtKHtau
            // 
            this.txtKHtau.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "KHtau", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtKHtau.Decimals = 2;
            this.txtKHtau.EditWidth = 64;
            this.txtKHtau.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtKHtau.ForceNumeric = true;
            this.txtKHtau.ForeColor = System.Drawing.Color.Black;
            this.txtKHtau.FormatType = "";
            this.txtKHtau.Location = new System.Drawing.Point(886, 55);
            this.txtKHtau.LockNumericInput = false;
            this.txtKHtau.Maximum = 0D;
            this.txtKHtau.Minimum = 0D;
            this.txtKHtau.Name = "txtKHtau";
            this.txtKHtau.Physical = "";
            this.txtKHtau.RangeCheck = false;
            this.txtKHtau.RangeCheckWarningText = null;
            this.txtKHtau.ReadOnly = true;
            this.txtKHtau.ScientificFormat = false;
            this.txtKHtau.ShowToolTip = false;
            this.txtKHtau.ShowUnit = true;
            this.txtKHtau.Size = new System.Drawing.Size(142, 21);
            this.txtKHtau.StorageUnit = "";
            this.txtKHtau.TabIndex = 13;
            this.txtKHtau.Unit = "-";
            this.txtKHtau.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtKHtau.UnitOffset = 5;
            this.txtKHtau.Value = 0D;
            // 
            // txtDin
            // 
            this.txtDin.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "Din", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtDin.Decimals = 1;
            this.txtDin.EditWidth = 64;
            this.txtDin.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtDin.ForceNumeric = true;
            this.txtDin.ForeColor = System.Drawing.Color.Black;
            this.txtDin.FormatType = "";
            this.txtDin.Location = new System.Drawing.Point(221, 31);
            this.txtDin.LockNumericInput = false;
            this.txtDin.Maximum = 0D;
            this.txtDin.Minimum = 0D;
            this.txtDin.Name = "txtDin";
            this.txtDin.Physical = "";
            this.txtDin.RangeCheck = false;
            this.txtDin.RangeCheckWarningText = null;
            this.txtDin.ReadOnly = false;
            this.txtDin.ScientificFormat = false;
            this.txtDin.ShowToolTip = false;
            this.txtDin.ShowUnit = true;
            this.txtDin.Size = new System.Drawing.Size(142, 21);
            this.txtDin.StorageUnit = "";
            this.txtDin.TabIndex = 1;
            this.txtDin.Unit = "mm";
            this.txtDin.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtDin.UnitOffset = 5;
            this.txtDin.Value = 0D;
            this.txtDin.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtDin_ValueChanged);
            this.txtDin.Leave += new System.EventHandler(this.txtDin_Leave);
            // 
            // txtAlphaB
            // 
            this.txtAlphaB.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "Alphab", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtAlphaB.Decimals = 2;
            this.txtAlphaB.EditWidth = 64;
            this.txtAlphaB.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtAlphaB.ForceNumeric = true;
            this.txtAlphaB.ForeColor = System.Drawing.Color.Black;
            this.txtAlphaB.FormatType = "";
            this.txtAlphaB.Location = new System.Drawing.Point(559, 106);
            this.txtAlphaB.LockNumericInput = false;
            this.txtAlphaB.Maximum = 0D;
            this.txtAlphaB.Minimum = 0D;
            this.txtAlphaB.Name = "txtAlphaB";
            this.txtAlphaB.Physical = "";
            this.txtAlphaB.RangeCheck = false;
            this.txtAlphaB.RangeCheckWarningText = null;
            this.txtAlphaB.ReadOnly = true;
            this.txtAlphaB.ScientificFormat = false;
            this.txtAlphaB.ShowToolTip = false;
            this.txtAlphaB.ShowUnit = true;
            this.txtAlphaB.Size = new System.Drawing.Size(142, 21);
            this.txtAlphaB.StorageUnit = "";
            this.txtAlphaB.TabIndex = 11;
            this.txtAlphaB.Unit = "-";
            this.txtAlphaB.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtAlphaB.UnitOffset = 5;
            this.txtAlphaB.Value = 0D;
            // 
            // txtAlphaT
            // 
            this.txtAlphaT.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "Alphat", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtAlphaT.Decimals = 2;
            this.txtAlphaT.EditWidth = 64;
            this.txtAlphaT.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtAlphaT.ForceNumeric = true;
            this.txtAlphaT.ForeColor = System.Drawing.Color.Black;
            this.txtAlphaT.FormatType = "";
            this.txtAlphaT.Location = new System.Drawing.Point(559, 79);
            this.txtAlphaT.LockNumericInput = false;
            this.txtAlphaT.Maximum = 0D;
            this.txtAlphaT.Minimum = 0D;
            this.txtAlphaT.Name = "txtAlphaT";
            this.txtAlphaT.Physical = "";
            this.txtAlphaT.RangeCheck = false;
            this.txtAlphaT.RangeCheckWarningText = null;
            this.txtAlphaT.ReadOnly = true;
            this.txtAlphaT.ScientificFormat = false;
            this.txtAlphaT.ShowToolTip = false;
            this.txtAlphaT.ShowUnit = true;
            this.txtAlphaT.Size = new System.Drawing.Size(142, 21);
            this.txtAlphaT.StorageUnit = "";
            this.txtAlphaT.TabIndex = 10;
            this.txtAlphaT.Unit = "-";
            this.txtAlphaT.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtAlphaT.UnitOffset = 5;
            this.txtAlphaT.Value = 0D;
            this.txtAlphaT.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtAlphaT_ValueChanged);
            // 
            // txtMb
            // 
            this.txtMb.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "Mb", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtMb.Decimals = 2;
            this.txtMb.EditWidth = 64;
            this.txtMb.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMb.ForceNumeric = true;
            this.txtMb.ForeColor = System.Drawing.Color.Black;
            this.txtMb.FormatType = "";
            this.txtMb.Location = new System.Drawing.Point(559, 55);
            this.txtMb.LockNumericInput = false;
            this.txtMb.Maximum = 0D;
            this.txtMb.Minimum = 0D;
            this.txtMb.Name = "txtMb";
            this.txtMb.Physical = "";
            this.txtMb.RangeCheck = false;
            this.txtMb.RangeCheckWarningText = null;
            this.txtMb.ReadOnly = true;
            this.txtMb.ScientificFormat = false;
            this.txtMb.ShowToolTip = false;
            this.txtMb.ShowUnit = true;
            this.txtMb.Size = new System.Drawing.Size(142, 21);
            this.txtMb.StorageUnit = "";
            this.txtMb.TabIndex = 9;
            this.txtMb.Unit = "-";
            this.txtMb.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtMb.UnitOffset = 5;
            this.txtMb.Value = 0D;
            // 
            // txtMt
            // 
            this.txtMt.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "Mt", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtMt.Decimals = 2;
            this.txtMt.EditWidth = 64;
            this.txtMt.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMt.ForceNumeric = true;
            this.txtMt.ForeColor = System.Drawing.Color.Black;
            this.txtMt.FormatType = "";
            this.txtMt.Location = new System.Drawing.Point(559, 28);
            this.txtMt.LockNumericInput = false;
            this.txtMt.Maximum = 0D;
            this.txtMt.Minimum = 0D;
            this.txtMt.Name = "txtMt";
            this.txtMt.Physical = "";
            this.txtMt.RangeCheck = false;
            this.txtMt.RangeCheckWarningText = null;
            this.txtMt.ReadOnly = true;
            this.txtMt.ScientificFormat = false;
            this.txtMt.ShowToolTip = false;
            this.txtMt.ShowUnit = true;
            this.txtMt.Size = new System.Drawing.Size(142, 21);
            this.txtMt.StorageUnit = "";
            this.txtMt.TabIndex = 8;
            this.txtMt.Unit = "-";
            this.txtMt.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtMt.UnitOffset = 5;
            this.txtMt.Value = 0D;
            // 
            // txtStochasticBendStress
            // 
            this.txtStochasticBendStress.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "StochasticBendingStress", true));
            this.txtStochasticBendStress.Decimals = 2;
            this.txtStochasticBendStress.EditWidth = 64;
            this.txtStochasticBendStress.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtStochasticBendStress.ForceNumeric = true;
            this.txtStochasticBendStress.ForeColor = System.Drawing.Color.Black;
            this.txtStochasticBendStress.FormatType = "";
            this.txtStochasticBendStress.Location = new System.Drawing.Point(220, 110);
            this.txtStochasticBendStress.LockNumericInput = false;
            this.txtStochasticBendStress.Maximum = 0D;
            this.txtStochasticBendStress.Minimum = 0D;
            this.txtStochasticBendStress.Name = "txtStochasticBendStress";
            this.txtStochasticBendStress.Physical = "";
            this.txtStochasticBendStress.RangeCheck = false;
            this.txtStochasticBendStress.RangeCheckWarningText = null;
            this.txtStochasticBendStress.ReadOnly = true;
            this.txtStochasticBendStress.ScientificFormat = false;
            this.txtStochasticBendStress.ShowToolTip = false;
            this.txtStochasticBendStress.ShowUnit = true;
            this.txtStochasticBendStress.Size = new System.Drawing.Size(142, 21);
            this.txtStochasticBendStress.StorageUnit = "";
            this.txtStochasticBendStress.TabIndex = 4;
            this.txtStochasticBendStress.Unit = "N / mm|52|1";
            this.txtStochasticBendStress.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtStochasticBendStress.UnitOffset = 5;
            this.txtStochasticBendStress.Value = 0D;
            // 
            // txtRotatingBendStress
            // 
            this.txtRotatingBendStress.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "RotatingBendingStress", true));
            this.txtRotatingBendStress.Decimals = 2;
            this.txtRotatingBendStress.EditWidth = 64;
            this.txtRotatingBendStress.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtRotatingBendStress.ForceNumeric = true;
            this.txtRotatingBendStress.ForeColor = System.Drawing.Color.Black;
            this.txtRotatingBendStress.FormatType = "";
            this.txtRotatingBendStress.Location = new System.Drawing.Point(221, 83);
            this.txtRotatingBendStress.LockNumericInput = false;
            this.txtRotatingBendStress.Maximum = 0D;
            this.txtRotatingBendStress.Minimum = 0D;
            this.txtRotatingBendStress.Name = "txtRotatingBendStress";
            this.txtRotatingBendStress.Physical = "";
            this.txtRotatingBendStress.RangeCheck = false;
            this.txtRotatingBendStress.RangeCheckWarningText = null;
            this.txtRotatingBendStress.ReadOnly = true;
            this.txtRotatingBendStress.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtRotatingBendStress.ScientificFormat = false;
            this.txtRotatingBendStress.ShowToolTip = false;
            this.txtRotatingBendStress.ShowUnit = true;
            this.txtRotatingBendStress.Size = new System.Drawing.Size(141, 21);
            this.txtRotatingBendStress.StorageUnit = "";
            this.txtRotatingBendStress.TabIndex = 3;
            this.txtRotatingBendStress.Unit = "N / mm|52|1";
            this.txtRotatingBendStress.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtRotatingBendStress.UnitOffset = 5;
            this.txtRotatingBendStress.Value = 0D;
            // 
            // txtKhsigma
            // 
            this.txtKhsigma.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "KHsigma", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtKhsigma.Decimals = 2;
            this.txtKhsigma.EditWidth = 64;
            this.txtKhsigma.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtKhsigma.ForceNumeric = true;
            this.txtKhsigma.ForeColor = System.Drawing.Color.Black;
            this.txtKhsigma.FormatType = "";
            this.txtKhsigma.Location = new System.Drawing.Point(886, 79);
            this.txtKhsigma.LockNumericInput = false;
            this.txtKhsigma.Maximum = 0D;
            this.txtKhsigma.Minimum = 0D;
            this.txtKhsigma.Name = "txtKhsigma";
            this.txtKhsigma.Physical = "";
            this.txtKhsigma.RangeCheck = false;
            this.txtKhsigma.RangeCheckWarningText = null;
            this.txtKhsigma.ReadOnly = true;
            this.txtKhsigma.ScientificFormat = false;
            this.txtKhsigma.ShowToolTip = false;
            this.txtKhsigma.ShowUnit = true;
            this.txtKhsigma.Size = new System.Drawing.Size(142, 21);
            this.txtKhsigma.StorageUnit = "";
            this.txtKhsigma.TabIndex = 14;
            this.txtKhsigma.Unit = "-";
            this.txtKhsigma.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtKhsigma.UnitOffset = 5;
            this.txtKhsigma.Value = 0D;
            // 
            // txtRy
            // 
            this.txtRy.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "Ry", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtRy.Decimals = 2;
            this.txtRy.EditWidth = 64;
            this.txtRy.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtRy.ForceNumeric = true;
            this.txtRy.ForeColor = System.Drawing.Color.Black;
            this.txtRy.FormatType = "";
            this.txtRy.Location = new System.Drawing.Point(221, 57);
            this.txtRy.LockNumericInput = false;
            this.txtRy.Maximum = 0D;
            this.txtRy.Minimum = 0D;
            this.txtRy.Name = "txtRy";
            this.txtRy.Physical = "";
            this.txtRy.RangeCheck = false;
            this.txtRy.RangeCheckWarningText = null;
            this.txtRy.ReadOnly = false;
            this.txtRy.ScientificFormat = false;
            this.txtRy.ShowToolTip = false;
            this.txtRy.ShowUnit = true;
            this.txtRy.Size = new System.Drawing.Size(142, 21);
            this.txtRy.StorageUnit = "";
            this.txtRy.TabIndex = 2;
            this.txtRy.Unit = "μm";
            this.txtRy.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtRy.UnitOffset = 5;
            this.txtRy.Value = 0D;
            this.txtRy.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtRy_ValueChanged);
            // 
            // txtKL
            // 
            this.txtKL.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "KL", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtKL.Decimals = 2;
            this.txtKL.EditWidth = 64;
            this.txtKL.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtKL.ForceNumeric = true;
            this.txtKL.ForeColor = System.Drawing.Color.Black;
            this.txtKL.FormatType = "";
            this.txtKL.Location = new System.Drawing.Point(886, 28);
            this.txtKL.LockNumericInput = false;
            this.txtKL.Maximum = 0D;
            this.txtKL.Minimum = 0D;
            this.txtKL.Name = "txtKL";
            this.txtKL.Physical = "";
            this.txtKL.RangeCheck = false;
            this.txtKL.RangeCheckWarningText = null;
            this.txtKL.ReadOnly = true;
            this.txtKL.ScientificFormat = false;
            this.txtKL.ShowToolTip = false;
            this.txtKL.ShowUnit = true;
            this.txtKL.Size = new System.Drawing.Size(142, 21);
            this.txtKL.StorageUnit = "";
            this.txtKL.TabIndex = 12;
            this.txtKL.Unit = "-";
            this.txtKL.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtKL.UnitOffset = 5;
            this.txtKL.Value = 0D;
            // 
            // txtDout
            // 
            this.txtDout.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "Dout", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.txtDout.Decimals = 1;
            this.txtDout.EditWidth = 64;
            this.txtDout.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtDout.ForceNumeric = true;
            this.txtDout.ForeColor = System.Drawing.Color.Black;
            this.txtDout.FormatType = "";
            this.txtDout.Location = new System.Drawing.Point(221, 5);
            this.txtDout.LockNumericInput = false;
            this.txtDout.Maximum = 0D;
            this.txtDout.Minimum = 0D;
            this.txtDout.Name = "txtDout";
            this.txtDout.Physical = "";
            this.txtDout.RangeCheck = false;
            this.txtDout.RangeCheckWarningText = null;
            this.txtDout.ReadOnly = false;
            this.txtDout.ScientificFormat = false;
            this.txtDout.ShowToolTip = false;
            this.txtDout.ShowUnit = true;
            this.txtDout.Size = new System.Drawing.Size(142, 21);
            this.txtDout.StorageUnit = "";
            this.txtDout.TabIndex = 0;
            this.txtDout.Unit = "mm";
            this.txtDout.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtDout.UnitOffset = 5;
            this.txtDout.Value = 0D;
            this.txtDout.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtDout_ValueChanged);
            // 
            // btnShowNotch
            // 
            this.btnShowNotch.Location = new System.Drawing.Point(635, 2);
            this.btnShowNotch.Margin = new System.Windows.Forms.Padding(2);
            this.btnShowNotch.Name = "btnShowNotch";
            this.btnShowNotch.Size = new System.Drawing.Size(35, 21);
            this.btnShowNotch.TabIndex = 7;
            this.btnShowNotch.Text = "...";
            this.btnShowNotch.UseVisualStyleBackColor = true;
            this.btnShowNotch.Click += new System.EventHandler(this.btnShowNotch_Click);
            // 
            // cmbNotchType
            // 
            this.cmbNotchType.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.dataModelBindingSource, "NotchType", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cmbNotchType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNotchType.FormattingEnabled = true;
            this.cmbNotchType.Location = new System.Drawing.Point(458, 2);
            this.cmbNotchType.Margin = new System.Windows.Forms.Padding(2);
            this.cmbNotchType.Name = "cmbNotchType";
            this.cmbNotchType.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmbNotchType.Size = new System.Drawing.Size(153, 21);
            this.cmbNotchType.TabIndex = 6;
            this.cmbNotchType.SelectedIndexChanged += new System.EventHandler(this.cmbNotchType_SelectedIndexChanged);
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(361, 5);
            this.label27.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(65, 13);
            this.label27.TabIndex = 62;
            this.label27.Text = "Notch type :";
            // 
            // lblDo
            // 
            this.lblDo.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblDo.Location = new System.Drawing.Point(8, 6);
            this.lblDo.Name = "lblDo";
            this.lblDo.ShowToolTip = false;
            this.lblDo.Size = new System.Drawing.Size(160, 20);
            this.lblDo.String = "Shaft outer diameter  d|30|1:";
            this.lblDo.TabIndex = 89;
            this.lblDo.TabStop = false;
            this.lblDo.Tooltip = "";
            // 
            // lblDi
            // 
            this.lblDi.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblDi.Location = new System.Drawing.Point(8, 32);
            this.lblDi.Name = "lblDi";
            this.lblDi.ShowToolTip = false;
            this.lblDi.Size = new System.Drawing.Size(160, 20);
            this.lblDi.String = "Shaft inner diameter  d|3i|1:";
            this.lblDi.TabIndex = 89;
            this.lblDi.TabStop = false;
            this.lblDi.Tooltip = "";
            // 
            // lblSigmabmax
            // 
            this.lblSigmabmax.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblSigmabmax.Location = new System.Drawing.Point(8, 111);
            this.lblSigmabmax.Name = "lblSigmabmax";
            this.lblSigmabmax.ShowToolTip = false;
            this.lblSigmabmax.Size = new System.Drawing.Size(212, 20);
            this.lblSigmabmax.String = "Stochastic bending stress |2s|3b,max|1:";
            this.lblSigmabmax.TabIndex = 89;
            this.lblSigmabmax.TabStop = false;
            this.lblSigmabmax.Tooltip = "";
            // 
            // lblRy
            // 
            this.lblRy.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblRy.Location = new System.Drawing.Point(9, 58);
            this.lblRy.Name = "lblRy";
            this.lblRy.ShowToolTip = false;
            this.lblRy.Size = new System.Drawing.Size(160, 20);
            this.lblRy.String = "Surface roughness  R|3y|1:";
            this.lblRy.TabIndex = 89;
            this.lblRy.TabStop = false;
            this.lblRy.Tooltip = "";
            // 
            // lblSigmab
            // 
            this.lblSigmab.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblSigmab.Location = new System.Drawing.Point(8, 84);
            this.lblSigmab.Name = "lblSigmab";
            this.lblSigmab.ShowToolTip = false;
            this.lblSigmab.Size = new System.Drawing.Size(174, 20);
            this.lblSigmab.String = "Rotating bending stress  |2s|3b|1:";
            this.lblSigmab.TabIndex = 89;
            this.lblSigmab.TabStop = false;
            this.lblSigmab.Tooltip = "";
            // 
            // lblMt
            // 
            this.lblMt.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblMt.Location = new System.Drawing.Point(361, 32);
            this.lblMt.Name = "lblMt";
            this.lblMt.ShowToolTip = false;
            this.lblMt.Size = new System.Drawing.Size(176, 20);
            this.lblMt.String = "Notch sensitivity,torsion  m|3t|1:";
            this.lblMt.TabIndex = 89;
            this.lblMt.TabStop = false;
            this.lblMt.Tooltip = "";
            // 
            // lblMb
            // 
            this.lblMb.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblMb.Location = new System.Drawing.Point(361, 56);
            this.lblMb.Name = "lblMb";
            this.lblMb.ShowToolTip = false;
            this.lblMb.Size = new System.Drawing.Size(189, 20);
            this.lblMb.String = "Notch sensitivity,bending  m|3b|1:";
            this.lblMb.TabIndex = 89;
            this.lblMb.TabStop = false;
            this.lblMb.Tooltip = "";
            // 
            // lbAlfab
            // 
            this.lbAlfab.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbAlfab.Location = new System.Drawing.Point(361, 107);
            this.lbAlfab.Name = "lbAlfab";
            this.lbAlfab.ShowToolTip = false;
            this.lbAlfab.Size = new System.Drawing.Size(127, 20);
            this.lbAlfab.String = "SCF,bending   |2a|3b|1:";
            this.lbAlfab.TabIndex = 89;
            this.lbAlfab.TabStop = false;
            this.lbAlfab.Tooltip = "";
            // 
            // lbAlfat
            // 
            this.lbAlfat.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbAlfat.Location = new System.Drawing.Point(361, 80);
            this.lbAlfat.Name = "lbAlfat";
            this.lbAlfat.ShowToolTip = false;
            this.lbAlfat.Size = new System.Drawing.Size(127, 20);
            this.lbAlfat.String = "SCF,torsion    |2a|3t|1:";
            this.lbAlfat.TabIndex = 89;
            this.lbAlfat.TabStop = false;
            this.lbAlfat.Tooltip = "";
            // 
            // lblKL
            // 
            this.lblKL.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblKL.Location = new System.Drawing.Point(690, 32);
            this.lblKL.Name = "lblKL";
            this.lblKL.ShowToolTip = false;
            this.lblKL.Size = new System.Drawing.Size(170, 20);
            this.lblKL.String = "CIF,low cycle fatigue  K|3L|1:";
            this.lblKL.TabIndex = 89;
            this.lblKL.TabStop = false;
            this.lblKL.Tooltip = "";
            // 
            // lblKHtau
            // 
            this.lblKHtau.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblKHtau.Location = new System.Drawing.Point(690, 56);
            this.lblKHtau.Name = "lblKHtau";
            this.lblKHtau.ShowToolTip = false;
            this.lblKHtau.Size = new System.Drawing.Size(190, 20);
            this.lblKHtau.String = "CIF,high cycle fatigue  K|3H|4t|1:";
            this.lblKHtau.TabIndex = 89;
            this.lblKHtau.TabStop = false;
            this.lblKHtau.Tooltip = "";
            // 
            // lblKHsigma
            // 
            this.lblKHsigma.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblKHsigma.Location = new System.Drawing.Point(690, 80);
            this.lblKHsigma.Name = "lblKHsigma";
            this.lblKHsigma.ShowToolTip = false;
            this.lblKHsigma.Size = new System.Drawing.Size(180, 20);
            this.lblKHsigma.String = "CIF,high cycle fatigue  K|3H|4s|1:";
            this.lblKHsigma.TabIndex = 89;
            this.lblKHsigma.TabStop = false;
            this.lblKHsigma.Tooltip = "";
            // 
            // lblSigmaX
            // 
            this.lblSigmaX.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblSigmaX.Location = new System.Drawing.Point(8, 136);
            this.lblSigmaX.Name = "lblSigmaX";
            this.lblSigmaX.ShowToolTip = false;
            this.lblSigmaX.Size = new System.Drawing.Size(212, 20);
            this.lblSigmaX.String = "Ice bending stress |2s|3X|1:";
            this.lblSigmaX.TabIndex = 90;
            this.lblSigmaX.TabStop = false;
            this.lblSigmaX.Tooltip = "";
            // 
            // txtSigmaX
            // 
            this.txtSigmaX.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "IceBendingStressOnNotch", true));
            this.txtSigmaX.Decimals = 2;
            this.txtSigmaX.EditWidth = 64;
            this.txtSigmaX.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtSigmaX.ForceNumeric = true;
            this.txtSigmaX.ForeColor = System.Drawing.Color.Black;
            this.txtSigmaX.FormatType = "";
            this.txtSigmaX.Location = new System.Drawing.Point(220, 136);
            this.txtSigmaX.LockNumericInput = false;
            this.txtSigmaX.Maximum = 0D;
            this.txtSigmaX.Minimum = 0D;
            this.txtSigmaX.Name = "txtSigmaX";
            this.txtSigmaX.Physical = "";
            this.txtSigmaX.RangeCheck = false;
            this.txtSigmaX.RangeCheckWarningText = null;
            this.txtSigmaX.ReadOnly = true;
            this.txtSigmaX.ScientificFormat = false;
            this.txtSigmaX.ShowToolTip = false;
            this.txtSigmaX.ShowUnit = true;
            this.txtSigmaX.Size = new System.Drawing.Size(142, 21);
            this.txtSigmaX.StorageUnit = "";
            this.txtSigmaX.TabIndex = 5;
            this.txtSigmaX.Unit = "N / mm|52|1";
            this.txtSigmaX.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtSigmaX.UnitOffset = 5;
            this.txtSigmaX.Value = 0D;
            // 
            // StepSectionalDataDetailed
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.txtSigmaX);
            this.Controls.Add(this.lblSigmaX);
            this.Controls.Add(this.lbAlfat);
            this.Controls.Add(this.lblKHsigma);
            this.Controls.Add(this.lblKHtau);
            this.Controls.Add(this.lblKL);
            this.Controls.Add(this.lbAlfab);
            this.Controls.Add(this.lblMb);
            this.Controls.Add(this.lblMt);
            this.Controls.Add(this.lblRy);
            this.Controls.Add(this.lblSigmab);
            this.Controls.Add(this.lblSigmabmax);
            this.Controls.Add(this.lblDi);
            this.Controls.Add(this.lblDo);
            this.Controls.Add(this.txtKHtau);
            this.Controls.Add(this.txtDin);
            this.Controls.Add(this.txtAlphaB);
            this.Controls.Add(this.txtAlphaT);
            this.Controls.Add(this.txtMb);
            this.Controls.Add(this.txtMt);
            this.Controls.Add(this.txtStochasticBendStress);
            this.Controls.Add(this.txtRotatingBendStress);
            this.Controls.Add(this.txtKhsigma);
            this.Controls.Add(this.txtRy);
            this.Controls.Add(this.txtKL);
            this.Controls.Add(this.txtDout);
            this.Controls.Add(this.btnShowNotch);
            this.Controls.Add(this.cmbNotchType);
            this.Controls.Add(this.label27);
            this.Name = "StepSectionalDataDetailed";
            this.Size = new System.Drawing.Size(1041, 157);
            ((System.ComponentModel.ISupportInitialize)(this.dataModelBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button btnShowNotch;
        private System.Windows.Forms.ComboBox cmbNotchType;
        private System.Windows.Forms.Label label27;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtDin;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtDout;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtRy;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtRotatingBendStress;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtStochasticBendStress;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtMt;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtMb;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtAlphaT;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtAlphaB;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtKL;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtKhsigma;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtKHtau;
        public GALDALOR.NMCP.Common.Win.NMCPLabel lblDo;
        public GALDALOR.NMCP.Common.Win.NMCPLabel lblDi;
        public GALDALOR.NMCP.Common.Win.NMCPLabel lblSigmabmax;
        public GALDALOR.NMCP.Common.Win.NMCPLabel lblRy;
        public GALDALOR.NMCP.Common.Win.NMCPLabel lblSigmab;
        public GALDALOR.NMCP.Common.Win.NMCPLabel lblMt;
        public GALDALOR.NMCP.Common.Win.NMCPLabel lblMb;
        public GALDALOR.NMCP.Common.Win.NMCPLabel lbAlfab;
        public GALDALOR.NMCP.Common.Win.NMCPLabel lbAlfat;
        public GALDALOR.NMCP.Common.Win.NMCPLabel lblKL;
        public GALDALOR.NMCP.Common.Win.NMCPLabel lblKHtau;
        public GALDALOR.NMCP.Common.Win.NMCPLabel lblKHsigma;
        public GALDALOR.NMCP.Common.Win.NMCPLabel lblSigmaX;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtSigmaX;
    }
}
