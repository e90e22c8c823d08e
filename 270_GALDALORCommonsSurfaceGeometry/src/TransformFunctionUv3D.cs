/*
 * Base class for mappings between 3D points and UV points; subclasses supply UVToPoint3D and
 * Point3DToUV. The other methods build on those two. Vectors are mapped by mapping a start and an
 * end point and subtracting. Curves and segments are carried between 3D and UV point by point, and
 * CurvePointUVTo3D links each UV point to its 3D curve point so a later call can reuse it. The
 * constructor combines the surfaces' bounding boxes and records an axis along which the result is
 * flat.
 */
namespace GALDALOR.Commons.SurfaceGeometry
{
    using System.Collections.Generic;
    using System.Linq;

    [System.Serializable]
    public abstract class TransformFunctionUv3D
    {
        private List<Surface> surfaces;
        /// <summary>
        /// The axis along which the combined bounding box has no extent, with _value its coordinate
        /// there; both keep their defaults when no axis is flat or no surfaces are given.
        /// </summary>
        protected EnumIntersectPlane _axis;
        protected double _value;

        protected TransformFunctionUv3D(IReadOnlyList<Surface> surfaces)
        {
            if (surfaces.Count == 0)
            {
                return;
            }
            this.Surfaces.AddRange(surfaces);
            var boundingbox = surfaces[0].BoundingBox;
            for (var i = 1; i < surfaces.Count; i++)
            {
                boundingbox.Update(surfaces[i].BoundingBox);
            }
            // X and Y are tested with else-if but Z is tested separately, so a box flat in Z
            // records Z even when X or Y also matched. Surfaces lying at z = 5 give axis Z and
            // value 5.
            if (System.Math.Abs(boundingbox.MaxPoint.X - boundingbox.MinPoint.X) < Tolerance.Snap1D)
            {
                _axis = EnumIntersectPlane.X;
                _value = boundingbox.MaxPoint.X;
            }
            else if (System.Math.Abs(boundingbox.MaxPoint.Y - boundingbox.MinPoint.Y) < Tolerance.Snap1D)
            {
                _axis = EnumIntersectPlane.Y;
                _value = boundingbox.MaxPoint.Y;
            }
            if (System.Math.Abs(boundingbox.MaxPoint.Z - boundingbox.MinPoint.Z) < Tolerance.Snap1D)
            {
                _axis = EnumIntersectPlane.Z;
                _value = boundingbox.MaxPoint.Z;
            }
        }

        protected TransformFunctionUv3D()
        { }

        public List<Surface> Surfaces => this.surfaces ?? (this.surfaces = new List<Surface>());

        public abstract OBBEBEX.One.Geometry.Point3D UVToPoint3D(PointUV pUv);

        public abstract PointUV Point3DToUV(OBBEBEX.One.Geometry.Point3D p3D);

        public virtual void VertexUVTo3D(Vertex vertex)
        {
            // The vertex is mapped once, and the same 3D point is written to every reference.
            var p3D = this.UVToPoint3D(vertex.Point.PointUV);
            foreach (var vertexReference in vertex.VertexReferences)
            {
                vertexReference.Point.Point3D = p3D;
            }
        }

        protected virtual OBBEBEX.One.Geometry.Vector3D UVToVector3D(Model.Intersection2D.Vector2D vUv, PointUV startPoint)
        {
            // Maps by finite difference: start (1, 2) and vector (0.5, 0) give UVToPoint3D(1.5, 2)
            // minus UVToPoint3D(1, 2).
            var p3D = this.UVToPoint3D(startPoint);
            var p2 = new PointUV(startPoint.U + vUv.X, startPoint.V + vUv.Y);
            return this.UVToPoint3D(p2) - p3D;
        }

        protected virtual Model.Intersection2D.Vector2D Vector3DToUV(OBBEBEX.One.Geometry.Vector3D vec3D, CurvePoint startPoint)
        {
            if (startPoint == null)
            {
                return new Model.Intersection2D.Vector2D();
            }
            // A stored PointUV is used before recomputing one; with no start point or no UV start,
            // a default vector is returned.
            PointUV startPUv = null;
            if (startPoint.PointUV != null)
            {
                startPUv = startPoint.PointUV;
            }
            else
            {
                startPUv = this.Point3DToUV(startPoint.Point3D);
            }

            if (startPUv == null)
            {
                return new Model.Intersection2D.Vector2D();
            }

            var point3DEnd = startPoint.Point3D + vec3D;
            var pUvEnd = this.Point3DToUV(point3DEnd);
            var x = pUvEnd.U - startPUv.U;
            var y = pUvEnd.V - startPUv.V;
            return new Model.Intersection2D.Vector2D { X = x, Y = y };
        }

        public Curve2DTransform TransformCurve3DToUV(Curve curve, bool curvePointsAlreadyTransformed = false)
        {
            var transformedCurve = new Curve2DTransform();
            if (curvePointsAlreadyTransformed)
            {
                transformedCurve.Points.AddRange(curve.CurvePoints.Select(cp => cp.PointUV));
            }
            else
            {
                // Each point writes only its own PointUV, so the conversion runs in parallel; the
                // points are collected afterwards in curve order.
                System.Threading.Tasks.Parallel.ForEach(curve.CurvePoints, cp => cp.PointUV = this.Point3DToUV(cp.Point3D));
                transformedCurve.Points.AddRange(curve.CurvePoints.Select(cp => cp.PointUV));
            }

            foreach (var seg3D in curve.Segments)
            {
                // A segment with fewer than two points maps to null, and that null is added as it
                // is.
                var seg2D = this.TransformSegment3DToUV(seg3D);
                transformedCurve.Segments.Add(seg2D);
            }
            return transformedCurve;
        }

