/*
 * Runs the fatigue rule scripts through a RuleInprocClient. MakeRuleClient builds or loads that
 * client, and the handler then uses it to generate load conditions and to compute results for one
 * hot spot. Both operations choose a script file and task name from the ship's applicable-rule
 * flags, with IsCSR tested first, then load the script, run the task and read the "ErrorList"
 * MessageLog from the rule service's execution context. Exceptions and logged messages are
 * flattened into string lists: the caller's out list for load conditions, and the hot spot's
 * Results.ErrorStringList for calculations. A ship matching none of the tested flags gets
 * NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.SinglePanelFatigueModel
{
    public class RuleHandler
    {
        /// <summary>
        /// Shared by both operations. If it is null, GenerateLoadConditions returns false and
        /// CalculateFatigue throws.
        /// </summary>
        private RuleInprocClient _ruleClient;

        public RuleHandler(RuleInprocClient ruleClient)
        {
            _ruleClient = ruleClient;
        }


        internal bool GenerateLoadConditions(Ship theShip, FEMFatigueGeneralData generalData, out List<string> errorStringList)
        {
            // Both lists are reset before any check, so an early false return leaves
            // generalData.LoadConditions empty rather than holding old entries.
            generalData.LoadConditions = new List<FEMFatigueLoadCondition>();
            errorStringList = new List<string>();
            if (_ruleClient == null)
                return false;
            if (theShip == null)
                return false;
            string scriptPath;
            string task;
            object[] inputData;
            // IsCSR is tested before the other flags, so a ship flagged for both rule sets uses
            // the first script and task.
            if (theShip.ApplicableRules.IsCSR == true)
            {
                scriptPath = "Exported\\MainFEMfatigue_TaskModel.jsx";
                task = "CCSRH_FEMFatigue_GenerateLoadConditionsForTool";
                inputData = new object[] {theShip, generalData};
            }
            else if (theShip.ApplicableRules.IsGALRETO == true || theShip.ApplicableRules.IsOBBEBEX_Offshore == true)
            {
                scriptPath = "Exported\\OBBEBEX_MainFEMfatigue_TaskModel.jsx";
                task = "CDNVGL_FEMFatigue_OBBEBEX_GenerateLoadConditionsForTool";
                inputData = new object[] {theShip, generalData};
            }
            else
            {
                // Thrown instead of returning false, after the lists have already been reset.
                throw new NotSupportedException("The applicable rules are not supported.");
            }
            _ruleClient.ClearMessages();
            _ruleClient.LoadTaskModels(scriptPath);
            var resultCode = false;
            try
            {
                // RunTaskModel's own return value becomes the result unless an exception or a
                // logged message overrides it.
                resultCode = _ruleClient.RunTaskModel(task, inputData);
            }
            catch (TargetInvocationException e)
            {
                // The failure is recorded with its whole inner chain. A null reference inside is
                // rethrown as NullReferenceException naming its source; any other inner exception
                // is not rethrown, and resultCode stays false.
                ReportErrors(e, errorStringList);
                if (e.InnerException is NullReferenceException)
                    throw new NullReferenceException("Null ref. in " + e.InnerException.Source, e.InnerException);
            }
            catch (Exception e)
            {
                ReportErrors(e, errorStringList);
                // Any other exception is recorded and then rethrown unchanged.
                throw;
            }
            // The cast expects a MessageLog under this key. Any entry, warning or error, makes the
            // method return false.
            var errorList = (MessageLog) _ruleClient.RuleService.TaskExecutionContext["ErrorList"];
            if (errorList.Count > 0)
            {
                Console.WriteLine("Errors or warnings in error list.");
                ReportErrors(errorList, errorStringList, "Error during execution of FEM Fatigue task model:");
                resultCode = false;
                
            }

            if (errorList.Count > 0)
            {
                return false;
            }
            return resultCode;
        }

        internal MessageLog CalculateFatigue(string HDF5Path, Ship theShip, FEMFatigueGeneralData generalData,
            HotSpotBase hotSpotData)
        {
            // Old results are deleted first, and a new Results object is created before the task
            // runs, so the catch blocks below write into this run's Results.
            hotSpotData.DeleteResults();
            if (_ruleClient == null)
                throw new Exception("Can't calculate. Rule client is not defined.");
            if (theShip == null)
                throw new Exception("Can't calculate. The ship is not defined.");
            _ruleClient.ClearMessages();
            hotSpotData.Results = new FEMFatigueResults();
            string scriptPath;
            string task;
            object[] inputData;
            if (theShip.ApplicableRules.IsCSR == true)
            {
                scriptPath = "Exported\\MainFEMfatigue_TaskModel.jsx";
                task = "CCSRH_FEMFatigue_FEMfatigueTool";
                inputData = new object[] { generalData, hotSpotData, HDF5Path, theShip.ApplicableRules.RuleEdition };
            }
            else if (theShip.ApplicableRules.IsGALRETO == true || theShip.ApplicableRules.IsOBBEBEX_Offshore == true)
            {
                scriptPath = "Exported\\OBBEBEX_MainFEMfatigue_TaskModel.jsx";
                task = "CDNVGL_FEMFatigue_OBBEBEX_FEMfatigueTool";
                // This branch passes IsESPVessel as an extra fourth argument, so the two tasks
                // take argument lists of different lengths.
                inputData = new object[] { generalData, hotSpotData, HDF5Path, theShip.ApplicableRules.IsESPVessel, theShip.ApplicableRules.RuleEdition };
            }
            else
            {
                throw new NotSupportedException("The applicable rules are not supported.");
            }
            _ruleClient.LoadTaskModels(scriptPath);
            try
            {
                // The boolean return is ignored; success is judged only from the returned message
                // log.
                _ruleClient.RunTaskModel(task, inputData);
            }
            catch (TargetInvocationException e)
            {
                ReportErrors(e, hotSpotData.Results.ErrorStringList);
                if (e.InnerException is NullReferenceException)
                    throw new NullReferenceException("Null ref. in " + e.InnerException.Source, e.InnerException);
            }
            catch (Exception e)
            {
                ReportErrors(e, hotSpotData.Results.ErrorStringList);
                throw;
            }
            var errorList = (MessageLog) _ruleClient.RuleService.TaskExecutionContext["ErrorList"];
            if (errorList.Count > 0)
            {
                Console.WriteLine("Errors or warnings in error list.");
                ReportErrors(errorList, hotSpotData.Results.ErrorStringList, "Error during execution of FEM Fatigue task model:");
            }
            // Returned even when empty; callers judge success from its Count and read the text
            // from hotSpotData.Results.
            return errorList;
        }

        /// <summary>
        /// In precompile mode a prebuilt project named after the rule-project file without its
        /// extension is loaded, for example CSRH_FEMFatigue for the default, and nothing else is
        /// configured. Otherwise the project is loaded from the install directory and built against
        /// the namespaces and assemblies listed below.
        /// </summary>
        public static RuleInprocClient MakeRuleClient(int ruleEdition, string rulebasePath = @"Rulebase\CSRH", string ruleProjName = "CSRH_FEMFatigue.ruleproj")
        {
            if (RuleService.IsPrecompileMode)
            {
                return RuleInprocClient.LoadPrecompiledProject(Path.GetFileNameWithoutExtension(ruleProjName), ruleEdition, rulebasePath);
            }
            
            var femRuleClient = new RuleInprocClient {RuleEdition = ruleEdition};
            femRuleClient.LoadRuleProject(Path.Combine(HullPath.InstallDir(), rulebasePath, ruleProjName));
            // Both lists are handed to the client before BuildAndLoadAssemblies is called.
            var ruleNamespaceList = new List<string>
            {
                "System",
                "Scripting",
                "GALDALOR.Sesam.Commons.RuleInterpolation.CLR",
                "GALDALOR.Nauticus.Hull.SinglePanelFatigueModel",
                "GALDALOR.Nauticus.Hull.SinglePanelFatigueModel.Enums",
                "GALDALOR.Nauticus.Hull.Model",
                "GALDALOR.Nauticus.Hull.Basis",
                "GALDALOR.Nauticus.Hull.FatigueComponent",
                "GALDALOR.ShipRules.Common.Model",
            };
            var referencesList = new List<string>
            {
                "GALDALOR.ShipRules.RuleServiceLibraryHull.dll",
                "GALDALOR.ShipRules.RuleServiceLibrary.dll",
                "GALDALOR.Nauticus.Hull.FatigueComponent.dll",
                "OBBEBEX.Commons.Mathematics.dll",
                "GALDALOR.Nauticus.Hull.CsisModel.dll",
                "GALDALOR.Nauticus.Hull.HullModel.dll",
                "GALDALOR.Common.MessageHandler.dll",
                "RuleInterpolation.CLR.dll",
                "GALDALOR.Nauticus.Hull.SinglePanelFatigueModel.dll",
            };
            femRuleClient.AddNameSpaces(ruleNamespaceList);
            femRuleClient.AddReferences(referencesList);
            var assembliesBuilt = femRuleClient.BuildAndLoadAssemblies();
            // A failed build throws rather than returning a client that was not built.
            if (!assembliesBuilt)
            {
                throw new Exception("Fail to build and load rules. Calculations cannot be done.");
            }

            return femRuleClient;
        }

        /// <summary>
        /// Each message becomes one line, with the description and the text separated by a space.
        /// </summary>
        private void ReportErrors(IEnumerable<Message> messages, List<string> errorStringList, string preText = "")
        {
            foreach (var messageIn in messages)
            {
                errorStringList.Add(messageIn.Description + " " + messageIn.Text);
            }
        }

        /// <summary>
        /// Walks the InnerException chain and adds one line per level, outermost first; a wrapper
        /// around a null reference, for example, yields two lines.
        /// </summary>
        private void ReportErrors(Exception exc, List<string> errorStringList, string indent="")
        {
            var exception = exc;
            while (exception != null)
            {
                var text = indent + exception.Message;
                errorStringList.Add(text);
                exception = exception.InnerException;
            }
        }
    }
}
