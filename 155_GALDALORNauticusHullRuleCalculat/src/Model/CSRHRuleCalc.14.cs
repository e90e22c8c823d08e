using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.Steel;
using GALDALOR.ShipRules.CSR;
using GALDALOR.ShipRules.CSR.HullSectionModulus.HullGirderStrength;
using System.Collections.Generic;                                               // for List
using System;
using CSISModel = GALDALOR.Nauticus.Hull.CsisModel;
using CSRENUMS = GALDALOR.ShipRules.CSR.RuleEnums;
using GALDALOR.ShipRules.CSR.VerificationOfStructuralStrength.BendingMoment;
using GALDALOR.Nauticus.Hull.Common;
using GALDALOR.ShipRules.CSR.VerificationOfStructuralStrength.BendingMoment.HullGirderStrength;
using GALDALOR.Nauticus.Hull.Basis.HMCommon;
using GALDALOR.Nauticus.Hull.Ruleresult.Implement;
using System.Reflection;
using GALDALOR.ShipRules.CSR.VerificationOfStructuralStrength.Acceleration;
using GALDALOR.ShipRules.CSR.VerificationOfStructuralStrength.NetThicknesses.HullGirderStrength;
using GALDALOR.Nauticus.Hull.Ruleresult;
using GALDALOR.ShipRules.CSR.HullSectionModulus;
using GALDALOR.ShipRules.CSR.HullSectionModulus.NetThicknesses;

using System.Xml.Serialization;
using System.Reflection.Emit;
using System.Data.Common;
using Weldetec.MsgHandler;
using ShipRules.RuleService;

using GALDALOR.Nauticus.Hull.Ruleresult.Interface;
using GALDALOR.ShipRules.CSR.CfShellPlating.Independent;
using GALDALOR.ShipRules.CSR.CfShellPlating.Dependent;
using GALDALOR.ShipRules.CSR.CfMovingPayloadBlock;
using GALDALOR.Nauticus.Hull.Common.Plugin;
using GALDALOR.ShipRules.CSR.DME.Input;
using GALDALOR.ShipRules.CSR.VerificationOfStructuralStrength.MultipleSingleLips;
using GALDALOR.ShipRules.CSR.DME;
using GALDALOR.Nauticus.Hull.Common.Util;
using GALDALOR.ShipRules.CSR.FFSTorsionalStrengthLng.HullGirderCheck;
using GALDALOR.ShipRules.ExportClasses;
using GALDALOR.ShipRules.CSR.VerificationOfStructuralStrength;
using GALDALOR.ShipRules.CSR.CfBottomRuleChk;
using GALDALOR.Nauticus.Hull.RuleCalculator.Util;
using GALDALOR.Nauticus.Hull.Ruleresult.ResultEnum;
using DEF = GALDALOR.Nauticus.Hull.Common.Definition;
using GALDALOR.Nauticus.Hull.Common.Plugin.Excel;
using MComApi = Weldetec.Core.Mathcont10.NoDLL.Api;
using GALDALOR.Nauticus.Hull.GirderInput;
using GALDALOR.Nauticus.Hull.RuleCalculator.Util.Config;
using GALDALOR.Nauticus.Hull.ProfileWindows;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.ShipRules.CSR.HullSectionModulus.Interfaces;
using GALDALOR.ShipRules.CSR.HullSectionModulus.Input;
using GALDALOR.Nauticus.Hull.Computer.Util;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.HullGirderCalc.Input;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using CalculationService.Proxy;
using GALDALOR.Nauticus.Hull.OptimizationService.Adapter;
using GALDALOR.Nauticus.Hull.CrossSectionComponent.Input;
using GALDALOR.Nauticus.Hull.CrossSectionComponent;
using GALDALOR.Nauticus.Hull.RuleCalculator.Services;
using GALDALOR.Nauticus.Hull.OptimizationService.Interfaces;
using Hull.Interface.OptimizationService.Data;
using GALDALOR.Nauticus.Hull.OptimizationService.Inputs;
using GALDALOR.Nauticus.Hull.RuleCalculator.Util.Converters.CSRHCost;
using static GALDALOR.Nauticus.Hull.OptimizationService.Inputs.FacadeData;
using Hull.Interface.OptimizationService.Input;
using GALDALOR.Nauticus.Hull.Basis.CalculationObject;
using System.Runtime.InteropServices.ComTypes;
using GALDALOR.Nauticus.Hull.RuleCalculator.Services.Task;
using GALDALOR.Nauticus.Hull.Model.Condition;
using GALDALOR.Nauticus.Hull.HullModel.RuleAssis.CheckInputCheck;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.ShipRules.CSR.LocalStructuralStrength.DeckStructures;
using GALDALOR.ShipRules.CSR.LocalStructuralStrength;
using GALDALOR.Nauticus.Hull.Ruleresult.Loads.Hull;
using GALDALOR.Nauticus.Hull.CsisModel;
using Ruleressult.Implement.Requst;
using GALDALOR.Nauticus.Hull.Ruleresult.Load;
using Load.Calculating.Hull;
using Load.Result.Hull;
using GALDALOR.Nauticus.Hull.RuleCalculator.Config;
using GALDALOR.Nauticus.Hull.Basis.Core;
using Microsoft.Win32;
using GALDALOR.Nauticus.Hull.Basis.Common;
using GALDALOR.Nauticus.Hull.HullModel.Input;

