using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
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
            return default(IEnumerable<PlanarConstraint>);
        }
        
        /// <summary>
        /// The one true way to locate a rule set
        /// </summary>
        /// <param name="ruleSetId">String-type id</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static StabilityCriteriaList GetRuleSet(string ruleSetId)
        {
            return default(StabilityCriteriaList);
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
            return default(IEnumerable<string>);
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
            return default(List<StabilityCriteriaList>);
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
            return default(List<StabilityCriteriaList>);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static IEnumerable<StabilityCriteriaList> GetStabilityRulesCore(Action<Exception> exceptionHandler)
        {
            return default(IEnumerable<StabilityCriteriaList>);
        }
    }
}
