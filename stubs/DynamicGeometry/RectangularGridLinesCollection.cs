// Stand-in for the DynamicGeometry library: the grid lines of a rectangular coordinate grid; a picked grid line is
// handed to the coordinate pickers as a GridLineInfo.
namespace DynamicGeometry
{
    public class RectangularGridLinesCollection
    {
        /// <summary>One grid line of the grid, as the pointer picks it.</summary>
        public class GridLineInfo
        {
        }
    }
}
