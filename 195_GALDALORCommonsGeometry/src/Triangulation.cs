namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    using System.Collections.Generic;

    /// <summary>
    /// A mesh with one tag per triangle, so integration results can be traced to their source.
    /// </summary>
    public class Triangulation
    {
        public TriangularMesh3D Mesh { get; set; }

        public IList<object> TriangleTags { get; set; }
    }
}
