using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// The common look of the NMCP dialogs.
    /// </summary>
    public static class CellStyles
    {
        /// <summary>
        /// Gives the dialog the control background and the dialog font; callers that want another
        /// background set it afterwards.
        /// </summary>
        public static void FormatDialog(Form dialog, bool setBackground, bool setFont)
        {
            if (setBackground) dialog.BackColor = SystemColors.Control;
            if (setFont) dialog.Font = new Font("Microsoft Sans Serif", 8.25F);
        }
    }
}
