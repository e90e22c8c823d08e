using System;
using System.Windows.Forms;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    /// <summary>
    /// Finds text in the main window's script box: each Find Next selects the next match after the
    /// caret, wrapping to the start once. Closing only hides the dialog, so it keeps its text.
    /// </summary>
    public class DlgFind : Form
    {
        protected readonly TorsionalVibrationTool _tool;
        protected readonly TextBox txtFind = new TextBox { Left = 90, Top = 12, Width = 200 };
        protected readonly CheckBox chkMatchCase = new CheckBox { Text = "Match case", Left = 12, Top = 70, AutoSize = true };
        protected readonly Button btnFindNext = new Button { Text = "Find Next", Left = 300, Top = 10, Width = 90 };

        public DlgFind(TorsionalVibrationTool tool)
        {
            _tool = tool;
            Text = "Find";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ClientSize = new System.Drawing.Size(400, 100);
            Controls.Add(new Label { Text = "Find what:", Left = 12, Top = 15, AutoSize = true });
            Controls.Add(txtFind);
            Controls.Add(chkMatchCase);
            Controls.Add(btnFindNext);
            btnFindNext.Click += (s, e) => FindNext();
            AcceptButton = btnFindNext;
            FormClosing += (s, e) =>
            {
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    e.Cancel = true;
                    Hide();
                }
            };
        }

        protected RichTextBox Script
        {
            get { return _tool.TextBoxJavaScriptInput; }
        }

        /// <summary>Selects the next match; false when the text occurs nowhere.</summary>
        protected bool FindNext()
        {
            if (txtFind.Text.Length == 0)
                return false;
            RichTextBoxFinds options = chkMatchCase.Checked ? RichTextBoxFinds.MatchCase : RichTextBoxFinds.None;
            int start = Script.SelectionStart + Script.SelectionLength;
            int index = start < Script.TextLength ? Script.Find(txtFind.Text, start, options) : -1;
            if (index < 0)
                index = Script.Find(txtFind.Text, 0, options);
            if (index < 0)
            {
                MessageBox.Show(this, "Cannot find \"" + txtFind.Text + "\".", Text);
                return false;
            }
            Script.Focus();
            return true;
        }
    }
}
