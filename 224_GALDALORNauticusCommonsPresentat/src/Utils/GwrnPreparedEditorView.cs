/*
 * Carries one leaf index given to the constructor and has no other members.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils;

public class GwrnPreparedEditorView
{
    public int LeafIndex { get; set; }
    public GwrnPreparedEditorView(int leafIndex)
    {
        LeafIndex = leafIndex;
    }
}
