using GALDALOR.Commons.SurfaceConcepts.Curves;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// Used in scantling checks - A contour is used to visualize the actual section location along the stiffener (lineal section)
    /// </summary>
    public class StiffenerContours
    {
        /// <summary>
        /// Retrieves Web contour 
        /// </summary>
        public Contour WebContour { get; private set; }
        /// <summary>
        /// Retrieves Flange contour 
        /// </summary>
        public Contour[] FlangeContours { get; private set; }
        /// <summary>
        /// Flag indicating presence of valid web contour
        /// </summary>
        public bool HasWebContour { get; private set; }
        /// <summary>
        /// Flag indicating presence of valid flanger contour
        /// </summary>
        public bool HasFlangeContour { get; private set; }
        /// <summary>
        /// Add web contour to scantling checks
        /// </summary>
        /// <param name="contourCurves">A contour is represented by a collection of contour curves</param>
        public void AddWebContour(IEnumerable<ContourCurve> contourCurves)
        {
            // The flag is set even when the curve collection is empty, so it records that a web
            // contour was given, not that the contour has any curves.
            this.WebContour = GetContour(contourCurves);
            this.HasWebContour = true;
        }
        /// <summary>
        /// Add flange contour to scantling checks
        /// </summary>
        /// <param name="contourCurves">Flanged curves is represented by a collection of a collection of contour curves</param>
        public void AddFlangeContours(IEnumerable<IEnumerable<ContourCurve>> contourCurves)
        {
            // Each inner collection becomes its own contour, one per flange, in input order.
            // Calling this again replaces the whole array.
            this.FlangeContours = contourCurves.Select(GetContour).ToArray();
            // Set even when the outer collection is empty, which leaves a zero-length array with
            // the flag true.
            this.HasFlangeContour = true;
        }

        private static Contour GetContour(IEnumerable<ContourCurve> contourCurves)
        {
            // Every web and flange contour is built the same way, with false passed to the Contour
            // constructor and all curves added in a single call.
            var contour = new Contour(false);
            contour.Add(contourCurves);
            return contour;
        }
    }
}
