using System.Collections.Generic;
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines an interface for the implementation
    /// </summary>
    public interface IVertexBufferImplementor : IImplementor
    {
        /// <summary>
        /// Normals
        /// </summary>
        IList<Vector3D> Normals { set; }

        /// <summary>
        /// Positions
        /// </summary>
        IList<Point3D> Positions { set; }

        /// <summary>
        /// Texture coordinates
        /// </summary>
        IList<Point> TextureCoordinates { set; }
    }
}
