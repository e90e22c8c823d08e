using OcxConceptModel.OcxConceptModel.Attributes;
using OcxConceptModel.OcxConceptModel.Enums;

namespace OcxConceptModel.OcxConceptModel.Rudder
{
    public class RudderOcxItemPtr : EntityRefBase
    {
        public RefType RefType { get; set; }

        public BoundingBox BoundingBox { get; set; }

        /// <summary>
        /// MemberwiseClone makes a shallow copy, so the clone shares the same BoundingBox instance.
        /// </summary>
        public RudderOcxItemPtr CopyTo()
        {
            return (RudderOcxItemPtr)MemberwiseClone();
        }
    }
}
