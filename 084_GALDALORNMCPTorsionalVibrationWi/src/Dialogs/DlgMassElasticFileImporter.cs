/*
 * Lets the user pick or type the path of a script file. On Import it reads the whole file as text
 * into Content and closes with OK. Content stays null unless Import succeeds, so the caller should
 * read it only after an OK result.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    /// <summary>Picks a mass elastic script file; Content is its text for the script tab.</summary>
    public class DlgMassElasticFileImporter : Form
    {
        private readonly TextBox _path = new TextBox { Dock = DockStyle.Top };

        public string Content { get; private set; }

        public DlgMassElasticFileImporter()
        {
            var browse = new Button { Text = "Browse...", Dock = DockStyle.Top };
            // Browse only fills the path box; the file is not read until Import is pressed.
            browse.Click += (s, e) =>
            {
                using (var dlg = new OpenFileDialog { Filter = "Script files (*.js;*.txt)|*.js;*.txt|All files (*.*)|*.*" })
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        _path.Text = dlg.FileName;
                    }
                }
            };
            var ok = new Button { Text = "Import", Dock = DockStyle.Bottom };
            ok.Click += (s, e) =>
            {
                // A path that does not exist shows a message and keeps the dialog open, so the
                // user can correct it.
                if (!File.Exists(_path.Text))
                {
                    MessageBox.Show("The file does not exist.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                Content = File.ReadAllText(_path.Text);
                // Setting DialogResult closes the modal dialog.
                DialogResult = DialogResult.OK;
            };
            Controls.Add(browse);
            Controls.Add(_path);
            Controls.Add(ok);
            Text = "Import mass elastic file";
            Width = 420;
            Height = 140;
        }
    }
}
