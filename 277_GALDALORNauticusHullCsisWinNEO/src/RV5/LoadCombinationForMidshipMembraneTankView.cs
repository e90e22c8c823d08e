/*
 * Builds a modal WinForms dialog for editing the design load combination inputs for the midship
 * cargo region, and hands all model work to a presenter. The constructor creates the presenter,
 * then runs the designer code, then wraps the raw text boxes and buttons in decimal, expression,
 * load-case and target-position controls. The presenter reaches those wrappers through the public
 * interface properties. OK and Save first validate every child control and only then ask the
 * presenter to update and save the model. Default asks the presenter to reset the values and then
 * re-validates them. A caller opens the dialog through DialogIsConfirmed.
 */
using GALDALOR.Nauticus.Hull.CsisWinNEO.Controls;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{

    /// <summary>
    /// Form to edit design load combinations for midship cargo region.
    /// </summary>
    public class LoadCombinationForMidshipMembraneTankView : Form, ILoadCombinationTankView, ILoadCombinationForTankViewControls
    {
        /// <summary>
        /// Gets the presenter interface.
        /// </summary>
        /// <value>The presenter interface.</value>
        public ILoadCombinationTankPresenter PresenterInterface
        {
            get
            {
                // Exposes the private concrete presenter only through its interface, so callers
                // outside the view cannot reach its other members.
                return this.Presenter;
            }
        }

        /// <summary>
        /// The method is called to show the view and return user input settings.
        /// </summary>
        public bool DialogIsConfirmed(IWin32Window parentWindow)
        {
            // ShowDialog blocks until the form closes. The method returns true only when the
            // result is OK, which buttonOK sets unless validation fails; Cancel or closing the
            // window gives false.
            return this.ShowDialog(parentWindow) == DialogResult.OK;
        }

        /// <summary>
        /// Gets or sets the presenter.
        /// Presenter handles update of model and view.
        /// </summary>
        /// <value>The presenter.</value>
        private LoadCombinationForMidshipMembraneTankPresenter Presenter { get; set; }

        /// <summary>
        /// Gets or sets the cargo density control.
        /// </summary>
        /// <value>The cargo density control.</value>
        public IDecimalControl CargoDensityControl { get; set; }

        /// <summary>
        /// Gets or sets the cargo pressure control.
        /// </summary>
        /// <value>The cargo pressure control.</value>
        public IDecimalControl CargoPressureControl { get; set; }

        /// <summary>
        /// Gets or sets the Al s po pressure control.
        /// </summary>
        /// <value>The al s po pressure control.</value>
        public IDecimalControl AlsPoPressureControl { get; set; }

        /// <summary>
        /// Gets or sets the ballast density control.
        /// </summary>
        /// <value>The ballast density control.</value>
        public IDecimalControl BallastDensityControl { get; set; }

        /// <summary>
        /// Gets or sets the draught control.
        /// </summary>
        /// <value>The draught control.</value>
        public List<IDecimalExpressionControl> DraughtControl { get; private set; }

        /// <summary>
        /// Gets or sets the metacentric height control.
        /// </summary>
        /// <value>The metacentric height control.</value>
        public List<IDecimalExpressionControl> MetacentricHeightControl { get; private set; }

        /// <summary>
        /// Gets or sets the roll radius of gyration control.
        /// </summary>
        /// <value>The roll radius of gyration control.</value>
        public List<IDecimalExpressionControl> RollRadiusOfGyrationControl { get; private set; }

        /// <summary>
        /// Gets or sets the load case control in view.
        /// </summary>
        /// <value>The load case control in view.</value>
        public List<ILoadCaseControl> LoadCaseControl { get; private set; }

        /// <summary>
        /// Gets or sets the target positions control in view.
        /// </summary>
        /// <value>The target positions control in view.</value>
        public ITargetPositionsControl TargetPositionsControl { get; private set; }

        /// <summary>
        /// The order of steps here matters: presenter, then designer controls, then wrappers built
        /// around those designer fields.
        /// </summary>
        public LoadCombinationForMidshipMembraneTankView()
        {
            // The presenter is created before InitializeComponent and before any wrapper exists,
            // so every control property of the view is still null while the presenter constructor
            // runs.
            this.Presenter = new LoadCombinationForMidshipMembraneTankPresenter(this);

            // Creates the designer fields that the wrappers below take as arguments; constructing
            // a wrapper before this call would pass null text boxes.
            this.InitializeComponent();
          
            // Both densities are wrapped with 3 as the second argument, while the pressures below
            // use 1.
            this.CargoDensityControl = new DecimalControl(this.textCargoDensity, 3, false);
            this.BallastDensityControl = new DecimalControl(this.textBallastDensity, 3, false);

            this.CargoPressureControl = new DecimalControl(this.textCargoPressure, 1, false);
            this.AlsPoPressureControl = new DecimalControl(this.textAlsPoPressure, 1, false);

            // List order is L1 to L5: index 0 and 1 sit in the sea-going group, 2 and 3 in the
            // harbour group, and 4 in the accidental group.
            this.DraughtControl = new List<IDecimalExpressionControl>
            {
                new DecimalExpressionControl(this.textDraught1, 2, false),
                new DecimalExpressionControl(this.textDraught2, 2, false),
                new DecimalExpressionControl(this.textDraught3, 2, false),
                new DecimalExpressionControl(this.textDraught4, 2, false),
                new DecimalExpressionControl(this.textDraught5, 2, false)
            };

            // Only two entries exist, in the same rows as L1 and L2 in the sea-going group, so
            // index 0 and 1 line up with the first two draught entries.
            this.MetacentricHeightControl = new List<IDecimalExpressionControl>
            {
                new DecimalExpressionControl(this.textGM1, 2, false),
                new DecimalExpressionControl(this.textGM2, 2, false)
            };

            // Like the GM list, this holds just the L1 and L2 values of the sea-going group.
            this.RollRadiusOfGyrationControl = new List<IDecimalExpressionControl>
            {
                new DecimalExpressionControl(this.textkr1, 2, false),
                new DecimalExpressionControl(this.textkr2, 2, false)
            };

            // The boolean is false for LC1 and LC2, whose buttons read "Load cases", and true for
            // LC3 to LC5, whose buttons read "Conditions". All five share the form's single
            // ToolTip.
            this.LoadCaseControl = new List<ILoadCaseControl>
            {
                new LoadCaseControl("LC1", false, this.buttonLC1, this.toolTip),
                new LoadCaseControl("LC2", false, this.buttonLC2, this.toolTip),
                new LoadCaseControl ("LC3", true, this.buttonLC3, this.toolTip),
                new LoadCaseControl("LC4", true, this.buttonLC4, this.toolTip),
                new LoadCaseControl("LC5", true, this.buttonLC5, this.toolTip)
            };

            this.TargetPositionsControl = new TargetPositionsControl(this.buttonBMTargets, this.toolTip);

            //Avoid validate calls on cancel and default
            this.buttonCancel.CausesValidation = false;
            // Leaving this true would run validation on the focused text box when the button is
            // clicked, so an invalid entry could block the click; Default validates explicitly
            // after the reset instead.
            this.buttonDefault.CausesValidation = false;
        }

        /// <summary>
        /// Called when [ok clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // ValidateChildren raises validation on every child control and returns false if any
            // of them rejects its value.
            if (this.ValidateChildren())
            {
                this.Presenter.UpdateAndSaveModel();
            }
            else
            {
                // buttonOK has DialogResult OK in the designer, so the form would otherwise close;
                // None keeps the dialog open so the user can correct the input.
                this.DialogResult = System.Windows.Forms.DialogResult.None;
            }
        }

        /// <summary>
        /// Called when [save clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void buttonSave_Click(object sender, System.EventArgs e)
        {
            // buttonSave has no DialogResult, so the form stays open whether or not the values
            // pass validation.
            if (this.ValidateChildren())
            {
                this.Presenter.UpdateAndSaveModel();
            }
        }

        /// <summary>
        /// Called when [default clicked].
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void buttonDefault_Click(object sender, System.EventArgs e)
        {
            this.Presenter.ResetToDefault();
            // Runs validation on the freshly reset values so their error state is updated; the
            // result is not used.
            this.ValidateChildren();
        }

        protected override void Dispose(bool disposing)
        {
            // components holds the ToolTip created in InitializeComponent, so disposing it
            // releases that tooltip with the form.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadCombinationForMidshipMembraneTankView));
            this.groupBoxSeaGoing = new System.Windows.Forms.GroupBox();
            this.groupBoxHarbour = new System.Windows.Forms.GroupBox();
            this.groupBoxDensity = new System.Windows.Forms.GroupBox();
            this.groupBoxSettingPressure = new System.Windows.Forms.GroupBox();
            this.groupBoxAccidental = new System.Windows.Forms.GroupBox();
            this.labelDraughtHeading = new System.Windows.Forms.Label();
            this.labelGmHeading = new System.Windows.Forms.Label();
            this.labelKrHeading = new System.Windows.Forms.Label();
            this.labelTstaticHeading = new System.Windows.Forms.Label();
            this.labelTaccidentalHeading = new System.Windows.Forms.Label();
            this.labelL1 = new System.Windows.Forms.Label();
            this.labelL2 = new System.Windows.Forms.Label();
            this.labelL3 = new System.Windows.Forms.Label();
            this.labelL4 = new System.Windows.Forms.Label();
            this.labelL5 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.textDraught1 = new System.Windows.Forms.TextBox();
            this.textDraught2 = new System.Windows.Forms.TextBox();
            this.textDraught3 = new System.Windows.Forms.TextBox();
            this.textDraught4 = new System.Windows.Forms.TextBox();
            this.textDraught5 = new System.Windows.Forms.TextBox();
            this.textGM1 = new System.Windows.Forms.TextBox();
            this.textGM2 = new System.Windows.Forms.TextBox();
            this.textkr1 = new System.Windows.Forms.TextBox();
            this.textkr2 = new System.Windows.Forms.TextBox();
            this.buttonLC1 = new System.Windows.Forms.Button();
            this.buttonLC2 = new System.Windows.Forms.Button();
            this.buttonLC3 = new System.Windows.Forms.Button();
            this.buttonLC4 = new System.Windows.Forms.Button();
            this.buttonLC5 = new System.Windows.Forms.Button();
            this.labelCargoDensityHeading = new System.Windows.Forms.Label();
            this.labelBallastDensityHeading = new System.Windows.Forms.Label();
            this.labelCargoPressureHeading = new System.Windows.Forms.Label();
            this.labelAlsPoPressureHeading = new System.Windows.Forms.Label();
            this.textCargoDensity = new System.Windows.Forms.TextBox();
            this.textBallastDensity = new System.Windows.Forms.TextBox();
            this.textCargoPressure = new System.Windows.Forms.TextBox();
            this.textAlsPoPressure = new System.Windows.Forms.TextBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonDefault = new System.Windows.Forms.Button();
            this.buttonBMTargets = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxSettingPressure.SuspendLayout();
            this.groupBoxDensity.SuspendLayout();
            this.groupBoxSeaGoing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.groupBoxHarbour.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxSeaGoing
            // 
            this.groupBoxSeaGoing.Controls.Add(this.pictureBox2);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBox1);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLC2);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLC1);
            this.groupBoxSeaGoing.Controls.Add(this.textkr2);
            this.groupBoxSeaGoing.Controls.Add(this.textkr1);
            this.groupBoxSeaGoing.Controls.Add(this.textGM2);
            this.groupBoxSeaGoing.Controls.Add(this.textGM1);
            this.groupBoxSeaGoing.Controls.Add(this.textDraught2);
            this.groupBoxSeaGoing.Controls.Add(this.textDraught1);
            this.groupBoxSeaGoing.Controls.Add(this.labelKrHeading);
            this.groupBoxSeaGoing.Controls.Add(this.labelGmHeading);
            this.groupBoxSeaGoing.Controls.Add(this.labelDraughtHeading);
            this.groupBoxSeaGoing.Controls.Add(this.labelL2);
            this.groupBoxSeaGoing.Controls.Add(this.labelL1);
            this.groupBoxSeaGoing.Location = new System.Drawing.Point(12, 12);
            this.groupBoxSeaGoing.Name = "groupBoxSeaGoing";
            this.groupBoxSeaGoing.Size = new System.Drawing.Size(443, 343);
            this.groupBoxSeaGoing.TabIndex = 20;
            this.groupBoxSeaGoing.TabStop = false;
            this.groupBoxSeaGoing.Text = "Design load combination S + D (seagoing conditions)";
            // 
            // groupBoxHarbour
            // 
            this.groupBoxHarbour.Controls.Add(this.labelTstaticHeading);
            this.groupBoxHarbour.Controls.Add(this.labelL3);
            this.groupBoxHarbour.Controls.Add(this.labelL4);
            this.groupBoxHarbour.Controls.Add(this.pictureBox3);
            this.groupBoxHarbour.Controls.Add(this.pictureBox4);
            this.groupBoxHarbour.Controls.Add(this.textDraught3);
            this.groupBoxHarbour.Controls.Add(this.textDraught4);
            this.groupBoxHarbour.Controls.Add(this.buttonLC3);
            this.groupBoxHarbour.Controls.Add(this.buttonLC4);
            this.groupBoxHarbour.Location = new System.Drawing.Point(461, 12);
            this.groupBoxHarbour.Name = "groupBoxHarbour";
            this.groupBoxHarbour.Size = new System.Drawing.Size(329, 343);
            this.groupBoxHarbour.TabIndex = 21;
            this.groupBoxHarbour.TabStop = false;
            this.groupBoxHarbour.Text = "Design load combination S (harbour conditions)";
            // 
            // groupBoxDensity
            // 
            this.groupBoxDensity.Controls.Add(this.textBallastDensity);
            this.groupBoxDensity.Controls.Add(this.textCargoDensity);
            this.groupBoxDensity.Controls.Add(this.labelBallastDensityHeading);
            this.groupBoxDensity.Controls.Add(this.labelCargoDensityHeading);
            this.groupBoxDensity.Location = new System.Drawing.Point(12, 361);
            this.groupBoxDensity.Name = "groupBoxDensity";
            this.groupBoxDensity.Size = new System.Drawing.Size(224, 47);
            this.groupBoxDensity.TabIndex = 22;
            this.groupBoxDensity.TabStop = false;
            this.groupBoxDensity.Text = "Density (t/m3)";
            // 
            // groupBoxSettingPressure
            // 
            this.groupBoxSettingPressure.Controls.Add(this.labelCargoPressureHeading);
            this.groupBoxSettingPressure.Controls.Add(this.textCargoPressure);
            this.groupBoxSettingPressure.Controls.Add(this.labelAlsPoPressureHeading);
            this.groupBoxSettingPressure.Controls.Add(this.textAlsPoPressure);
            this.groupBoxSettingPressure.Location = new System.Drawing.Point(242, 361);
            this.groupBoxSettingPressure.Name = "groupBoxSettingPressure";
            this.groupBoxSettingPressure.Size = new System.Drawing.Size(213, 82);
            this.groupBoxSettingPressure.TabIndex = 27;
            this.groupBoxSettingPressure.TabStop = false;
            this.groupBoxSettingPressure.Text = "Design overpressure, Ppv=p0 (kN/m2)";
            // 
            // groupBoxAccidental
            // 
            this.groupBoxAccidental.Controls.Add(this.labelTaccidentalHeading);
            this.groupBoxAccidental.Controls.Add(this.labelL5);
            this.groupBoxAccidental.Controls.Add(this.pictureBox5);
            this.groupBoxAccidental.Controls.Add(this.textDraught5);
            this.groupBoxAccidental.Controls.Add(this.buttonLC5);
            this.groupBoxAccidental.Location = new System.Drawing.Point(461, 361);
            this.groupBoxAccidental.Name = "groupBoxAccidental";
            this.groupBoxAccidental.Size = new System.Drawing.Size(329, 205);
            this.groupBoxAccidental.TabIndex = 21;
            this.groupBoxAccidental.TabStop = false;
            this.groupBoxAccidental.Text = "Design load combination A (Accidental conditions)";
            // 
            // labelDraughtHeading
            // 
            this.labelDraughtHeading.Location = new System.Drawing.Point(176, 24);
            this.labelDraughtHeading.Name = "labelDraughtHeading";
            this.labelDraughtHeading.Size = new System.Drawing.Size(48, 32);
            this.labelDraughtHeading.TabIndex = 45;
            this.labelDraughtHeading.Text = "Draught (m)";
            this.labelDraughtHeading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelGmHeading
            // 
            this.labelGmHeading.Location = new System.Drawing.Point(235, 24);
            this.labelGmHeading.Name = "labelGmHeading";
            this.labelGmHeading.Size = new System.Drawing.Size(24, 32);
            this.labelGmHeading.TabIndex = 46;
            this.labelGmHeading.Text = "GM (m)";
            this.labelGmHeading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelKrHeading
            // 
            this.labelKrHeading.Location = new System.Drawing.Point(283, 24);
            this.labelKrHeading.Name = "labelKrHeading";
            this.labelKrHeading.Size = new System.Drawing.Size(28, 32);
            this.labelKrHeading.TabIndex = 47;
            this.labelKrHeading.Text = "kr (m)";
            this.labelKrHeading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelTstaticHeading
            // 
            this.labelTstaticHeading.Location = new System.Drawing.Point(173, 24);
            this.labelTstaticHeading.Name = "labelTstaticHeading";
            this.labelTstaticHeading.Size = new System.Drawing.Size(53, 32);
            this.labelTstaticHeading.TabIndex = 61;
            this.labelTstaticHeading.Text = "Draught (m)";
            this.labelTstaticHeading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelTaccidentalHeading
            // 
            this.labelTaccidentalHeading.Location = new System.Drawing.Point(173, 24);
            this.labelTaccidentalHeading.Name = "labelTaccidentalHeading";
            this.labelTaccidentalHeading.Size = new System.Drawing.Size(53, 32);
            this.labelTaccidentalHeading.TabIndex = 61;
            this.labelTaccidentalHeading.Text = "Draught (m)";
            this.labelTaccidentalHeading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelL1
            // 
            this.labelL1.Location = new System.Drawing.Point(6, 124);
            this.labelL1.Name = "labelL1";
            this.labelL1.Size = new System.Drawing.Size(30, 16);
            this.labelL1.TabIndex = 0;
            this.labelL1.Text = "L1";
            this.labelL1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelL2
            // 
            this.labelL2.Location = new System.Drawing.Point(6, 259);
            this.labelL2.Name = "labelL2";
            this.labelL2.Size = new System.Drawing.Size(30, 16);
            this.labelL2.TabIndex = 1;
            this.labelL2.Text = "L2";
            this.labelL2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelL3
            // 
            this.labelL3.Location = new System.Drawing.Point(6, 124);
            this.labelL3.Name = "labelL3";
            this.labelL3.Size = new System.Drawing.Size(30, 16);
            this.labelL3.TabIndex = 55;
            this.labelL3.Text = "L3";
            this.labelL3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelL4
            // 
            this.labelL4.Location = new System.Drawing.Point(6, 259);
            this.labelL4.Name = "labelL4";
            this.labelL4.Size = new System.Drawing.Size(30, 16);
            this.labelL4.TabIndex = 56;
            this.labelL4.Text = "L4";
            this.labelL4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelL5
            // 
            this.labelL5.Location = new System.Drawing.Point(6, 124);
            this.labelL5.Name = "labelL5";
            this.labelL5.Size = new System.Drawing.Size(30, 16);
            this.labelL5.TabIndex = 55;
            this.labelL5.Text = "L5";
            this.labelL5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(42, 64);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(128, 128);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 92;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.White;
            this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(42, 198);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(128, 128);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 93;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = System.Drawing.Color.White;
            this.pictureBox3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(42, 64);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(128, 128);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox3.TabIndex = 94;
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackColor = System.Drawing.Color.White;
            this.pictureBox4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(42, 198);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(128, 128);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox4.TabIndex = 95;
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox5
            // 
            this.pictureBox5.BackColor = System.Drawing.Color.White;
            this.pictureBox5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
            this.pictureBox5.Location = new System.Drawing.Point(42, 64);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(128, 128);
            this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox5.TabIndex = 94;
            this.pictureBox5.TabStop = false;
            // 
            // textDraught1
            // 
            this.textDraught1.Location = new System.Drawing.Point(176, 120);
            this.textDraught1.Name = "textDraught1";
            this.textDraught1.Size = new System.Drawing.Size(45, 20);
            this.textDraught1.TabIndex = 51;
            this.textDraught1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught2
            // 
            this.textDraught2.Location = new System.Drawing.Point(176, 255);
            this.textDraught2.Name = "textDraught2";
            this.textDraught2.Size = new System.Drawing.Size(45, 20);
            this.textDraught2.TabIndex = 52;
            this.textDraught2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught3
            // 
            this.textDraught3.Location = new System.Drawing.Point(176, 120);
            this.textDraught3.Name = "textDraught3";
            this.textDraught3.Size = new System.Drawing.Size(45, 20);
            this.textDraught3.TabIndex = 101;
            this.textDraught3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught4
            // 
            this.textDraught4.Location = new System.Drawing.Point(176, 255);
            this.textDraught4.Name = "textDraught4";
            this.textDraught4.Size = new System.Drawing.Size(45, 20);
            this.textDraught4.TabIndex = 102;
            this.textDraught4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textDraught5
            // 
            this.textDraught5.Location = new System.Drawing.Point(176, 120);
            this.textDraught5.Name = "textDraught5";
            this.textDraught5.Size = new System.Drawing.Size(45, 20);
            this.textDraught5.TabIndex = 101;
            this.textDraught5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM1
            // 
            this.textGM1.Location = new System.Drawing.Point(224, 120);
            this.textGM1.Name = "textGM1";
            this.textGM1.Size = new System.Drawing.Size(45, 20);
            this.textGM1.TabIndex = 61;
            this.textGM1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textGM2
            // 
            this.textGM2.Location = new System.Drawing.Point(224, 255);
            this.textGM2.Name = "textGM2";
            this.textGM2.Size = new System.Drawing.Size(45, 20);
            this.textGM2.TabIndex = 62;
            this.textGM2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textkr1
            // 
            this.textkr1.Location = new System.Drawing.Point(272, 120);
            this.textkr1.Name = "textkr1";
            this.textkr1.Size = new System.Drawing.Size(45, 20);
            this.textkr1.TabIndex = 71;
            this.textkr1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textkr2
            // 
            this.textkr2.Location = new System.Drawing.Point(272, 255);
            this.textkr2.Name = "textkr2";
            this.textkr2.Size = new System.Drawing.Size(45, 20);
            this.textkr2.TabIndex = 72;
            this.textkr2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // buttonLC1
            // 
            this.buttonLC1.Location = new System.Drawing.Point(323, 119);
            this.buttonLC1.Name = "buttonLC1";
            this.buttonLC1.Size = new System.Drawing.Size(108, 20);
            this.buttonLC1.TabIndex = 81;
            this.buttonLC1.Text = "Load cases";
            this.buttonLC1.UseVisualStyleBackColor = true;
            // 
            // buttonLC2
            // 
            this.buttonLC2.Location = new System.Drawing.Point(323, 255);
            this.buttonLC2.Name = "buttonLC2";
            this.buttonLC2.Size = new System.Drawing.Size(108, 20);
            this.buttonLC2.TabIndex = 82;
            this.buttonLC2.Text = "Load cases";
            this.buttonLC2.UseVisualStyleBackColor = true;
            // 
            // buttonLC3
            // 
            this.buttonLC3.Location = new System.Drawing.Point(227, 120);
            this.buttonLC3.Name = "buttonLC3";
            this.buttonLC3.Size = new System.Drawing.Size(90, 20);
            this.buttonLC3.TabIndex = 111;
            this.buttonLC3.Text = "Conditions";
            this.buttonLC3.UseVisualStyleBackColor = true;
            // 
            // buttonLC4
            // 
            this.buttonLC4.Location = new System.Drawing.Point(227, 254);
            this.buttonLC4.Name = "buttonLC4";
            this.buttonLC4.Size = new System.Drawing.Size(90, 20);
            this.buttonLC4.TabIndex = 112;
            this.buttonLC4.Text = "Conditions";
            this.buttonLC4.UseVisualStyleBackColor = true;
            // 
            // buttonLC5
            // 
            this.buttonLC5.Location = new System.Drawing.Point(227, 120);
            this.buttonLC5.Name = "buttonLC5";
            this.buttonLC5.Size = new System.Drawing.Size(90, 20);
            this.buttonLC5.TabIndex = 111;
            this.buttonLC5.Text = "Conditions";
            this.buttonLC5.UseVisualStyleBackColor = true;
            // 
            // labelCargoDensityHeading
            // 
            this.labelCargoDensityHeading.AutoSize = true;
            this.labelCargoDensityHeading.Location = new System.Drawing.Point(8, 24);
            this.labelCargoDensityHeading.Name = "labelCargoDensityHeading";
            this.labelCargoDensityHeading.Size = new System.Drawing.Size(35, 13);
            this.labelCargoDensityHeading.TabIndex = 2;
            this.labelCargoDensityHeading.Text = "Cargo";
            // 
            // labelBallastDensityHeading
            // 
            this.labelBallastDensityHeading.AutoSize = true;
            this.labelBallastDensityHeading.Location = new System.Drawing.Point(111, 23);
            this.labelBallastDensityHeading.Name = "labelBallastDensityHeading";
            this.labelBallastDensityHeading.Size = new System.Drawing.Size(38, 13);
            this.labelBallastDensityHeading.TabIndex = 3;
            this.labelBallastDensityHeading.Text = "Ballast";
            // 
            // labelCargoPressureHeading
            // 
            this.labelCargoPressureHeading.AutoSize = true;
            this.labelCargoPressureHeading.Location = new System.Drawing.Point(8, 25);
            this.labelCargoPressureHeading.Name = "labelCargoPressureHeading";
            this.labelCargoPressureHeading.Size = new System.Drawing.Size(64, 13);
            this.labelCargoPressureHeading.TabIndex = 0;
            this.labelCargoPressureHeading.Text = "L1 - L4, Cargo tanks";
            // 
            // labelAlsPoPressureHeading
            // 
            this.labelAlsPoPressureHeading.AutoSize = true;
            this.labelAlsPoPressureHeading.Location = new System.Drawing.Point(8, 55);
            this.labelAlsPoPressureHeading.Name = "labelAlsPoPressureHeading";
            this.labelAlsPoPressureHeading.Size = new System.Drawing.Size(64, 13);
            this.labelAlsPoPressureHeading.TabIndex = 0;
            this.labelAlsPoPressureHeading.Text = "L5, Cargo, p0_normal";
            // 
            // textCargoDensity
            // 
            this.textCargoDensity.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textCargoDensity.Location = new System.Drawing.Point(49, 20);
            this.textCargoDensity.Name = "textCargoDensity";
            this.textCargoDensity.Size = new System.Drawing.Size(56, 20);
            this.textCargoDensity.TabIndex = 301;
            this.textCargoDensity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textBallastDensity
            // 
            this.textBallastDensity.Location = new System.Drawing.Point(155, 20);
            this.textBallastDensity.Name = "textBallastDensity";
            this.textBallastDensity.Size = new System.Drawing.Size(56, 20);
            this.textBallastDensity.TabIndex = 302;
            this.textBallastDensity.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textCargoPressure
            // 
            this.textCargoPressure.Location = new System.Drawing.Point(124, 22);
            this.textCargoPressure.Name = "textCargoPressure";
            this.textCargoPressure.Size = new System.Drawing.Size(37, 20);
            this.textCargoPressure.TabIndex = 303;
            this.textCargoPressure.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // textAlsPoPressure
            // 
            this.textAlsPoPressure.Location = new System.Drawing.Point(124, 52);
            this.textAlsPoPressure.Name = "textAlsPoPressure";
            this.textAlsPoPressure.Size = new System.Drawing.Size(37, 20);
            this.textAlsPoPressure.TabIndex = 304;
            this.textAlsPoPressure.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(12, 534);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 23;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(93, 534);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 24;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(174, 534);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(75, 23);
            this.buttonSave.TabIndex = 25;
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonDefault
            // 
            this.buttonDefault.Location = new System.Drawing.Point(255, 534);
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.Size = new System.Drawing.Size(75, 23);
            this.buttonDefault.TabIndex = 26;
            this.buttonDefault.Text = "Default";
            this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
            // 
            // buttonBMTargets
            // 
            this.buttonBMTargets.AutoSize = true;
            this.buttonBMTargets.Location = new System.Drawing.Point(336, 532);
            this.buttonBMTargets.Name = "buttonBMTargets";
            this.buttonBMTargets.Size = new System.Drawing.Size(107, 23);
            this.buttonBMTargets.TabIndex = 28;
            this.buttonBMTargets.Text = "BM target positions";
            // 
            // LoadCombinationForMidshipMembraneTankView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(799, 648);
            this.Controls.Add(this.groupBoxSeaGoing);
            this.Controls.Add(this.groupBoxHarbour);
            this.Controls.Add(this.groupBoxSettingPressure);
            this.Controls.Add(this.groupBoxDensity);
            this.Controls.Add(this.groupBoxAccidental);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonDefault);
            this.Controls.Add(this.buttonBMTargets);
            this.Name = "LoadCombinationForMidshipMembraneTankView";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Design load combinations for midship cargo region for FE analysis of membrane LNG t" +
                "anker";
            this.groupBoxSettingPressure.ResumeLayout(false);
            this.groupBoxSettingPressure.PerformLayout();
            this.groupBoxDensity.ResumeLayout(false);
            this.groupBoxDensity.PerformLayout();
            this.groupBoxSeaGoing.ResumeLayout(false);
            this.groupBoxSeaGoing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.groupBoxHarbour.ResumeLayout(false);
            this.groupBoxHarbour.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Container that owns the ToolTip; Dispose releases it.
        /// </summary>
        private IContainer components;
        private GroupBox groupBoxSeaGoing;
        private GroupBox groupBoxHarbour;
        private GroupBox groupBoxAccidental;
        private GroupBox groupBoxDensity;
        private GroupBox groupBoxSettingPressure;
        private Label labelDraughtHeading;
        private Label labelKrHeading;
        private Label labelGmHeading;
        private Label labelTstaticHeading;
        private Label labelTaccidentalHeading;
        private Label labelL1;
        private Label labelL2;
        private Label labelL3;
        private Label labelL4;
        private Label labelL5;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private PictureBox pictureBox3;
        private PictureBox pictureBox4;
        private PictureBox pictureBox5;
        /// <summary>
        /// The draught, GM and kr text boxes are read only through the wrappers built in the
        /// constructor, never directly.
        /// </summary>
        private TextBox textDraught1;
        private TextBox textDraught2;
        private TextBox textDraught3;
        private TextBox textDraught4;
        private TextBox textDraught5;
        private TextBox textGM1;
        private TextBox textGM2;
        private TextBox textkr1;
        private TextBox textkr2;
        /// <summary>
        /// These buttons are passed to LoadCaseControl in the constructor, matched by index to LC1
        /// to LC5.
        /// </summary>
        private Button buttonLC1;
        private Button buttonLC2;
        private Button buttonLC3;
        private Button buttonLC4;
        private Button buttonLC5;
        private Label labelBallastDensityHeading;
        private Label labelCargoDensityHeading;
        private Label labelCargoPressureHeading;
        private Label labelAlsPoPressureHeading;
        private TextBox textCargoDensity;
        private TextBox textBallastDensity;
        private TextBox textCargoPressure;
        private TextBox textAlsPoPressure;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonSave;
        private Button buttonDefault;
        private Button buttonBMTargets;
        /// <summary>
        /// Shared by every LoadCaseControl and by the TargetPositionsControl.
        /// </summary>
        private ToolTip toolTip;
        #endregion

    }
}
