/*
 * Contract for converting axis distances into profile-picture units, given a profile width, an
 * axis type and a settable axis start.
 */
namespace GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Utils.ProfilePicture.Interfaces
{
    public interface IProfilePictureUnitAdapter
    {
        int ProfileWidth { get; }
        AxisType AxisType { get; set; }
        int AxisStart { get; set; }

        double RescaleDistance(IAxisElement axisElement);
        double RescaleDistance(double distance);
    }
}
