using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.HydroD.HydroModeling;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.Quantities;
using GALDALOR.Sesam.Commons.Table.ExecutionModel;
using GALDALOR.Commons.ModelCore;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Bon Jean analysis that runs the referenced loading condition once for each entry in
    /// Waterlines and collects one BonJeanResult per run.
    /// </summary>
    [RequiredParent(typeof(AnalysesFolder))]
    [ConceptMultiplicity(0, 0)]
    [ConceptIndex(ConceptIndex.BonJean)]
    public class BonJeanAnalysis : ResultsConcept, IDataSourceProvider
    {
        private List<BonJeanResult> results;

        private ScriptableList<Length> waterlineList;

        private Reference<LoadingCondition> loadingCondition;

        public BonJeanAnalysis()
        {
            waterlineList = new ScriptableList<Length>();
        }

        public BonJeanAnalysis(CompositeConcept parent, string name)
            : base(parent, name)
        {
            waterlineList = new ScriptableList<Length>();
        }

        /// <summary>
        /// Setting a different reference goes through BeginResultsChange so that existing results
        /// are treated as affected. Assigning the same reference does nothing.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        [RequiredReference]
        public Reference<LoadingCondition> LoadingCondition
        {
            get
            {
                return loadingCondition;
            }
            set
            {
                if (loadingCondition != value)
                {
                    using (BeginResultsChange("Changing loadingCondition for Bon Jean analysis"))
                    {
                        loadingCondition = value;
                    }
                }
            }
        }

        private SectionPlaneType sectionPlaneType;

        /// <summary>
        /// Only a changed value opens a results change, so re-assigning the current plane type does
        /// not invalidate results.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public SectionPlaneType SectionPlaneType
        {
            get
            {
                return sectionPlaneType;
            }
            set
            {
                if (sectionPlaneType != value)
                {
                    using (BeginResultsChange("Changing SectionPlaneType for Bon Jean analysis"))
                    {
                        sectionPlaneType = value;
                    }
                }
            }
        }

        private IntegrationSide integrationSide;

        /// <summary>
        /// Passed to the intersection parameters as its enum name for every waterline run.
        /// </summary>
        [DataMember]
        [Scriptable(true)]
        public IntegrationSide IntegrationSide
        {
            get
            {
                return integrationSide;
            }
            set
            {
                if (integrationSide != value)
                {
                    using (BeginResultsChange("Changing IntegrationSide for Bon Jean analysis"))
                    {
                        integrationSide = value;
                    }
                }
            }
        }

        /// <summary>
        /// Replaced by UpdateCore on every update. The setter notifies IsUpToDate only when the
        /// list instance changes.
        /// </summary>
        [XmlIgnore]
        public List<BonJeanResult> Results
        {
            get
            {
                return results;
            }
            private set
            {
                if (results != value)
                {
                    using (BeginAffect(() => IsUpToDate))
                    {
                        results = value;
                    }
                }
            }
        }

        /// <summary>
        /// The list is created in both constructors, so this property is never null. Callers edit
        /// it in place.
        /// </summary>
        public ScriptableList<Length> Waterlines
        {
            get
            {
                return waterlineList;
            }
        }

        /// <inheritdoc />
        public IEnumerable<DataSource> GetDataSources()
        {
            // Must name the same file as GetOutputFiles, so the data source and the declared
            // output stay in step.
            string resultsFolder = Generated.OutputFolder.PathName;
            string bonJeanResultsFileName = Path.Combine(resultsFolder, "results.bonjean.txt");
            yield return new DataSource(this, () => Results, url: bonJeanResultsFileName);
        }

        /// <inheritdoc />
        public IEnumerable<string> GetInputFiles()
        {
            // This analysis declares no input files.
            yield break;
        }

        /// <inheritdoc />
        public IEnumerable<string> GetOutputFiles()
        {
            string resultsFolder = Generated.OutputFolder.PathName;
            string bonJeanResultsFileName = Path.Combine(resultsFolder, "results.bonjean.txt");
            yield return bonJeanResultsFileName;
        }

        /// <inheritdoc />
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);
        }

        protected override void UpdateCore(CancellationToken cancellationToken)
        {
            // The folder is created only when a path is given. A null path skips creation and
            // still runs the update.
            string resultsFolder = Generated.OutputFolder.PathName;

            if (resultsFolder != null && !Directory.Exists(resultsFolder))
            {
                Directory.CreateDirectory(resultsFolder);
            }

            // Results are reset before the early returns below. With no waterlines or an
            // unresolved loading condition, Results ends up as an empty list, not the previous
            // results.
            Results = new List<BonJeanResult>();

            var waterlines = Waterlines;
            if (!waterlines.Any())
            {
                return;
            }

            var lc = this.FindReferencedObject(x => x.LoadingCondition);
            if (lc == null)
            {
                return;
            }

            Results.Clear();
            var defaultParameterMap = new Dictionary<ParameterData, string>
                                          {
                                                  { IntersectionParameterData.AssociatedLoadingCondition, lc.Name }
                                          };
            foreach (var q in waterlines)
            {
                // The default map is copied for each waterline. Dictionary.Add throws on a
                // duplicate key, so adding WaterLineZ to a shared map would fail on the second
                // waterline.
                var parameterMap = new Dictionary<ParameterData, string>(defaultParameterMap);
                // The waterline is stored in its string form, including its unit text from
                // ToString.
                parameterMap.Add(IntersectionParameterData.WaterLineZ, q.ToString());
                parameterMap.Add(IntersectionParameterData.IntegrationSide, integrationSide.ToString());
                String parameters = new AnalysisOptions().DerivedAnalyses.UpdateIntersectionParameters(Environment, SectionPlaneType, parameterMap);
                // Every IntersectionAnalysis in the workspace has its parameters overwritten and
                // is rescheduled. This must happen before ExecuteLoadCase so the run sees this
                // waterline's parameters.
                foreach (var cs in Environment.Object.FindParentOfType<Workspace>().FindOwnedConcepts<IntersectionAnalysis>())
                {
                    cs.UnderlyingModel.Attributes[IntersectionAnalysis.ParametersFileMetaData.Name] = parameters;
                    cs.Invalidate().TrySchedule(ConceptTask.ScheduleUpdate(cs).LongRunning());
                }

                // Runs once per waterline. For example, three waterlines give three executions and
                // three results, in list order.
                LoadCaseOperationOutput output = ExecuteLoadCase(cancellationToken, checkinResults: true, m => m.TestInclude(this));

                // The dictionary indexer throws KeyNotFoundException if the output holds no entry
                // for this loading condition.
                LoadCaseResults lcr = output.Results.Results[lc];
                Results.Add(new BonJeanResult(lcr, lc));
            }
        }

        private void ExportResults()
        {
        }

        static BonJeanAnalysis()
        {
            // Registers the display texts under the keys of the LocalizationKeys enum below.
            LocalizationKeys.Results.Initialize("Results", "Bon Jean results");
            LocalizationKeys.ResultsFormatString.Initialize("ResultsFormatString", "Executed {0} times, last at sample {1} out of {2} at {3}, running at {4}, last sample interval = {5}");
            LocalizationKeys.RefreshResults.Initialize("RefreshResults", "Refresh results");

            // Builds the property model once per type. The Plane category is created with
            // mergeExisting set to false, and Results is shown read-only.
            new PropertyModelBuilder<BonJeanAnalysis>().ExtendType()
                                                       .AddPropertyForProperty(x => x.LoadingCondition, self => self.LoadingCondition)
                                                       .AddPropertyForProperty(x => x.SectionPlaneType, self => self.SectionPlaneType)
                                                       .AddPropertyForProperty(x => x.IntegrationSide, self => self.IntegrationSide)
                                                       .AddCategory("Plane", builder => builder.AddPropertyForProperty(x => x.SectionPlaneType, self => self.SectionPlaneType), mergeExisting: false)
                                                       .AddReadOnlyProperty(x => x.Results, self => self.Results)
                                                       .UpdateCategoryProperties()
                                                       .CreatePropertyGroup()
                                                       .Configure(conceptConfig => conceptConfig.AttachToScriptingObserver().WithImplicitDependencyCreation(builder => builder.CreateComponentDependenciesOnly()));
        }

        /// <summary>
        /// The numeric values are the keys used for the localized texts registered in the static
        /// constructor.
        /// </summary>
        private enum LocalizationKeys
        {
            Results = 0,
            ResultsFormatString = 1,
            RefreshResults = 2,
        }
    }
}
