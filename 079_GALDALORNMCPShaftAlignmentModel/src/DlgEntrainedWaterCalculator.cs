/*
 * Shows a small fixed dialog where the user types a water density. Every change of the text reruns
 * the propeller's Schwanecke calculation, writes the four results into the label and keeps them in
 * the public properties for the caller to read after OK. Calculate also runs at the end of the
 * constructor, so the properties already hold the values for the default density before the dialog
 * is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    /// <summary>
    /// Computes the entrained water of the propeller (Schwanecke) for a water density the user
    /// gives; OK hands the four values (kg, kg m2) to the caller.
    /// </summary>
    public class DlgEntrainedWaterCalculator : Form
    {
        private readonly Propeller _propeller;
        private readonly TextBox _txtWaterDensity = new TextBox { Left = 180, Top = 12, Width = 100 };
        private readonly Label _lblResult = new Label { Left = 12, Top = 44, Width = 380, Height = 80 };

        /// <summary>
        /// Each result keeps the last successful calculation, so OK after an invalid entry returns
        /// the values for the last valid density.
        /// </summary>
        public double EntrainedWaterMassWhirling { get; private set; }
        public double EntrainedWaterMassAxial { get; private set; }
        public double EntrainedPolarMassMoment { get; private set; }
        public double EntrainedDiametralMassMoment { get; private set; }

        public DlgEntrainedWaterCalculator(Propeller propeller)
        {
            _propeller = propeller;
            Text = "Entrained water calculator";
            ClientSize = new Size(400, 170);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Controls.Add(new Label { Left = 12, Top = 15, Width = 160, Text = "Water density [kg/m3]" });
            _txtWaterDensity.Text = MaterialProperties.DefaultWaterDensity == null ? "1025" : MaterialProperties.DefaultWaterDensity.Amount.ToString();
            // Fires on every keystroke, so the results follow partial input such as 10 before 1025
            // is finished.
            _txtWaterDensity.TextChanged += (s, e) => Calculate();
            Controls.Add(_txtWaterDensity);
            Controls.Add(_lblResult);
            var ok = new Button { Text = "OK", Left = 220, Top = 135, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", Left = 305, Top = 135, DialogResult = DialogResult.Cancel };
            Controls.Add(ok);
            Controls.Add(cancel);
            // Enter presses OK and Escape presses Cancel, and each button's DialogResult closes
            // the form with that result.
            AcceptButton = ok;
            CancelButton = cancel;
            Calculate();
        }

        private void Calculate()
        {
            // Text that doesn't parse, zero, a negative value or a missing propeller all show the
            // hint and return before the properties are touched.
            if (!double.TryParse(_txtWaterDensity.Text, out double density) || density <= 0 || _propeller == null)
            {
                _lblResult.Text = "Give a positive water density.";
                return;
            }
            _propeller.CalculateEntrainedWarterSchwanecke(new GALDALOR.Brix.Units.MassDensity(density), out double mass,
                out double massAxial, out double polar, out double diametral);
            EntrainedWaterMassWhirling = mass;
            EntrainedWaterMassAxial = massAxial;
            EntrainedPolarMassMoment = polar;
            EntrainedDiametralMassMoment = diametral;
            _lblResult.Text = string.Format("Mass (whirling): {0:F1} kg\r\nMass (axial): {1:F1} kg\r\nPolar mass moment: {2:F1} kg m2\r\nDiametral mass moment: {3:F1} kg m2",
                mass, massAxial, polar, diametral);
        }
    }
}
