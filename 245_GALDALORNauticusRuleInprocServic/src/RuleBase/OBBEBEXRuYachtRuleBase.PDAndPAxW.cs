using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    /// <summary>
    /// Rule base functions for rule framework. Don't add new function in this rule base class.
    /// </summary>
    public static partial class OBBEBEXRuYachtRuleBase
    {
        /// <summary>
        /// Passes hull inputs to the rule engine and reads back the design pressure and its
        /// minimum. Returns false only when no rule client is connected, with all outputs left at
        /// zero.
        /// </summary>
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_3_PD( int iMode, double iL, double iXbL, double iTH, double iz, out double oPD, out double oPDmin, out int oNumErr, MessageLog uMessageLog )
        {
            //set default value
            oPD = 0;
            oPDmin = 0;
            oNumErr = 0;

            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                return false;
            }

            // Members are bound at run time, so a misspelt rule or property name fails only when
            // this runs, not at build.
            dynamic rObj = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_3_PD;

            rObj.iMode = iMode;
            rObj.iL = iL;
            rObj.iXbL = iXbL;
            rObj.iTH = iTH;
            rObj.iz = iz;
            rObj.uMessageLog = uMessageLog;

            // Outputs are read only after every input is set; reading them earlier would take
            // results from stale inputs.
            oPD = (double)rObj.oPD;
            oPDmin = (double)rObj.oPDmin;
            oNumErr = (int)rObj.oNumErr;

            return true;
        } // End of   public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_3_PD


        /// <summary>
        /// Takes the design pressure and its minimum from the Sec2_2_3 call and returns the
        /// forward, side and aft wall pressures.
        /// </summary>
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_4_PAxW( int iMode, double iPD, double iPDmin, out double oPAFW, out double oPASW, out double oPAAW, out int oNumErr, MessageLog uMessageLog )
        {
            //set default value
            oPAFW = 0;
            oPASW = 0;
            oPAAW = 0;
            oNumErr = 0;

            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                return false;
            }

            dynamic rObj = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_4_PAxW;

            rObj.iMode = iMode;
            rObj.iPD = iPD;
            rObj.iPDmin = iPDmin;
            rObj.uMessageLog = uMessageLog;

            oPAFW = (double)rObj.oPAFW;
            oPASW = (double)rObj.oPASW;
            oPAAW = (double)rObj.oPAAW;
            oNumErr = (int)rObj.oNumErr;

            return true;
        } // End of   public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_4_PAxW

    } // end of   public class OBBEBEXRuYachtRuleBase
} // end of namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
