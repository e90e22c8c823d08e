/*
 * Lets the user edit load-combination settings for a midship independent tank in a modal form that
 * acts as the view for LoadCombinationForMidshipIndependentTankPresenter. The constructor builds
 * the presenter and lays out the designer controls. It then wraps the text boxes and buttons in
 * control objects held in lists indexed by load-case number. Finally it copies the forward or aft
 * sketches into the visible picture boxes. The OK, Save and Default handlers validate the controls
 * and then call the presenter to save or reset the model. The result returned by DialogIsConfirmed
 * depends on whether OK closed the form.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using GALDALOR.Nauticus.Hull.CsisWinNEO.Controls;

using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    /// <summary>
    /// Summary description for LoadCombinationForMidshipIndependentTankView.
    /// </summary>
    public class LoadCombinationForMidshipIndependentTankView : System.Windows.Forms.Form, ILoadCombinationTankView, ILoadCombinationForTankViewControls
    {
        /// <summary>
        /// Owns the non-control components created in InitializeComponent, including the tool tip;
        /// Dispose releases it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox5;
        private Button buttonBMTargets;
        private Button buttonLC5;
        private TextBox textkr6;
        private TextBox textkr5;
        private Button buttonLC2;
        private Button buttonLC6;
        private Button buttonLC1;
        private TextBox textDraught2;
        private TextBox textDraught1;
        private GroupBox groupBoxHarbour;
        private Label label30;
        private Label labelL2;
        private Label labelL1;
        private TextBox textGM6;
        private GroupBox groupBoxSeaGoing;
        private TextBox textGM5;
        private TextBox textDraught6;
        private TextBox textDraught5;
        private Label label24;
        private Label label23;
        private Label label22;
        private Label labelL6;
        private Label labelL5;
        private GroupBox groupBoxDensity;
        private TextBox textBallastDensity;
        private TextBox textCargoDensity;
        private Label label34;
        private Label label33;
        private TextBox textCargoPressure;
        private GroupBox groupBoxSettingPressure;
        private Label label1;
        private Button buttonCancel;
        private Button buttonOK;
        private Button buttonSave;
        private Button buttonDefault;
        private ToolTip toolTip;
        private PictureBox pictureBox3;
        private Button buttonLC3;
        private TextBox textDraught3;
        private Label labelL3;
        private PictureBox pictureBox7;
        private Button buttonLC7;
        private TextBox textkr7;
        private TextBox textGM7;
        private TextBox textDraught7;
        private Label labelL7;
        private GroupBox groupBoxAccidental;
        private PictureBox pictureBox9;
        private PictureBox pictureBox8;
        private Button buttonLC9;
        private Button buttonLC8;
        private TextBox textDraught9;
        private TextBox textDraught8;
        private Label labelLC9;
        private Label labelL8;
        private Label lblDraughtHeadingAccidental;
        private PictureBox pictureBox13;
        private TextBox textDraught13;
        private Label labelL13;
        private PictureBox pictureBox12;
        private Button buttonLC12;
        private TextBox textDraught12;
        private Label labelL12;
        private PictureBox pictureBox11;
        private PictureBox pictureBox10;
        private Button buttonLC11;
        private Button buttonLC10;
        private TextBox textDraught11;
        private TextBox textDraught10;
        private Label labelLC11;
        private Label labelLC10;
        private PictureBox pictureBox22;
        private PictureBox pictureBox24;
        private PictureBox pictureBox23;
        private Label labelConditionLC13;
        private PictureBox pictureBoxDamage;
        private Button buttonLC4;
        /// <summary>
        /// Despite its number, this box sits in the accidental group on the row labelled LC7, next
        /// to textDraught4 and buttonLC4.
        /// </summary>
        private PictureBox pictureBox4;
        private TextBox textDraught4;
        private Label labelL4;
        /// <summary>
        /// The F and A picture boxes are hidden and only hold images; UpdatePictureBoxes copies
        /// their images into the visible boxes with the same number.
        /// </summary>
        private PictureBox pictureBox1F;
        private PictureBox pictureBox2F;
        private PictureBox pictureBox3F;
        private PictureBox pictureBox4F;
        private PictureBox pictureBox5F;
        private PictureBox pictureBox6F;
        private PictureBox pictureBox7F;
        private PictureBox pictureBox13F;
        private PictureBox pictureBox12F;
        private PictureBox pictureBox11F;
        private PictureBox pictureBox10F;
        private PictureBox pictureBox9F;
        private PictureBox pictureBox8F;
        private PictureBox pictureBox4A;
        private PictureBox pictureBox3A;
        private PictureBox pictureBox2A;
        private PictureBox pictureBox1A;
        private PictureBox pictureBox7A;
        private PictureBox pictureBox6A;
        private PictureBox pictureBox5A;
        private PictureBox pictureBox13A;
        private PictureBox pictureBox11A;
        private PictureBox pictureBox9A;
        private PictureBox pictureBox10A;
        private PictureBox pictureBox8A;
        private PictureBox pictureBox12A;

        /// <summary>
        /// Exposes the private concrete presenter through its interface type.
        /// </summary>
        public ILoadCombinationTankPresenter PresenterInterface
        {
            get
            {
                return Presenter;
            }
        }

        public IDecimalControl CargoDensityControl { get; set; }
        public IDecimalControl CargoPressureControl { get; set; }
        public IDecimalControl AlsPoPressureControl { get; set; }
        public IDecimalControl BallastDensityControl { get; set; }
        /// <summary>
        /// Indexed by load-case number: element 0 is null, so DraughtControl[n] belongs to LCn.
        /// </summary>
        public List<IDecimalExpressionControl> DraughtControl { get; private set; }
        /// <summary>
        /// Same indexing as DraughtControl; only LC4 to LC6 have an entry, and every other index is
        /// null.
        /// </summary>
        public List<IDecimalExpressionControl> MetacentricHeightControl { get; private set; }
        public List<IDecimalExpressionControl> RollRadiusOfGyrationControl { get; private set; }
        /// <summary>
        /// Indexed like DraughtControl; indexes 0 and 13 are null, so LC13 has no button wrapper
        /// and only a fixed label.
        /// </summary>
        public List<ILoadCaseControl> LoadCaseControl { get; private set; }
        public ITargetPositionsControl TargetPositionsControl { get; private set; }

        private LoadCombinationForMidshipIndependentTankPresenter Presenter { get; set; }
        /// <summary>
        /// Read by UpdatePictureBoxes to choose the image set; it is kept apart from
        /// Presenter.CargoRegion, and the constructor sets both.
        /// </summary>
        public CargoRegionEnum CargoRegion { get; set; }

        public LoadCombinationForMidshipIndependentTankView(CargoRegionEnum cargoRegion)
        {
            // The presenter is created and given the region before InitializeComponent, so at this
            // point the view's controls and wrapper properties do not exist yet.
            Presenter = new LoadCombinationForMidshipIndependentTankPresenter(this);
            Presenter.CargoRegion = cargoRegion;

            InitializeComponent();
            // These wrappers must come after InitializeComponent because they take the text boxes
            // it creates; the second argument is 3 for the densities and 1 for the pressure.
            CargoDensityControl = new DecimalControl(textCargoDensity, 3);
            CargoPressureControl = new DecimalControl(textCargoPressure, 1);
            BallastDensityControl = new DecimalControl(textBallastDensity, 3);

            CargoRegion = cargoRegion;

            // Text box numbers do not follow load-case numbers: LC4 to LC6 use textDraught5 to
            // textDraught7, and LC7 uses textDraught4, matching the designer labels labelL5 "LC4"
            // to labelL4 "LC7".
            DraughtControl = new List<IDecimalExpressionControl>
            {
                null,
                new DecimalExpressionControl(textDraught1, 2), //LC1
                new DecimalExpressionControl(textDraught2, 2), //LC2
                new DecimalExpressionControl(textDraught3, 2), //LC3
                new DecimalExpressionControl(textDraught5, 2), //LC4
                new DecimalExpressionControl(textDraught6, 2), //LC5
                new DecimalExpressionControl(textDraught7, 2), //LC6
                new DecimalExpressionControl(textDraught4, 2), //LC7
                new DecimalExpressionControl(textDraught8, 2), //LC8
                new DecimalExpressionControl(textDraught9, 2),  //LC9
                new DecimalExpressionControl(textDraught10, 2),  //LC10
                new DecimalExpressionControl(textDraught11, 2),  //LC11
                new DecimalExpressionControl(textDraught12, 2),  //LC12
                new DecimalExpressionControl(textDraught13, 2)  //LC13
            };

            // Only the seagoing rows have GM and kr columns, so only indexes 4 to 6 get a control
            // here and in RollRadiusOfGyrationControl.
            MetacentricHeightControl = new List<IDecimalExpressionControl>
            {
                null,
                null,  //LC1
                null,  //LC2
                null,  //LC3
                new DecimalExpressionControl(textGM5, 2), //LC4
                new DecimalExpressionControl(textGM6, 2), //LC5
                new DecimalExpressionControl(textGM7, 2), //LC6
                null, //LC7
                null, //LC8
                null, //LC9
                null, //LC10
                null, //LC11
                null, //LC12
                null, //LC13
            };

            RollRadiusOfGyrationControl = new List<IDecimalExpressionControl>
            {
                null,
                null,  //LC1
                null,  //LC2
                null,  //LC3
                new DecimalExpressionControl(textkr5, 2), //LC4
                new DecimalExpressionControl(textkr6, 2), //LC5
                new DecimalExpressionControl(textkr7, 2), //LC6
                null,  //LC7
                null,  //LC8
                null,  //LC9
                null,  //LC10
                null,  //LC11
                null,  //LC12
                null,  //LC13
            };

            // The flag is false for exactly the three seagoing entries, whose buttons read "Load
            // cases", and true for the rest, whose buttons read "Conditions". The button mapping
            // follows the same shift as the draught boxes.
            LoadCaseControl = new List<ILoadCaseControl>
            {
                null,
                new LoadCaseControl("LC1", true, buttonLC1, toolTip),
                new LoadCaseControl("LC2", true, buttonLC2, toolTip),
                new LoadCaseControl("LC3", true, buttonLC3, toolTip),
                new LoadCaseControl("LC4", false, buttonLC5, toolTip),
                new LoadCaseControl("LC5", false, buttonLC6, toolTip),
                new LoadCaseControl("LC6", false, buttonLC7, toolTip),
                new LoadCaseControl("LC7", true, buttonLC4, toolTip),
                new LoadCaseControl("LC8", true, buttonLC8, toolTip),
                new LoadCaseControl("LC9", true, buttonLC9, toolTip),
                new LoadCaseControl("LC10", true, buttonLC10, toolTip),
                new LoadCaseControl("LC11", true, buttonLC11, toolTip),
                new LoadCaseControl("LC12", true, buttonLC12, toolTip),
                null
            };

            TargetPositionsControl = new TargetPositionsControl(buttonBMTargets, toolTip);

            // Without this, clicking Cancel or Default would first validate the focused text box,
            // and a failed check would keep focus there and block the click.
            this.buttonCancel.CausesValidation = false;
            this.buttonDefault.CausesValidation = false;

            // This must run after CargoRegion is assigned, because the switch reads that property.
            this.UpdatePictureBoxes();
        }

        /// <summary>
        /// Copies images from the hidden holder boxes by reference. A region other than
        /// ForwardRegion or AftRegion matches neither case and leaves the images loaded by the
        /// designer.
        /// </summary>
        private void UpdatePictureBoxes()
        {
            switch (this.CargoRegion)
            {
                case CargoRegionEnum.ForwardRegion:
                    this.pictureBox1.Image = this.pictureBox1F.Image;
                    this.pictureBox2.Image = this.pictureBox2F.Image;
                    this.pictureBox3.Image = this.pictureBox3F.Image;
                    this.pictureBox4.Image = this.pictureBox4F.Image;
                    this.pictureBox5.Image = this.pictureBox5F.Image;
                    this.pictureBox6.Image = this.pictureBox6F.Image;
                    this.pictureBox7.Image = this.pictureBox7F.Image;

                    this.pictureBox8.Image = this.pictureBox8F.Image;
                    this.pictureBox9.Image = this.pictureBox9F.Image;
                    this.pictureBox10.Image = this.pictureBox10F.Image;
                    this.pictureBox11.Image = this.pictureBox11F.Image;
                    this.pictureBox12.Image = this.pictureBox12F.Image;
                    this.pictureBox13.Image = this.pictureBox13F.Image;
                    break;
                case CargoRegionEnum.AftRegion:
                    this.pictureBox1.Image = this.pictureBox1A.Image;
                    this.pictureBox2.Image = this.pictureBox2A.Image;
                    this.pictureBox3.Image = this.pictureBox3A.Image;
                    this.pictureBox4.Image = this.pictureBox4A.Image;
                    this.pictureBox5.Image = this.pictureBox5A.Image;
                    this.pictureBox6.Image = this.pictureBox6A.Image;
                    this.pictureBox7.Image = this.pictureBox7A.Image;

                    this.pictureBox8.Image = this.pictureBox8A.Image;
                    this.pictureBox9.Image = this.pictureBox9A.Image;
                    this.pictureBox10.Image = this.pictureBox10A.Image;
                    this.pictureBox11.Image = this.pictureBox11A.Image;
                    this.pictureBox12.Image = this.pictureBox12A.Image;
                    this.pictureBox13.Image = this.pictureBox13A.Image;
                    break;
            }
        }


        /// <summary>
        /// ShowDialog blocks until the form closes; the method returns true only when the dialog
        /// result is OK, which buttonOK_Click allows only after validation succeeded.
        /// </summary>
        public bool DialogIsConfirmed(IWin32Window parentWindow)
        {
            return ShowDialog(parentWindow) == DialogResult.OK;
        }


        /// <summary>
        /// The designer gives buttonOK DialogResult.OK, so the form closes after this handler
        /// unless the result is reset.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            // ValidateChildren runs validation on every child control and returns false if any of
            // them fails.
            if (this.ValidateChildren())
            {
                Presenter.UpdateAndSaveModel();
            }
            else
            {
                // Resetting to None cancels the close, so the user stays in the dialog to correct
                // the input.
                this.DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Save has no DialogResult, so the form stays open whether or not validation passes; on
        /// failure nothing is saved and no message comes from here.
        /// </summary>
        private void buttonSave_Click(object sender, System.EventArgs e)
        {
            if (this.ValidateChildren())
            {
                Presenter.UpdateAndSaveModel();
            }
        }

        /// <summary>
        /// CausesValidation is false on this button, so the reset runs even when the focused field
        /// holds invalid text.
        /// </summary>
        private void buttonDefault_Click(object sender, System.EventArgs e)
        {
            Presenter.ResetToDefault();
            // Runs validation over the values the reset produced; the returned bool is ignored,
            // and the dialog stays open either way.
            this.ValidateChildren();
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components is non-null once InitializeComponent has run; disposing it also
                // disposes the tool tip created with it.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base Form disposes the child controls, including every picture box and text box.
            base.Dispose(disposing);
        }

        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadCombinationForMidshipIndependentTankView));
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.buttonBMTargets = new System.Windows.Forms.Button();
            this.buttonLC5 = new System.Windows.Forms.Button();
            this.textkr6 = new System.Windows.Forms.TextBox();
            this.textkr5 = new System.Windows.Forms.TextBox();
            this.buttonLC2 = new System.Windows.Forms.Button();
            this.buttonLC6 = new System.Windows.Forms.Button();
            this.buttonLC1 = new System.Windows.Forms.Button();
            this.textDraught2 = new System.Windows.Forms.TextBox();
            this.textDraught1 = new System.Windows.Forms.TextBox();
            this.groupBoxHarbour = new System.Windows.Forms.GroupBox();
            this.buttonLC4 = new System.Windows.Forms.Button();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.textDraught4 = new System.Windows.Forms.TextBox();
            this.labelL4 = new System.Windows.Forms.Label();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.buttonLC3 = new System.Windows.Forms.Button();
            this.textDraught3 = new System.Windows.Forms.TextBox();
            this.labelL3 = new System.Windows.Forms.Label();
            this.label30 = new System.Windows.Forms.Label();
            this.labelL2 = new System.Windows.Forms.Label();
            this.labelL1 = new System.Windows.Forms.Label();
            this.textGM6 = new System.Windows.Forms.TextBox();
            this.groupBoxSeaGoing = new System.Windows.Forms.GroupBox();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.buttonLC7 = new System.Windows.Forms.Button();
            this.textkr7 = new System.Windows.Forms.TextBox();
            this.textGM7 = new System.Windows.Forms.TextBox();
            this.textDraught7 = new System.Windows.Forms.TextBox();
            this.labelL7 = new System.Windows.Forms.Label();
            this.textGM5 = new System.Windows.Forms.TextBox();
            this.textDraught6 = new System.Windows.Forms.TextBox();
            this.textDraught5 = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.labelL6 = new System.Windows.Forms.Label();
            this.labelL5 = new System.Windows.Forms.Label();
            this.groupBoxDensity = new System.Windows.Forms.GroupBox();
            this.textBallastDensity = new System.Windows.Forms.TextBox();
            this.textCargoDensity = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.label33 = new System.Windows.Forms.Label();
            this.textCargoPressure = new System.Windows.Forms.TextBox();
            this.groupBoxSettingPressure = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonDefault = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBoxAccidental = new System.Windows.Forms.GroupBox();
            this.pictureBoxDamage = new System.Windows.Forms.PictureBox();
            this.pictureBox22 = new System.Windows.Forms.PictureBox();
            this.labelConditionLC13 = new System.Windows.Forms.Label();
            this.pictureBox24 = new System.Windows.Forms.PictureBox();
            this.lblDraughtHeadingAccidental = new System.Windows.Forms.Label();
            this.pictureBox13 = new System.Windows.Forms.PictureBox();
            this.pictureBox11 = new System.Windows.Forms.PictureBox();
            this.pictureBox9 = new System.Windows.Forms.PictureBox();
            this.pictureBox10 = new System.Windows.Forms.PictureBox();
            this.textDraught13 = new System.Windows.Forms.TextBox();
            this.pictureBox23 = new System.Windows.Forms.PictureBox();
            this.labelL13 = new System.Windows.Forms.Label();
            this.pictureBox8 = new System.Windows.Forms.PictureBox();
            this.pictureBox12 = new System.Windows.Forms.PictureBox();
            this.buttonLC12 = new System.Windows.Forms.Button();
            this.buttonLC11 = new System.Windows.Forms.Button();
            this.buttonLC9 = new System.Windows.Forms.Button();
            this.buttonLC10 = new System.Windows.Forms.Button();
            this.textDraught12 = new System.Windows.Forms.TextBox();
            this.buttonLC8 = new System.Windows.Forms.Button();
            this.labelL12 = new System.Windows.Forms.Label();
            this.textDraught11 = new System.Windows.Forms.TextBox();
            this.textDraught9 = new System.Windows.Forms.TextBox();
            this.textDraught10 = new System.Windows.Forms.TextBox();
            this.textDraught8 = new System.Windows.Forms.TextBox();
            this.labelLC11 = new System.Windows.Forms.Label();
            this.labelLC9 = new System.Windows.Forms.Label();
            this.labelLC10 = new System.Windows.Forms.Label();
            this.labelL8 = new System.Windows.Forms.Label();
            this.pictureBox1F = new System.Windows.Forms.PictureBox();
            this.pictureBox2F = new System.Windows.Forms.PictureBox();
            this.pictureBox3F = new System.Windows.Forms.PictureBox();
            this.pictureBox4F = new System.Windows.Forms.PictureBox();
            this.pictureBox5F = new System.Windows.Forms.PictureBox();
            this.pictureBox6F = new System.Windows.Forms.PictureBox();
            this.pictureBox7F = new System.Windows.Forms.PictureBox();
            this.pictureBox13F = new System.Windows.Forms.PictureBox();
            this.pictureBox12F = new System.Windows.Forms.PictureBox();
            this.pictureBox11F = new System.Windows.Forms.PictureBox();
            this.pictureBox10F = new System.Windows.Forms.PictureBox();
            this.pictureBox9F = new System.Windows.Forms.PictureBox();
            this.pictureBox8F = new System.Windows.Forms.PictureBox();
            this.pictureBox4A = new System.Windows.Forms.PictureBox();
            this.pictureBox3A = new System.Windows.Forms.PictureBox();
            this.pictureBox2A = new System.Windows.Forms.PictureBox();
            this.pictureBox1A = new System.Windows.Forms.PictureBox();
            this.pictureBox7A = new System.Windows.Forms.PictureBox();
            this.pictureBox6A = new System.Windows.Forms.PictureBox();
            this.pictureBox5A = new System.Windows.Forms.PictureBox();
            this.pictureBox13A = new System.Windows.Forms.PictureBox();
            this.pictureBox11A = new System.Windows.Forms.PictureBox();
            this.pictureBox9A = new System.Windows.Forms.PictureBox();
            this.pictureBox10A = new System.Windows.Forms.PictureBox();
            this.pictureBox8A = new System.Windows.Forms.PictureBox();
            this.pictureBox12A = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            this.groupBoxHarbour.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.groupBoxSeaGoing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            this.groupBoxDensity.SuspendLayout();
            this.groupBoxSettingPressure.SuspendLayout();
            this.groupBoxAccidental.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDamage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox22)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox24)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox23)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox12)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox12F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8F)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4A)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3A)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2A)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1A)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7A)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6A)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5A)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13A)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11A)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9A)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10A)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8A)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox12A)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(54, 28);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(100, 40);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 94;
            this.pictureBox1.TabStop = false;
            // 
            // pictureBox6
            // 
            this.pictureBox6.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox6.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6.Image")));
            this.pictureBox6.Location = new System.Drawing.Point(53, 72);
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.Size = new System.Drawing.Size(100, 40);
            this.pictureBox6.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox6.TabIndex = 93;
            this.pictureBox6.TabStop = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(54, 74);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(100, 40);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 95;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox5
            // 
            this.pictureBox5.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox5.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5.Image")));
            this.pictureBox5.Location = new System.Drawing.Point(53, 26);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(100, 40);
            this.pictureBox5.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox5.TabIndex = 92;
            this.pictureBox5.TabStop = false;
            // 
            // buttonBMTargets
            // 
            this.buttonBMTargets.AutoSize = true;
            this.buttonBMTargets.Location = new System.Drawing.Point(545, 444);
            this.buttonBMTargets.Name = "buttonBMTargets";
            this.buttonBMTargets.Size = new System.Drawing.Size(115, 23);
            this.buttonBMTargets.TabIndex = 408;
            this.buttonBMTargets.Text = "BM target positions";
            // 
            // buttonLC5
            // 
            this.buttonLC5.Location = new System.Drawing.Point(306, 45);
            this.buttonLC5.Name = "buttonLC5";
            this.buttonLC5.Size = new System.Drawing.Size(123, 20);
            this.buttonLC5.TabIndex = 44;
            this.buttonLC5.Text = "Load cases";
            this.buttonLC5.UseVisualStyleBackColor = true;
            // 
            // textkr6
            // 
            this.textkr6.Location = new System.Drawing.Point(255, 93);
            this.textkr6.Name = "textkr6";
            this.textkr6.Size = new System.Drawing.Size(45, 20);
            this.textkr6.TabIndex = 53;
            this.textkr6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textkr5
            // 
            this.textkr5.Location = new System.Drawing.Point(255, 46);
            this.textkr5.Name = "textkr5";
            this.textkr5.Size = new System.Drawing.Size(45, 20);
            this.textkr5.TabIndex = 43;
            this.textkr5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // buttonLC2
            // 
            this.buttonLC2.Location = new System.Drawing.Point(307, 92);
            this.buttonLC2.Name = "buttonLC2";
            this.buttonLC2.Size = new System.Drawing.Size(122, 20);
            this.buttonLC2.TabIndex = 24;
            this.buttonLC2.Text = "Conditions";
            this.buttonLC2.UseVisualStyleBackColor = true;
            // 
            // buttonLC6
            // 
            this.buttonLC6.Location = new System.Drawing.Point(306, 93);
            this.buttonLC6.Name = "buttonLC6";
            this.buttonLC6.Size = new System.Drawing.Size(123, 20);
            this.buttonLC6.TabIndex = 54;
            this.buttonLC6.Text = "Load cases";
            this.buttonLC6.UseVisualStyleBackColor = true;
            // 
            // buttonLC1
            // 
            this.buttonLC1.Location = new System.Drawing.Point(307, 48);
            this.buttonLC1.Name = "buttonLC1";
            this.buttonLC1.Size = new System.Drawing.Size(122, 20);
            this.buttonLC1.TabIndex = 14;
            this.buttonLC1.Text = "Conditions";
            this.buttonLC1.UseVisualStyleBackColor = true;
            // 
            // textDraught2
            // 
            this.textDraught2.Location = new System.Drawing.Point(160, 92);
            this.textDraught2.Name = "textDraught2";
            this.textDraught2.Size = new System.Drawing.Size(45, 20);
            this.textDraught2.TabIndex = 21;
            this.textDraught2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textDraught1
            // 
            this.textDraught1.Location = new System.Drawing.Point(160, 47);
            this.textDraught1.Name = "textDraught1";
            this.textDraught1.Size = new System.Drawing.Size(45, 20);
            this.textDraught1.TabIndex = 11;
            this.textDraught1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // groupBoxHarbour
            // 
            this.groupBoxHarbour.Controls.Add(this.pictureBox3);
            this.groupBoxHarbour.Controls.Add(this.buttonLC3);
            this.groupBoxHarbour.Controls.Add(this.textDraught3);
            this.groupBoxHarbour.Controls.Add(this.labelL3);
            this.groupBoxHarbour.Controls.Add(this.pictureBox2);
            this.groupBoxHarbour.Controls.Add(this.pictureBox1);
            this.groupBoxHarbour.Controls.Add(this.buttonLC2);
            this.groupBoxHarbour.Controls.Add(this.buttonLC1);
            this.groupBoxHarbour.Controls.Add(this.textDraught2);
            this.groupBoxHarbour.Controls.Add(this.textDraught1);
            this.groupBoxHarbour.Controls.Add(this.label30);
            this.groupBoxHarbour.Controls.Add(this.labelL2);
            this.groupBoxHarbour.Controls.Add(this.labelL1);
            this.groupBoxHarbour.Location = new System.Drawing.Point(12, 12);
            this.groupBoxHarbour.Name = "groupBoxHarbour";
            this.groupBoxHarbour.Size = new System.Drawing.Size(440, 173);
            this.groupBoxHarbour.TabIndex = 30;
            this.groupBoxHarbour.TabStop = false;
            this.groupBoxHarbour.Text = "Static load cases (S), ULS";
            // 
            // pictureBox3
            // 
            this.pictureBox3.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox3.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3.Image")));
            this.pictureBox3.Location = new System.Drawing.Point(54, 120);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(100, 40);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox3.TabIndex = 114;
            this.pictureBox3.TabStop = false;
            // 
            // buttonLC3
            // 
            this.buttonLC3.Location = new System.Drawing.Point(307, 142);
            this.buttonLC3.Name = "buttonLC3";
            this.buttonLC3.Size = new System.Drawing.Size(122, 20);
            this.buttonLC3.TabIndex = 34;
            this.buttonLC3.Text = "Conditions";
            this.buttonLC3.UseVisualStyleBackColor = true;
            // 
            // textDraught3
            // 
            this.textDraught3.Location = new System.Drawing.Point(160, 139);
            this.textDraught3.Name = "textDraught3";
            this.textDraught3.Size = new System.Drawing.Size(45, 20);
            this.textDraught3.TabIndex = 31;
            this.textDraught3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labelL3
            // 
            this.labelL3.Location = new System.Drawing.Point(6, 142);
            this.labelL3.Name = "labelL3";
            this.labelL3.Size = new System.Drawing.Size(35, 16);
            this.labelL3.TabIndex = 113;
            this.labelL3.Text = "LC3";
            this.labelL3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label30
            // 
            this.label30.Location = new System.Drawing.Point(160, 18);
            this.label30.Name = "label30";
            this.label30.Size = new System.Drawing.Size(45, 26);
            this.label30.TabIndex = 61;
            this.label30.Text = "Draught (m)";
            this.label30.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // labelL2
            // 
            this.labelL2.Location = new System.Drawing.Point(6, 96);
            this.labelL2.Name = "labelL2";
            this.labelL2.Size = new System.Drawing.Size(35, 16);
            this.labelL2.TabIndex = 56;
            this.labelL2.Text = "LC2";
            this.labelL2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelL1
            // 
            this.labelL1.Location = new System.Drawing.Point(6, 50);
            this.labelL1.Name = "labelL1";
            this.labelL1.Size = new System.Drawing.Size(35, 16);
            this.labelL1.TabIndex = 55;
            this.labelL1.Text = "LC1";
            this.labelL1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textGM6
            // 
            this.textGM6.Location = new System.Drawing.Point(207, 93);
            this.textGM6.Name = "textGM6";
            this.textGM6.Size = new System.Drawing.Size(45, 20);
            this.textGM6.TabIndex = 52;
            this.textGM6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // groupBoxSeaGoing
            // 
            this.groupBoxSeaGoing.Controls.Add(this.pictureBox7);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLC7);
            this.groupBoxSeaGoing.Controls.Add(this.textkr7);
            this.groupBoxSeaGoing.Controls.Add(this.textGM7);
            this.groupBoxSeaGoing.Controls.Add(this.textDraught7);
            this.groupBoxSeaGoing.Controls.Add(this.labelL7);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBox6);
            this.groupBoxSeaGoing.Controls.Add(this.pictureBox5);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLC6);
            this.groupBoxSeaGoing.Controls.Add(this.buttonLC5);
            this.groupBoxSeaGoing.Controls.Add(this.textkr6);
            this.groupBoxSeaGoing.Controls.Add(this.textkr5);
            this.groupBoxSeaGoing.Controls.Add(this.textGM6);
            this.groupBoxSeaGoing.Controls.Add(this.textGM5);
            this.groupBoxSeaGoing.Controls.Add(this.textDraught6);
            this.groupBoxSeaGoing.Controls.Add(this.textDraught5);
            this.groupBoxSeaGoing.Controls.Add(this.label24);
            this.groupBoxSeaGoing.Controls.Add(this.label23);
            this.groupBoxSeaGoing.Controls.Add(this.label22);
            this.groupBoxSeaGoing.Controls.Add(this.labelL6);
            this.groupBoxSeaGoing.Controls.Add(this.labelL5);
            this.groupBoxSeaGoing.Location = new System.Drawing.Point(12, 202);
            this.groupBoxSeaGoing.Name = "groupBoxSeaGoing";
            this.groupBoxSeaGoing.Size = new System.Drawing.Size(440, 167);
            this.groupBoxSeaGoing.TabIndex = 29;
            this.groupBoxSeaGoing.TabStop = false;
            this.groupBoxSeaGoing.Text = "Seagoing load cases (S+D), ULS";
            // 
            // pictureBox7
            // 
            this.pictureBox7.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox7.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox7.Image")));
            this.pictureBox7.Location = new System.Drawing.Point(53, 118);
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.Size = new System.Drawing.Size(100, 40);
            this.pictureBox7.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox7.TabIndex = 99;
            this.pictureBox7.TabStop = false;
            // 
            // buttonLC7
            // 
            this.buttonLC7.Location = new System.Drawing.Point(306, 138);
            this.buttonLC7.Name = "buttonLC7";
            this.buttonLC7.Size = new System.Drawing.Size(123, 20);
            this.buttonLC7.TabIndex = 64;
            this.buttonLC7.Text = "Load cases";
            this.buttonLC7.UseVisualStyleBackColor = true;
            // 
            // textkr7
            // 
            this.textkr7.Location = new System.Drawing.Point(255, 138);
            this.textkr7.Name = "textkr7";
            this.textkr7.Size = new System.Drawing.Size(45, 20);
            this.textkr7.TabIndex = 63;
            this.textkr7.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textGM7
            // 
            this.textGM7.Location = new System.Drawing.Point(207, 138);
            this.textGM7.Name = "textGM7";
            this.textGM7.Size = new System.Drawing.Size(45, 20);
            this.textGM7.TabIndex = 62;
            this.textGM7.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textDraught7
            // 
            this.textDraught7.Location = new System.Drawing.Point(159, 138);
            this.textDraught7.Name = "textDraught7";
            this.textDraught7.Size = new System.Drawing.Size(45, 20);
            this.textDraught7.TabIndex = 61;
            this.textDraught7.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labelL7
            // 
            this.labelL7.Location = new System.Drawing.Point(6, 141);
            this.labelL7.Name = "labelL7";
            this.labelL7.Size = new System.Drawing.Size(35, 16);
            this.labelL7.TabIndex = 94;
            this.labelL7.Text = "LC6";
            this.labelL7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textGM5
            // 
            this.textGM5.Location = new System.Drawing.Point(207, 46);
            this.textGM5.Name = "textGM5";
            this.textGM5.Size = new System.Drawing.Size(45, 20);
            this.textGM5.TabIndex = 42;
            this.textGM5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textDraught6
            // 
            this.textDraught6.Location = new System.Drawing.Point(159, 93);
            this.textDraught6.Name = "textDraught6";
            this.textDraught6.Size = new System.Drawing.Size(45, 20);
            this.textDraught6.TabIndex = 51;
            this.textDraught6.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textDraught5
            // 
            this.textDraught5.Location = new System.Drawing.Point(159, 46);
            this.textDraught5.Name = "textDraught5";
            this.textDraught5.Size = new System.Drawing.Size(45, 20);
            this.textDraught5.TabIndex = 41;
            this.textDraught5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label24
            // 
            this.label24.Location = new System.Drawing.Point(263, 17);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(28, 26);
            this.label24.TabIndex = 47;
            this.label24.Text = "kr (m)";
            this.label24.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // label23
            // 
            this.label23.Location = new System.Drawing.Point(219, 17);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(24, 26);
            this.label23.TabIndex = 46;
            this.label23.Text = "GM (m)";
            this.label23.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // label22
            // 
            this.label22.Location = new System.Drawing.Point(159, 17);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(45, 26);
            this.label22.TabIndex = 45;
            this.label22.Text = "Draught (m)";
            this.label22.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // labelL6
            // 
            this.labelL6.Location = new System.Drawing.Point(6, 95);
            this.labelL6.Name = "labelL6";
            this.labelL6.Size = new System.Drawing.Size(35, 16);
            this.labelL6.TabIndex = 1;
            this.labelL6.Text = "LC5";
            this.labelL6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelL5
            // 
            this.labelL5.Location = new System.Drawing.Point(6, 49);
            this.labelL5.Name = "labelL5";
            this.labelL5.Size = new System.Drawing.Size(35, 16);
            this.labelL5.TabIndex = 0;
            this.labelL5.Text = "LC4";
            this.labelL5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // groupBoxDensity
            // 
            this.groupBoxDensity.Controls.Add(this.textBallastDensity);
            this.groupBoxDensity.Controls.Add(this.textCargoDensity);
            this.groupBoxDensity.Controls.Add(this.label34);
            this.groupBoxDensity.Controls.Add(this.label33);
            this.groupBoxDensity.Location = new System.Drawing.Point(12, 376);
            this.groupBoxDensity.Name = "groupBoxDensity";
            this.groupBoxDensity.Size = new System.Drawing.Size(441, 47);
            this.groupBoxDensity.TabIndex = 31;
            this.groupBoxDensity.TabStop = false;
            this.groupBoxDensity.Text = "Density (t/m3)";
            // 
            // textBallastDensity
            // 
            this.textBallastDensity.Location = new System.Drawing.Point(155, 19);
            this.textBallastDensity.Name = "textBallastDensity";
            this.textBallastDensity.Size = new System.Drawing.Size(56, 20);
            this.textBallastDensity.TabIndex = 302;
            this.textBallastDensity.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textCargoDensity
            // 
            this.textCargoDensity.ForeColor = System.Drawing.SystemColors.WindowText;
            this.textCargoDensity.Location = new System.Drawing.Point(49, 19);
            this.textCargoDensity.Name = "textCargoDensity";
            this.textCargoDensity.Size = new System.Drawing.Size(56, 20);
            this.textCargoDensity.TabIndex = 301;
            this.textCargoDensity.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label34
            // 
            this.label34.AutoSize = true;
            this.label34.Location = new System.Drawing.Point(111, 22);
            this.label34.Name = "label34";
            this.label34.Size = new System.Drawing.Size(38, 13);
            this.label34.TabIndex = 3;
            this.label34.Text = "Ballast";
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(8, 23);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(35, 13);
            this.label33.TabIndex = 2;
            this.label33.Text = "Cargo";
            // 
            // textCargoPressure
            // 
            this.textCargoPressure.Location = new System.Drawing.Point(78, 20);
            this.textCargoPressure.Name = "textCargoPressure";
            this.textCargoPressure.Size = new System.Drawing.Size(52, 20);
            this.textCargoPressure.TabIndex = 303;
            this.textCargoPressure.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // groupBoxSettingPressure
            // 
            this.groupBoxSettingPressure.Controls.Add(this.label1);
            this.groupBoxSettingPressure.Controls.Add(this.textCargoPressure);
            this.groupBoxSettingPressure.Location = new System.Drawing.Point(475, 376);
            this.groupBoxSettingPressure.Name = "groupBoxSettingPressure";
            this.groupBoxSettingPressure.Size = new System.Drawing.Size(441, 47);
            this.groupBoxSettingPressure.TabIndex = 36;
            this.groupBoxSettingPressure.TabStop = false;
            this.groupBoxSettingPressure.Text = "Design overpressure, Ppv=p0 (kN/m2)";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(8, 23);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Cargo tanks";
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(317, 444);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(70, 23);
            this.buttonCancel.TabIndex = 405;
            this.buttonCancel.Text = "Cancel";
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(241, 444);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(70, 23);
            this.buttonOK.TabIndex = 404;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(393, 444);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(70, 23);
            this.buttonSave.TabIndex = 406;
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonDefault
            // 
            this.buttonDefault.Location = new System.Drawing.Point(469, 444);
            this.buttonDefault.Name = "buttonDefault";
            this.buttonDefault.Size = new System.Drawing.Size(70, 23);
            this.buttonDefault.TabIndex = 407;
            this.buttonDefault.Text = "Default";
            this.buttonDefault.Click += new System.EventHandler(this.buttonDefault_Click);
            // 
            // groupBoxAccidental
            // 
            this.groupBoxAccidental.Controls.Add(this.buttonLC4);
            this.groupBoxAccidental.Controls.Add(this.pictureBox4);
            this.groupBoxAccidental.Controls.Add(this.textDraught4);
            this.groupBoxAccidental.Controls.Add(this.labelL4);
            this.groupBoxAccidental.Controls.Add(this.pictureBoxDamage);
            this.groupBoxAccidental.Controls.Add(this.pictureBox22);
            this.groupBoxAccidental.Controls.Add(this.labelConditionLC13);
            this.groupBoxAccidental.Controls.Add(this.pictureBox24);
            this.groupBoxAccidental.Controls.Add(this.lblDraughtHeadingAccidental);
            this.groupBoxAccidental.Controls.Add(this.pictureBox13);
            this.groupBoxAccidental.Controls.Add(this.pictureBox11);
            this.groupBoxAccidental.Controls.Add(this.pictureBox9);
            this.groupBoxAccidental.Controls.Add(this.pictureBox10);
            this.groupBoxAccidental.Controls.Add(this.textDraught13);
            this.groupBoxAccidental.Controls.Add(this.pictureBox23);
            this.groupBoxAccidental.Controls.Add(this.labelL13);
            this.groupBoxAccidental.Controls.Add(this.pictureBox8);
            this.groupBoxAccidental.Controls.Add(this.pictureBox12);
            this.groupBoxAccidental.Controls.Add(this.buttonLC12);
            this.groupBoxAccidental.Controls.Add(this.buttonLC11);
            this.groupBoxAccidental.Controls.Add(this.buttonLC9);
            this.groupBoxAccidental.Controls.Add(this.buttonLC10);
            this.groupBoxAccidental.Controls.Add(this.textDraught12);
            this.groupBoxAccidental.Controls.Add(this.buttonLC8);
            this.groupBoxAccidental.Controls.Add(this.labelL12);
            this.groupBoxAccidental.Controls.Add(this.textDraught11);
            this.groupBoxAccidental.Controls.Add(this.textDraught9);
            this.groupBoxAccidental.Controls.Add(this.textDraught10);
            this.groupBoxAccidental.Controls.Add(this.textDraught8);
            this.groupBoxAccidental.Controls.Add(this.labelLC11);
            this.groupBoxAccidental.Controls.Add(this.labelLC9);
            this.groupBoxAccidental.Controls.Add(this.labelLC10);
            this.groupBoxAccidental.Controls.Add(this.labelL8);
            this.groupBoxAccidental.Location = new System.Drawing.Point(475, 12);
            this.groupBoxAccidental.Name = "groupBoxAccidental";
            this.groupBoxAccidental.Size = new System.Drawing.Size(441, 355);
            this.groupBoxAccidental.TabIndex = 101;
            this.groupBoxAccidental.TabStop = false;
            this.groupBoxAccidental.Text = "Accidental load cases (A), ALS";
            // 
            // lblDraughtHeadingAccidental
            // 
            this.lblDraughtHeadingAccidental.Location = new System.Drawing.Point(152, 16);
            this.lblDraughtHeadingAccidental.Name = "lblDraughtHeadingAccidental";
            this.lblDraughtHeadingAccidental.Size = new System.Drawing.Size(45, 26);
            this.lblDraughtHeadingAccidental.TabIndex = 117;
            this.lblDraughtHeadingAccidental.Text = "Draught (m)";
            this.lblDraughtHeadingAccidental.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // labelL4
            // 
            this.labelL4.Location = new System.Drawing.Point(6, 48);
            this.labelL4.Name = "labelL4";
            this.labelL4.Size = new System.Drawing.Size(35, 16);
            this.labelL4.TabIndex = 132;
            this.labelL4.Text = "LC7";
            this.labelL4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox4
            // 
            this.pictureBox4.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox4.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4.Image")));
            this.pictureBox4.Location = new System.Drawing.Point(49, 28);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(100, 40);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox4.TabIndex = 133;
            this.pictureBox4.TabStop = false;
            // 
            // textDraught4
            // 
            this.textDraught4.Location = new System.Drawing.Point(155, 48);
            this.textDraught4.Name = "textDraught4";
            this.textDraught4.Size = new System.Drawing.Size(45, 20);
            this.textDraught4.TabIndex = 134;
            this.textDraught4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // buttonLC4
            // 
            this.buttonLC4.Location = new System.Drawing.Point(302, 45);
            this.buttonLC4.Name = "buttonLC4";
            this.buttonLC4.Size = new System.Drawing.Size(122, 20);
            this.buttonLC4.TabIndex = 135;
            this.buttonLC4.Text = "Conditions";
            this.buttonLC4.UseVisualStyleBackColor = true;
            // 
            // labelL8
            // 
            this.labelL8.Location = new System.Drawing.Point(6, 94);
            this.labelL8.Name = "labelL8";
            this.labelL8.Size = new System.Drawing.Size(35, 16);
            this.labelL8.TabIndex = 55;
            this.labelL8.Text = "LC8";
            this.labelL8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox8
            // 
            this.pictureBox8.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox8.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox8.Image")));
            this.pictureBox8.Location = new System.Drawing.Point(49, 74);
            this.pictureBox8.Name = "pictureBox8";
            this.pictureBox8.Size = new System.Drawing.Size(100, 40);
            this.pictureBox8.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox8.TabIndex = 94;
            this.pictureBox8.TabStop = false;
            // 
            // textDraught8
            // 
            this.textDraught8.Location = new System.Drawing.Point(155, 94);
            this.textDraught8.Name = "textDraught8";
            this.textDraught8.Size = new System.Drawing.Size(45, 20);
            this.textDraught8.TabIndex = 111;
            this.textDraught8.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // buttonLC8
            // 
            this.buttonLC8.Location = new System.Drawing.Point(302, 94);
            this.buttonLC8.Name = "buttonLC8";
            this.buttonLC8.Size = new System.Drawing.Size(122, 20);
            this.buttonLC8.TabIndex = 114;
            this.buttonLC8.Text = "Conditions";
            this.buttonLC8.UseVisualStyleBackColor = true;
            // 
            // labelLC9
            // 
            this.labelLC9.Location = new System.Drawing.Point(6, 140);
            this.labelLC9.Name = "labelLC9";
            this.labelLC9.Size = new System.Drawing.Size(35, 16);
            this.labelLC9.TabIndex = 56;
            this.labelLC9.Text = "LC9";
            this.labelLC9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox9
            // 
            this.pictureBox9.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox9.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox9.Image")));
            this.pictureBox9.Location = new System.Drawing.Point(49, 120);
            this.pictureBox9.Name = "pictureBox9";
            this.pictureBox9.Size = new System.Drawing.Size(100, 40);
            this.pictureBox9.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox9.TabIndex = 95;
            this.pictureBox9.TabStop = false;
            // 
            // textDraught9
            // 
            this.textDraught9.Location = new System.Drawing.Point(155, 140);
            this.textDraught9.Name = "textDraught9";
            this.textDraught9.Size = new System.Drawing.Size(45, 20);
            this.textDraught9.TabIndex = 121;
            this.textDraught9.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // buttonLC9
            // 
            this.buttonLC9.Location = new System.Drawing.Point(302, 140);
            this.buttonLC9.Name = "buttonLC9";
            this.buttonLC9.Size = new System.Drawing.Size(119, 20);
            this.buttonLC9.TabIndex = 124;
            this.buttonLC9.Text = "Conditions";
            this.buttonLC9.UseVisualStyleBackColor = true;
            // 
            // labelLC10
            // 
            this.labelLC10.Location = new System.Drawing.Point(6, 186);
            this.labelLC10.Name = "labelLC10";
            this.labelLC10.Size = new System.Drawing.Size(35, 16);
            this.labelLC10.TabIndex = 55;
            this.labelLC10.Text = "LC10";
            this.labelLC10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox10
            // 
            this.pictureBox10.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox10.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox10.Image")));
            this.pictureBox10.Location = new System.Drawing.Point(49, 166);
            this.pictureBox10.Name = "pictureBox10";
            this.pictureBox10.Size = new System.Drawing.Size(100, 40);
            this.pictureBox10.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox10.TabIndex = 94;
            this.pictureBox10.TabStop = false;
            // 
            // textDraught10
            // 
            this.textDraught10.Location = new System.Drawing.Point(155, 186);
            this.textDraught10.Name = "textDraught10";
            this.textDraught10.Size = new System.Drawing.Size(45, 20);
            this.textDraught10.TabIndex = 141;
            this.textDraught10.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // buttonLC10
            // 
            this.buttonLC10.Location = new System.Drawing.Point(302, 186);
            this.buttonLC10.Name = "buttonLC10";
            this.buttonLC10.Size = new System.Drawing.Size(122, 20);
            this.buttonLC10.TabIndex = 144;
            this.buttonLC10.Text = "Conditions";
            this.buttonLC10.UseVisualStyleBackColor = true;
            // 
            // labelLC11
            // 
            this.labelLC11.Location = new System.Drawing.Point(6, 232);
            this.labelLC11.Name = "labelLC11";
            this.labelLC11.Size = new System.Drawing.Size(35, 16);
            this.labelLC11.TabIndex = 56;
            this.labelLC11.Text = "LC11";
            this.labelLC11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox11
            // 
            this.pictureBox11.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox11.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox11.Image")));
            this.pictureBox11.Location = new System.Drawing.Point(49, 212);
            this.pictureBox11.Name = "pictureBox11";
            this.pictureBox11.Size = new System.Drawing.Size(100, 40);
            this.pictureBox11.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox11.TabIndex = 95;
            this.pictureBox11.TabStop = false;
            // 
            // textDraught11
            // 
            this.textDraught11.Location = new System.Drawing.Point(155, 232);
            this.textDraught11.Name = "textDraught11";
            this.textDraught11.Size = new System.Drawing.Size(45, 20);
            this.textDraught11.TabIndex = 151;
            this.textDraught11.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // buttonLC11
            // 
            this.buttonLC11.Location = new System.Drawing.Point(302, 232);
            this.buttonLC11.Name = "buttonLC11";
            this.buttonLC11.Size = new System.Drawing.Size(122, 20);
            this.buttonLC11.TabIndex = 154;
            this.buttonLC11.Text = "Conditions";
            this.buttonLC11.UseVisualStyleBackColor = true;
            // 
            // labelL12
            // 
            this.labelL12.Location = new System.Drawing.Point(6, 278);
            this.labelL12.Name = "labelL12";
            this.labelL12.Size = new System.Drawing.Size(35, 16);
            this.labelL12.TabIndex = 0;
            this.labelL12.Text = "LC12";
            this.labelL12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox12
            // 
            this.pictureBox12.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox12.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox12.Image")));
            this.pictureBox12.Location = new System.Drawing.Point(49, 258);
            this.pictureBox12.Name = "pictureBox12";
            this.pictureBox12.Size = new System.Drawing.Size(100, 40);
            this.pictureBox12.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox12.TabIndex = 92;
            this.pictureBox12.TabStop = false;
            // 
            // textDraught12
            // 
            this.textDraught12.Location = new System.Drawing.Point(155, 278);
            this.textDraught12.Name = "textDraught12";
            this.textDraught12.Size = new System.Drawing.Size(45, 20);
            this.textDraught12.TabIndex = 161;
            this.textDraught12.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // buttonLC12
            // 
            this.buttonLC12.Location = new System.Drawing.Point(302, 278);
            this.buttonLC12.Name = "buttonLC12";
            this.buttonLC12.Size = new System.Drawing.Size(122, 20);
            this.buttonLC12.TabIndex = 164;
            this.buttonLC12.Text = "Conditions";
            this.buttonLC12.UseVisualStyleBackColor = true;
            // 
            // labelL13
            // 
            this.labelL13.Location = new System.Drawing.Point(6, 324);
            this.labelL13.Name = "labelL13";
            this.labelL13.Size = new System.Drawing.Size(35, 16);
            this.labelL13.TabIndex = 93;
            this.labelL13.Text = "LC13";
            this.labelL13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox13
            // 
            this.pictureBox13.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox13.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox13.Image")));
            this.pictureBox13.Location = new System.Drawing.Point(49, 304);
            this.pictureBox13.Name = "pictureBox13";
            this.pictureBox13.Size = new System.Drawing.Size(100, 40);
            this.pictureBox13.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox13.TabIndex = 98;
            this.pictureBox13.TabStop = false;
            // 
            // textDraught13
            // 
            this.textDraught13.Location = new System.Drawing.Point(155, 324);
            this.textDraught13.Name = "textDraught13";
            this.textDraught13.Size = new System.Drawing.Size(45, 20);
            this.textDraught13.TabIndex = 171;
            this.textDraught13.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // labelConditionLC13
            // 
            this.labelConditionLC13.Location = new System.Drawing.Point(302, 324);
            this.labelConditionLC13.Name = "labelConditionLC13";
            this.labelConditionLC13.Size = new System.Drawing.Size(122, 21);
            this.labelConditionLC13.TabIndex = 103;
            this.labelConditionLC13.Text = "Damaged condition";
            this.labelConditionLC13.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // pictureBox22
            // 
            this.pictureBox22.BackColor = System.Drawing.Color.White;
            this.pictureBox22.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox22.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox22.Image")));
            this.pictureBox22.Location = new System.Drawing.Point(206, 74);
            this.pictureBox22.Name = "pictureBox22";
            this.pictureBox22.Size = new System.Drawing.Size(90, 86);
            this.pictureBox22.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox22.TabIndex = 113;
            this.pictureBox22.TabStop = false;
            // 
            // pictureBox23
            // 
            this.pictureBox23.BackColor = System.Drawing.Color.White;
            this.pictureBox23.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox23.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox23.Image")));
            this.pictureBox23.Location = new System.Drawing.Point(206, 162);
            this.pictureBox23.Name = "pictureBox23";
            this.pictureBox23.Size = new System.Drawing.Size(90, 44);
            this.pictureBox23.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox23.TabIndex = 113;
            this.pictureBox23.TabStop = false;
            // 
            // pictureBox24
            // 
            this.pictureBox24.BackColor = System.Drawing.Color.White;
            this.pictureBox24.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox24.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox24.Image")));
            this.pictureBox24.Location = new System.Drawing.Point(206, 212);
            this.pictureBox24.Name = "pictureBox24";
            this.pictureBox24.Size = new System.Drawing.Size(90, 44);
            this.pictureBox24.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox24.TabIndex = 114;
            this.pictureBox24.TabStop = false;
            // 
            // pictureBoxDamage
            // 
            this.pictureBoxDamage.BackColor = System.Drawing.Color.White;
            this.pictureBoxDamage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxDamage.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxDamage.Image")));
            this.pictureBoxDamage.Location = new System.Drawing.Point(206, 304);
            this.pictureBoxDamage.Name = "pictureBoxDamage";
            this.pictureBoxDamage.Size = new System.Drawing.Size(90, 44);
            this.pictureBoxDamage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBoxDamage.TabIndex = 155;
            this.pictureBoxDamage.TabStop = false;
            // 
            // pictureBox1F
            // 
            this.pictureBox1F.BackColor = System.Drawing.Color.White;
            this.pictureBox1F.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1F.Image")));
            this.pictureBox1F.Location = new System.Drawing.Point(65, 490);
            this.pictureBox1F.Name = "pictureBox1F";
            this.pictureBox1F.Size = new System.Drawing.Size(100, 40);
            this.pictureBox1F.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1F.TabIndex = 409;
            this.pictureBox1F.TabStop = false;
            this.pictureBox1F.Visible = false;
            // 
            // pictureBox2F
            // 
            this.pictureBox2F.BackColor = System.Drawing.Color.White;
            this.pictureBox2F.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2F.Image")));
            this.pictureBox2F.Location = new System.Drawing.Point(65, 536);
            this.pictureBox2F.Name = "pictureBox2F";
            this.pictureBox2F.Size = new System.Drawing.Size(100, 40);
            this.pictureBox2F.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2F.TabIndex = 410;
            this.pictureBox2F.TabStop = false;
            this.pictureBox2F.Visible = false;
            // 
            // pictureBox3F
            // 
            this.pictureBox3F.BackColor = System.Drawing.Color.White;
            this.pictureBox3F.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3F.Image")));
            this.pictureBox3F.Location = new System.Drawing.Point(65, 582);
            this.pictureBox3F.Name = "pictureBox3F";
            this.pictureBox3F.Size = new System.Drawing.Size(100, 40);
            this.pictureBox3F.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox3F.TabIndex = 411;
            this.pictureBox3F.TabStop = false;
            this.pictureBox3F.Visible = false;
            // 
            // pictureBox4F
            // 
            this.pictureBox4F.BackColor = System.Drawing.Color.White;
            this.pictureBox4F.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4F.Image")));
            this.pictureBox4F.Location = new System.Drawing.Point(65, 628);
            this.pictureBox4F.Name = "pictureBox4F";
            this.pictureBox4F.Size = new System.Drawing.Size(100, 40);
            this.pictureBox4F.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox4F.TabIndex = 412;
            this.pictureBox4F.TabStop = false;
            this.pictureBox4F.Visible = false;
            // 
            // pictureBox5F
            // 
            this.pictureBox5F.BackColor = System.Drawing.Color.White;
            this.pictureBox5F.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5F.Image")));
            this.pictureBox5F.Location = new System.Drawing.Point(66, 674);
            this.pictureBox5F.Name = "pictureBox5F";
            this.pictureBox5F.Size = new System.Drawing.Size(100, 40);
            this.pictureBox5F.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox5F.TabIndex = 413;
            this.pictureBox5F.TabStop = false;
            this.pictureBox5F.Visible = false;
            // 
            // pictureBox6F
            // 
            this.pictureBox6F.BackColor = System.Drawing.Color.White;
            this.pictureBox6F.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6F.Image")));
            this.pictureBox6F.Location = new System.Drawing.Point(66, 720);
            this.pictureBox6F.Name = "pictureBox6F";
            this.pictureBox6F.Size = new System.Drawing.Size(100, 40);
            this.pictureBox6F.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox6F.TabIndex = 414;
            this.pictureBox6F.TabStop = false;
            this.pictureBox6F.Visible = false;
            // 
            // pictureBox7F
            // 
            this.pictureBox7F.BackColor = System.Drawing.Color.White;
            this.pictureBox7F.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox7F.Image")));
            this.pictureBox7F.Location = new System.Drawing.Point(66, 766);
            this.pictureBox7F.Name = "pictureBox7F";
            this.pictureBox7F.Size = new System.Drawing.Size(100, 40);
            this.pictureBox7F.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox7F.TabIndex = 415;
            this.pictureBox7F.TabStop = false;
            this.pictureBox7F.Visible = false;
            // 
            // pictureBox13F
            // 
            this.pictureBox13F.BackColor = System.Drawing.Color.White;
            this.pictureBox13F.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox13F.Image")));
            this.pictureBox13F.Location = new System.Drawing.Point(176, 720);
            this.pictureBox13F.Name = "pictureBox13F";
            this.pictureBox13F.Size = new System.Drawing.Size(100, 40);
            this.pictureBox13F.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox13F.TabIndex = 421;
            this.pictureBox13F.TabStop = false;
            this.pictureBox13F.Visible = false;
            // 
            // pictureBox12F
            // 
            this.pictureBox12F.BackColor = System.Drawing.Color.White;
            this.pictureBox12F.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox12F.Image")));
            this.pictureBox12F.Location = new System.Drawing.Point(176, 674);
            this.pictureBox12F.Name = "pictureBox12F";
            this.pictureBox12F.Size = new System.Drawing.Size(100, 40);
            this.pictureBox12F.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox12F.TabIndex = 420;
            this.pictureBox12F.TabStop = false;
            this.pictureBox12F.Visible = false;
            // 
            // pictureBox11F
            // 
            this.pictureBox11F.BackColor = System.Drawing.Color.White;
            this.pictureBox11F.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox11F.Image")));
            this.pictureBox11F.Location = new System.Drawing.Point(175, 628);
            this.pictureBox11F.Name = "pictureBox11F";
            this.pictureBox11F.Size = new System.Drawing.Size(100, 40);
            this.pictureBox11F.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox11F.TabIndex = 419;
            this.pictureBox11F.TabStop = false;
            this.pictureBox11F.Visible = false;
            // 
            // pictureBox10F
            // 
            this.pictureBox10F.BackColor = System.Drawing.Color.White;
            this.pictureBox10F.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox10F.Image")));
            this.pictureBox10F.Location = new System.Drawing.Point(175, 582);
            this.pictureBox10F.Name = "pictureBox10F";
            this.pictureBox10F.Size = new System.Drawing.Size(100, 40);
            this.pictureBox10F.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox10F.TabIndex = 418;
            this.pictureBox10F.TabStop = false;
            this.pictureBox10F.Visible = false;
            // 
            // pictureBox9F
            // 
            this.pictureBox9F.BackColor = System.Drawing.Color.White;
            this.pictureBox9F.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox9F.Image")));
            this.pictureBox9F.Location = new System.Drawing.Point(175, 536);
            this.pictureBox9F.Name = "pictureBox9F";
            this.pictureBox9F.Size = new System.Drawing.Size(100, 40);
            this.pictureBox9F.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox9F.TabIndex = 417;
            this.pictureBox9F.TabStop = false;
            this.pictureBox9F.Visible = false;
            // 
            // pictureBox8F
            // 
            this.pictureBox8F.BackColor = System.Drawing.Color.White;
            this.pictureBox8F.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox8F.Image")));
            this.pictureBox8F.Location = new System.Drawing.Point(175, 490);
            this.pictureBox8F.Name = "pictureBox8F";
            this.pictureBox8F.Size = new System.Drawing.Size(100, 40);
            this.pictureBox8F.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox8F.TabIndex = 416;
            this.pictureBox8F.TabStop = false;
            this.pictureBox8F.Visible = false;
            // 
            // pictureBox4A
            // 
            this.pictureBox4A.BackColor = System.Drawing.Color.White;
            this.pictureBox4A.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox4A.Image")));
            this.pictureBox4A.Location = new System.Drawing.Point(363, 628);
            this.pictureBox4A.Name = "pictureBox4A";
            this.pictureBox4A.Size = new System.Drawing.Size(100, 40);
            this.pictureBox4A.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox4A.TabIndex = 425;
            this.pictureBox4A.TabStop = false;
            this.pictureBox4A.Visible = false;
            // 
            // pictureBox3A
            // 
            this.pictureBox3A.BackColor = System.Drawing.Color.White;
            this.pictureBox3A.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox3A.Image")));
            this.pictureBox3A.Location = new System.Drawing.Point(363, 582);
            this.pictureBox3A.Name = "pictureBox3A";
            this.pictureBox3A.Size = new System.Drawing.Size(100, 40);
            this.pictureBox3A.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox3A.TabIndex = 424;
            this.pictureBox3A.TabStop = false;
            this.pictureBox3A.Visible = false;
            // 
            // pictureBox2A
            // 
            this.pictureBox2A.BackColor = System.Drawing.Color.White;
            this.pictureBox2A.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2A.Image")));
            this.pictureBox2A.Location = new System.Drawing.Point(363, 536);
            this.pictureBox2A.Name = "pictureBox2A";
            this.pictureBox2A.Size = new System.Drawing.Size(100, 40);
            this.pictureBox2A.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2A.TabIndex = 423;
            this.pictureBox2A.TabStop = false;
            this.pictureBox2A.Visible = false;
            // 
            // pictureBox1A
            // 
            this.pictureBox1A.BackColor = System.Drawing.Color.White;
            this.pictureBox1A.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1A.Image")));
            this.pictureBox1A.Location = new System.Drawing.Point(363, 490);
            this.pictureBox1A.Name = "pictureBox1A";
            this.pictureBox1A.Size = new System.Drawing.Size(100, 40);
            this.pictureBox1A.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1A.TabIndex = 422;
            this.pictureBox1A.TabStop = false;
            this.pictureBox1A.Visible = false;
            // 
            // pictureBox7A
            // 
            this.pictureBox7A.BackColor = System.Drawing.Color.White;
            this.pictureBox7A.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox7A.Image")));
            this.pictureBox7A.Location = new System.Drawing.Point(363, 766);
            this.pictureBox7A.Name = "pictureBox7A";
            this.pictureBox7A.Size = new System.Drawing.Size(100, 40);
            this.pictureBox7A.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox7A.TabIndex = 428;
            this.pictureBox7A.TabStop = false;
            this.pictureBox7A.Visible = false;
            // 
            // pictureBox6A
            // 
            this.pictureBox6A.BackColor = System.Drawing.Color.White;
            this.pictureBox6A.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox6A.Image")));
            this.pictureBox6A.Location = new System.Drawing.Point(363, 720);
            this.pictureBox6A.Name = "pictureBox6A";
            this.pictureBox6A.Size = new System.Drawing.Size(100, 40);
            this.pictureBox6A.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox6A.TabIndex = 427;
            this.pictureBox6A.TabStop = false;
            this.pictureBox6A.Visible = false;
            // 
            // pictureBox5A
            // 
            this.pictureBox5A.BackColor = System.Drawing.Color.White;
            this.pictureBox5A.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox5A.Image")));
            this.pictureBox5A.Location = new System.Drawing.Point(363, 674);
            this.pictureBox5A.Name = "pictureBox5A";
            this.pictureBox5A.Size = new System.Drawing.Size(100, 40);
            this.pictureBox5A.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox5A.TabIndex = 426;
            this.pictureBox5A.TabStop = false;
            this.pictureBox5A.Visible = false;
            // 
            // pictureBox13A
            // 
            this.pictureBox13A.BackColor = System.Drawing.Color.White;
            this.pictureBox13A.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox13A.Image")));
            this.pictureBox13A.Location = new System.Drawing.Point(480, 720);
            this.pictureBox13A.Name = "pictureBox13A";
            this.pictureBox13A.Size = new System.Drawing.Size(100, 40);
            this.pictureBox13A.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox13A.TabIndex = 434;
            this.pictureBox13A.TabStop = false;
            this.pictureBox13A.Visible = false;
            // 
            // pictureBox11A
            // 
            this.pictureBox11A.BackColor = System.Drawing.Color.White;
            this.pictureBox11A.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox11A.Image")));
            this.pictureBox11A.Location = new System.Drawing.Point(480, 628);
            this.pictureBox11A.Name = "pictureBox11A";
            this.pictureBox11A.Size = new System.Drawing.Size(100, 40);
            this.pictureBox11A.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox11A.TabIndex = 432;
            this.pictureBox11A.TabStop = false;
            this.pictureBox11A.Visible = false;
            // 
            // pictureBox9A
            // 
            this.pictureBox9A.BackColor = System.Drawing.Color.White;
            this.pictureBox9A.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox9A.Image")));
            this.pictureBox9A.Location = new System.Drawing.Point(480, 536);
            this.pictureBox9A.Name = "pictureBox9A";
            this.pictureBox9A.Size = new System.Drawing.Size(100, 40);
            this.pictureBox9A.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox9A.TabIndex = 433;
            this.pictureBox9A.TabStop = false;
            this.pictureBox9A.Visible = false;
            // 
            // pictureBox10A
            // 
            this.pictureBox10A.BackColor = System.Drawing.Color.White;
            this.pictureBox10A.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox10A.Image")));
            this.pictureBox10A.Location = new System.Drawing.Point(480, 582);
            this.pictureBox10A.Name = "pictureBox10A";
            this.pictureBox10A.Size = new System.Drawing.Size(100, 40);
            this.pictureBox10A.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox10A.TabIndex = 430;
            this.pictureBox10A.TabStop = false;
            this.pictureBox10A.Visible = false;
            // 
            // pictureBox8A
            // 
            this.pictureBox8A.BackColor = System.Drawing.Color.White;
            this.pictureBox8A.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox8A.Image")));
            this.pictureBox8A.Location = new System.Drawing.Point(480, 490);
            this.pictureBox8A.Name = "pictureBox8A";
            this.pictureBox8A.Size = new System.Drawing.Size(100, 40);
            this.pictureBox8A.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox8A.TabIndex = 431;
            this.pictureBox8A.TabStop = false;
            this.pictureBox8A.Visible = false;
            // 
            // pictureBox12A
            // 
            this.pictureBox12A.BackColor = System.Drawing.Color.White;
            this.pictureBox12A.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox12A.Image")));
            this.pictureBox12A.Location = new System.Drawing.Point(480, 674);
            this.pictureBox12A.Name = "pictureBox12A";
            this.pictureBox12A.Size = new System.Drawing.Size(100, 40);
            this.pictureBox12A.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox12A.TabIndex = 429;
            this.pictureBox12A.TabStop = false;
            this.pictureBox12A.Visible = false;
            // 
            // LoadCombinationForMidshipIndependentTankView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(929, 479);
            this.Controls.Add(this.pictureBox13A);
            this.Controls.Add(this.pictureBox11A);
            this.Controls.Add(this.pictureBox9A);
            this.Controls.Add(this.pictureBox10A);
            this.Controls.Add(this.pictureBox8A);
            this.Controls.Add(this.pictureBox12A);
            this.Controls.Add(this.pictureBox7A);
            this.Controls.Add(this.pictureBox6A);
            this.Controls.Add(this.pictureBox5A);
            this.Controls.Add(this.pictureBox4A);
            this.Controls.Add(this.pictureBox3A);
            this.Controls.Add(this.pictureBox2A);
            this.Controls.Add(this.pictureBox1A);
            this.Controls.Add(this.pictureBox13F);
            this.Controls.Add(this.pictureBox12F);
            this.Controls.Add(this.pictureBox11F);
            this.Controls.Add(this.pictureBox10F);
            this.Controls.Add(this.pictureBox9F);
            this.Controls.Add(this.pictureBox8F);
            this.Controls.Add(this.pictureBox7F);
            this.Controls.Add(this.pictureBox6F);
            this.Controls.Add(this.pictureBox5F);
            this.Controls.Add(this.pictureBox4F);
            this.Controls.Add(this.pictureBox3F);
            this.Controls.Add(this.pictureBox2F);
            this.Controls.Add(this.pictureBox1F);
            this.Controls.Add(this.groupBoxAccidental);
            this.Controls.Add(this.buttonBMTargets);
            this.Controls.Add(this.groupBoxHarbour);
            this.Controls.Add(this.groupBoxSeaGoing);
            this.Controls.Add(this.groupBoxDensity);
            this.Controls.Add(this.groupBoxSettingPressure);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.buttonDefault);
            this.Name = "LoadCombinationForMidshipIndependentTankView";
            this.Text = "Loading combinations for independent tank";
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            this.groupBoxHarbour.ResumeLayout(false);
            this.groupBoxHarbour.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.groupBoxSeaGoing.ResumeLayout(false);
            this.groupBoxSeaGoing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            this.groupBoxDensity.ResumeLayout(false);
            this.groupBoxDensity.PerformLayout();
            this.groupBoxSettingPressure.ResumeLayout(false);
            this.groupBoxSettingPressure.PerformLayout();
            this.groupBoxAccidental.ResumeLayout(false);
            this.groupBoxAccidental.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDamage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox22)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox24)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox23)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox12)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox12F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8F)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4A)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3A)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2A)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1A)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7A)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6A)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5A)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox13A)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox11A)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox9A)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox10A)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox8A)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox12A)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
