/*
 * Describes where a scantling with a path definition is split or trimmed: at a coordinate plane,
 * at another such scantling, or at a surface. Each variant builds split and trim script commands
 * from fixed method names and its own target, finds the trim point on a path, and writes its
 * target into a Position's structure reference. Each also reports the snappable object it splits
 * at. The trim point search tries exact intersections first and falls back to a nearest-point
 * search between curves.
 */
using System.Linq;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.ModelCore;


namespace GALDALOR.Commons.StructuralModel.Model
{
    public abstract class ScantlingsSplitAtDefinition
    {
        /// <summary>
        /// Base script method names. The coordinate-plane variant appends the coordinate to them,
        /// while the other variants use them unchanged.
        /// </summary>
        protected const string _splitMethodName = "SplitStiffener";
        protected const string _trimMethodName = "TrimStiffener";

        public abstract string GetSplitCommand(IScantlingsObjectWithPathDefinition objectToSplit);
        public abstract string GetTrimCommand(IScantlingsObjectWithPathDefinition objectToSplit, bool keepEnd);
        public abstract CurvePoint GetTrimPoint(PathDefinition path);
        public abstract void SetPosition(Position position);
        public abstract IObjectSnappableTo GetObjectToSplitAt();
    }

    public class SplitAtCoordinatePlaneDefinition : ScantlingsSplitAtDefinition
    {
        private readonly EnumCoordinate _coordinate;
        private readonly LengthParameter _value;

        public SplitAtCoordinatePlaneDefinition(EnumCoordinate coordinate, LengthParameter value)
        {
            _coordinate = coordinate;
            _value = value;
        }

        public override string GetSplitCommand(IScantlingsObjectWithPathDefinition obj)
        {
            // The coordinate enum's name is appended, so each axis gets its own script method,
            // with the object and length parameter as its arguments.
            return GeometryScriptCommandsBase.GetScriptCommand(_splitMethodName + _coordinate, null, obj, _value);
        }

        public override string GetTrimCommand(IScantlingsObjectWithPathDefinition obj, bool keepEnd)
        {
            return GeometryScriptCommandsBase.GetScriptCommand(_trimMethodName + _coordinate, null, obj, _value, keepEnd);
        }

        public override IObjectSnappableTo GetObjectToSplitAt()
        {
            // A coordinate is an enum value rather than a model object, so there is nothing to
            // snap to.
            return null;
        }

        public override CurvePoint GetTrimPoint(PathDefinition path)
        {
            if (path == null)
            {
                return null;
            }
            // Intersects the path curve with the axis plane for this coordinate at the parameter's
            // value in metres; a null path gives null.
            return path.GetCurve().IntersectAxis(_coordinate.ToEnumIntersectPlane(), _value.ValueInMeter);
        }

        public override void SetPosition(Position position)
        {
            position.StructureReference.ReferenceType = StructureReferenceType.Position;
            position.StructureReference.PositionAxis = _coordinate;
            // The position gets a new LengthParameter built from the stored one rather than the
            // stored instance itself.
            position.StructureReference.PositionCoordinate = new LengthParameter(_value);
        }
    }

    public class SplitAtScantlingsObjectDefinition : ScantlingsSplitAtDefinition
    {
        private readonly IScantlingsObjectWithPathDefinition _splitAt;

        public SplitAtScantlingsObjectDefinition(IScantlingsObjectWithPathDefinition splitAt)
        {
            _splitAt = splitAt;
        }

        public override string GetSplitCommand(IScantlingsObjectWithPathDefinition obj)
        {
            return GeometryScriptCommandsBase.GetScriptCommand(_splitMethodName, null, obj, _splitAt);
        }

        public override string GetTrimCommand(IScantlingsObjectWithPathDefinition obj, bool keepEnd)
        {
            return GeometryScriptCommandsBase.GetScriptCommand(_trimMethodName, null, obj, _splitAt, keepEnd);
        }

        public override IObjectSnappableTo GetObjectToSplitAt()
        {
            return _splitAt;
        }

         /// <summary>
         /// Uses a plane intersection when the split curve lies in a usable plane, and otherwise
         /// the nearest points between the two curves.
         /// </summary>
         public override CurvePoint GetTrimPoint(PathDefinition path)
         {
            var curve = path.GetCurve();
            var slitCurve = _splitAt.GetCurve();

            PlaneObject plane;

            if (CanIntersectWithCurvePlane(curve, slitCurve, out plane))
            {
               // Only the first intersection point is used when there are several.
               var intersection = curve.Intersect(plane);
               if (intersection.Count > 0)
               {
                  return new CurvePoint(intersection[0]);
               }
            }

            // Fallback when no plane is usable or the curve misses it. The first closest point is
            // preferred, then the first entry of pointsOnCurve1, and null is returned if both are
            // empty.
            var closestPoints = slitCurve.FindNearestPointsCurveCurve(curve, 100, 4, 1E-06, 0.04, Tolerance.Snap, out var pointsOnCurve2, out var pointsOnCurve1, out var converging, true, true);
            var minDist = closestPoints.FirstOrDefault();
            var minDistSplitCurve = pointsOnCurve1.FirstOrDefault();
            if (minDist != null)
            {
               return minDist;
            }
            if (minDistSplitCurve != null)
            {
               return minDistSplitCurve;
            }
            return null;

         }

