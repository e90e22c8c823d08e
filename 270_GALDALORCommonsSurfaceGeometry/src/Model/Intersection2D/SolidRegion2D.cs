/*
 * Holds a serializable list of 2D segments bounding a region, together with a filled flag that the
 * constructor sets to true.
 */
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D
{
    [System.Serializable]
    public class SolidRegion2D
    {
        private List<Segment2D> _segments = new List<Segment2D>();
        public List<Segment2D> Segments
        {
            get { return _segments; }
            set { _segments = value; }
        }

        public bool IsFilled { get; set; }

        public SolidRegion2D()
        {
            IsFilled = true;
        }
    }
}
