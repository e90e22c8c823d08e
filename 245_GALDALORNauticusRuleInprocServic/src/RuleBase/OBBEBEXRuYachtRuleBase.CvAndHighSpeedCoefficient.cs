/*
 * Passes two yacht rule calculations, a Cv value and a high-speed coefficient, to rule objects
 * taken from the shared RuYachtRuleClient. Each method sets its inputs and message log on its rule
 * object, then reads back the result and an error count.
 */
namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    using GALDALOR.Common;

    using GALDALOR.Nauticus.RuleInprocService.Clients;

    using r = GALDALOR.Nauticus.RuleInprocService.Clients.DNVGLRUYACHTTaskModelRunner;


    /// <summary>
    /// The class to hold rules code for OBBEBEXRuYacht.
    /// The rules from OBBEBEXRuYacht are concentrated into this class.
    /// </summary>
    public static partial class OBBEBEXRuYachtRuleBase
    {
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_Cv(int iMode, double iL, double iV0, out double oCv, out int oNumErr, MessageLog uMessageLog)
        {
            // Outputs are zeroed first because out parameters must be assigned on every return
            // path, including the false one.
            oCv = 0.0;

            oNumErr = 0;
            if (r.RuYachtRuleClient == null)
                return false;


            // Members are bound at run time through dynamic, so a misspelled property name
            // compiles but throws when reached.
            dynamic OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1 = r.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_Cv;
            OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1.iMode = iMode;
            OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1.iL = iL;
            OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1.iV0 = iV0;
            OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1.uMessageLog = uMessageLog;
            // Outputs are read only after every input and the log are assigned.
            oCv = OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1.ocv;
            oNumErr = OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1.oNumErr;
            return true;
        }
        /// <summary>
        /// Returns true even when oNumErr is nonzero.
        /// </summary>
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_HighSpeedCoefficient(int iMode, double iV0, double iDelta, out double oCoeff, out int oNumErr, MessageLog uMessageLog)
        {
            oCoeff = 0.0;

            oNumErr = 0;
            if (r.RuYachtRuleClient == null)
                return false;


            dynamic HighSpeedCoefficient = r.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_HighSpeedCoefficient;
            HighSpeedCoefficient.iMode = iMode;
            HighSpeedCoefficient.iV0 = iV0;
            HighSpeedCoefficient.iDelta = iDelta;
            HighSpeedCoefficient.uMessageLog = uMessageLog;
            oCoeff = HighSpeedCoefficient.oCoeff;
            oNumErr = HighSpeedCoefficient.oNumErr;
            return true;
        }
    }
}
