/*
 * Shows and edits two user settings that control crankshaft import: match operating conditions by
 * order or by name, and whether to ask when they differ. The check boxes start from the stored
 * settings. The OK handler writes them back and calls Save, so Cancel leaves the stored values
 * unchanged. OK carries DialogResult.OK, so the dialog closes after the handler runs.
 */
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using Settings = GALDALOR.NMCP.ShaftAlignment.Win.Properties.Settings;

namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    /// <summary>
    /// How an imported crankshaft's operating conditions are matched to the model's: by their
    /// order (else by name), and whether to ask again when they differ. OK keeps the choice in the
    /// user settings.
    /// </summary>
    public class DlgMatchOperatingConditionSetting : Form
    {
        private readonly CheckBox _matchByIndex = new CheckBox { Text = "Match operating conditions by their order (else by name)", Location = new Point(12, 14), AutoSize = true };
        private readonly CheckBox _showOnImport = new CheckBox { Text = "Ask when the operating conditions differ on import", Location = new Point(12, 40), AutoSize = true };

        public DlgMatchOperatingConditionSetting()
        {
            Text = "Match operating condition setting";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 110);
            _matchByIndex.Checked = Settings.Default.AcceptConditionMatchSettings;
            _showOnImport.Checked = Settings.Default.ShowCrankshaftImport;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(204, 74) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(288, 74), Width = 80 };
            // Runs before the dialog closes with OK. Save persists both user-scoped values for
            // later sessions.
            ok.Click += (s, e) =>
            {
                Settings.Default.AcceptConditionMatchSettings = _matchByIndex.Checked;
                Settings.Default.ShowCrankshaftImport = _showOnImport.Checked;
                Settings.Default.Save();
            };
            Controls.AddRange(new Control[] { _matchByIndex, _showOnImport, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
            CellStyles.FormatDialog(this);
        }
    }
}
