/*
 * Builds one HTML page that covers every rulebase and saves it where the user chooses. The button
 * click asks for a target file first. If the registry reports that not all rulebases are loaded,
 * it loads them. It then hands the rulebase collection to BuildReport and writes the returned text
 * to the file in one call. BuildReport is static and touches no control, so it can run on any
 * rulebase sequence without the tool.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Rules.Win
{
    /// <summary>
    /// Writes an HTML report of the project's rulebases: for each rule its name, consequent, premise
    /// and description.
    /// </summary>
    public class ReportTool : UserControl
    {
        private readonly Registry _registry;

        public ReportTool()
        {
            _registry = Registry.GetInstance();
            Button generate = new Button { Text = "Generate report...", AutoSize = true, Location = new System.Drawing.Point(8, 8) };
            generate.Click += generate_Click;
            Controls.Add(generate);
        }

        private void generate_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog { Filter = "HTML files|*.html", FileName = "RulesReport.html" })
            {
                // Cancelling returns before any rulebase is loaded, so an aborted report costs no
                // loading.
                if (dlg.ShowDialog() != DialogResult.OK)
                    return;
                if (!_registry.AllRulebasesLoaded())
                    _registry.LoadAllRulebases();
                File.WriteAllText(dlg.FileName, BuildReport(_registry.RulebaseManager.Rulebases.Values));
            }
        }

        public static string BuildReport(IEnumerable<Rulebase> rulebases)
        {
            StringBuilder html = new StringBuilder("<html><body>");
            foreach (Rulebase rulebase in rulebases)
            {
                html.AppendFormat("<h1>Rulebase {0}</h1><table border=\"1\"><tr><th>Rule</th><th>Consequent</th><th>Premise</th><th>Description</th></tr>", WebUtility.HtmlEncode(rulebase.DisplayName));
                foreach (Rule rule in rulebase.Rules)
                {
                    // A rule without a premise gets an empty Premise cell instead of a failure.
                    // FullText fills the string through the ref argument.
                    string premise = string.Empty;
                    if (rule.Premise != null)
                        rule.Premise.FullText(ref premise);
                    html.AppendFormat("<tr><td>{0}</td><td>{1}</td><td>{2}</td><td>{3}</td></tr>", WebUtility.HtmlEncode(rule.RuleName),
                        WebUtility.HtmlEncode(rule.ConsequentDisplayString), WebUtility.HtmlEncode(premise), WebUtility.HtmlEncode(rule.Description));
                }
                html.Append("</table>");
            }
            return html.Append("</body></html>").ToString();
        }
    }
}
