/*
 * Names the two profile orientations: horizontal and vertical.
 */
namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture
{
    public enum ProfileType
    {
        Horizontal,
        Vertical,
    }
}
