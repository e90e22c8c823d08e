/*
 * Lists the crankshaft files held in the engine library and, when one is chosen, exports it to a
 * temporary file whose path the caller reads afterwards. The library is created when the field is
 * initialized. The constructor loads the library's files and fills the list, putting each file
 * object in its item's Tag. OK and a double-click both call Export, which writes the selected file
 * and closes the dialog with OK.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    /// <summary>
    /// Lists the crankshaft models of the engine library; OK exports the chosen one to a temporary
    /// file, CrankshaftFilePath.
    /// </summary>
    public class DlgLoadCrankshaftFromEngineLibrary : Form
    {
        /// <summary>
        /// This is null when no crankshaft library is available. The constructor then warns and
        /// leaves the list empty, and Export does nothing.
        /// </summary>
        private readonly IExcitationLibrary _library = ObjectContainer.GenerateExcitationLibrary(ExcitationLibraryType.CrankShaft);
        private readonly ListView _files = new ListView { View = View.Details, FullRowSelect = true, MultiSelect = false, HideSelection = false, Location = new Point(12, 12), Size = new Size(560, 240) };

        public DlgLoadCrankshaftFromEngineLibrary()
        {
            Text = "Import crankshaft model from Engine Library";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(584, 300);
            _files.Columns.Add("Engine type", 140);
            _files.Columns.Add("Drawing no.", 110);
            _files.Columns.Add("Crankshaft type", 130);
            _files.Columns.Add("Modified", 150);
            var ok = new Button { Text = "OK", Location = new Point(408, 264) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(492, 264), Width = 80 };
            ok.Click += (s, e) => Export();
            _files.DoubleClick += (s, e) => Export();
            Controls.AddRange(new Control[] { _files, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            CellStyles.FormatDialog(this);
            if (_library == null)
            {
                MessageBox.Show("Engine library does not support offline functionality", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Loads the files from the database before Files is read below.
            _library.GetFilesFromDataBase();
            // Only ICrankShaftFile entries are listed. Each item's Tag keeps its file object so
            // that Export can hand it back to the library.
            foreach (var file in _library.Files.OfType<ICrankShaftFile>())
            {
                _files.Items.Add(new ListViewItem(new[] { file.EngineType, file.DrawingNo, file.CrankShaftType, file.LastModifiedDate.ToString() }) { Tag = file });
            }
        }

        /// <summary>
        /// The file the chosen crankshaft model was written to.
        /// </summary>
        public string CrankshaftFilePath { get; private set; }

        private void Export()
        {
            // With no library or no selected row, the dialog stays open and CrankshaftFilePath
            // stays null.
            if (_library == null || _files.SelectedItems.Count == 0)
                return;
            // The crankshaft library writes the file and answers with its path.
            CrankshaftFilePath = Encoding.UTF8.GetString(_library.ExportOriginalFileContent((IToolFile)_files.SelectedItems[0].Tag, FileVisitor.GetTempFileName()));
            // Both OK and a double-click reach this line, so either one closes the dialog with the
            // path set.
            DialogResult = DialogResult.OK;
        }
    }
}
