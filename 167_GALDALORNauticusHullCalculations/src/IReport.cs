/*
 * Extends the calculation contract with report output: a report file, the positions to report and
 * a query for positions that are ready.
 */
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.Calculations
{
    public interface IReport : ICalc
    {
        string ReportFile { get; set; }

        List<string> XPosList { get; }

        List<string> PositionsReadyForReport();
        event CalcBaseRuleService.OutputDataReceivedEventHandler OutputDataReceived;
    }

    /// <summary>
    /// These ResultFile and VesselId members are separate from ICommonCalcProperties; the report
    /// classes satisfy them with one public property each.
    /// </summary>
    public interface ITaskReport : IReport, ICalc
    {
        string ResultFile { get; set; }
        string VesselId { get; set; }
        bool EchoStdErr { get; set; }
    }
}
