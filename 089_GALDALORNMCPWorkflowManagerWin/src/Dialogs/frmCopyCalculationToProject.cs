/*
 * Modal dialog that lists the given project names in a fixed drop-down and returns the chosen one
 * through Project; OK and Cancel close it with their dialog results, also on Enter and Escape.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.WorkflowManager.Win.Dialogs
{
    /// <summary>
    /// Picks the project that the selected calculations are copied to; the current project is
    /// selected first.
    /// </summary>
    public class frmCopyCalculationToProject : Form
    {
        private readonly ComboBox _projects = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(100, 12), Width = 300 };

        public frmCopyCalculationToProject(IList<string> projects, string currentProject)
        {
            Text = "Copy calculations to project";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(412, 80);
            // A null list leaves the drop-down empty.
            if (projects != null)
                _projects.Items.AddRange(projects.Cast<object>().ToArray());
            // Matched by string equality; the current project is selected only if it appears in
            // the list.
            _projects.SelectedItem = currentProject;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(236, 46) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(320, 46), Width = 80 };
            Controls.AddRange(new Control[] { new Label { Text = "Project:", Location = new Point(12, 15), AutoSize = true }, _projects, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            // Applied last, after all controls are added.
            CellStyles.FormatDialog(this);
        }

        /// <summary>
        /// Null when nothing is selected, so callers must check it even after OK.
        /// </summary>
        public string Project => _projects.SelectedItem as string;
    }
}
