/*
 * Shows variable declarations in a three-column grid and writes the user's edits to the rule's own
 * variables back to the rule. UpdateView rebuilds the rows from Rule, then from Rulebase and Table
 * when their display flags are set. Each row keeps its Vardec in Tag, and only rule rows stay
 * editable. UpdateVariablesOwner compares each editable row with its Vardec and sends changed
 * names or types to the rule, keeping usage, visibility and comment unchanged.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using GALDALOR.BRIX.Rules.Design;

namespace GALDALOR.BRIX.Rules.Win
{
    /// <summary>
    /// Lists the variables of a rule (and of its rulebase or table when asked) with name and type; the
    /// rule's own rows can be edited and are written back by UpdateVariablesOwner.
    /// </summary>
    public class VariableDeclarationTool : UserControl
    {
        private readonly DataGridView _grid = new DataGridView();

        public VariableDeclarationTool()
        {
            _grid.Dock = DockStyle.Fill;
            _grid.AllowUserToAddRows = false;
            _grid.RowHeadersVisible = false;
            _grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _grid.Columns.Add("Name", "Name");
            _grid.Columns.Add("Type", "Type");
            _grid.Columns.Add("Owner", "Defined in");
            // The Defined in column can never be edited, even on rule rows.
            _grid.Columns[2].ReadOnly = true;
            Controls.Add(_grid);
        }

        public Rule Rule { get; set; }
        public Rulebase Rulebase { get; set; }
        public Table Table { get; set; }
        public bool DisplayRulebaseVariables { get; set; }
        public bool DisplayTableVariables { get; set; }

        public void UpdateView()
        {
            _grid.Rows.Clear();
            if (Rule != null)
                AddRows(Rule.Variables, "Rule", false);
            if (DisplayRulebaseVariables && Rulebase != null)
                AddRows(Rulebase.Variables, "Rulebase", true);
            if (DisplayTableVariables && Table != null)
                AddRows(Table.Variables.Values, "Table", true);
        }

        private void AddRows(ICollection<Vardec> variables, string owner, bool readOnly)
        {
            foreach (Vardec vardec in variables)
            {
                int index = _grid.Rows.Add(vardec.VarName, vardec.VarTypeName, owner);
                _grid.Rows[index].Tag = vardec;
                _grid.Rows[index].ReadOnly = readOnly;
            }
        }

        /// <summary>
        /// Writes renamed or retyped rule variables back to the rule.
        /// </summary>
        public void UpdateVariablesOwner()
        {
            if (Rule == null)
                return;
            // Commits a cell that is still being edited, so a value typed but not yet left is
            // included.
            _grid.EndEdit();
            foreach (DataGridViewRow row in _grid.Rows)
            {
                Vardec vardec = row.Tag as Vardec;
                string name = row.Cells[0].Value as string;
                string type = row.Cells[1].Value as string;
                // Rows from the rulebase or table are skipped, and so are rows whose name was
                // cleared. An emptied name therefore never reaches the rule.
                if (vardec == null || row.ReadOnly || string.IsNullOrEmpty(name))
                    continue;
                // The old name identifies the declaration: renaming x to y passes x first and then
                // y.
                if (name != vardec.VarName || type != vardec.VarTypeName)
                    Rule.UpdateVariableDeclaration(vardec.VarName, name, type, vardec.Usage, vardec.IsPublic, vardec.Comment);
            }
        }
    }
}
