using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.GearRating.Win
{
    /// <summary>
    /// Base of the lubrication page's factor dialogs: a list of table rows ("text, factor") with OK and Cancel; the
    /// chosen row's index is the model's factor tag.
    /// </summary>
    public class dlgFactorChoice : Form
    {
        protected readonly ListBox lstFactors = new ListBox { Location = new Point(10, 10), Size = new Size(420, 150) };

        public dlgFactorChoice(string title, string[] rows, int tag)
        {
            Text = title;
            ClientSize = new Size(440, 210);
            lstFactors.Items.AddRange(rows);
            lstFactors.SelectedIndex = tag >= 0 && tag < rows.Length ? tag : 0;
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(270, 172) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(355, 172) };
            Controls.AddRange(new Control[] { lstFactors, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            CellStyles.FormatDialog(this, true, true);
        }
    }

    /// <summary>Relative welding factor X_WrelT; the rows follow the model's welding factor table.</summary>
    public class dlgWeldingFactor : dlgFactorChoice
    {
        public dlgWeldingFactor(int tag) : base("Relative welding factor", new[]
        {
            "Case carburized steel, austenite content less than average, 1.15",
            "Case carburized steel, average austenite content, 1.00",
            "Case carburized steel, austenite content greater than average, 0.85",
            "Through hardened steel, 1.00",
            "Phosphated steel, 1.25",
            "Copper-plated steel, 1.50",
            "Bath or gas nitrided steel, 1.50",
            "Austenitic steel (stainless steel), 0.45",
        }, tag)
        {
        }

        public int WFTag => lstFactors.SelectedIndex;
    }

    /// <summary>Lubricant factor X_L; the rows follow the model's lubricant factor table.</summary>
    public class dlgLubricantFactor : dlgFactorChoice
    {
        public dlgLubricantFactor(int tag) : base("Lubricant factor", new[]
        {
            "Mineral oil, 1.0",
            "Polyalphaolefin, 0.8",
            "Non water-soluble polyglycol, 0.7",
            "Water-soluble polyglycol, 0.6",
            "Traction fluid, 1.5",
            "Phosphate ester, 1.3",
        }, tag)
        {
        }

        public int LFTag => lstFactors.SelectedIndex;
    }
}
