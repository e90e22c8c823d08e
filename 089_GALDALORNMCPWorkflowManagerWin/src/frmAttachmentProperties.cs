/*
 * Shows an attachment's name as fixed label text and its description in an editable multiline box.
 * Each public constructor reads the name and description from either an IAttachment or an
 * ILightCalculation and then calls the private one, which builds the layout. Both buttons close
 * the dialog through their DialogResult without any checks. The caller reads the edited text from
 * Description after ShowDialog.
 */
using System.Drawing;
using System.Windows.Forms;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.Win
{
    /// <summary>
    /// Shows an attachment's name and lets its description be edited.
    /// </summary>
    public class frmAttachmentProperties : Form
    {
        private readonly TextBox _description = new TextBox { Multiline = true, Location = new Point(100, 40), Size = new Size(300, 80) };

        /// <summary>
        /// For an IAttachment, the name shown is DisplayName.
        /// </summary>
        public frmAttachmentProperties(IAttachment attachment) : this(attachment.DisplayName, attachment.Description)
        {
        }

        public frmAttachmentProperties(ILightCalculation attachment) : this(attachment.Name, attachment.Description)
        {
        }

        private frmAttachmentProperties(string name, string description)
        {
            Text = "Attachment properties";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(412, 166);
            _description.Text = description;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(236, 132) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(320, 132), Width = 80 };
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Name:", Location = new Point(12, 14), AutoSize = true },
                new Label { Text = name, Location = new Point(100, 14), AutoSize = true },
                new Label { Text = "Description:", Location = new Point(12, 43), AutoSize = true }, _description, ok, cancel
            });
            // Enter and Escape map to the OK and Cancel buttons.
            AcceptButton = ok;
            CancelButton = cancel;
            CellStyles.FormatDialog(this);
        }

        /// <summary>
        /// Returns the box's current text even when the dialog was cancelled, so callers must check
        /// the dialog result first.
        /// </summary>
        public string Description => _description.Text;
    }
}
