using System;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Summary description for DataGridViewSWSFColumn.
	/// </summary>
	public class DataGridViewSWSFColumn : DataGridViewHGLoadCurveColumn
	{
    public DataGridViewSWSFColumn() : base()
    {
    }
    /// <summary>
    /// Each read returns a new DataGridViewSWSFCell, so a template given to the setter is not
    /// returned here.
    /// </summary>
    public override DataGridViewCell CellTemplate
    {
      get
      {
        return new DataGridViewSWSFCell();
      }
      set
      {
        // Ensure that the cell used for the template is a DataGridViewSWSFCell.
        if (value != null &&
            !value.GetType().IsAssignableFrom(typeof(DataGridViewSWSFCell)))
        {
          throw new InvalidCastException("Must be a DataGridViewSWSFCell");
        }
        base.CellTemplate = value;
      }
    }
  }
}
