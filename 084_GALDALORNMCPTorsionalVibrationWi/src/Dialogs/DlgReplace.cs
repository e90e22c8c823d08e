/*
 * Adds a replacement box and two buttons to the find dialog it derives from. They work on the
 * Script box, txtFind and chkMatchCase that it inherits. Both Replace and Replace All follow the
 * match-case box, but in different ways: Replace compares strings, and Replace All passes find
 * options.
 */
using System.Windows.Forms;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Dialogs
{
    /// <summary>
    /// Find and replace in the main window's script box: Replace swaps the selected match and finds
    /// the next one, Replace All swaps every occurrence.
    /// </summary>
    public class DlgReplace : DlgFind
    {
        private readonly TextBox txtReplace = new TextBox { Left = 90, Top = 40, Width = 200 };
        private readonly Button btnReplace = new Button { Text = "Replace", Left = 300, Top = 38, Width = 90 };
        private readonly Button btnReplaceAll = new Button { Text = "Replace All", Left = 300, Top = 66, Width = 90 };

        public DlgReplace(TorsionalVibrationTool tool)
            : base(tool)
        {
            Text = "Replace";
            Controls.Add(new Label { Text = "Replace with:", Left = 12, Top = 43, AutoSize = true });
            Controls.Add(txtReplace);
            Controls.Add(btnReplace);
            Controls.Add(btnReplaceAll);
            btnReplace.Click += (s, e) => Replace();
            btnReplaceAll.Click += (s, e) => ReplaceAll();
        }

        private void Replace()
        {
            // With match case off, a selected "Abc" and a search for "abc" count as equal.
            System.StringComparison comparison = chkMatchCase.Checked ? System.StringComparison.Ordinal : System.StringComparison.OrdinalIgnoreCase;
            // Only a selection equal to the search text is replaced. Otherwise the click just
            // calls FindNext.
            if (Script.SelectionLength > 0 && string.Equals(Script.SelectedText, txtFind.Text, comparison))
                Script.SelectedText = txtReplace.Text;
            FindNext();
        }

        private void ReplaceAll()
        {
            // An empty search text leaves the script as it is.
            if (txtFind.Text.Length == 0)
                return;
            RichTextBoxFinds options = chkMatchCase.Checked ? RichTextBoxFinds.MatchCase : RichTextBoxFinds.None;
            // Find selects each match it returns, so assigning SelectedText replaces exactly that
            // match.
            int index = Script.Find(txtFind.Text, 0, options);
            while (index >= 0)
            {
                Script.SelectedText = txtReplace.Text;
                // Searching resumes after the inserted text, so a replacement that contains the
                // search text is not matched again. Example: in "abab", finding "ab" and replacing
                // it with "x" matches at 0 and then at 1, giving "xx". Next is then 2, equal to
                // the length, so the loop stops.
                int next = index + txtReplace.Text.Length;
                index = next < Script.TextLength ? Script.Find(txtFind.Text, next, options) : -1;
            }
        }
    }
}
