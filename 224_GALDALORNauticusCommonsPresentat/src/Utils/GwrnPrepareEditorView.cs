/*
 * Carries one leaf index given to the constructor and holds no other data.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils;

public class GwrnPrepareEditorView
{
    public int LeafIndex { get; set; }

    public GwrnPrepareEditorView(int leafIndex)
    {
        LeafIndex = leafIndex;
    }
}
