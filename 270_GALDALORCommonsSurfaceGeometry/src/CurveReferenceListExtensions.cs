/*
 * Splits curve references into connected groups by grouping their underlying curves and mapping
 * each grouped curve back to its reference.
 */
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public static class CurveReferenceListExtensions
    {
        public static List<List<CurveReference>> ToConnectedLists(this IList<CurveReference> curves)
        {
            if (curves == null || curves.Count <= 0 || curves.Any(c => c.Curve.CurvePoints.Count < 2) ) {
                return new List<List<CurveReference>>();
            }
            
            // Each Curve must be distinct, since ToDictionary throws on duplicate keys.
            var curveToCurveRefDict = curves.ToDictionary(c => c.Curve, c => c);
        
            return curves.Select(cr => cr.Curve).ToArray().ToConnectedLists().Select(cList =>
                cList.Select(c => curveToCurveRefDict[c]).ToList()).ToList();
        }
    }
}
