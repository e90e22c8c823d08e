using System.Collections;
using GALDALOR.HydroD.Analysis.Wadam;
using GALDALOR.Sesam.Commons.ConceptCore;

namespace GALDALOR.HydroD.Analysis
{
    public partial class WadamAnalysis : IPlottableDataSourceProvider
    {
        /// <summary>
        /// The result interface file Wadam writes beside its input file.
        /// </summary>
        internal const string ResultFileName = "G1.SIF";

        /// <summary>
        /// The plot data of the result file, one source per plot type that it holds (motion and force transfer
        /// functions, added mass, potential damping), with period and wave length at the location's water depth and
        /// gravity (deep water without a depth); none before Wadam has written the file.
        /// </summary>
        public IEnumerable<DataSource> GetPlottableDataSources()
        {
            var file = GetPhysicalPath() == null ? null : Path.Combine(GetPhysicalPath(), ResultFileName);
            if (file == null || !File.Exists(file))
                yield break;
            var results = new WadamG1SifReader().ReadAllResults(file);
            var location = GetLocation();
            var enricher = new WadamPlotDataConvertingEnricher(
                new WaveConverter(location?.WaterDepth?.Value ?? double.PositiveInfinity, location?.Gravity?.Value ?? 9.81));
            var sources = new (WadamPlotType Type, IList Items)[]
            {
                (WadamPlotType.MotionResponse, enricher.EnrichMotionResponseRecords(results.MotionResponseRecords)),
                (WadamPlotType.ForceResponse, enricher.EnrichForceResponseRecords(results.ForceResponseRecords)),
                (WadamPlotType.AddedMass, enricher.EnrichAddedMassMatrixResults(results.AddedMassMatrixRecords)),
                (WadamPlotType.PotentialDamping, enricher.EnrichPotentialDampingMatrixResults(results.PotentialDampingMatrixRecords))
            };
            foreach (var (type, items) in sources.Where(s => s.Items.Count > 0))
                yield return new DataSource { Name = type.ToString(), Title = Name + " - " + type, Items = items, CanPlot = true };
        }
    }
}
