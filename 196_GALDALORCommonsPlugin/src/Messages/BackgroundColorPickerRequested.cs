/*
 * Empty class with no members, so an instance carries nothing beyond its type.
 */
namespace GALDALOR.Commons.Plugin.Messages
{
    public class BackgroundColorPickerRequested
    {
    }
}
