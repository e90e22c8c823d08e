/*
 * Holds a profile outline for plotting as two point arrays, outer and inner, together with a
 * translation point and a mirror/scale point. Point counts come from each array's bounds, and
 * segment counts are one less. GetouterSegment joins two neighbouring outer points into a
 * PlottingSegment that carries the first point's radius.
 */
namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    /*
     * Used to describe a profile for plotting purpose
     */

    /// <summary>
    /// GeometryForPlot
    /// </summary>
    public class GeometryForPlot
    {
        /// <summary>
        /// GeometryForPlot
        /// </summary>
        public GeometryForPlot()
        {
            // Starts with empty arrays rather than null, so point counts are zero and segment
            // counts -1 until arrays are assigned. The mirror/scale point starts at (1, 1).
            TranslationDistance = new PlottingPoint(0, 0, 0);
            MirrorAndScaleFactor = new PlottingPoint(1, 1, 0);
            OuterCircumferencialPoints = new PlottingPoint[0];
            InnerCircumferencialPoints = new PlottingPoint[0];
        }

        /// <summary>
        /// OuterCircumferencialPlottingPoints
        /// </summary>
        public PlottingPoint[] OuterCircumferencialPoints
        {
            get;
            set;
        }

        /// <summary>
        /// InnerCircumferencialPlottingPoints
        /// </summary>
        public PlottingPoint[] InnerCircumferencialPoints
        {
            get;
            set;
        }

        /// <summary>
        /// NumberOfOuterPoints
        /// </summary>
        public long NumberOfOuterPoints
        {
            get
            {
                // A null array counts as zero points. For a zero-based array, upper minus lower
                // plus one equals its length: 5 points give 4 - 0 + 1 = 5.
                if (OuterCircumferencialPoints == null)
                {
                    return 0;
                }
                else
                {
                    return OuterCircumferencialPoints.GetUpperBound(0) - OuterCircumferencialPoints.GetLowerBound(0) + 1;
                }
            }
        }

        /// <summary>
        /// NumberOfInnerPts
        /// </summary>
        public long NumberOfInnerPoints
        {
            get
            {
                if (InnerCircumferencialPoints == null)
                {
                    return 0;
                }
                else
                {
                    return InnerCircumferencialPoints.GetUpperBound(0) - InnerCircumferencialPoints.GetLowerBound(0) + 1;
                }
            }
        }

        /// <summary>
        /// NumberOfOuterSegments
        /// </summary>
        public long NumberOfOuterSegments
        {
            get
            {
                // Segments join neighbouring points, so 5 points give 4 segments, while an empty
                // or null array gives -1, not 0.
                return (NumberOfOuterPoints - 1L);
            }
        }

        /// <summary>
        /// NumberOfInnerSegments
        /// </summary>
        public long NumberOfInnerSegments
        {
            get
            {
                return (NumberOfInnerPoints - 1);
            }
        }

        /// <summary>
        /// GetouterSegment
        /// </summary>
        /// <param name="segmentNumber"></param>
        /// <returns></returns>
        public PlottingSegment GetouterSegment(long segmentNumber)
        {
            // Valid numbers run from the lower bound to one below the upper bound, because each
            // segment also reads the next point. With 4 points, 0 to 2 return a segment and 3
            // returns null. Unlike the count properties, this does not check for a null array.
            if (segmentNumber >= OuterCircumferencialPoints.GetLowerBound(0) && segmentNumber < OuterCircumferencialPoints.GetUpperBound(0))
            {
                PlottingPoint p1 = OuterCircumferencialPoints[segmentNumber];
                PlottingPoint p2 = OuterCircumferencialPoints[segmentNumber + 1];

                // The radius comes from the start point's RadiusOfNextSegment; the end point's
                // radius belongs to the following segment.
                return new PlottingSegment(p1.PosX, p1.PosY, p2.PosX, p2.PosY, p1.RadiusOfNextSegment);
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// TranslationDistance
        /// </summary>
        public PlottingPoint TranslationDistance
        {
            get;
            set;
        }

        /// <summary>
        /// MirrorAndScaleFactor
        /// </summary>
        PlottingPoint MirrorAndScaleFactor
        {
            get;
            set;
        }
    }
}
