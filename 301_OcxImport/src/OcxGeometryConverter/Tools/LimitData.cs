using OcxConceptModel.OcxConceptModel;
using BoundingBox = OcxReader.OcxConceptModel.BoundingBox;

namespace OcxImport.OcxGeometryConverter.Tools
{
    /// <summary>
    /// A converted limit of a panel: the name of the limit made in the model and the bounds the exchange
    /// file gave it, so that plates limited by the same item find it.
    /// </summary>
    public class LimitData
    {
        public LimitData(string limitName, BoundingBox boundingBox, ContourBounds contourBounds)
        {
            LimitName = limitName;
            BoundingBox = boundingBox;
            ContourBounds = contourBounds;
        }

        public string LimitName { get; }
        public BoundingBox BoundingBox { get; }
        public ContourBounds ContourBounds { get; }
    }
}
