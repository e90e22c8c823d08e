using System;
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        #region Pt3, Ch3

        #region Pt3, Ch3, Sec3

        #region Pt3, Ch3, Sec3.2

        #region Pt3, Ch3, Sec3.2.3 Pt3 Ch3 - RULE-88637-2.2 Design loads on deck  2.2.1 - 2.2.3

        #region Pt3 Ch3 - RULE-88637-2.2 Design loads on deck

        /// <summary>
        /// Calculates quasi-static sea pressures (QWV) acting on the weather deck.
        /// Reference: OBBEBEX-RU-YACHT-RULE (RULE-84005)
        /// </summary>
        /// <param name="iMode">0: psea acting perpendicular to the deck. 1: psea acting at an angle to the deck plating.</param>
        /// <param name="iL">Rule length [m]</param>
        /// <param name="iB">Greatest moulded breadth [m]</param>
        /// <param name="iCB">Block coefficient</param>
        /// <param name="iV0">Harmonised speed in m/s. 2.2.3.4 Harmonised speed for deck</param>
        /// <param name="iXdL">Longitudinal distance between deck edge, also cbd for ships with several houses, and after end of Ld (Aft is negative) [m].</param>
        /// <param name="iRSA">Range of service, assuming North Atlantic if not stated.</param>
        /// <param name="iIsFlooded">Indicates whether to use flooded water line Tflooded or normal water line Ts for CB</param>
        /// <param name="oQWVpos">Positive sea pressure</param>
        /// <param name="oQWVneg">Negative sea pressure</param>
        /// <param name="oNumErr">returns number of errors detected</param>
        /// <param name="uMessageLog">uMessageLog</param>
        /// <returns>bool</returns>
        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_2_3_2_QWV(int iMode, double iL, double iB, double iCB, double iV0,
            double iXdL, string iRSA, bool iIsFlooded, out double oQWVpos, out double oQWVneg, out int oNumErr,
            MessageLog uMessageLog)
        {
            // The outputs are assigned zero first because C# requires every out parameter to be
            // set before the early return below.
            oQWVpos = 0;
            oQWVneg = 0;
            oNumErr = 0;
            // With no rule client there is nothing to evaluate, so the method returns false and
            // leaves both pressures and the error count at zero.
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
                return false;

            // The rule object is dynamic, so member names are bound only at run time; a misspelt
            // name fails at run time, not at compile time.
            dynamic rules = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_2_3_2_QWV;
            rules.iMode = iMode;
            rules.iL = iL;
            rules.iB = iB;
            rules.iCB = iCB;
            rules.iV0 = iV0;
            rules.iXdL = iXdL;
            rules.iRSA = iRSA;
            rules.iIsFlooded = iIsFlooded;
            // All inputs, including the message log, are assigned before any output is read below,
            // so the outputs are always read after the full set of inputs.
            rules.uMessageLog = uMessageLog;
            oQWVpos = rules.oQWVpos;
            oQWVneg = rules.oQWVneg;
            oNumErr = rules.oNumErr;
            // True only means a rule client was present; callers should check oNumErr for rule
            // errors.
            return true;
        }

        #endregion

        #endregion

        #endregion

        #endregion

        #endregion
    }
}
