using System.Data;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.Nauticus.Hull.FileHandler.Win
{
    /// <summary>
    /// The pending changes: the loaded files that are open for edit, by Client (one editor) or by
    /// anyone when Client is "".
    /// </summary>
    public class PendingChangesTool : CtrlToolBase
    {
        private readonly DataGridView _grid = new DataGridView();
        private FileController _ctrl;
        private string _client = "";

        public PendingChangesTool()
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
                if (_ctrl != null)
                    _ctrl.DataSetUpdatated -= Ctrl_DataSetUpdated;
                _ctrl = (FileController)value;
                _ctrl.DataSetUpdatated += Ctrl_DataSetUpdated;
            }
        }

        public string Client
        {
            get { return _client; }
            set
            {
                _client = value ?? "";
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
            if (_ctrl == null || _ctrl.DataSet == null)
                return;
            DataView view = new DataView(((DBFilesDS)_ctrl.DataSet).Files);
            view.RowFilter = PendingFilter(_client);
            view.Sort = "Path";
            _grid.DataSource = view;
        }

        /// <summary>
        /// Rows with editors; for one client those whose ";"-separated Editors hold it. For example
        /// "a@M" matches "a@M", "b@M;a@M" and "a@M;b@M", but not "xa@M".
        /// </summary>
        internal static string PendingFilter(string client)
        {
            if (client == "")
                return "Editors <> ''";
            string q = client.Replace("'", "''");
            string c = NauticusFileHandlerCF.ReplaceWildcardsDSSelect(client);
            return "Editors = '" + q + "' OR Editors LIKE '" + c + ";*' OR Editors LIKE '*;" + c + "' OR Editors LIKE '*;" + c + ";*'";
        }
    }
}
