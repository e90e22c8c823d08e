/*
 * Passes rudder rule inputs to a shared rule client through dynamic rule objects and copies the
 * computed results into out parameters. Each method fills its outputs with defaults, returns false
 * if OBBEBEXTaskModelRunner.RudderClient is null, assigns every input on the named rule object,
 * then reads the outputs and returns true.
 */
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRudderRuleBase
    {
        public static bool OBBEBEX_Pt3_Ch14_Sec1_2_2_1_Qrmin(
            int iMode,
            double iA,
            double iA1,
            double iC1,
            double iA2,
            double iC2,
            double iCr,
            out double ormean,
            out double oQrmin,
            out int oNumErr,
            GALDALOR.Common.MessageLog uMessageLog)
        {
            // Set default results
            oQrmin = 1e+99;
            // 1e+99 marks a result that was not computed; it stays in place whenever the method
            // returns false.
            ormean = 1e+99;
            oNumErr = 0;

            // With no client the method returns before touching any rule object, so callers must
            // check the return value rather than trust the outputs.
            if (OBBEBEXTaskModelRunner.RudderClient == null)
                return false;

            // The rule object is bound at run time, so a misspelled member or an incompatible
            // output only fails when the line executes, by throwing instead of returning false.
            dynamic rules = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_2_2_1_Qrmin;
            
            rules.iMode = 1;
            
            rules.iA = iA;
            rules.iA1 = iA1;
            rules.iC1 = iC1;
            rules.iA2 = iA2;
            rules.iC2 = iC2;
            rules.iCr = iCr;
            rules.uMessageLog = uMessageLog;
            
            // Outputs are read only after every input, including the message log, has been
            // assigned.
            ormean = (double)rules.ormean;
            oQrmin = (double)rules.oQrmin;
            oNumErr = (int)rules.oNumErr;
            
            return true;
        }

        public static bool OBBEBEX_Pt3_Ch14_Sec1_7_1_1(
            int iMode,
            double iB,
            double iKp,
            out double odp,
            out int oNumErr,
            GALDALOR.Common.MessageLog uMessageLog)
        {
            // Set default results
            odp = 1e+99;
            oNumErr = 0;

            // Same guard as the Qrmin method: a missing client yields false with odp still at
            // 1e+99.
            if (OBBEBEXTaskModelRunner.RudderClient == null)
                return false;

            dynamic rules = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_7_1_1;

            rules.iMode = 1;

            rules.iB = iB;
            rules.iKp = iKp;
            rules.uMessageLog = uMessageLog;

            // A missing or non-numeric output throws at these casts rather than leaving the
            // defaults.
            odp = (double)rules.odp;
            oNumErr = (int)rules.oNumErr;
            
            return true;
        }
    }
}
