using System;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Summary description for DataGridViewWaveSFColumn.
	/// </summary>
	public class DataGridViewWaveSFColumn : DataGridViewHGLoadCurveColumn
	{
    public DataGridViewWaveSFColumn() : base()
    {
    }
    /// <summary>
    /// Each read returns a new DataGridViewWaveSFCell, so a template given to the setter is not
    /// returned here.
    /// </summary>
    public override DataGridViewCell CellTemplate
    {
      get
      {
        return new DataGridViewWaveSFCell();
      }
      set
      {
        // Ensure that the cell used for the template is a DataGridViewWaveSFCell.
        if (value != null &&
            !value.GetType().IsAssignableFrom(typeof(DataGridViewWaveSFCell)))
        {
          throw new InvalidCastException("Must be a DataGridViewWaveSFCell");
        }
        base.CellTemplate = value;
      }
    }
  }
}
