/*
 * Forwards rudder rule inputs to a rule object on the runner's shared rudder client and hands its
 * outputs back, returning false when no client is set.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRudderRuleBase
    {
        public static bool OBBEBEX_Pt3_Ch14_Sec1_5_3_3_b(int iMode, double iSV, double iHx, out double ob, out int oNumErr, MessageLog uMessageLog)
        {
            // These defaults are what callers get when no client is set: ob is 1e+99 and oNumErr
            // is 0.
            ob = 1e+99;
            oNumErr = 0;

            if (OBBEBEXTaskModelRunner.RudderClient == null)
            {
                return false;
            }
            var rudder = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_5_3_3_b;

            // All inputs, including the message log, are set before ob and oNumErr are read from
            // the same rule object.
            rudder.iMode = iMode;
            rudder.iSV = iSV;
            rudder.iHx = iHx;
            rudder.uMessageLog = uMessageLog;
            ob = rudder.ob;
            oNumErr = rudder.oNumErr;

            return true;
        }
    }
}
