/*
 * Runs one yacht rule calculation through a shared rule client held by the task model runner.
 * Inputs are copied onto the client's dynamic rule object, then the outputs are read back from the
 * same object. If no client is available, the method returns false with all outputs left at zero.
 */
using Weldetec.TaskExecution;

using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_2_4_3(int iMode, double iPsi, double iTeta, string iFibre, string iMatrix, CompositeConstituentMaterials iFibreList, CompositeConstituentMaterials iMatrixList, out double oPhi, out double oQ11_, out double oQ12_, out double oQ13_, out double oQ21_, out double oQ22_, out double oQ23_, out double oQ31_, out double oQ32_, out double oQ33_, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            // Out parameters must be assigned before any return, so these zeros are what callers
            // see on the false path.
            oPhi = 0.0;
            oQ11_ = 0.0;
            oQ12_ = 0.0;
            oQ13_ = 0.0;
            oQ21_ = 0.0;
            oQ22_ = 0.0;
            oQ23_ = 0.0;
            oQ31_ = 0.0;
            oQ32_ = 0.0;
            oQ33_ = 0.0;
            oNumErr = 0;
           
            var RuYachtRules = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient;
            
            // Without a client nothing is computed, and oNumErr stays 0.
            if(RuYachtRules == null)
            {
                return false;
            }
            
            // Member access on this dynamic object is resolved at run time, so a misspelled member
            // name compiles and fails only when the line runs.
            dynamic result = RuYachtRules.Rules.OBBEBEX_RUYACHT_Pt3_Ch5_Sec6_2_4_3;

            result.iMode = iMode;
            result.iPsi = iPsi;
            result.iTeta = iTeta;
            result.iFibre = iFibre;
            result.iMatrix = iMatrix;
            result.iFibreList = iFibreList;
            result.iMatrixList = iMatrixList;
            result.uMessageLog = uMessageLog;

            // Outputs are read only after every input above has been assigned.
            oPhi = result.oPhi;
            oQ11_ = result.oQ11_;
            oQ12_ = result.oQ12_;
            oQ13_ = result.oQ13_;
            oQ21_ = result.oQ21_;
            oQ22_ = result.oQ22_;
            oQ23_ = result.oQ23_;
            oQ31_ = result.oQ31_;
            oQ32_ = result.oQ32_;
            oQ33_ = result.oQ33_;
            oNumErr = result.oNumErr;

            // True only means the client was reached; callers must check oNumErr for rule errors.
            return true;
        }
    }
}
