/*
 * Passes yacht rule inputs to a rule object on a shared client and copies its results back, and
 * turns a longitudinal position into a fraction of ship length. Both methods return results
 * through out parameters plus a success flag.
 */
using System;
using System.Linq;

using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using OBBEBEX.One.Geometry;
using GALDALOR.BRIX.Rules.Tasks;
using GALDALOR.Common;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXRuYachtRuleBase
    {

        public static bool OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_7_2_2_Mbmax(int iMode, int iType, Double iRy, Double iRm, Double iWs, Double iIs, Double iE, Double ils,
                                              Double iF, Double iAeff, Double iKs, out Double oMbmax, out Double oCki, out Double oFki, out int oNumErr, MessageLog uMessageLog)
        {
            // Outputs start at zero, so callers get defined values even when no client exists and
            // false is returned.
            oMbmax = 0.0;
            oCki = 0.0;
            oFki = 0.0;
            oNumErr = 0;

            if (DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient == null) return false;

            // All inputs, including the message log, are assigned before the outputs are read back
            // from this same object.
            var res = DNVGLRUYACHTTaskModelRunner.RuYachtRuleClient.Rules.OBBEBEX_RUYACHT_Pt3_Ch4_Sec3_7_2_2_Mbmax;

            res.iMode = iMode;
            res.iType = iType;
            res.iRy = iRy;
            res.iRm = iRm;
            res.iWs = iWs;
            res.iIs = iIs;
            res.iE = iE;
            res.ils = ils;
            res.iF = iF;
            res.iAeff = iAeff;
            res.iKs = iKs;
            res.uMessageLog = uMessageLog;

            oMbmax = res.oMbmax;
            oCki = res.oCki;
            oFki = res.oFki;
            oNumErr = res.oNumErr;

            return true;
        }

        public static bool XptoXdL(Ship iCsisShipData, Double iX, out Double oX, out Double oXdL)
        {

            oX = 0.0;
            oXdL = 0.0;

            oX = iX;

            // A length of zero or less leaves the fraction at zero instead of dividing by it.
            if (iCsisShipData.MainDimensions.L > 0.0)
            {
                oXdL = oX / iCsisShipData.MainDimensions.L;
            }

            // Clamp to 0..1: with L = 100, iX = 150 gives 1.5, cut to 1, and iX = -10 gives -0.1,
            // raised to 0.
            oXdL = Math.Max(oXdL, 0.0);
            oXdL = Math.Min(oXdL, 1.0);

            return true;
        }
    }
}
