/*
 * Wraps calls to the prescriptive rule engine for a ship hull model. Each method returns 0 when no
 * rule client is set. Otherwise it takes a rule object from the client, assigns the ship and, for
 * the load-condition variants, a load scenario carrying the caller's value, then reads one result
 * property. Members are bound at runtime through dynamic, so a renamed or missing member fails
 * only when that line runs.
 */
using GALDALOR.Nauticus.RuleInprocService.Clients;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        #region IACS_Cwp
        public static double IACS_Cwp_LC_OK(GALDALOR.Nauticus.Hull.Model.Ship iShipHM, double iAwLC)
        {
            double Cwp_LC_OK = 0;

            // A null client yields 0 rather than an error, so callers cannot tell a missing client
            // from a real zero result.
            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
                return Cwp_LC_OK;

            // The scenario carries iAwLC as waterPlaneArea and reaches the rule through rlsdef
            // below.
            dynamic clsDNVSID = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();

            clsDNVSID.waterPlaneArea = iAwLC;

            dynamic obbebex_rule_Cwp = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.Cwp_LC_OK;

            obbebex_rule_Cwp.shipHM = iShipHM;
            obbebex_rule_Cwp.rlsdef = clsDNVSID;

            // Inputs are assigned before the result is read, so the value read can reflect this
            // ship and scenario.
            Cwp_LC_OK = obbebex_rule_Cwp.Cwp;
 
            return Cwp_LC_OK;
        }
        #endregion

        #region IACS_fBL_OK
        public static double IACS_fBL_OK(GALDALOR.Nauticus.Hull.Model.Ship iShipHM)
        {
            double IACS_fBL_OK = 0.0;

            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
                return IACS_fBL_OK;

            dynamic obbebex_rule_fBL = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.fBL_OK;

            obbebex_rule_fBL.shipHM = iShipHM;

            // No scenario is attached here, so the only input given to the rule is the ship model.
            IACS_fBL_OK = obbebex_rule_fBL.fBL;
 
            return IACS_fBL_OK;
        }
        #endregion

        #region IACS_fTL_OK
        public static double IACS_fTL_OK(GALDALOR.Nauticus.Hull.Model.Ship iShipHM, double iTLC)
        {
            double IACS_fTL_OK = 0.0;

            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
                return IACS_fTL_OK;

            OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            
            dynamic obbebex_rule_fTL = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.fTL_OK;

            obbebex_rule_fTL.shipHM = iShipHM;

            IACS_fTL_OK = obbebex_rule_fTL.fTL;
 
            return IACS_fTL_OK;
        }
        #endregion

        #region IACS_fTL_LC_OK
        public static double IACS_fTL_LC_OK(GALDALOR.Nauticus.Hull.Model.Ship iShipHM, double iTLC)
        {
            double IACS_fTL_LC_OK = 0.0;

            if (OBBEBEXTaskModelRunner.PrescritiveRuleClient == null)
                return IACS_fTL_LC_OK;

            dynamic clsDNVSID = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();

            // Both fields get the same value, so 12.5 becomes both Tlc and TlcMid.
            clsDNVSID.Tlc = iTLC;
            clsDNVSID.TlcMid = iTLC;

            dynamic obbebex_rule_fTL = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.fTL_LC_OK;

            obbebex_rule_fTL.shipHM = iShipHM;
            obbebex_rule_fTL.rlsdef = clsDNVSID;

            IACS_fTL_LC_OK = obbebex_rule_fTL.fTL;
 
            return IACS_fTL_LC_OK;
        }
        #endregion
    }
}
