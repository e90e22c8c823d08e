/*
 * Both methods take a Curves object and a ShipDataDS and return nothing, so their results show
 * only as changes to arguments or other state.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils
{
  public interface IMomentAndShearForceLoader
  {
    void LoadFromCMomentAndShearForceValuesTable(Curves momentAndShearForceCurves, ShipDataDS shipDataDs);
    void LoadData(Curves momentAndShearForceCurves, ShipDataDS shipDataSet);
  }
}
