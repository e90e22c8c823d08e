/*
 * Edits a sort order of up to three columns for a data grid and turns it into a text sort
 * expression such as "Name ASC, Date DESC". A caller sets DataGridTableStyle and may set
 * SortExpression before the tool is entered. EnterTool then calls BindData, which fills the three
 * column lists from the table style and loads the saved expression into the combo boxes. Reading
 * SortExpression afterwards rebuilds the text from the current selections rather than returning
 * the stored value. BeforeLeave runs ValidateInput unless the parent dialog is being cancelled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Assetta;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
  public partial class ConfigureColumnSortTool : SimpleToolBase
  {
    public ConfigureColumnSortTool()
    {
      InitializeComponent();
    }

    public DataGridTableStyle DataGridTableStyle
    {
      get { return _dataGridTableStyle; }
      set { _dataGridTableStyle = value; }
    }

    /// <summary>
    /// The getter builds its text from the combo boxes; only BindData reads the value given to the
    /// setter. For example, "Name"/Ascending, a blank second row and "Date"/Descending give "Name
    /// ASC, " + "" + "Date DESC, ". The trailing ", " is then cut, leaving "Name ASC, Date DESC".
    /// </summary>
    public string SortExpression
    {
      get
      {
        string result = string.Empty;

        result += GetSortExpressionForComboBoxes(comboBoxSortCriteria1, comboBoxSortDirection1);
        result += GetSortExpressionForComboBoxes(comboBoxSortCriteria2, comboBoxSortDirection2);
        result += GetSortExpressionForComboBoxes(comboBoxSortCriteria3, comboBoxSortDirection3);

        if (result.EndsWith(", "))
          result = result.Substring(0, result.Length - ", ".Length);

        return result;
      }
      set
      {
        _sortExpression = value;
      }
    }

    public override void EnterTool()
    {
      base.EnterTool();

      BindData();
    }

    public override bool BeforeLeave()
    {
      bool result = base.BeforeLeave();

      // Only validates when the base class allows leaving the tool.
      if (result)
      {
        // Cancelling the dialog skips validation, so an incomplete sort setting never stops the
        // user from cancelling.
        if (ParentForm != null && ParentForm.DialogResult == DialogResult.Cancel)
          return result;

        string message;
        result = ValidateInput(out message);

        if (!result)
          MessageBox.Show("Validation failed: " + message, "Validation Failed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }

      return result;
    }

    private void BindData()
    {
      // Without a table style the lists are not refilled, but any stored sort expression is still
      // applied below.
      if (_dataGridTableStyle != null)
      {
        List<DataGridColumnStyle> sourceList = new List<DataGridColumnStyle>();
        // The blank _nullSelection entry comes first and means "no sort on this row"; every check
        // compares against it by reference.
        sourceList.Add(_nullSelection);

        foreach (DataGridColumnStyle dataGridColumn in _dataGridTableStyle.GridColumnStyles)
        {
          // Columns with no header text are left out because they would show as empty entries.
          if (!string.IsNullOrEmpty(dataGridColumn.HeaderText))
            sourceList.Add(dataGridColumn);
        }

        // Each combo box gets its own copy of the list. Binding the same list object to all three
        // would make them share one CurrencyManager, so picking a column in one box would change
        // the others.
        List<DataGridColumnStyle> targetList2 = new List<DataGridColumnStyle>(sourceList);
        List<DataGridColumnStyle> targetList3 = new List<DataGridColumnStyle>(sourceList);

        comboBoxSortCriteria1.DataSource = sourceList;
        comboBoxSortCriteria2.DataSource = targetList2;
        comboBoxSortCriteria3.DataSource = targetList3;

        comboBoxSortCriteria1.DisplayMember = "HeaderText";
        comboBoxSortCriteria2.DisplayMember = "HeaderText";
        comboBoxSortCriteria3.DisplayMember = "HeaderText";

        comboBoxSortCriteria1.ValueMember = "MappingName";
        comboBoxSortCriteria2.ValueMember = "MappingName";
        comboBoxSortCriteria3.ValueMember = "MappingName";

        // Every row starts at the blank entry with no direction before the saved expression is
        // applied.
        comboBoxSortCriteria1.SelectedItem = _nullSelection;
        comboBoxSortCriteria2.SelectedItem = _nullSelection;
        comboBoxSortCriteria3.SelectedItem = _nullSelection;

        comboBoxSortDirection1.SelectedItem = null;
        comboBoxSortDirection2.SelectedItem = null;
        comboBoxSortDirection3.SelectedItem = null;
      }

      if (!string.IsNullOrEmpty(_sortExpression))
      {
        // Only the first three comma-separated parts are used; any further parts are ignored.
        string[] sortProperties = _sortExpression.Split(',');

        if (sortProperties.Length > 0)
          SetSortExpressionOnComboBoxes(sortProperties[0], comboBoxSortCriteria1, comboBoxSortDirection1);

        if (sortProperties.Length > 1)
          SetSortExpressionOnComboBoxes(sortProperties[1], comboBoxSortCriteria2, comboBoxSortDirection2);

        if (sortProperties.Length > 2)
          SetSortExpressionOnComboBoxes(sortProperties[2], comboBoxSortCriteria3, comboBoxSortDirection3);
      }
    }

    private bool ValidateInput(out string message)
    {
      bool result = true;
      message = string.Empty;

      // A row counts as filled only when its column is neither null nor the blank entry; a filled
      // row with no direction fails validation.
      if (comboBoxSortCriteria1.SelectedItem != null && comboBoxSortCriteria1.SelectedItem != _nullSelection && comboBoxSortDirection1.SelectedItem == null)
      {
        result = false;
        // Each failure adds a new line, so the message starts with a line break and lists one line
        // per incomplete row.
        message = message + Environment.NewLine + "Please select a sort direction for sort criteria '" + (comboBoxSortCriteria1.SelectedItem as DataGridColumnStyle).HeaderText + "'";
      }

      if (comboBoxSortCriteria2.SelectedItem != null && comboBoxSortCriteria2.SelectedItem != _nullSelection && comboBoxSortDirection2.SelectedItem == null)
      {
        result = false;
        message = message + Environment.NewLine + "Please select a sort direction for sort criteria '" + (comboBoxSortCriteria2.SelectedItem as DataGridColumnStyle).HeaderText + "'";
      }

      if (comboBoxSortCriteria3.SelectedItem != null && comboBoxSortCriteria3.SelectedItem != _nullSelection && comboBoxSortDirection3.SelectedItem == null)
      {
        result = false;
        message = message + Environment.NewLine + "Please select a sort direction for sort criteria '" + (comboBoxSortCriteria3.SelectedItem as DataGridColumnStyle).HeaderText + "'";
      }

      return result;
    }

    private string GetSortExpressionForComboBoxes(ComboBox cbSortCriteria, ComboBox cbSortDirection)
    {
      string result = string.Empty;

      // A row with no column or the blank entry adds nothing, so blank rows drop out of the joined
      // expression.
      if (cbSortCriteria.SelectedItem != null && cbSortCriteria.SelectedItem != _nullSelection)
      {
        result += (cbSortCriteria.SelectedItem as DataGridColumnStyle).MappingName;

        // The direction text must match the items added in the designer exactly, or no ASC/DESC
        // keyword is appended.
        if ((string)cbSortDirection.SelectedItem == "Ascending")
          result += " ASC, ";
        else if ((string)cbSortDirection.SelectedItem == "Descending")
          result += " DESC, ";
      }

      return result;
    }

    /// <summary>
    /// Parses one part of a sort expression into a row's selections. For example, " [Order Date]
    /// DESC" is trimmed to "[Order Date] DESC", loses "DESC" to become "[Order Date]" with
    /// Descending, and then loses its brackets to give "Order Date". A part with no direction
    /// keyword defaults to Ascending.
    /// </summary>
    private void SetSortExpressionOnComboBoxes(string sortExpression, ComboBox cbSortCriteria, ComboBox cbSortDirection)
    {
      string trimmedExpression = sortExpression.Trim();
      string direction = string.Empty;

      if (trimmedExpression.EndsWith("ASC"))
      {
        trimmedExpression = trimmedExpression.Substring(0, trimmedExpression.Length - "ASC".Length).Trim();
        direction = "Ascending";
      }
      else if (trimmedExpression.EndsWith("DESC"))
      {
        trimmedExpression = trimmedExpression.Substring(0, trimmedExpression.Length - "DESC".Length).Trim();
        direction = "Descending";
      }
      else
      {
        direction = "Ascending";
      }

      if (trimmedExpression.StartsWith("[") && trimmedExpression.EndsWith("]"))
        trimmedExpression = trimmedExpression.Substring(1, trimmedExpression.Length - 2);

      // The column is looked up by MappingName through ValueMember.
      cbSortCriteria.SelectedValue = trimmedExpression;
      // The direction is set only after the column, because the SelectedIndexChanged handler
      // resets the direction to Ascending when the column changes. It is also skipped when no item
      // matched.
      if (cbSortCriteria.SelectedItem != null)
        cbSortDirection.SelectedItem = direction;
    }

    /// <summary>
    /// Choosing a column defaults its direction to Ascending, and going back to the blank entry
    /// clears the direction. This keeps each row's two boxes consistent. The other two rows repeat
    /// this rule.
    /// </summary>
    private void comboBoxSortCriteria1_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (comboBoxSortCriteria1.SelectedItem != null && comboBoxSortCriteria1.SelectedItem != _nullSelection)
        comboBoxSortDirection1.SelectedItem = "Ascending";
      else
        comboBoxSortDirection1.SelectedItem = null;
    }

    private void comboBoxSortCriteria2_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (comboBoxSortCriteria2.SelectedItem != null && comboBoxSortCriteria2.SelectedItem != _nullSelection)
        comboBoxSortDirection2.SelectedItem = "Ascending";
      else
        comboBoxSortDirection2.SelectedItem = null;
    }

    private void comboBoxSortCriteria3_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (comboBoxSortCriteria3.SelectedItem != null && comboBoxSortCriteria3.SelectedItem != _nullSelection)
        comboBoxSortDirection3.SelectedItem = "Ascending";
      else
        comboBoxSortDirection3.SelectedItem = null;
    }

    private DataGridTableStyle _dataGridTableStyle = null;
    /// <summary>
    /// This is an unbound placeholder column that serves only as the "no sort" entry; it is never
    /// part of the table style.
    /// </summary>
    private DataGridColumnStyle _nullSelection = new System.Windows.Forms.DataGridTextBoxColumn();
    /// <summary>
    /// This holds the expression given to the setter until BindData applies it to the combo boxes.
    /// </summary>
    private string _sortExpression;
  }
}
