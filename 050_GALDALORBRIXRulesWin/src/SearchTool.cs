/*
 * Lists the loaded rules for which a parsed query is true, keeping each found Rule in its list
 * item's Tag. Double-click and Show in Diagram read those tags back and raise
 * UserInteractionEvent, with "Rule" and one rule or "RuleSelectionDiagram" and all listed rules.
 * Query history comes from the Registry when the control is built, and a query is stored there
 * only after a search succeeds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.Win
{
    /// <summary>
    /// Finds the loaded rules for which a query expression is true. The query names the rule under
    /// test "rule", e.g. ?rule.Consequent.Name == "Discount" (a leading '?' is dropped). A double-click
    /// opens the rule; Show in Diagram sends the found rules to the diagram.
    /// </summary>
    public class SearchTool : UserControl
    {
        private readonly ComboBox _comboBoxQuery = new ComboBox();
        private readonly ListView _listViewResults = new ListView();
        private readonly Label _labelStatus = new Label();
        private readonly Registry _registry;

        public event UserInteractionEventHandler UserInteractionEvent;

        public SearchTool()
        {
            _registry = Registry.GetInstance();
            Button search = new Button { Text = "Search", Dock = DockStyle.Right };
            Button diagram = new Button { Text = "Show in Diagram", Dock = DockStyle.Right, AutoSize = true };
            Panel top = new Panel { Dock = DockStyle.Top, Height = 26 };
            _comboBoxQuery.Dock = DockStyle.Fill;
            // The dropdown is filled only here, so queries stored later appear in it only when a
            // new SearchTool is built.
            _comboBoxQuery.Items.AddRange(_registry.GetStoredSearchStrings());
            top.Controls.Add(_comboBoxQuery);
            top.Controls.Add(search);
            top.Controls.Add(diagram);
            _labelStatus.Dock = DockStyle.Bottom;
            _listViewResults.Dock = DockStyle.Fill;
            _listViewResults.View = View.Details;
            _listViewResults.FullRowSelect = true;
            _listViewResults.Columns.Add("Rule", 250);
            _listViewResults.Columns.Add("Rulebase", 250);
            // The Fill list is added before the Top panel and Bottom label so that they claim
            // their edges first and the list takes the rest.
            Controls.Add(_listViewResults);
            Controls.Add(top);
            Controls.Add(_labelStatus);
            search.Click += delegate { PerformSearch(_comboBoxQuery.Text); };
            diagram.Click += diagram_Click;
            _listViewResults.DoubleClick += listViewResults_DoubleClick;
        }

        /// <summary>
        /// Evaluates the query for every rule of every loaded rulebase and lists the matches. A query
        /// that does not parse, or throws for a rule, is reported in the status line.
        /// </summary>
        public void PerformSearch(string query)
        {
            // Writing the query back lets a search started from code show its text in the box.
            _comboBoxQuery.Text = query;
            // The list is cleared before the try, so a failed search leaves it empty rather than
            // showing old results.
            _listViewResults.Items.Clear();
            // All leading '?' go after trimming, e.g. "  ?rule.Name == x" becomes "rule.Name ==
            // x".
            string expression = query.Trim().TrimStart('?');
            try
            {
                List<Rule> found = FindRules(expression);
                foreach (Rule rule in found)
                {
                    ListViewItem item = new ListViewItem(new[] { rule.RuleName, rule.Rulebase.DisplayName });
                    item.Tag = rule;
                    _listViewResults.Items.Add(item);
                }
                _labelStatus.Text = found.Count + " rule(s) found";
                // The raw query, with any '?', is stored, and only when parsing and every
                // evaluation succeeded.
                _registry.UpdateStoredSearchStrings(query);
            }
            catch (Exception ex)
            {
                _labelStatus.Text = "Search failed: " + ex.Message;
            }
        }

        /// <summary>
        /// The loaded rules for which the expression evaluates to true.
        /// </summary>
        public List<Rule> FindRules(string expression)
        {
            ExpressionParser parser = new ExpressionParser();
            // Parsing happens once, before any rule; a parse error throws out to PerformSearch's
            // catch.
            parser.Parse(expression);
            List<Rule> found = new List<Rule>();
            foreach (Rulebase rulebase in _registry.RulebaseManager.Rulebases.Values)
            {
                foreach (Rule rule in rulebase.Rules)
                {
                    // Each rule gets a fresh context, so no binding carries over between rules.
                    Context context = new Context();
                    context.BindVariable("rule", rule);
                    // Only a boolean true counts; null or any other result skips the rule without
                    // an error.
                    if (Equals(parser.Evaluate(context), true))
                        found.Add(rule);
                }
            }
            return found;
        }

        /// <summary>
        /// With selectedOnly false, every listed rule is returned, in list order.
        /// </summary>
        private List<Rule> ResultRules(bool selectedOnly)
        {
            List<Rule> rules = new List<Rule>();
            foreach (ListViewItem item in _listViewResults.Items)
            {
                if (!selectedOnly || item.Selected)
                    rules.Add((Rule)item.Tag);
            }
            return rules;
        }

        private void listViewResults_DoubleClick(object sender, EventArgs e)
        {
            List<Rule> rules = ResultRules(true);
            // With several rows selected, only the first in list order is opened.
            if (rules.Count > 0)
                OnUserInteraction(new InteractionEventArgs("Rule", rules[0]));
        }

        private void diagram_Click(object sender, EventArgs e)
        {
            List<Rule> rules = ResultRules(false);
            if (rules.Count > 0)
                OnUserInteraction(new InteractionEventArgs("RuleSelectionDiagram", rules));
        }

        private void OnUserInteraction(InteractionEventArgs args)
        {
            // Without a subscriber the interaction is dropped.
            if (UserInteractionEvent != null)
                UserInteractionEvent(args);
        }
    }
}
