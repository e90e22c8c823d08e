/*
 * Shows and edits a rule's consequent and comment inside the rule editor. The owner sets Rule and
 * Consequents and then calls UpdateView, which refills the drop-down list and selects the rule's
 * current consequent. The _updating flag keeps the selection event that this causes from counting
 * as a user edit. When the user picks a consequent, it is swapped on the rule. A changed comment
 * is written when the text box is validated. Both kinds of change then raise RuleUpdated, which
 * carries no arguments.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Rules.Win
{
    /// <summary>
    /// The head of the rule editor: the rule's consequent, chosen from the rulebase's named
    /// consequents, and its comment. A change is written to the rule and reported by RuleUpdated.
    /// </summary>
    public class RuleOverviewCtrl : UserControl
    {
        public delegate void RuleUpdatedEventHandler();
        public event RuleUpdatedEventHandler RuleUpdated;

        private readonly ComboBox _comboBoxConsequent = new ComboBox();
        private readonly TextBox _textBoxComment = new TextBox();
        /// <summary>
        /// True only while UpdateView fills the controls. The selection handler returns at once
        /// while it is set.
        /// </summary>
        private bool _updating;

        public RuleOverviewCtrl()
        {
            TableLayoutPanel layout = new TableLayoutPanel();
            layout.Dock = DockStyle.Fill;
            layout.ColumnCount = 2;
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            layout.Controls.Add(new Label { Text = "Consequent", AutoSize = true }, 0, 0);
            layout.Controls.Add(_comboBoxConsequent, 1, 0);
            layout.Controls.Add(new Label { Text = "Comment", AutoSize = true }, 0, 1);
            layout.Controls.Add(_textBoxComment, 1, 1);
            _comboBoxConsequent.Dock = DockStyle.Fill;
            _comboBoxConsequent.DropDownStyle = ComboBoxStyle.DropDownList;
            _textBoxComment.Dock = DockStyle.Fill;
            _textBoxComment.Multiline = true;
            _comboBoxConsequent.SelectedIndexChanged += comboBoxConsequent_SelectedIndexChanged;
            _textBoxComment.Validated += textBoxComment_Validated;
            Controls.Add(layout);
        }

        public Rule Rule { get; set; }
        public List<NamedConsequent> Consequents { get; set; }

        public void UpdateView()
        {
            _updating = true;
            _comboBoxConsequent.Items.Clear();
            if (Consequents != null)
            {
                foreach (NamedConsequent consequent in Consequents)
                    _comboBoxConsequent.Items.Add(consequent);
            }
            if (Rule != null)
            {
                // If Rule.Consequent is not found among the listed items, the list is left with no
                // selection.
                _comboBoxConsequent.SelectedItem = Rule.Consequent;
                _textBoxComment.Text = Rule.Comment;
            }
            _updating = false;
        }

        private void comboBoxConsequent_SelectedIndexChanged(object sender, EventArgs e)
        {
            NamedConsequent selected = _comboBoxConsequent.SelectedItem as NamedConsequent;
            if (_updating || Rule == null || selected == null || selected == Rule.Consequent)
                return;
            // The current consequent, if there is one, is removed by its MangledName before the
            // chosen one is added. Picking the consequent that is already set returns earlier and
            // changes nothing.
            if (Rule.Consequent != null)
                Rule.RemoveNamedConsequent(Rule.Consequent.MangledName);
            Rule.AddNamedConsequent(selected);
            OnRuleUpdated();
        }

        private void textBoxComment_Validated(object sender, EventArgs e)
        {
            // Validated fires when focus leaves the box. The comparison keeps a visit with no
            // typing from raising RuleUpdated.
            if (Rule != null && Rule.Comment != _textBoxComment.Text)
            {
                Rule.Comment = _textBoxComment.Text;
                OnRuleUpdated();
            }
        }

        private void OnRuleUpdated()
        {
            if (RuleUpdated != null)
                RuleUpdated();
        }
    }
}
