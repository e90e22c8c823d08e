/*
 * Decides which upstream objects a Wadam analysis depends on and holds fixed starting numbers for
 * element and section ranges; the ignore check answers true for every input and each dependency
 * query returns null.
 */
using GALDALOR.HydroD.HydroModeling;
using System.Collections.Generic;

namespace GALDALOR.HydroD.Analysis.Wadam
{
    internal static class WadamDependencyCollector
    {
        /// <summary>
        /// Returns true whatever the analysis, dependency or property name, so every upstream
        /// change passed here counts as ignorable.
        /// </summary>
        internal static bool ShouldIgnore(WadamAnalysis analysis, object upstreamDependency, string propertyName)
        {
            return true;
        }
        /// <summary>
        /// Returns null rather than an empty sequence, so callers must check for null before
        /// enumerating.
        /// </summary>
        internal static IEnumerable<object> GetDependencies(WadamAnalysis analysis)
        {
            return null;
        }
        private static IEnumerable<object> GetMultiBodyDependencies(WadamAnalysis analysis)
        {
            return null;
        }
        private static IEnumerable<object> GetMultiBodyBodyDependencies(WadamAnalysis analysis, Body body)
        {
            return null;
        }
        private static IEnumerable<object> GetHydroModelDependencies(WadamAnalysis analysis)
        {
            return null;
        }
        private static IEnumerable<object> GetLoadingConditionDependencies(WadamAnalysis analysis, LoadingCondition lc)
        {
            return null;
        }
    }
    /// <summary>
    /// Element and section starts of one kind share a value, spaced 10000 apart from 40000 to
    /// 70000; 2D Morison sections, at 80000, have no element counterpart.
    /// </summary>
    public class WadamElementNumbers
    {
        public const int First3DMorisonElement = 40000;
        public const int FirstAnchorElement = 50000;
        public const int FirstPressureAreaElement = 60000;
        public const int FirstTLPElement = 70000;
        public const int First3DMorisonSection = 40000;
        public const int FirstAnchorSection = 50000;
        public const int FirstPressureAreaSection = 60000;
        public const int FirstTLPSection = 70000;
        public const int First2DMorisonSection = 80000;
    }
}
