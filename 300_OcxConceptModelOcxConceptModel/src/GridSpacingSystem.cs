using OcxConceptModel.OcxConceptModel.Attributes;

namespace OcxConceptModel.OcxConceptModel
{
    /// <summary>
    /// One run of grid lines: the first number, the count, the start position and the spacing, all
    /// in metres.
    /// </summary>
    public class GridSpacingSystem : DescriptionBase
    {
        /// <summary>
        /// first grid number with 0 or 1 typically
        /// </summary>
        public int FirstGridNumber { get; set; }
        /// <summary>
        /// Number of SpacingDimension elements for repeat rule
        /// </summary>
        public int Count { get; set; }
        /// <summary>
        /// non-zero distance of grid from baseline
        /// </summary>
        public double GridPositionInM { get; set; }
        /// <summary>
        /// distance between grids
        /// </summary>
        public double SpacingInM { get; set; }
    }
}
