namespace GALDALOR.Commons.Plugin.Messages
{
    using System.Collections.Generic;

    using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

    /// <summary>
    /// Message to Specify an enclosed area in a GeneralCrossSection.
    /// </summary>
    public class GeneralCrossSectionShowEnclosedArea
    {
        // Segments defining a closed area when the outline of each segment is followed.
        public IList<ISegment2D> EnclosedSegmentList;

        /// <summary>
        /// Returns a new instance of the GeneralCrossSection message.
        /// </summary>
        /// <param name="enclosedSegmentList">Segments defining a closed area when the outline of each segment is followed</param>
        public GeneralCrossSectionShowEnclosedArea(IList<ISegment2D> enclosedSegmentList)
        {
            // The list is stored by reference, so later changes by the caller are seen by
            // receivers. The segments are expected to close an area when followed in order.
            this.EnclosedSegmentList = enclosedSegmentList;
        }
    }
}
