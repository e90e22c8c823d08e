/*
 * Supplies the wave torsion moment curve description for this load-curve cell by asking loadCmd,
 * and returns an empty string when loadCmd is null.
 */
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Summary description for DataGridViewWaveTMCell.
	/// </summary>
	public class DataGridViewWaveTMCell : DataGridViewHGLoadCurveCell
	{
    public DataGridViewWaveTMCell() : base()
    {
    }

    protected override string GetDescription(string typeString)
    {
      string retVal = string.Empty;
      if (loadCmd != null)
      {
        retVal = loadCmd.GetWaveTorsionMomentCurveDescription(typeString);
      }
      return retVal;
    }

  }
}
