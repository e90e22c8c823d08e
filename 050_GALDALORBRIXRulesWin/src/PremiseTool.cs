/*
 * A read-only text view of one premise. Callers set Premise or Rule and then call UpdateView,
 * since setting the properties does not refresh the text. The view shows the predicate's comment
 * line, if it has one, above its full text.
 */
using System.Windows.Forms;
using GALDALOR.BRIX.Rules.Design;

namespace GALDALOR.BRIX.Rules.Win
{
    /// <summary>
    /// Shows the premise of a rule, or of a table premise when Premise is set, as its full text and
    /// comment.
    /// </summary>
    public class PremiseTool : UserControl
    {
        private readonly TextBox _textBoxPremise = new TextBox();

        public event UserInteractionEventHandler UserInteractionEvent;

        public PremiseTool()
        {
            _textBoxPremise.Multiline = true;
            _textBoxPremise.ReadOnly = true;
            _textBoxPremise.ScrollBars = ScrollBars.Vertical;
            _textBoxPremise.Dock = DockStyle.Fill;
            Controls.Add(_textBoxPremise);
        }

        public Rule Rule { get; set; }
        public Rulebase Rulebase { get; set; }
        public Premise Premise { get; set; }

        public void UpdateView()
        {
            // Premise wins when both are set, and with neither set the box is cleared to empty
            // text.
            IPredicate predicate = (Premise != null) ? Premise.Predicate : (Rule != null ? Rule.Premise : null);
            string text = string.Empty;
            if (predicate != null)
            {
                // FullText builds into the ref string, which starts out empty.
                predicate.FullText(ref text);
                if (!string.IsNullOrEmpty(predicate.Comment))
                    text = "// " + predicate.Comment + System.Environment.NewLine + text;
            }
            _textBoxPremise.Text = text;
        }
    }
}
