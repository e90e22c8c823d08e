/*
 * Lets the user edit the unit, decimals and scientific flag of each unit setting in a grid bound
 * to a list from UnitSettingMgr. The constructor binds the list sorted by name. After each
 * binding, the units column's drop-downs are filled from each row's quantities, and a chosen unit
 * is written back to that row's setting. OK hands the bound list to UnitSettingMgr.Save, while Set
 * default rebinds the grid to the default settings.
 */
namespace GALDALOR.NMCP.ShaftAlignment.Win
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Windows.Forms;
  using GALDALOR.Brix.Units;
  using GALDALOR.NMCP.Common.Unit;
  using GALDALOR.NMCP.Common.Win;

  /// <summary>
  /// Dialog for changing unit settings. 
  /// </summary>
  public partial class DlgUnitSettings : Form
  {
    public DlgUnitSettings()
    {
      InitializeComponent();
      CellStyles.FormatDialog(this, true, true);
      NMCPDataGridView.FormatDataGridView(this.dgvUnitSettings, false, true, true);
      List<UnitSetting> settings = UnitSettingMgr.GetCopiedUnitSettings().Items;
      settings.Sort((UnitSetting t1, UnitSetting t2) =>
      {
        // String CompareTo is culture-sensitive, so the order follows the current culture's rules
        // for names.
        return t1.Name.CompareTo(t2.Name);
      });
      unitSettingBindingSource.DataSource = settings;
    }

    // Called after the unitSettingBindingSource has been updated which is when we can safely update the combo boxes
    // which contain the units
    private void dgvUnitSettings_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
    {
      IList<UnitSetting> settings = this.unitSettingBindingSource.DataSource as IList<UnitSetting>;
      if (settings == null)
      {
        return;
      }

      // Row i is taken to show settings[i]. Names already in a combo's items are not added again,
      // so repeated bindings keep each list free of duplicates.
      for (int i = 0; i < this.dgvUnitSettings.Rows.Count; ++i)
      {
        // The units column is the second one
        DataGridViewComboBoxCell combo = this.dgvUnitSettings.Rows[i].Cells[1] as DataGridViewComboBoxCell;
        if (combo == null || settings[i].Quantities == null)
        {
          continue;
        }

        foreach (Quantity quantity in settings[i].Quantities)
        {
          string unitName = UnitLookupCache.GetUnitName(quantity);
          if (!combo.Items.Contains(unitName))
          {
            combo.Items.Add(unitName);
          }
        }
      }
    }

    private void dgvUnitSettings_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      // The units column is the second one
      if (e.ColumnIndex != 1)
      {
        return;
      }

      if (e.RowIndex < 0)
      {
        return;
      }

      DataGridViewComboBoxCell comboBox =
        this.dgvUnitSettings.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewComboBoxCell;
      if (comboBox == null)
      {
        return;
      }

      string value = comboBox.Value as string;
      if (string.IsNullOrEmpty(value))
      {
        return;
      }

      IList<UnitSetting> settings = this.unitSettingBindingSource.DataSource as IList<UnitSetting>;
      if (settings == null)
      {
        return;
      }

      // The chosen name is stored only if it matches the unit name of one of the row's quantities;
      // any other text leaves Units unchanged.
      foreach (Quantity quantity in settings[e.RowIndex].Quantities)
      {
        if (value == UnitLookupCache.GetUnitName(quantity))
        {
          settings[e.RowIndex].Units = value;
        }
      }
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      List<UnitSetting> settings = this.unitSettingBindingSource.DataSource as List<UnitSetting>;
      if (settings == null)
        return;
      UnitSettingMgr.Save(settings);
    }

    private void btnSetDefault_Click(object sender, EventArgs e)
    {
      UnitSettings unitSettings = UnitSettingMgr.GetDefaultUnitSettings();
      // The default list is bound unsorted, and replacing the data source raises
      // DataBindingComplete again, which fills the unit drop-downs for the new rows.
      this.unitSettingBindingSource.DataSource = unitSettings.Items;
      this.Refresh();
    }
  }
}
