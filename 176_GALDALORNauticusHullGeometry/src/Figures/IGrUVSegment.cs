/*
 * Snappable, color-coded, hover-aware segment figure referenced by a Guid. It exposes its
 * UVSegment, parent GeneralPanel, symbol, radius and vertex coordinates. The watertight command
 * calls Update after changing the segment's flag.
 */
using DynamicGeometry;
using GALDALOR.Commons.SurfaceConcepts;
using System.Windows;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public interface IGrUVSegment : ISnapableSegment, IColorCodeDisplay, IHoverDisplay, IReferencable<System.Guid>
  {
        GrSymbolBase GrSymbol { get; set; }
        UVSegment Segment { get; }
        GeneralPanel ParentPanel { get; }
        double Radius { get; }

        Point[] VertexCoordinates { get; }

        void Update();
  }
}
