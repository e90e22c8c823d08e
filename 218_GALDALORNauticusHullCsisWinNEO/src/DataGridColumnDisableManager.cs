using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// Held in a grid column's Tag: rules that map the column's value in a row to the names of the
    /// columns to disable, enable or make read-only in that row. A rule value "&lt;allValues&gt;" matches any
    /// value, "!v" any value but v; values are compared as text. It also tells whether the column may be
    /// multi-edited or pasted into, and which link dialog edits it.
    /// </summary>
    public class DataGridColumnDisableManager
    {
        private const string AllValues = "<allValues>";
        private readonly List<KeyValuePair<object, string[]>> _disableRules = new List<KeyValuePair<object, string[]>>();
        private readonly List<KeyValuePair<object, string[]>> _enableRules = new List<KeyValuePair<object, string[]>>();
        private readonly List<KeyValuePair<object, string[]>> _readOnlyRules = new List<KeyValuePair<object, string[]>>();

        public bool IsMultiEditable { get; set; } = true;
        public bool IsPasteAllowed { get; set; } = true;
        public LinkDlg LinkDialog { get; set; }

        public void AddDisableColumns(object[] values, params string[] columnNames) { Add(_disableRules, values, columnNames); }
        public void AddReadOnlyColumns(object[] values, params string[] columnNames) { Add(_readOnlyRules, values, columnNames); }
        public void AddEnableColumns(object[] values, params string[] columnNames) { Add(_enableRules, values, columnNames); }

        public void GetDisableColumns(object value, List<string> columnNames) { Get(_disableRules, value, columnNames); }
        public void GetEnableColumns(object value, List<string> columnNames) { Get(_enableRules, value, columnNames); }
        public void GetReadOnlyColumns(object value, List<string> columnNames) { Get(_readOnlyRules, value, columnNames); }

        private static void Add(List<KeyValuePair<object, string[]>> rules, object[] values, string[] columnNames)
        {
            foreach (object value in values)
                rules.Add(new KeyValuePair<object, string[]>(value, columnNames));
        }

        private static void Get(List<KeyValuePair<object, string[]>> rules, object value, List<string> columnNames)
        {
            string text = value?.ToString() ?? "";
            foreach (var rule in rules)
            {
                string ruleText = rule.Key?.ToString() ?? "";
                bool matches = ruleText == AllValues ||
                               (ruleText.StartsWith("!") ? ruleText.Substring(1) != text : ruleText == text);
                if (matches)
                    columnNames.AddRange(rule.Value);
            }
        }
    }
}
