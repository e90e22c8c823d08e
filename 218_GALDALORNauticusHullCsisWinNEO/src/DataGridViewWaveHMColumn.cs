using System;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Summary description for DataGridViewWaveHMColumn.
	/// </summary>
	public class DataGridViewWaveHMColumn : DataGridViewHGLoadCurveColumn
	{
    public DataGridViewWaveHMColumn() : base()
    {
    }
    /// <summary>
    /// Each read returns a new DataGridViewWaveHMCell, so a template given to the setter is not
    /// returned here.
    /// </summary>
    public override DataGridViewCell CellTemplate
    {
      get
      {
        return new DataGridViewWaveHMCell();
      }
      set
      {
        // Ensure that the cell used for the template is a DataGridViewWaveHMCell.
        if (value != null &&
            !value.GetType().IsAssignableFrom(typeof(DataGridViewWaveHMCell)))
        {
          throw new InvalidCastException("Must be a DataGridViewWaveHMCell");
        }
        base.CellTemplate = value;
      }
    }
  }
}
