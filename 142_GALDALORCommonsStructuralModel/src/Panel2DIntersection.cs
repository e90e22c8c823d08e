using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using PanelIntersection = GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.PanelIntersection;

namespace GALDALOR.Commons.StructuralModel
{
  /// <summary>
  /// Read-only 2D curve built from an intersection segment; it cannot be deleted or regenerated and
  /// has no model parent.
  /// </summary>
  public class Panel2DIntersection : GraphicsTrackableCurve
  {
    public Panel2DIntersection(ISegment2D segment2D, IProjection2D projection)
    {
      // A null segment leaves an empty curve with no projection settings.
      if (segment2D == null)
        return;

      ProjectionPlane = EnumProjection.Plane;
      // A single default projection point is added.
      ProjectionPoints.Add(new CurvePoint());
      CurvePlane = EnumProjection.Plane;
      // Points keep segment order; sorting would change the intersection's shape.
      DoSortCurvePoints = false;

      // Only segments without curve points fall back to a straight start-end line.
      if (segment2D.CurvePoints.Count > 0)
      {
        foreach (var point in segment2D.CurvePoints)
        {
          // Z is always zero because the curve lies in the projection plane.
          AddCurvePoint(new CurvePoint(point.X, point.Y, 0));
        }
      }
      else
      {
        var startPoint = segment2D.GetStartPoint();
        var endPoint = segment2D.GetEndPoint();
        AddCurvePoint(new CurvePoint(startPoint.X, startPoint.Y, 0));
        AddCurvePoint(new CurvePoint(endPoint.X, endPoint.Y, 0));
      }

      if (projection is Projection2D projection2D)
      {
        UAxis = projection2D.GetUAxisName();
        VAxis = projection2D.GetVAxisName();
      }

      // Only two-point straight segments are marked straight at both ends, so they are drawn as
      // lines, not splines.
      if (segment2D.IsStraight() && CurvePoints.Count == 2)
      {
        CurvePoints[0].AngleOutCode = EnumAngleCode.Free;
        CurvePoints[CurvePoints.Count - 1].AngleInCode = EnumAngleCode.Free;
      }

      CreateCurveSegments();
    }

    public override void Generate()
    {
    }

    public override bool HasModelParent()
    {
      return false;
    }

    public override bool CanDelete
    {
      get { return false; }
    }

    public override void Delete()
    {
    }

    public override string DeleteTitle
    {
      get { return ""; }
    }
  }

  public static class PanelIntersectionExtensions
  {
    //Returns a list of 2D reference curve. These curves are used to define reference curve(s) which are used to show graphical representation both in model and in intersection 2D window.
    public static List<GraphicsTrackableCurve> GetPanelReferenceCurves(this PanelIntersection intersection)
    {
      //Return curves of inherited class, since all properties are in GraphicsTrackableCurve class, and not in Curve class      
      return intersection.Segments.Select(s => new Panel2DIntersection(s, intersection.Projection2D)
      {
        TagForGraphicModel = GetSurfaceTag(intersection)
      }).OfType<GraphicsTrackableCurve>().ToList();      
    }

    //Returns a list of 2D free edge limit curve. These curves are used to define free edge limit curve(s) which are used to show graphical representation both in model and in intersection 2D window.
    public static List<GraphicsTrackableCurve> GetPanelFreeEdgeLimitCurves(this PanelIntersection intersection)
    {
      // Free edge boundaries are shown but cannot be selected.
      return intersection.FreeEdgeBoundaries.Select(s => new Panel2DIntersection(s, intersection.Projection2D)
      {
	      TagForGraphicModel = GetSurfaceTag(intersection),
	      IsSelectable = false,
	      IsFreeEdge = true
      }).OfType<GraphicsTrackableCurve>().ToList();
    }

    /// <summary>
    /// Get surface tag which is used to recalculate 2D intersection when 
    /// handling positions move action.
    /// </summary>
    /// <param name="intersection"></param>
    /// <returns></returns>
    private static IEnumerable<object> GetSurfaceTag(IPanelIntersection intersection)
    {
      List<object> l = new List<object>();      
      // Holds a single entry, the first surface concept on the panel, or null when the panel is
      // missing, not a Panel, or has none.
      l.Add(intersection?.Panel is Panel panel ? panel.GetSurfaceConceptsOnPanel().FirstOrDefault() : null);
      return l;
    }
  }
}
