/*
 * Dialog that shows the heat conductivity, density and specific heat from a Data object in
 * editable text boxes. On request it computes the thermo-elastic factor from the edited values and
 * the elastic moduli stored in Data. It never writes back to Data; the caller reads the properties
 * after the dialog closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;

namespace GALDALOR.NMCP.GearRating.Win
{
    /// <summary>
    /// Thermo-elastic factor X_M of the scuffing calculation, worked out by the model from the elastic moduli and
    /// the heat conductivity, density and specific heat entered here.
    /// </summary>
    public class dlgThermoElasticFactor : Form
    {
        private readonly Data _data;
        /// <summary>
        /// Created by AddRow in the constructor and read only through Read.
        /// </summary>
        private readonly TextBox txtHeatConductivity, txtDensity, txtHeatPerUnitMass;

        public dlgThermoElasticFactor(Data data)
        {
            _data = data;
            Text = "Thermo-elastic factor";
            ClientSize = new Size(420, 140);
            // Rows sit 30 pixels apart, each with its label at the left and its box at x 300.
            txtHeatConductivity = AddRow("Heat conductivity, λ_M", data.HeatConductivity, 10);
            txtDensity = AddRow("Density, ρ_M", data.Density, 40);
            txtHeatPerUnitMass = AddRow("Specific heat per unit mass, c_M", data.HeatPerUnitMass, 70);
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(250, 105) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(335, 105) };
            Controls.AddRange(new Control[] { btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            CellStyles.FormatDialog(this, true, true);
        }

        private TextBox AddRow(string text, double value, int top)
        {
            // ToString and the TryParse in Read both use the current culture, so the decimal
            // separator shown matches the one parsed.
            var box = new TextBox { Text = value.ToString(), Location = new Point(300, top), Width = 100 };
            Controls.Add(new Label { Text = text, Location = new Point(10, top + 3), AutoSize = true });
            Controls.Add(box);
            return box;
        }

        /// <summary>
        /// Text that does not parse, including an empty box, reads as 0 rather than raising an
        /// error.
        /// </summary>
        private static double Read(TextBox box) => double.TryParse(box.Text, out var v) ? v : 0;

        public double HeatConductivity => Read(txtHeatConductivity);
        public double Density => Read(txtDensity);
        public double HeatPerUnitMass => Read(txtHeatPerUnitMass);

        /// <summary>
        /// A new method object is built on every read, so the result follows the boxes' current
        /// text; the two moduli always come from Data.
        /// </summary>
        public double ThermoElasticFactor => new FlashTemperatureScuffingISO6336Method(_data)
            .CalculateThermoElasticFactor(_data.PElasticModule, _data.WElasticModule, HeatConductivity, Density, HeatPerUnitMass);
    }
}
