/*
 * Pairs the Nastran orientation vector with a flag that, when true, makes BeamConverter swap the
 * element's end nodes and offsets.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Converters.SesamToNastran.Elements.LineElements;

public struct ProfileOrientationHolder
{
    public ProfileOrientationHolder(Vector3D beamOrientation, bool orderOfNodes) : this()
    {
        BeamOrientation = beamOrientation;
        OrderOfNodes = orderOfNodes;
    }

    public Vector3D BeamOrientation { get; set; }
    
    public bool OrderOfNodes { get; set; }
}
