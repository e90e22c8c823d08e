/*
 * Maps UV coordinates where U is world X and V is a girth length measured through a SectionTable.
 * Point3DToUV keeps X and asks the table for the girth length, and UVToPoint3D asks the table for
 * the point at that X and length. VertexUVTo3D handles vertices where edges from different curve
 * references meet. It places such a vertex by crossing one of those curves with the plane X = U
 * instead of using the table.
 */
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class TransformFunctionXGirth : TransformFunctionUv3D
    {
        private readonly SectionTable _sectionTable;

        public override void VertexUVTo3D(Vertex vertex)
        {
            if (vertex.Edges.Count == 0)
            {
                base.VertexUVTo3D(vertex);
                return;
            }

            // Collects distinct non-null curve references of the vertex's edges, starting with the
            // first edge's reference when that edge has a curve.
            List<CurveReference> curveReferences = new List<CurveReference>();
            if (vertex.Edges[0].Curve != null)
            {
                curveReferences.Add(vertex.Edges[0].CurveReference);
            }

            foreach (CurveReference cr in vertex.Edges.Select(e => e.CurveReference))
            {
                if (cr != null && !curveReferences.Contains(cr))
                {
                    curveReferences.Add(cr);
                }
            }

            // All are on the same girth - calculate as normal
            if (curveReferences.Count < 2)
            {
                base.VertexUVTo3D(vertex);
                return;
            }

            var p = vertex.Point.PointUV;

            // A curve lying in the plane X = U has no single crossing point with it, so it is
            // skipped. The first curve that yields an intersection decides the point.
            foreach (var c in curveReferences)
            {
                var uValue = c.Curve;
                if (uValue.IsInPlane(EnumProjection.X, p.U) == false)
                {
                    var cp = c.Curve.IntersectAxis(EnumIntersectPlane.X, p.U, EnumProjectToPlane.ProjectionPlane);
                    if (cp != null)
                    {
                        // Every vertex reference receives the same 3D point, so coincident
                        // vertices stay together.
                        foreach (var vr in vertex.VertexReferences)
                        {
                            vr.Point.Point3D = cp.Point3D;
                        }

                        return;
                    }
                }
            }

            base.VertexUVTo3D(vertex);
        }

        public override Point3D UVToPoint3D(PointUV pUv)
        {
            return _sectionTable.GetPointAtLength(pUv.U, pUv.V);
        }

        public override PointUV Point3DToUV(Point3D p3D)
        {
            double l = _sectionTable.GetGirthLength(p3D);
            return new PointUV(p3D.X, l);
        }

        /// <summary>
        /// The base class receives the section table's surfaces, so Surfaces and the table describe
        /// the same geometry.
        /// </summary>
        public TransformFunctionXGirth(SectionTable sectionTable)
            : base(sectionTable.Surfaces)
        {
            _sectionTable = sectionTable;
        }

        public override bool CanSurfaceUseTransformation(Surface surface)
        {
            if (surface == null)
            {
                return false;
            }

            EnumUVPlane acisUVPlane = surface.GetSuitableAcisUVPlane();
            return acisUVPlane == EnumUVPlane.XGirth;
        }
    }
}
