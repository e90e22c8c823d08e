/*
 * Exposes two script-callable operations on the rule calculation service: running cross-section
 * analyses for a part, and saving the workspace once analyses finish. Both resolve the service
 * from the container and need its concrete RuleCalculationsInprocService type. When a calculation
 * is already running, each chains its work onto the service's AnalysesJobTask instead of running
 * now, so calls queue behind the current job. Failures are logged as error messages rather than
 * thrown to the script.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Scripting;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Services;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.RuleCalculations;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace GALDALOR.Nauticus.RuleInprocService.Commands
{
    public class RuleCalcScriptCommands
    {
        [ScriptingVisible]
        public async Task RunCrossectionalAnalyses(ICrossSectionPart part, bool runYielding, bool runFatigue, bool runUltimateStrength)
        {
            try
            {
                // The cast below yields null for any other implementation of the interface, and
                // that is reported as a missing service.
                var ruleCalcServiceAsInterface = ServiceContainer.Current.Resolve<IRunAnalysesCommandProvider>();
                var ruleCalcService = ruleCalcServiceAsInterface as RuleCalculationsInprocService;
                if (ruleCalcService == null)
                {
                    throw new Exception("Rule calculation service not found");
                }
                // Loads the cross section into memory when needed. A missing part or missing
                // structural object ends in the exception below.
                CrossSectionPart csPart = CrossSectionPart.GetCrossSection_LoadedIntoMemoryIfNeeded(part);
                var so = csPart?.CrossSectionStructuralObject;
                if (so == null)
                {
                    throw new Exception("No cross section found");
                }
                var globalGeometryAndRoomsService = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>();
                globalGeometryAndRoomsService.CreateCompartments(csPart, true);
                var analysisSettingsList = so.Analyses.OfType<CrossSectionAnalyses>();
                // The three flags are applied to every CrossSectionAnalyses entry, so passing
                // runFatigue as false deselects fatigue on all of them.
                foreach (var analysesSetting in analysisSettingsList)
                {
                    analysesSetting.PrescriptiveAnalysis.IsSelected = runYielding;
                    analysesSetting.FatigueAnalysis.IsSelected = runFatigue;
                    analysesSetting.UltimateStrengthAnalysis.IsSelected = runUltimateStrength;
                }
                // The queued branch does not await, so the script's await finishes before the
                // chained analysis starts. TaskScheduler.FromCurrentSynchronizationContext throws
                // when the calling thread has no synchronization context; that exception is caught
                // and logged.
                if (ruleCalcService.IsCalculating)
                {
                    // If calculating, then schedule this new calculation after the current
                    // Must run on current sync context, since run jobs crashes when trying to run analysis
                    ruleCalcService.AnalysesJobTask.ContinueWith(task => ruleCalcService.RunCrossSectionAnalysesJobs(csPart, null), TaskScheduler.FromCurrentSynchronizationContext());
                }
                else
                {
                    await ruleCalcService.RunCrossSectionAnalysesJobs(csPart, null);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged with the exception message, and the returned task still
                // completes normally.
                LogService.AddMessage(Common.MessageType.Error, "", ex.Message, ex);
            }
        }

        /// <summary>
        /// Saves the current workspace after any running analysis finishes, under a new name when
        /// one is given. It does nothing when there is no plugin workspace or no concrete rule
        /// calculation service.
        /// </summary>
        [ScriptingVisible]
        public void SaveWorkspaceWhenAnalysesComplete(string workspaceName = null)
        {
            try
            {
                var ruleCalcServiceAsInterface = ServiceContainer.Current.Resolve<IRunAnalysesCommandProvider>();
                var ruleCalcService = ruleCalcServiceAsInterface as RuleCalculationsInprocService;
                var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>() as WorkspaceService;
                var currentWorkspace = workspaceService?.CurrentWorkspace as PluginWorkspace;
                if (currentWorkspace == null || ruleCalcService == null)
                {
                    return;
                }
                // A null or empty name saves in place through the workspace service. Any other
                // name saves a copy for the current vessel through SaveAs.
                if (string.IsNullOrEmpty(workspaceName))
                {
                    if (ruleCalcService.IsCalculating)
                    {
                        // If calculating, then schedule this new calculation after the current
                        // Must run on current sync context, since run jobs crashes when trying to run analysis
                        ruleCalcService.AnalysesJobTask.ContinueWith(task => { workspaceService.Save(false); }, TaskScheduler.FromCurrentSynchronizationContext());
                    }
                    else
                    {
                        workspaceService.Save(false);
                    }
                }
                else
                {
                    // The vessel id is read now, so a queued SaveAs uses the vessel that was
                    // current at call time.
                    var vesselId = currentWorkspace.VesselId;
                    if (ruleCalcService.IsCalculating)
                    {
                        // If calculating, then schedule this new calculation after the current
                        // Must run on current sync context, since run jobs crashes when trying to run analysis
                        ruleCalcService.AnalysesJobTask.ContinueWith(task => currentWorkspace.SaveAs(vesselId, workspaceName, false), TaskScheduler.FromCurrentSynchronizationContext());
                    }
                    else
                    {
                        currentWorkspace.SaveAs(vesselId, workspaceName, false);
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.AddMessage(Common.MessageType.Error, "", ex.Message, ex);
            }
        }
    }
}
