/*
 * Keeps an ordered loop of UV trim curves for a trimmed surface patch and orients them into one
 * chain. CreateCurveUV adds curves in loop order, and CheckDirections maps each curve's span
 * endpoints through Patch into 3D. It then sets Reversed flags where endpoints meet within
 * Tolerance.Snap, so Patch must be set before it runs.
 */
using System;
using OBBEBEX.One.Geometry;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class CurveUVLoop
    {
        private readonly List<CurveUV> _loop = new List<CurveUV>();
        public EnumTrimType TrimType { get; set; }
        public SurfaceTrimmedPatch Patch { get; set; }
    
        public List<CurveUV> Loop { get => _loop; }

        /// <summary>
        /// Appends the new curve to the loop and returns it for the caller to fill, so creation
        /// order is loop order.
        /// </summary>
        public CurveUV CreateCurveUV()
        {
            CurveUV curveUV = new CurveUV();
            _loop.Add(curveUV);
            return curveUV;
        }

        /// <summary>
        /// Sets the reversed flag for the CurveUV in the _loop list to implement a consistent direction for the loop.
        /// </summary>
        public void CheckDirections()
        {
            // With zero or one curve there is no neighbour to orient against.
            if (_loop.Count < 2)
            {
                return;
            }

            CurveUV curveUV = _loop[0];
            curveUV.GetSpanT(out double startT, out double endT);
            Point3D startPoint = curveUV.PointAt(startT);
            Point3D startP = Patch.GetPoint3D(startPoint.X, startPoint.Y);
            Point3D endPoint = curveUV.PointAt(endT);
            Point3D endP = Patch.GetPoint3D(endPoint.X, endPoint.Y);

            for (int i = 1; i < _loop.Count; i++)
            {
                curveUV = _loop[i];
                curveUV.GetSpanT(out startT, out endT);
                startPoint = curveUV.PointAt(startT);
                Point3D currentStartP = Patch.GetPoint3D(startPoint.X, startPoint.Y);
                endPoint = curveUV.PointAt(endT);
                Point3D currentEndP = Patch.GetPoint3D(endPoint.X, endPoint.Y);
                // The first pair decides both flags. If curve 0 runs from A to B and curve 1 from
                // C to A, then start A meets end A, so both are reversed to B→A and A→C.
                if (i == 1)
                {
                    if (startP.DistanceTo(currentEndP) < Tolerance.Snap)
                    {
                        _loop[0].Reversed = true;
                        curveUV.Reversed = true;
                    }
                    else if (startP.DistanceTo(currentStartP) < Tolerance.Snap)
                    {
                        _loop[0].Reversed = true;
                    }
                    else if (endP.DistanceTo(currentEndP) < Tolerance.Snap)
                    {
                        curveUV.Reversed = true;
                    }
                }
                else if (endP.DistanceTo(currentEndP) < Tolerance.Snap || startP.DistanceTo(currentEndP) < Tolerance.Snap)
                {
                    curveUV.Reversed = true;
                }
                startP = currentStartP;
                endP = currentEndP;
            }
        }
    }
}
