/*
 * Passes its inputs to a rule object held by a shared static client and copies that object's three
 * results back through out parameters; it returns false with placeholder outputs when no client is
 * set.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRudderRuleBase
    {
        public static bool OBBEBEX_Pt3_Ch14_Sec1_2_2_1_Qri(int iMode, bool iIsAhead, bool iIsBehind, double iAi, double iAfi, double iCr, double iCi, double iAlpha1, double iAlpha2, out double ori, out double oQri, out int oNumErr, GALDALOR.Common.MessageLog uMessageLog)
        {
            // Outputs start at 1.0E+99 and 0 so they are defined even on the early false return.
            oQri = 1.0E+99;
            ori = 1.0E+99;
            oNumErr = 0;
            // With no client there is no rule object, so the method reports failure instead of
            // throwing.
            if (Clients.OBBEBEXTaskModelRunner.RudderClient == null)
                return false;

            var o = Clients.OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_2_2_1_Qri;

            o.iMode = 1;
            o.iIsAhead = iIsAhead;
            o.iIsBehind = iIsBehind;
            o.iAi = iAi;
            o.iAfi = iAfi;
            o.iCr = iCr;
            o.iCi = iCi;
            o.iAlpha1 = iAlpha1;
            o.iAlpha2 = iAlpha2;
            o.uMessageLog = uMessageLog;

            // Results are read only after every input and the log have been set on the same
            // object.
            ori = o.ori;
            oQri = o.oQri;
            oNumErr = o.oNumErr;

            return true;
        }
    }
}
