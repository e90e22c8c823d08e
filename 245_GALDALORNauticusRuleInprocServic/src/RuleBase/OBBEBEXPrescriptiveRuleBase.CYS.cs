/*
 * Computes a CYS value by delegating to the prescriptive rule client held statically by
 * OBBEBEXTaskModelRunner. The method fills a load-scenario object from the loading-condition
 * inputs. It binds that object, the ship model and the common and design-load objects to the
 * CYS_OK rule, then reads the rule's CYS result. The rule objects are dynamic, so their member
 * names are resolved only at run time.
 */
using System;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.RuleInprocService.Clients;
using GALDALOR.Nauticus.RuleInprocService.RuleLibrary.Helpers;

namespace GALDALOR.Nauticus.RuleInprocService.RuleBase
{
    public static partial class OBBEBEXPrescriptiveRuleBase
    {
        /// <summary>
        /// Run prescriptive CYS calc.
        /// </summary>
        public static double IACS_CYS_OK(Ship iShipHM,
                                         double idist_AP,
                                         double iTLC,
                                         double iDisplLC,
                                         double iAwLC,
                                         double iKr,
                                         double iGM,
                                         bool iIsStrengthAssessment,
                                         int idynLoadCaseNo)
        {
            // Without a client the method returns 0.0 rather than throwing, so callers cannot tell
            // this apart from a computed zero.
            if (null == OBBEBEXTaskModelRunner.PrescritiveRuleClient)
                return 0.0;
            
            var HSRCommon = RuleInterfaceHelperOBBEBEX.GetHSRCommon(OBBEBEXTaskModelRunner.PrescritiveRuleClient);

            // Both numeric arguments are fixed at 0.0 here.
            var HSR_Design_Loads = RuleInterfaceHelperOBBEBEX.GetHSRDesignLoads(
                OBBEBEXTaskModelRunner.PrescritiveRuleClient, 0.0, 0.0);


            dynamic classes = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Classes.RLOAD_SCENARIO();
            classes.Tlc = iTLC;
            // The same draught feeds both Tlc and TlcMid.
            classes.TlcMid = iTLC;

            //pass values to rule plugin
            classes.r_rollGyr = iKr;
            classes.GM = iGM;
            classes.displacement = iDisplLC;
            classes.waterPlaneArea = iAwLC;

            classes.loadScenario = 2;
            // Under C#'s default unchecked arithmetic, values outside -32768..32767 wrap when cast
            // to Int16.
            classes.dynLoadCaseNo = (System.Int16)idynLoadCaseNo;

            dynamic rules = OBBEBEXTaskModelRunner.PrescritiveRuleClient.Rules.CYS_OK;
            rules.shipHM = iShipHM;
            rules.rlsdef = classes;
            rules.HSRCommon = HSRCommon;
            rules.HSRDesignLoads = HSR_Design_Loads;
            rules.assessment = iIsStrengthAssessment
                ? OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Strength
                : OBBEBEXTaskModelRunner.PrescritiveRuleClient.Enums.AssessmentType.Fatigue;
            
            // The cast to double is checked at run time and throws if the returned value cannot be
            // converted.
            var CYS = (double)rules.CYS;
            return CYS;
        }
    }
}
