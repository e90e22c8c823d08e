namespace GALDALOR.NMCP.ShaftFatigue.Win {
    using System;
    using System.Windows.Forms;
    using GALDALOR.NMCP.Common.Win;
    using System.Drawing;
    using GALDALOR.NMCP.ShaftFatigue.Solver;
    using Data = GALDALOR.NMCP.ShaftFatigue.Data;

    /// <summary>
    /// Define u-notch.
    /// </summary>
    public partial class DlgUnotchs : DlgBase {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DlgUnotchs"/> class.
        /// </summary>
        /// <param name="dm">The LoadCase.</param>
        public DlgUnotchs(Data.LoadCase dm) {
            this.InitializeComponent();
            // Inputs are written to this copy rather than to dm.
            this._tempDm = dm.Clone();
            ((Control)this.txtGreatDiameter).Leave += this.SetDefaultValue;
            ((Control)this.txtFilletRadius).Leave += this.SetDefaultValue;
            // Must run after InitializeComponent and the clone, since it fills the text boxes from
            // _tempDm.
            this.InitialForm();
            this.lblGreatDiameter.ShowToolTip = this.lblMinorDiameter.ShowToolTip = this.lblFilletRadius.ShowToolTip = true;
            this.lblGreatDiameter.Tooltip = "Bigger diameter in way of notch";
            this.lblMinorDiameter.Tooltip = "Minimum shaft diameter at notch";
            this.lblFilletRadius.Tooltip = "Notch radius";
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Initial form value.
        /// </summary>
        public override void InitialForm() {
            this.pictureBoxDrawing.Image = Properties.Resources.NotchGroove;
            // For any other notch type the two boxes keep their designer value of 0; the minor
            // diameter is always the case's.
            if (this._tempDm.NotchType == "U-Notch") {
                this.txtGreatDiameter.Value = this._tempDm.Df;
                this.txtFilletRadius.Value = this._tempDm.R;
            }
            this.txtMinorDiameter.Value = this._tempDm.Dout;
        }

        /// <summary>
        /// Calculate SCF, CIF, Cl.
        /// </summary>
        /// <param name="sender">sender object.</param>
        /// <param name="e">EventArgs object.</param>
        public override void btnCalculate_Click(object sender, EventArgs e) {
            // Copy every box into the clone first, including the read-only minor diameter, so the
            // factors are computed from the values shown.
            this._tempDm.Df = this.txtGreatDiameter.Value;
            this._tempDm.R = this.txtFilletRadius.Value;
            this._tempDm.Dout = this.txtMinorDiameter.Value;
            this.CalculateFactors(this._tempDm);
        }
        #endregion
    }
}
