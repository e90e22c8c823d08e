using System.Data;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.FileHandler.Win
{
    /// <summary>
    /// Lists the revisions of the files that match a row filter on the Files table, newest first;
    /// the revision under the cursor is the selected one when the form closes with OK.
    /// </summary>
    public class HistoryListForm : Form
    {
        private readonly DataGridView _grid = new DataGridView();
        private DataTable _versions;

        public HistoryListForm()
        {
            Text = "Revision history";
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(700, 400);
            _grid.Dock = DockStyle.Fill;
            _grid.ReadOnly = true;
            _grid.AllowUserToAddRows = false;
            _grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            Button cancel = new Button { Text = "Close", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(_grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public void SetDataBinding(DBFilesDS ds, string fileFilter, FileHandlerComponent fileHandler)
        {
            _versions = VersionsOf(ds, fileFilter);
            _grid.DataSource = _versions;
        }

        /// <summary>The revision under the cursor, or null.</summary>
        public DBFilesDS.VersionsRow SelectedVersion
        {
            get
            {
                DataGridViewRow row = _grid.CurrentRow;
                if (row == null || row.DataBoundItem == null)
                    return null;
                return (DBFilesDS.VersionsRow)((DataRowView)row.DataBoundItem).Row;
            }
        }

        /// <summary>
        /// A copy of the revisions of the files that match the Files row filter, newest first. For
        /// example "Path LIKE 'V1\CSIS%'" gives every revision of the files under V1\CSIS.
        /// </summary>
        internal static DataTable VersionsOf(DBFilesDS ds, string fileFilter)
        {
            DBFilesDS.VersionsDataTable versions = (DBFilesDS.VersionsDataTable)ds.Versions.Clone();
            foreach (DBFilesDS.FilesRow file in ds.Files.Select(fileFilter))
            {
                foreach (DBFilesDS.VersionsRow version in file.GetVersionsRows())
                    versions.ImportRow(version);
            }
            versions.DefaultView.Sort = "SavedInDB_UTC DESC";
            return versions;
        }
    }
}
