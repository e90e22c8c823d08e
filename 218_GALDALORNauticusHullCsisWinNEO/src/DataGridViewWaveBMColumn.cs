using System;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Summary description for DataGridViewWaveBMColumn.
	/// </summary>
	public class DataGridViewWaveBMColumn : DataGridViewHGLoadCurveColumn
	{

    public DataGridViewWaveBMColumn() : base()
    {
    }
    /// <summary>
    /// Each read returns a new DataGridViewWaveBMCell, so a template given to the setter is not
    /// returned here.
    /// </summary>
    public override DataGridViewCell CellTemplate
    {
      get
      {
        return new DataGridViewWaveBMCell();
      }
      set
      {
        // Ensure that the cell used for the template is a DataGridViewWaveBMCell.
        if (value != null &&
            !value.GetType().IsAssignableFrom(typeof(DataGridViewWaveBMCell)))
        {
          throw new InvalidCastException("Must be a DataGridViewWaveBMCell");
        }
        base.CellTemplate = value;
      }
    }
  }
}