         /// <summary>
         /// Looks for a plane of curve2 that can cut curve1. There is none if curve2 is not planar,
         /// and curve2's plane is used if curve1 is not planar. Otherwise curve2's plane, or its
         /// reverse plane, is chosen only when it differs from both curve1's plane and curve1's
         /// reverse plane.
         /// </summary>
         private static bool CanIntersectWithCurvePlane(Curve curve1, Curve curve2, out PlaneObject plane)
         {
            plane = null;
            var hasSplitPlane =
               curve2.IsInPlane(out var splitPlane, out var splitRevers);
            if (!hasSplitPlane)
            {
               return false;
            }

            var hasCurvePlane =
               curve1.IsInPlane(out var curvePlane, out var curveRevers);
            
            if (!hasCurvePlane)
            {
               plane = splitPlane;
               return true;
            }
            else
            {
               // A plane equal to the path's own plane is skipped, because the path would lie in
               // that plane rather than cross it.
               if (splitPlane != null && !curvePlane.IsSamePlaneAs(splitPlane))
               {
                  if (curveRevers == null || !curveRevers.IsSamePlaneAs(splitPlane))
                  {
                     plane = splitPlane;
                     return true;
                  }
               }
               if (splitRevers != null && !curvePlane.IsSamePlaneAs(splitRevers))
               {
                  if (curveRevers == null || !curveRevers.IsSamePlaneAs(splitRevers))
                  {
                     plane = splitRevers;
                     return true;
                  }
               }
            }
            return false;
         }

      public override void SetPosition(Position position)
        {
            // Refers to the split-at object by its scriptable name under the Stiffener reference
            // type.
            position.StructureReference.ReferenceType = StructureReferenceType.Stiffener;
            position.StructureReference.PanelObjectName = _splitAt.ScriptableName;
        }
    }

    public class SplitAtSurfaceDefinition : ScantlingsSplitAtDefinition
    {
        private readonly SurfaceConceptBase _splitAt;

        public SplitAtSurfaceDefinition(SurfaceConceptBase surface)
        {
            _splitAt = surface;
        }

        public override string GetSplitCommand(IScantlingsObjectWithPathDefinition obj)
        {
            return GeometryScriptCommandsBase.GetScriptCommand(_splitMethodName, null, obj, _splitAt);
        }

        public override string GetTrimCommand(IScantlingsObjectWithPathDefinition obj, bool keepEnd)
        {
            return GeometryScriptCommandsBase.GetScriptCommand(_trimMethodName, null, obj, _splitAt, keepEnd);
        }

        public override IObjectSnappableTo GetObjectToSplitAt()
        {
            return _splitAt;
        }

      /// <summary>
      /// Tries, in turn, the surface-curve intersection, then an intersection with the surface's
      /// plane when the surface is planar, then the nearest points between the curve and the first
      /// intersection curve of the panel surface with the split surface.
      /// </summary>
      public override CurvePoint GetTrimPoint(PathDefinition path)
      {
         var curve = path.GetCurve();
         var intersection = _splitAt.Surface.IntersectCurve(curve);
         if (intersection.Count > 0)
         {
            return new CurvePoint(intersection[0]);
         }
         if (_splitAt.Surface.IsPlane(out var planeObject))
         {
            var intersectionPanel = curve.Intersect(planeObject);
            if (intersectionPanel.Count > 0)
            {
               return new CurvePoint(intersectionPanel[0]);
            }
         }
         // Only the first surface concept on the path's panel is intersected with the split
         // surface. Without a panel or surface this step is skipped and null is returned.
         var panel = path.GetAncestor<Panel>();
         var surf = panel?.GetSurfaceConceptsOnPanel().FirstOrDefault();
         var curves2 = surf?.Surface.GetIntersectionCurves(_splitAt.Surface);
         if (curves2?.Count > 0)
         {
            var closestPoints = curves2[0].FindNearestPointsCurveCurve(curve, 100, 4, 1E-06, 0.04, Tolerance.Snap,
               out var pointsOnCurve2, out var pointsOnCurve1, out var converging, true, true);
            var minDist = closestPoints.FirstOrDefault();
            var minDistSplitCurve = pointsOnCurve1.FirstOrDefault();
            if (minDist != null)
            {
               return minDist;
            }
            if (minDistSplitCurve != null)
            {
               return minDistSplitCurve;
            }
         }
         return null;
      }
      public override void SetPosition(Position position)
        {
            position.StructureReference.ReferenceType = StructureReferenceType.Surface;
            // Stores the surface object itself, where the stiffener variant stores a name.
            position.StructureReference.ReferenceSurface = _splitAt;
        }
    }
}
