/*
 * Supplies the still-water torsion moment curve description for this load-curve cell from loadCmd,
 * and returns an empty string when loadCmd is null.
 */
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
	/// <summary>
	/// Summary description for DataGridViewSWTMCell.
	/// </summary>
	public class DataGridViewSWTMCell : DataGridViewHGLoadCurveCell
	{
    public DataGridViewSWTMCell() : base()
    {
    }

    protected override string GetDescription(string typeString)
    {
      string retVal = string.Empty;
      if (loadCmd != null)
      {
        retVal = loadCmd.GetStillWaterTorsionMomentCurveDescription(typeString);
      }
      return retVal;
    }
	}
}
