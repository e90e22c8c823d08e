/*
 * Writes the content of one section into a given report.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore.Reporting
{
    public interface IReportGenerator
    {
        void GenerateReport(Report report, Section section);
    }
}