using s_Log = Weldetec.MsgHandler.Controller;
using r_Log = GALDALOR.ShipRules.RuleServiceLibrary;
using c_Log = GALDALOR.Nauticus.Hull.CrossSection;
using d_Log = GALDALOR.Nauticus.Hull.Computer;
using w_log = GALDALOR.Nauticus.Hull.ProfileWindows;
using f_Log = GALDALOR.Nauticus.Hull.GirderInput;
using e_Log = GALDALOR.Nauticus.Hull.HullGirderCalc;

using i_Log = GALDALOR.Nauticus.Hull.HullModel;

using b_Log = GALDALOR.Nauticus.Hull.ItemBaseData;
using g_log = GALDALOR.Nauticus.Hull.GirderCollection;

using q2_Log = GALDALOR.Nauticus.Hull.NumericalDecimalBox;

using u_Log = GALDALOR.Nauticus.Hull.RuleCalculator;
using uc_Log = GALDALOR.Nauticus.Hull.RuleCalculator.Control;
using mo_Log = GALDALOR.Nauticus.Hull.RuleCalculator.Model;
using us_Log = GALDALOR.Nauticus.Hull.RuleCalculator.Util.Config;
using co_Log = GALDALOR.ShipRules.CSR.HullSectionModulus;
using cf_Log = GALDALOR.ShipRules.CSR.HullSectionModulus.Interfaces;
using bi_Log = GALDALOR.ShipRules.CSR.HullSectionModulus.Input;
using hu_Log = GALDALOR.ShipRules.CSR.VerificationOfStructuralStrength.Acceleration;
using wt_Log = GALDALOR.ShipRules.CSR.VerificationOfStructuralStrength.AtWatertightBulkheads;
using bc_Log = GALDALOR.Nauticus.Hull.RuleCalculator.Util;
using av_Log = GALDALOR.Nauticus.Hull.RuleCalculator.Services;
using bd_Log = GALDALOR.Nauticus.Hull.RuleCalculator.Util.Converters.CSRHCost;
using be_Log = GALDALOR.ShipRules.CSR.VerificationOfStructuralStrength.BendingMoment.BucklingStrengthAssessmentAndLatticedCheck;
using bg_Log = GALDALOR.ShipRules.CSR.VerificationOfStructuralStrength.BendingMoment.BucklingStrengthAssessmentAndLatticedCheck.Input;
using bh_Log = GALDALOR.ShipRules.CSR.VerificationOfStructuralStrength.BendingMoment.HullGirderStrength;
using bk_Log = GALDALOR.ShipRules.CSR.VerificationOfStructuralStrength.BendingMoment;
using ck_Log = GALDALOR.ShipRules.CSR.LocalStructuralStrength.DeckStructures;
using cl_Log = GALDALOR.ShipRules.CSR.LocalStructuralStrength.MultipleSingleLips;
using cn_Log = GALDALOR.ShipRules.CSR.VerificationOfStructuralStrength.NetThicknesses.AshoreForShipsNotInDrydock;
using cp_Log = GALDALOR.ShipRules.CSR.VerificationOfStructuralStrength.NetThicknesses.AshoreInDrydock;
using Disturbance.DataModel;
using System.Windows.Controls;
using System.Windows;
using GALDALOR.Nauticus.Hull.Basis.WpfControls;
using DEF_Combobox = GALDALOR.Nauticus.Hull.NumericalDecimalBox.Definition;
using System.Xaml;
using System.Linq.Expressions;

