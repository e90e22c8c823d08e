/*
 * Bundles one file plot's settings: the target file name, which cross-section value to plot, and
 * the heading.
 */
namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SfCalculation
{
  public class PlotToFileOption
  {
    public string FileName;
    public GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel.SfCrossSection.PlotOptions ValueToPlot;
    public string HeadingOfPlot;
  }
}
