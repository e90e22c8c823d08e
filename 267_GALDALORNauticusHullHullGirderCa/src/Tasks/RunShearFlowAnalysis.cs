/*
 * Runs the shear flow analysis as a task step. It looks up a cross-section, a ship and an error
 * list in the execution context by configurable key names and passes them to
 * SfDataTransfer.RunShearFlowAnalysisForSection. Afterwards it writes the cross-section and error
 * list back under the same keys. Without a cross-section or ship it logs a warning and records
 * errors instead.
 */
using System;

using Weldetec.TaskExecution;
using GALDALOR.ShipRules.Common;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SfFacade;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Tasks
{
    public class RunShearFlowAnalysis : Task
    {
        /// <summary>
        /// Static, so the lock serializes analyses across every task instance in the process.
        /// </summary>
        internal static Object RunShearFlowLock = new Object();

        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "CrossSection")]
        public string CrossSection { get; set; }

        [TaskProperty(EnumTaskPropertyType.InputFromContext, EnumUiType.String, "Ship")]
        public string Ship { get; set; }

        [TaskProperty(EnumTaskPropertyType.OutputToContext, EnumUiType.String, "ErrorList")]
        public string ErrorList { get; set; }


        protected override void ExecuteTask(IExecutionContext context)
        {
            base.ExecuteTask(context);

            // Empty property values fall back to default key names, so the task works unconfigured
            // when the context uses those names.
            if (string.IsNullOrEmpty(CrossSection))
                CrossSection = "CrossSection";
            if (string.IsNullOrEmpty(Ship))
                Ship = "Ship";
            if (string.IsNullOrEmpty(ErrorList))
                ErrorList = "ErrorList";

            // Lookups use 'as', so an entry of the wrong type is handled like an absent one.
            MCrossSection aCS = context[CrossSection] as MCrossSection;
            Ship usShip = context[Ship] as Ship;
            RuleErrorList aRuleErrorList = context[ErrorList] as RuleErrorList;
            
            // Check if input data to shear flow analysis are valid
            if (aCS != null && usShip != null)
            {
                Console.WriteLine("Running shearflow analysis.");

                lock (RunShearFlowLock)
                {
                    SfDataTransfer.RunShearFlowAnalysisForSection(usShip, ref aCS, ref aRuleErrorList);
                }
                Console.WriteLine("Shearflow analysis finished.");
                // Both objects are passed by ref and may be replaced, so the returned instances
                // are stored back; the error list is written even when null.
                context[ErrorList] = aRuleErrorList;
                context[CrossSection] = aCS;
            }
            else
            {
                Console.WriteLine("WARNING: Not able to run shearflow analysis!");
                // With no error list in the context, the failure shows only on the console.
                if (aRuleErrorList != null)
                {
                    aRuleErrorList.AddError("Not able to run shearflow analysis!");
                    if (aCS == null)
                    {
                        aRuleErrorList.AddError("No CrossSection found for shearflow analysis!");
                    }
                    if (usShip == null)
                    {
                        aRuleErrorList.AddError("No Ship found for shearflow analysis!");
                    }
                }
            }
        }
    }
}
