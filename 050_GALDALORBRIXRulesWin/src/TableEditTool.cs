/*
 * Shows a rule table's premises in a details list and lets the user edit them one at a time.
 * Assigning Table refills the list with the row premises first and then the column premises, and
 * each item keeps its Premise in Tag. A double-click on a single selected item opens
 * EditPremiseForm on that premise. When the form closes with OK, the list is refilled so the shown
 * text follows the edit. SaveChanges resolves the table's path against the current project
 * directory before saving.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GALDALOR.BRIX.Rules.Design;

namespace GALDALOR.BRIX.Rules.Win
{
    /// <summary>
    /// Lists the row and column premises of a rule table with their cell range, text and expression;
    /// a double-click edits the premise in EditPremiseForm. SaveChanges writes the table file.
    /// </summary>
    public class TableEditTool : UserControl
    {
        private readonly ListView _listView = new ListView();
        private Table _table;

        public TableEditTool()
        {
            _listView.Dock = DockStyle.Fill;
            _listView.View = View.Details;
            _listView.FullRowSelect = true;
            _listView.Columns.Add("Premise", 80);
            _listView.Columns.Add("Cells", 100);
            _listView.Columns.Add("Text", 200);
            _listView.Columns.Add("Expression", 300);
            _listView.DoubleClick += listView_DoubleClick;
            Controls.Add(_listView);
        }

        public Table Table
        {
            get { return _table; }
            set
            {
                _table = value;
                UpdateView();
            }
        }

        private void UpdateView()
        {
            _listView.Items.Clear();
            if (_table == null)
                return;
            AddPremises("Row", _table.RowPremises);
            AddPremises("Column", _table.ColumnPremises);
        }

        private void AddPremises(string kind, List<Premise> premises)
        {
            foreach (Premise premise in premises)
            {
                // A premise without a predicate shows an empty Expression column. FullText fills
                // the string through the ref argument.
                string expression = string.Empty;
                if (premise.Predicate != null)
                    premise.Predicate.FullText(ref expression);
                ListViewItem item = new ListViewItem(new[] { kind, premise.CellRange.ToString(), premise.CellRange.Text, expression });
                item.Tag = premise;
                _listView.Items.Add(item);
            }
        }

        private void listView_DoubleClick(object sender, EventArgs e)
        {
            // Zero or several selected items do nothing, so the cast below always reads exactly
            // one premise.
            if (_listView.SelectedItems.Count != 1)
                return;
            using (EditPremiseForm form = new EditPremiseForm((Premise)_listView.SelectedItems[0].Tag))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                    UpdateView();
            }
        }

        /// <summary>
        /// Writes the table as XML to its file; false with the reason when that fails.
        /// </summary>
        public bool SaveChanges(out string errorMessage)
        {
            // _table must be set here. Its Path is resolved relative to the current project's
            // directory.
            string path = RuleProjectManager.AbsolutePath(Registry.GetInstance().RuleProjectManager.CurrentProject.ProjectDirectory, _table.Path);
            return _table.SaveAsXML(path, out errorMessage);
        }
    }
}
