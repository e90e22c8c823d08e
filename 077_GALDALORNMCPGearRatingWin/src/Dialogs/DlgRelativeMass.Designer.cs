namespace GALDALOR.NMCP.GearRating.Win.Dialogs
{
    partial class DlgRelativeMass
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
            this.cboSystemInfo = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.nmcpLabel5 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel4 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel3 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel2 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel1 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.nmcpLabel6 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.nmcpLabel7 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtPdf = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPda = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPdb = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWdf = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWda = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWdb = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPdi = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWdi = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lbMassInertias = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.txtMred = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtResonaceSpeed = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.nmcpLabel8 = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // cboSystemInfo
            // 
            this.cboSystemInfo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboSystemInfo.FormattingEnabled = true;
            this.cboSystemInfo.Location = new System.Drawing.Point(335, 42);
            this.cboSystemInfo.Margin = new System.Windows.Forms.Padding(4);
            this.cboSystemInfo.Name = "cboSystemInfo";
            this.cboSystemInfo.Size = new System.Drawing.Size(347, 24);
            this.cboSystemInfo.TabIndex = 42;
            this.cboSystemInfo.SelectedIndexChanged += new System.EventHandler(this.cboSystemInfo_SelectedIndexChanged);
            // 
            // nmcpLabel5
            // 
            this.nmcpLabel5.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel5.Location = new System.Drawing.Point(14, 42);
            this.nmcpLabel5.Margin = new System.Windows.Forms.Padding(4);
            this.nmcpLabel5.Name = "nmcpLabel5";
            this.nmcpLabel5.ShowToolTip = false;
            this.nmcpLabel5.Size = new System.Drawing.Size(279, 26);
            this.nmcpLabel5.String = "System information";
            this.nmcpLabel5.TabIndex = 47;
            this.nmcpLabel5.TabStop = false;
            this.nmcpLabel5.Tooltip = "";
            // 
            // nmcpLabel4
            // 
            this.nmcpLabel4.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel4.Location = new System.Drawing.Point(13, 282);
            this.nmcpLabel4.Margin = new System.Windows.Forms.Padding(4);
            this.nmcpLabel4.Name = "nmcpLabel4";
            this.nmcpLabel4.ShowToolTip = false;
            this.nmcpLabel4.Size = new System.Drawing.Size(279, 26);
            this.nmcpLabel4.String = "Tip diameter,d|3a";
            this.nmcpLabel4.TabIndex = 49;
            this.nmcpLabel4.TabStop = false;
            this.nmcpLabel4.Tooltip = "";
            // 
            // nmcpLabel3
            // 
            this.nmcpLabel3.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel3.Location = new System.Drawing.Point(13, 248);
            this.nmcpLabel3.Margin = new System.Windows.Forms.Padding(4);
            this.nmcpLabel3.Name = "nmcpLabel3";
            this.nmcpLabel3.ShowToolTip = false;
            this.nmcpLabel3.Size = new System.Drawing.Size(279, 26);
            this.nmcpLabel3.String = "Base diameter, d|3b";
            this.nmcpLabel3.TabIndex = 48;
            this.nmcpLabel3.TabStop = false;
            this.nmcpLabel3.Tooltip = "";
            // 
            // nmcpLabel2
            // 
            this.nmcpLabel2.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel2.Location = new System.Drawing.Point(581, 8);
            this.nmcpLabel2.Margin = new System.Windows.Forms.Padding(4);
            this.nmcpLabel2.Name = "nmcpLabel2";
            this.nmcpLabel2.ShowToolTip = false;
            this.nmcpLabel2.Size = new System.Drawing.Size(85, 26);
            this.nmcpLabel2.String = "Wheel";
            this.nmcpLabel2.TabIndex = 41;
            this.nmcpLabel2.TabStop = false;
            this.nmcpLabel2.Tooltip = "";
            // 
            // nmcpLabel1
            // 
            this.nmcpLabel1.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel1.Location = new System.Drawing.Point(350, 9);
            this.nmcpLabel1.Margin = new System.Windows.Forms.Padding(4);
            this.nmcpLabel1.Name = "nmcpLabel1";
            this.nmcpLabel1.ShowToolTip = false;
            this.nmcpLabel1.Size = new System.Drawing.Size(71, 26);
            this.nmcpLabel1.String = "Pinion";
            this.nmcpLabel1.TabIndex = 40;
            this.nmcpLabel1.TabStop = false;
            this.nmcpLabel1.Tooltip = "";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::GALDALOR.NMCP.GearRating.Win.Properties.Resources.DefiniationsDiameters;
            this.pictureBox1.Location = new System.Drawing.Point(335, 73);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(266, 166);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 50;
            this.pictureBox1.TabStop = false;
            // 
            // nmcpLabel6
            // 
            this.nmcpLabel6.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel6.Location = new System.Drawing.Point(13, 316);
            this.nmcpLabel6.Margin = new System.Windows.Forms.Padding(4);
            this.nmcpLabel6.Name = "nmcpLabel6";
            this.nmcpLabel6.ShowToolTip = false;
            this.nmcpLabel6.Size = new System.Drawing.Size(279, 26);
            this.nmcpLabel6.String = "Root diamter,d|3f";
            this.nmcpLabel6.TabIndex = 51;
            this.nmcpLabel6.TabStop = false;
            this.nmcpLabel6.Tooltip = "";
            // 
            // nmcpLabel7
            // 
            this.nmcpLabel7.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel7.Location = new System.Drawing.Point(13, 350);
            this.nmcpLabel7.Margin = new System.Windows.Forms.Padding(4);
            this.nmcpLabel7.Name = "nmcpLabel7";
            this.nmcpLabel7.ShowToolTip = false;
            this.nmcpLabel7.Size = new System.Drawing.Size(279, 26);
            this.nmcpLabel7.String = "Inner diamter,d|3i";
            this.nmcpLabel7.TabIndex = 52;
            this.nmcpLabel7.TabStop = false;
            this.nmcpLabel7.Tooltip = "";
            // 
            // txtPdf
            // 
            this.txtPdf.Decimals = 2;
            this.txtPdf.EditWidth = 84;
            this.txtPdf.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPdf.ForceNumeric = true;
            this.txtPdf.ForeColor = System.Drawing.Color.Black;
            this.txtPdf.FormatType = "";
            this.txtPdf.Location = new System.Drawing.Point(335, 316);
            this.txtPdf.LockNumericInput = false;
            this.txtPdf.Margin = new System.Windows.Forms.Padding(4);
            this.txtPdf.Maximum = 0D;
            this.txtPdf.Minimum = 0D;
            this.txtPdf.Name = "txtPdf";
            this.txtPdf.Physical = "Length";
            this.txtPdf.RangeCheck = false;
            this.txtPdf.RangeCheckWarningText = null;
            this.txtPdf.ReadOnly = false;
            this.txtPdf.ScientificFormat = false;
            this.txtPdf.ShowToolTip = false;
            this.txtPdf.ShowUnit = true;
            this.txtPdf.Size = new System.Drawing.Size(85, 24);
            this.txtPdf.StorageUnit = "mm";
            this.txtPdf.TabIndex = 57;
            this.txtPdf.Unit = "mm";
            this.txtPdf.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPdf.UnitOffset = 17;
            this.txtPdf.Value = 0D;
            this.txtPdf.ValueDouble = 0D;
            this.txtPdf.Leave += new System.EventHandler(this.txtPdf_Leave);
            // 
            // txtPda
            // 
            this.txtPda.Decimals = 2;
            this.txtPda.EditWidth = 84;
            this.txtPda.Enabled = false;
            this.txtPda.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPda.ForceNumeric = true;
            this.txtPda.ForeColor = System.Drawing.Color.Black;
            this.txtPda.FormatType = "";
            this.txtPda.Location = new System.Drawing.Point(335, 282);
            this.txtPda.LockNumericInput = false;
            this.txtPda.Margin = new System.Windows.Forms.Padding(4);
            this.txtPda.Maximum = 0D;
            this.txtPda.Minimum = 0D;
            this.txtPda.Name = "txtPda";
            this.txtPda.Physical = "Length";
            this.txtPda.RangeCheck = false;
            this.txtPda.RangeCheckWarningText = null;
            this.txtPda.ReadOnly = false;
            this.txtPda.ScientificFormat = false;
            this.txtPda.ShowToolTip = false;
            this.txtPda.ShowUnit = true;
            this.txtPda.Size = new System.Drawing.Size(85, 24);
            this.txtPda.StorageUnit = "mm";
            this.txtPda.TabIndex = 55;
            this.txtPda.Unit = "mm";
            this.txtPda.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPda.UnitOffset = 17;
            this.txtPda.Value = 0D;
            this.txtPda.ValueDouble = 0D;
            // 
            // txtPdb
            // 
            this.txtPdb.Decimals = 2;
            this.txtPdb.EditWidth = 84;
            this.txtPdb.Enabled = false;
            this.txtPdb.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPdb.ForceNumeric = true;
            this.txtPdb.ForeColor = System.Drawing.Color.Black;
            this.txtPdb.FormatType = "";
            this.txtPdb.Location = new System.Drawing.Point(335, 248);
            this.txtPdb.LockNumericInput = false;
            this.txtPdb.Margin = new System.Windows.Forms.Padding(4);
            this.txtPdb.Maximum = 0D;
            this.txtPdb.Minimum = 0D;
            this.txtPdb.Name = "txtPdb";
            this.txtPdb.Physical = "Length";
            this.txtPdb.RangeCheck = false;
            this.txtPdb.RangeCheckWarningText = null;
            this.txtPdb.ReadOnly = false;
            this.txtPdb.ScientificFormat = false;
            this.txtPdb.ShowToolTip = false;
            this.txtPdb.ShowUnit = true;
            this.txtPdb.Size = new System.Drawing.Size(85, 24);
            this.txtPdb.StorageUnit = "mm";
            this.txtPdb.TabIndex = 53;
            this.txtPdb.Unit = "mm";
            this.txtPdb.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPdb.UnitOffset = 17;
            this.txtPdb.Value = 0D;
            this.txtPdb.ValueDouble = 0D;
            // 
            // txtWdf
            // 
            this.txtWdf.Decimals = 2;
            this.txtWdf.EditWidth = 84;
            this.txtWdf.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWdf.ForceNumeric = true;
            this.txtWdf.ForeColor = System.Drawing.Color.Black;
            this.txtWdf.FormatType = "";
            this.txtWdf.Location = new System.Drawing.Point(535, 316);
            this.txtWdf.LockNumericInput = false;
            this.txtWdf.Margin = new System.Windows.Forms.Padding(4);
            this.txtWdf.Maximum = 0D;
            this.txtWdf.Minimum = 0D;
            this.txtWdf.Name = "txtWdf";
            this.txtWdf.Physical = "Length";
            this.txtWdf.RangeCheck = false;
            this.txtWdf.RangeCheckWarningText = null;
            this.txtWdf.ReadOnly = false;
            this.txtWdf.ScientificFormat = false;
            this.txtWdf.ShowToolTip = false;
            this.txtWdf.ShowUnit = true;
            this.txtWdf.Size = new System.Drawing.Size(210, 24);
            this.txtWdf.StorageUnit = "mm";
            this.txtWdf.TabIndex = 58;
            this.txtWdf.Unit = "mm";
            this.txtWdf.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtWdf.UnitOffset = 17;
            this.txtWdf.Value = 0D;
            this.txtWdf.ValueDouble = 0D;
            this.txtWdf.Leave += new System.EventHandler(this.txtWdf_Leave);
            // 
            // txtWda
            // 
            this.txtWda.Decimals = 2;
            this.txtWda.EditWidth = 84;
            this.txtWda.Enabled = false;
            this.txtWda.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWda.ForceNumeric = true;
            this.txtWda.ForeColor = System.Drawing.Color.Black;
            this.txtWda.FormatType = "";
            this.txtWda.Location = new System.Drawing.Point(535, 282);
            this.txtWda.LockNumericInput = false;
            this.txtWda.Margin = new System.Windows.Forms.Padding(4);
            this.txtWda.Maximum = 0D;
            this.txtWda.Minimum = 0D;
            this.txtWda.Name = "txtWda";
            this.txtWda.Physical = "Length";
            this.txtWda.RangeCheck = false;
            this.txtWda.RangeCheckWarningText = null;
            this.txtWda.ReadOnly = false;
            this.txtWda.ScientificFormat = false;
            this.txtWda.ShowToolTip = false;
            this.txtWda.ShowUnit = true;
            this.txtWda.Size = new System.Drawing.Size(210, 24);
            this.txtWda.StorageUnit = "mm";
            this.txtWda.TabIndex = 56;
            this.txtWda.Unit = "mm";
            this.txtWda.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtWda.UnitOffset = 17;
            this.txtWda.Value = 0D;
            this.txtWda.ValueDouble = 0D;
            // 
            // txtWdb
            // 
            this.txtWdb.Decimals = 2;
            this.txtWdb.EditWidth = 84;
            this.txtWdb.Enabled = false;
            this.txtWdb.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWdb.ForceNumeric = true;
            this.txtWdb.ForeColor = System.Drawing.Color.Black;
            this.txtWdb.FormatType = "";
            this.txtWdb.Location = new System.Drawing.Point(535, 248);
            this.txtWdb.LockNumericInput = false;
            this.txtWdb.Margin = new System.Windows.Forms.Padding(4);
            this.txtWdb.Maximum = 0D;
            this.txtWdb.Minimum = 0D;
            this.txtWdb.Name = "txtWdb";
            this.txtWdb.Physical = "Length";
            this.txtWdb.RangeCheck = false;
            this.txtWdb.RangeCheckWarningText = null;
            this.txtWdb.ReadOnly = false;
            this.txtWdb.ScientificFormat = false;
            this.txtWdb.ShowToolTip = false;
            this.txtWdb.ShowUnit = true;
            this.txtWdb.Size = new System.Drawing.Size(210, 24);
            this.txtWdb.StorageUnit = "mm";
            this.txtWdb.TabIndex = 54;
            this.txtWdb.Unit = "mm";
            this.txtWdb.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtWdb.UnitOffset = 17;
            this.txtWdb.Value = 0D;
            this.txtWdb.ValueDouble = 0D;
            // 
            // txtPdi
            // 
            this.txtPdi.Decimals = 2;
            this.txtPdi.EditWidth = 84;
            this.txtPdi.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPdi.ForceNumeric = true;
            this.txtPdi.ForeColor = System.Drawing.Color.Black;
            this.txtPdi.FormatType = "";
            this.txtPdi.Location = new System.Drawing.Point(335, 350);
            this.txtPdi.LockNumericInput = false;
            this.txtPdi.Margin = new System.Windows.Forms.Padding(4);
            this.txtPdi.Maximum = 0D;
            this.txtPdi.Minimum = 0D;
            this.txtPdi.Name = "txtPdi";
            this.txtPdi.Physical = "Length";
            this.txtPdi.RangeCheck = false;
            this.txtPdi.RangeCheckWarningText = null;
            this.txtPdi.ReadOnly = false;
            this.txtPdi.ScientificFormat = false;
            this.txtPdi.ShowToolTip = false;
            this.txtPdi.ShowUnit = true;
            this.txtPdi.Size = new System.Drawing.Size(85, 24);
            this.txtPdi.StorageUnit = "mm";
            this.txtPdi.TabIndex = 59;
            this.txtPdi.Unit = "mm";
            this.txtPdi.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPdi.UnitOffset = 17;
            this.txtPdi.Value = 0D;
            this.txtPdi.ValueDouble = 0D;
            this.txtPdi.Leave += new System.EventHandler(this.txtPdi_Leave);
            // 
            // txtWdi
            // 
            this.txtWdi.Decimals = 2;
            this.txtWdi.EditWidth = 84;
            this.txtWdi.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWdi.ForceNumeric = true;
            this.txtWdi.ForeColor = System.Drawing.Color.Black;
            this.txtWdi.FormatType = "";
            this.txtWdi.Location = new System.Drawing.Point(535, 350);
            this.txtWdi.LockNumericInput = false;
            this.txtWdi.Margin = new System.Windows.Forms.Padding(4);
            this.txtWdi.Maximum = 0D;
            this.txtWdi.Minimum = 0D;
            this.txtWdi.Name = "txtWdi";
            this.txtWdi.Physical = "Length";
            this.txtWdi.RangeCheck = false;
            this.txtWdi.RangeCheckWarningText = null;
            this.txtWdi.ReadOnly = false;
            this.txtWdi.ScientificFormat = false;
            this.txtWdi.ShowToolTip = false;
            this.txtWdi.ShowUnit = true;
            this.txtWdi.Size = new System.Drawing.Size(210, 24);
            this.txtWdi.StorageUnit = "mm";
            this.txtWdi.TabIndex = 60;
            this.txtWdi.Unit = "mm";
            this.txtWdi.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtWdi.UnitOffset = 17;
            this.txtWdi.Value = 0D;
            this.txtWdi.ValueDouble = 0D;
            this.txtWdi.Leave += new System.EventHandler(this.txtWdi_Leave);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(535, 463);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 28);
            this.btnCancel.TabIndex = 64;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(335, 463);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(100, 28);
            this.btnOK.TabIndex = 63;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lbMassInertias
            // 
            this.lbMassInertias.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbMassInertias.Location = new System.Drawing.Point(13, 384);
            this.lbMassInertias.Margin = new System.Windows.Forms.Padding(4);
            this.lbMassInertias.Name = "lbMassInertias";
            this.lbMassInertias.ShowToolTip = false;
            this.lbMassInertias.Size = new System.Drawing.Size(279, 26);
            this.lbMassInertias.String = "Reduced gear mass, m|3red";
            this.lbMassInertias.TabIndex = 65;
            this.lbMassInertias.TabStop = false;
            this.lbMassInertias.Tooltip = "";
            // 
            // txtMred
            // 
            this.txtMred.Decimals = 2;
            this.txtMred.EditWidth = 84;
            this.txtMred.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtMred.ForceNumeric = true;
            this.txtMred.ForeColor = System.Drawing.Color.Black;
            this.txtMred.FormatType = "";
            this.txtMred.Location = new System.Drawing.Point(429, 384);
            this.txtMred.LockNumericInput = false;
            this.txtMred.Margin = new System.Windows.Forms.Padding(4);
            this.txtMred.Maximum = 0D;
            this.txtMred.Minimum = 0D;
            this.txtMred.Name = "txtMred";
            this.txtMred.Physical = "";
            this.txtMred.RangeCheck = false;
            this.txtMred.RangeCheckWarningText = null;
            this.txtMred.ReadOnly = false;
            this.txtMred.ScientificFormat = false;
            this.txtMred.ShowToolTip = false;
            this.txtMred.ShowUnit = true;
            this.txtMred.Size = new System.Drawing.Size(210, 24);
            this.txtMred.StorageUnit = "";
            this.txtMred.TabIndex = 62;
            this.txtMred.Unit = "kg/mm";
            this.txtMred.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtMred.UnitOffset = 17;
            this.txtMred.Value = 0D;
            this.txtMred.ValueDouble = 0D;
            this.txtMred.ValueChanged += new GALDALOR.NMCP.Common.Win.TextBoxNumeric.ValueChangedHandler(this.txtMred_ValueChanged);
            // 
            // txtResonaceSpeed
            // 
            this.txtResonaceSpeed.Decimals = 2;
            this.txtResonaceSpeed.EditWidth = 84;
            this.txtResonaceSpeed.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtResonaceSpeed.ForceNumeric = true;
            this.txtResonaceSpeed.ForeColor = System.Drawing.Color.Black;
            this.txtResonaceSpeed.FormatType = "";
            this.txtResonaceSpeed.Location = new System.Drawing.Point(429, 418);
            this.txtResonaceSpeed.LockNumericInput = false;
            this.txtResonaceSpeed.Margin = new System.Windows.Forms.Padding(4);
            this.txtResonaceSpeed.Maximum = 0D;
            this.txtResonaceSpeed.Minimum = 0D;
            this.txtResonaceSpeed.Name = "txtResonaceSpeed";
            this.txtResonaceSpeed.Physical = "Rotational speed";
            this.txtResonaceSpeed.RangeCheck = false;
            this.txtResonaceSpeed.RangeCheckWarningText = null;
            this.txtResonaceSpeed.ReadOnly = false;
            this.txtResonaceSpeed.ScientificFormat = false;
            this.txtResonaceSpeed.ShowToolTip = false;
            this.txtResonaceSpeed.ShowUnit = true;
            this.txtResonaceSpeed.Size = new System.Drawing.Size(210, 24);
            this.txtResonaceSpeed.StorageUnit = "rpm";
            this.txtResonaceSpeed.TabIndex = 66;
            this.txtResonaceSpeed.Unit = "rpm";
            this.txtResonaceSpeed.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtResonaceSpeed.UnitOffset = 17;
            this.txtResonaceSpeed.Value = 0D;
            this.txtResonaceSpeed.ValueDouble = 0D;
            // 
            // nmcpLabel8
            // 
            this.nmcpLabel8.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.nmcpLabel8.Location = new System.Drawing.Point(13, 418);
            this.nmcpLabel8.Margin = new System.Windows.Forms.Padding(4);
            this.nmcpLabel8.Name = "nmcpLabel8";
            this.nmcpLabel8.ShowToolTip = false;
            this.nmcpLabel8.Size = new System.Drawing.Size(279, 26);
            this.nmcpLabel8.String = "Resonace speed, n|3E1";
            this.nmcpLabel8.TabIndex = 67;
            this.nmcpLabel8.TabStop = false;
            this.nmcpLabel8.Tooltip = "";
            // 
            // DlgRelativeMass
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(750, 507);
            this.Controls.Add(this.nmcpLabel8);
            this.Controls.Add(this.txtResonaceSpeed);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lbMassInertias);
            this.Controls.Add(this.txtMred);
            this.Controls.Add(this.txtPdi);
            this.Controls.Add(this.txtWdi);
            this.Controls.Add(this.txtPdf);
            this.Controls.Add(this.txtPda);
            this.Controls.Add(this.txtPdb);
            this.Controls.Add(this.txtWdf);
            this.Controls.Add(this.txtWda);
            this.Controls.Add(this.txtWdb);
            this.Controls.Add(this.nmcpLabel7);
            this.Controls.Add(this.nmcpLabel6);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.cboSystemInfo);
            this.Controls.Add(this.nmcpLabel5);
            this.Controls.Add(this.nmcpLabel4);
            this.Controls.Add(this.nmcpLabel3);
            this.Controls.Add(this.nmcpLabel2);
            this.Controls.Add(this.nmcpLabel1);
            this.Name = "DlgRelativeMass";
            this.Text = "General method, single stage gears";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);

        }

        private GALDALOR.NMCP.Common.Win.EnumComboBox cboSystemInfo;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel5;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel4;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel3;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel2;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel6;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel7;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPdf;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPda;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPdb;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtWdf;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtWda;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtWdb;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPdi;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtWdi;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbMassInertias;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtMred;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtResonaceSpeed;
        private GALDALOR.NMCP.Common.Win.NMCPLabel nmcpLabel8;
    }
}
