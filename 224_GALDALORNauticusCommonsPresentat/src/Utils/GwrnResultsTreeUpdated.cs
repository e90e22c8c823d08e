/*
 * Has no members beyond an empty constructor, so an instance carries only its type.
 */
namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils;

public class GwrnResultsTreeUpdated
{
    public GwrnResultsTreeUpdated()
    {
        
    }
}
