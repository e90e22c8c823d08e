/*
 * Supplies the wave horizontal moment curve description for this load-curve cell by asking
 * loadCmd, and returns an empty string when loadCmd is null.
 */
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Summary description for DataGridViewWaveHMCell.
	/// </summary>
	public class DataGridViewWaveHMCell : DataGridViewHGLoadCurveCell
	{
    public DataGridViewWaveHMCell() : base()
    {
    }

    protected override string GetDescription(string typeString)
    {
      string retVal = string.Empty;
      if (loadCmd != null)
      {
        retVal = loadCmd.GetWaveHorizontalMomentCurveDescription(typeString);
      }
      return retVal;
    }

  }
}
