using System;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.ImageMapper
{
    /// <summary>
    /// The ship plane an image shows: X section, Y buttock or Z waterplane.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public enum ImageMappingPlane
    {
        X,
        Y,
        Z,
        // a Y (side) image seen from port, drawn mirrored in X (the drawing check, 279)
        PortSide
    }
}
