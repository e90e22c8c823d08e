/*
 * Ordered list of SfSegment objects that holds each segment object at most once, comparing by
 * reference. Segments can be added at the end, at the front, or placed by their EndCurveDistance,
 * so that a list built only through AddAtEndCurveDist runs in rising order of end distance. Adding
 * at the front and inserting in the middle replace the inner list with a new one rather than
 * changing it in place.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfSegments : IEnumerable
    {
        private List<SfSegment> _shearFlowSegments = new List<SfSegment>();

        public IEnumerator GetEnumerator()
        {
            return _shearFlowSegments.GetEnumerator();
        }

        public int Count()
        {
            return _shearFlowSegments.Count;
        }

        /// <summary>
        /// Duplicate check by reference: a segment already in the list is ignored.
        /// </summary>
        public void AddAtTail(SfSegment shearFlowSegment)
        {
            if (SegmentIsInList(shearFlowSegment))
                return;
            _shearFlowSegments.Add(shearFlowSegment);
        }

        /// <summary>
        /// Builds a new list with the new segment first and the existing ones after it in the same
        /// order.
        /// </summary>
        public void AddInFront(SfSegment shearFlowSegment)
        {
            if (SegmentIsInList(shearFlowSegment))
                return;
            List<SfSegment> sortedSegments = new List<SfSegment>() { shearFlowSegment };
            for (int i = 0; i < _shearFlowSegments.Count; i++)
            {
                SfSegment existingSegment = _shearFlowSegments[i];
                sortedSegments.Add(existingSegment);
            }

            _shearFlowSegments = null;
            _shearFlowSegments = sortedSegments;
        }

        public void AddAtEndCurveDist(SfSegment shearFlowSegment)
        {
            int ItemNo = _shearFlowSegments.Count - 1;
            // Only a list with two or more segments compares against the tail; an empty list or a
            // list with one segment takes the new segment at the tail whatever its end distance.
            if (ItemNo > 0)
            {
                SfSegment segmentAtTail = _shearFlowSegments[ItemNo];
                // A segment ending beyond the current tail goes last; an equal or smaller end
                // distance is placed by the loop below.
                if (shearFlowSegment.EndCurveDistance > segmentAtTail.EndCurveDistance)
                {
                    AddAtTail(shearFlowSegment);
                    return;
                }
            }
            else
            {
                AddAtTail(shearFlowSegment);
                return;
            }


            //new segment must be added in the middle of the segments list
            if (SegmentIsInList(shearFlowSegment))
                return;
            // Example: ends 1, 3, 5 and a new end of 4: 4 is not beyond 5, and the loop puts it
            // before the first larger end, giving 1, 3, 4, 5.
            bool bNotYetInserted = true;
            List<SfSegment> sortedSegments = new();
            for (int i = 0; i < _shearFlowSegments.Count; i++)
            {
                SfSegment existingSegment = _shearFlowSegments[i];
                //only insert one time
                if (bNotYetInserted && shearFlowSegment.EndCurveDistance < existingSegment.EndCurveDistance)
                {
                    bNotYetInserted = false;
                    sortedSegments.Add(shearFlowSegment);
                }

                sortedSegments.Add(existingSegment);
            }

            // Reached when no existing end is larger, e.g. a new segment whose end equals the
            // tail's.
            if (bNotYetInserted)
                sortedSegments.Add(shearFlowSegment);

            _shearFlowSegments = null;
            _shearFlowSegments = sortedSegments;
        }

        public SfSegment Item(int index)
        {
            // An index equal to or beyond Count returns null instead of throwing.
            if (_shearFlowSegments.Count >= 0 && _shearFlowSegments.Count > index)
                return _shearFlowSegments[index];
            return null;
        }

        public bool SegmentIsInList(SfSegment segment)
        {
            // SfSegment does not overload ==, so this is reference identity; two equal-looking
            // segments both count as different.
            return _shearFlowSegments.Any(existingSegment => existingSegment == segment);
        }

        public void Remove(SfSegment segment)
        {
            _shearFlowSegments.Remove(segment);
        }

        public override string ToString()
        {
            return $"SfSegments, count = {Count()}";
        }
    }
}
