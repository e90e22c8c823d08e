/*
 * Checks the results of selected stability analyses against an intact and a damage stability rule
 * and keeps a verdict per load case. UpdateCore walks each referenced analysis that has results,
 * matches each load case result to its load case by id, picks the damage rule when the load case
 * has a damage case and the intact rule otherwise, builds a context with CreateLoadCaseContext and
 * evaluates it in EvaluateLoadCase. The per-analysis lists are stored in Results, which then feeds
 * the data grids, result sets, output file list and the AreStabilityCriteriaFulfilled flag.
 * SetResultStatus records the latest status text and accumulates a failure flag that the update
 * reads at its end.
 */
using System;
using System.ComponentModel;
using System.Linq;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Commons.ModelCore;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Threading;

namespace GALDALOR.HydroD.Analysis
{
    [ConceptIndex(12)]
    [RequiredParent(typeof(AnalysesFolder))]
    public class StabilityRuleCheck : ResultsConcept, IInputOutputFileProvider, ITabDataSourcesMap, IResultsProvider, IDataSourceProvider
    {
        /// <summary>
        /// SetResultStatus turns these member names into ResultStatus text through ToString, so
        /// renaming one changes that text.
        /// </summary>
        private enum LocalizationKeys
        {
            Results,
            Overview,
            ComputedValues,
            StabilityAnalysisNotExecuted,
            NoLoadCasesInStabilityAnalysis,
            IntactRuleNotSpecified,
            DamageRuleNotSpecified,
            RuleNotSpecified,
            InvalidInputData,
            EvaluationCompleted,
            DamageCaseSummary,
            RuleCheckFaulted,
            RuleCheckStartedFormatString,
            RuleCheckFaultedFormatString,
            RuleCheckCompletedFormatString
        }

        /// <summary>
        /// Tab ids passed as strings to GetDataSourcesByTab are parsed against these names, so they
        /// must match exactly.
        /// </summary>
        public enum Tabs { Overview, LoadCases, LoadCaseResultOverview, Rules, Details, ComputedValues, Text }
        /// <summary>
        /// Reset at the start of UpdateCore and afterwards only ORed upward by SetResultStatus, so
        /// it is true if any step of the last update reported a failure.
        /// </summary>
        private bool ruleCheckFailure;

        private Reference<StabilityRule> damageStabilityRule;

        /// <summary>
        /// Entries whose reference has no value are skipped by the update, by GetResultStatus and
        /// by IsReferencedAnalysisExecuted.
        /// </summary>
        [ItemsSourceProperty("StabilityAnalysisList")]
        [XmlArray]
        [XmlArrayItem("Reference")]
        [NotEmptyList]
        [MultipleSelection]
        [Scriptable]
        [DataMember]
        public ReferentialList<StabilityAnalysis> StabilityAnalyses { get; set; }

        [DataMember]
        [ItemsSourceProperty("IntactStabilityRuleList")]
        [Scriptable]
        public Reference<StabilityRule> IntactStabilityRule
        {
            get => intactStabilityRule;
            // Assignment goes through SetReference so reference state changes are
            // raised along with the new value.
            set => SetReference(ref intactStabilityRule, value, false);
        }
        private void OnStabilityAnalysesCollectionChanged(object sender, NotifyCollectionChangedEventArgs args)
        {
        }

        [DataMember]
        [ItemsSourceProperty("DamageStabilityRuleList")]
        [Scriptable]
        public Reference<StabilityRule> DamageStabilityRule
        {
            get => damageStabilityRule;
            // Same as the intact rule: the setter routes through SetReference.
            set => SetReference(ref damageStabilityRule, value, false);
        }

        /// <summary>
        /// Serialized but hidden from the property grid and from XML; UpdateCore reads it to decide
        /// whether to report completion.
        /// </summary>
        [DataMember]
        [Browsable(false)]
        [XmlIgnore]
        public bool RuleCheckFailure
        {
            get => ruleCheckFailure;
            set => ruleCheckFailure = value;
        }

        /// <summary>
        /// Read by GetOutputFiles as a gate.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool ExportToJson { get; set; }

        /// <summary>
        /// True when every stored load case result meets its rule's criteria; with no results at
        /// all, All over an empty set gives true.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool AreStabilityCriteriaFulfilled => Results.Values.All(loadCases => loadCases.All(r => r.AreStabilityCriteriaFulfilled));
        /// <summary>
        /// Null when no intact rule concept is referenced.
        /// </summary>
        [XmlIgnore]
        public string IntactStabilityRuleReference => IntactStabilityRule.Value?.GetConceptPath();
        [XmlIgnore]
        public string DamageStabilityRuleReference => DamageStabilityRule.Value?.GetConceptPath();

