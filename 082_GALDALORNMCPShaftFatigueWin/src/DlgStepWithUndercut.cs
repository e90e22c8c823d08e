namespace GALDALOR.NMCP.ShaftFatigue.Win {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using GALDALOR.NMCP.Common.Win;
    using Data = GALDALOR.NMCP.ShaftFatigue.Data;

    /// <summary>
    /// Define a step with undercut: the bigger diameter D, the undercut diameter d1, the undercut
    /// radius r and the shaft diameter d at the notch.
    /// </summary>
    public class DlgStepWithUndercut : DlgBase {
        private readonly TextBoxNumeric txtGreatDiameter = NewInput(0);
        private readonly TextBoxNumeric txtUndercutDiameter = NewInput(1);
        private readonly TextBoxNumeric txtFilletRadius = NewInput(2);
        private readonly TextBoxNumeric txtMinorDiameter = NewInput(3);

        /// <summary>
        /// Initializes a new instance of the <see cref="DlgStepWithUndercut"/> class.
        /// </summary>
        /// <param name="dm">The LoadCase.</param>
        public DlgStepWithUndercut(Data.LoadCase dm) {
            Text = "Step with undercut";
            // Inputs are written to this copy rather than to dm.
            this._tempDm = dm.Clone();
            this.txtMinorDiameter.ReadOnly = true;
            AddInput("Bigger diameter, D", "Bigger diameter in way of notch", this.txtGreatDiameter);
            AddInput("Undercut diameter, d1", "Diameter at the bottom of the undercut", this.txtUndercutDiameter);
            AddInput("Undercut radius, r", "Radius of the undercut", this.txtFilletRadius);
            AddInput("Shaft diameter, d", "Minimum shaft diameter at notch", this.txtMinorDiameter);
            ((Control)this.txtGreatDiameter).Leave += this.SetDefaultValue;
            ((Control)this.txtUndercutDiameter).Leave += this.SetDefaultValue;
            ((Control)this.txtFilletRadius).Leave += this.SetDefaultValue;
            this.InitialForm();
        }

        private static TextBoxNumeric NewInput(int row) {
            return new TextBoxNumeric {
                Decimals = 1, ForceNumeric = true, Minimum = 0D, Maximum = 1000000000D, ShowUnit = true, Unit = "[mm]",
                UnitAlignment = UnitAlignment.Left, UnitOffset = 5, Location = new Point(203, 16 + 26 * row), Size = new Size(99, 21), TabIndex = row
            };
        }

        private void AddInput(string label, string tooltip, TextBoxNumeric input) {
            this.groupBoxInput.Controls.Add(new NMCPLabel { Text = label, Location = new Point(10, input.Top + 3), AutoSize = true, ShowToolTip = true, Tooltip = tooltip });
            this.groupBoxInput.Controls.Add(input);
        }

        /// <summary>
        /// Initial form value.
        /// </summary>
        public override void InitialForm() {
            this.pictureBoxDrawing.Image = Properties.Resources.NotchStepWithUndercut;
            // For any other notch type the boxes keep 0; the shaft diameter is always the section's.
            if (this._tempDm.NotchType == "Step With Undercut") {
                this.txtGreatDiameter.Value = this._tempDm.Df;
                this.txtUndercutDiameter.Value = this._tempDm.D1;
                this.txtFilletRadius.Value = this._tempDm.R;
            }
            this.txtMinorDiameter.Value = this._tempDm.Dout;
        }

        /// <summary>
        /// Calculate SCF, CIF, Cl.
        /// </summary>
        public override void btnCalculate_Click(object sender, EventArgs e) {
            this._tempDm.Df = this.txtGreatDiameter.Value;
            this._tempDm.D1 = this.txtUndercutDiameter.Value;
            this._tempDm.R = this.txtFilletRadius.Value;
            this._tempDm.Dout = this.txtMinorDiameter.Value;
            this.CalculateFactors(this._tempDm);
        }
    }
}
