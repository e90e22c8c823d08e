using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    /// <summary>
    /// Asks before a report is made whether it goes to a black-and-white printer, in which case the
    /// charts are drawn in black with markers and line widths instead of colours.
    /// </summary>
    public class DlgPrinterReport : Form
    {
        private readonly CheckBox chkBlackWhite = new CheckBox { Text = "Black and white printer", AutoSize = true, Location = new Point(12, 12) };

        public DlgPrinterReport(string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 80);
            var btnOk = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(92, 45) };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(173, 45) };
            Controls.AddRange(new Control[] { chkBlackWhite, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        public bool IsBlackWhitePrinter => chkBlackWhite.Checked;
    }
}
