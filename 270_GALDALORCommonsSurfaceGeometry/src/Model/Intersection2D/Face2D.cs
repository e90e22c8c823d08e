/*
 * Holds a 2D face: a list of segments, created once and filled in place through Segments, plus a
 * thickness and a label.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;

namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

[Serializable]
public class Face2D : IFace2D
{
    private List<ISegment2D> _segments = new List<ISegment2D>();

    public Face2D()
    {
    }

    public IList<ISegment2D> Segments => _segments;

    public double Thickness { get; set; }

    public string FaceLabel { get; set; }
}
