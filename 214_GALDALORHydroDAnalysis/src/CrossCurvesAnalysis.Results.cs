/*
 * Computes cross-curve stability results for a referenced loading condition and writes them to a
 * JSON file in the analysis folder. Each update runs the result provider once for every pair of
 * waterline height and heel angle, keeps the pairs that succeed, replaces the stored result list
 * and rewrites the file. The same file path is also reported to callers as the analysis output.
 * Scriptable properties are only unlocked for script changes while the loading condition reference
 * resolves to a value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Analysis.Helpers;
using GALDALOR.HydroD.Core;
using GALDALOR.HydroD.Environment;
using GALDALOR.HydroD.GraphicsModel;
using GALDALOR.HydroD.HydroModeling;

namespace GALDALOR.HydroD.Analysis
{
    [ConceptIndex(22)]
    [RequiredParent(typeof(AnalysesFolder))]
    [ConceptMultiplicity(0, 0)]
    public class CrossCurvesAnalysis : ResultsConcept, IDataSourceProvider, IInputOutputFileProvider
    {
        protected override void UpdateCore(CancellationToken cancellationToken)
        {
            // Results stay in loop order, waterline-major: waterlines [2 m, 4 m] and heels [0°,
            // 30°] give (2,0), (2,30), (4,0), (4,30), less any pair the provider rejects.
            List<CrossCurveResult> unsortedResults = new List<CrossCurveResult>();
            foreach (QuantityTypes.Length zwl in this.Waterlines)
            {
                foreach (QuantityTypes.Angle heel in this.HeelAngles.Where(r => true))
                {
                    // A new provider is made for each pair, so one pair's result cannot carry over
                    // to the next.
                    ResultProvider provider = new ResultProvider();
                    // Heel and trim are passed as plain degree numbers. A false return drops that
                    // pair silently, with no entry and no error.
                    if (provider.GetCrossCurvesResult(LoadingCondition.Value, zwl, heel / QuantityTypes.Angle.Degree, TrimAngle / QuantityTypes.Angle.Degree))
                    {
                        // GM and KN are passed as plain metre numbers, while the waterline and
                        // heel are passed as quantities.
                        CrossCurveResult ccr = new CrossCurveResult(provider.hResults.GMTransverse / QuantityTypes.Length.Metre,
                                                                    provider.hResults.KNTransverse / QuantityTypes.Length.Metre,
                                                                    zwl, heel);
                        unsortedResults.Add(ccr);
                    }
                }
            }

            // The whole list is replaced, so results from an earlier update never mix with new
            // ones.
            Results = unsortedResults;

            string filePath = GetResultsFilePath();
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            ExportResults();
        }

        /// <summary>
        /// Only heel, KN and waterline are written; GM stays in memory only. Heel is written in
        /// degrees and lengths in metres, so a 30° heel with KN 1.2 m at a 4 m waterline becomes
        /// heel 30, value 1.2, waterline 4.
        /// </summary>
        private void ExportResults()
        {
            var results = new List<SerialisedCrossCurveResult>();
            foreach (CrossCurveResult CCRes in Results)
            {
                results.Add(new SerialisedCrossCurveResult() { heel = CCRes.HeelAngle / QuantityTypes.Angle.Degree,
                                                                value = CCRes.KN / QuantityTypes.Length.Metre,
                                                               waterline = CCRes.WaterlineZ / QuantityTypes.Length.Metre
                                                               } );
            }
            var options = new JsonSerializerOptions() { DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull, };
            string filePath = GetResultsFilePath();
            // FileMode.Create truncates or creates the file, so each export fully overwrites the
            // previous one.
            using (var stream = new FileStream(filePath, System.IO.FileMode.Create))
            {
                JsonSerializer.Serialize(stream, results, options);
            }
        }



        /// <summary>
        /// Creates the folder on every call, so even asking for output files makes the directory
        /// exist.
        /// </summary>
        string GetResultsFilePath()
        {
            string folder = GetPhysicalPath();
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, "crosscurves.json");
        }

        public CrossCurvesAnalysis() { }
        public CrossCurvesAnalysis(CompositeConcept parent, string name) : base(parent, name) { }

        [XmlIgnore]
        public List<CrossCurveResult> Results { get; [SuppressMessage("Major Code Smell", "S2387:Child class fields should not shadow parent class fields", Justification = "Not new")] private set; } = new List<CrossCurveResult>();

        ScriptableList<QuantityTypes.Angle> heelAngles = new ScriptableList<QuantityTypes.Angle>(null, nameof(HeelAngles));
        public ScriptableList<QuantityTypes.Angle> HeelAngles { get { return heelAngles; } }

        private List<CrossCurveResult> crossCurveResults;

        ScriptableList<QuantityTypes.Length> waterlines = new ScriptableList<QuantityTypes.Length>(null, nameof(Waterlines));
        public ScriptableList<QuantityTypes.Length> Waterlines { get { return waterlines; } }

        private Reference<LoadingCondition> loadingCondition;

        [DataMember, ScriptableAttribute(true)]
        [RequiredReference]
        public Reference<LoadingCondition> LoadingCondition
        {
            get { return loadingCondition; }
            set { loadingCondition = value; }
        }

        private QuantityTypes.Angle trimAngle;


        [DataMember, ScriptableAttribute(true)]
        [Required]
        public QuantityTypes.Angle TrimAngle { get { return trimAngle; } set { trimAngle = value; } }

        public QuantityTypes.Length? Trim { get; set; }

        /// <summary>
        /// Script changes on all scriptable properties follow whether the loading condition
        /// currently resolves: allowed when it has a value, blocked when it is null.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Effort", "S3011:Reflection should not be used to increase accessibility of classes, methods, or fields", Justification = "Lazy")]
        public override void OnReferenceStateChanged(WorkspaceObject source)
        {
            base.OnReferenceStateChanged(source);
            List<PropertyInfo> properties = PropertiesFilter.FilterScriptableProperties(this.GetType());
            PropertiesFilter.SetAllowScriptChange(this, properties, LoadingCondition.Value != null);
        }

        private enum LocalizationKeys : int
        {
            Results,
            ResultsFormatString,
            RefreshResults
        }

        /// <summary>
        /// Yields the data of each heel angle that is a single data source and skips the rest, so
        /// the sequence may be shorter than the heel list or empty.
        /// </summary>
        public IEnumerable<DataSource> GetDataSources()
        {
            foreach (var heel in this.HeelAngles)
            {
                if ((object)heel is ISingleDataSource single)
                {
                    yield return single.Data;
                }
            }
        }

        /// <summary>
        /// Nothing is read from disk, so no input files are reported.
        /// </summary>
        public IEnumerable<string> GetInputFiles()
        {
            yield break;
        }

        public IEnumerable<string> GetOutputFiles()
        {
            string filePath = GetResultsFilePath();
            yield return filePath;
        }
    }

    /// <summary>
    /// Shape of one JSON record; the property names are lower-case because the serializer writes
    /// them as they stand.
    /// </summary>
    public class SerialisedCrossCurveResult
    {
        public double waterline {  get; set; }

        public double heel { get; set; }

        public double value { get; set; }
    }
}
