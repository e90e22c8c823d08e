using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using GALDALOR.HydroD.Core;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Every lookup shares one static library instance, so all callers work with the same rule
    /// sets.
    /// </summary>
    public static class StabilityRuleUtilities
    {
        /// <summary>
        /// Created once when the type is first used and never replaced.
        /// </summary>
        private static readonly StabilityRuleLibrary Library = new StabilityRuleLibrary();
        /// <summary>
        /// Gets an enumeration of those constraints that are applicable in the supplied domain.
        /// </summary>
        /// <param name="domains">The constraint domain(s) that are acceptable to the caller</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<PlanarConstraint> GetConstraintsForDomains(ConstraintDomain domains)
        {
            return Library.GetConstraintsForDomains((GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.ConstraintDomain)domains);
        }
        
        /// <summary>
        /// The one true way to locate a rule set
        /// </summary>
        /// <param name="ruleSetId">String-type id</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StabilityCriteriaList GetRuleSet(string ruleSetId)
        {
            return GetStabilityRulesCore(null).FirstOrDefault(r => r.Id == ruleSetId);
        }

        /// <summary>
        /// Gets the files recursive.
        /// </summary>
        /// <param name="folder">The directory.</param>
        /// <param name="searchPattern">The search pattern.</param>
        /// <returns>a list of files read from the specified directory</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<string> GetFilesRecursive(string folder, string searchPattern)
        {
            return Directory.Exists(folder) ? Directory.GetFiles(folder, searchPattern, SearchOption.AllDirectories) : new string[0];
        }
        /// <summary>
        /// Retrieves the lines to use for statility checks. 
        /// This includes paths configured by setting, network paths discovered by the Sesam Manager, and any files present under AppDir/StabilityRules
        /// </summary>
        /// <param name="preferencesService">The preferences service.</param>
        /// <param name="applicationPreferences">The application preferences.</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<StabilityCriteriaList> GetStabilityRules(IPreferencesService preferencesService,
                                                                    IApplicationPreferences applicationPreferences,
                                                                    Action<Exception> exceptionHandler = default(Action<Exception>))
        {
            return GetStabilityRulesCore(exceptionHandler).ToList();
        }

        /// <summary>
        /// This overload keeps only the rule sets in the given category.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static List<StabilityCriteriaList> GetStabilityRules(IPreferencesService preferencesService,
                                                                    IApplicationPreferences applicationPreferences,
                                                                    StabilityRuleCategory stabilityRuleCategory,
                                                                    Action<Exception> exceptionHandler = default(Action<Exception>))
        {
            return GetStabilityRulesCore(exceptionHandler).Where(r => (int)r.Rule.Category == (int)stabilityRuleCategory).ToList();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<StabilityCriteriaList> GetStabilityRulesCore(Action<Exception> exceptionHandler)
        {
            // The library's own rules and those of the rule assemblies under AppDir/StabilityRules (a file that does not
            // load goes to the handler); one list per rule, by its id (a rule that names none goes by its class name, as the
            // library names it).
            lock (Library)
            {
                foreach (var file in GetFilesRecursive(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StabilityRules"), "*.dll"))
                {
                    try
                    {
                        Library.LoadRules(Assembly.LoadFrom(file));
                    }
                    catch (Exception e) when (exceptionHandler != null)
                    {
                        exceptionHandler(e);
                    }
                }
                return Library.StabilityRules.Select(r => new StabilityCriteriaList(r) { Id = r.RuleId ??= r.GetType().Name }).ToList();
            }
        }
    }
}
