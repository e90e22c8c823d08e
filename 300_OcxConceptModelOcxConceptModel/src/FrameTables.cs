using System.Collections.Generic;

namespace OcxConceptModel.OcxConceptModel
{
    /// <summary>
    /// Provides an alternative method to relative (.Offset) and absolute placement (.Origin) of frames
    /// </summary>
    public class FrameTables
    {
        /// <summary>
        /// Reference planes along x-axis
        /// </summary>
        public List<XRefPlanes> XRefPlanes { get; set; }
        /// <summary>
        /// Reference planes along y-axis
        /// </summary>
        public List<RefPlanes> YRefPlanes { get; set; }
        /// <summary>
        /// Reference planes along z-axis
        /// </summary>
        public List<RefPlanes> ZRefPlanes { get; set; }
    }
}
