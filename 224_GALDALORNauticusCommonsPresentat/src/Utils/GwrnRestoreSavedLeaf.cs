/*
 * Holds no data; its empty constructor leaves nothing but the type itself.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils;

public class GwrnRestoreSavedLeaf
{
    public GwrnRestoreSavedLeaf()
    {
        
    }
}
