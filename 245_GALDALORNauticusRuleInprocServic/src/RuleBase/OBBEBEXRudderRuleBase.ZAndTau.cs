/*
 * Passes two rudder rule calculations to rule objects on the shared rudder client held by
 * OBBEBEXTaskModelRunner, using dynamic member access. Each method presets its outputs to 1E+99
 * with zero errors and returns false when that client is null; otherwise it assigns the rule's
 * inputs, reads back its outputs and returns true.
 */
using GALDALOR.Nauticus.RuleInprocService.RuleBase;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;


namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRudderRuleBase
    {
        public static bool OBBEBEX_Pt3_Ch14_Sec1_9_1_1_Z(int iMode, double iMb, double ik,
            out double oZz, out double oZy, out int oNumErr,
            MessageLog uMessageLog)
        {
            // When the client is null, the method returns false with the outputs still at 1E+99
            // and zero errors.
            oZz = oZy = 1E+99;
            oNumErr = 0;
            if (OBBEBEXTaskModelRunner.RudderClient == null)
                return false;

            // Members on this dynamic object resolve only at run time, so a missing rule or
            // property fails here rather than at compile time.
            dynamic dR = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_9_1_1_Z;

            dR.iMode = 1;

            dR.iMb = iMb;

            dR.ik = ik;

            dR.uMessageLog = uMessageLog;

            oZz = dR.oZz;

            oZy = dR.oZy;

            oNumErr = dR.oNumErr;

            return true;

        }
        public static bool OBBEBEX_Pt3_Ch14_Sec1_9_2_1(int iMode, double iMb, double ik, 
            out double oZx, out double otau, out int oNumErr, 
            MessageLog uMessageLog)
        {
            oZx = otau=1E+99;
            oNumErr = 0;
            if (OBBEBEXTaskModelRunner.RudderClient == null)
                return false;

            dynamic dR = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_9_2_1;

            dR.iMode = 1;

            dR.iMb = iMb;

            dR.ik = ik;

            dR.uMessageLog = uMessageLog;

            // All inputs, including the message log, are assigned before any output is read.
            oZx = dR.oZx;

            otau = dR.otau;

            oNumErr = dR.oNumErr;

            return true;

        }
    }
}
