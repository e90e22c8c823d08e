/*
 * Carries one leaf index, set at construction and settable afterwards.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils;

public class GwrnOpenedLeaf
{
    public int LeafIndex { get; set; }

    public GwrnOpenedLeaf(int leafIndex)
    {
        LeafIndex = leafIndex;
    }
}
