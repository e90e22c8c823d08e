/*
 * Shows a dialog for creating or moving a shaft element: the read-only upper box shows the old
 * position and the lower box takes the new one. Whenever the new box loses focus, the data model
 * checks the scaled position, its message appears in red, and its verdict enables or disables OK.
 * Callers read NewValue after the dialog closes with OK.
 */
namespace GALDALOR.NMCP.ShaftAlignment.Win
{
    using CellStyles = GALDALOR.NMCP.Common.Win.CellStyles;

  using System;
  using System.Windows.Forms;
  using GALDALOR.NMCP.Common.Unit;
  using GALDALOR.NMCP.Common.Win;
  using GALDALOR.NMCP.ShaftAlignment.Model;

  /// <summary>
  /// Dialog for entering the position of an element that is created or moved, e.g. a bearing.
  /// </summary>
  public partial class DlgParamInput : Form
  {
    private DataModel _data;
    private ElementType _modeDlg;

    public DlgParamInput(ElementType mode, DataModel data, double oldValue, double newValue, string physical, string unit,
      int numberOfDecimals, bool isScientific, bool isAdd)
    {
      InitializeComponent();
      CellStyles.FormatDialog(this, true, true);

      _data = data;
      _modeDlg = mode;
      // Physical quantity and unit are applied only when both are given; otherwise both boxes keep
      // their empty designer values.
      if (physical != "" && unit != "")
      {
        newNumValue.Physical = oldNumValue.Physical = physical;
        newNumValue.Unit = oldNumValue.Unit = unit;
      }
      newNumValue.Decimals = oldNumValue.Decimals = numberOfDecimals;
      oldNumValue.Value = oldValue;
      oldNumValue.ValueDouble = oldValue;
      newNumValue.ScientificFormat = oldNumValue.ScientificFormat = isScientific;
      newNumValue.Value = newValue;
      newNumValue.ValueDouble = newValue;

      if (isAdd)
      {
        this.Text = "Create " + mode.ToString();
        // When creating there is no old position, so the upper box shows the proposed value
        // instead.
        oldNumValue.Value = newValue;
      }
      else
      {
        this.Text = "Move " + mode.ToString();
      }

      lblOldDescription.Text = string.Format("Old {0} position:", mode);
      lblNewDescription.Text = string.Format("New {0} position:", mode);
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      this.newNumValue.SetValue(false);
      // If all were well - close
      this.Close();
    }

    /// <summary>
    /// Returns the entered position scaled by the current large length unit
    /// </summary>
    public double NewValue
    {
      get
      {
        // For example, an entered 2.5 with a current amount of 1000 returns 2500.
        return newNumValue.ValueDouble * UnitSettingMgr.FindUnitSetting("Length (large)").CurrentQuantity.Amount;
      }
    }
    private void newNumValue_Leave(object sender, EventArgs e)
    {
      lblWarning.Visible = false;
      lblWarning.Text = String.Empty;
      if (NewValue < 0)
        newNumValue.Value = 0;

      // The model's message is shown whether or not the position is refused, so the label turns
      // visible after every leave.
      if (_data.CanNotAddIntersection(NewValue, out var message, _modeDlg)) // cannot add bearing
      {
        btnOK.Enabled = false;
      }
      else
      {
        btnOK.Enabled = true;
      }

      lblWarning.Text = message;

      lblWarning.Visible = true;
    }

    private void newNumValue_ValueChanged(object sender, TextBoxNumeric.ValueChangedEventArgs e)
    {
      // Copies the displayed value into ValueDouble only while the new box's text differs from the
      // old box's.
      if (newNumValue.TextNumEdit != oldNumValue.TextNumEdit)
        newNumValue.ValueDouble = newNumValue.Value;
    }
  }
}
