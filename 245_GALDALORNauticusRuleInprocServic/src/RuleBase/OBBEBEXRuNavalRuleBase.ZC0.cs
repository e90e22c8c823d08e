/*
 * Passes one rule's inputs to a dynamic rule object on the shared RuNaval client and copies its
 * oZC0 and oNumErr values back, returning false without calling it when no client is set.
 */
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.BRIX.Rules.Tasks;
using OBBEBEX.Sigma.ApplicationCore;
using OBBEBEX.ShipRules.PanelCalcComponent;
using System.Collections.Concurrent;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using OBBEBEX.One.Geometry;
using GALDALOR.Nauticus.RuleInprocService;
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    #region RE-RuNaval
    public static partial class OBBEBEXRuNavalRuleBase
    {
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_2_ZC0(int iMode, double iL, double iT, string iRSA, out double oZC0, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            // The outputs are zeroed first, so a false return leaves oZC0 and oNumErr at 0.
            oZC0 = 0;
            oNumErr = 0;
            {
                if (DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null) { return false; }
                // Member names here are bound only at run time.
                dynamic dynObj = DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_2_ZC0;
                dynObj.iMode = iMode;
                dynObj.iL = iL;
                dynObj.iT = iT;
                dynObj.iRSA = iRSA;
                // Outputs are read only after every input has been assigned.
                dynObj.uMessageLog = uMessageLog; oZC0 = dynObj.oZC0; oNumErr = dynObj.oNumErr;
            }
            // True means the client was present; check oNumErr for errors.
            return true;
        }
    }
    #endregion
}
