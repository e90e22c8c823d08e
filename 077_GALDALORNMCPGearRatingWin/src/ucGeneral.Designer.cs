using System;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucGeneral
    {
        private System.ComponentModel.IContainer components;
        private NMCPLabel lblMainClass;
        private NMCPLabel lblIceClass;
        private NMCPLabel lblSFToothRoot;
        private NMCPLabel lblSFContactStresses;
        private NMCPLabel lblFormulaSF;
        private NMCPLabel lblFormulaSH;
        private NMCPLabel lblSFScuffingFree;
        private EnumComboBox cboGearType;
        private TextBoxNumeric txtSFToothRoot;
        private TextBoxNumeric txtSFToothRootIce;
        private ComboBox cboLoadCases;
        private EnumComboBox cboCalculationType;
        private CheckBox chkIsObbebexClass;
        private Button btnQuestion;
        private EnumComboBox cboSafetyFactors;
        private EnumComboBox cboBoundaryConditions;
        private TextBoxNumeric txtSFContactStresses;
        private TextBoxNumeric txtSFScuffingFree;
        private TextBoxNumeric txtSFContactStressesIce;
        private TextBoxNumeric txtSFScuffingIce;
        private PictureBox picGear;
        private NMCPLabel lblGearType;
        private NMCPLabel lblCalculationType;
        private NMCPLabel lblIsObbebexClass;
        private NMCPLabel lblSafetyFactors;
        private NMCPLabel lblBoundaryConditions;
        private Label lblLoadCases;
        private NMCPLabel lblNoteSFScuffing;
        private NMCPLabel lblStandard;
        private EnumComboBox cmbStandard;
        private NMCPLabel lblRuleVersion;
        private EnumComboBox cmbRuleVersion;
        private CheckBox ckbUseOldRuleVersion;
        private Label lblStandardDesc;
        private Button btnRuleVersionQuestion;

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
            lblSFToothRoot = new NMCPLabel();
            lblSFContactStresses = new NMCPLabel();
            lblFormulaSF = new NMCPLabel();
            lblFormulaSH = new NMCPLabel();
            lblSFScuffingFree = new NMCPLabel();
            cboGearType = new EnumComboBox();
            txtSFToothRoot = new TextBoxNumeric();
            txtSFToothRootIce = new TextBoxNumeric();
            cboLoadCases = new ComboBox();
            cboCalculationType = new EnumComboBox();
            chkIsObbebexClass = new CheckBox();
            cboSafetyFactors = new EnumComboBox();
            cboBoundaryConditions = new EnumComboBox();
            txtSFContactStresses = new TextBoxNumeric();
            txtSFScuffingFree = new TextBoxNumeric();
            txtSFContactStressesIce = new TextBoxNumeric();
            txtSFScuffingIce = new TextBoxNumeric();
            picGear = new PictureBox();
            lblGearType = new NMCPLabel();
            lblCalculationType = new NMCPLabel();
            lblIsObbebexClass = new NMCPLabel();
            btnQuestion = new Button();
            btnRuleVersionQuestion = new Button();
            lblSafetyFactors = new NMCPLabel();
            lblBoundaryConditions = new NMCPLabel();
            lblLoadCases = new Label();
            lblNoteSFScuffing = new NMCPLabel();
            lblStandard = new NMCPLabel();
            cmbStandard = new EnumComboBox();
            lblStandardDesc = new Label();
            lblMainClass = new NMCPLabel();
            lblIceClass = new NMCPLabel();
            lblRuleVersion = new NMCPLabel();
            cmbRuleVersion = new EnumComboBox();
            ckbUseOldRuleVersion = new CheckBox();
            ((System.ComponentModel.ISupportInitialize)(picGear)).BeginInit();
            SuspendLayout();
            // 
            // lblMainClass
            // 
            lblMainClass.Adjustment = TextAdjustment.Left;
            lblMainClass.Location = new Point(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(208));
            lblMainClass.Name = "Main Class";
            lblMainClass.ShowToolTip = false;
            lblMainClass.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(20));
            lblMainClass.String = "Main Class";
            lblMainClass.TabIndex = 11;
            lblMainClass.TabStop = false;
            lblMainClass.Tooltip = "";
            // 
            // lblIceClass
            // 
            lblIceClass.Adjustment = TextAdjustment.Left;
            lblIceClass.Location = new Point(ControlHelper.GetScaledValue(660), ControlHelper.GetScaledValue(208));
            lblIceClass.Name = "Ice Class";
            lblIceClass.ShowToolTip = false;
            lblIceClass.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(20));
            lblIceClass.String = "Ice Class";
            lblIceClass.TabIndex = 11;
            lblIceClass.TabStop = false;
            lblIceClass.Tooltip = "";
            // 
            // lblSFToothRoot
            // 
            lblSFToothRoot.Adjustment = TextAdjustment.Left;
            lblSFToothRoot.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(208));
            lblSFToothRoot.Name = "lblToothRoot";
            lblSFToothRoot.ShowToolTip = false;
            lblSFToothRoot.Size = new Size(ControlHelper.GetScaledValue(300), ControlHelper.GetScaledValue(20));
            lblSFToothRoot.String = "Safety factor for tooth root stresses, S|3F";
            lblSFToothRoot.TabIndex = 11;
            lblSFToothRoot.TabStop = false;
            lblSFToothRoot.Tooltip = "";
            // 
            // lblFormulaSF
            // 
            lblFormulaSF.Adjustment = TextAdjustment.Left;
            lblFormulaSF.Location = new Point(ControlHelper.GetScaledValue(470), ControlHelper.GetScaledValue(251));
            lblFormulaSF.Name = "lblFormulaSF";
            lblFormulaSF.ShowToolTip = false;
            lblFormulaSF.Size = new Size(ControlHelper.GetScaledValue(180), ControlHelper.GetScaledValue(20));
            lblFormulaSF.String = "1.48 + 0.02 * m|3n";
            lblFormulaSF.TabStop = false;
            lblFormulaSF.Tooltip = "";
            lblFormulaSF.Visible = false;
            // 
            // lblSFContactStresses
            // 
            lblSFContactStresses.Adjustment = TextAdjustment.Left;
            lblSFContactStresses.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(235));
            lblSFContactStresses.Name = "lblContactStresses";
            lblSFContactStresses.ShowToolTip = false;
            lblSFContactStresses.Size = new Size(ControlHelper.GetScaledValue(280), ControlHelper.GetScaledValue(20));
            lblSFContactStresses.String = "Safety factor for contact stresses, S|3H";
            lblSFContactStresses.TabIndex = 12;
            lblSFContactStresses.TabStop = false;
            lblSFContactStresses.Tooltip = "";
            // 
            // lblFormulaSH
            // 
            lblFormulaSH.Adjustment = TextAdjustment.Left;
            lblFormulaSH.Location = new Point(ControlHelper.GetScaledValue(470), ControlHelper.GetScaledValue(235));
            lblFormulaSH.Name = "lblFormulaSH";
            lblFormulaSH.ShowToolTip = false;
            lblFormulaSH.Size = new Size(ControlHelper.GetScaledValue(180), ControlHelper.GetScaledValue(20));
            lblFormulaSH.String = "0.916 + 0.024 * m|3n";
            lblFormulaSH.TabIndex = 12;
            lblFormulaSH.TabStop = false;
            lblFormulaSH.Tooltip = "";
            lblFormulaSH.Visible = false;
            // 
            // lblSFScuffingFree
            // 
            lblSFScuffingFree.Adjustment = TextAdjustment.Left;
            lblSFScuffingFree.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(262));
            lblSFScuffingFree.Name = "lblSFScuffingFree";
            lblSFScuffingFree.ShowToolTip = false;
            lblSFScuffingFree.Size = new Size(ControlHelper.GetScaledValue(280), ControlHelper.GetScaledValue(20));
            lblSFScuffingFree.String = "Safety factor for scuffing, S|3S|1";
            lblSFScuffingFree.TabIndex = 13;
            lblSFScuffingFree.TabStop = false;
            lblSFScuffingFree.Tooltip = "";
            // 
            // cboGearType
            // 
            cboGearType.DropDownStyle = ComboBoxStyle.DropDownList;
            cboGearType.FormattingEnabled = true;
            cboGearType.Location = new Point(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(3));
            cboGearType.Name = "cboGearType";
            cboGearType.Size = new Size(ControlHelper.GetScaledValue(260), ControlHelper.GetScaledValue(24));
            cboGearType.TabIndex = 0;
            cboGearType.SelectedIndexChanged += new EventHandler(cboGearType_SelectedIndexChanged);
            cboGearType.DropDownWidth = 320;
            // 
            // txtSFToothRootIce
            // 
            txtSFToothRootIce.Decimals = 2;
            txtSFToothRootIce.EditWidth = ControlHelper.GetScaledValue(64);
            txtSFToothRootIce.Font = new Font("Verdana", 8.25f);
            txtSFToothRootIce.ForceNumeric = true;
            txtSFToothRootIce.ForeColor = Color.Black;
            txtSFToothRootIce.FormatType = "";
            txtSFToothRootIce.Location = new Point(ControlHelper.GetScaledValue(660), ControlHelper.GetScaledValue(250));
            txtSFToothRootIce.LockNumericInput = false;
            txtSFToothRootIce.Maximum = 0d;
            txtSFToothRootIce.Minimum = 0d;
            txtSFToothRootIce.Name = "txtSFToothRootIce";
            txtSFToothRootIce.Physical = "";
            txtSFToothRootIce.RangeCheck = false;
            txtSFToothRootIce.RangeCheckWarningText = null;
            txtSFToothRootIce.ReadOnly = false;
            txtSFToothRootIce.ScientificFormat = false;
            txtSFToothRootIce.ShowToolTip = false;
            txtSFToothRootIce.ShowUnit = true;
            txtSFToothRootIce.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
            txtSFToothRootIce.StorageUnit = "";
            txtSFToothRootIce.TabIndex = 22;
            txtSFToothRootIce.Unit = "";
            txtSFToothRootIce.UnitAlignment = UnitAlignment.Right;
            txtSFToothRootIce.UnitOffset = 17;
            txtSFToothRootIce.Value = 0d;
            txtSFToothRootIce.ValueDouble = 0d;
            txtSFToothRootIce.Leave += new EventHandler(txtSFToothRootIce_Leave);
            // 
            // txtSFToothRoot
            // 
            txtSFToothRoot.Decimals = 2;
            txtSFToothRoot.EditWidth = ControlHelper.GetScaledValue(64);
            txtSFToothRoot.Font = new Font("Verdana", 8.25f);
            txtSFToothRoot.ForceNumeric = true;
            txtSFToothRoot.ForeColor = Color.Black;
            txtSFToothRoot.FormatType = "";
            txtSFToothRoot.Location = new Point(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(250));
            txtSFToothRoot.LockNumericInput = false;
            txtSFToothRoot.Maximum = 0d;
            txtSFToothRoot.Minimum = 0d;
            txtSFToothRoot.Name = "txtSFToothRoot";
            txtSFToothRoot.Physical = "";
            txtSFToothRoot.RangeCheck = false;
            txtSFToothRoot.RangeCheckWarningText = null;
            txtSFToothRoot.ReadOnly = false;
            txtSFToothRoot.ScientificFormat = false;
            txtSFToothRoot.ShowToolTip = false;
            txtSFToothRoot.ShowUnit = true;
            txtSFToothRoot.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
            txtSFToothRoot.StorageUnit = "";
            txtSFToothRoot.TabIndex = 21;
            txtSFToothRoot.Unit = "";
            txtSFToothRoot.UnitAlignment = UnitAlignment.Right;
            txtSFToothRoot.UnitOffset = 17;
            txtSFToothRoot.Value = 0d;
            txtSFToothRoot.ValueDouble = 0d;
            txtSFToothRoot.Leave += new EventHandler(txtSFToothRoot_Leave);
            // 
            // cboLoadCases
            // 
            cboLoadCases.DropDownStyle = ComboBoxStyle.DropDownList;
            cboLoadCases.Enabled = false;
            cboLoadCases.FormattingEnabled = true;
            cboLoadCases.Location = new Point(ControlHelper.GetScaledValue(585), ControlHelper.GetScaledValue(56));
            cboLoadCases.Name = "cboLoadCases";
            cboLoadCases.Size = new Size(ControlHelper.GetScaledValue(75), ControlHelper.GetScaledValue(24));
            cboLoadCases.TabIndex = 2;
            cboLoadCases.SelectedIndexChanged += new EventHandler(cboLoadCases_SelectedIndexChanged);
            // 
            // cboCalculationType
            // 
            cboCalculationType.DropDownStyle = ComboBoxStyle.DropDownList;
            cboCalculationType.FormattingEnabled = true;
            cboCalculationType.Location = new Point(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(29));
            cboCalculationType.Name = "cboCalculationType";
            cboCalculationType.Size = new Size(ControlHelper.GetScaledValue(260), ControlHelper.GetScaledValue(24));
            cboCalculationType.TabIndex = 1;
            cboCalculationType.SelectedIndexChanged += new EventHandler(cboCalculationType_SelectedIndexChanged);
            // 
            // chkIsObbebexClass
            // 
            chkIsObbebexClass.Location = new Point(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(165));
            chkIsObbebexClass.Name = "chkIsObbebexClass";
            chkIsObbebexClass.Size = new Size(ControlHelper.GetScaledValue(24), ControlHelper.GetScaledValue(24));
            chkIsObbebexClass.TabIndex = 17;
            chkIsObbebexClass.CheckedChanged += new EventHandler(chkIsObbebexClass_CheckedChanged);
            // 
            // btnQuestion
            // 
            btnQuestion.Location = new Point(ControlHelper.GetScaledValue(440), ControlHelper.GetScaledValue(165));
            btnQuestion.Name = "btnQuestion";
            btnQuestion.Size = new Size(ControlHelper.GetScaledValue(24), ControlHelper.GetScaledValue(24));
            btnQuestion.TabIndex = 18;
            btnQuestion.Text = "?";
            btnQuestion.UseVisualStyleBackColor = true;
            btnQuestion.Click += new EventHandler(btnQuestion_Click);
            // 
            // btnRuleVersionQuestion
            // 
            btnRuleVersionQuestion.Location = new Point(ControlHelper.GetScaledValue(540), ControlHelper.GetScaledValue(155));
            btnRuleVersionQuestion.Name = "btnRuleVersionQuestion";
            btnRuleVersionQuestion.Size = new Size(ControlHelper.GetScaledValue(24), ControlHelper.GetScaledValue(24));
            btnRuleVersionQuestion.TabIndex = 15;
            btnRuleVersionQuestion.Text = "?";
            btnRuleVersionQuestion.UseVisualStyleBackColor = true;
            btnRuleVersionQuestion.Click += new EventHandler(btnRuleVersionQuestion_Click);
            // 
            // cboSafetyFactors
            // 
            cboSafetyFactors.DropDownStyle = ComboBoxStyle.DropDownList;
            cboSafetyFactors.FormattingEnabled = true;
            cboSafetyFactors.Location = new Point(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(165));
            cboSafetyFactors.Name = "cboSafetyFactors";
            cboSafetyFactors.Size = new Size(ControlHelper.GetScaledValue(260), ControlHelper.GetScaledValue(24));
            cboSafetyFactors.TabIndex = 19;
            cboSafetyFactors.SelectedIndexChanged += new EventHandler(cboSafetyFactors_SelectedIndexChanged);
            cboSafetyFactors.DropDownWidth = 320;
            // 
            // cboBoundaryConditions
            // 
            cboBoundaryConditions.DropDownStyle = ComboBoxStyle.DropDownList;
            cboBoundaryConditions.FormattingEnabled = true;
            cboBoundaryConditions.Location = new Point(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(251));
            cboBoundaryConditions.Name = "cboBoundaryConditions";
            cboBoundaryConditions.Size = new Size(ControlHelper.GetScaledValue(260), ControlHelper.GetScaledValue(24));
            cboBoundaryConditions.TabIndex = 20;
            cboBoundaryConditions.SelectedIndexChanged += new EventHandler(cboBoundaryConditions_SelectedIndexChanged);
            cboBoundaryConditions.DropDownWidth = 380;
            // 
            // txtSFContactStressesIce
            // 
            txtSFContactStressesIce.Decimals = 2;
            txtSFContactStressesIce.EditWidth = ControlHelper.GetScaledValue(64);
            txtSFContactStressesIce.Font = new Font("Verdana", 8.25f);
            txtSFContactStressesIce.ForceNumeric = true;
            txtSFContactStressesIce.ForeColor = Color.Black;
            txtSFContactStressesIce.FormatType = "";
            txtSFContactStressesIce.Location = new Point(ControlHelper.GetScaledValue(660), ControlHelper.GetScaledValue(277));
            txtSFContactStressesIce.LockNumericInput = false;
            txtSFContactStressesIce.Maximum = 0d;
            txtSFContactStressesIce.Minimum = 0d;
            txtSFContactStressesIce.Name = "txtSFContactStressesIce";
            txtSFContactStressesIce.Physical = "";
            txtSFContactStressesIce.RangeCheck = false;
            txtSFContactStressesIce.RangeCheckWarningText = null;
            txtSFContactStressesIce.ReadOnly = false;
            txtSFContactStressesIce.ScientificFormat = false;
            txtSFContactStressesIce.ShowToolTip = false;
            txtSFContactStressesIce.ShowUnit = true;
            txtSFContactStressesIce.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
            txtSFContactStressesIce.StorageUnit = "";
            txtSFContactStressesIce.TabIndex = 24;
            txtSFContactStressesIce.Unit = "";
            txtSFContactStressesIce.UnitAlignment = UnitAlignment.Right;
            txtSFContactStressesIce.UnitOffset = 17;
            txtSFContactStressesIce.Value = 0d;
            txtSFContactStressesIce.ValueDouble = 0d;
            txtSFContactStressesIce.Leave += new EventHandler(txtSFContactStressesIce_Leave);
            // 
            // txtSFContactStresses
            // 
            txtSFContactStresses.Decimals = 2;
            txtSFContactStresses.EditWidth = ControlHelper.GetScaledValue(64);
            txtSFContactStresses.Font = new Font("Verdana", 8.25f);
            txtSFContactStresses.ForceNumeric = true;
            txtSFContactStresses.ForeColor = Color.Black;
            txtSFContactStresses.FormatType = "";
            txtSFContactStresses.Location = new Point(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(277));
            txtSFContactStresses.LockNumericInput = false;
            txtSFContactStresses.Maximum = 0d;
            txtSFContactStresses.Minimum = 0d;
            txtSFContactStresses.Name = "txtSFContactStresses";
            txtSFContactStresses.Physical = "";
            txtSFContactStresses.RangeCheck = false;
            txtSFContactStresses.RangeCheckWarningText = null;
            txtSFContactStresses.ReadOnly = false;
            txtSFContactStresses.ScientificFormat = false;
            txtSFContactStresses.ShowToolTip = false;
            txtSFContactStresses.ShowUnit = true;
            txtSFContactStresses.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
            txtSFContactStresses.StorageUnit = "";
            txtSFContactStresses.TabIndex = 23;
            txtSFContactStresses.Unit = "";
            txtSFContactStresses.UnitAlignment = UnitAlignment.Right;
            txtSFContactStresses.UnitOffset = 17;
            txtSFContactStresses.Value = 0d;
            txtSFContactStresses.ValueDouble = 0d;
            txtSFContactStresses.Leave += new EventHandler(txtSFContactStresses_Leave);
            // 
            // txtSFScuffingIce
            // 
            txtSFScuffingIce.Decimals = 2;
            txtSFScuffingIce.EditWidth = ControlHelper.GetScaledValue(64);
            txtSFScuffingIce.Font = new Font("Verdana", 8.25f);
            txtSFScuffingIce.ForceNumeric = true;
            txtSFScuffingIce.ForeColor = Color.Black;
            txtSFScuffingIce.FormatType = "";
            txtSFScuffingIce.Location = new Point(ControlHelper.GetScaledValue(660), ControlHelper.GetScaledValue(304));
            txtSFScuffingIce.LockNumericInput = false;
            txtSFScuffingIce.Maximum = 0d;
            txtSFScuffingIce.Minimum = 0d;
            txtSFScuffingIce.Name = "txtSFScuffingIce";
            txtSFScuffingIce.Physical = "";
            txtSFScuffingIce.RangeCheck = false;
            txtSFScuffingIce.RangeCheckWarningText = null;
            txtSFScuffingIce.ReadOnly = false;
            txtSFScuffingIce.ScientificFormat = false;
            txtSFScuffingIce.ShowToolTip = false;
            txtSFScuffingIce.ShowUnit = true;
            txtSFScuffingIce.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
            txtSFScuffingIce.StorageUnit = "";
            txtSFScuffingIce.TabIndex = 26;
            txtSFScuffingIce.Unit = "";
            txtSFScuffingIce.UnitAlignment = UnitAlignment.Right;
            txtSFScuffingIce.UnitOffset = 17;
            txtSFScuffingIce.Value = 0d;
            txtSFScuffingIce.ValueDouble = 0d;
            txtSFScuffingIce.Leave += new EventHandler(txtSFScuffingIce_Leave);
            // 
            // txtSFScuffingFree
            // 
            txtSFScuffingFree.Decimals = 2;
            txtSFScuffingFree.EditWidth = ControlHelper.GetScaledValue(64);
            txtSFScuffingFree.Font = new Font("Verdana", 8.25f);
            txtSFScuffingFree.ForceNumeric = true;
            txtSFScuffingFree.ForeColor = Color.Black;
            txtSFScuffingFree.FormatType = "";
            txtSFScuffingFree.Location = new Point(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(304));
            txtSFScuffingFree.LockNumericInput = false;
            txtSFScuffingFree.Maximum = 0d;
            txtSFScuffingFree.Minimum = 0d;
            txtSFScuffingFree.Name = "txtSFScuffingFree";
            txtSFScuffingFree.Physical = "";
            txtSFScuffingFree.RangeCheck = false;
            txtSFScuffingFree.RangeCheckWarningText = null;
            txtSFScuffingFree.ReadOnly = false;
            txtSFScuffingFree.ScientificFormat = false;
            txtSFScuffingFree.ShowToolTip = false;
            txtSFScuffingFree.ShowUnit = true;
            txtSFScuffingFree.Size = new Size(ControlHelper.GetScaledValue(64), ControlHelper.GetScaledValue(24));
            txtSFScuffingFree.StorageUnit = "";
            txtSFScuffingFree.TabIndex = 25;
            txtSFScuffingFree.Unit = "";
            txtSFScuffingFree.UnitAlignment = UnitAlignment.Right;
            txtSFScuffingFree.UnitOffset = 17;
            txtSFScuffingFree.Value = 0d;
            txtSFScuffingFree.ValueDouble = 0d;
            txtSFScuffingFree.Leave += new EventHandler(txtSFScuffing_Leave);
            // 
            // picGear
            // 
            picGear.ErrorImage = null;
            picGear.Image = Properties.Resources.BevelGear;
            picGear.InitialImage = Properties.Resources.BevelGear;
            picGear.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(313));
            picGear.Name = "picGear";
            picGear.Size = new Size(ControlHelper.GetScaledValue(378), ControlHelper.GetScaledValue(368));
            picGear.TabIndex = 14;
            picGear.TabStop = false;
            // 
            // lblGearType
            // 
            lblGearType.Adjustment = TextAdjustment.Left;
            lblGearType.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(3));
            lblGearType.Name = "lblGearType";
            lblGearType.ShowToolTip = false;
            lblGearType.Size = new Size(ControlHelper.GetScaledValue(266), ControlHelper.GetScaledValue(20));
            lblGearType.String = "Type of gear";
            lblGearType.TabIndex = 7;
            lblGearType.TabStop = false;
            lblGearType.Tooltip = "";
            // 
            // lblCalculationType
            // 
            lblCalculationType.Adjustment = TextAdjustment.Left;
            lblCalculationType.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(29));
            lblCalculationType.Name = "lblCalculationType";
            lblCalculationType.ShowToolTip = false;
            lblCalculationType.Size = new Size(ControlHelper.GetScaledValue(266), ControlHelper.GetScaledValue(20));
            lblCalculationType.String = "Type of calculation";
            lblCalculationType.TabIndex = 8;
            lblCalculationType.TabStop = false;
            lblCalculationType.Tooltip = "";
            // 
            // lblIsObbebexClass
            // 
            lblIsObbebexClass.Adjustment = TextAdjustment.Left;
            lblIsObbebexClass.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(165));
            lblIsObbebexClass.Name = "lblIsObbebexClass";
            lblIsObbebexClass.ShowToolTip = false;
            lblIsObbebexClass.Size = new Size(ControlHelper.GetScaledValue(266), ControlHelper.GetScaledValue(20));
            lblIsObbebexClass.String = "Is MELVENIX Class";
            lblIsObbebexClass.TabIndex = 10;
            lblIsObbebexClass.TabStop = false;
            lblIsObbebexClass.Tooltip = "";
            // 
            // lblSafetyFactors
            // 
            lblSafetyFactors.Adjustment = TextAdjustment.Left;
            lblSafetyFactors.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(165));
            lblSafetyFactors.Name = "lblSafetyFactors";
            lblSafetyFactors.ShowToolTip = false;
            lblSafetyFactors.Size = new Size(ControlHelper.GetScaledValue(266), ControlHelper.GetScaledValue(20));
            lblSafetyFactors.String = "Required safety factors";
            lblSafetyFactors.TabIndex = 10;
            lblSafetyFactors.TabStop = false;
            lblSafetyFactors.Tooltip = "";
            // 
            // lblBoundaryConditions
            // 
            lblBoundaryConditions.Adjustment = TextAdjustment.Left;
            lblBoundaryConditions.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(251));
            lblBoundaryConditions.Name = "nmcpLabel8";
            lblBoundaryConditions.ShowToolTip = false;
            lblBoundaryConditions.Size = new Size(ControlHelper.GetScaledValue(266), ControlHelper.GetScaledValue(20));
            lblBoundaryConditions.String = "Boundary conditions";
            lblBoundaryConditions.TabStop = false;
            lblBoundaryConditions.Tooltip = "";
            // 
            // lblLoadCases
            // 
            lblLoadCases.Location = new Point(ControlHelper.GetScaledValue(397), ControlHelper.GetScaledValue(57));
            lblLoadCases.Name = "lblLoadCases";
            lblLoadCases.Size = new Size(ControlHelper.GetScaledValue(169), ControlHelper.GetScaledValue(43));
            lblLoadCases.TabIndex = 9;
            lblLoadCases.Text = "No. of free water running \r\nload cases";
            // 
            // lblNoteSFScuffing
            // 
            lblNoteSFScuffing.Adjustment = TextAdjustment.Left;
            lblNoteSFScuffing.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(288));
            lblNoteSFScuffing.Name = "lblNoteSFScuffing";
            lblNoteSFScuffing.ShowToolTip = false;
            lblNoteSFScuffing.Size = new Size(ControlHelper.GetScaledValue(560), ControlHelper.GetScaledValue(43));
            lblNoteSFScuffing.String = "Note: Scuffing calculation is performed in the program but it is not required\r\n         by ISO calculation according to RendaFen Pt.4 Ch.4 Sec.2 [2.1.2].";
            lblNoteSFScuffing.TabIndex = 16;
            lblNoteSFScuffing.TabStop = false;
            // 
            // lblStandard
            // 
            lblStandard.Adjustment = TextAdjustment.Left;
            lblStandard.Location = new Point(ControlHelper.GetScaledValue(3), ControlHelper.GetScaledValue(102));
            lblStandard.Name = "lblStandard";
            lblStandard.ShowToolTip = false;
            lblStandard.Size = new Size(ControlHelper.GetScaledValue(266), ControlHelper.GetScaledValue(20));
            lblStandard.String = "Calculation standard";
            lblStandard.TabIndex = 17;
            lblStandard.TabStop = false;
            lblStandard.Tooltip = "";
            // 
            // cmbStandard
            // 
            cmbStandard.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbStandard.FormattingEnabled = true;
            cmbStandard.Location = new Point(ControlHelper.GetScaledValue(400), ControlHelper.GetScaledValue(103));
            cmbStandard.Name = "cmbStandard";
            cmbStandard.Size = new Size(ControlHelper.GetScaledValue(260), ControlHelper.GetScaledValue(24));
            cmbStandard.TabIndex = 3;
            cmbStandard.SelectedIndexChanged += new EventHandler(cmbStandard_SelectedIndexChanged);
            // 
            // lblStandardDesc
            // 
            lblStandardDesc.AutoSize = true;
            lblStandardDesc.Location = new Point(ControlHelper.GetScaledValue(397), ControlHelper.GetScaledValue(137));
            lblStandardDesc.Name = "lblStandardDesc";
            lblStandardDesc.Size = new Size(ControlHelper.GetScaledValue(121), ControlHelper.GetScaledValue(17));
            lblStandardDesc.TabIndex = 20;
            lblStandardDesc.Text = "MELVENIX CG-0036";
            // 
            // lblRuleVersion
            // 
            lblRuleVersion.Adjustment = TextAdjustment.Left;
            lblRuleVersion.AutoSize = true;
            lblRuleVersion.Name = "lblRuleVersion";
            lblRuleVersion.Size = new Size(ControlHelper.GetScaledValue(120), ControlHelper.GetScaledValue(20));
            lblRuleVersion.TabStop = false;
            lblRuleVersion.String = "Rule Version";
            // 
            // cmbRuleVersion
            // 
            cmbRuleVersion.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbRuleVersion.FormattingEnabled = true;
            cmbRuleVersion.Name = "cmbRuleVersion";
            cmbRuleVersion.Size = new Size(ControlHelper.GetScaledValue(260), ControlHelper.GetScaledValue(24));
            cmbRuleVersion.TabIndex = 16;
            cmbRuleVersion.SelectedIndexChanged += new EventHandler(cmbRuleVersion_SelectedIndexChanged);
            // 
            // ckbUseOldRuleVersion
            // 
            ckbUseOldRuleVersion.AutoSize = true;
            ckbUseOldRuleVersion.Name = "ckbUseOldRuleVersion";
            ckbUseOldRuleVersion.Size = new Size(ControlHelper.GetScaledValue(300), ControlHelper.GetScaledValue(24));
            ckbUseOldRuleVersion.Text = "Use old rule version";
            ckbUseOldRuleVersion.Checked = false;
            ckbUseOldRuleVersion.TabIndex = 14;
            ckbUseOldRuleVersion.CheckedChanged += new EventHandler(ckbUseOldRuleVersion_CheckedChanged);
            // 
            // ucGeneral
            // 
            AutoScroll = true;
            BackColor = SystemColors.ControlLightLight;
            Controls.Add(lblStandardDesc);
            Controls.Add(cmbStandard);
            Controls.Add(lblStandard);
            Controls.Add(lblLoadCases);
            Controls.Add(lblIsObbebexClass);
            Controls.Add(lblSafetyFactors);
            Controls.Add(lblBoundaryConditions);
            Controls.Add(lblCalculationType);
            Controls.Add(lblGearType);
            Controls.Add(picGear);
            Controls.Add(chkIsObbebexClass);
            Controls.Add(btnQuestion);
            Controls.Add(btnRuleVersionQuestion);
            Controls.Add(cboSafetyFactors);
            Controls.Add(cboBoundaryConditions);
            Controls.Add(cboCalculationType);
            Controls.Add(cboLoadCases);
            Controls.Add(cboGearType);
            Controls.Add(lblSFScuffingFree);
            Controls.Add(lblSFContactStresses);
            Controls.Add(lblSFScuffingFree);
            Controls.Add(lblSFContactStresses);
            Controls.Add(lblSFToothRoot);
            Controls.Add(lblMainClass);
            Controls.Add(lblIceClass);
            Controls.Add(lblFormulaSF);
            Controls.Add(lblFormulaSH);
            Controls.Add(txtSFToothRoot);
            Controls.Add(txtSFContactStresses);
            Controls.Add(txtSFScuffingFree);
            Controls.Add(txtSFToothRootIce);
            Controls.Add(txtSFContactStressesIce);
            Controls.Add(txtSFScuffingIce);
            Controls.Add(lblNoteSFScuffing);
            Controls.Add(lblRuleVersion);
            Controls.Add(cmbRuleVersion);
            Controls.Add(ckbUseOldRuleVersion);
            Name = "ucGeneral";
            Size = new Size(ControlHelper.GetScaledValue(585), ControlHelper.GetScaledValue(709));
            ((System.ComponentModel.ISupportInitialize)(picGear)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
