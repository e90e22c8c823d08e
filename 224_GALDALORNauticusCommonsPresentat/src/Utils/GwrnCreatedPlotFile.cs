/*
 * Pairs a leaf index with a plot file string, both set at construction.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils;

public class GwrnCreatedPlotFile
{
    public int LeafIndex { get; set; }
    public string PlotFile { get; set; }

    public GwrnCreatedPlotFile(int leafIndex, string plotFile)
    {
        LeafIndex = leafIndex;
        PlotFile = plotFile;
    }
}
