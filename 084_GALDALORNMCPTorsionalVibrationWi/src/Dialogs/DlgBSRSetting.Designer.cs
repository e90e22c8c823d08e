namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    partial class DlgBSRSetting
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label lblBSRMethod;
        private System.Windows.Forms.ComboBox cmbBSRMethod;

        private System.Windows.Forms.Label lblMargin1;
        private Common.Win.TextBoxNumeric txtMargin1;
        private System.Windows.Forms.Panel panelRecommended;

        private System.Windows.Forms.Panel panelBSR1;
        private Common.Win.TextBoxNumeric txtMaxBarredSpeed1;
        private Common.Win.TextBoxNumeric txtMinBarredSpeed1;
        private System.Windows.Forms.Label lblMaxBarredSpeed1;
        private System.Windows.Forms.Label lblMinBarredSpeed1;
        private System.Windows.Forms.Label lblBSR1;
        private System.Windows.Forms.Label lblNumOfBSR;
        private System.Windows.Forms.ComboBox cmbNumOfBSR;

        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel panelNumOfBSR;
        private System.Windows.Forms.Panel panelBSR2;
        private Common.Win.TextBoxNumeric txtMaxBarredSpeed2;
        private Common.Win.TextBoxNumeric txtMinBarredSpeed2;
        private System.Windows.Forms.Label lblMaxBarredSpeed2;
        private System.Windows.Forms.Label lblMinBarredSpeed2;
        private System.Windows.Forms.Label lblBSR2;
        private System.Windows.Forms.Panel panelBSR3;
        private Common.Win.TextBoxNumeric txtMaxBarredSpeed3;
        private Common.Win.TextBoxNumeric txtMinBarredSpeed3;
        private System.Windows.Forms.Label lblMaxBarredSpeed3;
        private System.Windows.Forms.Label lblMinBarredSpeed3;
        private System.Windows.Forms.Label lblBSR3;
        private System.Windows.Forms.Label lblDieselInfo;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.lblBSRMethod = new System.Windows.Forms.Label();
            this.cmbBSRMethod = new System.Windows.Forms.ComboBox();
            this.lblMargin1 = new System.Windows.Forms.Label();
            this.txtMargin1 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.panelRecommended = new System.Windows.Forms.Panel();
            this.panelBSR1 = new System.Windows.Forms.Panel();
            this.txtMaxBarredSpeed1 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtMinBarredSpeed1 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblMaxBarredSpeed1 = new System.Windows.Forms.Label();
            this.lblMinBarredSpeed1 = new System.Windows.Forms.Label();
            this.lblBSR1 = new System.Windows.Forms.Label();
            this.lblNumOfBSR = new System.Windows.Forms.Label();
            this.cmbNumOfBSR = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.panelNumOfBSR = new System.Windows.Forms.Panel();
            this.panelBSR2 = new System.Windows.Forms.Panel();
            this.txtMaxBarredSpeed2 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtMinBarredSpeed2 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblMaxBarredSpeed2 = new System.Windows.Forms.Label();
            this.lblMinBarredSpeed2 = new System.Windows.Forms.Label();
            this.lblBSR2 = new System.Windows.Forms.Label();
            this.panelBSR3 = new System.Windows.Forms.Panel();
            this.txtMaxBarredSpeed3 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtMinBarredSpeed3 = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.lblMaxBarredSpeed3 = new System.Windows.Forms.Label();
            this.lblMinBarredSpeed3 = new System.Windows.Forms.Label();
            this.lblBSR3 = new System.Windows.Forms.Label();
            this.lblDieselInfo = new System.Windows.Forms.Label();
            this.panelRecommended.SuspendLayout();
            this.panelBSR1.SuspendLayout();
            this.panelNumOfBSR.SuspendLayout();
            this.panelBSR2.SuspendLayout();
            this.panelBSR3.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblBSRMethod
            // 
            this.lblBSRMethod.AutoSize = true;
            this.lblBSRMethod.Location = new System.Drawing.Point(9, 10);
            this.lblBSRMethod.Name = "lblBSRMethod";
            this.lblBSRMethod.Size = new System.Drawing.Size(87, 17);
            this.lblBSRMethod.TabIndex = 0;
            this.lblBSRMethod.Text = "BSR method";
            // 
            // cmbBSRMethod
            // 
            this.cmbBSRMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBSRMethod.FormattingEnabled = true;
            this.cmbBSRMethod.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(200), Common.Core.ControlHelper.GetScaledValue(7));
            this.cmbBSRMethod.Name = "cmbBSRMethod";
            this.cmbBSRMethod.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(159), Common.Core.ControlHelper.GetScaledValue(24));
            this.cmbBSRMethod.TabIndex = 1;
            this.cmbBSRMethod.SelectedIndexChanged += cmbBSRMethod_SelectedIndexChanged;
            // 
            // panelRecommended
            // 
            this.panelRecommended.Controls.Add(this.lblMargin1);
            this.panelRecommended.Controls.Add(this.txtMargin1);
            this.panelRecommended.Location = new System.Drawing.Point(0, Common.Core.ControlHelper.GetScaledValue(36));
            this.panelRecommended.Name = "panelRecommended";
            this.panelRecommended.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(370), Common.Core.ControlHelper.GetScaledValue(40));
            this.panelRecommended.TabIndex = 2;
            // 
            // lblMargin1
            // 
            this.lblMargin1.AutoSize = true;
            this.lblMargin1.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(9), Common.Core.ControlHelper.GetScaledValue(10));
            this.lblMargin1.Name = "lblMargin1";
            this.lblMargin1.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(156), Common.Core.ControlHelper.GetScaledValue(17));
            this.lblMargin1.TabIndex = 3;
            this.lblMargin1.Text = "Margin of barred speed";
            // 
            // txtMargin1
            // 
            this.txtMargin1.Decimals = 2;
            this.txtMargin1.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(110);
            this.txtMargin1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMargin1.ForceNumeric = true;
            this.txtMargin1.ForeColor = System.Drawing.Color.Black;
            this.txtMargin1.FormatType = "";
            this.txtMargin1.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(200), Common.Core.ControlHelper.GetScaledValue(7));
            this.txtMargin1.LockNumericInput = false;
            this.txtMargin1.Maximum = 100D;
            this.txtMargin1.Minimum = 0D;
            this.txtMargin1.Name = "txtMargin1";
            this.txtMargin1.Physical = "";
            this.txtMargin1.RangeCheck = true;
            this.txtMargin1.RangeCheckWarningText = null;
            this.txtMargin1.ReadOnly = false;
            this.txtMargin1.ScientificFormat = false;
            this.txtMargin1.ShowToolTip = false;
            this.txtMargin1.ShowUnit = true;
            this.txtMargin1.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(160), Common.Core.ControlHelper.GetScaledValue(24));
            this.txtMargin1.StorageUnit = "";
            this.txtMargin1.TabIndex = 4;
            this.txtMargin1.Unit = "rpm";
            this.txtMargin1.UnitAlignment = Common.Win.UnitAlignment.Left;
            this.txtMargin1.UnitOffset = 17;
            this.txtMargin1.Value = 1D;
            this.txtMargin1.ValueDouble = 0D;
            // 
            // panelNumOfBSR
            // 
            this.panelNumOfBSR.Controls.Add(this.lblNumOfBSR);
            this.panelNumOfBSR.Controls.Add(this.cmbNumOfBSR);
            this.panelNumOfBSR.Location = new System.Drawing.Point(0, Common.Core.ControlHelper.GetScaledValue(70));
            this.panelNumOfBSR.Name = "panelNumOfBSR";
            this.panelNumOfBSR.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(370), Common.Core.ControlHelper.GetScaledValue(40));
            this.panelNumOfBSR.TabIndex = 5;
            // 
            // lblNumOfBSR
            // 
            this.lblNumOfBSR.AutoSize = true;
            this.lblNumOfBSR.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(9), Common.Core.ControlHelper.GetScaledValue(10));
            this.lblNumOfBSR.Name = "lblNumOfBSR";
            this.lblNumOfBSR.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(85), Common.Core.ControlHelper.GetScaledValue(17));
            this.lblNumOfBSR.TabIndex = 6;
            this.lblNumOfBSR.Text = "Num of BSR";
            // 
            // cmbNumOfBSR
            // 
            this.cmbNumOfBSR.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbNumOfBSR.FormattingEnabled = true;
            this.cmbNumOfBSR.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(200), Common.Core.ControlHelper.GetScaledValue(7));
            this.cmbNumOfBSR.Name = "cmbNumOfBSR";
            this.cmbNumOfBSR.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(159), Common.Core.ControlHelper.GetScaledValue(24));
            this.cmbNumOfBSR.TabIndex = 7;
            this.cmbNumOfBSR.SelectedIndexChanged += cmbNumOfBSR_SelectedIndexChanged;
            // 
            // panelBSR1
            // 
            this.panelBSR1.Controls.Add(this.txtMaxBarredSpeed1);
            this.panelBSR1.Controls.Add(this.txtMinBarredSpeed1);
            this.panelBSR1.Controls.Add(this.lblMaxBarredSpeed1);
            this.panelBSR1.Controls.Add(this.lblMinBarredSpeed1);
            this.panelBSR1.Controls.Add(this.lblBSR1);
            this.panelBSR1.Location = new System.Drawing.Point(0, Common.Core.ControlHelper.GetScaledValue(105));
            this.panelBSR1.Name = "panelBSR1";
            this.panelBSR1.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(370), Common.Core.ControlHelper.GetScaledValue(105));
            this.panelBSR1.TabIndex = 8;
            // 
            // lblBSR1
            // 
            this.lblBSR1.AutoSize = true;
            this.lblBSR1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBSR1.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(9), Common.Core.ControlHelper.GetScaledValue(7));
            this.lblBSR1.Name = "lblBSR1";
            this.lblBSR1.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(167), Common.Core.ControlHelper.GetScaledValue(17));
            this.lblBSR1.TabIndex = 9;
            this.lblBSR1.Text = "Barred speed range 1";
            // 
            // lblMinBarredSpeed1
            // 
            this.lblMinBarredSpeed1.AutoSize = true;
            this.lblMinBarredSpeed1.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(9), Common.Core.ControlHelper.GetScaledValue(38));
            this.lblMinBarredSpeed1.Name = "lblMinBarredSpeed1";
            this.lblMinBarredSpeed1.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(123), Common.Core.ControlHelper.GetScaledValue(17));
            this.lblMinBarredSpeed1.TabIndex = 10;
            this.lblMinBarredSpeed1.Text = "Min. barred speed";
            // 
            // txtMinBarredSpeed1
            // 
            this.txtMinBarredSpeed1.Decimals = 2;
            this.txtMinBarredSpeed1.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(110);
            this.txtMinBarredSpeed1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMinBarredSpeed1.ForceNumeric = true;
            this.txtMinBarredSpeed1.ForeColor = System.Drawing.Color.Black;
            this.txtMinBarredSpeed1.FormatType = "";
            this.txtMinBarredSpeed1.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(200), Common.Core.ControlHelper.GetScaledValue(36));
            this.txtMinBarredSpeed1.LockNumericInput = false;
            this.txtMinBarredSpeed1.Maximum = double.PositiveInfinity;
            this.txtMinBarredSpeed1.Minimum = 0D;
            this.txtMinBarredSpeed1.Name = "txtMinBarredSpeed1";
            this.txtMinBarredSpeed1.Physical = "";
            this.txtMinBarredSpeed1.RangeCheck = true;
            this.txtMinBarredSpeed1.RangeCheckWarningText = null;
            this.txtMinBarredSpeed1.ReadOnly = false;
            this.txtMinBarredSpeed1.ScientificFormat = false;
            this.txtMinBarredSpeed1.ShowToolTip = false;
            this.txtMinBarredSpeed1.ShowUnit = true;
            this.txtMinBarredSpeed1.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(160), Common.Core.ControlHelper.GetScaledValue(24));
            this.txtMinBarredSpeed1.StorageUnit = "";
            this.txtMinBarredSpeed1.TabIndex = 11;
            this.txtMinBarredSpeed1.Unit = "rpm";
            this.txtMinBarredSpeed1.UnitAlignment = Common.Win.UnitAlignment.Left;
            this.txtMinBarredSpeed1.UnitOffset = 17;
            this.txtMinBarredSpeed1.Value = 1D;
            this.txtMinBarredSpeed1.ValueDouble = 0D;
            // 
            // lblMaxBarredSpeed1
            // 
            this.lblMaxBarredSpeed1.AutoSize = true;
            this.lblMaxBarredSpeed1.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(9), Common.Core.ControlHelper.GetScaledValue(70));
            this.lblMaxBarredSpeed1.Name = "lblMaxBarredSpeed1";
            this.lblMaxBarredSpeed1.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(126), Common.Core.ControlHelper.GetScaledValue(17));
            this.lblMaxBarredSpeed1.TabIndex = 12;
            this.lblMaxBarredSpeed1.Text = "Max. barred speed";
            // 
            // txtMaxBarredSpeed1
            // 
            this.txtMaxBarredSpeed1.Decimals = 2;
            this.txtMaxBarredSpeed1.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(110);
            this.txtMaxBarredSpeed1.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMaxBarredSpeed1.ForceNumeric = true;
            this.txtMaxBarredSpeed1.ForeColor = System.Drawing.Color.Black;
            this.txtMaxBarredSpeed1.FormatType = "";
            this.txtMaxBarredSpeed1.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(200), Common.Core.ControlHelper.GetScaledValue(68));
            this.txtMaxBarredSpeed1.LockNumericInput = false;
            this.txtMaxBarredSpeed1.Maximum = double.PositiveInfinity;
            this.txtMaxBarredSpeed1.Minimum = 0D;
            this.txtMaxBarredSpeed1.Name = "txtMaxBarredSpeed1";
            this.txtMaxBarredSpeed1.Physical = "";
            this.txtMaxBarredSpeed1.RangeCheck = true;
            this.txtMaxBarredSpeed1.RangeCheckWarningText = null;
            this.txtMaxBarredSpeed1.ReadOnly = false;
            this.txtMaxBarredSpeed1.ScientificFormat = false;
            this.txtMaxBarredSpeed1.ShowToolTip = false;
            this.txtMaxBarredSpeed1.ShowUnit = true;
            this.txtMaxBarredSpeed1.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(160), Common.Core.ControlHelper.GetScaledValue(24));
            this.txtMaxBarredSpeed1.StorageUnit = "";
            this.txtMaxBarredSpeed1.TabIndex = 13;
            this.txtMaxBarredSpeed1.Unit = "rpm";
            this.txtMaxBarredSpeed1.UnitAlignment = Common.Win.UnitAlignment.Left;
            this.txtMaxBarredSpeed1.UnitOffset = 17;
            this.txtMaxBarredSpeed1.Value = 1D;
            this.txtMaxBarredSpeed1.ValueDouble = 0D;
            // 
            // panelBSR2
            // 
            this.panelBSR2.Controls.Add(this.txtMaxBarredSpeed2);
            this.panelBSR2.Controls.Add(this.txtMinBarredSpeed2);
            this.panelBSR2.Controls.Add(this.lblMaxBarredSpeed2);
            this.panelBSR2.Controls.Add(this.lblMinBarredSpeed2);
            this.panelBSR2.Controls.Add(this.lblBSR2);
            this.panelBSR2.Location = new System.Drawing.Point(0, Common.Core.ControlHelper.GetScaledValue(200));
            this.panelBSR2.Name = "panelBSR2";
            this.panelBSR2.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(370), Common.Core.ControlHelper.GetScaledValue(105));
            this.panelBSR2.TabIndex = 14;
            // 
            // lblBSR2
            // 
            this.lblBSR2.AutoSize = true;
            this.lblBSR2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBSR2.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(9), Common.Core.ControlHelper.GetScaledValue(7));
            this.lblBSR2.Name = "lblBSR2";
            this.lblBSR2.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(167), Common.Core.ControlHelper.GetScaledValue(17));
            this.lblBSR2.TabIndex = 15;
            this.lblBSR2.Text = "Barred speed range 2";
            // 
            // lblMinBarredSpeed2
            // 
            this.lblMinBarredSpeed2.AutoSize = true;
            this.lblMinBarredSpeed2.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(9), Common.Core.ControlHelper.GetScaledValue(38));
            this.lblMinBarredSpeed2.Name = "lblMinBarredSpeed2";
            this.lblMinBarredSpeed2.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(123), Common.Core.ControlHelper.GetScaledValue(17));
            this.lblMinBarredSpeed2.TabIndex = 16;
            this.lblMinBarredSpeed2.Text = "Min. barred speed";
            // 
            // txtMinBarredSpeed2
            // 
            this.txtMinBarredSpeed2.Decimals = 2;
            this.txtMinBarredSpeed2.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(110);
            this.txtMinBarredSpeed2.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMinBarredSpeed2.ForceNumeric = true;
            this.txtMinBarredSpeed2.ForeColor = System.Drawing.Color.Black;
            this.txtMinBarredSpeed2.FormatType = "";
            this.txtMinBarredSpeed2.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(200), Common.Core.ControlHelper.GetScaledValue(36));
            this.txtMinBarredSpeed2.LockNumericInput = false;
            this.txtMinBarredSpeed2.Maximum = double.PositiveInfinity;
            this.txtMinBarredSpeed2.Minimum = 0D;
            this.txtMinBarredSpeed2.Name = "txtMinBarredSpeed2";
            this.txtMinBarredSpeed2.Physical = "";
            this.txtMinBarredSpeed2.RangeCheck = true;
            this.txtMinBarredSpeed2.RangeCheckWarningText = null;
            this.txtMinBarredSpeed2.ReadOnly = false;
            this.txtMinBarredSpeed2.ScientificFormat = false;
            this.txtMinBarredSpeed2.ShowToolTip = false;
            this.txtMinBarredSpeed2.ShowUnit = true;
            this.txtMinBarredSpeed2.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(160), Common.Core.ControlHelper.GetScaledValue(24));
            this.txtMinBarredSpeed2.StorageUnit = "";
            this.txtMinBarredSpeed2.TabIndex = 17;
            this.txtMinBarredSpeed2.Unit = "rpm";
            this.txtMinBarredSpeed2.UnitAlignment = Common.Win.UnitAlignment.Left;
            this.txtMinBarredSpeed2.UnitOffset = 17;
            this.txtMinBarredSpeed2.Value = 1D;
            this.txtMinBarredSpeed2.ValueDouble = 0D;
            // 
            // lblMaxBarredSpeed2
            // 
            this.lblMaxBarredSpeed2.AutoSize = true;
            this.lblMaxBarredSpeed2.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(9), Common.Core.ControlHelper.GetScaledValue(70));
            this.lblMaxBarredSpeed2.Name = "lblMaxBarredSpeed2";
            this.lblMaxBarredSpeed2.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(126), Common.Core.ControlHelper.GetScaledValue(17));
            this.lblMaxBarredSpeed2.TabIndex = 18;
            this.lblMaxBarredSpeed2.Text = "Max. barred speed";
            // 
            // txtMaxBarredSpeed2
            // 
            this.txtMaxBarredSpeed2.Decimals = 2;
            this.txtMaxBarredSpeed2.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(110);
            this.txtMaxBarredSpeed2.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMaxBarredSpeed2.ForceNumeric = true;
            this.txtMaxBarredSpeed2.ForeColor = System.Drawing.Color.Black;
            this.txtMaxBarredSpeed2.FormatType = "";
            this.txtMaxBarredSpeed2.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(200), Common.Core.ControlHelper.GetScaledValue(68));
            this.txtMaxBarredSpeed2.LockNumericInput = false;
            this.txtMaxBarredSpeed2.Maximum = double.PositiveInfinity;
            this.txtMaxBarredSpeed2.Minimum = 0D;
            this.txtMaxBarredSpeed2.Name = "txtMaxBarredSpeed2";
            this.txtMaxBarredSpeed2.Physical = "";
            this.txtMaxBarredSpeed2.RangeCheck = true;
            this.txtMaxBarredSpeed2.RangeCheckWarningText = null;
            this.txtMaxBarredSpeed2.ReadOnly = false;
            this.txtMaxBarredSpeed2.ScientificFormat = false;
            this.txtMaxBarredSpeed2.ShowToolTip = false;
            this.txtMaxBarredSpeed2.ShowUnit = true;
            this.txtMaxBarredSpeed2.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(160), Common.Core.ControlHelper.GetScaledValue(24));
            this.txtMaxBarredSpeed2.StorageUnit = "";
            this.txtMaxBarredSpeed2.TabIndex = 19;
            this.txtMaxBarredSpeed2.Unit = "rpm";
            this.txtMaxBarredSpeed2.UnitAlignment = Common.Win.UnitAlignment.Left;
            this.txtMaxBarredSpeed2.UnitOffset = 17;
            this.txtMaxBarredSpeed2.Value = 1D;
            this.txtMaxBarredSpeed2.ValueDouble = 0D;
            // 
            // panelBSR3
            // 
            this.panelBSR3.Controls.Add(this.txtMaxBarredSpeed3);
            this.panelBSR3.Controls.Add(this.txtMinBarredSpeed3);
            this.panelBSR3.Controls.Add(this.lblMaxBarredSpeed3);
            this.panelBSR3.Controls.Add(this.lblMinBarredSpeed3);
            this.panelBSR3.Controls.Add(this.lblBSR3);
            this.panelBSR3.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(0), Common.Core.ControlHelper.GetScaledValue(302));
            this.panelBSR3.Name = "panelBSR3";
            this.panelBSR3.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(370), Common.Core.ControlHelper.GetScaledValue(105));
            this.panelBSR3.TabIndex = 20;
            // 
            // lblBSR3
            // 
            this.lblBSR3.AutoSize = true;
            this.lblBSR3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBSR3.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(9), Common.Core.ControlHelper.GetScaledValue(7));
            this.lblBSR3.Name = "lblBSR3";
            this.lblBSR3.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(167), Common.Core.ControlHelper.GetScaledValue(17));
            this.lblBSR3.TabIndex = 21;
            this.lblBSR3.Text = "Barred speed range 3";
            // 
            // lblMinBarredSpeed3
            // 
            this.lblMinBarredSpeed3.AutoSize = true;
            this.lblMinBarredSpeed3.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(9), Common.Core.ControlHelper.GetScaledValue(38));
            this.lblMinBarredSpeed3.Name = "lblMinBarredSpeed3";
            this.lblMinBarredSpeed3.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(123), Common.Core.ControlHelper.GetScaledValue(17));
            this.lblMinBarredSpeed3.TabIndex = 22;
            this.lblMinBarredSpeed3.Text = "Min. barred speed";
            // 
            // txtMinBarredSpeed3
            // 
            this.txtMinBarredSpeed3.Decimals = 2;
            this.txtMinBarredSpeed3.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(110);
            this.txtMinBarredSpeed3.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMinBarredSpeed3.ForceNumeric = true;
            this.txtMinBarredSpeed3.ForeColor = System.Drawing.Color.Black;
            this.txtMinBarredSpeed3.FormatType = "";
            this.txtMinBarredSpeed3.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(200), Common.Core.ControlHelper.GetScaledValue(36));
            this.txtMinBarredSpeed3.LockNumericInput = false;
            this.txtMinBarredSpeed3.Maximum = double.PositiveInfinity;
            this.txtMinBarredSpeed3.Minimum = 0D;
            this.txtMinBarredSpeed3.Name = "txtMinBarredSpeed3";
            this.txtMinBarredSpeed3.Physical = "";
            this.txtMinBarredSpeed3.RangeCheck = true;
            this.txtMinBarredSpeed3.RangeCheckWarningText = null;
            this.txtMinBarredSpeed3.ReadOnly = false;
            this.txtMinBarredSpeed3.ScientificFormat = false;
            this.txtMinBarredSpeed3.ShowToolTip = false;
            this.txtMinBarredSpeed3.ShowUnit = true;
            this.txtMinBarredSpeed3.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(160), Common.Core.ControlHelper.GetScaledValue(24));
            this.txtMinBarredSpeed3.StorageUnit = "";
            this.txtMinBarredSpeed3.TabIndex = 23;
            this.txtMinBarredSpeed3.Unit = "rpm";
            this.txtMinBarredSpeed3.UnitAlignment = Common.Win.UnitAlignment.Left;
            this.txtMinBarredSpeed3.UnitOffset = 17;
            this.txtMinBarredSpeed3.Value = 1D;
            this.txtMinBarredSpeed3.ValueDouble = 0D;
            // 
            // lblMaxBarredSpeed3
            // 
            this.lblMaxBarredSpeed3.AutoSize = true;
            this.lblMaxBarredSpeed3.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(9), Common.Core.ControlHelper.GetScaledValue(70));
            this.lblMaxBarredSpeed3.Name = "lblMaxBarredSpeed3";
            this.lblMaxBarredSpeed3.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(126), Common.Core.ControlHelper.GetScaledValue(17));
            this.lblMaxBarredSpeed3.TabIndex = 24;
            this.lblMaxBarredSpeed3.Text = "Max. barred speed";
            // 
            // txtMaxBarredSpeed3
            // 
            this.txtMaxBarredSpeed3.Decimals = 2;
            this.txtMaxBarredSpeed3.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(110);
            this.txtMaxBarredSpeed3.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMaxBarredSpeed3.ForceNumeric = true;
            this.txtMaxBarredSpeed3.ForeColor = System.Drawing.Color.Black;
            this.txtMaxBarredSpeed3.FormatType = "";
            this.txtMaxBarredSpeed3.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(200), Common.Core.ControlHelper.GetScaledValue(68));
            this.txtMaxBarredSpeed3.LockNumericInput = false;
            this.txtMaxBarredSpeed3.Maximum = double.PositiveInfinity;
            this.txtMaxBarredSpeed3.Minimum = 0D;
            this.txtMaxBarredSpeed3.Name = "txtMaxBarredSpeed3";
            this.txtMaxBarredSpeed3.Physical = "";
            this.txtMaxBarredSpeed3.RangeCheck = true;
            this.txtMaxBarredSpeed3.RangeCheckWarningText = null;
            this.txtMaxBarredSpeed3.ReadOnly = false;
            this.txtMaxBarredSpeed3.ScientificFormat = false;
            this.txtMaxBarredSpeed3.ShowToolTip = false;
            this.txtMaxBarredSpeed3.ShowUnit = true;
            this.txtMaxBarredSpeed3.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(160), Common.Core.ControlHelper.GetScaledValue(24));
            this.txtMaxBarredSpeed3.StorageUnit = "";
            this.txtMaxBarredSpeed3.TabIndex = 25;
            this.txtMaxBarredSpeed3.Unit = "rpm";
            this.txtMaxBarredSpeed3.UnitAlignment = Common.Win.UnitAlignment.Left;
            this.txtMaxBarredSpeed3.UnitOffset = 17;
            this.txtMaxBarredSpeed3.Value = 1D;
            this.txtMaxBarredSpeed3.ValueDouble = 0D;
            // 
            // lblDieselInfo
            // 
            this.lblDieselInfo.AutoSize = true;
            this.lblDieselInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDieselInfo.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(9), Common.Core.ControlHelper.GetScaledValue(70));
            this.lblDieselInfo.Name = "lblDieselInfo";
            this.lblDieselInfo.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(200), Common.Core.ControlHelper.GetScaledValue(17));
            this.lblDieselInfo.TabIndex = 21;
            this.lblDieselInfo.Text = "Note: Speed refers to";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(198), Common.Core.ControlHelper.GetScaledValue(410));
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(75), Common.Core.ControlHelper.GetScaledValue(24));
            this.btnOK.TabIndex = 26;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(Common.Core.ControlHelper.GetScaledValue(285), Common.Core.ControlHelper.GetScaledValue(410));
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(75), Common.Core.ControlHelper.GetScaledValue(24));
            this.btnCancel.TabIndex = 27;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // DlgBSRSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(Common.Core.ControlHelper.GetScaledValue(372), Common.Core.ControlHelper.GetScaledValue(446));
            this.Controls.Add(this.panelBSR3);
            this.Controls.Add(this.panelBSR2);
            this.Controls.Add(this.panelNumOfBSR);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.panelBSR1);
            this.Controls.Add(this.panelRecommended);
            this.Controls.Add(this.cmbBSRMethod);
            this.Controls.Add(this.lblBSRMethod);
            this.Controls.Add(this.lblDieselInfo);
            this.Name = "DlgBSRSetting";
            this.Text = "BSR Setting";
            this.panelRecommended.ResumeLayout(false);
            this.panelRecommended.PerformLayout();
            this.panelBSR1.ResumeLayout(false);
            this.panelBSR1.PerformLayout();
            this.panelNumOfBSR.ResumeLayout(false);
            this.panelNumOfBSR.PerformLayout();
            this.panelBSR2.ResumeLayout(false);
            this.panelBSR2.PerformLayout();
            this.panelBSR3.ResumeLayout(false);
            this.panelBSR3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
