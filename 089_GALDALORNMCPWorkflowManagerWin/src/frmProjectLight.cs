/*
 * Adds or edits a project. A null project means add, and the form starts empty. Otherwise the
 * constructor copies the project's values into the controls through the public properties. The
 * constructor also keeps every given name except the edited project's own as _otherNames, which OK
 * checks the new name against. The properties read and write the controls directly, so the caller
 * fills and reads them before or after ShowDialog. The project is never changed here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    /// <summary>
    /// Adds or edits a project: name, reference, manufacturer, category, responsible, description
    /// and the completed flag. OK is refused for an empty name or one that another project has.
    /// </summary>
    public class frmProjectLight : Form
    {
        private readonly TextBox _name = new TextBox();
        private readonly TextBox _reference = new TextBox();
        private readonly TextBox _manufacturer = new TextBox();
        private readonly ComboBox _category = new ComboBox();
        private readonly TextBox _responsible = new TextBox();
        private readonly TextBox _description = new TextBox { Multiline = true, Height = 60 };
        private readonly CheckBox _completed = new CheckBox { Text = "Completed", AutoSize = true };
        /// <summary>
        /// Names the chosen name must not match, ignoring case.
        /// </summary>
        private readonly List<string> _otherNames;

        public frmProjectLight(ILightProject project, IEnumerable<string> categories, IEnumerable<string> projectNames)
        {
            Text = "Add project";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(412, 300);
            // The categories are offered as items, but the combo stays editable, so a new category
            // can be typed.
            _category.Items.AddRange(categories.Cast<object>().ToArray());
            // Excludes the edited project's own name. For example, editing "Bridge" with names
            // Bridge and Tower leaves [Tower], so keeping "Bridge" passes and "tower" is refused.
            _otherNames = projectNames.Where(n => project == null || !string.Equals(n, project.ProjectName, StringComparison.OrdinalIgnoreCase)).ToList();
            if (project != null)
            {
                ProjectName = project.ProjectName;
                ProjectReference = project.ProjectReference;
                Manufacturer = project.Manufacturer;
                Category = project.ProjectCategory;
                Responsible = project.Responsible;
                Description = project.Description;
                Completed = project.Completed;
            }
            var y = 12;
            // Each row moves y down by the box height plus 8, so the 60-pixel description takes a
            // taller row.
            foreach (var (label, box) in new (string, Control)[] { ("Name:", _name), ("Reference:", _reference), ("Manufacturer:", _manufacturer),
                         ("Category:", _category), ("Responsible:", _responsible), ("Description:", _description) })
            {
                Controls.Add(new Label { Text = label, Location = new Point(12, y + 3), AutoSize = true });
                box.Location = new Point(100, y);
                box.Width = 300;
                Controls.Add(box);
                y += box.Height + 8;
            }
            // The checkbox goes just below the last row, at the y left by the loop.
            _completed.Location = new Point(100, y);
            // The buttons use a fixed top of 266, independent of y.
            var ok = new Button { Text = "OK", Location = new Point(236, 266) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(320, 266), Width = 80 };
            ok.Click += (s, e) =>
            {
                // The name is trimmed only for the check; ProjectName still returns the untrimmed
                // text.
                var name = ProjectName.Trim();
                if (name.Length == 0 || _otherNames.Any(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)))
                {
                    MessageBox.Show("Enter a project name that no other project has.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                DialogResult = DialogResult.OK;
            };
            Controls.AddRange(new Control[] { _completed, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            CellStyles.FormatDialog(this);
        }

        public string ProjectName { get => _name.Text; set => _name.Text = value; }
        public string ProjectReference { get => _reference.Text; set => _reference.Text = value; }
        public string Manufacturer { get => _manufacturer.Text; set => _manufacturer.Text = value; }
        public string Category { get => _category.Text; set => _category.Text = value; }
        public string Responsible { get => _responsible.Text; set => _responsible.Text = value; }
        public string Description { get => _description.Text; set => _description.Text = value; }
        public bool Completed { get => _completed.Checked; set => _completed.Checked = value; }
    }
}
