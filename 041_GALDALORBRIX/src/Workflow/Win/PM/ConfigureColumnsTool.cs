/*
 * Lets the user choose which grid columns to show, and in what order, through a checked list.
 * Setting DataGridTableStyle records the grid's current columns as selected, and AllColumnStyles
 * supplies every column that can be offered. EnterTool builds the list with the selected columns
 * checked first, followed by the remaining columns unchecked. The Up/Down buttons reorder items,
 * Reset replaces the selection with DefaultColumnStyles, and SelectedColumnStyles returns the
 * checked columns in their final list order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Assetta.ColumnStyles;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Workflow.Win.PM
{
  public partial class ConfigureColumnsTool : SimpleToolBase
  {
    public ConfigureColumnsTool()
    {
      InitializeComponent();

      buttonUp.Image = ResourceUtility.GetImage("Arrow Up, BRIXIcons");
      buttonDown.Image = ResourceUtility.GetImage("Arrow Down, BRIXIcons");
    }

    public List<DataGridColumnStyle> AllColumnStyles
    {
      get { return _allColumnStyles; }
      set { _allColumnStyles = value; }
    }

    public DataGridTableStyle DataGridTableStyle
    {
      get { return _dataGridTableStyle; }
      set
      {
        // This appends the table's column styles, in grid order, to the selected list without
        // clearing it first.
        _dataGridTableStyle = value;

        if (_dataGridTableStyle != null)
        {
          foreach (DataGridColumnStyle columnStyle in _dataGridTableStyle.GridColumnStyles)
            _selectedColumnStyles.Add(columnStyle);
        }
      }
    }

    public DataGridColumnStyle[] SelectedColumnStyles
    {
      get
      {
        List<DataGridColumnStyle> columnStyles = new List<DataGridColumnStyle>();

        // CheckedItems follow the list's current order, so Up/Down moves change the order of the
        // result.
        foreach (ListViewItem item in listView1.CheckedItems)
          columnStyles.Add(item.Tag as DataGridColumnStyle);

        return columnStyles.ToArray();
      }
    }

    public List<DataGridColumnStyle> DefaultColumnStyles
    {
      get { return _defaultColumnStyles; }
      set { _defaultColumnStyles = value; }
    }

    public override void EnterTool()
    {
      base.EnterTool();
      UpdateUI();
      UpdateUIState();
    }

    private void UpdateUI()
    {
      DataGridColumnStyle selectedItemStyle = null;

      // The single selected item is remembered by its column style, so the same column can be
      // selected again after the list is rebuilt.
      if (listView1.SelectedItems.Count == 1)
        selectedItemStyle = (DataGridColumnStyle)listView1.SelectedItems[0].Tag;

      listView1.Items.Clear();

      foreach (DataGridColumnStyle columnStyle in _selectedColumnStyles)
      {
        DataGridColumnStyle actualStyle = columnStyle;
        string text = actualStyle.HeaderText;

        // Image columns with no header text would show as blank rows, so they are labelled "Icon".
        if (string.IsNullOrEmpty(text) && actualStyle is ImageColumn)
          text = "Icon";

        ListViewItem item = new ListViewItem(text);
        item.Checked = true;
        item.Tag = actualStyle;

        listView1.Items.Add(item);
      }

      if (_allColumnStyles != null)
      {
        foreach (DataGridColumnStyle columnStyle in _allColumnStyles)
        {
          DataGridColumnStyle actualStyle = columnStyle;

          // Columns that are already checked are skipped, so each column appears only once.
          if (!_selectedColumnStyles.Contains(actualStyle))
          {
            string text = actualStyle.HeaderText;

            if (string.IsNullOrEmpty(text) && actualStyle is ImageColumn)
              text = "Icon";

            ListViewItem item = new ListViewItem(text);
            item.Checked = false;
            item.Tag = actualStyle;

            listView1.Items.Add(item);
          }
        }
      }

      if (selectedItemStyle != null)
      {
        foreach (ListViewItem item in listView1.Items)
        {
          if (item.Tag == selectedItemStyle)
          {
            item.Selected = true;
            break;
          }
        }
      }
    }

    private void UpdateUIState()
    {
      // For example, with five items, index 0 disables Up and index 4 disables Down. With no
      // selection the index is -1, which disables both buttons.
      int selectedIndex = listView1.SelectedIndices.Count == 1 ? listView1.SelectedIndices[0] : -1;
      buttonUp.Enabled = selectedIndex > 0;
      buttonDown.Enabled = selectedIndex >= 0 && selectedIndex < listView1.Items.Count - 1;
    }

    /// <summary>
    /// This relies on UpdateUIState enabling the button only when exactly one item is selected and
    /// it is not the first.
    /// </summary>
    private void buttonUp_Click(object sender, EventArgs e)
    {
      ListViewItem selectedItem = listView1.SelectedItems[0];
      int selectedIndex = listView1.SelectedIndices[0];
      listView1.Items.Remove(selectedItem);
      listView1.Items.Insert(selectedIndex - 1, selectedItem);
    }

    private void buttonDown_Click(object sender, EventArgs e)
    {
      ListViewItem selectedItem = listView1.SelectedItems[0];
      int selectedIndex = listView1.SelectedIndices[0];
      listView1.Items.Remove(selectedItem);
      // After the item is removed the list is one shorter, so inserting at index + 1 places it
      // after its former neighbour. For example, A,B,C with B selected becomes A,C and then A,C,B.
      listView1.Items.Insert(selectedIndex + 1, selectedItem);
    }

    private void listView1_SelectedIndexChanged(object sender, EventArgs e)
    {
      UpdateUIState();
    }

    private void listView1_SizeChanged(object sender, EventArgs e)
    {
      columnHeader1.Width = listView1.Width - 22;
    }

    private void buttonReset_Click(object sender, EventArgs e)
    {
      // Without defaults the reset does nothing; otherwise the list is rebuilt with exactly the
      // default columns checked.
      if (_defaultColumnStyles != null)
      {
        _selectedColumnStyles.Clear();
        _selectedColumnStyles.AddRange(_defaultColumnStyles);
        UpdateUI();
      }
    }

    private List<DataGridColumnStyle> _allColumnStyles = null;
    private DataGridTableStyle _dataGridTableStyle = null;
    private List<DataGridColumnStyle> _selectedColumnStyles = new List<DataGridColumnStyle>();
    private List<DataGridColumnStyle> _defaultColumnStyles = new List<DataGridColumnStyle>();
  }
}
