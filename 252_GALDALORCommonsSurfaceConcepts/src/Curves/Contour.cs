/*
 * Holds an ordered array of contour curves, optionally marked as a slot, and exposes them either
 * as Curve objects or as a bounding box over every segment point. Add replaces the whole array
 * rather than appending to it.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceConcepts.Curves
{
    public class Contour : ISupportsBoundingBox
    {
        private ContourCurve[] _curves;

        public Contour(bool isSlot = false)
        {
            IsSlot = isSlot;
        }

        public bool IsSlot { get; }

        /// <summary>
        /// True only after Add has been given at least one curve.
        /// </summary>
        public bool IsValid => _curves != null && _curves.Length > 0;

        public void Add(IEnumerable<ContourCurve> curves)
        {
            _curves = curves.ToArray();
        }

        public ContourCurve[] Get()
        {
            // Returns an empty array before Add, so GetBoundingBox works on an empty contour.
            // CreateCurvesFromContour reads _curves directly and needs Add to have been called
            // first.
            return _curves ?? new ContourCurve[] { };
        }

        public List<Curve> CreateCurvesFromContour()
        {
            List<Curve> newCurves = new List<Curve>();

            foreach (ContourCurve c in _curves)
            {
                newCurves.Add(c.CreateCurveFromContour());
            }

            return newCurves;
        }

        public IBoundingBox GetBoundingBox()
        {
            BoundingBox boundingBox = new BoundingBox();
            // The box is reset before any update; with no points, it stays in its reset state.
            boundingBox.Reset();

            var points = Get().SelectMany(c => c.Segments).SelectMany(s => s.Points);

            foreach (Point3D p in points)
            {
                boundingBox.Update(p.X, p.Y, p.Z);
            }

            return boundingBox;
        }
    }
}
