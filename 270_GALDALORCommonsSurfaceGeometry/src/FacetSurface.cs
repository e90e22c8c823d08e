/*
 * Describes a surface by a grid of points in which each inner list is one row, and builds it from
 * straight-segment curves along both grid directions. Prepare first regenerates those curves,
 * marking the outermost curve of each direction as boundary, and only then builds the surface
 * mesh. Copying duplicates the grid points into a new surface and then copies curves and faces
 * through CopyFrom.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Commons.SurfaceGeometry
{
    [System.Serializable]
    public class FacetSurface : Surface
    {
        /// <summary>
        /// Curve generation needs at least two rows, all with the same number of points, and that
        /// number must be at least two.
        /// </summary>
        public List<List<PointObject>> DefinitionPoints = new List<List<PointObject>>();

        /// <summary>
        /// Generates curves from definition points. If it is not valid configuration no curves are generated.
        /// </summary>
        public void GenerateCurves()
        {
            // For an invalid grid, the existing curves, faces and edges are kept unchanged.
            if (!IsValid())
            {
                return;
            }
            CurveReferences.Clear();
            Faces.Clear();
            Edges.Clear();

            // One curve per row: with 3 rows of 4 points this gives 3 curves, and curves 0 and 2
            // are on the boundary.
            for (int i = 0; i < DefinitionPoints.Count; i++)
            {
                CurveReference v = CreateCurve($"verticalCurve{i}", DefinitionPoints[i]);
                if (i == 0 || i == (DefinitionPoints.Count - 1))
                {
                    v.OnBoundary = true;
                }
            }

            // Curve i takes point i from each row; for the 3x4 grid this gives 4 curves of 3
            // points, and curves 0 and 3 are on the boundary.
            for (int i = 0; i < DefinitionPoints[0].Count; i++)
            {
                List<PointObject> pointList = new List<PointObject>();
                foreach (var v in DefinitionPoints)
                {
                    pointList.Add(v[i]);
                }
                CurveReference h = CreateCurve($"horizontalCurve{i}", pointList);
                if (i == 0 || i == (DefinitionPoints[0].Count - 1))
                {
                    h.OnBoundary = true;
                }
            }
        }

        private bool IsValid()
        {
            if (DefinitionPoints.Count < 2)
            {
                return false;
            }
            int firstListCount = DefinitionPoints[0].Count;
            if (firstListCount < 2)
            {
                return false;
            }

            for (int i = 1; i < DefinitionPoints.Count; i++)
            {
                if (DefinitionPoints[i].Count != firstListCount)
                {
                    return false;
                }
            }
            return true;
        }

        public void AddDefinitionPointList(List<PointObject> pointList)
        {
            // Opens a new row, so the points that follow go into it rather than into the previous
            // row.
            DefinitionPoints.Add(new List<PointObject>());
            foreach (var point in pointList)
            {
                AddDefinitionPoint(point);
            }
        }

        public void AddDefinitionPoint(PointObject point)
        {
            // A point added while there are no rows is silently dropped; it always goes into the
            // last row.
            if (DefinitionPoints.Count > 0)
            {
                DefinitionPoints[DefinitionPoints.Count - 1].Add(point);
            }
        }

        private CurveReference CreateCurve(string name, List<PointObject> points)
        {
            Curve c = Curve.CreateCurveStraightSegments(name, points);
            return AddCurve(c);
        }

        public override void Prepare()
        {
            // The mesh is prepared from the curves, so they are generated first.
            GenerateCurves();
            PrepareSurfaceMesh();
        }

        public override Surface CreateCopy(GeometryPart part, string name, TransformationInfo transInfo)
        {
            FacetSurface copySurface = new FacetSurface { Name = name, GeometryPart = part };
            if (part != null)
            {
                part.Surfaces.Add(copySurface);
            }
            foreach (var definitionPointList in DefinitionPoints)
            {
                copySurface.DefinitionPoints.Add(new List<PointObject>());
                foreach (var definitionPoint in definitionPointList)
                {
                    // Only a point that had a part is moved to the new part, even when that part
                    // is null.
                    PointObject copyPoint = new PointObject { Name = definitionPoint.Name };
                    definitionPoint.Copy(copyPoint);
                    if (definitionPoint.GeometryPart != null) {
                        if (part != null)
                        {
                            part.Points.Add(copyPoint);
                        }
                        copyPoint.GeometryPart = part;
                    }
                    // Appends to the row added just above, which keeps the grid shape of the
                    // source.
                    copySurface.AddDefinitionPoint(copyPoint);
                }
            }
            // Copy curves and create faces - the default part for them is now copySurface.
            copySurface.CopyFrom(this, transInfo, null);
            return copySurface;
        }

        public override void SetOutsideAutomatically()
        {
            SetOutsideAutomaticallyUsingBoundingBox();
        }

        public bool FindPoint(Point3D p, out PointObject pointObj)
        {
            pointObj = null;

            foreach (var definitionPointList in DefinitionPoints)
            {
                foreach (var definitionPoint in definitionPointList)
                {
                    // Returns the first point, in row order, whose squared distance is below the
                    // squared snap tolerance.
                    if (((definitionPoint.Point3D) - p).LengthSquared < Tolerance.SnapSquared)
                    {
                        pointObj = definitionPoint;
                        return true;
                    }
                }
            }
            return false;
        }

        protected override List<Curve> GetIntersectionCurvesTypeSpecific(Surface intersectionSurface)
        {
            // This surface type always reports no intersection curves.
            return new List<Curve>();
        }
    }
}
