/*
 * Pairs an EReportBaseType value with a caption; Name is the enum member's name from ToString.
 */
namespace GALDALOR.Nauticus.RuleInprocService.WordReport.Model
{
    public class ReportBaseType
    {
        public string Name => Value.ToString();
        public EReportBaseType Value { get; set; }
        public string Caption { get; set; }
    }
}
