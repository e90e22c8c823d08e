/*
 * Builds, as plain text, a script that computes the green sea deck pressure P_D for one load case;
 * each step appends assignments and comment lines to a string. GetScriptForGreenSeaLoadPd is the
 * entry point: it either sets P_D to zero, or writes constants, lengths, Cb, the adjusted x
 * position, fps, lref, Cw and an optional offshore factor, then hands the formula itself to one of
 * two abstract methods chosen by load case. Every shared fragment comes from the
 * CommonSeaPressureScript given to the constructor. Subclasses can call the protected corner
 * helper to get the wave pressure script for the BSR, BSP, OST and OSA cases. Order matters
 * because later script lines use variables defined by earlier ones.
 */
using System;
using System.Linq;
using System.Globalization;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.ShipRules.Common
{
    public abstract class CommonDeckPressureScript
    {

        /// <summary>
        /// Tolerance in metres for treating the origin shift as zero, so a shift of 1E-07 m leaves
        /// the xToUse line without an offset term.
        /// </summary>
        protected const double IsZeroTolerance = 1E-06d;

        /// <summary>
        /// Subclasses supply the P_D formula for the cases from HSM_1 up to, but not including,
        /// BSR_1P. The y and z arguments name the deck coordinate variables in the script. The
        /// final "return P_D;" is appended after this fragment, so the fragment is where P_D gets
        /// its value.
        /// </summary>
        protected abstract string GetScriptForPdHsmHsaFsm(HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, FEMCommands_LoadConditions loadCondCommand, Ship shipHullModel, RLOAD_SCENARIO_dummy rlsDef, FEMCommands_HullGeometry hullGeomCmd, double xMinMeter, double xMaxMeter, string yToUse, string zToUse, string offShoreFactorMultiply);

        /// <summary>
        /// Subclasses supply the P_D formula for BSR_1P and every later case; unlike the other
        /// abstract method, it gets no deck coordinate names.
        /// </summary>
        protected abstract string GetScriptForPdBsrBspOstOsa(HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, FEMCommands_LoadConditions loadCondCommand, Ship shipHullModel, RLOAD_SCENARIO_dummy rlsDef, FEMCommands_HullGeometry hullGeomCmd, double xMinMeter, double xMaxMeter, string offShoreFactorMultiply);

        /// <summary>
        /// Source of the shared script fragments (Cb, fps, lref, Cw, offshore factor, fy terms and
        /// wave pressures) used by both methods here.
        /// </summary>
        protected CommonSeaPressureScript SeaPressureClass { get; set; }

        protected CommonDeckPressureScript(CommonSeaPressureScript seaPressureClass)
        {
            this.SeaPressureClass = seaPressureClass;
        }
   

        /// <summary>
        /// Returns the whole script text and always ends it with "return P_D;". For fatigue, or for
        /// HSM_2, the script is only the zero assignment plus that return.
        /// </summary>
        public virtual string GetScriptForGreenSeaLoadPd(HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, FEMCommands_LoadConditions loadCondCommand, Ship shipHullModel, RLOAD_SCENARIO_dummy rlsDef, FEMCommands_HullGeometry hullGeomCmd, double xMinMeter, double xMaxMeter, bool isForFatigue)
        {
            string scriptToReturn = "";
            string yDkName = "y_dk";
            string zDkName = "z_dk";
            if (loadCase == HSRLoadCaseEnum.HSM_2 || isForFatigue)
            {
                scriptToReturn += "P_D = 0.0 kN/m2;\n";
             }
            else
            {//isForSeaPressure


                scriptToReturn += "// Gravity acceleration according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 1 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 1:\n";
                scriptToReturn += "g = 9.81 m/s2;\n";
                scriptToReturn += "// Density of seawater according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 1 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 1:\n";
                scriptToReturn += "rho = 1025 kg/m3;\n";

                double rule_lengthL = shipHullModel.MainDimensions.L;
                double ship_lengtLBP = shipHullModel.MainDimensions.Lbp;
                // Lower bound used for L_0, as the emitted comment states; for example, L = 95 m
                // gives L_0 = 110.0 m, and L = 200 m keeps 200.0.
                double rule_lengthL_tmp = Math.Max(rule_lengthL, 110.0d);

                double cb = shipHullModel.MainDimensions.Cb;
                // The out value from GetScriptForCB replaces the Cb read on the line above, and
                // the returned text carries the Cb result lines into the script.
                string scriptCbResultsAsMessage = SeaPressureClass.GetScriptForCB(shipHullModel, out cb);//with results output

                RestrictedServiceTypes _ServiceCode = shipHullModel.ApplicableRules.ServiceCode;
                bool _IsOBBEBEX_Offshore = shipHullModel.ApplicableRules.IsOBBEBEX_Offshore;


                //x position is relative to coordinate system origin for Xmesh. Needs to be adjusted due to new aft perpendicular notion
                double shifting_x = loadCondCommand.XGlobalToXmlInMeter(0.0d);

                scriptToReturn += "// Ship Length between perpendiculars:\n";
                // "0.0###" with the invariant culture always prints a period and between one and
                // four decimals, so 200 becomes "200.0" whatever the machine locale.
                scriptToReturn += "Lpp = " + ship_lengtLBP.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";
                scriptToReturn += "// Rule length according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 2 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 2:\n";
                scriptToReturn += "L = " + rule_lengthL.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";
                scriptToReturn += "// Rule length, but not to be taken less than 110 m, according to MELVENIX-RU-SHIP Pt.3 Ch.1 Sec.4 Table 2 and CSR Bc&Ot Pt.1 Ch.1 Sec.4 Table 2:\n";
                scriptToReturn += "L_0 = " + rule_lengthL_tmp.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";
                scriptToReturn +=  scriptCbResultsAsMessage;


                scriptToReturn += "// GeniE origin starts at aft perpendicular. Adjust x-position to start at rule length start:\n";
                // The offset term is emitted only when the origin shift is non-negligible. For
                // example, Lpp = 200, L = 196 and a shift of 1.5 give "xToUse = x - (Lpp - L) -
                // 1.5 m", which is x minus 5.5 m.
                if (Math.Abs(shifting_x) > IsZeroTolerance)
                {
                    scriptToReturn += "xToUse = x - (Lpp - L) - " + shifting_x.ToString("0.0###", System.Globalization.CultureInfo.InvariantCulture) + " m;\n";
                }
                else
                {
                    scriptToReturn += "xToUse = x - (Lpp - L);\n";
                } 
                scriptToReturn += SeaPressureClass.GetScriptForFps(loadScenario, _ServiceCode, _IsOBBEBEX_Offshore);


                double lref;
                // lref comes back through the out parameter and must be known before the Cw
                // fragment is built on the next line.
                scriptToReturn += SeaPressureClass.GetScriptForLrefCoefficient(shipHullModel, out lref);
                scriptToReturn += SeaPressureClass.GetScriptForWaveCoefficientCw(rule_lengthL, shipHullModel, lref, false);


                // Stays empty unless the offshore flag is set, so the subclass formulas get no
                // multiplier; otherwise it becomes "f_p_uls * ", a prefix for their pressure
                // terms.
                string offShoreFactorMultiply = "";
                if (shipHullModel.ApplicableRules.IsOBBEBEX_Offshore)
                {
                    string fOffshoreLoadMultiplyName = "f_p_uls";
                    // The y origin shift lets the offshore factor fragment work in the same
                    // shifted coordinates as the x adjustment above.
                    double yShifting = loadCondCommand.YGlobalToXmlInMeter(0.0d);
                    scriptToReturn += SeaPressureClass.AddOffshoreFactor(yShifting, shipHullModel, rlsDef, isForFatigue, fOffshoreLoadMultiplyName);
                    offShoreFactorMultiply = fOffshoreLoadMultiplyName + " * ";
                }



                // This test depends on the declaration order of HSRLoadCaseEnum: every member from
                // HSM_1 up to the one before BSR_1P goes to the first branch, and the rest go to
                // the second.
                if (loadCase >= HSRLoadCaseEnum.HSM_1 && loadCase < HSRLoadCaseEnum.BSR_1P)
                {
                    scriptToReturn += GetScriptForPdHsmHsaFsm(loadCase, loadScenario, loadCondCommand, shipHullModel, rlsDef, hullGeomCmd, xMinMeter, xMaxMeter, yDkName, zDkName, offShoreFactorMultiply);//also for fatigue
                }
                else
                {
                    scriptToReturn += GetScriptForPdBsrBspOstOsa(loadCase, loadScenario, loadCondCommand, shipHullModel, rlsDef, hullGeomCmd, xMinMeter, xMaxMeter, offShoreFactorMultiply);
                }

            }


            scriptToReturn += "return P_D;\n";
            return scriptToReturn;
            
        }


        /// <summary>
        /// Builds the wave pressure script at a deck corner for the BSR, BSP, OST and OSA cases by
        /// passing ship data and an accumulated prefix of shared terms to the matching
        /// SeaPressureClass builder. Any other load case returns only that prefix, which is empty
        /// unless the IACS rule flags are set.
        /// </summary>
        protected string GetScriptForPwBsrBspOstOsaAtGivenDeckCorner(HSRLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, FEMCommands_LoadConditions loadCondCommand, Ship shipHullModel, RLOAD_SCENARIO_dummy rlsDef, double fT, string offShoreFactorMultiply)
        {
            double Tlc = rlsDef.Tlc;
            double T = shipHullModel.MainDimensions.T;
            double rule_lengthL = shipHullModel.MainDimensions.L;
            double breadth_B = shipHullModel.MainDimensions.B;
            double rule_lengthL_tmp = Math.Max(rule_lengthL, 110.0d);
            double cb = shipHullModel.MainDimensions.Cb;
            string scriptCbResultsAsMessage = SeaPressureClass.GetScriptForCB(shipHullModel, out cb);


            int ruleEdition = shipHullModel.ApplicableRules.RuleEdition;
            RestrictedServiceTypes _ServiceCode = shipHullModel.ApplicableRules.ServiceCode;
            bool _IsBC_BCO = shipHullModel.GeneralShipData.BilgeKeel;
            double r_rollGyr = rlsDef.r_rollGyr;
            // Roll period from the gyration radius and GM: r = 10 m and GM = 2 m give 2.3·π·10 /
            // √19.62 ≈ 72.26 / 4.43 ≈ 16.3. It is computed for every case, but the BSR, BSP, OST
            // and OSA builders are the only ones to receive it.
            double wavePeriodTr = 2.3 * Math.PI * r_rollGyr / Math.Sqrt(9.81 * rlsDef.GM);
            bool _IsOBBEBEX_Offshore = shipHullModel.ApplicableRules.IsOBBEBEX_Offshore;
            bool isConsiderLightLoadingConditions = shipHullModel.Calculations.IsPartialShipStructuralAnalysis;
            bool isContainer = shipHullModel.ApplicableRules.IsContainerCarrier;


            // Null means no user roll angle; of the builders here, only the BSR pressure builder
            // receives it.
            double? rollAngle = null;
            // Only a GALRETO loading condition can supply a user roll angle; values of -1000 or
            // less are treated as unset and leave rollAngle null.
            if (shipHullModel.Loads.CurrentLoadingCondition is DNVRV5LoadingCondition)
            {
                if (((DNVRV5LoadingCondition)shipHullModel.Loads.CurrentLoadingCondition).UserRollAngle > -1000.0d)
                {
                    rollAngle = ((DNVRV5LoadingCondition)shipHullModel.Loads.CurrentLoadingCondition).UserRollAngle;
                }

            }

            // Collects term definitions that each builder gets as its usedinBowSternCalcs
            // argument, so fyB and fz are defined at most once in the output.
            string usedinBowSternCalcs = "";
            string yDkName = "y_dk";
            string zDkName = "z_dk";



            // Under CSR or MELVENIX IACS rules fyB and fz are always emitted once here, which is why
            // the torsion and OSA cases add fyB only for other rule sets.
            if (shipHullModel.ApplicableRules.IsCsr_IACS || shipHullModel.ApplicableRules.IsMelvenix_IACS)
            {
                usedinBowSternCalcs += SeaPressureClass.GetScriptForFyB(yDkName);
                usedinBowSternCalcs += SeaPressureClass.GetScriptForFz(zDkName);

            }


            switch (loadCase)
            {
                case HSRLoadCaseEnum.BSR_1P:
                case HSRLoadCaseEnum.BSR_2P:
                case HSRLoadCaseEnum.BSR_1S:
                case HSRLoadCaseEnum.BSR_2S:
                    // BSR cases add fyB1 and the Tr period fragment before the BSR wave pressure.
                    usedinBowSternCalcs += SeaPressureClass.GetScriptForFyB1(shipHullModel, breadth_B, yDkName);
                    usedinBowSternCalcs += SeaPressureClass.GetScriptForWavePeridTr(r_rollGyr, rlsDef.GM);
                    return SeaPressureClass.GetScriptForBsrPw(shipHullModel, loadCase, loadScenario, rule_lengthL, rule_lengthL_tmp, breadth_B, cb, fT, ruleEdition, false, _ServiceCode, _IsOBBEBEX_Offshore, _IsBC_BCO, r_rollGyr, wavePeriodTr, yDkName, zDkName, offShoreFactorMultiply, usedinBowSternCalcs, rollAngle);
                case HSRLoadCaseEnum.BSP_1P:
                case HSRLoadCaseEnum.BSP_2P:
                case HSRLoadCaseEnum.BSP_1S:
                case HSRLoadCaseEnum.BSP_2S:
                    // BSP cases add fyB1 but no Tr fragment, although the computed wavePeriodTr is
                    // still passed as an argument.
                    usedinBowSternCalcs += SeaPressureClass.GetScriptForFyB1(shipHullModel, breadth_B, yDkName);
                    return SeaPressureClass.GetScriptForBspPw(shipHullModel, loadCase, loadScenario, rule_lengthL, rule_lengthL_tmp, Tlc, T, cb, fT, ruleEdition, false, _ServiceCode, _IsOBBEBEX_Offshore, wavePeriodTr, isConsiderLightLoadingConditions, isContainer, yDkName, zDkName, offShoreFactorMultiply, usedinBowSternCalcs);
                case HSRLoadCaseEnum.OST_1P:
                case HSRLoadCaseEnum.OST_2P:
                case HSRLoadCaseEnum.OST_1S:
                case HSRLoadCaseEnum.OST_2S:
                    // Adds fyB only when the earlier IACS block did not add it, which keeps fyB
                    // from being defined twice.
                    if (!shipHullModel.ApplicableRules.IsCsr_IACS && !shipHullModel.ApplicableRules.IsMelvenix_IACS)
                    {
                        usedinBowSternCalcs += SeaPressureClass.GetScriptForFyB(yDkName);
                    }
                    return SeaPressureClass.GetScriptForOstPw(shipHullModel, loadCase, loadScenario, rule_lengthL, rule_lengthL_tmp, breadth_B, cb, fT, ruleEdition, false, _ServiceCode, _IsOBBEBEX_Offshore, _IsBC_BCO, r_rollGyr, wavePeriodTr, yDkName, zDkName, offShoreFactorMultiply, usedinBowSternCalcs);
                case HSRLoadCaseEnum.OSA_1P:
                case HSRLoadCaseEnum.OSA_2P:
                case HSRLoadCaseEnum.OSA_1S:
                case HSRLoadCaseEnum.OSA_2S:
                    if (!shipHullModel.ApplicableRules.IsCsr_IACS && !shipHullModel.ApplicableRules.IsMelvenix_IACS)
                    {
                        usedinBowSternCalcs += SeaPressureClass.GetScriptForFyB(yDkName);
                    }
                    
                    return SeaPressureClass.GetScriptForOsaPw(shipHullModel, loadCase, loadScenario, rule_lengthL, rule_lengthL_tmp, breadth_B, Tlc, cb, fT, ruleEdition, false, _ServiceCode, _IsOBBEBEX_Offshore, _IsBC_BCO, r_rollGyr, wavePeriodTr, yDkName, zDkName, offShoreFactorMultiply, usedinBowSternCalcs);
                default:
                    // For cases outside the four groups, only the shared fy terms are returned,
                    // with no pressure formula.
                    return usedinBowSternCalcs;
            }
        }
    }
}
