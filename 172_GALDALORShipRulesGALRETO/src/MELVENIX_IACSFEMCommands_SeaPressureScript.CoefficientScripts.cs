/*
 * Builds the text of script lines that define sea pressure coefficients for FEM scripts.
 * GetScriptForFps_IACS and GetScriptForCB each take a rule object from ruleClient, assign it the
 * ship model and rlsdef, read the computed value, and write it as an assignment line.
 * GetScriptForFz emits a fixed conditional fragment built around the caller's coordinate
 * expression. The other overrides here return empty text, and GetScriptForLambda also reports
 * lambda as zero.
 */
using System.Globalization;

namespace GALDALOR.ShipRules.GALRETO
{
    /// <summary>
    /// A class for the script textual generation of sea pressure coefficients for FEM
    /// </summary>
    internal partial class MELVENIX_IACSFEMCommands_SeaPressureScript : Common.CommonSeaPressureScript
    {
        /// <summary>
        /// Returns empty text for every argument; the f_ps line comes from GetScriptForFps_IACS
        /// instead.
        /// </summary>
        public override string GetScriptForFps(GALDALOR.Nauticus.Hull.Model.CSRHLoadScenarioEnum loadScenario,
                                                 GALDALOR.Nauticus.Hull.CsisModel.RestrictedServiceTypes serviceCode = default(GALDALOR.Nauticus.Hull.CsisModel.RestrictedServiceTypes),
                                                 bool isOffshore = false)
        {
            return "";
        }

        public string GetScriptForFps_IACS(GALDALOR.Nauticus.Hull.Model.Ship shipHM)
        {
            string output = "";

            //Find rule
            var rule = ruleClient.Rules.fps_OK;

            //Link in the SCL arguments
            rule.shipHM = shipHM;
            // Both inputs are set on the rule before rule.fps is read, so the value is computed
            // for this ship and rlsdef.
            rule.rlsdef = rlsdef;

            //Calculate
            dynamic fps = rule.fps;

            output += "// Coefficient for strength assessments\n";
            // The format keeps one to seven decimals, so 1 becomes "1.0" and 0.123456789 becomes
            // "0.1234568". Invariant culture keeps the dot as the decimal separator.
            output += "f_ps = " + fps.ToString("0.0######", CultureInfo.InvariantCulture) + ";\n";

            return output;
        }

        protected override string GetScriptForKa(GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum loadCase, bool isForFatigue,
                                                 double blockCoefficientCb, int ruleVersion, string yToUse)
        {
            return "";
        }

        protected override string GetScriptForKp(GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum loadCase, 
                                                 bool isForFatigue, string yToUse)
        {
            return "";
        }

        private string GetScriptForFCorr(double draughtTlc, double shipLengthL)
        {
            return "";
        }

        private string GetValueScriptForFCorr(double draughtTlc, double shipLengthL, double fT, double blockCoefficientCb)
        {
           return "";
        }

        protected override string GetScriptForFyz(GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum loadCase, 
                                                  bool isForFatigue, string yToUse)
        {
            return "";
        }

        protected override string GetScriptForLambda(GALDALOR.Nauticus.Hull.CsisModel.Enums.HSRLoadCaseEnum loadCase, 
                                                     bool isForFatigue, double fT, double shipLengthL, double wavePeriodTr, out double lambda)
        {
            string output = "";

            // The out parameter must be assigned before returning, so callers receive 0.0
            // alongside empty text.
            lambda = 0.0;
            return output;
        }

        public override string GetScriptForCB(GALDALOR.Nauticus.Hull.Model.Ship shipHM, out double c_B)
        {
            string output = "";
            dynamic rule = ruleClient.Rules.Cb_LC_OK;

            rule.shipHM = shipHM;
            rule.rlsdef = rlsdef;

            // The value is both handed back through c_B and written into the script line.
            c_B = rule.Cb;

            output += "// Block coefficient for loading condition\n";
            output += "C_B = " + c_B.ToString("0.0######", CultureInfo.InvariantCulture) + ";\n";

            return output;
        }

        public override string GetScriptForFz(string zToUse)
        {
            // With z = 4 m and T_lc = 10 m, f_z = 0.4. With z = 12 m, it is capped at 1.0. The
            // T_lc <= 0 branch avoids dividing by zero or a negative draught.
            return "// Ratio between the Z-coordinate of the load point and T_LC:\n" +
                    "if (T_lc <= 0.0 m) \n" +
                    "   f_z = 1.0;\n" +
                    "else \n" +
                    "   f_z = Math.min(1.0, " + zToUse + " / T_lc);\n";
        }

        /// <summary>
        /// Returns empty text, so no f_yB1 line is added.
        /// </summary>
        public override string GetScriptForFyB1(GALDALOR.Nauticus.Hull.Model.Ship shipHullModel, double moldedBreadthB, string yToUse)
        {
            return "";
        }
    }
}
