using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    /// <summary>
    /// Provides static wrappers around the rudder rule methods of the rudder client.
    ///
    /// Parameters
    /// ----------
    /// iMode
    ///     Rudder type
    /// iSemiSpadeOrSpade
    ///     Semi-spade or spade type rudder
    /// iOpening
    ///     Rudder with openings
    /// it
    ///     Actual design temperature
    /// uMessageLog
    ///     Message log (GALDALOR.Common.MessageLog) for reporting calculation results
    ///
    /// Return values / ByRef outputs
    /// ------------------------------
    /// otv
    ///     Torque factor [-] (NaN when the rule returns an out-of-range value)
    /// otr
    ///     Required torque (NaN when the rule returns an out-of-range value)
    /// oNumErr
    ///     Number of input errors reported by the rule
    /// Returns
    ///     false if no rudder client is available, true otherwise.
    /// </summary>
    public static partial class OBBEBEXRudderRuleBase
    {
        public static bool OBBEBEX_Pt3_Ch14_Sec1_5_3_5_t(int iMode, bool iSemiSpadeOrSpade, bool iOpening, double it,
                                                        out double otv, out double otr, out int oNumErr, MessageLog uMessageLog)
        {
            // Outputs are set before the client check so that a false return still leaves NaN
            // torques and zero errors.
            otv = otr = double.NaN;
            oNumErr = 0;

            if (OBBEBEXTaskModelRunner.RudderClient == null)
                return false;

            // Member names are bound at run time, so a misspelt name fails only when the call
            // runs.
            dynamic rules = OBBEBEXTaskModelRunner.RudderClient.Rules.OBBEBEX_Pt3_Ch14_Sec1_5_3_5_t;
            // Inputs are set one by one on the dynamic rule object before any output is read, so
            // the outputs reflect these values.
            rules.iMode               = iMode;
            rules.iSemiSpadeOrSpade   = iSemiSpadeOrSpade;
            rules.iOpening            = iOpening;
            rules.it                  = it;
            rules.uMessageLog         = uMessageLog;
            // Results at or above 1e99 are treated as out of range and become NaN. A NaN result
            // also fails the comparison and stays NaN.
            otv  = rules.otv < 1e99 ? rules.otv : double.NaN;
            otr  = rules.otr < 1e99 ? rules.otr : double.NaN;
            oNumErr = rules.oNumErr;

            return true;
        }
    }
}
