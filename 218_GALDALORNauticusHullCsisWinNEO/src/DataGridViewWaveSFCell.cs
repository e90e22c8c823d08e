/*
 * Supplies the wave shear force curve description for this load-curve cell from loadCmd, and
 * returns an empty string when loadCmd is null.
 */
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Summary description for DataGridViewWaveSFCell.
	/// </summary>
	public class DataGridViewWaveSFCell : DataGridViewHGLoadCurveCell
	{
    public DataGridViewWaveSFCell() : base()
    {
    }

    protected override string GetDescription(string typeString)
    {
      string retVal = string.Empty;
      if (loadCmd != null)
      {
        retVal = loadCmd.GetWaveShearForceCurveDescription(typeString);
      }
      return retVal;
    }

	}
}
