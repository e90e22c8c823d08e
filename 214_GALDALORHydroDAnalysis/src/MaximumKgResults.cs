using System.Collections.Generic;
using System.Linq;
using GALDALOR.HydroD.Core;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// The results of a max KG analysis for one water line and heel direction
    /// </summary>
    public class MaximumKgResults
    {
        /// <summary>
        /// One row per criterion evaluated for a water line, damage case and azimuth; the parent
        /// picks the critical row from a list of these by smallest MaxKg.
        /// </summary>
        public class StabilityCriterionResult
        {
            /// <summary>
            /// The water line for the result
            /// </summary>
            [TableColumnOrder(1)]
            public Length WaterlineZ { get; set; }

            /// <summary>
            /// The name of the damage case that triggered the minimum value to be found for this water line
            /// </summary>
            [TableColumnOrder(2)]
            public string DamageCaseName { get; set; }

            /// <summary>
            /// The azimuth used for the result
            /// </summary>
            [TableColumnOrder(3)]
            public Angle Azimuth { get; set; }

            /// <summary>
            /// The ID of the criterion for this result record
            /// </summary>
            [TableColumnOrder(4)]
            public string CriterionId { get; set; }

            /// <summary>
            /// The required value for criterion. Unit and context specific.
            /// </summary>
            [TableColumnOrder(5)]
            public double? RequiredValue { get; set; }

            /// <summary>
            /// The computed (i.e. obtained) value for this criterion. Unit and context specific.
            /// </summary>
            [TableColumnOrder(6)]
            public double? ComputedValue { get; set; }

            /// <summary>
            /// The unit of the required and computed values
            /// </summary>
            [TableColumnOrder(7)]
            public string Unit { get; set; }

            /// <summary>
            /// The intact metacentric height of this load case, if the criterion requires it
            /// </summary>
            [IgnoreInDataSource]
            [TableColumnOrder(8)]
            public Length IntactMetacentricHeight { get; set; }

            /// <summary>
            /// The minimum specified metacentric height of this load case, if the criterion requires it
            /// </summary>
            [IgnoreInDataSource]
            [TableColumnOrder(9)]
            public Length MinimumMetacentricHeight { get; set; }

            /// <summary>
            /// The criterion result status message
            /// </summary>
            [TableColumnOrder(10)]
            public string Status { get; set; }

            /// <summary>
            /// The description of the stability criterion
            /// </summary>
            [IgnoreInDataSource]
            public string CriterionDescription { get; set; }

            /// <summary>
            /// The MGK value corresponding to this heel condition for the given stability criterion
            /// </summary>
            public Length MaxKg { get; set; }

            /// <summary>
            /// States whether this heel condition fulfilled the stability criterion
            /// </summary>
            [IgnoreInDataSource]
            public bool IsFulfilled { get; set; }
        }

        /// <summary>
        /// Backing fields only; the properties below add no checks, so null lists are stored as
        /// given.
        /// </summary>
        private Length waterlineZ;
        private IList<StabilityCriterionResult> criterionResults;
        private IList<MaximumKgAnalysisLoadCaseResults> loadCaseResults;

        /// <summary>
        /// The id of the max KG result
        /// </summary>
        [IgnoreInDataSource]
        public string ResultId { get; set; }

        /// <summary>
        /// The water line for the result
        /// </summary>
        [TableColumnOrder(1)]
        public Length WaterlineZ
        {
            // Read by the derived columns only indirectly; the critical row carries its own
            // WaterlineZ.
            get { return this.waterlineZ; }
            set { this.waterlineZ = value; }
        }

        /// <summary>
        /// The rule used for the results
        /// </summary>
        public string RuleId { get; set; }

        /// <summary>
        /// The description of the rule used for the results
        /// </summary>
        public string RuleDescription { get; set; }

        /// <summary>
        /// The reference of the rule used for the results
        /// </summary>
        public string RuleReference { get; set; }

        /// <summary>
        /// The rule category for the rule
        /// </summary>
        [IgnoreInDataSource]
        public string RuleCategory { get; set; }

        /// <summary>
        /// The ID of the critical criterion for this water line
        /// </summary>
        [TableColumnOrder(5)]
        public string CriticalCriterionId { get { return this.GetCriticalCriterionResult()?.CriterionId; } }

        /// <summary>
        /// The heel angle of the max KG
        /// </summary>
        [TableColumnOrder(4)]
        public Angle? CriticalAzimuth { get { return this.GetCriticalCriterionResult()?.Azimuth; } }

        /// <summary>
        /// The max KG result found
        /// </summary>
        [TableColumnOrder(3)]
        public Length? MaxKg { get { return this.GetCriticalCriterionResult()?.MaxKg; } }

        /// <summary>
        /// The damage case that triggered the minimum value to be found for this water line
        /// </summary>
        [TableColumnOrder(2)]
        public string DamageCaseName { get { return this.GetCriticalCriterionResult()?.DamageCaseName; } }

        /// <summary>
        /// The stability criterion-specific results for this particular water line and heel direction
        /// </summary>
        [IgnoreInDataSource]
        public IList<StabilityCriterionResult> CriterionResults
        {
            get { return this.criterionResults; }
            set { this.criterionResults = value; }
        }

        /// <summary>
        /// Per-load-case stability results; not shown in table views.
        /// </summary>
        [IgnoreInDataSource]
        [System.Text.Json.Serialization.JsonIgnore]
        public IList<MaximumKgAnalysisLoadCaseResults> LoadCaseResults
        {
            get { return this.loadCaseResults; }
            set { this.loadCaseResults = value; }
        }

        /// <summary>
        /// Selects the critical criterion result from among the available criterion results.
        /// </summary>
        /// <returns>
        /// The critical criterion result, i.e. the criterion that gave the smallest MGK value for
        /// this particular water line and heel angle.
        /// </returns>
        public StabilityCriterionResult GetCriticalCriterionResult()
        {
            // Throws if CriterionResults is null. An empty list gives null, so the four derived
            // columns then read null. On equal MaxKg values the first row in list order wins.
            return this.CriterionResults.OrderBy(r => r.MaxKg.ConvertTo(Length.Metre)).FirstOrDefault();
        }
    }
}
