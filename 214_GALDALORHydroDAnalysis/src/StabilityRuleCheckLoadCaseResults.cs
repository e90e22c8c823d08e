using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Groups the criterion results of one rule for one load case, with the values the rule
    /// recorded, as a single row of the rule check table.
    /// </summary>
    public class StabilityRuleCheckLoadCaseResults: ILocalizable
    {

        //holds the localization service
        private ILocalizationService localizationService;
        //holds the name of the stability analysis where this load case exists
        private StabilityAnalysisLoadCaseResults loadCaseResults;
        //holds the stability rule which has led to these results
        private StabilityRule rule;

        //Array of values used in the rule check, such as KMt and GZMax
        private ValueRecord[] recordedValues;

        //a list of criterion results
        private List<StabilityRuleCheckCriterionResult> results;
        //name of the stability analysis containing  the load case results used to initialize this instance of Stabilityruleresults
        private string stabilityAnalysisName;
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="StabilityRuleCheckLoadCaseResults"/> class.
        /// </summary>
        /// <param name="localizationService">The localization service.</param>
        /// <param name="criteriaResults">The criteria containing the <see cref="StabilityRuleCheckCriterionResult"/>s.</param>
        /// <param name="loadCaseResults">The load case that was checked.</param>
        /// <param name="rule">The rule that was evaluated.</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StabilityRuleCheckLoadCaseResults(ILocalizationService localizationService,
                                            IEnumerable<StabilityRuleCheckCriterionResult> criteriaResults,
                                            StabilityAnalysisLoadCaseResults loadCaseResults,
                                            StabilityRule rule,
                                            IEnumerable<ValueRecord> recordedValues)
        {
            this.localizationService = localizationService;
            this.results = criteriaResults.ToList();
            this.loadCaseResults = loadCaseResults;
            this.rule = rule;
            this.recordedValues = recordedValues?.ToArray();
            this.stabilityAnalysisName = loadCaseResults?.StabilityAnalysisName;
        }
        #endregion
        /// <summary>
        /// this concept is an in-memory property for holding on to the localization service, we need it for
        /// getting the status text "PASS" or "FAIL", so we assign the LocalizationService when needed
        /// </summary>
        [IgnoreInDataSource]
        public ILocalizationService LocalizationService
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return localizationService;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                localizationService = value;
            }
        }

        /// <summary>
        /// this concept is an in-memory property for holding on to the load case results, we need it for
        /// getting the LoadCaseInfo
        /// </summary>
        [IgnoreInDataSource]
        public StabilityAnalysisLoadCaseResults LoadCaseResults
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return loadCaseResults;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                loadCaseResults = value;
            }
        }

        /// <summary>
        /// Rule, RuleDescription and RuleReference have no IgnoreInDataSource or TableColumnOrder,
        /// so where they appear in the table is not fixed here.
        /// </summary>
        public StabilityRule Rule
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return rule;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                rule = value;
            }
        }

        /// <summary>
        /// Gets the recorded values.
        /// </summary>
        /// <value>The recorded values.</value>
        [IgnoreInDataSource]
        public ValueRecord[] RecordedValues
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return recordedValues;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                recordedValues = value;
            }
        }

        /// <summary>
        /// Gets the results.
        /// </summary>
        /// <value>The results.</value>
        [IgnoreInDataSource]
        public List<StabilityRuleCheckCriterionResult> Results
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return results;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                results = value;
            }
        }

        /// <summary>
        /// Gets the relevant results.
        /// </summary>
        /// <value>The relevant results.</value>
        [IgnoreInDataSource]
        public List<StabilityRuleCheckCriterionResult> RelevantResults
        {
            // RelevantResults are the only ones to trust when judging the load case, because a
            // result outside its draft and trim range can report a fulfilled flag that means
            // nothing.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return results?.Where(r => r.IsRelevant).ToList();
            }
        }

        /// <summary>
        /// Gets a value indicating whether [are stability criteria fulfilled].
        /// </summary>
        /// <value><c>true</c> if [are stability criteria fulfilled]; otherwise, <c>false</c>.</value>
        [IgnoreInDataSource]
        public bool AreStabilityCriteriaFulfilled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return RelevantResults?.All(r => r.IsFulfilled) ?? true;
            }
        }

        #region Expose some Rule metadata property for completeness
        public string RuleDescription
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
        }

        public string RuleReference
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
        }
        #endregion

        /// <summary>
        ///  Load case name
        /// </summary>
        [IgnoreInDataSource]
        public string Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return loadCaseResults?.Name;
            }
        }

        /// <summary>
        /// Gets the name of the informational.
        /// </summary>
        /// <value>The name of the informational.</value>
        [TableColumnOrder(1)]
        public string InformationalName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
        }

        /// <summary>
        /// Gets the name of the stability analysis.
        /// </summary>
        /// <value>The name of the stability analysis.</value>
        public string StabilityAnalysisName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return stabilityAnalysisName;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                stabilityAnalysisName = value;
            }
        }

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>The status.</value>
        [IgnoreInDataSource]
        public string StatusDescription
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
        }

        /// <summary>
        /// This gives the status without the user's language, for comparison in code, while Status
        /// and StatusDescription are shown to users.
        /// </summary>
        public string InvariantStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
        }

        /// <summary>
        /// Status is column 2, right after InformationalName in column 1.
        /// </summary>
        [TableColumnOrder(2)]
        public string Status
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
        }

        [IgnoreInDataSource]
        public string CriterionResultsText
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
        }

       
        /// <summary>
        /// Gets the computed values of value records to used to evaluated the stability criteria
        /// </summary>
        /// <value>The computed values</value>
        [IgnoreInDataSource]
        public List<ComputedValue> ComputedValues
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return recordedValues?.Select(v => new ComputedValue(v)).ToList();
            }
        }

        #region Localization
        /// <summary>
        /// SomeCriteriaNotFulfilled and AllCriteriaFulfilled are the keys for the summary text of
        /// the whole load case, apart from the Pass and Fail of a single criterion.
        /// </summary>
        public enum LocalizationKeys
        {
            Pass,
            Fail,
            SomeCriteriaNotFulfilled,
            AllCriteriaFulfilled
        }
        #endregion
    }
}