        public SegmentUV TransformSegment3DToUV(CurveSegment seg)
        {
            var segUv = new SegmentUV();
            var cpList = seg.GetPointsOnSegment();
            if (cpList.Count < 2)
            {
                return null;
            }
            foreach (var curvePoint in cpList)
            {
                if (curvePoint.PointUV != null)
                {
                    segUv.Points.Add(curvePoint.PointUV);
                }
                else
                {
                    segUv.Points.Add(this.Point3DToUV(curvePoint.Point3D));
                }
            }

            segUv.StartDirection = Vector3DToUV(cpList[0].DirectionOut, cpList[0]);
            segUv.EndDirection = Vector3DToUV(cpList[cpList.Count - 1].DirectionIn, cpList[cpList.Count - 1]);
            // Direction components below Snap are set to exactly zero.
            if (System.Math.Abs(segUv.StartDirection.X) < Tolerance.Snap)
            {
                segUv.StartDirection.X = 0.0;
            }
            if (System.Math.Abs(segUv.StartDirection.Y) < Tolerance.Snap)
            {
                segUv.StartDirection.Y = 0.0;
            }
            if (System.Math.Abs(segUv.EndDirection.X) < Tolerance.Snap)
            {
                segUv.EndDirection.X = 0.0;
            }
            if (System.Math.Abs(segUv.EndDirection.Y) < Tolerance.Snap)
            {
                segUv.EndDirection.Y = 0.0;
            }

            // The result is also stored on the 3D segment.
            seg.SegmentUV = segUv;
            return segUv;
        }

        public CurvePoint CurvePointUVTo3D(PointUV pointUV)
        {
            var cp3D = new CurvePoint(this.UVToPoint3D(pointUV)) { PointUV = pointUV };
            // The link runs both ways, so TransformUVToCurve with curvePointsAlreadyTransformed
            // can take the 3D point straight from the UV point.
            cp3D.PointUV.CurvePoint3D = cp3D;
            return cp3D;
        }

        public Curve TransformUVToCurve(Curve2DTransform uvCurve, bool curvePointsAlreadyTransformed = false)
        {
            var curve = new Curve { ProjectionPlane = EnumProjection.XYZ, CurvePlane = EnumProjection.XYZ };
            if (uvCurve.Segments.Count == 0)
            {
                return curve;
            }
            CurvePoint cp;

            if (curvePointsAlreadyTransformed)
            {
                cp = uvCurve.Points[0].CurvePoint3D;
            }
            else
            {
                cp = this.CurvePointUVTo3D(uvCurve.Points[0]);
            }
            curve.AddCurvePoint(cp);
            // Each segment's start point is the previous segment's end point, already added. So
            // only the interior points (index 1 to Count-2) and the end point are added here.
            foreach (var segUv in uvCurve.Segments)
            {
                cp = curve.CurvePoints[curve.CurvePoints.Count - 1];
                if (segUv.IsStartDirectionDefined)
                {
                    // Directions given in UV are turned into 3D vectors through UVToVector3D and
                    // marked VectorGiven.
                    cp.DirectionOut = this.UVToVector3D(segUv.StartDirection, segUv.StartPoint);
                    cp.AngleOutCode = EnumAngleCode.VectorGiven;
                }
                for (var j = 1; j < segUv.Points.Count - 1; j++)
                {
                    if (curvePointsAlreadyTransformed)
                    {
                        cp = segUv.Points[j].CurvePoint3D;
                    }
                    else
                    {
                        cp = this.CurvePointUVTo3D(segUv.Points[j]);
                    }
                    curve.AddCurvePoint(cp);
                }
                if (curvePointsAlreadyTransformed)
                {
                    cp = segUv.EndPoint.CurvePoint3D;
                }
                else
                {
                    cp = this.CurvePointUVTo3D(segUv.EndPoint);
                }
                curve.AddCurvePoint(cp);
                if (segUv.IsEndDirectionDefined)
                {
                    cp.DirectionIn = this.UVToVector3D(segUv.EndDirection, segUv.EndPoint);
                    cp.AngleInCode = EnumAngleCode.VectorGiven;
                }
            }

            curve.CreateCurveSegments();

            // Segments are paired with the UV segments by index; any extra segments on either side
            // stay unpaired.
            for (var i = 0; i < curve.Segments.Count && i < uvCurve.Segments.Count; i++)
            {
                curve.Segments[i].SegmentUV = uvCurve.Segments[i];
            }
            return curve;
        }

        public void UpdateTopologyUV(GALDALOR.Commons.RefGeometry.RefTopology topology)
        {
            // Curves are transformed in parallel, and null entries are skipped.
            System.Threading.Tasks.Parallel.ForEach(topology.GetCurvesForAcisTopology(), curve =>
            {
                if (curve != null)
                {
                    curve.CurveUV = this.TransformCurve3DToUV(curve);
                }
            });
        }

        public abstract bool CanSurfaceUseTransformation(Surface surface);
    }
}
