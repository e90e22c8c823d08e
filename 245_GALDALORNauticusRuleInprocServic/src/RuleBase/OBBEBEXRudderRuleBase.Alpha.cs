

/*
 * Forwards rudder rule inputs to a rule object held by the shared rudder client and copies its
 * outputs back through ref parameters, returning false when no client is available.
 */
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.CsisModel;


using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.StructuralModel;

using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;


using GALDALOR.Nauticus.RuleInprocService.Clients;


namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRudderRuleBase
    {
        #region TestRules

        public static bool OBBEBEX_Pt3_Ch14_Sec1_6_5_3_Alpha(int iMode, double idm, double ida, ref double oAlpha, ref int oNumErr,
              GALDALOR.Common.MessageLog uMessageLog)
        {
            // Outputs are zeroed first, so a false return still leaves defined values.
            oAlpha = 0.0;
            oNumErr = 0;

            if (OBBEBEXTaskModelRunner.RudderClient == null)
                return false;

            // Accessed as dynamic, so member names below are resolved only at run time.
            dynamic thisRule = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_6_5_3_Alpha;

            {
                thisRule.iMode = 1;
                thisRule.idm = idm;
                thisRule.ida = ida;
                thisRule.uMessageLog = uMessageLog;

                // Read only after all inputs are assigned.
                oAlpha = thisRule.oAlpha;
                oNumErr = thisRule.oNumErr;

                return true;
            }
        }
        #endregion
    }
}
