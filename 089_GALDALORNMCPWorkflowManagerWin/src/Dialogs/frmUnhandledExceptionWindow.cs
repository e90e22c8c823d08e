using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.NMCP.WorkflowManager.Win.Dialogs
{
    /// <summary>
    /// Reports an exception nothing else handled. Continue closes with OK; Quit closes with Abort,
    /// which the caller takes as a request to shut the application down.
    /// </summary>
    public class frmUnhandledExceptionWindow : Form
    {
        private readonly TextBox txtErrorInformation;

        public frmUnhandledExceptionWindow()
        {
            Text = "Unexpected error";
            Size = new Size(640, 420);
            StartPosition = FormStartPosition.CenterScreen;

            txtErrorInformation = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill };
            var btnContinue = new Button { Text = "Continue", DialogResult = DialogResult.OK, Width = 90 };
            var btnQuit = new Button { Text = "Quit", DialogResult = DialogResult.Abort, Width = 90 };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            buttons.Controls.Add(btnQuit);
            buttons.Controls.Add(btnContinue);

            Controls.Add(txtErrorInformation);
            Controls.Add(buttons);
            AcceptButton = btnContinue;
        }

        public string ErrorInformation
        {
            get => txtErrorInformation.Text;
            set => txtErrorInformation.Text = value;
        }
    }
}
