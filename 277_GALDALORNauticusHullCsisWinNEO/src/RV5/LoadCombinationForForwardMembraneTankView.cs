/*
 * Shows a modal Windows Forms dialog for editing the load-combination inputs of the forward cargo
 * region. The inputs are cargo and ballast densities, two overpressures, draughts for conditions
 * L1 to L8, and GM and kr for the four seagoing conditions L1 to L4. The constructor creates the
 * presenter with this view, builds the designer controls, and then wraps text boxes and buttons in
 * control objects exposed through public properties. OK and Save validate every child control
 * before asking the presenter to update and save the model. Default resets through the presenter
 * and then revalidates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GALDALOR.Nauticus.Hull.CsisWinNEO.Controls;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Properties;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
	/// <summary>
	/// Provides the interface and main logic to manage load combinations for forward tank of membrane LNG tanker.
	/// </summary>
	public class LoadCombinationForForwardMembraneTankView : Form, ILoadCombinationTankView, ILoadCombinationForTankViewControls
	{
        #region Interface

        /// <summary>
        /// Gets the interface to the presenter.
        /// </summary>
        /// <returns>Returns ILoadCombinationTankPresenter.</returns>
        public ILoadCombinationTankPresenter PresenterInterface { get { return this.Presenter; } }

        /// <summary>
        /// Displays this form in a modal dialog with specified owner window.
        /// </summary>
        /// <param name="parentWindow">The form or other window in which we want to display this main window.</param>
        /// <returns><c>true</c> if the user selects the OK button; otherwise, <c>false</c>.</returns>
        /// <remarks>
        /// This method blocks execution until the user closes the form and returns to the previous form.
        /// </remarks>
        public bool DialogIsConfirmed(IWin32Window parentWindow)
        {
            // ShowDialog blocks until the form closes. Cancel, or closing from the title bar,
            // yields Cancel and so false. A failed OK keeps the form open, so true is returned
            // only after a validated OK.
            return this.ShowDialog(parentWindow) == System.Windows.Forms.DialogResult.OK;
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Gets the presenter.
        /// </summary>
        /// <value>Returns LoadCombinationForForwardMembraneTankPresenter.</value>
        private LoadCombinationForForwardMembraneTankPresenter Presenter { get; set; }

		#endregion

		#region View Interface

		/// <summary>
		/// Gets the cargo density control.
		/// </summary>
		/// <value>The cargo density control.</value>
		public IDecimalControl CargoDensityControl { get; set; }

        /// <summary>
        /// Gets the design pressure control.
        /// </summary>
        /// <value>The design pressure control.</value>
        public IDecimalControl CargoPressureControl { get; set; }

		/// <summary>
		/// Gets the design pressure control.
		/// </summary>
		/// <value>The design pressure control.</value>
		public IDecimalControl AlsPoPressureControl { get; set; }

        /// <summary>
        /// Gets the ballast density control.
		/// </summary>
		/// <value>The ballast density control.</value>
        public IDecimalControl BallastDensityControl { get; set; }

        /// <summary>
        /// Gets the vessel draught control.
        /// </summary>
        /// <value>Returns IDecimalExpressionControl.</value>
        public List<IDecimalExpressionControl> DraughtControl { get; private set; }

		/// <summary>
		/// Gets the vessel metacentric height control.
		/// </summary>
		/// <value>Returns IDecimalExpressionControl.</value>
		public List<IDecimalExpressionControl> MetacentricHeightControl { get; private set; }

		/// <summary>
        /// Gets the vessel transverse and longitudinal radius of gyration control.
		/// </summary>
		/// <value>Returns IDecimalExpressionControl.</value>
        public List<IDecimalExpressionControl> RollRadiusOfGyrationControl { get; private set; }

		/// <summary>
		/// Gets the load case control.
		/// </summary>
		/// <value>Returns ILoadCaseControl.</value>
		public List<ILoadCaseControl> LoadCaseControl { get; private set; }

        /// <summary>
        /// Gets the bm target positions control.
        /// </summary>
        /// <value>Returns ITargetPositionsControl.</value>
        public ITargetPositionsControl TargetPositionsControl { get; private set; }
		#endregion


		#region Constructor & Initializer

		/// <summary>
		/// Initializes a new instance of the <see cref="LoadCombinationForForwardMembraneTankView"/> class.
		/// </summary>
		public LoadCombinationForForwardMembraneTankView()
		{
			// The presenter is created before InitializeComponent, so while its constructor runs
			// every control property of this view is still null.
			this.Presenter = new LoadCombinationForForwardMembraneTankPresenter(this);

			// Must run before the wrappers below are built, because the text boxes and buttons
			// they take are created here.
			this.InitializeComponent();

			// Density wrappers are given 3 and pressure wrappers 1 as their second argument.
			// Draught, GM and kr wrappers are given 2.
			this.CargoDensityControl		    = new DecimalControl(textCargoDensity, 3, false);
			this.CargoPressureControl		    = new DecimalControl(textCargoPressure, 1, false);
			this.AlsPoPressureControl		    = new DecimalControl(textAlsPoPressure, 1, false);
            this.BallastDensityControl		    = new DecimalControl(textBallastDensity, 3, false);

            // The list order follows L1 to L8, so index 0 is textDraught1 and index 7 is the
            // accidental L8 draught.
            this.DraughtControl                 = new List<IDecimalExpressionControl>()
				{
					new DecimalExpressionControl(textDraught1, 2, false),
					new DecimalExpressionControl(textDraught2, 2, false),
					new DecimalExpressionControl(textDraught3, 2, false),
					new DecimalExpressionControl(textDraught4, 2, false),
					new DecimalExpressionControl(textDraught5, 2, false),
					new DecimalExpressionControl(textDraught6, 2, false),
					new DecimalExpressionControl(textDraught7, 2, false),
					new DecimalExpressionControl(textDraught8, 2, false),
				};

            // Holds only four entries, for the seagoing conditions L1 to L4, so it is shorter than
            // DraughtControl. A draught index of 4 to 7 has no GM entry.
            this.MetacentricHeightControl       = new List<IDecimalExpressionControl>()
				{
					new DecimalExpressionControl(textGM1, 2, false),
					new DecimalExpressionControl(textGM2, 2, false),
					new DecimalExpressionControl(textGM3, 2, false),
					new DecimalExpressionControl(textGM4, 2, false),
				};
			// Like the GM list, it has four entries for L1 to L4 only. Index i lines up with the
			// same index in MetacentricHeightControl.
			this.RollRadiusOfGyrationControl    = new List<IDecimalExpressionControl>()
				{
					new DecimalExpressionControl(textkr1, 2, false),
					new DecimalExpressionControl(textkr2, 2, false),
					new DecimalExpressionControl(textkr3, 2, false),
					new DecimalExpressionControl(textkr4, 2, false)
				};

			// The flag is false for LC1 to LC4, the seagoing buttons captioned "Load cases", and
			// true for LC5 to LC8, captioned "Conditions". All eight buttons share the single
			// toolTip.
			this.LoadCaseControl				= new List<ILoadCaseControl>()
				{
					new LoadCaseControl("LC1", false, this.buttonLC1, this.toolTip),
					new LoadCaseControl("LC2", false, this.buttonLC2, this.toolTip),
					new LoadCaseControl("LC3", false, this.buttonLC3, this.toolTip),
					new LoadCaseControl("LC4", false, this.buttonLC4, this.toolTip),
					new LoadCaseControl("LC5", true, this.buttonLC5, this.toolTip),
					new LoadCaseControl("LC6", true, this.buttonLC6, this.toolTip),
					new LoadCaseControl("LC7", true, this.buttonLC7, this.toolTip),
					new LoadCaseControl("LC8", true, this.buttonLC8, this.toolTip),
				};

            // The BM targets button gets its behaviour from this wrapper; no Click handler is
            // attached to it in this form.
            this.TargetPositionsControl			= new TargetPositionsControl(this.buttonBMTargets, this.toolTip);

			// Ensure Cancel always works
			this.buttonCancel.CausesValidation = false;
			// Default also skips validation, so it can be clicked while a field holds an invalid
			// value. Its handler validates after resetting instead.
			this.buttonDefault.CausesValidation = false;
		}

        #endregion

        #region User methods

        /// <summary>
        /// Handles OK click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonOK_Click(object sender, EventArgs e)
		{
			// ValidateChildren raises Validating on every child control and returns false if any
			// of them cancels. In that case the presenter is not called and the model is left
			// untouched.
			if (this.ValidateChildren())
			{
				// buttonOK has DialogResult.OK set in the designer, so the dialog closes with OK
				// once this handler returns.
				this.Presenter.UpdateAndSaveModel();			
			}
			else
			{
				// Without this line the designer-set OK result would close the form even though
				// some input failed validation. Setting None keeps the dialog open for correction.
				this.DialogResult = DialogResult.None;
			}
		}

		/// <summary>
		/// Handles Save click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void buttonSave_Click(object sender, EventArgs e)
		{
			// Runs the same validate-then-save steps as OK. buttonSave has no DialogResult, so the
			// dialog stays open afterwards.
			if (this.ValidateChildren())
			{
				this.Presenter.UpdateAndSaveModel();			
			}
		}

		/// <summary>
		/// Handles Default click.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		private void buttonDefault_Click(object sender, EventArgs e)
		{
			// The reset comes first so that validation then runs over the default values rather
			// than the ones they replaced.
			this.Presenter.ResetToDefault();
			// The result is ignored, because the dialog stays open whether or not the defaults
			// pass.
			this.ValidateChildren();
		}

        /// <summary>
        /// Handles manual Dispose
        /// </summary>
        /// <param name="disposing">Manual Dispose flag from base class</param>
        /// <remarks>
        /// Need to handle manual Dispose since the 'components' container can be null; 
        /// it is null if the user has disable display of controls during design mode.
        /// </remarks>
        protected override void Dispose(bool disposing)
        {
            // components is the container the toolTip was created with, so disposing it also
            // releases the tooltip.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            // The base Form disposes the form and its child controls after the container has been
            // handled.
            base.Dispose(disposing);
        }

		#endregion

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBoxSeaGoing = new System.Windows.Forms.GroupBox();
			this.textkr4 = new System.Windows.Forms.TextBox();
			this.textGM4 = new System.Windows.Forms.TextBox();
			this.textkr3 = new System.Windows.Forms.TextBox();
			this.textGM3 = new System.Windows.Forms.TextBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.buttonLC3 = new System.Windows.Forms.Button();
			this.buttonLC2 = new System.Windows.Forms.Button();
			this.buttonLC1 = new System.Windows.Forms.Button();
			this.pictureBox4 = new System.Windows.Forms.PictureBox();
			this.buttonLC4 = new System.Windows.Forms.Button();
			this.textDraught3 = new System.Windows.Forms.TextBox();
			this.textDraught4 = new System.Windows.Forms.TextBox();
			this.textkr2 = new System.Windows.Forms.TextBox();
			this.textkr1 = new System.Windows.Forms.TextBox();
			this.labelL4 = new System.Windows.Forms.Label();
			this.textGM2 = new System.Windows.Forms.TextBox();
			this.labelL3 = new System.Windows.Forms.Label();
			this.textGM1 = new System.Windows.Forms.TextBox();
			this.textDraught2 = new System.Windows.Forms.TextBox();
			this.textDraught1 = new System.Windows.Forms.TextBox();
			this.labelHeadingKrSea = new System.Windows.Forms.Label();
			this.labelHeadingGmSea = new System.Windows.Forms.Label();
			this.labelHeadingDraughtSea = new System.Windows.Forms.Label();
			this.labelL2 = new System.Windows.Forms.Label();
			this.labelL1 = new System.Windows.Forms.Label();
			this.groupBoxHarbour = new System.Windows.Forms.GroupBox();
			this.pictureBox7 = new System.Windows.Forms.PictureBox();
			this.buttonLC7 = new System.Windows.Forms.Button();
			this.textDraught7 = new System.Windows.Forms.TextBox();
			this.labelL7 = new System.Windows.Forms.Label();
			this.pictureBox6 = new System.Windows.Forms.PictureBox();
			this.buttonLC6 = new System.Windows.Forms.Button();
			this.textDraught6 = new System.Windows.Forms.TextBox();
			this.labelL6 = new System.Windows.Forms.Label();
			this.pictureBox5 = new System.Windows.Forms.PictureBox();
			this.buttonLC5 = new System.Windows.Forms.Button();
			this.textDraught5 = new System.Windows.Forms.TextBox();
			this.labelL5 = new System.Windows.Forms.Label();
			this.labelHeadingDraughtHarbour = new System.Windows.Forms.Label();
			this.groupBoxAccidental = new System.Windows.Forms.GroupBox();
			this.pictureBox8 = new System.Windows.Forms.PictureBox();
			this.buttonLC8 = new System.Windows.Forms.Button();
			this.textDraught8 = new System.Windows.Forms.TextBox();
			this.labelL8 = new System.Windows.Forms.Label();
			this.groupBoxDensity = new System.Windows.Forms.GroupBox();
			this.textBallastDensity = new System.Windows.Forms.TextBox();
			this.textCargoDensity = new System.Windows.Forms.TextBox();
			this.labelBallastDensity = new System.Windows.Forms.Label();
			this.labelCargoDensity = new System.Windows.Forms.Label();
			this.buttonDefault = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonSave = new System.Windows.Forms.Button();
			this.groupBoxSettingPressure = new System.Windows.Forms.GroupBox();
			this.labelPressureUls = new System.Windows.Forms.Label();
			this.textCargoPressure = new System.Windows.Forms.TextBox();
			this.labelPressureAls = new System.Windows.Forms.Label();
			this.textAlsPoPressure = new System.Windows.Forms.TextBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.buttonBMTargets = new System.Windows.Forms.Button();
			this.groupBoxSeaGoing.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
			this.groupBoxDensity.SuspendLayout();
			this.groupBoxSettingPressure.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
			this.groupBoxHarbour.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
			this.groupBoxAccidental.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
			this.SuspendLayout();
			// 
			// textkr3
			// 
			this.textkr3.Location = new System.Drawing.Point(256, 387);
			this.textkr3.Name = "textkr3";
			this.textkr3.Size = new System.Drawing.Size(45, 20);
			this.textkr3.TabIndex = 74;
			this.textkr3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// groupBoxSeaGoing
			// 
			this.groupBoxSeaGoing.Controls.Add(this.textkr4);
			this.groupBoxSeaGoing.Controls.Add(this.textGM4);
			this.groupBoxSeaGoing.Controls.Add(this.textkr3);
			this.groupBoxSeaGoing.Controls.Add(this.textGM3);
			this.groupBoxSeaGoing.Controls.Add(this.pictureBox2);
			this.groupBoxSeaGoing.Controls.Add(this.pictureBox3);
			this.groupBoxSeaGoing.Controls.Add(this.pictureBox1);
			this.groupBoxSeaGoing.Controls.Add(this.buttonLC3);
			this.groupBoxSeaGoing.Controls.Add(this.buttonLC2);
			this.groupBoxSeaGoing.Controls.Add(this.buttonLC1);
			this.groupBoxSeaGoing.Controls.Add(this.pictureBox4);
			this.groupBoxSeaGoing.Controls.Add(this.buttonLC4);
			this.groupBoxSeaGoing.Controls.Add(this.textDraught3);
			this.groupBoxSeaGoing.Controls.Add(this.textDraught4);
			this.groupBoxSeaGoing.Controls.Add(this.textkr2);
			this.groupBoxSeaGoing.Controls.Add(this.textkr1);
			this.groupBoxSeaGoing.Controls.Add(this.labelL4);
			this.groupBoxSeaGoing.Controls.Add(this.textGM2);
			this.groupBoxSeaGoing.Controls.Add(this.labelL3);
			this.groupBoxSeaGoing.Controls.Add(this.textGM1);
			this.groupBoxSeaGoing.Controls.Add(this.textDraught2);
			this.groupBoxSeaGoing.Controls.Add(this.textDraught1);
			this.groupBoxSeaGoing.Controls.Add(this.labelHeadingKrSea);
			this.groupBoxSeaGoing.Controls.Add(this.labelHeadingGmSea);
			this.groupBoxSeaGoing.Controls.Add(this.labelHeadingDraughtSea);
			this.groupBoxSeaGoing.Controls.Add(this.labelL2);
			this.groupBoxSeaGoing.Controls.Add(this.labelL1);
			this.groupBoxSeaGoing.Location = new System.Drawing.Point(12, 12);
			this.groupBoxSeaGoing.Name = "groupBoxSeaGoing";
			this.groupBoxSeaGoing.Size = new System.Drawing.Size(433, 609);
			this.groupBoxSeaGoing.TabIndex = 38;
			this.groupBoxSeaGoing.TabStop = false;
			this.groupBoxSeaGoing.Text = "Design load combination S + D (seagoing conditions)";
			// 
			// textkr4
			// 
			this.textkr4.Location = new System.Drawing.Point(256, 523);
			this.textkr4.Name = "textkr4";
			this.textkr4.Size = new System.Drawing.Size(45, 20);
			this.textkr4.TabIndex = 75;
			this.textkr4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// textGM4
			// 
			this.textGM4.Location = new System.Drawing.Point(208, 523);
			this.textGM4.Name = "textGM4";
			this.textGM4.Size = new System.Drawing.Size(45, 20);
			this.textGM4.TabIndex = 64;
			this.textGM4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// textGM3
			// 
			this.textGM3.Location = new System.Drawing.Point(208, 387);
			this.textGM3.Name = "textGM3";
			this.textGM3.Size = new System.Drawing.Size(45, 20);
			this.textGM3.TabIndex = 63;
			this.textGM3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// pictureBox2
			// 
			this.pictureBox2.BackColor = System.Drawing.Color.White;
			this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox2.Image = global::GALDALOR.Nauticus.Hull.CsisWinNEO.Properties.Resources.fwd_l2;
			this.pictureBox2.Location = new System.Drawing.Point(32, 198);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(124, 128);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox2.TabIndex = 93;
			this.pictureBox2.TabStop = false;
			// 
			// pictureBox3
			// 
			this.pictureBox3.BackColor = System.Drawing.Color.White;
			this.pictureBox3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox3.Image = global::GALDALOR.Nauticus.Hull.CsisWinNEO.Properties.Resources.fwd_l3;
			this.pictureBox3.Location = new System.Drawing.Point(32, 332);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new System.Drawing.Size(124, 128);
			this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox3.TabIndex = 94;
			this.pictureBox3.TabStop = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.White;
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox1.Image = global::GALDALOR.Nauticus.Hull.CsisWinNEO.Properties.Resources.fwd_l1;
			this.pictureBox1.Location = new System.Drawing.Point(32, 64);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(124, 128);
			this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 92;
			this.pictureBox1.TabStop = false;
			// 
			// buttonLC3
			// 
			this.buttonLC3.Location = new System.Drawing.Point(307, 388);
			this.buttonLC3.Name = "buttonLC3";
			this.buttonLC3.Size = new System.Drawing.Size(108, 20);
			this.buttonLC3.TabIndex = 83;
			this.buttonLC3.Text = "Load cases";
			this.buttonLC3.UseVisualStyleBackColor = true;
			// 
			// buttonLC2
			// 
			this.buttonLC2.Location = new System.Drawing.Point(307, 255);
			this.buttonLC2.Name = "buttonLC2";
			this.buttonLC2.Size = new System.Drawing.Size(108, 20);
			this.buttonLC2.TabIndex = 82;
			this.buttonLC2.Text = "Load cases";
			this.buttonLC2.UseVisualStyleBackColor = true;
			// 
			// buttonLC1
			// 
			this.buttonLC1.Location = new System.Drawing.Point(307, 119);
			this.buttonLC1.Name = "buttonLC1";
			this.buttonLC1.Size = new System.Drawing.Size(108, 20);
			this.buttonLC1.TabIndex = 81;
			this.buttonLC1.Text = "Load cases";
			this.buttonLC1.UseVisualStyleBackColor = true;
			// 
			// pictureBox4
			// 
			this.pictureBox4.BackColor = System.Drawing.Color.White;
			this.pictureBox4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox4.Image = global::GALDALOR.Nauticus.Hull.CsisWinNEO.Properties.Resources.fwd_l4;
			this.pictureBox4.Location = new System.Drawing.Point(32, 466);
			this.pictureBox4.Name = "pictureBox4";
			this.pictureBox4.Size = new System.Drawing.Size(124, 128);
			this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox4.TabIndex = 95;
			this.pictureBox4.TabStop = false;
			// 
			// buttonLC4
			// 
			this.buttonLC4.Location = new System.Drawing.Point(307, 522);
			this.buttonLC4.Name = "buttonLC4";
			this.buttonLC4.Size = new System.Drawing.Size(108, 20);
			this.buttonLC4.TabIndex = 84;
			this.buttonLC4.Text = "Load cases";
			this.buttonLC4.UseVisualStyleBackColor = true;
			// 
			// textDraught3
			// 
			this.textDraught3.Location = new System.Drawing.Point(160, 388);
			this.textDraught3.Name = "textDraught3";
			this.textDraught3.Size = new System.Drawing.Size(45, 20);
			this.textDraught3.TabIndex = 53;
			this.textDraught3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// textDraught4
			// 
			this.textDraught4.Location = new System.Drawing.Point(160, 523);
			this.textDraught4.Name = "textDraught4";
			this.textDraught4.Size = new System.Drawing.Size(45, 20);
			this.textDraught4.TabIndex = 54;
			this.textDraught4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// textkr2
			// 
			this.textkr2.Location = new System.Drawing.Point(256, 255);
			this.textkr2.Name = "textkr2";
			this.textkr2.Size = new System.Drawing.Size(45, 20);
			this.textkr2.TabIndex = 72;
			this.textkr2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// textkr1
			// 
			this.textkr1.Location = new System.Drawing.Point(256, 120);
			this.textkr1.Name = "textkr1";
			this.textkr1.Size = new System.Drawing.Size(45, 20);
			this.textkr1.TabIndex = 71;
			this.textkr1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// labelL4
			// 
			this.labelL4.Location = new System.Drawing.Point(6, 527);
			this.labelL4.Name = "labelL4";
			this.labelL4.Size = new System.Drawing.Size(20, 16);
			this.labelL4.TabIndex = 56;
			this.labelL4.Text = "L4";
			this.labelL4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textGM2
			// 
			this.textGM2.Location = new System.Drawing.Point(208, 255);
			this.textGM2.Name = "textGM2";
			this.textGM2.Size = new System.Drawing.Size(45, 20);
			this.textGM2.TabIndex = 62;
			this.textGM2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// labelL3
			// 
			this.labelL3.Location = new System.Drawing.Point(6, 392);
			this.labelL3.Name = "labelL3";
			this.labelL3.Size = new System.Drawing.Size(20, 16);
			this.labelL3.TabIndex = 55;
			this.labelL3.Text = "L3";
			this.labelL3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textGM1
			// 
			this.textGM1.Location = new System.Drawing.Point(208, 120);
			this.textGM1.Name = "textGM1";
			this.textGM1.Size = new System.Drawing.Size(45, 20);
			this.textGM1.TabIndex = 61;
			this.textGM1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// textDraught2
			// 
			this.textDraught2.Location = new System.Drawing.Point(160, 255);
			this.textDraught2.Name = "textDraught2";
			this.textDraught2.Size = new System.Drawing.Size(45, 20);
			this.textDraught2.TabIndex = 52;
			this.textDraught2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// textDraught1
			// 
			this.textDraught1.Location = new System.Drawing.Point(160, 120);
			this.textDraught1.Name = "textDraught1";
			this.textDraught1.Size = new System.Drawing.Size(45, 20);
			this.textDraught1.TabIndex = 51;
			this.textDraught1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// labelHeadingKrSea
			// 
			this.labelHeadingKrSea.Location = new System.Drawing.Point(267, 24);
			this.labelHeadingKrSea.Name = "labelHeadingKrSea";
			this.labelHeadingKrSea.Size = new System.Drawing.Size(28, 32);
			this.labelHeadingKrSea.TabIndex = 47;
			this.labelHeadingKrSea.Text = "kr (m)";
			this.labelHeadingKrSea.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// labelHeadingGmSea
			// 
			this.labelHeadingGmSea.Location = new System.Drawing.Point(219, 24);
			this.labelHeadingGmSea.Name = "labelHeadingGmSea";
			this.labelHeadingGmSea.Size = new System.Drawing.Size(24, 32);
			this.labelHeadingGmSea.TabIndex = 46;
			this.labelHeadingGmSea.Text = "GM (m)";
			this.labelHeadingGmSea.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// labelHeadingDraughtSea
			// 
			this.labelHeadingDraughtSea.Location = new System.Drawing.Point(160, 24);
			this.labelHeadingDraughtSea.Name = "labelHeadingDraughtSea";
			this.labelHeadingDraughtSea.Size = new System.Drawing.Size(48, 32);
			this.labelHeadingDraughtSea.TabIndex = 45;
			this.labelHeadingDraughtSea.Text = "Draught (m)";
			this.labelHeadingDraughtSea.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// labelL2
			// 
			this.labelL2.Location = new System.Drawing.Point(6, 259);
			this.labelL2.Name = "labelL2";
			this.labelL2.Size = new System.Drawing.Size(20, 16);
			this.labelL2.TabIndex = 1;
			this.labelL2.Text = "L2";
			this.labelL2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// labelL1
			// 
			this.labelL1.Location = new System.Drawing.Point(6, 124);
			this.labelL1.Name = "labelL1";
			this.labelL1.Size = new System.Drawing.Size(20, 16);
			this.labelL1.TabIndex = 0;
			this.labelL1.Text = "L1";
			this.labelL1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBoxHarbour
			// 
			this.groupBoxHarbour.Controls.Add(this.pictureBox7);
			this.groupBoxHarbour.Controls.Add(this.buttonLC7);
			this.groupBoxHarbour.Controls.Add(this.textDraught7);
			this.groupBoxHarbour.Controls.Add(this.labelL7);
			this.groupBoxHarbour.Controls.Add(this.pictureBox6);
			this.groupBoxHarbour.Controls.Add(this.buttonLC6);
			this.groupBoxHarbour.Controls.Add(this.textDraught6);
			this.groupBoxHarbour.Controls.Add(this.labelL6);
			this.groupBoxHarbour.Controls.Add(this.pictureBox5);
			this.groupBoxHarbour.Controls.Add(this.buttonLC5);
			this.groupBoxHarbour.Controls.Add(this.textDraught5);
			this.groupBoxHarbour.Controls.Add(this.labelL5);
			this.groupBoxHarbour.Controls.Add(this.labelHeadingDraughtHarbour);
			this.groupBoxHarbour.Location = new System.Drawing.Point(451, 12);
			this.groupBoxHarbour.Name = "groupBoxHarbour";
			this.groupBoxHarbour.Size = new System.Drawing.Size(326, 469);
			this.groupBoxHarbour.TabIndex = 39;
			this.groupBoxHarbour.TabStop = false;
			this.groupBoxHarbour.Text = "Design load combination S (harbour conditions)";
			// 
			// labelL5
			// 
			this.labelL5.Location = new System.Drawing.Point(10, 125);
			this.labelL5.Name = "labelL5";
			this.labelL5.Size = new System.Drawing.Size(20, 16);
			this.labelL5.TabIndex = 303;
			this.labelL5.Text = "L5";
			this.labelL5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// textDraught5
			// 
			this.textDraught5.Location = new System.Drawing.Point(167, 121);
			this.textDraught5.Name = "textDraught5";
			this.textDraught5.Size = new System.Drawing.Size(45, 20);
			this.textDraught5.TabIndex = 101;
			this.textDraught5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// buttonLC5
			// 
			this.buttonLC5.Location = new System.Drawing.Point(218, 120);
			this.buttonLC5.Name = "buttonLC5";
			this.buttonLC5.Size = new System.Drawing.Size(90, 20);
			this.buttonLC5.TabIndex = 111;
			this.buttonLC5.Text = "Conditions";
			this.buttonLC5.UseVisualStyleBackColor = true;
			// 
			// pictureBox6
			// 
			this.pictureBox6.BackColor = System.Drawing.Color.White;
			this.pictureBox6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox6.Image = global::GALDALOR.Nauticus.Hull.CsisWinNEO.Properties.Resources.fwd_l6;
			this.pictureBox6.Location = new System.Drawing.Point(36, 198);
			this.pictureBox6.Name = "pictureBox6";
			this.pictureBox6.Size = new System.Drawing.Size(124, 128);
			this.pictureBox6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox6.TabIndex = 308;
			this.pictureBox6.TabStop = false;
			// 
			// buttonLC6
			// 
			this.buttonLC6.Location = new System.Drawing.Point(218, 254);
			this.buttonLC6.Name = "buttonLC6";
			this.buttonLC6.Size = new System.Drawing.Size(90, 20);
			this.buttonLC6.TabIndex = 112;
			this.buttonLC6.Text = "Conditions";
			this.buttonLC6.UseVisualStyleBackColor = true;
			// 
			// textDraught6
			// 
			this.textDraught6.Location = new System.Drawing.Point(167, 255);
			this.textDraught6.Name = "textDraught6";
			this.textDraught6.Size = new System.Drawing.Size(45, 20);
			this.textDraught6.TabIndex = 102;
			this.textDraught6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// labelL6
			// 
			this.labelL6.Location = new System.Drawing.Point(10, 259);
			this.labelL6.Name = "labelL6";
			this.labelL6.Size = new System.Drawing.Size(20, 16);
			this.labelL6.TabIndex = 307;
			this.labelL6.Text = "L6";
			this.labelL6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// pictureBox5
			// 
			this.pictureBox5.BackColor = System.Drawing.Color.White;
			this.pictureBox5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox5.Image = global::GALDALOR.Nauticus.Hull.CsisWinNEO.Properties.Resources.fwd_l5;
			this.pictureBox5.Location = new System.Drawing.Point(36, 64);
			this.pictureBox5.Name = "pictureBox5";
			this.pictureBox5.Size = new System.Drawing.Size(124, 128);
			this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox5.TabIndex = 304;
			this.pictureBox5.TabStop = false;
			// 
			// pictureBox7
			// 
			this.pictureBox7.BackColor = System.Drawing.Color.White;
			this.pictureBox7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox7.Image = global::GALDALOR.Nauticus.Hull.CsisWinNEO.Properties.Resources.fwd_l7;
			this.pictureBox7.Location = new System.Drawing.Point(36, 332);
			this.pictureBox7.Name = "pictureBox7";
			this.pictureBox7.Size = new System.Drawing.Size(124, 128);
			this.pictureBox7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox7.TabIndex = 312;
			this.pictureBox7.TabStop = false;
			// 
			// buttonLC7
			// 
			this.buttonLC7.Location = new System.Drawing.Point(218, 388);
			this.buttonLC7.Name = "buttonLC7";
			this.buttonLC7.Size = new System.Drawing.Size(90, 20);
			this.buttonLC7.TabIndex = 113;
			this.buttonLC7.Text = "Conditions";
			this.buttonLC7.UseVisualStyleBackColor = true;
			// 
			// textDraught7
			// 
			this.textDraught7.Location = new System.Drawing.Point(167, 389);
			this.textDraught7.Name = "textDraught7";
			this.textDraught7.Size = new System.Drawing.Size(45, 20);
			this.textDraught7.TabIndex = 103;
			this.textDraught7.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// labelL7
			// 
			this.labelL7.Location = new System.Drawing.Point(10, 393);
			this.labelL7.Name = "labelL7";
			this.labelL7.Size = new System.Drawing.Size(20, 16);
			this.labelL7.TabIndex = 311;
			this.labelL7.Text = "L7";
			this.labelL7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBoxAccidental
			// 
			this.groupBoxAccidental.Controls.Add(this.pictureBox8);
			this.groupBoxAccidental.Controls.Add(this.buttonLC8);
			this.groupBoxAccidental.Controls.Add(this.textDraught8);
			this.groupBoxAccidental.Controls.Add(this.labelL8);
			this.groupBoxAccidental.Location = new System.Drawing.Point(451, 490);
			this.groupBoxAccidental.Name = "groupBoxAccidental";
			this.groupBoxAccidental.Size = new System.Drawing.Size(326, 186);
			this.groupBoxAccidental.TabIndex = 40;
			this.groupBoxAccidental.TabStop = false;
			this.groupBoxAccidental.Text = "Accidental load combination A (collision condition)";
			// 
			// pictureBox8
			// 
			this.pictureBox8.BackColor = System.Drawing.Color.White;
			this.pictureBox8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox8.Image = global::GALDALOR.Nauticus.Hull.CsisWinNEO.Properties.Resources.fwd_l8;
			this.pictureBox8.Location = new System.Drawing.Point(36, 24);
			this.pictureBox8.Name = "pictureBox8";
			this.pictureBox8.Size = new System.Drawing.Size(124, 148);
			this.pictureBox8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.pictureBox8.TabIndex = 131;
			this.pictureBox8.TabStop = false;
			// 
			// buttonLC8
			// 
			this.buttonLC8.Location = new System.Drawing.Point(218, 85);
			this.buttonLC8.Name = "buttonLC8";
			this.buttonLC8.Size = new System.Drawing.Size(90, 20);
			this.buttonLC8.TabIndex = 133;
			this.buttonLC8.Text = "Conditions";
			this.buttonLC8.UseVisualStyleBackColor = true;
			// 
			// textDraught8
			// 
			this.textDraught8.Location = new System.Drawing.Point(167, 86);
			this.textDraught8.Name = "textDraught8";
			this.textDraught8.Size = new System.Drawing.Size(45, 20);
			this.textDraught8.TabIndex = 132;
			this.textDraught8.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// labelL8
			// 
			this.labelL8.Location = new System.Drawing.Point(10, 90);
			this.labelL8.Name = "labelL8";
			this.labelL8.Size = new System.Drawing.Size(20, 16);
			this.labelL8.TabIndex = 130;
			this.labelL8.Text = "L8";
			this.labelL8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// groupBoxDensity
			// 
			this.groupBoxDensity.Controls.Add(this.textBallastDensity);
			this.groupBoxDensity.Controls.Add(this.textCargoDensity);
			this.groupBoxDensity.Controls.Add(this.labelBallastDensity);
			this.groupBoxDensity.Controls.Add(this.labelCargoDensity);
			this.groupBoxDensity.Location = new System.Drawing.Point(12, 630);
			this.groupBoxDensity.Name = "groupBoxDensity";
			this.groupBoxDensity.Size = new System.Drawing.Size(219, 47);
			this.groupBoxDensity.TabIndex = 40;
			this.groupBoxDensity.TabStop = false;
			this.groupBoxDensity.Text = "Density (t/m3)";
			// 
			// labelBallastDensity
			// 
			this.labelBallastDensity.AutoSize = true;
			this.labelBallastDensity.Location = new System.Drawing.Point(111, 23);
			this.labelBallastDensity.Name = "labelBallastDensity";
			this.labelBallastDensity.Size = new System.Drawing.Size(38, 13);
			this.labelBallastDensity.TabIndex = 3;
			this.labelBallastDensity.Text = "Ballast";
			// 
			// labelCargoDensity
			// 
			this.labelCargoDensity.AutoSize = true;
			this.labelCargoDensity.Location = new System.Drawing.Point(8, 24);
			this.labelCargoDensity.Name = "labelCargoDensity";
			this.labelCargoDensity.Size = new System.Drawing.Size(35, 13);
			this.labelCargoDensity.TabIndex = 2;
			this.labelCargoDensity.Text = "Cargo";
			// 
			// textCargoDensity
			// 
			this.textCargoDensity.ForeColor = System.Drawing.SystemColors.WindowText;
			this.textCargoDensity.Location = new System.Drawing.Point(49, 20);
			this.textCargoDensity.Name = "textCargoDensity";
			this.textCargoDensity.Size = new System.Drawing.Size(56, 20);
			this.textCargoDensity.TabIndex = 301;
			this.textCargoDensity.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// textBallastDensity
			// 
			this.textBallastDensity.Location = new System.Drawing.Point(155, 20);
			this.textBallastDensity.Name = "textBallastDensity";
			this.textBallastDensity.Size = new System.Drawing.Size(56, 20);
			this.textBallastDensity.TabIndex = 302;
			this.textBallastDensity.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// labelHeadingDraughtHarbour
			// 
			this.labelHeadingDraughtHarbour.Location = new System.Drawing.Point(160, 24);
			this.labelHeadingDraughtHarbour.Name = "labelHeadingDraughtHarbour";
			this.labelHeadingDraughtHarbour.Size = new System.Drawing.Size(53, 32);
			this.labelHeadingDraughtHarbour.TabIndex = 61;
			this.labelHeadingDraughtHarbour.Text = "Draught (m)";
			this.labelHeadingDraughtHarbour.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
			// 
			// groupBoxSettingPressure
			// 
			this.groupBoxSettingPressure.Controls.Add(this.labelPressureUls);
			this.groupBoxSettingPressure.Controls.Add(this.textCargoPressure);
			this.groupBoxSettingPressure.Controls.Add(this.labelPressureAls);
			this.groupBoxSettingPressure.Controls.Add(this.textAlsPoPressure);
			this.groupBoxSettingPressure.Location = new System.Drawing.Point(237, 630);
			this.groupBoxSettingPressure.Name = "groupBoxSettingPressure";
			this.groupBoxSettingPressure.Size = new System.Drawing.Size(208, 82);
			this.groupBoxSettingPressure.TabIndex = 45;
			this.groupBoxSettingPressure.TabStop = false;
			this.groupBoxSettingPressure.Text = "Design overpressure, Ppv=p0 (kN/m2)";
			// 
			// labelPressureUls
			// 
			this.labelPressureUls.AutoSize = true;
			this.labelPressureUls.Location = new System.Drawing.Point(8, 25);
			this.labelPressureUls.Name = "labelPressureUls";
			this.labelPressureUls.Size = new System.Drawing.Size(64, 13);
			this.labelPressureUls.TabIndex = 0;
			this.labelPressureUls.Text = "L1 - L7, Cargo tanks";
			// 
			// textCargoPressure
			// 
			this.textCargoPressure.Location = new System.Drawing.Point(124, 22);
			this.textCargoPressure.Name = "textCargoPressure";
			this.textCargoPressure.Size = new System.Drawing.Size(37, 20);
			this.textCargoPressure.TabIndex = 303;
			this.textCargoPressure.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// labelPressureAls
			// 
			this.labelPressureAls.AutoSize = true;
			this.labelPressureAls.Location = new System.Drawing.Point(8, 55);
			this.labelPressureAls.Name = "labelPressureAls";
			this.labelPressureAls.Size = new System.Drawing.Size(64, 13);
			this.labelPressureAls.TabIndex = 0;
			this.labelPressureAls.Text = "L8, Cargo, p0_normal";
			// 
			// textAlsPoPressure
			// 
			this.textAlsPoPressure.Location = new System.Drawing.Point(124, 52);
			this.textAlsPoPressure.Name = "textAlsPoPressure";
			this.textAlsPoPressure.Size = new System.Drawing.Size(37, 20);
			this.textAlsPoPressure.TabIndex = 303;
			this.textAlsPoPressure.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// buttonDefault
			// 
			this.buttonDefault.Location = new System.Drawing.Point(255, 720);
			this.buttonDefault.Name = "buttonDefault";
			this.buttonDefault.Size = new System.Drawing.Size(75, 23);
			this.buttonDefault.TabIndex = 44;
			this.buttonDefault.Text = "Default";
			this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(93, 720);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(75, 23);
			this.buttonCancel.TabIndex = 42;
			this.buttonCancel.Text = "Cancel";
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(12, 720);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(75, 23);
			this.buttonOK.TabIndex = 41;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonSave
			// 
			this.buttonSave.Location = new System.Drawing.Point(174, 720);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(75, 23);
			this.buttonSave.TabIndex = 43;
			this.buttonSave.Text = "Save";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonBMTargets
			// 
			this.buttonBMTargets.AutoSize = true;
			this.buttonBMTargets.Location = new System.Drawing.Point(337, 720);
			this.buttonBMTargets.Name = "buttonBMTargets";
			this.buttonBMTargets.Size = new System.Drawing.Size(107, 23);
			this.buttonBMTargets.TabIndex = 46;
			this.buttonBMTargets.Text = "BM target positions";
			// 
			// LoadCombinationForForwardMembraneTankView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowOnly;
			this.ClientSize = new System.Drawing.Size(792, 750);
			this.Controls.Add(this.groupBoxSeaGoing);
			this.Controls.Add(this.groupBoxHarbour);
			this.Controls.Add(this.groupBoxAccidental);
			this.Controls.Add(this.groupBoxDensity);
			this.Controls.Add(this.buttonDefault);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.groupBoxSettingPressure);
			this.Controls.Add(this.buttonBMTargets);
			this.Name = "LoadCombinationForForwardMembraneTankView";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Design load combinations for forward cargo region for FE analysis of membrane LNG t" +
    "anker";
			this.groupBoxSeaGoing.ResumeLayout(false);
			this.groupBoxSeaGoing.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
			this.groupBoxDensity.ResumeLayout(false);
			this.groupBoxDensity.PerformLayout();
			this.groupBoxSettingPressure.ResumeLayout(false);
			this.groupBoxSettingPressure.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
			this.groupBoxHarbour.ResumeLayout(false);
			this.groupBoxHarbour.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
			this.groupBoxAccidental.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		/// <summary>
		/// Created first in InitializeComponent, and passed to the ToolTip constructor there.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupBoxSeaGoing;
		private System.Windows.Forms.Label labelHeadingDraughtSea;
		private System.Windows.Forms.Label labelHeadingGmSea;
		private System.Windows.Forms.Label labelHeadingKrSea;
		private System.Windows.Forms.Label labelL1;
        private System.Windows.Forms.PictureBox pictureBox1;
        /// <summary>
        /// Each seagoing row has a draught, GM and kr text box at the same height, with a "Load
        /// cases" button beside them.
        /// </summary>
        private System.Windows.Forms.TextBox textDraught1;
        private System.Windows.Forms.TextBox textGM1;
        private System.Windows.Forms.TextBox textkr1;
        /// <summary>
        /// Has no Click handler here; it is driven through its LoadCaseControl wrapper, which is
        /// built in the constructor.
        /// </summary>
        private System.Windows.Forms.Button buttonLC1;
        private System.Windows.Forms.Label labelL2;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.TextBox textDraught2;
        private System.Windows.Forms.TextBox textGM2;
        private System.Windows.Forms.TextBox textkr2;
		private System.Windows.Forms.Button buttonLC2;
		private System.Windows.Forms.Label labelL3;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.TextBox textDraught3;
		private System.Windows.Forms.TextBox textGM3;
		private System.Windows.Forms.TextBox textkr3;
		private System.Windows.Forms.Button buttonLC3;
        private System.Windows.Forms.Label labelL4;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.TextBox textDraught4;
        private System.Windows.Forms.TextBox textGM4;
        private System.Windows.Forms.TextBox textkr4;
        private System.Windows.Forms.Button buttonLC4;
		private System.Windows.Forms.GroupBox groupBoxHarbour;
		private System.Windows.Forms.Label labelHeadingDraughtHarbour;
		private System.Windows.Forms.Label labelL5;
		private System.Windows.Forms.PictureBox pictureBox5;
		/// <summary>
		/// Harbour rows L5 to L7 carry only a draught box and a "Conditions" button, with no GM or
		/// kr fields.
		/// </summary>
		private System.Windows.Forms.TextBox textDraught5;
		private System.Windows.Forms.Button buttonLC5;
		private System.Windows.Forms.Label labelL6;
		private System.Windows.Forms.PictureBox pictureBox6;
		private System.Windows.Forms.TextBox textDraught6;
		private System.Windows.Forms.Button buttonLC6;
		private System.Windows.Forms.Label labelL7;
		private System.Windows.Forms.PictureBox pictureBox7;
		private System.Windows.Forms.TextBox textDraught7;
		private System.Windows.Forms.Button buttonLC7;
        private System.Windows.Forms.GroupBox groupBoxAccidental;
        private System.Windows.Forms.Label labelL8;
        private System.Windows.Forms.PictureBox pictureBox8;
        /// <summary>
        /// The single accidental condition L8 also has only a draught box.
        /// </summary>
        private System.Windows.Forms.TextBox textDraught8;
        private System.Windows.Forms.Button buttonLC8;
		private System.Windows.Forms.GroupBox groupBoxDensity;
		private System.Windows.Forms.Label labelCargoDensity;
		private System.Windows.Forms.TextBox textCargoDensity;
		private System.Windows.Forms.Label labelBallastDensity;
		private System.Windows.Forms.TextBox textBallastDensity;
		private System.Windows.Forms.GroupBox groupBoxSettingPressure;
		private System.Windows.Forms.Label labelPressureUls;
		/// <summary>
		/// The label beside it applies this pressure to L1 to L7 for the cargo tanks.
		/// </summary>
		private System.Windows.Forms.TextBox textCargoPressure;
		private System.Windows.Forms.Label labelPressureAls;
		/// <summary>
		/// The label beside it applies this pressure to L8.
		/// </summary>
		private System.Windows.Forms.TextBox textAlsPoPressure;
		/// <summary>
		/// Shared by all eight load-case wrappers and the target-positions wrapper.
		/// </summary>
		private System.Windows.Forms.ToolTip toolTip;
        /// <summary>
        /// Has DialogResult.OK set, which buttonOK_Click clears to None when validation fails.
        /// </summary>
        private System.Windows.Forms.Button buttonOK;
        /// <summary>
        /// Has DialogResult.Cancel set and CausesValidation false, so it closes the dialog without
        /// saving.
        /// </summary>
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.Button buttonDefault;
        /// <summary>
        /// Its click behaviour comes from the TargetPositionsControl wrapper, not from a handler in
        /// this form.
        /// </summary>
        private System.Windows.Forms.Button buttonBMTargets;
    }
}
