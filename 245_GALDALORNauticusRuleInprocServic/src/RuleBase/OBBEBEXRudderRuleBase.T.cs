/*
 * Copies the inputs and message log onto the shared rudder client's rule object, then reads back
 * its result and error count.
 */
using GALDALOR.Common;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;

using GALDALOR.Nauticus.RuleInprocService.Clients;
using System.Windows;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRudderRuleBase
    {
        public static bool OBBEBEX_Pt3_Ch14_Sec1_9_2_3_t(int iMode, double iL, double ik,
            out double ot, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            // Placeholder outputs returned when no client exists.
            ot = 1e99;
            oNumErr = 0;

            // Without a client, returns false and ot stays 1e99.
            if (OBBEBEXTaskModelRunner.RudderClient == null)
                return false;

            var R = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_9_2_3_t;
            R.iMode = 1;
            R.iL = iL;
            R.ik = ik;

            R.uMessageLog = uMessageLog;

            // Outputs are read only after every input and the log are set.
            ot = R.ot;
            oNumErr = R.oNumErr;

            return true;
        }
    }
}
