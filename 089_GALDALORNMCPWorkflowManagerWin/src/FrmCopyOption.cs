using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    /// <summary>
    /// What to do with calculations whose names the destination already has.
    /// </summary>
    public enum CopyOption
    {
        Cancel,
        Replace,
        Rename
    }

    /// <summary>
    /// Asks whether copied calculations whose names already stand in the destination replace the
    /// existing ones or are added under a new name. Closing the form cancels.
    /// </summary>
    public class FrmCopyOption : Form
    {
        public FrmCopyOption()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(412, 90);
            var replace = new Button { Text = "Replace", Location = new Point(152, 56) };
            var rename = new Button { Text = "Rename", Location = new Point(236, 56) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(320, 56), Width = 80 };
            replace.Click += (s, e) => { SelectedOption = CopyOption.Replace; DialogResult = DialogResult.OK; };
            rename.Click += (s, e) => { SelectedOption = CopyOption.Rename; DialogResult = DialogResult.OK; };
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Some calculations already exist in the destination. Replace them, or copy them under new names?", Location = new Point(12, 12), Size = new Size(388, 36) },
                replace, rename, cancel
            });
            CancelButton = cancel;
            CellStyles.FormatDialog(this);
        }

        public CopyOption SelectedOption { get; private set; } = CopyOption.Cancel;
    }
}
