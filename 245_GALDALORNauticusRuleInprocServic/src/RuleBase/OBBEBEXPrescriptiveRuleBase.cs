/*
 * Passes two prescriptive rule calculations to a dynamic rule object reached through the shared
 * OBBEBEXTaskModelRunner.PrescritiveRuleClient. That client must be set before any call can
 * produce results. Each method first writes its inputs as properties on a named rule and then
 * reads the outputs back as properties.
 */
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    /// <summary>
    /// Static adapter over OBBEBEXTaskModelRunner.PrescritiveRuleClient; each method returns false
    /// when no client is set, and true once the dynamic rule has been read.
    /// </summary>
    public static partial class OBBEBEXPrescriptiveRuleBase
    {

        #region Rule 3.2.3 - Method 2

        public static bool MaterialFactor_k_OK(
            MEnumSteelType steelType,
            double yieldReh,
            double tensionRm,         
            string materialName,
            out double k)
        {
            var _k = 0.0d;
            // The out value is set to 0 first, so it is defined even on the early false return.
            k = _k;

            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
            {
                return false;
            }
           
            // Rule and property names are resolved at run time, so a wrong name is not caught at
            // compile time.
            dynamic rules = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.MaterialFactor_k_OK;
            rules.steelType = steelType;
            rules.yieldReh = yieldReh;
            rules.tensionRm = tensionRm;
            rules.materialName = materialName;              
            // k is read only after all four inputs are assigned, so any value the rule derives
            // from them is in place.
            _k = rules.k;          

            k = _k;
            return true;
        }

        public static bool OBBEBEX_Pt5_Ch2_Sec3_2_2_3(
        int iMode,
        Ship iCsisShipData,
        double iAW,
        double iADK,
        double iAWL,
        double iZf,
        double iXdL,
        int iAssessment,
        out double oMHog,
        out double oMSag,
        out int oNumErr,
        MessageLog uMessageLog)
        {
            var _oMHog = 0.0d;
            var _oMSag = 0.0d;
            var _oNumErr = 0;

            oMHog = _oMHog;
            oMSag = _oMSag;
            oNumErr = _oNumErr;

            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
            {
                return false;
            }

            dynamic rules = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.OBBEBEX_Pt5_Ch2_Sec3_2_2_3;
            rules.iMode = iMode;
            // Property names must match the rule's own spelling, such as ishipHM here and
            // iassessment below, not the parameter names.
            rules.ishipHM = iCsisShipData;

            rules.iAW = iAW;
            rules.iADK = iADK;
            rules.iAWL = iAWL;

            rules.iZf = iZf;
            rules.iXdL = iXdL;
            rules.iassessment = iAssessment;

            // ifp is always 1.0 here and cannot be set by callers.
            rules.ifp = 1.0d;

            rules.uMessageLog = uMessageLog;
                 
            _oMHog = rules.oMHog;
            _oMSag = rules.oMSag;
            // The method returns true whatever oNumErr holds, because true only means the client
            // was present.
            _oNumErr = rules.oNumErr;

            oMHog = _oMHog;
            oMSag = _oMSag;
            oNumErr = _oNumErr;
            return true;
        }

        #endregion

    }
}