        /// <summary>
        /// Each SetResultStatus call overwrites the previous text, so after a run with several
        /// problems only the last one is kept.
        /// </summary>
        [XmlIgnore]
        public string ResultStatus { get; private set; }

        /// <summary>
        /// Cleared and rebuilt by each UpdateCore, keyed by analysis concept, with one entry per
        /// load case that had both a matching load case and a rule.
        /// </summary>
        [XmlIgnore]
        public Dictionary<StabilityAnalysis, List<StabilityRuleCheckLoadCaseResults>> Results { get; } = new();

        [XmlIgnore]
        public List<StabilityRuleCheckLoadCaseResults> StabilityRuleCheckStabilityAnalysisResults { get; }

        /// <summary>
        /// Whether every referenced analysis has results to check (as UpdateCore reads them).
        /// </summary>
        public bool IsReferencedAnalysisExecuted => StabilityAnalyses.Select(r => r.Value).Where(a => a != null).All(a => a.Results != null);

        /// <summary>
        /// The rules and stability analyses of the workspace.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public IEnumerable<StabilityRule> IntactStabilityRuleList => this.GetRoot().GetDescendants<StabilityRule>().Where(r => r.StabilityRuleCategory == StabilityRuleCategory.Intact);

        /// <summary>
        /// Damage-category rules offered for DamageStabilityRule, searched from the workspace root
        /// each time the property is read.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public IEnumerable<StabilityRule> DamageStabilityRuleList => this.GetRoot().GetDescendants<StabilityRule>().Where(r => r.StabilityRuleCategory == StabilityRuleCategory.Damage);


        /// <summary>
        /// Every stability analysis under the root, each wrapped in a new Reference for the
        /// selection list.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public IEnumerable<Reference<StabilityAnalysis>> StabilityAnalysisList => this.GetRoot().GetDescendants<StabilityAnalysis>().Select(sa => new Reference<StabilityAnalysis>(sa));

        private Reference<StabilityRule> intactStabilityRule;

        public StabilityRuleCheck()
        {
            // Both constructors create the list with this concept as owner and the property name,
            // so it is not null after construction.
            StabilityAnalyses = new ReferentialList<StabilityAnalysis>(this, nameof(StabilityAnalyses));
        }

        public StabilityRuleCheck(CompositeConcept parent, string name) : base(parent, name)
        {
            StabilityAnalyses = new ReferentialList<StabilityAnalysis>(this, nameof(StabilityAnalyses));
        }

        /// <summary>
        /// Builds the context a rule evaluates: the intact load case and the current load case come
        /// from lc, while the analysis name, GZ heel results and load case info come from lcr.
        /// </summary>
        public static StabilityRuleCheckContext CreateLoadCaseContext(StabilityAnalysisLoadCase lc, StabilityAnalysisLoadCaseResults lcr)
        {
            // The load case (intact or damaged, its openings) with the heel results the analysis gave it, as the
            // rules read them.
            var analysisContext = new StabilityAnalysisContext { Name = lcr.StabilityAnalysisName, IntactLoadCase = lc.GetIntactLoadCase(), LoadCase = lc.GetLoadCase() };
            // A null GzResults list is replaced by an empty one, so the context then has no heel
            // results instead of failing.
            analysisContext.Results.AddRange(lcr.GzResults ?? new List<GALDALOR.Sesam.Commons.Hydro.ExecutionModel.StabilityAnalysisHeelResults>());
            return new StabilityRuleCheckContext(new TransformedStabilityRuleCheckInput(analysisContext, 0), lcr.GetStabilityLoadCaseInfo());
        }

        public IEnumerable<DataSource> GetDataSources()
        {
            // One grid per analysis holding its load case results, named by the analysis concept
            // path; the name must match the one rebuilt in GetDataSourcesByTab.
            foreach (var key in this.Results.Keys)
                yield return new DataSource { Name = "Results/" + key.GetConceptPath() + "/ComputedValues", Title = key.GetConceptPath(), Items = this.Results[key] };
        }

