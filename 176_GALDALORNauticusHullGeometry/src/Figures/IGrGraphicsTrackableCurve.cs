/*
 * Figure contract exposing a reference GraphicsTrackableCurve and an IsFreeEdge flag, plus a Clear
 * method that returns a sequence of figures.
 */
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using DynamicGeometry;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public interface IGrGraphicsTrackableCurve : DynamicGeometry.IFigure
    {
        GraphicsTrackableCurve ReferenceCurve { get; }

        IEnumerable<IFigure> Clear();

        bool IsFreeEdge{ get; }
    }
}
