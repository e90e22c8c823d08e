/*
 * Hosts the interactive converter. The quantity list is filled once at construction. Picking a
 * quantity fills the From and To lists with its units, and picking a unit mirrors it into a
 * read-only box. The Convert button reads those boxes, the typed value and the decimal count, then
 * writes the formatted result, with all lookups going through one UnitConversion instance.
 */
using System;
using System.Windows.Forms;

namespace GALDALOR.ZALRELIO.Common.Win
{
    /// <summary>
    /// Summary description for UnitConversionTool.
    /// </summary>
    public partial class UnitConversionTool : ZALRELIOToolBase
    {
        private readonly UnitConversion uc = new UnitConversion();

        public UnitConversionTool()
        {
            InitializeComponent();

            foreach (string s in uc.GetPhysicals())
            {
                listQuantity.Items.Add(s);
            }
        }

        /// <summary>
        /// Checks run in a fixed order (quantity, units, value, decimals), and each failure shows a
        /// message and returns before the result box is touched.
        /// </summary>
        private void btnConvert_Click(object sender, EventArgs e)
        {
            if (listQuantity.SelectedItem == null)
            {
                MessageBox.Show("Please select a quantity", "Unit conversion", MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                return;
            }

            string quantity = listQuantity.SelectedItem.ToString();
            // Unit names are read from the read-only mirror boxes rather than the lists. They are
            // empty until a unit is picked after the last quantity change.
            string from = txtFrom.Text;
            string to = txtTo.Text;

            if (from.Length == 0 || to.Length == 0)
            {
                MessageBox.Show("Please select a From- and To-unit", "Unit conversion", MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                return;
            }

            if (txtConvertFrom.Text == "")
            {
                MessageBox.Show("Please enter a value to be converted", "Unit conversion", MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                return;
            }
  
            int decimals;

            if (!Int32.TryParse(txtDecimals.Text, out decimals))
            {
                MessageBox.Show("Please enter a valid number for Number of decimals", "Unit conversion",
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Information);
                return;
            }

            // Clamps the decimal count to the range 0 to 15 and writes the clamped value back, so
            // "-3" becomes "0" and "20" becomes "15".
            if (decimals < 0)
            {
                decimals = 0;

                txtDecimals.Text = "0";
            }
            else if (decimals > 15)
            {
                decimals = 15;

                txtDecimals.Text = "15";
            }

            double from_value = CultureStuff.GetDoubleValue(txtConvertFrom.Text);

            double to_value = uc.Convert(quantity, from, to, from_value);
            // With decimals at 3, the format string is "F3", and a result of 1.23456 is shown as
            // "1.235".
            txtConvertedTo.Text = to_value.ToString("F" + decimals.ToString());
        }

        private void listQuantity_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing both lists and both mirror boxes first stops a unit from the previous
            // quantity being sent to Convert with the new one.
            listFrom.Items.Clear();
            listTo.Items.Clear();
            txtFrom.Text = "";
            txtTo.Text = "";
            string SIUnit = "";
            string quantity = listQuantity.SelectedItem.ToString();
            foreach (string name in uc.GetUnits(quantity))
            {
                // The first unit returned is taken as the SI unit; an empty list leaves the SI box
                // blank.
                if (SIUnit.Length == 0)
                {
                    SIUnit = name;
                }

                listFrom.Items.Add(name);
                listTo.Items.Add(name);
            }
            txtSIUnit.Text = SIUnit;
        }

        private void listFrom_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Writes an empty string when nothing is selected, which btnConvert treats as no unit
            // chosen.
            txtFrom.Text = listFrom.SelectedItem != null ? listFrom.SelectedItem.ToString() : "";
        }

        private void listTo_SelectedIndexChanged(object sender, EventArgs e)
        {
            txtTo.Text = listTo.SelectedItem != null ? listTo.SelectedItem.ToString() : "";
        }
    }
}
