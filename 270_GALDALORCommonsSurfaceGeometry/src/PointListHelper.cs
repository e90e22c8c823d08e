/*
 * Splits the part of a curve between two positions, each given as a segment index and a parameter,
 * into per-segment SegmentInfo entries, and shares a requested number of points among them.
 * BuildSegmentList reads Curve and MinSegmentLength, rebuilds SegmentInfoList, and may lower
 * MinSegmentLength to the average spacing of the points. Points are first shared in proportion to
 * each entry's parameter span; any shortfall left by truncation is then added back one point at a
 * time.
 */
namespace GALDALOR.Commons.SurfaceGeometry
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Point list helper.
    /// </summary>
    public class PointListHelper
    {
        #region Properties

        // The curve entity.
        private Curve _curveEntity;

        /// <summary>
        /// The curve entity that the visualization mesh to be constructed.
        /// </summary>
        public Curve Curve
        {
            get
            {
                return _curveEntity;
            }
            set
            {
                _curveEntity = value;
            }
        }
        /// <summary>
        /// Gets or sets the internal point list.
        /// </summary>
        /// <value>
        /// The internal point list.
        /// </value>
        public List<SegmentInfo> SegmentInfoList { get; private set; }

        /// <summary>
        /// The minimum segment length.
        /// </summary>
        public double MinSegmentLength { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Build List of CurveSegments based on the specified internal points
        /// alocating them into their arespective segments.
        /// </summary>
        /// <param name="segIndexAtP1">Segment index at p1.</param>
        /// <param name="tP1">Parameter value t at p1.</param>
        /// <param name="segIndexAtP2">Segment index at p2.</param>
        /// <param name="tP2">Parameter value t at p2.</param>
        /// <param name="numberOfPoints">Number of points in the result list.</param>
        public void BuildSegmentList(int segIndexAtP1, double tP1, int segIndexAtP2, double tP2, int numberOfPoints)
        {
            // With no curve assigned, the method returns early and SegmentInfoList keeps whatever
            // value it had before.
            if (_curveEntity == null)
            {
                return;
            }
            SegmentInfoList = new List<SegmentInfo>();

            var length = _curveEntity.GetLengthBetweenVertices(segIndexAtP1, tP1, segIndexAtP2, tP2);
            // Reorders the endpoints so P1 never lies after P2, comparing segment index first and
            // then parameter; the length above is taken before this reordering.
            if (segIndexAtP2 < segIndexAtP1 || (segIndexAtP1 == segIndexAtP2 && tP2 < tP1))
            {
                Swap(ref segIndexAtP1, ref segIndexAtP2);
                Swap(ref tP1, ref tP2);
            }
            // Counts the segments touched, inclusive; e.g. segments 2 to 4 give 3, and with
            // numberOfPoints 10 the interior budget is 10 - 3 - 1 = 6.
            int segCount = segIndexAtP2 - segIndexAtP1 + 1;
            int remainingPoints = (numberOfPoints - segCount - 1);
            // Average spacing of the requested points; e.g. a length of 90 with 10 points gives
            // 10, which lowers a MinSegmentLength of 15 to 10 and leaves one of 5 unchanged.
            double minSegLength = length / (numberOfPoints - 1);
            if (this.MinSegmentLength > minSegLength)
            {
                this.MinSegmentLength = minSegLength;
            }
            var startSeg = _curveEntity.Segments[segIndexAtP1];
            // The start entry is built only when P1 lies more than the tolerance short of its
            // segment's end; when both points share a segment, it ends at tP2.
            if (tP1 < (startSeg.Spline3D.Length - Tolerance.Default))
            {
                var firstSeg = new SegmentInfo
                {
                    Segment = startSeg,
                    StartT = tP1,
                    EndT = (segCount == 1) ? tP2 : startSeg.Spline3D.Length
                };
                // The start entry stays in the list even when it is too short; it then gets no
                // share, and the budget grows by one.
                this.SegmentInfoList.Add(firstSeg);
                if (firstSeg.IncludeSegment(this.MinSegmentLength))
                {
                    // SetInternalPoints truncates span / length * budget, e.g. a span of 30 out of
                    // 90 with a budget of 6 gives 2.
                    firstSeg.SetInternalPoints(remainingPoints, length);
                }
                else
                {
                    remainingPoints++;
                }
            }

            // Whole segments between the two end segments run from 0 to their spline length and,
            // unlike the end entries, are left out of the list when too short.
            for (int i = (segIndexAtP1 + 1); i < segIndexAtP2; i++)
            {
                var internalseg = new SegmentInfo
                {
                    Segment = _curveEntity.Segments[i],
                    StartT = 0,
                    EndT = _curveEntity.Segments[i].Spline3D.Length
                };
                if (internalseg.IncludeSegment(this.MinSegmentLength))
                {
                    this.SegmentInfoList.Add(internalseg);
                    // Uses the budget as raised by any earlier skipped segments.
                    internalseg.SetInternalPoints(remainingPoints, length);
                }
                else
                {
                    remainingPoints++;
                }
            }
            if (segIndexAtP2 > segIndexAtP1)
            {
                var lastSeg = _curveEntity.Segments[segIndexAtP2];
                // The end entry exists only when P2 lies more than the tolerance past its
                // segment's start.
                if (tP2 > Tolerance.Default)
                {
                    var endSeg = new SegmentInfo
                    {
                        Segment = lastSeg,
                        StartT = 0,
                        EndT = tP2
                    };
                    this.SegmentInfoList.Add(endSeg);
                    if (endSeg.IncludeSegment(this.MinSegmentLength))
                    {
                        endSeg.SetInternalPoints(remainingPoints, length);
                    }
                    else
                    {
                        remainingPoints++;
                    }
                }
            }

            int internalPointCount = 0;
            foreach (var item in this.SegmentInfoList)
            {
                internalPointCount += item.InternalPoints;
            }

            // Truncation can leave the sum below the budget, e.g. shares of 2, 1 and 1 against a
            // budget of 6.
            if (internalPointCount < remainingPoints)
            {
                // OrderBy is stable and ascending, and the walk runs from the end, so the entries
                // already holding the most points gain first; e.g. 2, 1, 1 becomes 3, 2, 1.
                var sortedQuery = this.SegmentInfoList.OrderBy(o => { return o.InternalPoints; });
                List<SegmentInfo> sortedList = sortedQuery.ToList();
                int i = sortedList.Count - 1;
                while (i >= 0 && internalPointCount < remainingPoints)
                {
                    var si = sortedList[i];
                    if (si.IncludeSegment(MinSegmentLength))
                    {
                        si.InternalPoints++;
                        internalPointCount++;
                    }
                    i--;
                }
                // A second pass runs only when the first went through the whole list, so each
                // entry gains at most two points and a shortfall can remain.
                if (i == -1 && internalPointCount < remainingPoints)
                {
                    i = sortedList.Count - 1;
                    while (i >= 0 && internalPointCount < remainingPoints)
                    {
                        var si = sortedList[i];
                        if (si.IncludeSegment(MinSegmentLength))
                        {
                            si.InternalPoints++;
                            internalPointCount++;
                        }
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Swaps the specified a.
        /// </summary>
        /// <param name="a">The a.</param>
        /// <param name="b">The b.</param>
        private static void Swap(ref int a, ref int b)
        {
            int l = a;
            a = b;
            b = l;
        }

        /// <summary>
        /// Swaps the specified a.
        /// </summary>
        /// <param name="a">The a.</param>
        /// <param name="b">The b.</param>
        private static void Swap(ref double a, ref double b)
        {
            double l = a;
            a = b;
            b = l;
        }
        #endregion
    }
}
