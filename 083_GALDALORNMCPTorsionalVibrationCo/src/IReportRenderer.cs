/*
 * Declares report output: an RTF report, a chart image and chart data, each built from its own
 * context object.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Controller
{
	public interface IReportRenderer
	{
		void GenerateRtfReport(ReportRenderContext context);
		void ExportChartImage(ChartExportContext context);
		void ExportChartData(ChartDataExportContext context);
	}

}
