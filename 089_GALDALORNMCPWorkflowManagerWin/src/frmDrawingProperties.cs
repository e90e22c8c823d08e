/*
 * Edits a drawing's name, number, revision and orientation, filled in from the given IDrawing. The
 * constructor lays out one row per value and adds a check on OK. Nothing is written back to the
 * drawing here; after OK the caller reads the four properties and applies them itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    /// <summary>
    /// Edits a drawing's name, number, revision and orientation; OK is refused for an empty name.
    /// </summary>
    public class frmDrawingProperties : Form
    {
        private readonly TextBox _name = new TextBox();
        private readonly TextBox _number = new TextBox();
        private readonly TextBox _revision = new TextBox();
        /// <summary>
        /// DropDownList lets only the listed orientations be chosen, with no free text.
        /// </summary>
        private readonly ComboBox _orientation = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };

        public frmDrawingProperties(IDrawing drawing)
        {
            Text = "Drawing properties";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(412, 160);
            // The items are the enum values themselves, not their names. The drawing's value can
            // therefore be selected directly, and the selection cast back in DrawingOrientation.
            foreach (DrawingOrientation o in Enum.GetValues(typeof(DrawingOrientation)))
                _orientation.Items.Add(o);
            _name.Text = drawing.DrawingName;
            _number.Text = drawing.DrawingNumber;
            _revision.Text = drawing.DrawingRevision;
            _orientation.SelectedItem = drawing.DrawingOrientation;
            var y = 12;
            // Rows are a fixed 28 pixels apart: 12, 40, 68 and 96. The buttons at 126 sit below
            // the last row.
            foreach (var (label, box) in new (string, Control)[] { ("Name:", _name), ("Number:", _number), ("Revision:", _revision), ("Orientation:", _orientation) })
            {
                Controls.Add(new Label { Text = label, Location = new Point(12, y + 3), AutoSize = true });
                box.Location = new Point(100, y);
                box.Width = 300;
                Controls.Add(box);
                y += 28;
            }
            var ok = new Button { Text = "OK", Location = new Point(236, 126) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(320, 126), Width = 80 };
            ok.Click += (s, e) =>
            {
                // A name of only spaces is rejected, but DrawingName itself returns the text
                // untrimmed.
                if (DrawingName.Trim().Length == 0)
                {
                    MessageBox.Show("Enter a drawing name.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                DialogResult = DialogResult.OK;
            };
            Controls.AddRange(new Control[] { ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            CellStyles.FormatDialog(this);
        }

        public string DrawingName => _name.Text;
        public string DrawingNumber => _number.Text;
        public string DrawingRevision => _revision.Text;
        /// <summary>
        /// Unboxes the selected value, so an item must be selected; null cannot be cast to the
        /// enum.
        /// </summary>
        public DrawingOrientation DrawingOrientation => (DrawingOrientation)_orientation.SelectedItem;
    }
}
