/*
 * Fetches the ship's roll and pitch amplitudes from a rule engine bound at runtime. Both helpers
 * gather the same inputs: the common data, the rlsdef and design loads built with zero arguments,
 * and the assessment. They set these as properties on a rule object from RuleClient.Rules and then
 * read one result property. Any exception is logged as an error block and the helper returns 0.0
 * instead of throwing.
 */
using System;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Model;
using System.Windows.Forms;


namespace GALDALOR.ShipRules.GALRETO
{
    /// <summary>
    /// FEM Commands class for Load conditions.
    /// </summary>
    public partial class GALRETOFEMCommands_LoadConditions : FEMCommands_LoadConditions
    {
        /**
        * Calculate roll amplitude
        */
        private double GetRollAmplitude()
        {
            // The try also covers building the inputs, so a failure in any getter ends in the
            // catch as well.
            try
            {
                object HSRCommon = GetHSRCommon();
                object rlsdef = Getrlsdef(0.0d);
                object HSRDesignLoads = GetHSRDesignLoads(0.0d, 0.0d);

                object shipCo = Getassessment();

                object Rules = RuleClient.Rules;

                // Members are bound by name only at runtime, so a missing or misnamed rule member
                // throws here and is caught below.
                dynamic ruleCall = ((dynamic)Rules).RollAmplitude_OK;
                ruleCall.shipHM = this.ShipHM;
                ruleCall.HSRCommon = HSRCommon;
                ruleCall.rlsdef = rlsdef;
                ruleCall.HSRDesignLoads = HSRDesignLoads;
                ruleCall.assessment = shipCo;

                // The dynamic result is converted to double on assignment; a value that cannot
                // convert throws into the catch.
                double X = ruleCall.RollAmplitude;

                return X;
            }
            catch (Exception ex)
            {
                base.LogFileNewLine(2);
                base.LogFileHeader1("Error in rule-call: GetRollAmplitude", 1);
                base.LogFileText("ERROR", "Error in rule RollAmplitude_OK: " + ex.Message, "", 2);
                // On failure, callers receive 0.0, the same as a real zero amplitude; only the log
                // shows the error.
                return 0.0d;
            }

        }


        /**
        * Calculate pitch amplitude
        */
        private double GetPitchAmplitude()
        {
            try
            {
                object HSRCommon = GetHSRCommon();
                object rlsdef = Getrlsdef(0.0d);
                object HSRDesignLoads = GetHSRDesignLoads(0.0d, 0.0d);

                object shipCo = Getassessment();

                object Rules = RuleClient.Rules;

                dynamic ruleCall = ((dynamic)Rules).PitchAmplitude_OK;
                ruleCall.shipHM = this.ShipHM;
                ruleCall.HSRCommon = HSRCommon;
                ruleCall.rlsdef = rlsdef;
                ruleCall.HSRDesignLoads = HSRDesignLoads;
                ruleCall.assessment = shipCo;
                // Pitch uses the same inputs as roll plus this flag, which is set to false.
                ruleCall.UsefpEq1 = false;

                double X = ruleCall.PitchAmplitude;

                return X;
            }
            catch (Exception ex)
            {
                base.LogFileNewLine(2);
                base.LogFileHeader1("Error in rule-call: GetPitchAmplitude", 1);
                base.LogFileText("ERROR", "Error in rule PitchAmplitude_OK: " + ex.Message, "", 2);
                return 0.0d;
            }

        }

    }
}
