using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Each instance pairs one criterion's metadata with its evaluated outcome for a single unit
    /// type, so the same criterion checked for two unit types gives two rows.
    /// </summary>
    public class StabilityRuleCheckCriterionResult: ILocalizable
    {
        /// <summary>
        /// These invariant markers do not depend on the user's language, unlike the localized text
        /// chosen through LocalizationKeys.
        /// </summary>
        internal const string Pass = "PASS";
        internal const string Fail = "FAIL";
        //holds the result of a criterion evaluation
        private readonly IStabilityCriterionResult criterionResult;
        //holds metadata about the criterion and will provide with criterion name and description once that information has been localized    
        private readonly IStabilityCriterionInfo criterionInfo;
        /// <summary>
        /// Kept in a field because the display text is produced on read, not when the instance is
        /// built.
        /// </summary>
        private ILocalizationService localizationService;
        private MobileOffshoreDrillingUnitTypes moduType;
        /// <summary>
        /// Initializes a new instance of the <see cref="StabilityRuleCheckCriterionResult"/> class.
        /// </summary>
        /// <param name="localizationService">The localization service.</param>
        /// <param name="criterionInfo">The criterion information.</param>
        /// <param name="criterionResult">The criterion result.</param>
        /// <param name="moduType"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public StabilityRuleCheckCriterionResult(ILocalizationService localizationService,
                                                IStabilityCriterionInfo criterionInfo,
                                                IStabilityCriterionResult criterionResult,
                                                MobileOffshoreDrillingUnitTypes moduType)
        {
            this.localizationService = localizationService;
            this.criterionInfo = criterionInfo;
            this.criterionResult = criterionResult;
            this.moduType = moduType;
        }

        /// <summary>
        /// Gets or sets the document reference.
        /// </summary>
        /// <value>The document reference.</value>
        /// this concept tells from where the rules were derives, like for instance "Rules (Pt. 3 Ch. 4)"
        [IgnoreInDataSource]
        public string DocumentReference
        {
            // NoInlining keeps every accessor as its own method frame, so none of them is folded
            // into its caller.
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
        }


        /// <summary>
        /// this concept is an in-memory property for holding on to the localization service, we need a Dictionary for getting the
        /// document name when formatting the expected behavior, so we assign the LocalizationService when needed
        /// </summary>
        [IgnoreInDataSource]
        public ILocalizationService LocalizationService
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(ILocalizationService);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
            }
        }

        /// <summary>
        /// this concept tells what type of drilling unit the criterion refers to, like semi-submersible
        /// </summary>
        [IgnoreInDataSource]
        public MobileOffshoreDrillingUnitTypes ModuType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return moduType;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
            }
        }

        /// <summary>
        /// Returns the localized ModuType
        /// </summary>
        [IgnoreInDataSource]
        public string ModuTypeName
        {
            [MethodImpl(MethodImplOptions.NoInlining)]get
            {
                return default(string);
            }
        }
        /// <summary>
        /// Gets the criterion description.
        /// </summary>
        /// <value>The criterion name.</value>
        [TableColumnOrder(1)]
        public string CriterionDescription
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
        }

        /// <summary>
        /// Gets the computed property.
        /// </summary>
        /// <value>The computing method informational name highest or lowest among all the values.</value>
        [TableColumnOrder(2)]
        public string ComputedProperty
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
        }

        /// <summary>
        /// Gets the type of the comparison.
        /// </summary>
        /// <value>The type of the comparison.</value>
        [TableColumnOrder(3)]
        public string ComparisonType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
        }

        /// <summary>
        /// Fields that has a value in the case of "at least", "all above" or "range" else it equal to NaN
        /// </summary>
        [TableColumnOrder(4)]
        public string RequiredProperty
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
        }

        /// <summary>
        /// Gets the computed value for the selected "computed property"
        /// </summary>
        [TryFormatNumber]
        [TableColumnOrder(5)]
        public object ComputedValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(object);
            }
        }

        /// <summary>
        ///  Gets the required value for the selected "required property"
        /// </summary>
        /// <value>The required value.</value>
        [TryFormatNumber]
        [TableColumnOrder(6)]
        public object RequiredValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(object);
            }
        }

        /// <summary>
        /// Gets the unit.
        /// </summary>
        /// <value>The unit.</value>
        [TableColumnOrder(7)]
        public string Unit
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
        }

        /// <summary>
        /// Gets whether this criterion is relevant for the current draft and trim or not.
        /// </summary>
        /// <value>True if this criterion is relevant</value>
        /// False if the current load case is not covered by this criterion.
        /// 
        /// If this is not relevant for this load case you can not take the IsFulfilled value for granted.
        /// You need to evaluate other stability rule checks and load case results to see if the rule really
        /// fails. If multiple criteria have the same name and you can make do with one relevant result for that
        /// name then just pick the first criterion that is relevant.
        /// </value>
        [TableColumnOrder(8)]
        public bool IsRelevant
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return criterionResult.IsRelevant;
            }
        }

        /// <summary>
        /// Gets whether the criterion is Fulfilled or not.
        /// </summary>
        /// <value>True if the criterion is fulfilled.</value>
        [TableColumnOrder(9)]
        public bool IsFulfilled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return criterionResult.CriterionResult == ComparisonResult.Good;
            }
        }
        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>The status.</value>
        /// Status shows if this criterion is marked as relevant and will also announce if the criterion passed or failed.
        [TableColumnOrder(10)]
        public string Status
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
        }

        /// <summary>
        /// Gets the explanation.
        /// </summary>
        /// <value>The reason.</value>
        /// Explanation is the text that can be presented to users as the answer of why this
        /// criterion was not fulfilled.
        [TableColumnOrder(11)]
        public string Explanation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
        }

        /// <summary>
        /// Gets the invariant status.
        /// </summary>
        /// <value>The invariant status.</value>
        [IgnoreInDataSource]
        public string InvariantStatus
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
        }

        /// <summary>
        /// this concept is used for filtering the UI for the stability rules
        /// </summary>
        [IgnoreInDataSource]
        public string CriterionId
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is ok.
        /// </summary>
        [IgnoreInDataSource]
        public bool IsOK
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Gets the set of values reported by the rule for this load case.
        /// </summary>
        [IgnoreInDataSource]
        public IEnumerable<ValueRecord> Values
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(IEnumerable<ValueRecord>);
            }
        }
        /// <summary>
        /// Gets the result explanation.
        /// </summary>
        /// <value>The result explanation for this result set.</value>
        /// Use this method if you want to retrieve the result text which explains the rule and its results.
        /// To receive a quick answer why a stability criterion was not fulfilled use the Reason property.
        [IgnoreInDataSource]
        public string EvaluationExplained
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return default(string);
            }
        }

        /// <summary>
        /// The provider is optional, so leaving it out falls back to the default formatting of
        /// numbers in the text.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetEvaluationExplained(IFormatProvider provider = default(IFormatProvider))
        {
            return default(string);
        }

        #region Localization
        /// <summary>
        /// The names of these members are the keys looked up in the localization service, so
        /// renaming one breaks its lookup.
        /// </summary>
        public enum LocalizationKeys
        {
            Pass,
            Fail
        }
        #endregion
    }
}
