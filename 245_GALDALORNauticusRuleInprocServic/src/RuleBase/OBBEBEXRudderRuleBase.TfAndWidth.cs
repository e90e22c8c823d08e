/*
 * Both methods pass rudder rule inputs to a dynamic rule object held by the shared
 * OBBEBEXTaskModelRunner.RudderClient and copy its output properties back into out parameters.
 * Each sets all inputs on that object before reading any output, and returns false with zeroed
 * outputs when no client exists.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRudderRuleBase
    {
        public static bool OBBEBEX_Pt3_Ch14_Sec1_6_2_3_tf(int iMode, double ikf, double iM, double ia, double id, double irf,
                                                        out double orfmin, out double otf,
                                                        out int oNumErr,
                                                        MessageLog uMessageLog)
        {
            // Outputs are zeroed first so that callers get 0.0 and an error count of 0 when the
            // method returns false below.
            orfmin = otf = 0.0;
            oNumErr = 0;

            if (null == OBBEBEXTaskModelRunner.RudderClient)
            {
                return false;
            }


            // Members on this rule object are bound by name at run time through dynamic, so input
            // and output names are not checked at compile time.
            dynamic _obbebex = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_6_2_3_tf;
            // set parameter values
            _obbebex.iMode = 1;   // always enforced (instead of any internal configuration if any)
            _obbebex.ikf = ikf;
            _obbebex.iM = iM;
            _obbebex.ia = ia;
            _obbebex.id = id;
            _obbebex.irf = irf;
            _obbebex.uMessageLog = uMessageLog;

            // call method with output parameters
            orfmin = _obbebex.orfmin;
            otf = _obbebex.otf;
            oNumErr = _obbebex.oNumErr;


            // True only means a client was found; the rule's own error count is passed back in
            // oNumErr.
            return true;
        }

        public static bool OBBEBEX_Pt3_Ch14_Sec1_6_2_4(int iMode, double idb, out double oWidth,
                                                     out int oNumErr,
                                                     MessageLog uMessageLog)
        {
            oWidth = 0.0;
            oNumErr = 0;


            if (null == OBBEBEXTaskModelRunner.RudderClient)
            {
                return false;
            }


            // Same pattern as the tf method, with idb as the only numeric input and oWidth read
            // back after it is set.
            dynamic _obbebex = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_6_2_4;

            // set parameter values
            _obbebex.iMode = 1;   // always enforced (instead of any internal configuration if any)
            _obbebex.idb = idb;
            _obbebex.uMessageLog = uMessageLog;

            // call method with output parameters
            oWidth = _obbebex.oWidth;
            oNumErr = _obbebex.oNumErr;


            return true;
        }
    }
}
