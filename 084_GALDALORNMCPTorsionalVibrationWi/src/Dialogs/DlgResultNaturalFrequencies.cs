/*
 * Window with a read-only rich text box that fills it; the caller writes the natural frequency
 * table into the box before showing it.
 */
using System.Windows.Forms;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    /// <summary>Shows the natural frequency quick check table.</summary>
    public class DlgResultNaturalFrequencies : Form
    {
        /// <summary>
        /// Public so the caller can write the table, and the monospace font keeps the table's
        /// columns aligned.
        /// </summary>
        public readonly RichTextBox rtfNaturalFrequencies = new RichTextBox
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9)
        };

        public DlgResultNaturalFrequencies()
        {
            Text = "Natural frequencies";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(420, 400);
            Controls.Add(rtfNaturalFrequencies);
        }
    }
}
