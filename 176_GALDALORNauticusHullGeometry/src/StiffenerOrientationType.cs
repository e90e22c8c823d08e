/*
 * Orientation codes are summed from parts: a base of -90, 910 or 1000, plus 180 for Left and 2000
 * for RF. For example, LeftRF is -90 + 180 + 2000 = 2090, and all twelve values differ.
 */
namespace GALDALOR.Nauticus.HullGeometry
{
    public enum StiffenerOrientationType
    {
        RightLF = -90,
        LeftLF = -90 + 180,

        HorizontalRightLF = 1000,
        HorizontalLeftLF = 1000 + 180,

        VerticalRightLF = 910,
        VerticalLeftLF = 910 + 180,

        RightRF = -90 + 2000,
        LeftRF = -90 + 180 + 2000,

        HorizontalRightRF = 1000 + 2000,
        HorizontalLeftRF = 1000 + 2000 + 180,

        VerticalRightRF = 910 + 2000,
        VerticalLeftRF = 910 + 2000 + 180
    }
}
