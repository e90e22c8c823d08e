/*
 * Edits the properties of a calculation tool. The parameterless constructor lays out labelled
 * rows, wires the browse and OK buttons, and starts with an empty form for a new tool. The other
 * constructor fills the rows from an existing tool. SetUpdateRevisionMode, called after
 * construction, narrows editing to the revision description. OK checks the file and name before
 * closing, and the caller then reads the values back through the properties.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    /// <summary>
    /// The properties of a calculation tool in the tool library: its file, name, type, rule
    /// edition and reference, responsible unit, description and the description of its revision.
    /// In revision mode only the revision description can be edited.
    /// </summary>
    public class frmCalculationTool : Form
    {
        private readonly TextBox _originalPath = new TextBox();
        private readonly Button _browse = new Button { Text = "...", Width = 30 };
        private readonly TextBox _toolName = new TextBox();
        private readonly ComboBox _toolType = new ComboBox();
        private readonly TextBox _ruleEdition = new TextBox();
        private readonly TextBox _ruleReference = new TextBox();
        private readonly TextBox _responseUnit = new TextBox();
        private readonly TextBox _description = new TextBox { Multiline = true, Height = 60 };
        private readonly TextBox _revisionDescription = new TextBox { Multiline = true, Height = 60 };

        public frmCalculationTool()
        {
            Text = "Calculation tool";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(480, 400);
            // The combo lists the enum names but keeps its default editable style, so ToolType
            // returns whatever text is shown, even text that is not in the list.
            _toolType.Items.AddRange(Enum.GetNames(typeof(ToolType)));
            // y is the top of the next row; each AddRow call advances it.
            int y = 12;
            AddRow("File:", _originalPath, ref y);
            // Shortens the path box to 292 pixels so that the 30-pixel browse button, after a
            // 6-pixel gap, fits in the same 328-pixel column (440 to 468).
            _originalPath.Width -= 36;
            _browse.Location = new Point(_originalPath.Right + 6, _originalPath.Top - 1);
            _browse.Click += (s, e) =>
            {
                using (var dialog = new OpenFileDialog { RestoreDirectory = true })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        _originalPath.Text = dialog.FileName;
                        // The name is filled from the file only when it is still empty; for
                        // example, picking C:\tools\beam.xlsx gives "beam".
                        if (_toolName.Text.Length == 0)
                            _toolName.Text = Path.GetFileNameWithoutExtension(dialog.FileName);
                    }
                }
            };
            Controls.Add(_browse);
            AddRow("Tool name:", _toolName, ref y);
            AddRow("Tool type:", _toolType, ref y);
            AddRow("Rule edition:", _ruleEdition, ref y);
            AddRow("Rule reference:", _ruleReference, ref y);
            AddRow("Responsible unit:", _responseUnit, ref y);
            AddRow("Description:", _description, ref y);
            AddRow("Revision description:", _revisionDescription, ref y);
            // OK has no DialogResult of its own, so the click handler decides, and an early return
            // keeps the dialog open.
            var ok = new Button { Text = "OK", Location = new Point(304, y + 6) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(388, y + 6), Width = 80 };
            ok.Click += (s, e) =>
            {
                // The file must exist only while the path box is enabled. Whenever it is disabled,
                // as in the editing constructor, this check is skipped.
                if (_originalPath.Enabled && !File.Exists(_originalPath.Text))
                {
                    MessageBox.Show("Select the file of the tool.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                // A name of only spaces is rejected, and ToolName returns the name trimmed.
                if (_toolName.Text.Trim().Length == 0)
                {
                    MessageBox.Show("The tool needs a name.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                DialogResult = DialogResult.OK;
            };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            // Resizes the form to fit the last row plus the buttons, so rows of any height fit.
            ClientSize = new Size(480, y + 40);
            CellStyles.FormatDialog(this);
        }

        /// <summary>
        /// Shows the tool; its file is changed only at check in (checkIn), where a new file is picked.
        /// </summary>
        public frmCalculationTool(ICalculationTool tool, bool checkIn) : this()
        {
            _originalPath.Text = tool.OriginalPath;
            // Path and browse are disabled whatever checkIn is.
            _originalPath.Enabled = _browse.Enabled = false;
            _toolName.Text = tool.Name;
            _toolType.Text = tool.ToolTypeDescription;
            _ruleEdition.Text = tool.RuleEdition;
            _ruleReference.Text = tool.RuleReference;
            _responseUnit.Text = tool.ResponsibleUnit;
            _description.Text = tool.Description;
            // At check in, the revision description starts empty so that the new revision gets its
            // own text.
            _revisionDescription.Text = checkIn ? string.Empty : tool.RevisionDescription;
        }

        /// <summary>
        /// Puts the label at x 12, lowered 3 pixels to line up with the text, and the control at x
        /// 140 with width 328. y then moves down by the control's height plus 8, so the 60-pixel
        /// multiline boxes take taller rows.
        /// </summary>
        private void AddRow(string label, Control control, ref int y)
        {
            Controls.Add(new Label { Text = label, Location = new Point(12, y + 3), AutoSize = true });
            control.Location = new Point(140, y);
            control.Width = 328;
            Controls.Add(control);
            y += control.Height + 8;
        }

        /// <summary>
        /// Only the revision description can be edited.
        /// </summary>
        public void SetUpdateRevisionMode()
        {
            // Only the form's direct TextBox and ComboBox children are disabled. Browse is a
            // Button, so it is disabled separately. The path box becomes disabled too, so OK then
            // skips the file check.
            foreach (Control control in Controls)
            {
                if ((control is TextBox || control is ComboBox) && control != _revisionDescription)
                    control.Enabled = false;
            }
            _browse.Enabled = false;
        }

        public string OriginalPath
        {
            get { return _originalPath.Text; }
            set { _originalPath.Text = value; }
        }

        /// <summary>
        /// Only the name is trimmed; the other values are returned as typed.
        /// </summary>
        public string ToolName => _toolName.Text.Trim();

        public string ToolType => _toolType.Text;

        public string RuleEdition => _ruleEdition.Text;

        public string RuleReference => _ruleReference.Text;

        public string ResponseUnit => _responseUnit.Text;

        public string Description => _description.Text;

        public string RevisionDescription => _revisionDescription.Text;
    }
}
