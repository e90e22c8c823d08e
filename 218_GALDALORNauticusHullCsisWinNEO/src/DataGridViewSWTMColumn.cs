using System;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Summary description for DataGridViewSWTMColumn.
	/// </summary>
	public class DataGridViewSWTMColumn : DataGridViewHGLoadCurveColumn
	{
    public DataGridViewSWTMColumn() : base()
    {
    }
    /// <summary>
    /// Each read returns a new DataGridViewSWTMCell, so a template given to the setter is not
    /// returned here.
    /// </summary>
    public override DataGridViewCell CellTemplate
    {
      get
      {
        return new DataGridViewSWTMCell();
      }
      set
      {
        // Ensure that the cell used for the template is a DataGridViewSWTMCell.
        if (value != null &&
            !value.GetType().IsAssignableFrom(typeof(DataGridViewSWTMCell)))
        {
          throw new InvalidCastException("Must be a DataGridViewSWTMCell");
        }
        base.CellTemplate = value;
      }
    }
  }
}
