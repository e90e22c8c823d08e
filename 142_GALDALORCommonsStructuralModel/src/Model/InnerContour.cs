/*
 * Holds a plate's inner contours as Contour objects, each flagged as a slot or not. AddContour
 * stores each curve set with its flag. Readers get them back split by that flag, either as arrays
 * of contour curves or, for non-slot contours only, as one curve per contour curve.
 */
using System.Linq;
using System.Collections.Generic;
using GALDALOR.Commons.SurfaceConcepts.Curves;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// Used for representing a Plate inner contour. Detaching contour from PlateSeam.
    /// </summary>
    public class InnerContour
    {
        private readonly List<Contour> _contours;

        public InnerContour()
        {
            _contours = new List<Contour>();
        }

        public void AddContour(IEnumerable<ContourCurve> curves, bool isSlot = false)
        {
            var contour = new Contour(isSlot);
            contour.Add(curves);
            _contours.Add(contour);
        }

        public List<ContourCurve[]> GetInnerContours()
        {
            return GetContourCurves(false);
        }

        public List<ContourCurve[]> GetSlotContours()
        {
            return GetContourCurves(true);
        }

        private List<ContourCurve[]> GetContourCurves(bool slotFilter)
        {
            // Keeps insertion order and calls Get on each matching contour at every read.
            return _contours.Where(x => x.IsSlot == slotFilter).Select(x => x.Get()).ToList();
        }

        /// <summary>
        /// Slot contours are left out, and the result is flat, so two contours of three curves each
        /// give six curves.
        /// </summary>
        public List<Curve> CreateCurvesFromContour()
        {
            List<Curve> curves = new List<Curve>();
            foreach (var contourCurveCollection in GetContourCurves(false))
            { 
                foreach (var contourCurve in contourCurveCollection)
                {
                    curves.Add(contourCurve.CreateCurveFromContour());
                }
            }
            return curves;
        }

    }
}
