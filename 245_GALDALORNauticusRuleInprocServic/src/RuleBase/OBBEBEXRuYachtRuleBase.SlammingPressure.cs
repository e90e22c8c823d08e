/*
 * Passes slamming-pressure inputs to a rule object fetched by name from a shared rule client, then
 * copies its results back into out parameters. The method zeroes every output first and returns
 * false if no client is set. Otherwise it sets all inputs and the message log, reads the six
 * results and returns true.
 */
using System;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using DNVSR = OBBEBEX.ShipRules;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {
        #region Slamming pressure calculation

        public static bool OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_2_2_Psl(Int32 iMode,                     // 0 = GA,  1 = shell, 2 = deck
                                                                      double iL, // m
                                                                      double iXbL,                    // -
                                                                      double i_s,                    // m
                                                                      double iDelta,           // m
                                                                      double iTH,           // m or - (0.12)
                                                                      Int32 iSLType,        // 0 = rectangular    1 = trapezoidal
                                                                      double iSLAlpha,       // -
                                                                      double iGZ,            // m (1)
                                                                      double iXbLSLStart,             // - (NC)
                                                                      double iXbLSLEnd,               // - (NC)
                                                                      out double oPsl,     // kN/m2
                                                                      out double oV0,      // km/h
                                                                      out double oVsl,     // km/h
                                                                      out double oCvs,     // -
                                                                      out double oCc,      // -
                                                                      out Int32 oNumErr,
                                                                      GALDALOR.Common.MessageLog uMessageLog)      // -
        {
            // Outputs are zeroed before the client check, so a false return still leaves every out
            // value defined as 0.
            oPsl = 0.0;
            oV0 = 0.0;
            oVsl = 0.0;
            oCvs = 0.0;
            oCc = 0.0;
            oNumErr = 0;

            // With no client loaded nothing is computed, so callers must test the return value,
            // since a pressure of 0 is not itself a failure signal.
            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null)
            {
                return false;
            }

            // Because these objects are dynamic, rule and property names are bound at run time. A
            // renamed member on the rule side fails only when this code runs, not when it
            // compiles.
            dynamic dynRules = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules;

            dynamic OBBEBEX_RUYACHT = dynRules.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_2_2_Psl;

            OBBEBEX_RUYACHT.iMode = iMode;
            OBBEBEX_RUYACHT.iL = iL;
            OBBEBEX_RUYACHT.iXbL = iXbL;
            OBBEBEX_RUYACHT.i_s = i_s;
            OBBEBEX_RUYACHT.iDelta = iDelta;
            OBBEBEX_RUYACHT.iTH = iTH;
            OBBEBEX_RUYACHT.iSLType = iSLType;
            OBBEBEX_RUYACHT.iSLAlpha = iSLAlpha;
            OBBEBEX_RUYACHT.iGZ = iGZ;
            OBBEBEX_RUYACHT.iXbLSLStart = iXbLSLStart;
            OBBEBEX_RUYACHT.iXbLSLEnd = iXbLSLEnd;

            // The log is attached after the inputs and before any output is read, so the results
            // are read only once every input is in place.
            OBBEBEX_RUYACHT.uMessageLog = uMessageLog;

            oPsl = OBBEBEX_RUYACHT.oPsl;
            oV0 = OBBEBEX_RUYACHT.oV0;
            oVsl = OBBEBEX_RUYACHT.oVsl;
            oCvs = OBBEBEX_RUYACHT.oCvs;
            oCc = OBBEBEX_RUYACHT.oCc;
            // Errors found by the rule come back through oNumErr, not through the return value.
            oNumErr = OBBEBEX_RUYACHT.oNumErr;

            // True means only that the client was present; check oNumErr for the rule's own error
            // count.
            return true;
        }

        #endregion
    }
}
