using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.View
{
    /// <summary>
    /// This interface declares the ReportGrid property that a test should respect
    /// </summary>
    internal interface IReportableView
    {
        /// <summary>
        /// The grid whose contents the view exposes for reporting.
        /// </summary>
        DataGridWithPaste ReportGrid { get; }
    }
}
