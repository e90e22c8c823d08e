/*
 * Builds text fragments of a load script: an offshore sea pressure adjustment factor, the
 * reference length L_ref and the wave coefficient C_w. Each method writes comment and assignment
 * lines into a string, formatting numbers with the invariant culture so the decimal separator is
 * always a point. L_ref and C_w come from rule objects on ruleClient, whose inputs are set as
 * properties before the result property is read.
 */
using System;
using System.Globalization;
using GALDALOR.ShipRules.Common;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.Basis;


namespace GALDALOR.ShipRules.GALRETO
{
    partial class MELVENIX_IACSFEMCommands_SeaPressureScript : CommonSeaPressureScript
    {
        public override string AddOffshoreFactor(double yCenterLineInGeniE, Ship shipHullModel, RLOAD_SCENARIO_dummy rlsDef, bool isForFatigue, string offshoreFactorName)
        {
            string strContent = "";

            // Fatigue runs never use the direct-calculated factors and go straight to the loading
            // condition factor.
            if (shipHullModel.DirectCalculatedLoads.HasData && !isForFatigue)
            {
                //get value of kEPo kESb and write text;
                double FactorForPort = shipHullModel.DirectCalculatedLoads.GetSeaPressureFactor(rlsDef.dynLoadCaseNo, 1); //port 
                // The second argument picks the side: 1 for port, -1 for starboard.
                double FactorForStb = shipHullModel.DirectCalculatedLoads.GetSeaPressureFactor(rlsDef.dynLoadCaseNo, -1);//stb

                // Both factors must be non-zero; with port 1.1 and starboard 0, this block is
                // skipped and the loading condition factor is written instead.
                if ((Math.Abs(FactorForPort) > 0) && (Math.Abs(FactorForStb) > 0))
                {
                    strContent += "// Offshore ship adjustment factor for external sea pressure according to MELVENIX-OS-C102 Ch.2 Sec.2 [3.5.1]:\n";
                    // The "0.0###" format keeps one to four decimals: 1 gives "1.0" and 1.23456
                    // gives "1.2346".
                    strContent += "factorPo" + " = " + FactorForPort.ToString("0.0###", CultureInfo.InvariantCulture) + ";\n";
                    strContent += "factorSb" + " = " + FactorForStb.ToString("0.0###", CultureInfo.InvariantCulture) + ";\n";
                    // The emitted script chooses the side from the sign of y, so y = 0 takes the
                    // port factor.
                    strContent += "if ( y >= 0.0 )\n";
                    strContent += "   factor = factorPo;\n";
                    strContent += "else\n";
                    strContent += "   factor = factorSb;\n";

                    return strContent;
                }
            }
            
            // With no current loading condition and no direct factors written, the method returns
            // an empty string.
            if (shipHullModel.Loads.CurrentLoadingCondition != null)
            {
                double factor = shipHullModel.Loads.CurrentLoadingCondition.GetDynamicExternalSeaPressureFactor();
                strContent += "// Offshore ship adjustment factor for external sea pressure according to MELVENIX-OS-C102 Ch.2 Sec.2 [3.5.1]:\n";
                strContent += "factor" + " = " + factor.ToString("0.0###", CultureInfo.InvariantCulture) + ";\n";
            }
            return strContent;
        }

        public override string GetScriptForLrefCoefficient(Ship shipHM, out double lRef)
        {
            string strContent = "// get Lref\n";
            lRef = 0;
            // All inputs are assigned before Lref is read, and the value is also returned through
            // lRef.
            var lrefOK = ruleClient.Rules.Lref_OK;
            lrefOK.shipHM = shipHM;
            lrefOK.rlsdef = base.rlsdef;
            lrefOK.HSRCommon = base.HSRCommon;
            lrefOK.HSRDesignLoads = base.HSRDesignLoads;

            lRef = lrefOK.Lref;

            strContent += "L_ref = " + lRef.ToString("0.0######", CultureInfo.InvariantCulture) + ";\n";

            return strContent;
        }


        public override string GetScriptForWaveCoefficientCw(Double shipLengthL, Ship shipHM = null, double lRef = 0, bool isForFatigue = false)
        {
            string strContent = "// get Cw\n";
            double cw = 0;
            var cwOK = ruleClient.Rules.Cw_OK;            
            cwOK.shipHM = shipHM;           
            cwOK.Lref = lRef;
            // The assessment type follows isForFatigue, so strength and fatigue runs can produce
            // different C_w values.
            if (isForFatigue)
                cwOK.assessment = ruleClient.Enums.AssessmentType.Fatigue;
            else
                cwOK.assessment = ruleClient.Enums.AssessmentType.Strength;
            cw = cwOK.Cw;            
            strContent += "C_w = " + cw.ToString("0.0######", CultureInfo.InvariantCulture) + " m;\n";
            
            return strContent;
        }
    }

}
