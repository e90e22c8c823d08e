/*
 * Lets the user choose a local SQLite database file when the database of the current mode cannot
 * be found. ShowDlg returns without showing anything when it exists. Otherwise OK builds a
 * connection string from the chosen path and tries it. Only when the connection succeeds are
 * Sqlite and the path written to configuration. Cancel leaves configuration untouched.
 */
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.BL;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    /// <summary>
    /// Asks for the local database file when the configured database cannot be reached; the file
    /// is created when missing and stored as the Sqlite data source.
    /// </summary>
    public class frmConfiguration : Form
    {
        private readonly TextBox _file = new TextBox { Location = new Point(100, 12), Width = 220 };

        public static void ShowDlg()
        {
            if (Utility.IsDatabaseExisted(ObjectContainer.CurrentMode))
                return;
            // The dialog result is not returned; callers see the outcome only through the stored
            // configuration.
            using (var f = new frmConfiguration())
                f.ShowDialog();
        }

        private frmConfiguration()
        {
            Text = "Configuration";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(412, 80);
            var browse = new Button { Text = "Browse...", Location = new Point(326, 11), Width = 74 };
            browse.Click += (s, e) =>
            {
                // With no overwrite prompt, an existing file can be chosen to be opened, and a new
                // name gives a file to be created.
                using (var dlg = new SaveFileDialog { Filter = "Database (*.db)|*.db|All files (*.*)|*.*", OverwritePrompt = false })
                    if (dlg.ShowDialog(this) == DialogResult.OK)
                        _file.Text = dlg.FileName;
            };
            var ok = new Button { Text = "OK", Location = new Point(236, 46) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(320, 46), Width = 80 };
            ok.Click += (s, e) =>
            {
                // FailIfMissing=false lets the connection create the file when it does not exist.
                var connectionString = $"Data Source={_file.Text};Version=3;Pooling=true;FailIfMissing=false";
                // The blank check runs first, so a path of only spaces is rejected without trying
                // to connect.
                if (_file.Text.Trim().Length == 0 || !Sqlite.Utility.TryConnect(connectionString))
                {
                    MessageBox.Show("The database cannot be opened or created.", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // Configuration changes only after a connection has succeeded; the type is set
                // first and the connection string written second.
                ConfigurationHelper.SetDataSourceType(DataSourceType.Sqlite);
                ConfigurationHelper.WriteSqliteConnectionString(_file.Text);
                DialogResult = DialogResult.OK;
            };
            Controls.AddRange(new Control[] { new Label { Text = "Database:", Location = new Point(12, 15), AutoSize = true }, _file, browse, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            CellStyles.FormatDialog(this);
        }
    }
}
