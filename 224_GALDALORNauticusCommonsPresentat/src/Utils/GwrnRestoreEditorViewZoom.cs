/*
 * Has no fields, and its constructor does nothing, so only its type distinguishes it.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils;

public class GwrnRestoreEditorViewZoom
{
    public GwrnRestoreEditorViewZoom()
    {
        
    }
}
