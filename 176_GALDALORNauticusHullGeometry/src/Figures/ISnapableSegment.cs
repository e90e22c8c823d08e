/*
 * Figure contract for segments that can be snapped to. It exposes the snappable object, tells
 * whether the segment lies on a given GeneralPanel, and tests a point against either a default or
 * a caller-given tolerance.
 */
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using DynamicGeometry;
using System.Windows;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public interface ISnapableSegment: IFigure
    {
        IObjectSnappableTo SnapableObject { get; }

        bool IsSegmentOn(GeneralPanel generalPanel);
        bool IsPointWithinTolerance(Point point);
        bool IsPointWithinCustomTolerance(Point point, double tolerance);
    }
}
