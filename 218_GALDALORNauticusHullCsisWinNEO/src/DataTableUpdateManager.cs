using System;
using System.Collections; 
using System.Data; 
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
  /// <summary>
  /// Summary description for DataTableUpdateManager.
  /// </summary>
  public abstract class DataTableUpdateManager
  {
    protected DataTable _dataTable;

    /// <summary>
    /// True only when the last change came with no override lists, meaning it was made directly on
    /// the row.
    /// </summary>
    protected bool _valueChangedInGrid;

    public DataTableUpdateManager(DataTable dataTable)
    {
      _dataTable = dataTable;
    }
    /// <summary>
    /// Invoked by Datagrids attribute value Changed events.  
    /// Used to test the datarow that exists in the data table.
    /// </summary>
    public virtual void AttributeValueChanged(
      DataRow dataRow,
      string dataPropertyName,
      ArrayList dataPropertyNames,
      ArrayList values)
    {
      _valueChangedInGrid = (dataPropertyNames == null && values == null);
    }
    /// <summary>
    /// A change made directly on the row, with no override lists.
    /// </summary>
    public void AttributeValueChanged(DataRow dataRow, string dataPropertyName)
    {
      AttributeValueChanged(dataRow, dataPropertyName, null, null);
    }
    /// <summary>
    /// Gets the value for the attribute.  If the attribute has has a dataPropertyName in the dataPropertyNames that the values override
    /// the dataRow values.
    /// </summary>
    public object GetAttributeValue(
      DataRow dataRow,
      string dataPropertyName,
      ArrayList dataPropertyNames,
      ArrayList values)
    {



      if (dataRow == null)
      {
        return null;
      }
      object o = null;

      if (dataPropertyNames != null)
      {
        // dataPropertyNames and values are parallel lists matched by index. A name past the end of
        // values falls through to the row.
        if (dataPropertyNames.Contains(dataPropertyName))
        {
          int ix = dataPropertyNames.IndexOf(dataPropertyName);
          if (ix < values.Count)
          {
            o = values[ix];
          }
        }
      }

      // A null override also falls back to the row value.
      if (o == null)
      {
        if (_dataTable != null && _dataTable.Columns.Contains(dataPropertyName) && !dataRow.IsNull(dataPropertyName))
        {
          o = dataRow[dataPropertyName];
        }
      }

      // Ensure some sensible value to return
      if (o == null)
      {
        if (_dataTable != null && _dataTable.Columns.Contains(dataPropertyName))
        {
          DataColumn col = _dataTable.Columns[dataPropertyName];
          if (col != null)
          {

            if (col.DataType == typeof(bool))
            {
              o = false;
            }
            else if (col.DataType == typeof(byte) ||
              col.DataType == typeof(short) ||
              col.DataType == typeof(int) ||
              col.DataType == typeof(long) ||
              col.DataType == typeof(ushort) ||
              col.DataType == typeof(uint) ||
              col.DataType == typeof(ulong))
            {
              // A boxed zero of the column's own integer type.
              o = Convert.ChangeType(0, col.DataType);
            }
            else if (col.DataType == typeof(char))
            {
              o = '0';
            }
            else if (col.DataType == typeof(string))
            {
              o = "";
            }
            else if (col.DataType == typeof(decimal) ||
              col.DataType == typeof(double) ||
              col.DataType == typeof(float))
            {
              // A boxed zero of the column's own numeric type.
              o = Convert.ChangeType(0.0, col.DataType);
            }



          }
        }
      }
      return o;
    }

    /// <summary>
    /// Sets attribute value
    /// </summary>
    public void SetAttributeValue(
      DataRow dataRow,
      string dataPropertyName,
      object value,
      ArrayList dataPropertyNames,
      ArrayList values)
    {

      // When override lists are given, only the list is written, never the row. A name not in the
      // list is silently ignored.
      if (dataPropertyNames != null)
      {
        int ix = dataPropertyNames.IndexOf(dataPropertyName);
        if (ix >= 0 && ix < values.Count)
        {
          values[ix] = value;
          return;
        }
      }
      else if (dataRow != null && _dataTable != null && _dataTable.Columns.Contains(dataPropertyName))
      {
        // Null is stored as DBNull so that IsNull reports the column as empty.
        if (value == null)
        {
          dataRow[dataPropertyName] = DBNull.Value;
          return;
        }
        dataRow[dataPropertyName] = value;
      }

    }
    /// <summary>
    /// Update the grid cells value based on the values on the backup table.
    /// </summary>
    public virtual void AttributeValueOfCombinedValuesChanged(
      DataGridViewCell gridCell,
      DataRow dataRow,
      ArrayList dataPropertyNames,
      ArrayList values
      )
    {

    }

    public void AttributeValueOfCombinedValuesChanged(DataGridViewCell gridCell, DataRow dataRow)
    {
      AttributeValueOfCombinedValuesChanged(gridCell, dataRow, null, null);
    }

  }
}
