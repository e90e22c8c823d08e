using GALDALOR.Nauticus.Hull.CsisModel;

using System;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Column of frame-number cells. The frame table converts stored positions to frame numbers.
	/// </summary>
	public class DataGridViewFrameNoColumn : DataGridViewColumn
	{
    public DataGridViewFrameNoColumn() : base(new DataGridViewFrameNoCell())
    {
    }

    public override DataGridViewCell CellTemplate
    {
      get
      {
        return base.CellTemplate;
      }
      set
      {
        // Ensure that the cell used for the template is a DataGridViewFrameNoCell.
        if (value != null &&
            !value.GetType().IsAssignableFrom(typeof(DataGridViewFrameNoCell)))
        {
          throw new InvalidCastException("Must be a DataGridViewFrameNoCell");
        }
        base.CellTemplate = value;
      }
    }

    public FrameNoDataSetFormat DSFormat { get; set; }

    public CsisFrameTable FrameTable { get; set; }

    /// <summary>
    /// Stored millimetres or metres as a frame-number string, e.g. "#12+300".
    /// </summary>
    public string ValueToFrameNo(object value)
    {
      if (value == null || value is DBNull || FrameTable == null)
      {
        return "";
      }
      double mm = Convert.ToDouble(value);
      if (DSFormat == FrameNoDataSetFormat.dsm)
      {
        mm *= 1000.0;
      }
      return csisFrameTableDSF.MMToFrameNo(FrameTable.CFrametable,
        FrameTable.CFrametable.GetCFrameSectionRows(), mm);
    }
	}
}
