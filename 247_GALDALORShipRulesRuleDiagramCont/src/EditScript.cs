using System;
using System.Windows.Controls;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// The script editor the task, rule and data-type editors embed: holds the script text and
    /// whether it was edited since InitEditor or since IsModified was last cleared.
    /// </summary>
    public class EditScript : UserControl, IDisposable
    {
        readonly TextBox _text = new TextBox { AcceptsReturn = true, AcceptsTab = true, FontFamily = new System.Windows.Media.FontFamily("Consolas") };

        public EditScript()
        {
            Content = _text;
            _text.TextChanged += (s, e) => IsModified = true;
        }

        /// <summary>
        /// Editor windows open at once; the main control asks before closing while any is open.
        /// </summary>
        public static int WindowCount;

        public bool IsModified { get; set; }

        public bool LowerMenuVisible { get; set; }

        public AutoCompletionUtil AutoCompletion { get; private set; }

        public void InitEditor(string script, AutoCompletionUtil autoCompletion = null)
        {
            AutoCompletion = autoCompletion;
            _text.Text = script ?? "";
            IsModified = false;
        }

        public string GetText()
        {
            return _text.Text;
        }

        public void Dispose()
        {
            AutoCompletion = null;
        }
    }
}
