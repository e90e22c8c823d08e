/*
 * Imports calculation files under a tree object. The list collects files through Add files. Import
 * passes every listed file, not only the selected ones, to Import. Import compares each file name
 * against the existing names and the names already imported in this run. It creates and saves a
 * calculation for each new name, then reports the skipped names in one message. The names imported
 * go to ImportCompleted before the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    /// <summary>
    /// Imports calculation files under a function, component or scope: each file becomes a
    /// calculation named after the file, holding the file as its data. Files whose names the node
    /// already has are skipped; ImportCompleted gets the names imported.
    /// </summary>
    public class frmImportCalculations : Form
    {
        private readonly ITreeObject _parent;
        /// <summary>
        /// Names the parent already has. They are compared with file names without extension,
        /// ignoring case.
        /// </summary>
        private readonly IList<string> _existingNames;
        private readonly ListBox _files = new ListBox { Location = new Point(12, 12), Size = new Size(388, 160), SelectionMode = SelectionMode.MultiExtended };

        public Action<IList<string>> ImportCompleted { get; set; }

        public frmImportCalculations(ITreeObject parent, TreeNode node, IList<string> existingNames)
        {
            _parent = parent;
            _existingNames = existingNames;
            Text = "Import calculations to " + node?.Text;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(412, 214);
            var add = new Button { Text = "Add files...", Location = new Point(12, 180), Width = 90 };
            add.Click += (s, e) =>
            {
                using (var dlg = new OpenFileDialog { Multiselect = true, Filter = "Calculation files (*.xml)|*.xml|All files (*.*)|*.*" })
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        _files.Items.AddRange(dlg.FileNames.Where(f => !_files.Items.Contains(f)).Cast<object>().ToArray());
            };
            var import = new Button { Text = "Import", Location = new Point(236, 180) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(320, 180), Width = 80 };
            import.Click += (s, e) =>
            {
                // Runs even when nothing was imported, passing an empty list.
                ImportCompleted?.Invoke(Import(_files.Items.Cast<string>()));
                DialogResult = DialogResult.OK;
            };
            Controls.AddRange(new Control[] { _files, add, import, cancel });
            // There is no AcceptButton, so Enter does not start an import.
            CancelButton = cancel;
            CellStyles.FormatDialog(this);
        }

        public IList<string> Import(IEnumerable<string> files)
        {
            var imported = new List<string>();
            var skipped = new List<string>();
            // Each calculation is saved as soon as it is created, so calculations saved before a
            // failure in a later file stay saved.
            var saving = Utility.GetSavingService(ObjectContainer.CurrentMode);
            foreach (var file in files)
            {
                var name = Path.GetFileNameWithoutExtension(file);
                if (_existingNames.Concat(imported).Any(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase)))
                {
                    skipped.Add(name);
                    continue;
                }
                // Creates the calculation under the parent, attaches the file, records the
                // importing user, then saves it as an addition.
                var calc = _parent.AddCalculation(name);
                calc.SetAttachment(file);
                calc.ImportedBy = Environment.UserName;
                saving.Save("Import Calculation", calc, SavingType.Add);
                imported.Add(name);
            }
            // All skipped names are shown in one message after the loop.
            if (skipped.Count > 0)
                MessageBox.Show(string.Join(", ", skipped) + " already exist(s) and were not imported.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return imported;
        }
    }
}
