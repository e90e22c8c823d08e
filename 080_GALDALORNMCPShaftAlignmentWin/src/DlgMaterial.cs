/*
 * Provides a dialog for editing material properties: type, density, water and oil density, elastic
 * and shear modulus, and buoyancy mode. The parameterless constructor shows only the material
 * panel and rearranges the form around it. The other constructor also shows the element count and
 * buoyancy choices and fills the fields from a given MaterialProperties. LoadSettings applies each
 * box's unit format from UnitSettingMgr, then fills values either from that object or from the
 * stored application defaults. The public getters convert the displayed values back from the
 * current display unit to kg/m3 or Pa.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.ShaftAlignment.Model;
using System;
using System.Windows.Forms;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    using CellStyles = GALDALOR.NMCP.Common.Win.CellStyles;

    /// <summary>
    /// A form for entering material properties.
    /// </summary>
    public class DlgMaterial : Form
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, and that is what sends
        /// LoadSettings to the stored-defaults branch.
        /// </summary>
        private readonly MaterialProperties _mp;
        private System.ComponentModel.IContainer components;
        private Button btnCancel;
        private Button btnOK;
        private Label label1;
        protected TextBoxNumeric numElementCount;
        private Label label2;
        private TextBox txtType;
        protected TextBoxNumeric numDensity;
        private Label label3;
        protected TextBoxNumeric numElasticModulus;
        private Label label4;
        protected TextBoxNumeric numShearModulus;
        private Label label5;
        private Label label18;
        private Label label6;
        private RadioButton radInAir;
        private RadioButton radInWater;
        private RadioButton radInOil;
        private Panel panelMaterialSettings;
        private Panel panelBuoyancySettings;
        private Panel panelSelectedElements;
        private Button btnReset;
        private ToolTip toolTip1;
        private Label lblMessage;
        private TextBoxNumeric numWaterDensity;
        private Label label7;
        private TextBoxNumeric numOilDensity;
        private Label label8;

        /// <summary>
        /// Initializes a new instance of the <see cref="DlgMaterial"/> class.
        /// </summary>
        public DlgMaterial()
        {
            // Must run first, because every later statement reads or moves controls that
            // InitializeComponent creates.
            this.InitializeComponent();
            CellStyles.FormatDialog(this, true, true);

            // Only material settings is visible
            this.panelSelectedElements.Visible = false;
            this.panelBuoyancySettings.Visible = false;
            // Moves the material panel to the spot that the hidden selected-elements panel takes
            // in the designer.
            this.panelMaterialSettings.Location = new System.Drawing.Point(15, 7);
            // The material type cannot be edited in this mode; it keeps the designer text.
            this.txtType.Enabled = false;
            this.btnReset.Visible = true;

            // Re-position buttons and form
            var spacing = 20;
            // Places the buttons 20 pixels below the material panel; for example, a panel at Y = 7
            // with a height of 180 gives buttonY = 7 + 180 + 20 = 207.
            var buttonY = this.panelMaterialSettings.Location.Y + this.panelMaterialSettings.Height + spacing;
            this.btnOK.Location = new System.Drawing.Point(this.btnOK.Location.X, buttonY);
            this.btnReset.Location = new System.Drawing.Point(this.btnReset.Location.X, buttonY);
            this.btnCancel.Location = new System.Drawing.Point(this.btnCancel.Location.X, buttonY);
            // Form.Height is the outer height while button positions are client coordinates, so
            // the caption height is added; with buttonY = 207 this is 207 + 27 + 40 + caption.
            this.Height = buttonY + this.btnOK.Height + 2 * spacing + SystemInformation.CaptionHeight;
            // Because _mp is null here, the fields are filled from the stored defaults. The
            // buoyancy radio buttons are hidden, so Buoyancy returns InAir, which the designer
            // checks.
            this.LoadSettings();
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="DlgMaterial"/> class.
        /// </summary>
        public DlgMaterial(int selectedElementCount, MaterialProperties materialProperty)
        {
            this.InitializeComponent();
            this._mp = materialProperty;
            // Shown for information only; the designer disables this box.
            this.numElementCount.Value = Convert.ToDouble(selectedElementCount);
            CellStyles.FormatDialog(this, true, true);
            // Runs after _mp is assigned so that the fields come from the given object rather than
            // from the defaults.
            this.LoadSettings();
        }

        /// <summary>
        /// Gets material type.
        /// </summary>
        public string Type
        {
            get
            {
                return this.txtType.Text;
            }
        }

        /// <summary>
        /// Gets density in SI-unit.
        /// </summary>
        public double Density
        {
            get
            {
                // Multiplies the box value by the current display unit to form a quantity, then
                // converts it to kg/m3; for example, 7.85 shown in g/cm3 returns 7850.
                MassDensity unit = (MassDensity)UnitSettingMgr.FindUnitSetting("Density").CurrentQuantity;
                return ((Quantity)(this.numDensity.Value * unit)).ConvertTo((Quantity)MassDensity.KilogramPerMeterCubed);
            }
        }

        /// <summary>
        /// Gets water density in SI-unit.
        /// </summary>
        public double WaterDensity
        {
            get
            {
                MassDensity unit = (MassDensity)UnitSettingMgr.FindUnitSetting("Density").CurrentQuantity;
                return ((Quantity)(this.numWaterDensity.Value * unit)).ConvertTo((Quantity)MassDensity.KilogramPerMeterCubed);
            }
        }

        /// <summary>
        /// Gets oil density in SI-unit.
        /// </summary>
        public double OilDensity
        {
            get
            {
                MassDensity unit = (MassDensity)UnitSettingMgr.FindUnitSetting("Density").CurrentQuantity;
                return ((Quantity)(this.numOilDensity.Value * unit)).ConvertTo((Quantity)MassDensity.KilogramPerMeterCubed);
            }
        }

        /// <summary>
        /// Gets elastic modulus in SI-unit.
        /// </summary>
        public double ElasticModulus
        {
            get
            {
                // Elastic and shear modulus share a single unit setting, so both boxes always use
                // the same display unit.
                Stress unit = (Stress)UnitSettingMgr.FindUnitSetting("Elastic and shear modulus").CurrentQuantity;
                return ((Quantity)(this.numElasticModulus.Value * unit)).ConvertTo((Quantity)Stress.Pascal);
            }
        }

        /// <summary>
        /// Gets shear modulus in SI-unit.
        /// </summary>
        public double ShearModulus
        {
            get
            {
                Stress unit = (Stress)UnitSettingMgr.FindUnitSetting("Elastic and shear modulus").CurrentQuantity;
                return ((Quantity)(this.numShearModulus.Value * unit)).ConvertTo((Quantity)Stress.Pascal);
            }
        }

        /// <summary>
        /// Gets buoyancy setting.
        /// </summary>
        public int Buoyancy
        {
            get
            {
                // Water is tested before oil; if neither is checked, the result is InAir. The enum
                // is returned as an int.
                if (this.radInWater.Checked)
                {
                    return (int)MaterialProperties.BuoyancyEnum.InWater;
                }
                else if (this.radInOil.Checked)
                {
                    return (int)MaterialProperties.BuoyancyEnum.InOil;
                }
                else
                {
                    return (int)MaterialProperties.BuoyancyEnum.InAir;
                }
            }
        }

        /// <summary>
        /// Sets up the unit formatting before any value is written, so the values are shown with
        /// the current unit, decimals and scientific format.
        /// </summary>
        private void LoadSettings()
        {
            this.numDensity.ScientificFormat = UnitSettingMgr.FindUnitSetting("Density").Scientific;
            this.numDensity.Decimals = UnitSettingMgr.FindUnitSetting("Density").Decimals;
            this.numDensity.Unit = UnitSettingMgr.FindUnitSetting("Density").Units;
            this.numElasticModulus.ScientificFormat = UnitSettingMgr.FindUnitSetting("Elastic and shear modulus").Scientific;
            this.numElasticModulus.Decimals = UnitSettingMgr.FindUnitSetting("Elastic and shear modulus").Decimals;
            this.numElasticModulus.Unit = UnitSettingMgr.FindUnitSetting("Elastic and shear modulus").Units;
            this.numShearModulus.ScientificFormat = UnitSettingMgr.FindUnitSetting("Elastic and shear modulus").Scientific;
            this.numShearModulus.Decimals = UnitSettingMgr.FindUnitSetting("Elastic and shear modulus").Decimals;
            this.numShearModulus.Unit = UnitSettingMgr.FindUnitSetting("Elastic and shear modulus").Units;
            this.numWaterDensity.ScientificFormat = UnitSettingMgr.FindUnitSetting("Density").Scientific;
            this.numWaterDensity.Decimals = UnitSettingMgr.FindUnitSetting("Density").Decimals;
            this.numWaterDensity.Unit = UnitSettingMgr.FindUnitSetting("Density").Units;
            this.numOilDensity.ScientificFormat = UnitSettingMgr.FindUnitSetting("Density").Scientific;
            this.numOilDensity.Decimals = UnitSettingMgr.FindUnitSetting("Density").Decimals;
            this.numOilDensity.Unit = UnitSettingMgr.FindUnitSetting("Density").Units;

            // Load settings
            if (this._mp != null)
            {
                // The object's values are converted from their stored unit into the current
                // display unit. Water and oil density are not set in this branch.
                this.txtType.Text = this._mp.Type;
                this.numDensity.Value = ((Quantity)this._mp.Density).ConvertTo(UnitSettingMgr.FindUnitSetting("Density").CurrentQuantity);
                this.numElasticModulus.Value = ((Quantity)this._mp.ElasticModulus).ConvertTo(UnitSettingMgr.FindUnitSetting("Elastic and shear modulus").CurrentQuantity);
                this.numShearModulus.Value = ((Quantity)this._mp.ShearModulus).ConvertTo(UnitSettingMgr.FindUnitSetting("Elastic and shear modulus").CurrentQuantity);
                // If Buoyancy matches none of the three values, no radio button is changed and the
                // current selection remains.
                if (this._mp.Buoyancy == MaterialProperties.BuoyancyEnum.InAir)
                {
                    this.radInAir.Checked = true;
                }
                else if (this._mp.Buoyancy == MaterialProperties.BuoyancyEnum.InWater)
                {
                    this.radInWater.Checked = true;
                }
                else if (this._mp.Buoyancy == MaterialProperties.BuoyancyEnum.InOil)
                {
                    this.radInOil.Checked = true;
                }
            }
            else
            {
                // Stored defaults are SI numbers; multiplying by the SI unit and converting gives
                // the display value, for example 7850 kg/m3 shown as 7.85 when the unit is g/cm3.
                // txtType is not touched here.
                this.numDensity.Value = ((Quantity)(Model.Properties.Settings.Default.Density * MassDensity.KilogramPerMeterCubed)).ConvertTo(UnitSettingMgr.FindUnitSetting("Density").CurrentQuantity);
                this.numWaterDensity.Value = ((Quantity)(Model.Properties.Settings.Default.WaterDensity * MassDensity.KilogramPerMeterCubed)).ConvertTo(UnitSettingMgr.FindUnitSetting("Density").CurrentQuantity);
                this.numOilDensity.Value = ((Quantity)(Model.Properties.Settings.Default.OilDensity * MassDensity.KilogramPerMeterCubed)).ConvertTo(UnitSettingMgr.FindUnitSetting("Density").CurrentQuantity);
                this.numElasticModulus.Value = ((Quantity)(Model.Properties.Settings.Default.ElasticModulus * Stress.Pascal)).ConvertTo(UnitSettingMgr.FindUnitSetting("Elastic and shear modulus").CurrentQuantity);
                this.numShearModulus.Value = ((Quantity)(Model.Properties.Settings.Default.ShearModulus * Stress.Pascal)).ConvertTo(UnitSettingMgr.FindUnitSetting("Elastic and shear modulus").CurrentQuantity);
            }
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            // Restores the application settings to their defaults. Reset is only made visible by
            // the parameterless constructor, where _mp is null, so the reload that follows reads
            // these restored defaults.
            Model.Properties.Settings.Default.Reset();
            this.LoadSettings();
        }

        /// <summary>
        /// CheckedChanged fires both on the button that becomes checked and on the one that is
        /// cleared. Each handler only re-reads the current state, so the repeated calls are
        /// harmless.
        /// </summary>
        private void radInAir_CheckedChanged(object sender, EventArgs e)
        {
            this.AdjustBehaviorOfnumDensity();
        }

        private void radInWater_CheckedChanged(object sender, EventArgs e)
        {
            this.AdjustBehaviorOfnumDensity();
        }

        private void radInOil_CheckedChanged(object sender, EventArgs e)
        {
            this.AdjustBehaviorOfnumDensity();
        }

        /// <summary>
        /// Shows a notice when water or oil buoyancy is chosen and hides it for no correction. The
        /// text set here replaces the designer text of lblMessage.
        /// </summary>
        private void AdjustBehaviorOfnumDensity()
        {
            if (this.radInWater.Checked)
            {
                this.lblMessage.Visible = true;
                this.lblMessage.Text = "Gravity force will be corrected by buoyancy in water";
            }
            else if (this.radInOil.Checked)
            {
                this.lblMessage.Visible = true;
                this.lblMessage.Text = "Gravity force will be corrected by buoyancy in oil";
            }
            else
            {
                this.lblMessage.Visible = false;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components holds the tooltip created by InitializeComponent; it is disposed only
            // when disposing is true.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form DesignerIGen generated code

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
            this.label2 = new System.Windows.Forms.Label();
            this.txtType = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.radInAir = new System.Windows.Forms.RadioButton();
            this.radInWater = new System.Windows.Forms.RadioButton();
            this.radInOil = new System.Windows.Forms.RadioButton();
            this.panelMaterialSettings = new System.Windows.Forms.Panel();
            this.numOilDensity = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.label7 = new System.Windows.Forms.Label();
            this.numWaterDensity = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.numDensity = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.numElasticModulus = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.numShearModulus = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.panelBuoyancySettings = new System.Windows.Forms.Panel();
            this.lblMessage = new System.Windows.Forms.Label();
            this.panelSelectedElements = new System.Windows.Forms.Panel();
            this.numElementCount = new GALDALOR.NMCP.Common.Win.TextBoxNumeric();
            this.btnReset = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label8 = new System.Windows.Forms.Label();
            this.panelMaterialSettings.SuspendLayout();
            this.panelBuoyancySettings.SuspendLayout();
            this.panelSelectedElements.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(222, 420);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(71, 27);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(145, 420);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(71, 27);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(100, 13);
            this.label1.TabIndex = 6;
            this.label1.Text = "Selected elements :";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 25);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 13);
            this.label2.TabIndex = 8;
            this.label2.Text = "Material type :";
            // 
            // txtType
            // 
            this.txtType.Location = new System.Drawing.Point(103, 25);
            this.txtType.Name = "txtType";
            this.txtType.Size = new System.Drawing.Size(160, 20);
            this.txtType.TabIndex = 1;
            this.txtType.Text = "Steel";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 51);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(48, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Density :";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 78);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(62, 13);
            this.label4.TabIndex = 12;
            this.label4.Text = "E-modulus :";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 105);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(83, 13);
            this.label5.TabIndex = 14;
            this.label5.Text = "Shear-modulus :";
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label18.Location = new System.Drawing.Point(3, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(112, 13);
            this.label18.TabIndex = 36;
            this.label18.Text = "Material properties";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label6.Location = new System.Drawing.Point(3, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(110, 13);
            this.label6.TabIndex = 37;
            this.label6.Text = "Buoyancy settings";
            // 
            // radInAir
            // 
            this.radInAir.AutoSize = true;
            this.radInAir.Checked = true;
            this.radInAir.Location = new System.Drawing.Point(0, 25);
            this.radInAir.Name = "radInAir";
            this.radInAir.Size = new System.Drawing.Size(138, 17);
            this.radInAir.TabIndex = 5;
            this.radInAir.TabStop = true;
            this.radInAir.Text = "No buoyancy correction";
            this.radInAir.UseVisualStyleBackColor = true;
            this.radInAir.CheckedChanged += new System.EventHandler(this.radInAir_CheckedChanged);
            // 
            // radInWater
            // 
            this.radInWater.AutoSize = true;
            this.radInWater.Location = new System.Drawing.Point(0, 48);
            this.radInWater.Name = "radInWater";
            this.radInWater.Size = new System.Drawing.Size(253, 17);
            this.radInWater.TabIndex = 6;
            this.radInWater.Text = "Buoyancy in water (water density = 1000 kg/m3)";
            this.radInWater.UseVisualStyleBackColor = true;
            this.radInWater.CheckedChanged += new System.EventHandler(this.radInWater_CheckedChanged);
            // 
            // radInOil
            // 
            this.radInOil.AutoSize = true;
            this.radInOil.Location = new System.Drawing.Point(0, 71);
            this.radInOil.Name = "radInOil";
            this.radInOil.Size = new System.Drawing.Size(212, 17);
            this.radInOil.TabIndex = 7;
            this.radInOil.Text = "Buoyancy in oil (oil density = 850kg/m3)";
            this.radInOil.UseVisualStyleBackColor = true;
            this.radInOil.CheckedChanged += new System.EventHandler(this.radInOil_CheckedChanged);
            // 
            // panelMaterialSettings
            // 
            this.panelMaterialSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.panelMaterialSettings.Controls.Add(this.label8);
            this.panelMaterialSettings.Controls.Add(this.numOilDensity);
            this.panelMaterialSettings.Controls.Add(this.label7);
            this.panelMaterialSettings.Controls.Add(this.numWaterDensity);
            this.panelMaterialSettings.Controls.Add(this.txtType);
            this.panelMaterialSettings.Controls.Add(this.label2);
            this.panelMaterialSettings.Controls.Add(this.label3);
            this.panelMaterialSettings.Controls.Add(this.numDensity);
            this.panelMaterialSettings.Controls.Add(this.label4);
            this.panelMaterialSettings.Controls.Add(this.label18);
            this.panelMaterialSettings.Controls.Add(this.numElasticModulus);
            this.panelMaterialSettings.Controls.Add(this.numShearModulus);
            this.panelMaterialSettings.Controls.Add(this.label5);
            this.panelMaterialSettings.Location = new System.Drawing.Point(15, 91);
            this.panelMaterialSettings.Name = "panelMaterialSettings";
            this.panelMaterialSettings.AutoSize = true;
            this.panelMaterialSettings.TabIndex = 38;
            // 
            // numOilDensity
            // 
            this.numOilDensity.Decimals = 0;
            this.numOilDensity.EditWidth = 64;
            this.numOilDensity.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numOilDensity.ForceNumeric = true;
            this.numOilDensity.ForeColor = System.Drawing.Color.Black;
            this.numOilDensity.FormatType = "";
            this.numOilDensity.Location = new System.Drawing.Point(103, 159);
            this.numOilDensity.LockNumericInput = false;
            this.numOilDensity.Maximum = 0D;
            this.numOilDensity.Minimum = 0D;
            this.numOilDensity.Name = "numOilDensity";
            this.numOilDensity.Physical = "";
            this.numOilDensity.RangeCheck = false;
            this.numOilDensity.RangeCheckWarningText = null;
            this.numOilDensity.ReadOnly = false;
            this.numOilDensity.ScientificFormat = false;
            this.numOilDensity.ShowToolTip = false;
            this.numOilDensity.ShowUnit = true;
            this.numOilDensity.Size = new System.Drawing.Size(160, 21);
            this.numOilDensity.StorageUnit = "";
            this.numOilDensity.TabIndex = 42;
            this.numOilDensity.Unit = "";
            this.numOilDensity.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.numOilDensity.UnitOffset = 17;
            this.numOilDensity.Value = 0D;
            this.numOilDensity.ValueDouble = 0D;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(3, 132);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(83, 13);
            this.label7.TabIndex = 42;
            this.label7.Text = "Density (water) :";
            // 
            // numWaterDensity
            // 
            this.numWaterDensity.Decimals = 0;
            this.numWaterDensity.EditWidth = 64;
            this.numWaterDensity.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numWaterDensity.ForceNumeric = true;
            this.numWaterDensity.ForeColor = System.Drawing.Color.Black;
            this.numWaterDensity.FormatType = "";
            this.numWaterDensity.Location = new System.Drawing.Point(103, 132);
            this.numWaterDensity.LockNumericInput = false;
            this.numWaterDensity.Maximum = 0D;
            this.numWaterDensity.Minimum = 0D;
            this.numWaterDensity.Name = "numWaterDensity";
            this.numWaterDensity.Physical = "";
            this.numWaterDensity.RangeCheck = false;
            this.numWaterDensity.RangeCheckWarningText = null;
            this.numWaterDensity.ReadOnly = false;
            this.numWaterDensity.ScientificFormat = false;
            this.numWaterDensity.ShowToolTip = false;
            this.numWaterDensity.ShowUnit = true;
            this.numWaterDensity.Size = new System.Drawing.Size(160, 21);
            this.numWaterDensity.StorageUnit = "";
            this.numWaterDensity.TabIndex = 37;
            this.numWaterDensity.Unit = "";
            this.numWaterDensity.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.numWaterDensity.UnitOffset = 17;
            this.numWaterDensity.Value = 0D;
            this.numWaterDensity.ValueDouble = 0D;
            // 
            // numDensity
            // 
            this.numDensity.BackColor = System.Drawing.Color.White;
            this.numDensity.Decimals = 0;
            this.numDensity.EditWidth = 64;
            this.numDensity.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numDensity.ForceNumeric = true;
            this.numDensity.ForeColor = System.Drawing.Color.Black;
            this.numDensity.FormatType = "";
            this.numDensity.Location = new System.Drawing.Point(103, 51);
            this.numDensity.LockNumericInput = false;
            this.numDensity.Maximum = 0D;
            this.numDensity.Minimum = 0D;
            this.numDensity.Name = "numDensity";
            this.numDensity.Physical = "Density";
            this.numDensity.RangeCheck = false;
            this.numDensity.RangeCheckWarningText = null;
            this.numDensity.ReadOnly = false;
            this.numDensity.ScientificFormat = false;
            this.numDensity.ShowToolTip = false;
            this.numDensity.ShowUnit = true;
            this.numDensity.Size = new System.Drawing.Size(160, 21);
            this.numDensity.StorageUnit = "";
            this.numDensity.TabIndex = 2;
            this.numDensity.Unit = "";
            this.numDensity.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.numDensity.UnitOffset = 17;
            this.numDensity.Value = 7850D;
            this.numDensity.ValueDouble = 0D;
            // 
            // numElasticModulus
            // 
            this.numElasticModulus.BackColor = System.Drawing.Color.White;
            this.numElasticModulus.Decimals = 1;
            this.numElasticModulus.EditWidth = 64;
            this.numElasticModulus.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numElasticModulus.ForceNumeric = true;
            this.numElasticModulus.ForeColor = System.Drawing.Color.Black;
            this.numElasticModulus.FormatType = "";
            this.numElasticModulus.Location = new System.Drawing.Point(103, 78);
            this.numElasticModulus.LockNumericInput = false;
            this.numElasticModulus.Maximum = 0D;
            this.numElasticModulus.Minimum = 0D;
            this.numElasticModulus.Name = "numElasticModulus";
            this.numElasticModulus.Physical = "Stress";
            this.numElasticModulus.RangeCheck = false;
            this.numElasticModulus.RangeCheckWarningText = null;
            this.numElasticModulus.ReadOnly = false;
            this.numElasticModulus.ScientificFormat = true;
            this.numElasticModulus.ShowToolTip = false;
            this.numElasticModulus.ShowUnit = true;
            this.numElasticModulus.Size = new System.Drawing.Size(160, 21);
            this.numElasticModulus.StorageUnit = "";
            this.numElasticModulus.TabIndex = 3;
            this.numElasticModulus.Unit = "N/m2";
            this.numElasticModulus.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.numElasticModulus.UnitOffset = 17;
            this.numElasticModulus.Value = 210000000000D;
            this.numElasticModulus.ValueDouble = 0D;
            // 
            // numShearModulus
            // 
            this.numShearModulus.BackColor = System.Drawing.Color.White;
            this.numShearModulus.Decimals = 1;
            this.numShearModulus.EditWidth = 64;
            this.numShearModulus.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numShearModulus.ForceNumeric = true;
            this.numShearModulus.ForeColor = System.Drawing.Color.Black;
            this.numShearModulus.FormatType = "";
            this.numShearModulus.Location = new System.Drawing.Point(103, 105);
            this.numShearModulus.LockNumericInput = false;
            this.numShearModulus.Maximum = 0D;
            this.numShearModulus.Minimum = 0D;
            this.numShearModulus.Name = "numShearModulus";
            this.numShearModulus.Physical = "Stress";
            this.numShearModulus.RangeCheck = false;
            this.numShearModulus.RangeCheckWarningText = null;
            this.numShearModulus.ReadOnly = false;
            this.numShearModulus.ScientificFormat = true;
            this.numShearModulus.ShowToolTip = false;
            this.numShearModulus.ShowUnit = true;
            this.numShearModulus.Size = new System.Drawing.Size(160, 21);
            this.numShearModulus.StorageUnit = "";
            this.numShearModulus.TabIndex = 4;
            this.numShearModulus.Unit = "N/m2";
            this.numShearModulus.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.numShearModulus.UnitOffset = 17;
            this.numShearModulus.Value = 81000000000D;
            this.numShearModulus.ValueDouble = 0D;
            // 
            // panelBuoyancySettings
            // 
            this.panelBuoyancySettings.Controls.Add(this.lblMessage);
            this.panelBuoyancySettings.Controls.Add(this.label6);
            this.panelBuoyancySettings.Controls.Add(this.radInAir);
            this.panelBuoyancySettings.Controls.Add(this.radInOil);
            this.panelBuoyancySettings.Controls.Add(this.radInWater);
            this.panelBuoyancySettings.Location = new System.Drawing.Point(18, 289);
            this.panelBuoyancySettings.Name = "panelBuoyancySettings";
            this.panelBuoyancySettings.Size = new System.Drawing.Size(281, 125);
            this.panelBuoyancySettings.TabIndex = 39;
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblMessage.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblMessage.Location = new System.Drawing.Point(4, 95);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(250, 13);
            this.lblMessage.TabIndex = 38;
            this.lblMessage.Text = "Gravity force will be corrected by bouyancy in water";
            this.lblMessage.Visible = false;
            // 
            // panelSelectedElements
            // 
            this.panelSelectedElements.Controls.Add(this.numElementCount);
            this.panelSelectedElements.Controls.Add(this.label1);
            this.panelSelectedElements.Location = new System.Drawing.Point(15, 7);
            this.panelSelectedElements.Name = "panelSelectedElements";
            this.panelSelectedElements.Size = new System.Drawing.Size(281, 34);
            this.panelSelectedElements.TabIndex = 40;
            // 
            // numElementCount
            // 
            this.numElementCount.BackColor = System.Drawing.Color.White;
            this.numElementCount.Decimals = 0;
            this.numElementCount.EditWidth = 64;
            this.numElementCount.Enabled = false;
            this.numElementCount.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.numElementCount.ForceNumeric = true;
            this.numElementCount.ForeColor = System.Drawing.Color.Black;
            this.numElementCount.FormatType = "";
            this.numElementCount.Location = new System.Drawing.Point(105, 0);
            this.numElementCount.LockNumericInput = false;
            this.numElementCount.Maximum = 0D;
            this.numElementCount.Minimum = 0D;
            this.numElementCount.Name = "numElementCount";
            this.numElementCount.Physical = "";
            this.numElementCount.RangeCheck = false;
            this.numElementCount.RangeCheckWarningText = null;
            this.numElementCount.ReadOnly = false;
            this.numElementCount.ScientificFormat = false;
            this.numElementCount.ShowToolTip = false;
            this.numElementCount.ShowUnit = true;
            this.numElementCount.Size = new System.Drawing.Size(160, 21);
            this.numElementCount.StorageUnit = "";
            this.numElementCount.TabIndex = 0;
            this.numElementCount.Unit = "";
            this.numElementCount.UnitAlignment = GALDALOR.NMCP.Common.Win.UnitAlignment.Right;
            this.numElementCount.UnitOffset = 17;
            this.numElementCount.Value = 0D;
            this.numElementCount.ValueDouble = 0D;
            // 
            // btnReset
            // 
            this.btnReset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnReset.Location = new System.Drawing.Point(18, 420);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(71, 27);
            this.btnReset.TabIndex = 41;
            this.btnReset.Text = "Reset";
            this.toolTip1.SetToolTip(this.btnReset, "Reset material properties");
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Visible = false;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(3, 159);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(67, 13);
            this.label8.TabIndex = 43;
            this.label8.Text = "Density (oil) :";
            // 
            // DlgMaterial
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(305, 459);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.panelSelectedElements);
            this.Controls.Add(this.panelBuoyancySettings);
            this.Controls.Add(this.panelMaterialSettings);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Name = "DlgMaterial";
            this.Text = "Material Properties";
            this.panelMaterialSettings.ResumeLayout(false);
            this.panelMaterialSettings.PerformLayout();
            this.panelBuoyancySettings.ResumeLayout(false);
            this.panelBuoyancySettings.PerformLayout();
            this.panelSelectedElements.ResumeLayout(false);
            this.panelSelectedElements.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
