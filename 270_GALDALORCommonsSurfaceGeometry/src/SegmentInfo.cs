namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Segment Info
    /// </summary>
    public class SegmentInfo
    {
        #region Properties
        /// <summary>
        /// The cuvre segment.
        /// </summary>
        public CurveSegment Segment { get; set; }

        /// <summary>
        /// The Start T position within a segment.
        /// </summary>
        public double StartT { get; set; }

        /// <summary>
        /// The End T position within a segment.
        /// </summary>
        public double EndT { get; set; }

        /// <summary>
        /// The number of internal points that can be specified.
        /// </summary>
        public int InternalPoints { get; set; }
        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the internal points proportional to the
        /// region referred by the user.
        /// </summary>
        /// <param name="internalPoints">The internal points.</param>
        /// <param name="totalLength">Total length.</param>
        public void SetInternalPoints(int internalPoints, double totalLength)
        {
            // The T span is taken as a share of totalLength, and the result is truncated toward
            // zero. For example, a span of 2 out of 10 with 9 points gives (int)1.8 = 1.
            double startToEnd = this.EndT - this.StartT;
            InternalPoints = (int)(startToEnd / totalLength * internalPoints);
        }

        /// <summary>
        /// Checks if the segment be included based on the tolerance used for
        /// Min segment length.
        /// </summary>
        /// <param name="minSegLength">The minimum segment length.</param>
        /// <returns>
        /// Returns a boolean.
        /// </returns>
        public bool IncludeSegment(double minSegLength)
        {
            // The comparison is strict, so a span exactly equal to minSegLength is excluded.
            return (this.EndT - this.StartT) > minSegLength;
        }

        /// <summary>
        /// Determines whether [is at segment start].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is at segment start]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsAtSegmentStart()
        {
            // StartT counts as the segment start when it is within Tolerance.Default of 0.
            return StartT < Tolerance.Default;
        }

        /// <summary>
        /// Determines whether [is at segment end].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [is at segment end]; otherwise, <c>false</c>.
        /// </returns>
        public bool IsAtSegmentEnd()
        {
            // EndT counts as the segment end when it is within Tolerance.Default of
            // Segment.TLength.
            return System.Math.Abs(EndT - Segment.TLength) < Tolerance.Default;
        }
        #endregion
    }
}
