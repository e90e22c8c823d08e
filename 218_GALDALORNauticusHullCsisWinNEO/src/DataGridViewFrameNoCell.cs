/*
 * A text cell for frame numbers whose stored form depends on the owning column's DSFormat. With
 * dsFrameNo the value stays a frame-number string prefixed with "#". Any other format makes
 * SetValue turn the frame number into millimetres through the column's frame table and divide by
 * GetdsUnitFactor. Display and editing turn the stored number back into frame-number text through
 * the column. ParseFormattedValue first strips typed text down to digits, signs and one decimal
 * point.
 */
using GALDALOR.Nauticus.Hull.CsisModel;

using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Summary description for DataGridViewFrameNoCell.
	/// </summary>
	public class DataGridViewFrameNoCell : DataGridViewTextBoxCell
	{

    public DataGridViewFrameNoCell() : base()
    {

    }
    /// <summary>
    /// Loads the editor with frame-number text rather than the stored number, so users always edit
    /// in frame numbers whatever DSFormat is.
    /// </summary>
    public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
    {
      base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
      DataGridViewTextBoxEditingControl tb = DataGridView.EditingControl as DataGridViewTextBoxEditingControl;
      if (DSFormat == FrameNoDataSetFormat.dsFrameNo)
      {
        tb.Text = Convert.ToString(Value);
      }
      else
      {
        tb.Text = ValueToFrameNo(Value);
      }
      
    }

    /// <summary>
    /// The owning column must be a DataGridViewFrameNoColumn for the cast to succeed; a cell with
    /// no column reports dsFrameNo.
    /// </summary>
    public FrameNoDataSetFormat DSFormat
    {
      get 
      {
        DataGridViewFrameNoColumn col = (DataGridViewFrameNoColumn)OwningColumn;
        if (col != null)
        {
          return col.DSFormat;
        }
        return FrameNoDataSetFormat.dsFrameNo;
      }
    }

    public override Type EditType
    {
      get { return typeof(DataGridViewTextBoxEditingControl); }
    }

    public override Type ValueType
    {
      get { return typeof(String); }
    }

    public override object DefaultNewRowValue
    {
      // Use the empty string as the default value.
      get { return ""; }
    }


    /// <summary>
    /// Swaps the current culture's decimal separator for "." and then keeps only digits, the first
    /// '+', the first '-' and the first '.', each where it occurs. For example, under a comma
    /// culture "#12,5a" becomes "12.5" and "--3.2.1" becomes "-3.21".
    /// </summary>
    public override object ParseFormattedValue(
    object formattedValue, DataGridViewCellStyle cellStyle,
    TypeConverter formattedValueTypeConverter,
    TypeConverter valueTypeConverter)
    {
      string s = formattedValue.ToString();

      string numberDecimelSep = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
      string ncsSep = s.Replace(numberDecimelSep, ".");
      int countPlus = 0;
      int countMinus = 0;
      int countPoint = 0;
      string resS = "";
      foreach (char c in ncsSep)
      {
        switch (c)
        {
          case '+':
            countPlus++;
            if (countPlus == 1)
            {
              resS += c;
            }
            break;
          case '-':
            countMinus++;
            if (countMinus == 1)
            {
              resS += c;
            }
            break;
          case '0':
          case '1':
          case '2':
          case '3':
          case '4':
          case '5':
          case '6':
          case '7':
          case '8':
          case '9':
            resS += c;
            break;
          case '.':
            countPoint++;
            if (countPoint == 1)
            {
              resS += c;
            }
            break;
         default:
            break;
        }
      }
      resS.Replace(".", numberDecimelSep);
      // Input with no usable characters is returned as "0" rather than an empty string.
      if (resS.Length <= 0)
      {
        resS = "0";
      }
        return resS;
    }

    /// <summary>
    /// The value must not be null, since ToString is called on it. Non-empty text gets a "#" prefix
    /// before it is stored or converted.
    /// </summary>
    protected override bool SetValue(int rowIndex, object value)
    {
      string vs = value.ToString();
      if (vs.Length > 0)
      {
        if (!vs.StartsWith("#"))
        {
          vs = "#" + vs;
        }
      }
      if (DSFormat == FrameNoDataSetFormat.dsFrameNo)
      {
        return base.SetValue(rowIndex, vs);
      }
      // Converts the frame number to millimetres and scales it by the unit factor. For example,
      // 2500 mm stored under dsm becomes 2500 / 1000 = 2.5.
      double dbl = csisFrameTableDSF.FrameNoToMM(
        ((DataGridViewFrameNoColumn)OwningColumn).FrameTable.CFrametable,
        vs);

      return base.SetValue(rowIndex, dbl / GetdsUnitFactor());
    }

    protected override object GetValue(int rowIndex)
    {
        
      return base.GetValue(rowIndex);
    }




    /// <summary>
    /// Null values, rowless cells and the new-row placeholder show as empty. dsFrameNo values get
    /// the "#" prefix; other formats are converted through the column.
    /// </summary>
    protected override object GetFormattedValue(
    object value, int rowIndex,
    ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter,
    TypeConverter formattedValueTypeConverter,
    DataGridViewDataErrorContexts context)
    {
      if (value == null)
      {
        return "";
      }
      if (OwningRow == null)
      {
        return "";
      }
      if (OwningRow.IsNewRow)
      {
        return "";
      }
      string retval = "";
      if (DSFormat == FrameNoDataSetFormat.dsFrameNo)
      {
        retval = value.ToString();
        if (retval.Length > 0)
        {
          if (!retval.StartsWith("#"))
          {
            retval = "#" + retval;
          }
        }
      }
      else
      {
        retval = ValueToFrameNo(value);
      }

      return retval;
    }

    /// <summary>
    /// Returns an empty string when there is no value or no owning column; otherwise the column
    /// does the conversion.
    /// </summary>
    private string ValueToFrameNo(object value)
    {
      string retval = "";
      if (value == null)
      {
        return retval;
      }

      DataGridViewFrameNoColumn col = (DataGridViewFrameNoColumn)OwningColumn;

      if (col == null)
      {
        return retval;
      }
      retval = col.ValueToFrameNo(value);
      return retval;
    }


    /// <summary>
    /// Returns 1000 for dsm and 1.0 for every other format; SetValue divides millimetres by this
    /// factor.
    /// </summary>
    public double GetdsUnitFactor()
    {
      double retval = 1.0;
      if (DSFormat == FrameNoDataSetFormat.dsm)
      {
        retval = 1000.0;
      }

      return retval;
    }

	}
}