        public DataSource GetDataSourcesByTab(string tabId, string resultSet, string subResultSetTitle)
        {
            // Enum.Parse throws on an id that is not a Tabs name; tabs other than the three below
            // return null.
            var t = (Tabs)Enum.Parse(typeof(Tabs), tabId);
            // All three grid tabs resolve the same way; e.g. resultSet "Folder/SA1" with no sub
            // title looks for "Results/Folder/SA1/ComputedValues", and a non-null
            // subResultSetTitle appends "/" and that title to the searched name.
            return t switch
            {
                Tabs.LoadCases => this.GetDataSources().FirstOrDefault(d => d.Name == "Results/" + resultSet + "/ComputedValues" + (subResultSetTitle != null ? "/" + subResultSetTitle : "")),
                Tabs.LoadCaseResultOverview => this.GetDataSources().FirstOrDefault(d => d.Name == "Results/" + resultSet + "/ComputedValues" + (subResultSetTitle != null ? "/" + subResultSetTitle : "")),
                Tabs.ComputedValues => this.GetDataSources().FirstOrDefault(d => d.Name == "Results/" + resultSet + "/ComputedValues" + (subResultSetTitle != null ? "/" + subResultSetTitle : "")),
                _ => null
            };
        }

        /// <summary>
        /// The check reads no input files.
        /// </summary>
        public IEnumerable<string> GetInputFiles()
        {
            yield break;
        }

        public IEnumerable<string> GetOutputFiles()
        {
            // Nothing is listed unless ExportToJson is set; paths are relative, under "Output/"
            // plus the analysis name.
            if (!ExportToJson)
                yield break;

            foreach (var analysis in this.Results.Keys)
            {
                // Analyses not marked as executed contribute no files, even when they have an
                // entry in Results.
                if (!analysis.Executed)
                    continue;

                foreach (var result in this.Results[analysis])
                {
                    // Each executed analysis yields one intact listing per load case, named from
                    // the load case id and the rule name, e.g. "LC1_<rule>.txt", in the analysis's
                    // output folder.
                    var outputFilename = $"{result.LoadCaseResults.Id}_{IntactStabilityRule.Value?.Name}.txt";
                    yield return Path.Combine($"Output/{analysis.Name}", outputFilename);
                }

                if (DamageStabilityRule.HasValue)
                {
                    foreach (var result in this.Results[analysis])
                    {
                        // When a damage rule is checked, a second file per load case follows with
                        // a "_Damaged" suffix, so the list grows to two entries per load case.
                        var outputFilename = $"{result.LoadCaseResults.Id}_{IntactStabilityRule.Value?.Name}_Damaged.txt";
                        yield return Path.Combine($"Output/{analysis.Name}", outputFilename);
                    }
                }

                // Three summary files per executed analysis follow the per load case listings.
                yield return Path.Combine($"Output/{analysis.Name}", "ListingExport.lis");
                yield return Path.Combine($"Output/{analysis.Name}", "GZ_Summary.csv");
                yield return Path.Combine($"Output/{analysis.Name}", "Rule_Summary.csv");
            }
        }

        public IEnumerable<ResultSet> GetResults()
        {
            // One set per checked analysis, titled by its path, under which GetDataSourcesByTab finds its grid; each shows the check.
            return Results.Keys.Select(analysis => new ResultSet(this, analysis.GetConceptPath()));
        }

        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
        }

        protected override bool GetResultStatus()
        {
            // Up to date while the check has followed its last change and every analysis it checks is up to date.
            return base.GetResultStatus() && StabilityAnalyses.Select(r => r.Value).Where(a => a != null).All(a => a.AreResultsUpToDate);
        }

        protected override void UpdateCore(CancellationToken cancellationToken)
        {
            // Every load case of every analysis is judged by the intact rule, or by the damage rule when damaged.
            Results.Clear();
            // Results is cleared and the flag reset first, so entries and failures from an earlier
            // run do not carry over.
            RuleCheckFailure = false;
            foreach (var sa in StabilityAnalyses.Select(r => r.Value).Where(a => a != null))
            {
                // Cancellation is checked once per analysis, not per load case.
                cancellationToken.ThrowIfCancellationRequested();
                // An analysis without results is recorded as a failure and gets no Results entry.
                if (sa.Results == null)
                {
                    SetResultStatus(LocalizationKeys.StabilityAnalysisNotExecuted, true);
                    continue;
                }
                // Materialized once so each load case result can search it by id.
                var loadCases = sa.GetLoadCases().ToList();
                var ruleCheckResults = new List<StabilityRuleCheckLoadCaseResults>();
                foreach (var lcr in sa.Results.LoadCaseResults)
                {
                    // Results whose Id matches no load case are dropped without a status.
                    var lc = loadCases.FirstOrDefault(l => l.GetLoadCase()?.Id == lcr.Id);
                    if (lc == null)
                        continue;
                    // A load case counts as damaged exactly when it has a DamageCase.
                    var damaged = lc.DamageCase != null;
                    var rule = GetLoadCaseRule(damaged);
                    // A missing rule for this kind of load case marks a failure that names the
                    // load case, and that load case is skipped.
                    if (rule == null)
                    {
                        SetResultStatus(damaged ? LocalizationKeys.DamageRuleNotSpecified : LocalizationKeys.IntactRuleNotSpecified, true, lcr.Name);
                        continue;
                    }
                    var context = CreateLoadCaseContext(lc, lcr);
                    // Parameter values come from the same rule concept the rule came from, so
                    // intact and damage parameters are not mixed.
                    context.CriterionParameterValues = GetCriterionParameterValues(damaged);
                    ruleCheckResults.Add(EvaluateLoadCase(context, lcr, rule));
                }
                // An analysis whose load cases were all skipped reports having none only if no
                // failure was recorded yet; its empty list is still stored below.
                if (ruleCheckResults.Count == 0 && !RuleCheckFailure)
                    SetResultStatus(LocalizationKeys.NoLoadCasesInStabilityAnalysis, true);
                SetResults(sa, ruleCheckResults);
            }
            // Completion is reported only when nothing failed, so a failure status stays visible.
            if (!RuleCheckFailure)
                SetResultStatus(LocalizationKeys.EvaluationCompleted);
        }

