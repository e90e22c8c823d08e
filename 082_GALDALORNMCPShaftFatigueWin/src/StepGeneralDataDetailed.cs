/*
 * Collects the general inputs for a shaft fatigue calculation under the detailed methods: material
 * type, plant coupling, seawater exposure, load-cycle count and stainless-steel slope method. For
 * ice-class propeller shafts it also collects the blade-failure bending moment at the notch.
 * OnLoad fills the controls from the shared WizardModel while the main handlers are detached, then
 * reattaches them so later user edits write straight back into the model. Which controls show
 * depends on MaterialType, CalculationMethod and ShaftTypeDetailed. When Mx is not typed in,
 * CalculateMx has IceClassSolver compute it from the model and displays it. IsValidated runs
 * CheckInput, which rebuilds the error and ice-class warning lists and refuses to advance when
 * either flag is set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftFatigue.Data;
using GALDALOR.NMCP.ShaftFatigue.Solver;
using GALDALOR.NMCP.WorkflowManager.Models;
using MessageBox = System.Windows.MessageBox;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
  public class StepGeneralDataDetailed : WizardStep
  {
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label label15;
    private System.Windows.Forms.RadioButton radGearedPlant;
    private System.Windows.Forms.RadioButton radDirectCoupled;
    private System.Windows.Forms.Label label12;
    /// <summary>
    /// Bound to IsNeedModifySaftyFactor through dataModelBindingSource, so code that sets that
    /// model flag also changes this box.
    /// </summary>
    public System.Windows.Forms.CheckBox chkPropellerShaftInWaySternTubeBearing;
    private System.Windows.Forms.ComboBox cmbMaterialType;
    private RadioButton radCycles1;
    private RadioButton radCycles2;
    private Panel groupBoxExposedSeawater;
    private CheckBox chkExposedSeawater;
    private Panel groupBox1;
    private Button btnShowPicture;
    public PictureBox picIceBending;
    /// <summary>
    /// Read-only display of the model's IceBendingMomentOnPropellerShaft; nothing here writes it
    /// back.
    /// </summary>
    internal TextBoxNumeric txtMex;
    public TextBoxNumeric txtLx;
    public TextBoxNumeric txtMx;
    public CheckBox chkManualInputMx;
    public GroupBox grbMx;
    private Label lblSlopeMethod;
    private ComboBox cmbSlopeMethod;

    /// <summary>
    /// OnLoad later replaces the item list and overwrites this default selection from the model.
    /// </summary>
    public StepGeneralDataDetailed()
    {
      this.InitializeComponent();
      this.cmbMaterialType.Text = "Ordinary steel";
    }

    public override void OnLoad()
    {
      base.OnLoad();
      // Handlers come off before controls are filled. Otherwise setting Text or Checked below
      // would write back into the model, zero the notch factors, or pop up the seawater message
      // box.
      this.cmbMaterialType.SelectedIndexChanged -= this.cmbMaterialType_SelectedIndexChanged;
      this.chkExposedSeawater.CheckedChanged -= this.chkExposedSeawater_CheckedChanged;
      this.cmbSlopeMethod.SelectedIndexChanged -= this.cmbSlopeMethod_SelectedIndexChanged;

      if (this.WizardModel != null)
      {
        this.btnShowPicture.Visible = true;
        this.chkPropellerShaftInWaySternTubeBearing.Visible = this.WizardModel.CommonData.ShaftTypeDetailed == "Propeller shaft";
        if (this.WizardModel.CommonData.ShaftTypeDetailed != "Propeller shaft")
        {
          // A hidden checkbox must not leave the safety-factor modification switched on for shafts
          // other than propeller shafts.
          this.WizardModel.IsNeedModifySaftyFactor = false;
        }

        // All ice-bending controls start hidden; only the ice-class branch below shows them again.
        this.grbMx.Visible = this.txtMex.Visible = this.txtMx.Visible = this.txtLx.Visible = this.chkManualInputMx.Visible = this.picIceBending.Visible = false;
        this.cmbMaterialType.Items.Clear();
        this.cmbMaterialType.Items.Add("Ordinary steel");
        if (PrivanixFunctions.IsCaldeLioUser || this.WizardModel.CalculationMethod == "Detailed")
        {
          this.cmbMaterialType.Items.Add("Stainless steel I");
          this.cmbMaterialType.Items.Add("Stainless steel II");
          this.cmbMaterialType.Items.Add("Stainless steel III");
        }
        this.cmbMaterialType.Text = this.WizardModel.MaterialType;
        this.SetVisibilityOfStainlessSteel();

        if (this.WizardModel.CalculationMethod == "Detailed with Ice Class")
        {
          this.chkPropellerShaftInWaySternTubeBearing.Visible = false;
          this.grbMx.Visible = this.txtMex.Visible = this.txtMx.Visible = this.txtLx.Visible = this.chkManualInputMx.Visible = this.WizardModel.CommonData.ShaftTypeDetailed == "Propeller shaft";
          this.picIceBending.Visible = this.WizardModel.CommonData.ShaftTypeDetailed == "Propeller shaft";

          this.UpdategrbMxLocation();

          this.txtLx.Value = this.WizardModel.Lx_lengthFromAftBearingToNotch;
          this.txtMex.Value = this.WizardModel.CommonData.IceClassDataShaft.IceBendingMomentOnPropellerShaft;
          this.txtMx.Value = this.WizardModel.IceBendingMomentOnNotch;
          // Flag is true only for a propeller shaft with Lx at or below zero. The bound checkbox
          // reflects it.
          this.WizardModel.IsNeedModifySaftyFactor = this.WizardModel.Lx_lengthFromAftBearingToNotch <= 0 && this.WizardModel.CommonData.ShaftTypeDetailed == "Propeller shaft";

          // The manual-input handler stays attached here, so setting Checked may also run it,
          // which writes the same value back and calls CalculateMx.
          this.txtMx.Enabled = this.chkManualInputMx.Checked = this.WizardModel.IsManualInputMx;
          this.CalculateMx();
        }


        this.cmbSlopeMethod.Items.Clear();
        this.cmbSlopeMethod.Items.Add("Slope between 10^4 and 10^8");
        this.cmbSlopeMethod.Items.Add("Slope between 10^8 and 10^9");
        this.cmbSlopeMethod.Items.Add("Slope between 10^8 and 10^10");
        this.cmbSlopeMethod.Text = this.WizardModel.SlopeMethodForStainlessSteel;

        this.chkExposedSeawater.Checked = this.WizardModel.IsExposedSeawater;
        // radCycles1 and radDirectCoupled keep their handlers attached, so these assignments echo
        // the same model values back. Each partner radio is just the complement.
        this.radCycles1.Checked = this.WizardModel.IsCycleOfOneHundredMillion;
        this.radCycles2.Checked = !this.WizardModel.IsCycleOfOneHundredMillion;
        this.radDirectCoupled.Checked = this.WizardModel.IsDirectCoupled;
        this.radGearedPlant.Checked = !this.WizardModel.IsDirectCoupled;


        // Handlers are reattached only after every control holds the model's values.
        this.cmbMaterialType.SelectedIndexChanged += this.cmbMaterialType_SelectedIndexChanged;
        this.chkExposedSeawater.CheckedChanged += this.chkExposedSeawater_CheckedChanged;
        this.cmbSlopeMethod.SelectedIndexChanged += this.cmbSlopeMethod_SelectedIndexChanged;
      }
    }

    /// <summary>
    /// Shifts grbMx right so it clears the seawater checkbox when that is shown. With designer
    /// sizes, 217 + 3×24 = 289 for ordinary or empty material. Otherwise it adds the checkbox
    /// width, 194 at design time, giving 483. Y is unchanged.
    /// </summary>
    private void UpdategrbMxLocation()
    {
      var newLocationX = this.btnShowPicture.Location.X + 3 * this.btnShowPicture.Width;
      newLocationX = (this.WizardModel.MaterialType == "Ordinary steel" || string.IsNullOrEmpty(this.WizardModel.MaterialType)) ? newLocationX : newLocationX + this.chkExposedSeawater.Width;
      this.grbMx.Location = new Point(newLocationX, this.grbMx.Location.Y);
    }

    /// <summary>
    /// Only the three stainless entries count as stainless. Any other text, including empty, takes
    /// the else branch.
    /// </summary>
    private void SetVisibilityOfStainlessSteel()
    {
      if (this.cmbMaterialType.Text == "Stainless steel I" || this.cmbMaterialType.Text == "Stainless steel II" || this.cmbMaterialType.Text == "Stainless steel III")
      {
        // Outside OnLoad this fires chkExposedSeawater_CheckedChanged, which updates
        // IsExposedSeawater and enables the cycle radios.
        this.chkExposedSeawater.Checked = true;
        this.chkExposedSeawater.Visible = true;
        this.groupBoxExposedSeawater.Visible = true;
        this.radCycles1.Checked = this.WizardModel.IsCycleOfOneHundredMillion;

        // The slope method applies only to stainless steel under the ice-class method.
        this.lblSlopeMethod.Visible = this.cmbSlopeMethod.Visible = this.WizardModel.CalculationMethod == "Detailed with Ice Class";
      }
      else
      {
        this.chkExposedSeawater.Checked = false;
        this.chkExposedSeawater.Visible = false;
        this.groupBoxExposedSeawater.Visible = false;

        this.lblSlopeMethod.Visible = this.cmbSlopeMethod.Visible = false;
      }
    }

    private void cmbMaterialType_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Index -1 means nothing is selected, so the model keeps its previous material.
      if (this.cmbMaterialType.SelectedIndex >= 0)
      {
        this.WizardModel.MaterialType = this.cmbMaterialType.Text;
      }

      // Must run after MaterialType is written; the seawater handler and UpdategrbMxLocation both
      // read the model's material.
      this.SetVisibilityOfStainlessSteel();

      // A material change zeroes the derived notch factors; user-specified factors are kept.
      if (this.WizardModel.NotchType != "User specified")
      {
        this.WizardModel.KL = 0;
        this.WizardModel.KHtau = 0;
        this.WizardModel.KHsigma = 0;
        this.WizardModel.Mt = 0;
        this.WizardModel.Mb = 0;
        this.WizardModel.Alphat = 0;
        this.WizardModel.Alphab = 0;
      }

      this.UpdategrbMxLocation();
    }

    public override string GetHead()
    {
      string calculationMethod = this.WizardModel.CalculationMethod == "Detailed with Ice Class" ? "detailed with ice class method" : "detailed method";
      return "Input general data for " + calculationMethod;
    }

    /// <summary>
    /// Only errors and ice-class warnings block advancing. ShowWarningMessage does not.
    /// </summary>
    public override bool IsValidated()
    {
      this.CheckInput();
      if (this.WizardModel.ShowErrorMessage || this.WizardModel.ShowIceClassWarning)
      {
        return false;
      }
      else
      {
        return true;
      }
    }

    private void CheckInput()
    {
      // Reset on every call so messages from earlier validations do not pile up.
      this.WizardModel.ListErrorMessage.Clear();
      this.WizardModel.ListWarningMessage.Clear();
      this.WizardModel.ShowErrorMessage = false;
      this.WizardModel.ShowWarningMessage = false;
      this.WizardModel.ShowIceClassWarning = false;

      if (string.IsNullOrEmpty(this.WizardModel.MaterialType))
      {
        this.WizardModel.ShowErrorMessage = true;
        this.WizardModel.ListErrorMessage.Add("Material type is not selected \n");
      }

      // Power, speed and speed cases are required only for direct-coupled plants. NaN is tested
      // separately because NaN == 0 is false.
      if (this.WizardModel.IsDirectCoupled)
      {
        if (this.WizardModel.CommonData.Power == 0 || double.IsNaN(this.WizardModel.CommonData.Power))
        {
          this.WizardModel.ShowErrorMessage = true;
          this.WizardModel.ListErrorMessage.Add("Rated shaft power is zero \n");
        }

        if (this.WizardModel.CommonData.Speed == 0 || double.IsNaN(this.WizardModel.CommonData.Speed))
        {
          this.WizardModel.ShowErrorMessage = true;
          this.WizardModel.ListErrorMessage.Add("Shaft speed(rpm) at MCR is zero \n");
        }

        if (this.WizardModel.CommonData.SpeedCaseData.Count == 0)
        {
          this.WizardModel.ShowErrorMessage = true;
          this.WizardModel.ListErrorMessage.Add("Speed ratio is not set \n");
        }
      }


      // Ice-class checks apply only to propeller shafts under the ice-class method, and only this
      // branch clears lstIceClassWarning.
      if (this.WizardModel.CalculationMethod == "Detailed with Ice Class" && this.WizardModel.CommonData.ShaftTypeDetailed == "Propeller shaft")
      {
        this.WizardModel.lstIceClassWarning.Clear();

        if (this.WizardModel.IceBendingMomentOnNotch <= 0 || double.IsNaN(this.WizardModel.IceBendingMomentOnNotch))
        {
          this.WizardModel.lstIceClassWarning.Add("Ice bending moment Mx is not specified \n");
          this.WizardModel.ShowIceClassWarning = true;
        }

        // Mex, L1 and L2 feed the automatic Mx calculation, so they are needed only when Mx is not
        // entered by hand.
        if (!this.WizardModel.IsManualInputMx)
        {
          if (this.WizardModel.CommonData.IceClassDataShaft.IceBendingMomentOnPropellerShaft <= 0 || double.IsNaN(this.WizardModel.CommonData.IceClassDataShaft.IceBendingMomentOnPropellerShaft))
          {
            this.WizardModel.lstIceClassWarning.Add("Ice bending moment on the propeller shaft Mex is not specified \n");
            this.WizardModel.ShowIceClassWarning = true;
          }

          if (this.WizardModel.CommonData.IceClassDataShaft.L1_LengthBet2AftmostBearings <= 0 || double.IsNaN(this.WizardModel.CommonData.IceClassDataShaft.L1_LengthBet2AftmostBearings))
          {
            this.WizardModel.lstIceClassWarning.Add("Length between the 2 aftmost bearings L1 is zero \n");
            this.WizardModel.ShowIceClassWarning = true;
          }

          if (this.WizardModel.CommonData.IceClassDataShaft.L2_LengthBet2nd3rdBearings <= 0 || double.IsNaN(this.WizardModel.CommonData.IceClassDataShaft.L2_LengthBet2nd3rdBearings))
          {
            this.WizardModel.lstIceClassWarning.Add("Length between the 2nd and 3rd bearings L2 is zero \n");
            this.WizardModel.ShowIceClassWarning = true;
          }
        }
      }
    }

    private void radCycles1_CheckedChanged(object sender, EventArgs e)
    {
      // radCycles2 has no handler. Choosing it unchecks radCycles1, which runs this with false.
      this.WizardModel.IsCycleOfOneHundredMillion = this.radCycles1.Checked;
    }

    private void radDirectCoupled_CheckedChanged(object sender, EventArgs e)
    {
      // Works the same way for the radGearedPlant partner.
      this.WizardModel.IsDirectCoupled = this.radDirectCoupled.Checked;
    }

    private void btnShowPicture_Click(object sender, EventArgs e)
    {
      DlgPicture dlg = new DlgPicture("Stainless Steel Types");
      // Modal; blocks until the picture dialog closes.
      dlg.ShowDialog(this);
    }

    private void txtLx_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
    {
      // The model is written before CalculateMx so the solver sees the new Lx. Lx = 0 sets
      // IsNeedModifySaftyFactor true.
      this.WizardModel.Lx_lengthFromAftBearingToNotch = this.txtLx.Value;
      this.CalculateMx();

      this.WizardModel.IsNeedModifySaftyFactor = this.WizardModel.Lx_lengthFromAftBearingToNotch <= 0;
    }

    private void txtMx_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
    {
      this.WizardModel.IceBendingMomentOnNotch = this.txtMx.Value;
    }

    private void chkManualInputMx_CheckedChanged(object sender, EventArgs e)
    {
      this.txtMx.Enabled = this.chkManualInputMx.Checked;
      // The model flag is stored, but CalculateMx decides from the checkbox itself.
      this.WizardModel.IsManualInputMx = this.chkManualInputMx.Checked;
      this.CalculateMx();
    }

    public void CalculateMx()
    {
      // In manual mode the typed Mx is left untouched.
      if (!this.chkManualInputMx.Checked)
      {
        IceClassSolver itceClassSolver = new IceClassSolver(this.WizardModel);
        // Writes IceBendingMomentOnNotch into the model, which is then copied into the text box.
        itceClassSolver.CalcualteIceBendingMomentOnNotch();
        this.txtMx.Value = this.WizardModel.IceBendingMomentOnNotch;
      }
    }

    private void chkExposedSeawater_CheckedChanged(object sender, EventArgs e)
    {
      this.WizardModel.IsExposedSeawater = this.chkExposedSeawater.Checked;
      // The cycle radios are usable only while exposure to seawater is ticked.
      if (!this.chkExposedSeawater.Checked)
      {
        this.groupBoxExposedSeawater.Enabled = this.radCycles1.Enabled = this.radCycles2.Enabled = false;
      }
      else
      {
        this.groupBoxExposedSeawater.Enabled = this.radCycles1.Enabled = this.radCycles2.Enabled = true;
      }

      // Warns when stainless steel is marked as not exposed, because it is then calculated as
      // ordinary material.
      if (!this.WizardModel.IsExposedSeawater && this.WizardModel.MaterialType != "Ordinary steel")
      {
        MessageBox.Show("The stainless steel material will be treated as ordinary material in the calculation if it is not exposed to water", "Material", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
      }
    }

    private void cmbSlopeMethod_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      // Index -1 leaves the model's slope method unchanged.
      if (this.cmbSlopeMethod.SelectedIndex >= 0)
      {
        this.WizardModel.SlopeMethodForStainlessSteel = this.cmbSlopeMethod.Text;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout. radGearedPlant and radCycles2 get no handlers. Several controls are tied to
    /// model properties through dataModelBindingSource.
    /// </summary>
    private void InitializeComponent()
    {
      this.groupBox1 = new Panel();
      this.radDirectCoupled = new System.Windows.Forms.RadioButton();
      this.radGearedPlant = new System.Windows.Forms.RadioButton();
      this.groupBoxExposedSeawater = new Panel();
      this.radCycles1 = new RadioButton();
      this.radCycles2 = new RadioButton();
      this.label15 = new System.Windows.Forms.Label();
      this.label12 = new System.Windows.Forms.Label();
      this.chkExposedSeawater = new CheckBox();
      this.chkPropellerShaftInWaySternTubeBearing = new CheckBox();
      this.cmbMaterialType = new ComboBox();
      this.btnShowPicture = new Button();
      this.picIceBending = new PictureBox();
      this.txtLx = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
      this.txtMex = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
      this.txtMx = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
      this.chkManualInputMx = new CheckBox();
      this.grbMx = new GroupBox();
      this.cmbSlopeMethod = new ComboBox();
      this.lblSlopeMethod = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.dataModelBindingSource)).BeginInit();
      this.groupBox1.SuspendLayout();
      this.groupBoxExposedSeawater.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.picIceBending)).BeginInit();
      this.grbMx.SuspendLayout();
      this.SuspendLayout();
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.radDirectCoupled);
      this.groupBox1.Controls.Add(this.radGearedPlant);
      this.groupBox1.Location = new System.Drawing.Point(91, 67);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(120, 48);
      this.groupBox1.TabIndex = 2;
      // 
      // radDirectCoupled
      // 
      this.radDirectCoupled.AutoSize = true;
      this.radDirectCoupled.Location = new System.Drawing.Point(6, 5);
      this.radDirectCoupled.Name = "radDirectCoupled";
      this.radDirectCoupled.Size = new System.Drawing.Size(94, 17);
      this.radDirectCoupled.TabIndex = 0;
      this.radDirectCoupled.Text = "Direct coupled";
      this.radDirectCoupled.UseVisualStyleBackColor = true;
      this.radDirectCoupled.CheckedChanged += new EventHandler(radDirectCoupled_CheckedChanged);
      // 
      // radGearedPlant
      // 
      this.radGearedPlant.AutoSize = true;
      this.radGearedPlant.Location = new System.Drawing.Point(6, 24);
      this.radGearedPlant.Name = "radGearedPlant";
      this.radGearedPlant.Size = new System.Drawing.Size(86, 17);
      this.radGearedPlant.TabIndex = 1;
      this.radGearedPlant.Text = "Geared plant";
      this.radGearedPlant.UseVisualStyleBackColor = true;
      // 
      // groupBoxExposedSeawater
      // 
      this.groupBoxExposedSeawater.Controls.Add(this.radCycles1);
      this.groupBoxExposedSeawater.Controls.Add(this.radCycles2);
      this.groupBoxExposedSeawater.Location = new System.Drawing.Point(242, 67);
      this.groupBoxExposedSeawater.Name = "groupBoxExposedSeawater";
      this.groupBoxExposedSeawater.Size = new System.Drawing.Size(198, 48);
      this.groupBoxExposedSeawater.TabIndex = 5;
      this.groupBoxExposedSeawater.Visible = false;
      // 
      // radCycles1
      // 
      this.radCycles1.AutoSize = true;
      this.radCycles1.Checked = true;
      this.radCycles1.Location = new System.Drawing.Point(4, 2);
      this.radCycles1.Name = "radCycles1";
      this.radCycles1.Size = new System.Drawing.Size(83, 17);
      this.radCycles1.TabIndex = 0;
      this.radCycles1.TabStop = true;
      this.radCycles1.Text = "Cycles 10^8";
      this.radCycles1.UseVisualStyleBackColor = true;
      this.radCycles1.CheckedChanged += new EventHandler(radCycles1_CheckedChanged);
      // 
      // radCycles2
      // 
      this.radCycles2.AutoSize = true;
      this.radCycles2.Location = new System.Drawing.Point(4, 22);
      this.radCycles2.Name = "radCycles2";
      this.radCycles2.Size = new System.Drawing.Size(116, 17);
      this.radCycles2.TabIndex = 1;
      this.radCycles2.Text = "Cycles 10^9-10^10";
      this.radCycles2.UseVisualStyleBackColor = true;
      // 
      // label15
      // 
      this.label15.AutoSize = true;
      this.label15.Location = new System.Drawing.Point(8, 19);
      this.label15.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.label15.Name = "label15";
      this.label15.Size = new System.Drawing.Size(73, 13);
      this.label15.TabIndex = 28;
      this.label15.Text = "Material type :";
      // 
      // label12
      // 
      this.label12.AutoSize = true;
      this.label12.Location = new System.Drawing.Point(8, 75);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(60, 13);
      this.label12.TabIndex = 25;
      this.label12.Text = "Plant type :";
      // 
      // chkExposedSeawater
      // 
      this.chkExposedSeawater.AutoSize = true;
      this.chkExposedSeawater.Checked = true;
      this.chkExposedSeawater.CheckState = CheckState.Checked;
      this.chkExposedSeawater.Location = new System.Drawing.Point(246, 49);
      this.chkExposedSeawater.Name = "chkExposedSeawater";
      this.chkExposedSeawater.Size = new System.Drawing.Size(194, 17);
      this.chkExposedSeawater.TabIndex = 2;
      this.chkExposedSeawater.Text = "Stainless steel exposed to seawater\r\n";
      this.chkExposedSeawater.UseVisualStyleBackColor = true;
      this.chkExposedSeawater.Visible = false;
      this.chkExposedSeawater.CheckedChanged += new EventHandler(chkExposedSeawater_CheckedChanged);
      // 
      // chkPropellerShaftInWaySternTubeBearing
      // 
      this.chkPropellerShaftInWaySternTubeBearing.AutoSize = true;
      this.chkPropellerShaftInWaySternTubeBearing.DataBindings.Add(new Binding("CheckState", this.dataModelBindingSource, "IsNeedModifySaftyFactor", true, DataSourceUpdateMode.OnPropertyChanged));
      this.chkPropellerShaftInWaySternTubeBearing.DataBindings.Add(new Binding("Checked", this.dataModelBindingSource, "IsNeedModifySaftyFactor", true));
      this.chkPropellerShaftInWaySternTubeBearing.Location = new System.Drawing.Point(246, 21);
      this.chkPropellerShaftInWaySternTubeBearing.Name = "chkPropellerShaftInWaySternTubeBearing";
      this.chkPropellerShaftInWaySternTubeBearing.Size = new System.Drawing.Size(307, 17);
      this.chkPropellerShaftInWaySternTubeBearing.TabIndex = 1;
      this.chkPropellerShaftInWaySternTubeBearing.Text = "Propeller shaft in way of and aft of the aft stern tube bearing";
      this.chkPropellerShaftInWaySternTubeBearing.UseVisualStyleBackColor = true;
      // 
      // cmbMaterialType
      // 
      this.cmbMaterialType.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cmbMaterialType.FormattingEnabled = true;
      this.cmbMaterialType.Location = new System.Drawing.Point(92, 19);
      this.cmbMaterialType.Name = "cmbMaterialType";
      this.cmbMaterialType.Size = new System.Drawing.Size(119, 21);
      this.cmbMaterialType.TabIndex = 0;
      // 
      // btnShowPicture
      // 
      this.btnShowPicture.Location = new System.Drawing.Point(217, 19);
      this.btnShowPicture.Name = "btnShowPicture";
      this.btnShowPicture.Size = new System.Drawing.Size(24, 21);
      this.btnShowPicture.TabIndex = 92;
      this.btnShowPicture.Text = "...";
      this.btnShowPicture.UseVisualStyleBackColor = true;
      this.btnShowPicture.Click += new EventHandler(this.btnShowPicture_Click);
      // 
      // picIceBending
      // 
      this.picIceBending.Image = global::GALDALOR.NMCP.ShaftFatigue.Win.Properties.Resources.BladeFailureLoadSection;
      this.picIceBending.Location = new System.Drawing.Point(7, 14);
      this.picIceBending.Name = "picIceBending";
      this.picIceBending.Size = new System.Drawing.Size(361, 132);
      this.picIceBending.SizeMode = PictureBoxSizeMode.Zoom;
      this.picIceBending.TabIndex = 93;
      this.picIceBending.TabStop = false;
      // 
      // txtLx
      // 
      this.txtLx.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "Lx_lengthFromAftBearingToNotch", true));
      this.txtLx.Decimals = 2;
      this.txtLx.EditWidth = 64;
      this.txtLx.Font = new System.Drawing.Font("Verdana", 8.25F);
      this.txtLx.ForceNumeric = true;
      this.txtLx.ForeColor = System.Drawing.Color.Black;
      this.txtLx.FormatType = "";
      this.txtLx.Location = new System.Drawing.Point(171, 119);
      this.txtLx.LockNumericInput = false;
      this.txtLx.Maximum = 0D;
      this.txtLx.Minimum = 0D;
      this.txtLx.Name = "txtLx";
      this.txtLx.Physical = "";
      this.txtLx.RangeCheck = false;
      this.txtLx.RangeCheckWarningText = null;
      this.txtLx.ReadOnly = false;
      this.txtLx.ScientificFormat = false;
      this.txtLx.ShowToolTip = false;
      this.txtLx.ShowUnit = true;
      this.txtLx.Size = new System.Drawing.Size(150, 21);
      this.txtLx.StorageUnit = "";
      this.txtLx.TabIndex = 3;
      this.txtLx.Unit = "m";
      this.txtLx.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
      this.txtLx.UnitOffset = 5;
      this.txtLx.Value = 0D;
      this.txtLx.ValueDouble = 0D;
      this.txtLx.ValueChanged += new TextBoxNumeric.ValueChangedHandler(this.txtLx_ValueChanged);
      // 
      // txtMex
      // 
      this.txtMex.Decimals = 2;
      this.txtMex.EditWidth = 64;
      this.txtMex.Font = new System.Drawing.Font("Verdana", 8.25F);
      this.txtMex.ForceNumeric = true;
      this.txtMex.ForeColor = System.Drawing.Color.Black;
      this.txtMex.FormatType = "";
      this.txtMex.Location = new System.Drawing.Point(80, 21);
      this.txtMex.LockNumericInput = false;
      this.txtMex.Maximum = 0D;
      this.txtMex.Minimum = 0D;
      this.txtMex.Name = "txtMex";
      this.txtMex.Physical = "";
      this.txtMex.RangeCheck = false;
      this.txtMex.RangeCheckWarningText = null;
      this.txtMex.ReadOnly = true;
      this.txtMex.ScientificFormat = false;
      this.txtMex.ShowToolTip = false;
      this.txtMex.ShowUnit = true;
      this.txtMex.Size = new System.Drawing.Size(141, 21);
      this.txtMex.StorageUnit = "";
      this.txtMex.TabIndex = 95;
      this.txtMex.Unit = "kNm";
      this.txtMex.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
      this.txtMex.UnitOffset = 5;
      this.txtMex.Value = 0D;
      this.txtMex.ValueDouble = 0D;
      // 
      // txtMx
      // 
      this.txtMx.DataBindings.Add(new System.Windows.Forms.Binding("Tag", this.dataModelBindingSource, "IceBendingMomentOnNotch", true));
      this.txtMx.Decimals = 2;
      this.txtMx.EditWidth = 64;
      this.txtMx.Font = new System.Drawing.Font("Verdana", 8.25F);
      this.txtMx.ForceNumeric = true;
      this.txtMx.ForeColor = System.Drawing.Color.Black;
      this.txtMx.FormatType = "";
      this.txtMx.Location = new System.Drawing.Point(287, 53);
      this.txtMx.LockNumericInput = false;
      this.txtMx.Maximum = 0D;
      this.txtMx.Minimum = 0D;
      this.txtMx.Name = "txtMx";
      this.txtMx.Physical = "";
      this.txtMx.RangeCheck = false;
      this.txtMx.RangeCheckWarningText = null;
      this.txtMx.ReadOnly = false;
      this.txtMx.ScientificFormat = false;
      this.txtMx.ShowToolTip = false;
      this.txtMx.ShowUnit = true;
      this.txtMx.Size = new System.Drawing.Size(141, 21);
      this.txtMx.StorageUnit = "";
      this.txtMx.TabIndex = 4;
      this.txtMx.Unit = "kNm";
      this.txtMx.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
      this.txtMx.UnitOffset = 5;
      this.txtMx.Value = 0D;
      this.txtMx.ValueDouble = 0D;
      this.txtMx.ValueChanged += new TextBoxNumeric.ValueChangedHandler(this.txtMx_ValueChanged);
      // 
      // chkManualInputMx
      // 
      this.chkManualInputMx.AutoSize = true;
      this.chkManualInputMx.DataBindings.Add(new Binding("Checked", this.dataModelBindingSource, "IsManualInputMx", true));
      this.chkManualInputMx.DataBindings.Add(new Binding("CheckState", this.dataModelBindingSource, "IsManualInputMx", true));
      this.chkManualInputMx.Location = new System.Drawing.Point(287, 30);
      this.chkManualInputMx.Name = "chkManualInputMx";
      this.chkManualInputMx.Size = new System.Drawing.Size(87, 17);
      this.chkManualInputMx.TabIndex = 96;
      this.chkManualInputMx.Text = "Manual input";
      this.chkManualInputMx.UseVisualStyleBackColor = true;
      this.chkManualInputMx.CheckedChanged += new EventHandler(this.chkManualInputMx_CheckedChanged);
      // 
      // grbMx
      // 
      this.grbMx.Controls.Add(this.txtMex);
      this.grbMx.Controls.Add(this.chkManualInputMx);
      this.grbMx.Controls.Add(this.txtLx);
      this.grbMx.Controls.Add(this.txtMx);
      this.grbMx.Controls.Add(this.picIceBending);
      this.grbMx.Location = new System.Drawing.Point(446, 0);
      this.grbMx.Name = "grbMx";
      this.grbMx.Size = new System.Drawing.Size(442, 153);
      this.grbMx.TabIndex = 97;
      this.grbMx.TabStop = false;
      this.grbMx.Text = "Blade failure bending moment iwo section";
      // 
      // cmbSlopeMethod
      // 
      this.cmbSlopeMethod.DropDownStyle = ComboBoxStyle.DropDownList;
      this.cmbSlopeMethod.FormattingEnabled = true;
      this.cmbSlopeMethod.Location = new System.Drawing.Point(242, 125);
      this.cmbSlopeMethod.Name = "cmbSlopeMethod";
      this.cmbSlopeMethod.Size = new System.Drawing.Size(198, 21);
      this.cmbSlopeMethod.TabIndex = 98;
      this.cmbSlopeMethod.SelectedIndexChanged += new EventHandler(this.cmbSlopeMethod_SelectedIndexChanged);
      // 
      // lblSlopeMethod
      // 
      this.lblSlopeMethod.AutoSize = true;
      this.lblSlopeMethod.Location = new System.Drawing.Point(138, 128);
      this.lblSlopeMethod.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
      this.lblSlopeMethod.Name = "lblSlopeMethod";
      this.lblSlopeMethod.Size = new System.Drawing.Size(78, 13);
      this.lblSlopeMethod.TabIndex = 99;
      this.lblSlopeMethod.Text = "Slope method :";
      // 
      // StepGeneralDataDetailed
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.Controls.Add(this.lblSlopeMethod);
      this.Controls.Add(this.cmbSlopeMethod);
      this.Controls.Add(this.btnShowPicture);
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(this.groupBoxExposedSeawater);
      this.Controls.Add(this.label15);
      this.Controls.Add(this.label12);
      this.Controls.Add(this.chkExposedSeawater);
      this.Controls.Add(this.chkPropellerShaftInWaySternTubeBearing);
      this.Controls.Add(this.cmbMaterialType);
      this.Controls.Add(this.grbMx);
      this.Name = "StepGeneralDataDetailed";
      this.Size = new System.Drawing.Size(951, 153);
      ((System.ComponentModel.ISupportInitialize)(this.dataModelBindingSource)).EndInit();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.groupBoxExposedSeawater.ResumeLayout(false);
      this.groupBoxExposedSeawater.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.picIceBending)).EndInit();
      this.grbMx.ResumeLayout(false);
      this.grbMx.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
