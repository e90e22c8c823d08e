/*
 * Records a curve parameter t where an intersection lies, linked to a 3D spline or a curve
 * segment, and appends entries to a list while skipping near-duplicates.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometry
{
    [Serializable]
    public class IntersectEntry
    {
        public double t = -1;
        public Spline3D Spline3D;
        public CurveSegment Segment;
        public IntersectEntry() { }
        public IntersectEntry(double tp, Spline3D spline3D) { t = tp; Spline3D = spline3D; }
        public IntersectEntry(double tp, CurveSegment seg) { t = tp; Segment = seg; }

        public void AddToList(List<IntersectEntry> entryList)
        {
            bool addEntry = true;
            foreach(IntersectEntry entry in entryList)
            {
                // An entry is a duplicate when its t lies within Tolerance.Intersect and it
                // references the same Spline3D object; Segment is not compared.
                if(System.Math.Abs(entry.t - this.t) < Tolerance.Intersect && entry.Spline3D == this.Spline3D)
                {
                    addEntry = false;
                    break;
                }
            }

            // The added copy carries only t and Spline3D, so Segment is not kept.
            if(addEntry)
                entryList.Add(new IntersectEntry(t, this.Spline3D));
        }
    }
}