        protected override IEnumerable<object> GetDependencies()
        {
            // Yields the references themselves, including ones that have no value.
            foreach (var sa in StabilityAnalyses)
            {
                yield return sa;
            }
        }

        private void SetResults(StabilityAnalysis sa, IEnumerable<StabilityRuleCheckLoadCaseResults> newResults = null)
        {
            // A null list removes the analysis from Results; otherwise a copy replaces any earlier
            // entry. UpdateCore always passes a list.
            if (newResults == null)
                Results.Remove(sa);
            else
                Results[sa] = newResults.ToList();
        }

        private void SetResultStatus(LocalizationKeys status, bool failure = false, string loadCaseName = null)
        {
            // Example: IntactRuleNotSpecified with load case name "LC1" gives
            // "IntactRuleNotSpecified: LC1".
            ResultStatus = loadCaseName == null ? status.ToString() : status + ": " + loadCaseName;
            // ORed so a later call without failure cannot clear an earlier failure.
            RuleCheckFailure |= failure;
        }

        private void ExportResults(StabilityAnalysis sa, IEnumerable<StabilityRuleCheckLoadCaseResults> ruleCheckResults)
        {
        }

        private void ExportScript(StabilityAnalysis sa, IEnumerable<StabilityRuleCheckLoadCaseResults> ruleCheckResults)
        {
        }

        internal StabilityRuleCheckLoadCaseResults EvaluateLoadCase(StabilityRuleCheckContext context, StabilityAnalysisLoadCaseResults loadCaseResults, GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.StabilityRule rule)
        {
            // One result row per criterion of the rule, with its verdict and values.
            var moduType = context.StabilityAnalysis?.MobileOffshoreDrillingUnitType ?? default(MobileOffshoreDrillingUnitTypes);
            // Null criterion results are dropped; each remaining one is also passed as its
            // criterion info when it implements that interface, and as null otherwise.
            var criteria = rule.EvaluateCriteria(context).Where(r => r != null)
                .Select(r => new StabilityRuleCheckCriterionResult(null, r as IStabilityCriterionInfo, r, moduType)).ToList();
            // The rule concept (intact or damage) the rule is taken from.
            var ruleConcept = new[] { IntactStabilityRule.Value, DamageStabilityRule.Value }.FirstOrDefault(r => r != null && r.GetStabilityRule()?.RuleId == rule.RuleId);
            // The rule concept is null when neither referenced concept has a rule with this
            // RuleId; when both match, the intact one is taken.
            return new StabilityRuleCheckLoadCaseResults(null, criteria, loadCaseResults, ruleConcept, context.GetRecordedValues());
        }

        private GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.StabilityRule GetLoadCaseRule(bool damaged)
        {
            // Returns null when the chosen reference has no value or its concept yields no rule;
            // UpdateCore treats that as a missing rule.
            return (damaged ? DamageStabilityRule : IntactStabilityRule).Value?.GetStabilityRule();
        }

        private void ExportListing(StabilityAnalysis sa, IEnumerable<StabilityRuleCheckLoadCaseResults> ruleCheckResults)
        {
        }

        private void ExportLisSummary()
        {
        }

        private void ExportLoadCaseListing(StabilityAnalysis sa, StabilityRuleCheckLoadCaseResults lcr)
        {
        }

        private CriterionParameterValues GetCriterionParameterValues(bool damaged)
        {
            // Null when the chosen reference is empty; UpdateCore only calls this after
            // GetLoadCaseRule found a rule for the same choice.
            return (damaged ? DamageStabilityRule : IntactStabilityRule).Value?.GetCriterionParameterValues();
        }
    }
}
