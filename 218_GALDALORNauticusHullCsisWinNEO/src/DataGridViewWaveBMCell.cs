/*
 * Supplies the wave bending moment curve description for this load-curve cell by asking loadCmd,
 * and returns an empty string when loadCmd is null.
 */
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Summary description for DataGridViewWaveBMCell.
	/// </summary>
	public class DataGridViewWaveBMCell : DataGridViewHGLoadCurveCell
	{
    public DataGridViewWaveBMCell() : base()
    {
    }

    protected override string GetDescription(string typeString)
    {
      string retVal = string.Empty;
      if (loadCmd != null)
      {
        retVal = loadCmd.GetWaveBendingMomentCurveDescription(typeString);
      }
      return retVal;
    }

  }
}
