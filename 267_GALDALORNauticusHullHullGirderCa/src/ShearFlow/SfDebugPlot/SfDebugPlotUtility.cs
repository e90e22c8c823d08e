/*
 * Shows CurrentCrossSection in a modal debug plot form; set it through the constructor or the
 * property before calling ThreadStart.
 */
namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SfDebugPlot
{
  internal class SfDebugPlotUtility
  {
    internal SfDebugPlotUtility() { }
    internal SfDebugPlotUtility(SFObjectModel.SfCrossSection currentCrossSection)
    {
      CurrentCrossSection = currentCrossSection;
    }
    internal SFObjectModel.SfCrossSection CurrentCrossSection { get; set; }
    public void ThreadStart()
    {
      using (GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SfDebugPlot.SfDebugPlotForm sfGeometryPlot2D = new GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SfDebugPlot.SfDebugPlotForm())
      {
        // The dialog opens only if PlotSfCrossSection returns true, and the using block disposes
        // the form once ShowDialog returns.
        if (sfGeometryPlot2D.PlotSfCrossSection(CurrentCrossSection, null, ""))
          sfGeometryPlot2D.ShowDialog();
      }
    }
  }
}
