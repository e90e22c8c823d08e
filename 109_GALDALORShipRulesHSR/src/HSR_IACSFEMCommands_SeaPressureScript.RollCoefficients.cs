/*
 * Gets the roll amplitude and the CYG value used for roll sea pressure. It fills two rule objects
 * from ruleClient with the same ship model, shared HSR objects and assessment type, then reads one
 * result from each.
 */
using System.Windows.Forms;

using GALDALOR.Nauticus.Hull.Model;


using GALDALOR.ShipRules.Common; //For shared services / input enum types

namespace GALDALOR.ShipRules.HSR
{
    #region Seapressures

    //----------FEM Seapressure Commands--------------------------\\
    //-------------Main Mesh Seapressure  Commands--------------------\\

    #region HSR_IACSFEMCommands_SeaPressureScript
    //   --HSR_(IACSorNK)FEMCommands_SeaPressureScript--    //

    internal partial class HSR_IACSFEMCommands_SeaPressureScript: CommonSeaPressureScript
    {
        #region -----_Roll_-----
        /// <summary>
        /// isForFatigue picks the Fatigue or the Strength assessment for both rules, so the two out
        /// values always share one assessment type.
        /// </summary>
        private void GetPRollCoefficients(Ship shipHM, bool isForFatigue, out double rollAmplitude, out double CYG)
        {
            // The rule is bound with dynamic, so a misnamed input or result property fails only at
            // run time, not at compile time.
            dynamic rule = ruleClient.Rules.RollAmplitude_OK;


            rule.shipHM = shipHM;
            rule.HSRCommon = HSRCommon;
            rule.rlsdef = rlsdef;
            rule.HSRDesignLoads = HSRDesignLoads;
            if (isForFatigue)
            {
                rule.assessment = ruleClient.Enums.AssessmentType.Fatigue;
            }
            else
            {
                rule.assessment = ruleClient.Enums.AssessmentType.Strength;
            }
            

            // The amplitude is read only after every input and the assessment are set.
            rollAmplitude = rule.RollAmplitude;

            // The CYG rule gets the same four inputs as the roll rule, so both results come from
            // the same ship and load context.
            dynamic cygRule = ruleClient.Rules.CYG_OK;

            cygRule.shipHM = shipHM;
            cygRule.HSRCommon = HSRCommon;
            cygRule.rlsdef = rlsdef;
            cygRule.HSRDesignLoads = HSRDesignLoads;
            if (isForFatigue)
            {
                cygRule.assessment = ruleClient.Enums.AssessmentType.Fatigue;
            }
            else
            {
                cygRule.assessment = ruleClient.Enums.AssessmentType.Strength;
            }

            CYG   = cygRule.CYG; 
        }
        #endregion
    }
    #endregion //HSR_IACSFEMCommands_SeaPressureScript
}
#endregion //Seapressures
