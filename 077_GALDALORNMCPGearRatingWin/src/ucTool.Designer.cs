namespace GALDALOR.NMCP.GearRating.Win
{
	partial class ucTool
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbToolAddendum;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbToolTipRadius;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbToolProtuberance;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbRootFilletGrindingNotch;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbGrindingNotchDepth;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbGrindingNotchRadius;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbCutterTeeth;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbCutterAddendum;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbCalculatedTipRelief;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbMeanCalculated;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbEquivalentRelief;
        private System.Windows.Forms.Label lbPinion;
        private System.Windows.Forms.Label lbWheel;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPToolAddendum;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtWToolAddendum;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtWToolTipRadius;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPToolTipRadius;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtWToolProtuberance;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPToolProtuberance;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtWGrindNotchDepth;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPGrindNotchDepth;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtWGrindNotchRadius;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPGrindNotchRadius;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPGearCutterTeeth;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtGearCutterTeeth;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtCutterRadius;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPGearCutterAddMod;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtGearCutterAddMod;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtWToolCrowning;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPToolCrowning;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtWCalculatedEqTipRelief;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPCalculatedEqTipRelief;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtWMeanCalculatedC_aeq;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPMeanCalculatedC_aeq;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtWEqTipRelief;
        private GALDALOR.NMCP.Common.Win.TextBoxNumeric txtPEqTipRelief;
        private System.Windows.Forms.CheckBox chkPRootFilletGrindingNotch;
        private System.Windows.Forms.CheckBox chkWRootFilletGrindingNotch;
        private System.Windows.Forms.ComboBox cboToolModule;
        private System.Windows.Forms.PictureBox picTool;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbToolModule;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbToolCrowning;
        private System.Windows.Forms.Button btnUseCalculated;
        private System.Windows.Forms.Button btnUseMean;
        private System.Windows.Forms.BindingSource dataBindingSource;
        private System.Windows.Forms.CheckBox chkSingleToothCutter;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbIsNonGeneratedWheel;
        private System.Windows.Forms.CheckBox chkIsNonGeneratedGear;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lblHa0Warning;
        private GALDALOR.NMCP.Common.Win.NMCPLabel lbGeneratingMethod;
        private GALDALOR.NMCP.Common.Win.EnumComboBox cmbPGeneratingMethod;
        private GALDALOR.NMCP.Common.Win.EnumComboBox cmbWGeneratingMethod;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
				}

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
            this.lbToolAddendum = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbToolTipRadius = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbToolProtuberance = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbRootFilletGrindingNotch = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbGrindingNotchDepth = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbGrindingNotchRadius = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbCutterTeeth = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbCutterAddendum = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbCalculatedTipRelief = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbMeanCalculated = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbEquivalentRelief = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbPinion = new System.Windows.Forms.Label();
            this.lbWheel = new System.Windows.Forms.Label();
            this.txtPToolAddendum = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.dataBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.txtWToolAddendum = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWToolTipRadius = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPToolTipRadius = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWToolProtuberance = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPToolProtuberance = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWGrindNotchDepth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPGrindNotchDepth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWGrindNotchRadius = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPGrindNotchRadius = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPGearCutterTeeth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtGearCutterTeeth = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtCutterRadius = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPGearCutterAddMod = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtGearCutterAddMod = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWToolCrowning = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPToolCrowning = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWCalculatedEqTipRelief = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPCalculatedEqTipRelief = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWMeanCalculatedC_aeq = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPMeanCalculatedC_aeq = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtWEqTipRelief = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.txtPEqTipRelief = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.chkPRootFilletGrindingNotch = new System.Windows.Forms.CheckBox();
            this.chkWRootFilletGrindingNotch = new System.Windows.Forms.CheckBox();
            this.cboToolModule = new System.Windows.Forms.ComboBox();
            this.lbGeneratingMethod = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.cmbPGeneratingMethod = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.cmbWGeneratingMethod = new GALDALOR.NMCP.Common.Win.EnumComboBox();
            this.picTool = new System.Windows.Forms.PictureBox();
            this.lbToolModule = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.lbToolCrowning = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.btnUseCalculated = new System.Windows.Forms.Button();
            this.btnUseMean = new System.Windows.Forms.Button();
            this.chkSingleToothCutter = new System.Windows.Forms.CheckBox();
            this.lbIsNonGeneratedWheel = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            this.chkIsNonGeneratedGear = new System.Windows.Forms.CheckBox();
            this.lblHa0Warning = new GALDALOR.NMCP.Common.Win.NMCPLabel();
            ((System.ComponentModel.ISupportInitialize)(this.dataBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTool)).BeginInit();
            this.SuspendLayout();
            // 
            // lbToolAddendum
            // 
            this.lbToolAddendum.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbToolAddendum.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(18));
            this.lbToolAddendum.Name = "lbToolAddendum";
            this.lbToolAddendum.ShowToolTip = false;
            this.lbToolAddendum.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(390), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbToolAddendum.String = "Addendum of tool, h|3a0|1 (ref. to m|3n|1)";
            this.lbToolAddendum.TabIndex = 33;
            this.lbToolAddendum.TabStop = false;
            this.lbToolAddendum.Tooltip = "";
            // 
            // lbToolTipRadius
            // 
            this.lbToolTipRadius.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbToolTipRadius.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(45));
            this.lbToolTipRadius.Name = "lbToolTipRadius";
            this.lbToolTipRadius.ShowToolTip = false;
            this.lbToolTipRadius.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(390), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbToolTipRadius.String = "Tip radius of tool, |2r|3a0|1 (ref. to m|3n|1)";
            this.lbToolTipRadius.TabIndex = 34;
            this.lbToolTipRadius.TabStop = false;
            this.lbToolTipRadius.Tooltip = "";
            // 
            // lbToolProtuberance
            // 
            this.lbToolProtuberance.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbToolProtuberance.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(72));
            this.lbToolProtuberance.Name = "lbToolProtuberance";
            this.lbToolProtuberance.ShowToolTip = false;
            this.lbToolProtuberance.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(493), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbToolProtuberance.String = "Protuberance of tool (minus grinding stock), S|3pr|1 (ref. to m|3n|1)";
            this.lbToolProtuberance.TabIndex = 35;
            this.lbToolProtuberance.TabStop = false;
            this.lbToolProtuberance.Tooltip = "";
            // 
            // lbRootFilletGrindingNotch
            // 
            this.lbRootFilletGrindingNotch.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbRootFilletGrindingNotch.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(99));
            this.lbRootFilletGrindingNotch.Name = "lbRootFilletGrindingNotch";
            this.lbRootFilletGrindingNotch.ShowToolTip = false;
            this.lbRootFilletGrindingNotch.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(390), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbRootFilletGrindingNotch.String = "There is a grinding notch in the root fillet";
            this.lbRootFilletGrindingNotch.TabIndex = 36;
            this.lbRootFilletGrindingNotch.TabStop = false;
            this.lbRootFilletGrindingNotch.Tooltip = "";
            // 
            // lbGrindingNotchDepth
            // 
            this.lbGrindingNotchDepth.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbGrindingNotchDepth.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(126));
            this.lbGrindingNotchDepth.Name = "lbGrindingNotchDepth";
            this.lbGrindingNotchDepth.ShowToolTip = false;
            this.lbGrindingNotchDepth.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(390), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbGrindingNotchDepth.String = "Depth of grinding notch, t|3g";
            this.lbGrindingNotchDepth.TabIndex = 37;
            this.lbGrindingNotchDepth.TabStop = false;
            this.lbGrindingNotchDepth.Tooltip = "";
            // 
            // lbGrindingNotchRadius
            // 
            this.lbGrindingNotchRadius.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbGrindingNotchRadius.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(153));
            this.lbGrindingNotchRadius.Name = "lbGrindingNotchRadius";
            this.lbGrindingNotchRadius.ShowToolTip = false;
            this.lbGrindingNotchRadius.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(390), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbGrindingNotchRadius.String = "Radius of grinding notch, |2r|3g";
            this.lbGrindingNotchRadius.TabIndex = 38;
            this.lbGrindingNotchRadius.TabStop = false;
            this.lbGrindingNotchRadius.Tooltip = "";
            // 
            // lbCutterTeeth
            // 
            this.lbCutterTeeth.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbCutterTeeth.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(180));
            this.lbCutterTeeth.Name = "lbCutterTeeth";
            this.lbCutterTeeth.ShowToolTip = false;
            this.lbCutterTeeth.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(390), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbCutterTeeth.String = "Number of teeth of gear cutter, z|30";
            this.lbCutterTeeth.TabIndex = 39;
            this.lbCutterTeeth.TabStop = false;
            this.lbCutterTeeth.Tooltip = "";
            // 
            // lbCutterAddendum
            // 
            this.lbCutterAddendum.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbCutterAddendum.Location = new System.Drawing.Point(0, GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(207));
            this.lbCutterAddendum.Name = "lbCutterAddendum";
            this.lbCutterAddendum.ShowToolTip = false;
            this.lbCutterAddendum.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(390), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbCutterAddendum.String = "Addendum modification of gear cutter, x|30";
            this.lbCutterAddendum.TabIndex = 40;
            this.lbCutterAddendum.TabStop = false;
            this.lbCutterAddendum.Tooltip = "";
            // 
            // lbCalculatedTipRelief
            // 
            this.lbCalculatedTipRelief.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbCalculatedTipRelief.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(261));
            this.lbCalculatedTipRelief.Name = "lbCalculatedTipRelief";
            this.lbCalculatedTipRelief.ShowToolTip = false;
            this.lbCalculatedTipRelief.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(390), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbCalculatedTipRelief.String = "Calculated equivalent tip relief C|3aeq";
            this.lbCalculatedTipRelief.TabIndex = 42;
            this.lbCalculatedTipRelief.TabStop = false;
            this.lbCalculatedTipRelief.Tooltip = "";
            // 
            // lbMeanCalculated
            // 
            this.lbMeanCalculated.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbMeanCalculated.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(288));
            this.lbMeanCalculated.Name = "lbMeanCalculated";
            this.lbMeanCalculated.ShowToolTip = false;
            this.lbMeanCalculated.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(390), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbMeanCalculated.String = "Mean of calculated C|3aeq";
            this.lbMeanCalculated.TabIndex = 43;
            this.lbMeanCalculated.TabStop = false;
            this.lbMeanCalculated.Tooltip = "";
            // 
            // lbEquivalentRelief
            // 
            this.lbEquivalentRelief.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbEquivalentRelief.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(315));
            this.lbEquivalentRelief.Name = "lbEquivalentRelief";
            this.lbEquivalentRelief.ShowToolTip = false;
            this.lbEquivalentRelief.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(390), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbEquivalentRelief.String = "Equivalent tip relief C|3aeq|1 to be used";
            this.lbEquivalentRelief.TabIndex = 44;
            this.lbEquivalentRelief.TabStop = false;
            this.lbEquivalentRelief.Tooltip = "";
            // 
            // lbPinion
            // 
            this.lbPinion.AutoSize = true;
            this.lbPinion.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(514), 0);
            this.lbPinion.Name = "lbPinion";
            this.lbPinion.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(47), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(17));
            this.lbPinion.TabIndex = 29;
            this.lbPinion.Text = "Pinion";
            // 
            // lbWheel
            // 
            this.lbWheel.AutoSize = true;
            this.lbWheel.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(656), 0);
            this.lbWheel.Name = "lbWheel";
            this.lbWheel.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(48), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(17));
            this.lbWheel.TabIndex = 30;
            this.lbWheel.Text = "Wheel";
            // 
            // txtPToolAddendum
            // 
            this.txtPToolAddendum.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PToolAddendum", true));
            this.txtPToolAddendum.Decimals = 3;
            this.txtPToolAddendum.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtPToolAddendum.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPToolAddendum.ForceNumeric = true;
            this.txtPToolAddendum.ForeColor = System.Drawing.Color.Black;
            this.txtPToolAddendum.FormatType = "";
            this.txtPToolAddendum.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(502), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(18));
            this.txtPToolAddendum.LockNumericInput = false;
            this.txtPToolAddendum.Maximum = 0.0D;
            this.txtPToolAddendum.Minimum = 0.0D;
            this.txtPToolAddendum.Name = "txtPToolAddendum";
            this.txtPToolAddendum.Physical = "";
            this.txtPToolAddendum.RangeCheck = false;
            this.txtPToolAddendum.RangeCheckWarningText = null;
            this.txtPToolAddendum.ReadOnly = false;
            this.txtPToolAddendum.ScientificFormat = false;
            this.txtPToolAddendum.ShowToolTip = false;
            this.txtPToolAddendum.ShowUnit = true;
            this.txtPToolAddendum.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtPToolAddendum.StorageUnit = "";
            this.txtPToolAddendum.TabIndex = 2;
            this.txtPToolAddendum.Unit = "";
            this.txtPToolAddendum.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPToolAddendum.UnitOffset = 17;
            this.txtPToolAddendum.Value = 0D;
            this.txtPToolAddendum.ValueDouble = 0D;
            this.txtPToolAddendum.Leave += new System.EventHandler(this.txtPToolAddendum_Leave);
            // 
            // dataBindingSource
            // 
            this.dataBindingSource.DataSource = typeof(GALDALOR.NMCP.GearRating.Model.Data);
            // 
            // txtWToolAddendum
            // 
            this.txtWToolAddendum.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WToolAddendum", true));
            this.txtWToolAddendum.Decimals = 3;
            this.txtWToolAddendum.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtWToolAddendum.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWToolAddendum.ForceNumeric = true;
            this.txtWToolAddendum.ForeColor = System.Drawing.Color.Black;
            this.txtWToolAddendum.FormatType = "";
            this.txtWToolAddendum.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(644), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(18));
            this.txtWToolAddendum.LockNumericInput = false;
            this.txtWToolAddendum.Maximum = 0.0D;
            this.txtWToolAddendum.Minimum = 0.0D;
            this.txtWToolAddendum.Name = "txtWToolAddendum";
            this.txtWToolAddendum.Physical = "";
            this.txtWToolAddendum.RangeCheck = false;
            this.txtWToolAddendum.RangeCheckWarningText = null;
            this.txtWToolAddendum.ReadOnly = false;
            this.txtWToolAddendum.ScientificFormat = false;
            this.txtWToolAddendum.ShowToolTip = false;
            this.txtWToolAddendum.ShowUnit = true;
            this.txtWToolAddendum.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtWToolAddendum.StorageUnit = "";
            this.txtWToolAddendum.TabIndex = 3;
            this.txtWToolAddendum.Unit = "";
            this.txtWToolAddendum.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtWToolAddendum.UnitOffset = 17;
            this.txtWToolAddendum.Value = 0D;
            this.txtWToolAddendum.ValueDouble = 0D;
            this.txtWToolAddendum.Leave += new System.EventHandler(this.txtWToolAddendum_Leave);
            // 
            // txtWToolTipRadius
            // 
            this.txtWToolTipRadius.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WToolTipRadius", true));
            this.txtWToolTipRadius.Decimals = 3;
            this.txtWToolTipRadius.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtWToolTipRadius.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWToolTipRadius.ForceNumeric = true;
            this.txtWToolTipRadius.ForeColor = System.Drawing.Color.Black;
            this.txtWToolTipRadius.FormatType = "";
            this.txtWToolTipRadius.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(644), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(45));
            this.txtWToolTipRadius.LockNumericInput = false;
            this.txtWToolTipRadius.Maximum = 0.0D;
            this.txtWToolTipRadius.Minimum = 0.0D;
            this.txtWToolTipRadius.Name = "txtWToolTipRadius";
            this.txtWToolTipRadius.Physical = "";
            this.txtWToolTipRadius.RangeCheck = false;
            this.txtWToolTipRadius.RangeCheckWarningText = null;
            this.txtWToolTipRadius.ReadOnly = false;
            this.txtWToolTipRadius.ScientificFormat = false;
            this.txtWToolTipRadius.ShowToolTip = false;
            this.txtWToolTipRadius.ShowUnit = true;
            this.txtWToolTipRadius.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtWToolTipRadius.StorageUnit = "";
            this.txtWToolTipRadius.TabIndex = 5;
            this.txtWToolTipRadius.Unit = "";
            this.txtWToolTipRadius.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtWToolTipRadius.UnitOffset = 17;
            this.txtWToolTipRadius.Value = 0D;
            this.txtWToolTipRadius.ValueDouble = 0D;
            this.txtWToolTipRadius.Leave += new System.EventHandler(this.txtWToolTipRadius_Leave);
            // 
            // txtPToolTipRadius
            // 
            this.txtPToolTipRadius.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PToolTipRadius", true));
            this.txtPToolTipRadius.Decimals = 3;
            this.txtPToolTipRadius.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtPToolTipRadius.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPToolTipRadius.ForceNumeric = true;
            this.txtPToolTipRadius.ForeColor = System.Drawing.Color.Black;
            this.txtPToolTipRadius.FormatType = "";
            this.txtPToolTipRadius.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(502), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(45));
            this.txtPToolTipRadius.LockNumericInput = false;
            this.txtPToolTipRadius.Maximum = 0.0D;
            this.txtPToolTipRadius.Minimum = 0.0D;
            this.txtPToolTipRadius.Name = "txtPToolTipRadius";
            this.txtPToolTipRadius.Physical = "";
            this.txtPToolTipRadius.RangeCheck = false;
            this.txtPToolTipRadius.RangeCheckWarningText = null;
            this.txtPToolTipRadius.ReadOnly = false;
            this.txtPToolTipRadius.ScientificFormat = false;
            this.txtPToolTipRadius.ShowToolTip = false;
            this.txtPToolTipRadius.ShowUnit = true;
            this.txtPToolTipRadius.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtPToolTipRadius.StorageUnit = "";
            this.txtPToolTipRadius.TabIndex = 4;
            this.txtPToolTipRadius.Unit = "";
            this.txtPToolTipRadius.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPToolTipRadius.UnitOffset = 17;
            this.txtPToolTipRadius.Value = 0D;
            this.txtPToolTipRadius.ValueDouble = 0D;
            this.txtPToolTipRadius.Leave += new System.EventHandler(this.txtPToolTipRadius_Leave);
            // 
            // txtWToolProtuberance
            // 
            this.txtWToolProtuberance.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WToolProtuberance", true));
            this.txtWToolProtuberance.Decimals = 3;
            this.txtWToolProtuberance.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtWToolProtuberance.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWToolProtuberance.ForceNumeric = true;
            this.txtWToolProtuberance.ForeColor = System.Drawing.Color.Black;
            this.txtWToolProtuberance.FormatType = "";
            this.txtWToolProtuberance.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(644), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(72));
            this.txtWToolProtuberance.LockNumericInput = false;
            this.txtWToolProtuberance.Maximum = 0.0D;
            this.txtWToolProtuberance.Minimum = 0.0D;
            this.txtWToolProtuberance.Name = "txtWToolProtuberance";
            this.txtWToolProtuberance.Physical = "";
            this.txtWToolProtuberance.RangeCheck = false;
            this.txtWToolProtuberance.RangeCheckWarningText = null;
            this.txtWToolProtuberance.ReadOnly = false;
            this.txtWToolProtuberance.ScientificFormat = false;
            this.txtWToolProtuberance.ShowToolTip = false;
            this.txtWToolProtuberance.ShowUnit = true;
            this.txtWToolProtuberance.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtWToolProtuberance.StorageUnit = "";
            this.txtWToolProtuberance.TabIndex = 7;
            this.txtWToolProtuberance.Unit = "";
            this.txtWToolProtuberance.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtWToolProtuberance.UnitOffset = 17;
            this.txtWToolProtuberance.Value = 0D;
            this.txtWToolProtuberance.ValueDouble = 0D;
            this.txtWToolProtuberance.Leave += new System.EventHandler(this.txtWToolProtuberance_Leave);
            // 
            // txtPToolProtuberance
            // 
            this.txtPToolProtuberance.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PToolProtuberance", true));
            this.txtPToolProtuberance.Decimals = 3;
            this.txtPToolProtuberance.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtPToolProtuberance.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPToolProtuberance.ForceNumeric = true;
            this.txtPToolProtuberance.ForeColor = System.Drawing.Color.Black;
            this.txtPToolProtuberance.FormatType = "";
            this.txtPToolProtuberance.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(502), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(72));
            this.txtPToolProtuberance.LockNumericInput = false;
            this.txtPToolProtuberance.Maximum = 0.0D;
            this.txtPToolProtuberance.Minimum = 0.0D;
            this.txtPToolProtuberance.Name = "txtPToolProtuberance";
            this.txtPToolProtuberance.Physical = "";
            this.txtPToolProtuberance.RangeCheck = false;
            this.txtPToolProtuberance.RangeCheckWarningText = null;
            this.txtPToolProtuberance.ReadOnly = false;
            this.txtPToolProtuberance.ScientificFormat = false;
            this.txtPToolProtuberance.ShowToolTip = false;
            this.txtPToolProtuberance.ShowUnit = true;
            this.txtPToolProtuberance.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtPToolProtuberance.StorageUnit = "";
            this.txtPToolProtuberance.TabIndex = 6;
            this.txtPToolProtuberance.Unit = "";
            this.txtPToolProtuberance.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPToolProtuberance.UnitOffset = 17;
            this.txtPToolProtuberance.Value = 0D;
            this.txtPToolProtuberance.ValueDouble = 0D;
            this.txtPToolProtuberance.Leave += new System.EventHandler(this.txtPToolProtuberance_Leave);
            // 
            // txtWGrindNotchDepth
            // 
            this.txtWGrindNotchDepth.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WGrindingNotchDepth", true));
            this.txtWGrindNotchDepth.Decimals = 3;
            this.txtWGrindNotchDepth.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtWGrindNotchDepth.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWGrindNotchDepth.ForceNumeric = true;
            this.txtWGrindNotchDepth.ForeColor = System.Drawing.Color.Black;
            this.txtWGrindNotchDepth.FormatType = "";
            this.txtWGrindNotchDepth.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(644), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(126));
            this.txtWGrindNotchDepth.LockNumericInput = false;
            this.txtWGrindNotchDepth.Maximum = 0.0D;
            this.txtWGrindNotchDepth.Minimum = 0.0D;
            this.txtWGrindNotchDepth.Name = "txtWGrindNotchDepth";
            this.txtWGrindNotchDepth.Physical = "Length";
            this.txtWGrindNotchDepth.RangeCheck = false;
            this.txtWGrindNotchDepth.RangeCheckWarningText = null;
            this.txtWGrindNotchDepth.ReadOnly = true;
            this.txtWGrindNotchDepth.ScientificFormat = false;
            this.txtWGrindNotchDepth.ShowToolTip = false;
            this.txtWGrindNotchDepth.ShowUnit = true;
            this.txtWGrindNotchDepth.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(117), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtWGrindNotchDepth.StorageUnit = "mm";
            this.txtWGrindNotchDepth.TabIndex = 11;
            this.txtWGrindNotchDepth.Unit = "mm";
            this.txtWGrindNotchDepth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtWGrindNotchDepth.UnitOffset = 17;
            this.txtWGrindNotchDepth.Value = 0D;
            this.txtWGrindNotchDepth.ValueDouble = 0D;
            this.txtWGrindNotchDepth.Leave += new System.EventHandler(this.txtWGrindNotchDepth_Leave);
            // 
            // txtPGrindNotchDepth
            // 
            this.txtPGrindNotchDepth.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PGrindingNotchDepth", true));
            this.txtPGrindNotchDepth.Decimals = 3;
            this.txtPGrindNotchDepth.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtPGrindNotchDepth.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPGrindNotchDepth.ForceNumeric = true;
            this.txtPGrindNotchDepth.ForeColor = System.Drawing.Color.Black;
            this.txtPGrindNotchDepth.FormatType = "";
            this.txtPGrindNotchDepth.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(502), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(126));
            this.txtPGrindNotchDepth.LockNumericInput = false;
            this.txtPGrindNotchDepth.Maximum = 0.0D;
            this.txtPGrindNotchDepth.Minimum = 0.0D;
            this.txtPGrindNotchDepth.Name = "txtPGrindNotchDepth";
            this.txtPGrindNotchDepth.Physical = "Length";
            this.txtPGrindNotchDepth.RangeCheck = false;
            this.txtPGrindNotchDepth.RangeCheckWarningText = null;
            this.txtPGrindNotchDepth.ReadOnly = true;
            this.txtPGrindNotchDepth.ScientificFormat = false;
            this.txtPGrindNotchDepth.ShowToolTip = false;
            this.txtPGrindNotchDepth.ShowUnit = true;
            this.txtPGrindNotchDepth.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtPGrindNotchDepth.StorageUnit = "mm";
            this.txtPGrindNotchDepth.TabIndex = 10;
            this.txtPGrindNotchDepth.Unit = "mm";
            this.txtPGrindNotchDepth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPGrindNotchDepth.UnitOffset = 17;
            this.txtPGrindNotchDepth.Value = 0D;
            this.txtPGrindNotchDepth.ValueDouble = 0D;
            this.txtPGrindNotchDepth.Leave += new System.EventHandler(this.txtPGrindNotchDepth_Leave);
            // 
            // txtWGrindNotchRadius
            // 
            this.txtWGrindNotchRadius.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WGrindingNotchRadius", true));
            this.txtWGrindNotchRadius.Decimals = 3;
            this.txtWGrindNotchRadius.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtWGrindNotchRadius.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWGrindNotchRadius.ForceNumeric = true;
            this.txtWGrindNotchRadius.ForeColor = System.Drawing.Color.Black;
            this.txtWGrindNotchRadius.FormatType = "";
            this.txtWGrindNotchRadius.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(644), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(153));
            this.txtWGrindNotchRadius.LockNumericInput = false;
            this.txtWGrindNotchRadius.Maximum = 0.0D;
            this.txtWGrindNotchRadius.Minimum = 0.0D;
            this.txtWGrindNotchRadius.Name = "txtWGrindNotchRadius";
            this.txtWGrindNotchRadius.Physical = "Length";
            this.txtWGrindNotchRadius.RangeCheck = false;
            this.txtWGrindNotchRadius.RangeCheckWarningText = null;
            this.txtWGrindNotchRadius.ReadOnly = true;
            this.txtWGrindNotchRadius.ScientificFormat = false;
            this.txtWGrindNotchRadius.ShowToolTip = false;
            this.txtWGrindNotchRadius.ShowUnit = true;
            this.txtWGrindNotchRadius.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(117), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtWGrindNotchRadius.StorageUnit = "mm";
            this.txtWGrindNotchRadius.TabIndex = 13;
            this.txtWGrindNotchRadius.Unit = "mm";
            this.txtWGrindNotchRadius.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtWGrindNotchRadius.UnitOffset = 17;
            this.txtWGrindNotchRadius.Value = 0D;
            this.txtWGrindNotchRadius.ValueDouble = 0D;
            this.txtWGrindNotchRadius.Leave += new System.EventHandler(this.txtWGrindNotchRadius_Leave);
            // 
            // txtPGrindNotchRadius
            // 
            this.txtPGrindNotchRadius.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PGrindingNotchRadius", true));
            this.txtPGrindNotchRadius.Decimals = 3;
            this.txtPGrindNotchRadius.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtPGrindNotchRadius.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPGrindNotchRadius.ForceNumeric = true;
            this.txtPGrindNotchRadius.ForeColor = System.Drawing.Color.Black;
            this.txtPGrindNotchRadius.FormatType = "";
            this.txtPGrindNotchRadius.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(502), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(153));
            this.txtPGrindNotchRadius.LockNumericInput = false;
            this.txtPGrindNotchRadius.Maximum = 0.0D;
            this.txtPGrindNotchRadius.Minimum = 0.0D;
            this.txtPGrindNotchRadius.Name = "txtPGrindNotchRadius";
            this.txtPGrindNotchRadius.Physical = "Length";
            this.txtPGrindNotchRadius.RangeCheck = false;
            this.txtPGrindNotchRadius.RangeCheckWarningText = null;
            this.txtPGrindNotchRadius.ReadOnly = true;
            this.txtPGrindNotchRadius.ScientificFormat = false;
            this.txtPGrindNotchRadius.ShowToolTip = false;
            this.txtPGrindNotchRadius.ShowUnit = true;
            this.txtPGrindNotchRadius.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtPGrindNotchRadius.StorageUnit = "mm";
            this.txtPGrindNotchRadius.TabIndex = 12;
            this.txtPGrindNotchRadius.Unit = "mm";
            this.txtPGrindNotchRadius.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPGrindNotchRadius.UnitOffset = 17;
            this.txtPGrindNotchRadius.Value = 0D;
            this.txtPGrindNotchRadius.ValueDouble = 0D;
            this.txtPGrindNotchRadius.Leave += new System.EventHandler(this.txtPGrindNotchRadius_Leave);
            // 
            // txtPGearCutterTeeth
            // 
            this.txtPGearCutterTeeth.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PCutterTeeth", true));
            this.txtPGearCutterTeeth.Decimals = 0;
            this.txtPGearCutterTeeth.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtPGearCutterTeeth.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPGearCutterTeeth.ForceNumeric = true;
            this.txtPGearCutterTeeth.ForeColor = System.Drawing.Color.Black;
            this.txtPGearCutterTeeth.FormatType = "";
            this.txtPGearCutterTeeth.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(644), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(180));
            this.txtPGearCutterTeeth.LockNumericInput = false;
            this.txtPGearCutterTeeth.Maximum = 0.0D;
            this.txtPGearCutterTeeth.Minimum = 0.0D;
            this.txtPGearCutterTeeth.Name = "txtPGearCutterTeeth";
            this.txtPGearCutterTeeth.Physical = "";
            this.txtPGearCutterTeeth.RangeCheck = false;
            this.txtPGearCutterTeeth.RangeCheckWarningText = null;
            this.txtPGearCutterTeeth.ReadOnly = false;
            this.txtPGearCutterTeeth.ScientificFormat = false;
            this.txtPGearCutterTeeth.ShowToolTip = false;
            this.txtPGearCutterTeeth.ShowUnit = true;
            this.txtPGearCutterTeeth.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtPGearCutterTeeth.StorageUnit = "";
            this.txtPGearCutterTeeth.TabIndex = 15;
            this.txtPGearCutterTeeth.Unit = "";
            this.txtPGearCutterTeeth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPGearCutterTeeth.UnitOffset = 17;
            this.txtPGearCutterTeeth.Value = 0D;
            this.txtPGearCutterTeeth.ValueDouble = 0D;
            this.txtPGearCutterTeeth.Leave += new System.EventHandler(this.txtPGearCutterTeeth_Leave);
            // 
            // txtGearCutterTeeth
            // 
            this.txtGearCutterTeeth.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WCutterTeeth", true));
            this.txtGearCutterTeeth.Decimals = 0;
            this.txtGearCutterTeeth.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtGearCutterTeeth.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtGearCutterTeeth.ForceNumeric = true;
            this.txtGearCutterTeeth.ForeColor = System.Drawing.Color.Black;
            this.txtGearCutterTeeth.FormatType = "";
            this.txtGearCutterTeeth.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(644), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(180));
            this.txtGearCutterTeeth.LockNumericInput = false;
            this.txtGearCutterTeeth.Maximum = 0.0D;
            this.txtGearCutterTeeth.Minimum = 0.0D;
            this.txtGearCutterTeeth.Name = "txtGearCutterTeeth";
            this.txtGearCutterTeeth.Physical = "";
            this.txtGearCutterTeeth.RangeCheck = false;
            this.txtGearCutterTeeth.RangeCheckWarningText = null;
            this.txtGearCutterTeeth.ReadOnly = false;
            this.txtGearCutterTeeth.ScientificFormat = false;
            this.txtGearCutterTeeth.ShowToolTip = false;
            this.txtGearCutterTeeth.ShowUnit = true;
            this.txtGearCutterTeeth.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtGearCutterTeeth.StorageUnit = "";
            this.txtGearCutterTeeth.TabIndex = 15;
            this.txtGearCutterTeeth.Unit = "";
            this.txtGearCutterTeeth.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtGearCutterTeeth.UnitOffset = 17;
            this.txtGearCutterTeeth.Value = 0D;
            this.txtGearCutterTeeth.ValueDouble = 0D;
            this.txtGearCutterTeeth.Leave += new System.EventHandler(this.txtGearCutterTeeth_Leave);
            // 
            // txtCutterRadius
            // 
            this.txtCutterRadius.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "CutterRadius", true));
            this.txtCutterRadius.Decimals = 0;
            this.txtCutterRadius.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtCutterRadius.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtCutterRadius.ForceNumeric = true;
            this.txtCutterRadius.ForeColor = System.Drawing.Color.Black;
            this.txtCutterRadius.FormatType = "";
            this.txtCutterRadius.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(566), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(342));
            this.txtCutterRadius.LockNumericInput = false;
            this.txtCutterRadius.Maximum = 0.0D;
            this.txtCutterRadius.Minimum = 0.0D;
            this.txtCutterRadius.Name = "txtCutterRadius";
            this.txtCutterRadius.Physical = "";
            this.txtCutterRadius.RangeCheck = false;
            this.txtCutterRadius.RangeCheckWarningText = null;
            this.txtCutterRadius.ReadOnly = false;
            this.txtCutterRadius.ScientificFormat = false;
            this.txtCutterRadius.ShowToolTip = false;
            this.txtCutterRadius.ShowUnit = true;
            this.txtCutterRadius.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtCutterRadius.StorageUnit = "";
            this.txtCutterRadius.TabIndex = 0;
            this.txtCutterRadius.Unit = "";
            this.txtCutterRadius.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtCutterRadius.UnitOffset = 17;
            this.txtCutterRadius.Value = 0D;
            this.txtCutterRadius.ValueDouble = 0D;
            this.txtCutterRadius.Leave += new System.EventHandler(this.txtCutterRadius_Leave);
            // 
            // txtPGearCutterAddMod
            // 
            this.txtPGearCutterAddMod.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PCutterAddendum", true));
            this.txtPGearCutterAddMod.Decimals = 3;
            this.txtPGearCutterAddMod.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtPGearCutterAddMod.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPGearCutterAddMod.ForceNumeric = true;
            this.txtPGearCutterAddMod.ForeColor = System.Drawing.Color.Black;
            this.txtPGearCutterAddMod.FormatType = "";
            this.txtPGearCutterAddMod.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(644), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(207));
            this.txtPGearCutterAddMod.LockNumericInput = false;
            this.txtPGearCutterAddMod.Maximum = 0.0D;
            this.txtPGearCutterAddMod.Minimum = 0.0D;
            this.txtPGearCutterAddMod.Name = "txtPGearCutterAddMod";
            this.txtPGearCutterAddMod.Physical = "";
            this.txtPGearCutterAddMod.RangeCheck = false;
            this.txtPGearCutterAddMod.RangeCheckWarningText = null;
            this.txtPGearCutterAddMod.ReadOnly = false;
            this.txtPGearCutterAddMod.ScientificFormat = false;
            this.txtPGearCutterAddMod.ShowToolTip = false;
            this.txtPGearCutterAddMod.ShowUnit = true;
            this.txtPGearCutterAddMod.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtPGearCutterAddMod.StorageUnit = "";
            this.txtPGearCutterAddMod.TabIndex = 16;
            this.txtPGearCutterAddMod.Unit = "";
            this.txtPGearCutterAddMod.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPGearCutterAddMod.UnitOffset = 17;
            this.txtPGearCutterAddMod.Value = 0D;
            this.txtPGearCutterAddMod.ValueDouble = 0D;
            this.txtPGearCutterAddMod.Leave += new System.EventHandler(this.txtPGearCutterAddMod_Leave);
            // 
            // txtGearCutterAddMod
            // 
            this.txtGearCutterAddMod.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WCutterAddendum", true));
            this.txtGearCutterAddMod.Decimals = 3;
            this.txtGearCutterAddMod.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtGearCutterAddMod.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtGearCutterAddMod.ForceNumeric = true;
            this.txtGearCutterAddMod.ForeColor = System.Drawing.Color.Black;
            this.txtGearCutterAddMod.FormatType = "";
            this.txtGearCutterAddMod.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(644), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(207));
            this.txtGearCutterAddMod.LockNumericInput = false;
            this.txtGearCutterAddMod.Maximum = 0.0D;
            this.txtGearCutterAddMod.Minimum = 0.0D;
            this.txtGearCutterAddMod.Name = "txtGearCutterAddMod";
            this.txtGearCutterAddMod.Physical = "";
            this.txtGearCutterAddMod.RangeCheck = false;
            this.txtGearCutterAddMod.RangeCheckWarningText = null;
            this.txtGearCutterAddMod.ReadOnly = false;
            this.txtGearCutterAddMod.ScientificFormat = false;
            this.txtGearCutterAddMod.ShowToolTip = false;
            this.txtGearCutterAddMod.ShowUnit = true;
            this.txtGearCutterAddMod.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtGearCutterAddMod.StorageUnit = "";
            this.txtGearCutterAddMod.TabIndex = 16;
            this.txtGearCutterAddMod.Unit = "";
            this.txtGearCutterAddMod.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtGearCutterAddMod.UnitOffset = 17;
            this.txtGearCutterAddMod.Value = 0D;
            this.txtGearCutterAddMod.ValueDouble = 0D;
            this.txtGearCutterAddMod.Leave += new System.EventHandler(this.txtGearCutterAddMod_Leave);
            // 
            // txtWToolCrowning
            // 
            this.txtWToolCrowning.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WToolCrowning", true));
            this.txtWToolCrowning.Decimals = 3;
            this.txtWToolCrowning.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtWToolCrowning.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWToolCrowning.ForceNumeric = true;
            this.txtWToolCrowning.ForeColor = System.Drawing.Color.Black;
            this.txtWToolCrowning.FormatType = "";
            this.txtWToolCrowning.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(644), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(234));
            this.txtWToolCrowning.LockNumericInput = false;
            this.txtWToolCrowning.Maximum = 0.0D;
            this.txtWToolCrowning.Minimum = 0.0D;
            this.txtWToolCrowning.Name = "txtWToolCrowning";
            this.txtWToolCrowning.Physical = "";
            this.txtWToolCrowning.RangeCheck = false;
            this.txtWToolCrowning.RangeCheckWarningText = null;
            this.txtWToolCrowning.ReadOnly = false;
            this.txtWToolCrowning.ScientificFormat = false;
            this.txtWToolCrowning.ShowToolTip = false;
            this.txtWToolCrowning.ShowUnit = true;
            this.txtWToolCrowning.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtWToolCrowning.StorageUnit = "";
            this.txtWToolCrowning.TabIndex = 18;
            this.txtWToolCrowning.Unit = "";
            this.txtWToolCrowning.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtWToolCrowning.UnitOffset = 17;
            this.txtWToolCrowning.Value = 0D;
            this.txtWToolCrowning.ValueDouble = 0D;
            this.txtWToolCrowning.Leave += new System.EventHandler(this.txtWToolCrowning_Leave);
            // 
            // txtPToolCrowning
            // 
            this.txtPToolCrowning.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PToolCrowning", true));
            this.txtPToolCrowning.Decimals = 3;
            this.txtPToolCrowning.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtPToolCrowning.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPToolCrowning.ForceNumeric = true;
            this.txtPToolCrowning.ForeColor = System.Drawing.Color.Black;
            this.txtPToolCrowning.FormatType = "";
            this.txtPToolCrowning.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(502), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(234));
            this.txtPToolCrowning.LockNumericInput = false;
            this.txtPToolCrowning.Maximum = 0.0D;
            this.txtPToolCrowning.Minimum = 0.0D;
            this.txtPToolCrowning.Name = "txtPToolCrowning";
            this.txtPToolCrowning.Physical = "";
            this.txtPToolCrowning.RangeCheck = false;
            this.txtPToolCrowning.RangeCheckWarningText = null;
            this.txtPToolCrowning.ReadOnly = false;
            this.txtPToolCrowning.ScientificFormat = false;
            this.txtPToolCrowning.ShowToolTip = false;
            this.txtPToolCrowning.ShowUnit = true;
            this.txtPToolCrowning.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtPToolCrowning.StorageUnit = "";
            this.txtPToolCrowning.TabIndex = 17;
            this.txtPToolCrowning.Unit = "";
            this.txtPToolCrowning.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPToolCrowning.UnitOffset = 17;
            this.txtPToolCrowning.Value = 0D;
            this.txtPToolCrowning.ValueDouble = 0D;
            this.txtPToolCrowning.Leave += new System.EventHandler(this.txtPToolCrowning_Leave);
            // 
            // txtWCalculatedEqTipRelief
            // 
            this.txtWCalculatedEqTipRelief.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WCaCalc", true));
            this.txtWCalculatedEqTipRelief.Decimals = 2;
            this.txtWCalculatedEqTipRelief.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtWCalculatedEqTipRelief.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWCalculatedEqTipRelief.ForceNumeric = true;
            this.txtWCalculatedEqTipRelief.ForeColor = System.Drawing.Color.Black;
            this.txtWCalculatedEqTipRelief.FormatType = "";
            this.txtWCalculatedEqTipRelief.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(644), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(261));
            this.txtWCalculatedEqTipRelief.LockNumericInput = false;
            this.txtWCalculatedEqTipRelief.Maximum = 0.0D;
            this.txtWCalculatedEqTipRelief.Minimum = 0.0D;
            this.txtWCalculatedEqTipRelief.Name = "txtWCalculatedEqTipRelief";
            this.txtWCalculatedEqTipRelief.Physical = "";
            this.txtWCalculatedEqTipRelief.RangeCheck = false;
            this.txtWCalculatedEqTipRelief.RangeCheckWarningText = null;
            this.txtWCalculatedEqTipRelief.ReadOnly = true;
            this.txtWCalculatedEqTipRelief.ScientificFormat = false;
            this.txtWCalculatedEqTipRelief.ShowToolTip = false;
            this.txtWCalculatedEqTipRelief.ShowUnit = true;
            this.txtWCalculatedEqTipRelief.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtWCalculatedEqTipRelief.StorageUnit = "";
            this.txtWCalculatedEqTipRelief.TabIndex = 20;
            this.txtWCalculatedEqTipRelief.Unit = "";
            this.txtWCalculatedEqTipRelief.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtWCalculatedEqTipRelief.UnitOffset = 17;
            this.txtWCalculatedEqTipRelief.Value = 0D;
            this.txtWCalculatedEqTipRelief.ValueDouble = 0D;
            // 
            // txtPCalculatedEqTipRelief
            // 
            this.txtPCalculatedEqTipRelief.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PCaCalc", true));
            this.txtPCalculatedEqTipRelief.Decimals = 2;
            this.txtPCalculatedEqTipRelief.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtPCalculatedEqTipRelief.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPCalculatedEqTipRelief.ForceNumeric = true;
            this.txtPCalculatedEqTipRelief.ForeColor = System.Drawing.Color.Black;
            this.txtPCalculatedEqTipRelief.FormatType = "";
            this.txtPCalculatedEqTipRelief.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(502), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(261));
            this.txtPCalculatedEqTipRelief.LockNumericInput = false;
            this.txtPCalculatedEqTipRelief.Maximum = 0.0D;
            this.txtPCalculatedEqTipRelief.Minimum = 0.0D;
            this.txtPCalculatedEqTipRelief.Name = "txtPCalculatedEqTipRelief";
            this.txtPCalculatedEqTipRelief.Physical = "";
            this.txtPCalculatedEqTipRelief.RangeCheck = false;
            this.txtPCalculatedEqTipRelief.RangeCheckWarningText = null;
            this.txtPCalculatedEqTipRelief.ReadOnly = true;
            this.txtPCalculatedEqTipRelief.ScientificFormat = false;
            this.txtPCalculatedEqTipRelief.ShowToolTip = false;
            this.txtPCalculatedEqTipRelief.ShowUnit = true;
            this.txtPCalculatedEqTipRelief.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtPCalculatedEqTipRelief.StorageUnit = "";
            this.txtPCalculatedEqTipRelief.TabIndex = 19;
            this.txtPCalculatedEqTipRelief.Unit = "";
            this.txtPCalculatedEqTipRelief.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPCalculatedEqTipRelief.UnitOffset = 17;
            this.txtPCalculatedEqTipRelief.Value = 0D;
            this.txtPCalculatedEqTipRelief.ValueDouble = 0D;
            // 
            // txtWMeanCalculatedC_aeq
            // 
            this.txtWMeanCalculatedC_aeq.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WCaMean", true));
            this.txtWMeanCalculatedC_aeq.Decimals = 2;
            this.txtWMeanCalculatedC_aeq.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtWMeanCalculatedC_aeq.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWMeanCalculatedC_aeq.ForceNumeric = true;
            this.txtWMeanCalculatedC_aeq.ForeColor = System.Drawing.Color.Black;
            this.txtWMeanCalculatedC_aeq.FormatType = "";
            this.txtWMeanCalculatedC_aeq.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(644), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(288));
            this.txtWMeanCalculatedC_aeq.LockNumericInput = false;
            this.txtWMeanCalculatedC_aeq.Maximum = 0.0D;
            this.txtWMeanCalculatedC_aeq.Minimum = 0.0D;
            this.txtWMeanCalculatedC_aeq.Name = "txtWMeanCalculatedC_aeq";
            this.txtWMeanCalculatedC_aeq.Physical = "";
            this.txtWMeanCalculatedC_aeq.RangeCheck = false;
            this.txtWMeanCalculatedC_aeq.RangeCheckWarningText = null;
            this.txtWMeanCalculatedC_aeq.ReadOnly = true;
            this.txtWMeanCalculatedC_aeq.ScientificFormat = false;
            this.txtWMeanCalculatedC_aeq.ShowToolTip = false;
            this.txtWMeanCalculatedC_aeq.ShowUnit = true;
            this.txtWMeanCalculatedC_aeq.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtWMeanCalculatedC_aeq.StorageUnit = "";
            this.txtWMeanCalculatedC_aeq.TabIndex = 23;
            this.txtWMeanCalculatedC_aeq.Unit = "";
            this.txtWMeanCalculatedC_aeq.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtWMeanCalculatedC_aeq.UnitOffset = 17;
            this.txtWMeanCalculatedC_aeq.Value = 0D;
            this.txtWMeanCalculatedC_aeq.ValueDouble = 0D;
            // 
            // txtPMeanCalculatedC_aeq
            // 
            this.txtPMeanCalculatedC_aeq.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PCaMean", true));
            this.txtPMeanCalculatedC_aeq.Decimals = 2;
            this.txtPMeanCalculatedC_aeq.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtPMeanCalculatedC_aeq.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPMeanCalculatedC_aeq.ForceNumeric = true;
            this.txtPMeanCalculatedC_aeq.ForeColor = System.Drawing.Color.Black;
            this.txtPMeanCalculatedC_aeq.FormatType = "";
            this.txtPMeanCalculatedC_aeq.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(502), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(288));
            this.txtPMeanCalculatedC_aeq.LockNumericInput = false;
            this.txtPMeanCalculatedC_aeq.Maximum = 0.0D;
            this.txtPMeanCalculatedC_aeq.Minimum = 0.0D;
            this.txtPMeanCalculatedC_aeq.Name = "txtPMeanCalculatedC_aeq";
            this.txtPMeanCalculatedC_aeq.Physical = "";
            this.txtPMeanCalculatedC_aeq.RangeCheck = false;
            this.txtPMeanCalculatedC_aeq.RangeCheckWarningText = null;
            this.txtPMeanCalculatedC_aeq.ReadOnly = true;
            this.txtPMeanCalculatedC_aeq.ScientificFormat = false;
            this.txtPMeanCalculatedC_aeq.ShowToolTip = false;
            this.txtPMeanCalculatedC_aeq.ShowUnit = true;
            this.txtPMeanCalculatedC_aeq.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtPMeanCalculatedC_aeq.StorageUnit = "";
            this.txtPMeanCalculatedC_aeq.TabIndex = 22;
            this.txtPMeanCalculatedC_aeq.Unit = "";
            this.txtPMeanCalculatedC_aeq.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPMeanCalculatedC_aeq.UnitOffset = 17;
            this.txtPMeanCalculatedC_aeq.Value = 0D;
            this.txtPMeanCalculatedC_aeq.ValueDouble = 0D;
            // 
            // txtWEqTipRelief
            // 
            this.txtWEqTipRelief.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "WEqTipRelief", true));
            this.txtWEqTipRelief.Decimals = 2;
            this.txtWEqTipRelief.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtWEqTipRelief.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtWEqTipRelief.ForceNumeric = true;
            this.txtWEqTipRelief.ForeColor = System.Drawing.Color.Black;
            this.txtWEqTipRelief.FormatType = "";
            this.txtWEqTipRelief.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(644), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(315));
            this.txtWEqTipRelief.LockNumericInput = false;
            this.txtWEqTipRelief.Maximum = 0.0D;
            this.txtWEqTipRelief.Minimum = 0.0D;
            this.txtWEqTipRelief.Name = "txtWEqTipRelief";
            this.txtWEqTipRelief.Physical = "Length";
            this.txtWEqTipRelief.RangeCheck = false;
            this.txtWEqTipRelief.RangeCheckWarningText = null;
            this.txtWEqTipRelief.ReadOnly = false;
            this.txtWEqTipRelief.ScientificFormat = false;
            this.txtWEqTipRelief.ShowToolTip = false;
            this.txtWEqTipRelief.ShowUnit = true;
            this.txtWEqTipRelief.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(117), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtWEqTipRelief.StorageUnit = "um";
            this.txtWEqTipRelief.TabIndex = 26;
            this.txtWEqTipRelief.Unit = "um";
            this.txtWEqTipRelief.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtWEqTipRelief.UnitOffset = 17;
            this.txtWEqTipRelief.Value = 0D;
            this.txtWEqTipRelief.ValueDouble = 0D;
            this.txtWEqTipRelief.Leave += new System.EventHandler(this.txtWEqTipRelief_Leave);
            // 
            // txtPEqTipRelief
            // 
            this.txtPEqTipRelief.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataBindingSource, "PEqTipRelief", true));
            this.txtPEqTipRelief.Decimals = 2;
            this.txtPEqTipRelief.EditWidth = GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64);
            this.txtPEqTipRelief.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.txtPEqTipRelief.ForceNumeric = true;
            this.txtPEqTipRelief.ForeColor = System.Drawing.Color.Black;
            this.txtPEqTipRelief.FormatType = "";
            this.txtPEqTipRelief.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(502), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(315));
            this.txtPEqTipRelief.LockNumericInput = false;
            this.txtPEqTipRelief.Maximum = 0.0D;
            this.txtPEqTipRelief.Minimum = 0.0D;
            this.txtPEqTipRelief.Name = "txtPEqTipRelief";
            this.txtPEqTipRelief.Physical = "Length";
            this.txtPEqTipRelief.RangeCheck = false;
            this.txtPEqTipRelief.RangeCheckWarningText = null;
            this.txtPEqTipRelief.ReadOnly = false;
            this.txtPEqTipRelief.ScientificFormat = false;
            this.txtPEqTipRelief.ShowToolTip = false;
            this.txtPEqTipRelief.ShowUnit = true;
            this.txtPEqTipRelief.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.txtPEqTipRelief.StorageUnit = "um";
            this.txtPEqTipRelief.TabIndex = 25;
            this.txtPEqTipRelief.Unit = "um";
            this.txtPEqTipRelief.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.txtPEqTipRelief.UnitOffset = 17;
            this.txtPEqTipRelief.Value = 0D;
            this.txtPEqTipRelief.ValueDouble = 0D;
            this.txtPEqTipRelief.Leave += new System.EventHandler(this.txtPEqTipRelief_Leave);
            // 
            // chkPRootFilletGrindingNotch
            // 
            this.chkPRootFilletGrindingNotch.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", this.dataBindingSource, "PGrindNotch", true));
            this.chkPRootFilletGrindingNotch.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(526), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(99));
            this.chkPRootFilletGrindingNotch.Name = "chkPRootFilletGrindingNotch";
            this.chkPRootFilletGrindingNotch.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(15), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(14));
            this.chkPRootFilletGrindingNotch.TabIndex = 8;
            this.chkPRootFilletGrindingNotch.UseVisualStyleBackColor = true;
            this.chkPRootFilletGrindingNotch.CheckedChanged += new System.EventHandler(this.chkPRootFilletGrindingNotch_CheckedChanged);
            // 
            // chkWRootFilletGrindingNotch
            // 
            this.chkWRootFilletGrindingNotch.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", this.dataBindingSource, "WGrindNotch", true));
            this.chkWRootFilletGrindingNotch.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(655), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(99));
            this.chkWRootFilletGrindingNotch.Name = "chkWRootFilletGrindingNotch";
            this.chkWRootFilletGrindingNotch.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(15), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(14));
            this.chkWRootFilletGrindingNotch.TabIndex = 9;
            this.chkWRootFilletGrindingNotch.UseVisualStyleBackColor = true;
            this.chkWRootFilletGrindingNotch.CheckedChanged += new System.EventHandler(this.chkWRootFilletGrindingNotch_CheckedChanged);
            // 
            // cboToolModule
            // 
            this.cboToolModule.FormattingEnabled = true;
            this.cboToolModule.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(566), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(369));
            this.cboToolModule.Name = "cboToolModule";
            this.cboToolModule.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(64), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.cboToolModule.TabIndex = 1;
            this.cboToolModule.SelectedIndexChanged += new System.EventHandler(this.cboToolModule_SelectedIndexChanged);
            this.cboToolModule.Leave += new System.EventHandler(this.cboToolModule_Leave);
            // 
            // lbGeneratingMethod
            // 
            this.lbGeneratingMethod.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbGeneratingMethod.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(207));
            this.lbGeneratingMethod.Name = "lbGeneratingMethod";
            this.lbGeneratingMethod.ShowToolTip = false;
            this.lbGeneratingMethod.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(280), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbGeneratingMethod.String = "Generating method";
            this.lbGeneratingMethod.TabIndex = 47;
            this.lbGeneratingMethod.TabStop = false;
            this.lbGeneratingMethod.Tooltip = "";
            // 
            // cmbPGeneratingMethod
            // 
            this.cmbPGeneratingMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbPGeneratingMethod.DropDownWidth = 240;
            this.cmbPGeneratingMethod.FormattingEnabled = true;
            this.cmbPGeneratingMethod.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(422), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(207));
            this.cmbPGeneratingMethod.Name = "cmbPGeneratingMethod";
            this.cmbPGeneratingMethod.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(245), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.cmbPGeneratingMethod.TabIndex = 48;
            this.cmbPGeneratingMethod.SelectedIndexChanged += new System.EventHandler(this.cmbPGeneratingMethod_SelectedIndexChanged);
            // 
            // cmbWGeneratingMethod
            // 
            this.cmbWGeneratingMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbWGeneratingMethod.DropDownWidth = 240;
            this.cmbWGeneratingMethod.FormattingEnabled = true;
            this.cmbWGeneratingMethod.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(422), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(207));
            this.cmbWGeneratingMethod.Name = "cmbWGeneratingMethod";
            this.cmbWGeneratingMethod.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(245), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(24));
            this.cmbWGeneratingMethod.TabIndex = 49;
            this.cmbWGeneratingMethod.SelectedIndexChanged += new System.EventHandler(this.cmbWGeneratingMethod_SelectedIndexChanged);
            // 
            // picTool
            // 
            this.picTool.Image = global::GALDALOR.NMCP.GearRating.Win.Properties.Resources.ToolFig;
            this.picTool.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(68), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(378));
            this.picTool.Name = "picTool";
            this.picTool.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(255), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(233));
            this.picTool.TabIndex = 41;
            this.picTool.TabStop = false;
            // 
            // lbToolModule
            // 
            this.lbToolModule.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbToolModule.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(342));
            this.lbToolModule.Name = "lbToolModule";
            this.lbToolModule.ShowToolTip = false;
            this.lbToolModule.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(390), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbToolModule.String = "Module of tool, m|30";
            this.lbToolModule.TabIndex = 45;
            this.lbToolModule.TabStop = false;
            this.lbToolModule.Tooltip = "";
            // 
            // lbToolCrowning
            // 
            this.lbToolCrowning.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbToolCrowning.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(234));
            this.lbToolCrowning.Name = "lbToolCrowning";
            this.lbToolCrowning.ShowToolTip = false;
            this.lbToolCrowning.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(390), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbToolCrowning.String = "Crowning of tool, C|3a0|1 (in o/oo of m|30|1)";
            this.lbToolCrowning.TabIndex = 41;
            this.lbToolCrowning.TabStop = false;
            this.lbToolCrowning.Tooltip = "";
            // 
            // btnUseCalculated
            // 
            this.btnUseCalculated.Enabled = false;
            this.btnUseCalculated.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(720), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(261));
            this.btnUseCalculated.Name = "btnUseCalculated";
            this.btnUseCalculated.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(75), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(23));
            this.btnUseCalculated.TabIndex = 21;
            this.btnUseCalculated.Text = "Use";
            this.btnUseCalculated.UseVisualStyleBackColor = true;
            this.btnUseCalculated.Click += new System.EventHandler(this.btnUseCalculated_Click);
            // 
            // btnUseMean
            // 
            this.btnUseMean.Enabled = false;
            this.btnUseMean.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(720), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(290));
            this.btnUseMean.Name = "btnUseMean";
            this.btnUseMean.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(75), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(23));
            this.btnUseMean.TabIndex = 24;
            this.btnUseMean.Text = "Use";
            this.btnUseMean.UseVisualStyleBackColor = true;
            this.btnUseMean.Click += new System.EventHandler(this.btnUseMean_Click);
            // 
            // chkSingleToothCutter
            // 
            this.chkSingleToothCutter.AutoSize = true;
            this.chkSingleToothCutter.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", this.dataBindingSource, "SingleToothCutter", true));
            this.chkSingleToothCutter.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(502), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(184));
            this.chkSingleToothCutter.Name = "chkSingleToothCutter";
            this.chkSingleToothCutter.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(145), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.chkSingleToothCutter.TabIndex = 14;
            this.chkSingleToothCutter.Text = "Single tooth cutter";
            this.chkSingleToothCutter.UseVisualStyleBackColor = true;
            this.chkSingleToothCutter.CheckedChanged += new System.EventHandler(this.chkSingleToothCutter_CheckedChanged);
            // 
            // lbIsNonGeneratedWheel
            // 
            this.lbIsNonGeneratedWheel.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lbIsNonGeneratedWheel.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(3), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(153));
            this.lbIsNonGeneratedWheel.Name = "lbIsNonGeneratedWheel";
            this.lbIsNonGeneratedWheel.ShowToolTip = false;
            this.lbIsNonGeneratedWheel.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(390), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(21));
            this.lbIsNonGeneratedWheel.String = "Is non-generated gear (only related to wheel)";
            this.lbIsNonGeneratedWheel.TabIndex = 40;
            this.lbIsNonGeneratedWheel.TabStop = false;
            this.lbIsNonGeneratedWheel.Tooltip = "";
            // 
            // chkIsNonGeneratedGear
            // 
            this.chkIsNonGeneratedGear.AutoSize = true;
            this.chkIsNonGeneratedGear.DataBindings.Add(new System.Windows.Forms.Binding("CheckState", this.dataBindingSource, "IsNonGeneratedGear", true));
            this.chkIsNonGeneratedGear.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(502), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(184));
            this.chkIsNonGeneratedGear.Name = "chkIsNonGeneratedGear";
            this.chkIsNonGeneratedGear.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(18), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(17));
            this.chkIsNonGeneratedGear.TabIndex = 15;
            this.chkIsNonGeneratedGear.UseVisualStyleBackColor = true;
            this.chkIsNonGeneratedGear.CheckedChanged += new System.EventHandler(this.chkIsNonGeneratedGear_CheckedChanged);
            // 
            // lblHa0Warning
            // 
            this.lblHa0Warning.Adjustment = GALDALOR.NMCP.Common.Win.TextAdjustment.Left;
            this.lblHa0Warning.Location = new System.Drawing.Point(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(357), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(434));
            this.lblHa0Warning.Name = "lblHa0Warning";
            this.lblHa0Warning.ShowToolTip = false;
            this.lblHa0Warning.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(925), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(30));
            this.lblHa0Warning.String = "|bWarning: Addendum of tool, h|3a0|1 is different from gear dedendum factor, k|3hf" +
    "p|1 in \'Geometry\' page.";
            this.lblHa0Warning.TabIndex = 46;
            this.lblHa0Warning.TabStop = false;
            this.lblHa0Warning.Tooltip = "";
            // 
            // ucTool
            // 
            this.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.Controls.Add(this.lblHa0Warning);
            this.Controls.Add(this.btnUseMean);
            this.Controls.Add(this.btnUseCalculated);
            this.Controls.Add(this.lbToolCrowning);
            this.Controls.Add(this.lbToolModule);
            this.Controls.Add(this.picTool);
            this.Controls.Add(this.cboToolModule);
            this.Controls.Add(this.chkSingleToothCutter);
            this.Controls.Add(this.chkWRootFilletGrindingNotch);
            this.Controls.Add(this.chkPRootFilletGrindingNotch);
            this.Controls.Add(this.txtPGearCutterTeeth);
            this.Controls.Add(this.txtGearCutterTeeth);
            this.Controls.Add(this.txtCutterRadius);
            this.Controls.Add(this.txtWToolProtuberance);
            this.Controls.Add(this.txtPToolProtuberance);
            this.Controls.Add(this.txtWToolTipRadius);
            this.Controls.Add(this.txtPToolTipRadius);
            this.Controls.Add(this.txtWToolAddendum);
            this.Controls.Add(this.lbWheel);
            this.Controls.Add(this.lbPinion);
            this.Controls.Add(this.lbEquivalentRelief);
            this.Controls.Add(this.lbMeanCalculated);
            this.Controls.Add(this.lbCalculatedTipRelief);
            this.Controls.Add(this.lbCutterAddendum);
            this.Controls.Add(this.lbCutterTeeth);
            this.Controls.Add(this.lbGrindingNotchRadius);
            this.Controls.Add(this.lbGrindingNotchDepth);
            this.Controls.Add(this.lbRootFilletGrindingNotch);
            this.Controls.Add(this.lbToolProtuberance);
            this.Controls.Add(this.lbToolTipRadius);
            this.Controls.Add(this.lbToolAddendum);
            this.Controls.Add(this.txtPToolAddendum);
            this.Controls.Add(this.txtPGrindNotchDepth);
            this.Controls.Add(this.txtPGrindNotchRadius);
            this.Controls.Add(this.txtWGrindNotchRadius);
            this.Controls.Add(this.txtWGrindNotchDepth);
            this.Controls.Add(this.txtPToolCrowning);
            this.Controls.Add(this.txtPCalculatedEqTipRelief);
            this.Controls.Add(this.txtPMeanCalculatedC_aeq);
            this.Controls.Add(this.txtPEqTipRelief);
            this.Controls.Add(this.txtWEqTipRelief);
            this.Controls.Add(this.txtWMeanCalculatedC_aeq);
            this.Controls.Add(this.txtWCalculatedEqTipRelief);
            this.Controls.Add(this.txtWToolCrowning);
            this.Controls.Add(this.txtPGearCutterAddMod);
            this.Controls.Add(this.txtGearCutterAddMod);
            this.Controls.Add(this.lbIsNonGeneratedWheel);
            this.Controls.Add(this.chkIsNonGeneratedGear);
            this.Controls.Add(this.lbGeneratingMethod);
            this.Controls.Add(this.cmbPGeneratingMethod);
            this.Controls.Add(this.cmbWGeneratingMethod);
            this.Name = "ucTool";
            this.Size = new System.Drawing.Size(GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(1004), GALDALOR.NMCP.Common.Core.ControlHelper.GetScaledValue(657));
            ((System.ComponentModel.ISupportInitialize)(this.dataBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picTool)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion
    }
}
