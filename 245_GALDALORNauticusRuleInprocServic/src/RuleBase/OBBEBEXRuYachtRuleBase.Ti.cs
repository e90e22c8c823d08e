/*
 * Passes the inputs of one laminate calculation to a shared rule client and hands back its ti
 * result and error count; it returns false, with both outputs zero, when no client is available.
 */
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_2_2_3_ti(int iMode, double iPsi, string iFibre, string iMatrix, GALDALOR.Nauticus.Hull.Model.CompositeConstituentMaterials iFibreList, GALDALOR.Nauticus.Hull.Model.CompositeConstituentMaterials iMatrixList, double iMf, out double oTi, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            // Outputs are zeroed first so callers get defined values even on the early false
            // return.
            oTi = 0.0;
            oNumErr = 0;

            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                return false;
            }

            var rules = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_2_2_3_ti;
            
            rules.iMode = iMode;
            rules.iPsi = iPsi;
            rules.iFibre = iFibre;
            rules.iMatrix = iMatrix;
            rules.iFibreList = iFibreList;
            rules.iMatrixList = iMatrixList;
            rules.imf = iMf;
            rules.uMessageLog = uMessageLog;

            // Outputs are read only after every input has been assigned on the same rules object.
            oTi = rules.oti;
            oNumErr = rules.oNumErr;
            return true;
        }
    }
}
