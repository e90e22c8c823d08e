/*
 * A dialog with two text boxes, laid out by NameDialogLayout.Build with a check delegate. The
 * delegate returns null when both trimmed values are present and returns a message otherwise.
 */
using System.Windows.Forms;

namespace GALDALOR.BRIX.Rules.Win
{
    /// <summary>
    /// Asks for a project name and the folder it goes in; both are needed for OK.
    /// </summary>
    public class NewProjectDialog : Form
    {
        private readonly TextBox _textBoxName = new TextBox();
        private readonly TextBox _textBoxLocation = new TextBox();

        public NewProjectDialog()
        {
            Text = "New Project";
            NameDialogLayout.Build(this, new[] { "Project name", "Location" }, new Control[] { _textBoxName, _textBoxLocation },
                delegate { return (ProjectName.Length > 0 && ProjectLocation.Length > 0) ? null : "Enter a project name and a location."; });
        }

        public string ProjectName
        {
            // Trimming makes an entry of only spaces count as empty, so it fails the check.
            get { return _textBoxName.Text.Trim(); }
            set { _textBoxName.Text = value; }
        }

        public string ProjectLocation
        {
            get { return _textBoxLocation.Text.Trim(); }
            set { _textBoxLocation.Text = value; }
        }
    }
}
