/*
 * Passes a static pressure query to the shared rule client held by DNVGLRUNAVTaskModelRunner and
 * reads back the pressure and error count; callers must set RuNavalRuleClient first.
 */
using ActiproSoftware.Text;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuNavalRuleBase
    {
        public static bool OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_5_1_PDstat(int iMode, int iPDStatType, double iH, out double oPDstat, out int oNumErr, MessageLog uMessageLog)
        {

            // Outputs are zeroed first so they are defined when returning false.
            oPDstat = 0.0;
            oNumErr = 0;
            if (GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient == null)
            {
                return false;
            }
            dynamic OBBEBEXRuNaval = GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUNAVTaskModelRunner.RuNavalRuleClient.Rules.OBBEBEX_RUNAVAL_Pt3_Ch1_Sec5_5_1_PDstat;
            // Inputs and the log are assigned before the outputs are read; members resolve only at
            // runtime.
            OBBEBEXRuNaval.iMode = iMode;
            OBBEBEXRuNaval.iPDStatType = iPDStatType;
            OBBEBEXRuNaval.iH = iH;
            OBBEBEXRuNaval.uMessageLog = uMessageLog;
            oPDstat = OBBEBEXRuNaval.oPDstat;
            oNumErr = OBBEBEXRuNaval.oNumErr;
            return true;
        }
    }
}
