using System.Linq;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// The methods to create a plane from two points on a surface with normal information
    /// </summary>
    public enum PlaneFromTwoPointsOnSurfaceMethods
    {
        /// <summary>
        /// Get the average normal between computed normal and point normals
        /// </summary>
        AverageNormal,

        /// <summary>
        /// Get the point normal with the biggest component along the point to point vector
        /// </summary>
        BiggestNormalComponent
    }
}
