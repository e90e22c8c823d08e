/*
 * Mesh for one exported element: Indices point into Vertices, and the reference and type identify
 * the source element.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service.Model;

namespace OcxImport.Tools.CgeoProvider;

public class OcxShell
{
    public List<Point3D> Vertices { get; set; }

    public List<int> Indices { get; set; }

    public ExternalReference ExternalReference { get; set; }

    public OcxElementTypeEnum Type { get; set; }
}