using win = System.Windows;

using Exceptions = GALDALOR.Nauticus.Hull.Common.Exceptions;
using Point = GALDALOR.Nauticus.Hull.Base.Point;








namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CSRHRuleCalc : CommonRuleCalc
    {
        /// <summary>
        /// Asks the rules engine for the longitudinal acceleration envelope at height z for one
        /// ship, loading condition, load case and scenario. It never throws: any failure is logged
        /// and aXenv comes back as NaN, so callers must test with double.IsNaN rather than compare
        /// against a number.
        /// </summary>
        public void AccelerationsXEnvelope(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double z, out double aXenv)
        {
            try
            {
                // The rule object is dynamic, so every property set below and the read of aXenv
                // are bound at run time. A misspelt or renamed member surfaces as an exception
                // caught below, which turns it into NaN instead of a build error.
                dynamic rules = _ruleClient.Rules.aXenv_OK;
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                // The draught passed in is the loading condition's TlcMid, so the envelope follows
                // that condition's draught. A null loadingCondition throws here and ends in the
                // NaN path.
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                // Design loads are requested with all flags false and every numeric argument zero,
                // so no case-specific design-load inputs reach this acceleration query.
                rules.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);
                rules.assessment = _ruleClient.Enums.AssessmentType.Strength;
                // Height is assigned after all other inputs, just before the result is read, so
                // every input is in place when aXenv is evaluated.
                rules.z = z;
                // Reading aXenv is what triggers the rule evaluation; the assignments above only
                // prepare inputs. A failure in the engine therefore shows up on this line.
                aXenv = rules.aXenv;
            }
            catch (Exception ex)
            {
                // The log entry carries only the method name and the exception, not the load case,
                // scenario or z, so several failing calls look alike in the log.
                Log.Error(MethodInfo.GetCurrentMethod().Name, ex);
                // The out parameter must be assigned on every path, and NaN marks the failure so
                // that it spreads through any arithmetic done with it instead of passing for a
                // real acceleration.
                aXenv = double.NaN;
            }
        }

        /// <summary>
        /// Transverse counterpart of AccelerationsXEnvelope. It takes the same inputs in the same
        /// order and handles errors the same way, returning NaN in aYenv on any failure. Keep the
        /// two methods in step when one of them changes.
        /// </summary>
        public void AccelerationsYEnvelope(Ship theShip, LoadingCondition loadingCondition, CSRHLoadCaseEnum loadCase, CSRHLoadScenarioEnum loadScenario, double z, out double aYenv)
        {
            try
            {
                // A separate rule, aYenv_OK, is fetched for every call, and no rule object is
                // shared with the longitudinal query.
                dynamic rules = _ruleClient.Rules.aYenv_OK;
                rules.shipHM = theShip;
                rules.HSRCommon = GetHSRCommon();
                // Uses the same TlcMid draught as the longitudinal query, so the X and Y envelopes
                // for the same arguments refer to one draught.
                rules.rlsdef = GetRLSDEF(null, loadingCondition, loadCase, loadScenario, loadingCondition.TlcMid);
                rules.HSRDesignLoads = GetHSRDesignLoads(false, 0, 0, 0, 0, 0, false);
                rules.assessment = _ruleClient.Enums.AssessmentType.Strength;
                rules.z = z;
                // The property read here has to match the rule fetched above; reading the X
                // envelope from this rule fails at run time and yields NaN.
                aYenv = rules.aYenv;
            }
            catch (Exception ex)
            {
                Log.Error(MethodInfo.GetCurrentMethod().Name, ex);
                // NaN on failure, as for aXenv.
                aYenv = double.NaN;
            }
        }                

    }
}
