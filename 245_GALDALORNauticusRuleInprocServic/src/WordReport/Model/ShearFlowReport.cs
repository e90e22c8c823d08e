/*
 * Describes one shear flow report variant, and its save command is built from the same two flags.
 */
using System.Threading;
using GALDALOR.Nauticus.RuleInprocService.WordReport.Commands;


namespace GALDALOR.Nauticus.RuleInprocService.WordReport.Model
{
    public class ShearFlowReport : IReportType
    {
        public string Name { get; }

        public ISaveReportCommand SaveReportCommand { get; }

        public ShearFlowReport(SynchronizationContext synchronizationContext,
                               bool isGrossSection,
                               bool areCutoutsSubstracted)
            {
                // The name joins both flags, e.g. a gross section with cutouts subtracted gives
                // Gross, substract openings.
                var t1 = isGrossSection ? "Gross" : "Net 50";
                var t2 = areCutoutsSubstracted ? "substract openings" : "ignore openings";
                Name = t1 + ", " + t2;
                SaveReportCommand = new SaveShearFlowCommand (synchronizationContext, isGrossSection, areCutoutsSubstracted);
            }
        }
}
