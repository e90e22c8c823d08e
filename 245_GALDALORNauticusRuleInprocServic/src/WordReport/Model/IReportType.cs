/*
 * Common shape of the selectable report kinds: a display name and the command that saves that
 * report.
 */
using GALDALOR.Nauticus.RuleInprocService.WordReport.Commands;


namespace GALDALOR.Nauticus.RuleInprocService.WordReport.Model
{
    public interface IReportType
    {
        ISaveReportCommand SaveReportCommand { get; }
        string Name { get; }
    }
    
}
