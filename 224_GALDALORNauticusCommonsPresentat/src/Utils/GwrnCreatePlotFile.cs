/*
 * Carries the index of one leaf, set at construction; it has no behavior.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils;

public class GwrnCreatePlotFile
{
    public int LeafIndex { get; set; }

    public GwrnCreatePlotFile(int leafIndex)
    {
        LeafIndex = leafIndex;
    }
}
