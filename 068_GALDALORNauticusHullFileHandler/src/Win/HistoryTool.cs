/*
 * Shows the revisions of a FileController's loaded files in a read-only grid, rebuilt whenever the
 * controller raises DataSetUpdatated, the tool is entered or FileFilter changes.
 */
using System.Data;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.Nauticus.Hull.FileHandler.Win
{
    /// <summary>
    /// The changes done: every stored revision of the files under FileFilter (a database path; ""
    /// for all), newest first.
    /// </summary>
    public class HistoryTool : CtrlToolBase
    {
        private readonly DataGridView _grid = new DataGridView();
        private FileController _ctrl;
        private string _fileFilter = "";

        public HistoryTool()
        {
            _grid.Dock = DockStyle.Fill;
            _grid.ReadOnly = true;
            _grid.AllowUserToAddRows = false;
            Controls.Add(_grid);
        }

        public override IController Controller
        {
            get { return _ctrl; }
            set
            {
                // Detaches from the previous controller so it stops refreshing this grid; value
                // must be a non-null FileController.
                if (_ctrl != null)
                    _ctrl.DataSetUpdatated -= Ctrl_DataSetUpdated;
                _ctrl = (FileController)value;
                _ctrl.DataSetUpdatated += Ctrl_DataSetUpdated;
            }
        }

        public string FileFilter
        {
            get { return _fileFilter; }
            set
            {
                _fileFilter = value ?? "";
                RefreshView();
            }
        }

        public override void EnterTool()
        {
            RefreshView();
            base.EnterTool();
        }

        private void Ctrl_DataSetUpdated(object o, System.EventArgs e)
        {
            RefreshView();
        }

        private void RefreshView()
        {
            // Without a controller or data set the grid keeps its previous source.
            if (_ctrl == null || _ctrl.DataSet == null)
                return;
            // After ReplaceWildcardsDSSelect the filter is matched as a path prefix, and "" yields
            // LIKE '%', which matches every path.
            string filter = "Path LIKE '" + NauticusFileHandlerCF.ReplaceWildcardsDSSelect(_fileFilter) + "%'";
            _grid.DataSource = HistoryListForm.VersionsOf((DBFilesDS)_ctrl.DataSet, filter).DefaultView;
        }
    }
}
