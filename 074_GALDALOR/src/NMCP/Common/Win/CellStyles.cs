using System.Collections.Generic;
using System.Linq;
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
        public static void FormatDialog(Form dialog)
        {
            FormatDialog(dialog, true, true);
        }

        /// <summary>
        /// True for a grid column whose format is a .NET number format (N2, F3, E, 0.00 and the like).
        /// </summary>
        public static bool IsNumericDataGridViewColumn(string format)
        {
            if (string.IsNullOrEmpty(format))
                return false;
            char c = char.ToUpperInvariant(format[0]);
            return "NFEGDCP".IndexOf(c) >= 0 && (format.Length == 1 || char.IsDigit(format[1])) || format[0] == '0' || format[0] == '#';
        }

        /// <summary>
        /// Fills the combo with the items in alphabetical order; with addEmpty an empty item (no
        /// choice) comes first.
        /// </summary>
        public static void FillCombo(ToolStripComboBox combo, IEnumerable<string> items, bool addEmpty)
        {
            combo.Items.Clear();
            if (addEmpty)
                combo.Items.Add(string.Empty);
            combo.Items.AddRange(items.Where(i => i != null).OrderBy(i => i).Cast<object>().ToArray());
        }

        public static void FormatDialog(Form dialog, bool setBackground, bool setFont)
        {
            if (setBackground) dialog.BackColor = SystemColors.Control;
            if (setFont) dialog.Font = new Font("Microsoft Sans Serif", 8.25F);
        }
    }
}
