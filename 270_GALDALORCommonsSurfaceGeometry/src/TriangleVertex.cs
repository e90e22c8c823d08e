/*
 * A serializable triangle vertex: a point plus whether it lies on the border or inside.
 */
using System;

namespace GALDALOR.Commons.SurfaceGeometry
{
    [Serializable]
    public class TriangleVertex
    {
        public Point3DS Point { get; set; }
        public EnumVertexType VertexType { get; set; }
    }

    public enum EnumVertexType
    {
        Border,
        Internal
    }
}
