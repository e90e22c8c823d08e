using System;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Summary description for DataGridViewWaveTMColumn.
	/// </summary>
	public class DataGridViewWaveTMColumn : DataGridViewHGLoadCurveColumn
	{
    public DataGridViewWaveTMColumn() : base()
    {
    }
    /// <summary>
    /// Each read returns a new DataGridViewWaveTMCell, so a template given to the setter is not
    /// returned here.
    /// </summary>
    public override DataGridViewCell CellTemplate
    {
      get
      {
        return new DataGridViewWaveTMCell();
      }
      set
      {
        // Ensure that the cell used for the template is a DataGridViewWaveTMCell.
        if (value != null &&
            !value.GetType().IsAssignableFrom(typeof(DataGridViewWaveTMCell)))
        {
          throw new InvalidCastException("Must be a DataGridViewWaveTMCell");
        }
        base.CellTemplate = value;
      }
    }
  }
}
