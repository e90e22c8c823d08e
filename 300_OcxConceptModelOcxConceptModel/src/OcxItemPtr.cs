using OcxConceptModel.OcxConceptModel.Attributes;
using OcxConceptModel.OcxConceptModel.Enums;

namespace OcxConceptModel.OcxConceptModel
{
    /// <summary>
    /// Maintains bounding box for the item.
    /// </summary>
    public class OcxItemPtr : EntityRefBase
    {
        /// <summary>
        /// Describes what item this OcxItemPtr is refering to
        /// </summary>
        public RefType RefType { get; set; }
        /// <summary>
        /// Defines the rectangular cuboid extents of the structural item in global coordinates. 
        /// </summary>
        public BoundingBox BoundingBox { get; set; }
        /// <summary>
        /// Defines the bounds of the structural item on the trace line
        /// </summary>
        public ContourBounds ContourBounds { get; set; }
        /// <summary>
        /// Parameteres for reconstructing the lug-plate location data from alignment inforamtion
        /// </summary>
        public LugPlateRefParams LugPlateRefParams { get; set; }

        /// <summary>
        /// Shallow copy: the bounding box, contour bounds and lug parameters are shared with the
        /// original, so the bounding box GUID and therefore the limiting object identifiers stay
        /// the same.
        /// </summary>
        public OcxItemPtr CopyTo()
        {
            var no = (OcxItemPtr)MemberwiseClone();

            return no;
        }
    }
}
