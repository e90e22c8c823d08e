using System;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Summary description for DataGridViewSWBMColumn.
	/// </summary>
	public class DataGridViewSWBMColumn : DataGridViewHGLoadCurveColumn
	{

    public DataGridViewSWBMColumn() : base()
    {
    }

    /// <summary>
    /// Each read returns a fresh DataGridViewSWBMCell rather than the stored template, so anything
    /// assigned through the setter is not returned here.
    /// </summary>
    public override DataGridViewCell CellTemplate
    {
      get
      {
        return new DataGridViewSWBMCell();
      }
      set
      {
        // Ensure that the cell used for the template is a DataGridViewSWBMCell.
        if (value != null &&
            !value.GetType().IsAssignableFrom(typeof(DataGridViewSWBMCell)))
        {
          throw new InvalidCastException("Must be a DataGridViewSWBMCell");
        }
        base.CellTemplate = value;
      }
    }
  }
}
