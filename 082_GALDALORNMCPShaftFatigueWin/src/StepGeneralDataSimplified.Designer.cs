using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
	public class StepGeneralDataSimplified : WizardStep
	{
		public StepGeneralDataSimplified()
		{
			this.InitializeComponent();
			this.lblMinorDiameter.ShowToolTip = (this.lblMb.ShowToolTip = (this.lblDi.ShowToolTip = (this.lblF.ShowToolTip = true)));
			this.lblMinorDiameter.Tooltip = "Minimum shaft diameter at notch";
			this.lblMb.Tooltip = "Notch sensitivity coefficient for high cycle fatigue (bending)";
			this.lblDi.Tooltip = "Inner diameter of shaft at notch";
			this.lblF.Tooltip = "Factor for type of propulsion installation";
		}

		public double DiameterOut
		{
			get
			{
				return this.txtDout.Value;
			}
		}

		public double DiameterIn
		{
			get
			{
				return this.txtDin.Value;
			}
		}

		public override void OnLoad()
		{
			this.cmbParameterF.SelectedIndexChanged -= this.cmbParameterF_SelectedIndexChanged;
			this.cmbMaterialTypeSimple.Items.Clear();
			this.cmbStainlessSteel.Items.Clear();
			this.cmbParameterF.Items.Clear();
			foreach (string current in WizardModel.ListMaterialTypeSimplified)
			{
				this.cmbMaterialTypeSimple.Items.Add(current);
			}
			foreach (string current2 in WizardModel.ListStainlessTypeSimplified)
			{
				this.cmbStainlessSteel.Items.Add(current2);
			}
			this.cmbParameterF.Items.Add(StepGeneralDataSimplified.ParamterF[0]);
			this.cmbParameterF.Items.Add(StepGeneralDataSimplified.ParamterF[1]);
			this.cmbMaterialTypeSimple.Text = WizardModel.MaterialTypeSimple;
			this.cmbStainlessSteel.Text = WizardModel.StainlessSteelType;
			if (WizardModel.CommonData.ShaftTypeDetailed == "Propeller shaft")
			{
				WizardModel.F_Simplified = StepGeneralDataSimplified.ParamterF[1];
			}
			else
			{
				this.cmbParameterF.SelectedIndexChanged += this.cmbParameterF_SelectedIndexChanged;
			}
			this.cmbParameterF.Text = WizardModel.F_Simplified.ToString(CultureInfo.InvariantCulture);
			this.VisibleControlOfSimplifiedMethod();
			base.OnLoad();
		}

		public override string GetHead()
		{
			return "Input general data for simplified method";
		}

		private void VisibleControlOfSimplifiedMethod()
		{
			this.cmbStainlessSteel.Enabled = WizardModel.SimplifiedCriteria2;
			this.cmbMaterialTypeSimple.Visible = WizardModel.SimplifiedCriteria3;
			this.lblFnote.Visible = (this.lblF.Visible = (this.cmbParameterF.Visible = WizardModel.SimplifiedCriteria3));
			this.lblMaterialtype.Visible = WizardModel.SimplifiedCriteria3;
			this.cmbStainlessSteel.Visible = (WizardModel.SimplifiedCriteria1 || WizardModel.SimplifiedCriteria2);
			this.lbllStainlesssteeltype.Visible = (WizardModel.SimplifiedCriteria1 || WizardModel.SimplifiedCriteria2);
			if (!this.cmbStainlessSteel.Enabled)
			{
				this.cmbStainlessSteel.SelectedIndex = -1;
			}
			this.cmbParameterF.Enabled = (WizardModel.CommonData.ShaftTypeDetailed != "Propeller shaft");
		}

		public override bool IsValidated()
		{
			this.CheckInput();
			return !WizardModel.ShowErrorMessage;
		}

		private void CheckInput()
		{
			WizardModel.ListErrorMessage.Clear();
			WizardModel.ShowErrorMessage = false;
			if (WizardModel.Dout == 0.0 || double.IsNaN(WizardModel.Dout))
			{
				WizardModel.ShowErrorMessage = true;
				WizardModel.ListErrorMessage.Add("Shaft diameter is zero \n");
			}
			if (WizardModel.Dout <= WizardModel.Din)
			{
				WizardModel.ShowErrorMessage = true;
				WizardModel.ListErrorMessage.Add("Shaft inner diameter is larger than out diameter \n");
			}
			if (WizardModel.SimplifiedCriteria3)
			{
				if (WizardModel.CommonData.Power == 0.0 || double.IsNaN(WizardModel.CommonData.Power))
				{
					WizardModel.ShowErrorMessage = true;
					WizardModel.ListErrorMessage.Add("Rated shaft power is zero \n");
				}
				if (WizardModel.CommonData.Speed == 0.0 || double.IsNaN(WizardModel.CommonData.Speed))
				{
					WizardModel.ShowErrorMessage = true;
					WizardModel.ListErrorMessage.Add("Shaft speed(rpm) at MCR is zero \n");
				}
				if (WizardModel.CommonData.SpeedCaseData.Count == 0)
				{
					WizardModel.ShowErrorMessage = true;
					WizardModel.ListErrorMessage.Add("Speed ratio is not set \n");
				}
				if (string.IsNullOrEmpty(WizardModel.MaterialTypeSimple))
				{
					WizardModel.ShowErrorMessage = true;
					WizardModel.ListErrorMessage.Add("Material type is not selected \n");
				}
			}
			if (WizardModel.SimplifiedCriteria2 && string.IsNullOrEmpty(WizardModel.StainlessSteelType))
			{
				WizardModel.ShowErrorMessage = true;
				WizardModel.ListErrorMessage.Add("Stainless steel type is not selected \n");
			}
		}

		public void SetDefaultValue(object sender, EventArgs e)
		{
			TextBoxNumeric textBoxNumeric = sender as TextBoxNumeric;
			if (textBoxNumeric != null)
			{
				textBoxNumeric.Value = ValueCheck(1000000.0, 0.0, textBoxNumeric.Value);
			}
		}

		private void cmbParameterF_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.cmbParameterF.SelectedIndex == 0)
			{
				WizardModel.F_Simplified = StepGeneralDataSimplified.ParamterF[0];
				return;
			}
			if (this.cmbParameterF.SelectedIndex == 1)
			{
				WizardModel.F_Simplified = StepGeneralDataSimplified.ParamterF[1];
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(StepGeneralDataSimplified));
			this.txtDin = new TextBoxNumeric();
			this.txtMb = new TextBoxNumeric();
			this.txtDout = new TextBoxNumeric();
			this.lblMaterialtype = new Label();
			this.cmbStainlessSteel = new ComboBox();
			this.cmbMaterialTypeSimple = new ComboBox();
			this.lbllStainlesssteeltype = new Label();
			this.lblF = new NMCPLabel();
			this.lblMinorDiameter = new NMCPLabel();
			this.lblDi = new NMCPLabel();
			this.lblMb = new NMCPLabel();
			this.cmbParameterF = new ComboBox();
			this.lblFnote = new Label();
			((ISupportInitialize)this.dataModelBindingSource).BeginInit();
			base.SuspendLayout();
			this.txtDin.DataBindings.Add(new Binding("Tag", this.dataModelBindingSource, "Din", true));
			this.txtDin.Decimals = 1;
			this.txtDin.EditWidth = 64;
			this.txtDin.Font = new Font("Verdana", 8.25f);
			this.txtDin.ForceNumeric = true;
			this.txtDin.ForeColor = Color.Black;
			this.txtDin.FormatType = "";
			this.txtDin.Location = new Point(343, 42);
			this.txtDin.LockNumericInput = false;
			this.txtDin.Maximum = 0.0;
			this.txtDin.Minimum = 0.0;
			this.txtDin.Name = "txtDin";
			this.txtDin.Physical = "";
			this.txtDin.RangeCheck = false;
			this.txtDin.RangeCheckWarningText = null;
			this.txtDin.ReadOnly = false;
			this.txtDin.ScientificFormat = false;
			this.txtDin.ShowToolTip = false;
			this.txtDin.ShowUnit = true;
			this.txtDin.Size = new Size(136, 21);
			this.txtDin.StorageUnit = "";
			this.txtDin.TabIndex = 5;
			this.txtDin.Unit = "mm";
			this.txtDin.UnitAlignment = UnitAlignment.Left;
			this.txtDin.UnitOffset = 5;
			this.txtDin.Value = 0.0;
			this.txtDin.ValueDouble = 0.0;
			this.txtDin.Leave += this.SetDefaultValue;
			this.txtMb.DataBindings.Add(new Binding("Tag", this.dataModelBindingSource, "RotatingBendingMoment", true));
			this.txtMb.Decimals = 1;
			this.txtMb.EditWidth = 64;
			this.txtMb.Font = new Font("Verdana", 8.25f);
			this.txtMb.ForceNumeric = true;
			this.txtMb.ForeColor = Color.Black;
			this.txtMb.FormatType = "";
			this.txtMb.Location = new Point(172, 68);
			this.txtMb.LockNumericInput = false;
			this.txtMb.Maximum = 0.0;
			this.txtMb.Minimum = 0.0;
			this.txtMb.Name = "txtMb";
			this.txtMb.Physical = "";
			this.txtMb.RangeCheck = false;
			this.txtMb.RangeCheckWarningText = null;
			this.txtMb.ReadOnly = false;
			this.txtMb.ScientificFormat = false;
			this.txtMb.ShowToolTip = false;
			this.txtMb.ShowUnit = true;
			this.txtMb.Size = new Size(136, 21);
			this.txtMb.StorageUnit = "";
			this.txtMb.TabIndex = 6;
			this.txtMb.Unit = "kN*m";
			this.txtMb.UnitAlignment = UnitAlignment.Left;
			this.txtMb.UnitOffset = 5;
			this.txtMb.Value = 0.0;
			this.txtMb.ValueDouble = 0.0;
			this.txtMb.Leave += this.SetDefaultValue;
			this.txtDout.DataBindings.Add(new Binding("Tag", this.dataModelBindingSource, "Dout", true));
			this.txtDout.Decimals = 1;
			this.txtDout.EditWidth = 64;
			this.txtDout.Font = new Font("Verdana", 8.25f);
			this.txtDout.ForceNumeric = true;
			this.txtDout.ForeColor = Color.Black;
			this.txtDout.FormatType = "";
			this.txtDout.Location = new Point(172, 42);
			this.txtDout.LockNumericInput = false;
			this.txtDout.Maximum = 0.0;
			this.txtDout.Minimum = 0.0;
			this.txtDout.Name = "txtDout";
			this.txtDout.Physical = "";
			this.txtDout.RangeCheck = false;
			this.txtDout.RangeCheckWarningText = null;
			this.txtDout.ReadOnly = false;
			this.txtDout.ScientificFormat = false;
			this.txtDout.ShowToolTip = false;
			this.txtDout.ShowUnit = true;
			this.txtDout.Size = new Size(136, 21);
			this.txtDout.StorageUnit = "";
			this.txtDout.TabIndex = 4;
			this.txtDout.Unit = "mm";
			this.txtDout.UnitAlignment = UnitAlignment.Left;
			this.txtDout.UnitOffset = 5;
			this.txtDout.Value = 0.0;
			this.txtDout.ValueDouble = 0.0;
			this.txtDout.Leave += this.SetDefaultValue;
			this.lblMaterialtype.AutoSize = true;
			this.lblMaterialtype.Location = new Point(8, 16);
			this.lblMaterialtype.Name = "lblMaterialtype";
			this.lblMaterialtype.Size = new Size(73, 13);
			this.lblMaterialtype.TabIndex = 20;
			this.lblMaterialtype.Text = "Material type :";
			this.lblMaterialtype.Visible = false;
			this.cmbStainlessSteel.DataBindings.Add(new Binding("Text", this.dataModelBindingSource, "StainlessSteelType", true));
			this.cmbStainlessSteel.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbStainlessSteel.Enabled = false;
			this.cmbStainlessSteel.FormattingEnabled = true;
			this.cmbStainlessSteel.Location = new Point(147, 13);
			this.cmbStainlessSteel.Name = "cmbStainlessSteel";
			this.cmbStainlessSteel.Size = new Size(121, 21);
			this.cmbStainlessSteel.TabIndex = 3;
			this.cmbMaterialTypeSimple.DataBindings.Add(new Binding("Text", this.dataModelBindingSource, "MaterialTypeSimple", true, DataSourceUpdateMode.OnPropertyChanged));
			this.cmbMaterialTypeSimple.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbMaterialTypeSimple.FormattingEnabled = true;
			this.cmbMaterialTypeSimple.Location = new Point(147, 13);
			this.cmbMaterialTypeSimple.Name = "cmbMaterialTypeSimple";
			this.cmbMaterialTypeSimple.Size = new Size(121, 21);
			this.cmbMaterialTypeSimple.TabIndex = 3;
			this.cmbMaterialTypeSimple.Visible = false;
			this.lbllStainlesssteeltype.AutoSize = true;
			this.lbllStainlesssteeltype.Location = new Point(8, 16);
			this.lbllStainlesssteeltype.Name = "lbllStainlesssteeltype";
			this.lbllStainlesssteeltype.Size = new Size(103, 13);
			this.lbllStainlesssteeltype.TabIndex = 19;
			this.lbllStainlesssteeltype.Text = "Stainless steel type :";
			this.lblF.Adjustment = TextAdjustment.Left;
			this.lblF.Location = new Point(298, 71);
			this.lblF.Name = "lblF";
			this.lblF.ShowToolTip = false;
			this.lblF.Size = new Size(22, 18);
			this.lblF.String = "F =";
			this.lblF.TabIndex = 84;
			this.lblF.TabStop = false;
			this.lblF.Tooltip = "";
			this.lblMinorDiameter.Adjustment = TextAdjustment.Left;
			this.lblMinorDiameter.Location = new Point(11, 42);
			this.lblMinorDiameter.Name = "lblMinorDiameter";
			this.lblMinorDiameter.ShowToolTip = false;
			this.lblMinorDiameter.Size = new Size(160, 20);
			this.lblMinorDiameter.String = "Shaft diameter :  d|30|1 =";
			this.lblMinorDiameter.TabIndex = 90;
			this.lblMinorDiameter.TabStop = false;
			this.lblMinorDiameter.Tooltip = "";
			this.lblDi.Adjustment = TextAdjustment.Left;
			this.lblDi.Location = new Point(298, 43);
			this.lblDi.Name = "lblDi";
			this.lblDi.ShowToolTip = false;
			this.lblDi.Size = new Size(41, 20);
			this.lblDi.String = "d|3i|1 =";
			this.lblDi.TabIndex = 90;
			this.lblDi.TabStop = false;
			this.lblDi.Tooltip = "";
			this.lblMb.Adjustment = TextAdjustment.Left;
			this.lblMb.Location = new Point(11, 69);
			this.lblMb.Name = "lblMb";
			this.lblMb.ShowToolTip = false;
			this.lblMb.Size = new Size(160, 20);
			this.lblMb.String = "Bending Moment  M|3b|1 :";
			this.lblMb.TabIndex = 90;
			this.lblMb.TabStop = false;
			this.lblMb.Tooltip = "";
			this.cmbParameterF.DataBindings.Add(new Binding("Text", this.dataModelBindingSource, "F_Simplified", true));
			this.cmbParameterF.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbParameterF.FormattingEnabled = true;
			this.cmbParameterF.Location = new Point(343, 71);
			this.cmbParameterF.Name = "cmbParameterF";
			this.cmbParameterF.Size = new Size(121, 21);
			this.cmbParameterF.TabIndex = 91;
			this.cmbParameterF.SelectedIndexChanged += this.cmbParameterF_SelectedIndexChanged;
			this.lblFnote.AutoSize = true;
			this.lblFnote.Location = new Point(297, 95);
			this.lblFnote.Name = "lblFnote";
			this.lblFnote.Size = new Size(326, 39);
			this.lblFnote.TabIndex = 92;
			this.lblFnote.Text = componentResourceManager.GetString("lblFnote.Text");
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.AutoScroll = true;
			base.Controls.Add(this.lblFnote);
			base.Controls.Add(this.cmbParameterF);
			base.Controls.Add(this.lblDi);
			base.Controls.Add(this.lblMb);
			base.Controls.Add(this.lblMinorDiameter);
			base.Controls.Add(this.lblF);
			base.Controls.Add(this.txtDin);
			base.Controls.Add(this.txtMb);
			base.Controls.Add(this.txtDout);
			base.Controls.Add(this.lblMaterialtype);
			base.Controls.Add(this.cmbStainlessSteel);
			base.Controls.Add(this.cmbMaterialTypeSimple);
			base.Controls.Add(this.lbllStainlesssteeltype);
			base.Name = "StepGeneralDataSimplified";
			base.Size = new Size(1033, 143);
			((ISupportInitialize)this.dataModelBindingSource).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		public static readonly double[] ParamterF = new double[]
		{
			95.0,
			100.0
		};

		private IContainer components;

		private Label lblMaterialtype;

		private ComboBox cmbMaterialTypeSimple;

		private Label lbllStainlesssteeltype;

		private TextBoxNumeric txtDin;

		private TextBoxNumeric txtDout;

		private TextBoxNumeric txtMb;

		private ComboBox cmbStainlessSteel;

		private NMCPLabel lblF;

		public NMCPLabel lblMinorDiameter;

		public NMCPLabel lblDi;

		public NMCPLabel lblMb;

		private ComboBox cmbParameterF;

		private Label lblFnote;
	}
}
