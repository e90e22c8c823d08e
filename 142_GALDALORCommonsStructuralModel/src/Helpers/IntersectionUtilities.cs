/*
 * Builds PlaneObject cutting planes for structural geometry from intersection points, path
 * positions, face geometry or plain coordinates. Axis-aligned planes come from the
 * GetNextSplitPlaneGlobalX/Y/Z helpers as IntersectAxis planes; a constant-X plane is tagged with
 * axis Y and a constant-Y plane with axis X, the same pairing GetAxisBasedOnDistRef returns. Every
 * other plane is a ThreePoint plane: P1 and P2 are the two given points, and P3 is P1 moved along
 * one global axis. That axis is chosen by comparing components of a surface normal or of the
 * point-to-point difference. The class holds no mutable state; its one setting is the constant
 * PlaneFromTwoPointsOnSurfaceMethod.
 */
using System;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;
using System.Linq;
using GALDALOR.Commons.RefGeometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
  public static class IntersectionUtilities
  {
    #region Public functions

    /// <summary>
    /// Places an axis-aligned plane at the start point's coordinate on the axis named by distRef
    /// and appends splitName to the generated name. For example, a GLOBALX start point with X 12.7
    /// gives "splitPlaneX12" followed by splitName. It returns null when either point is null or
    /// when distRef is not one of the three GLOBAL values, such as a LOCAL reference.
    /// </summary>
    public static PlaneObject GetSplitPlane(IntersectionPointData3D startPoint, IntersectionPointData3D endPoint,
      EnumDistRef distRef, string splitName)
    {
      if (startPoint == null || endPoint == null)
      {
        return null;
      }

      PlaneObject planeObject = null;
      switch (distRef)
      {
        case EnumDistRef.GLOBALX:
          planeObject = GetNextSplitPlaneGlobalX(startPoint);
          break;
        case EnumDistRef.GLOBALY:
          planeObject = GetNextSplitPlaneGlobalY(startPoint);
          break;
        case EnumDistRef.GLOBALZ:
          planeObject = GetNextSplitPlaneGlobalZ(startPoint);
          break;
      }

      if (planeObject != null)
      {
        planeObject.Name += splitName;
      }

      return planeObject;
    }

    /// <summary>
    /// Yields a plane only when the object's Path is a PathPositions with at least one position.
    /// All of those positions must share the first one's distance reference and lie within
    /// Tolerance.Snap1D of its distance, so the whole path sits on one constant global coordinate.
    /// Otherwise, or for a non-global reference, it returns null.
    /// </summary>
    public static PlaneObject GetSplitPlane(IScantlingsObjectWithPathDefinition scantlingsObject)
    {
      var pathPositions = scantlingsObject?.Path as PathPositions;

      if (pathPositions == null || pathPositions.Positions.Count < 1)
      {
        return null;
      }

      var firstPos = pathPositions.Positions[0];
      // A single differing reference, or a distance off by more than Snap1D, rejects the whole
      // path.
      if (pathPositions.Positions.Any(p => p.DistanceReference.Value != firstPos.DistanceReference.Value ||
                                           Math.Abs(p.DistanceValue.ValueInMeter - firstPos.DistanceValue.ValueInMeter) >
                                           Tolerance.Snap1D))
      {
        return null;
      }

      PlaneObject splitPlane = null;
      // The name uses the distance truncated toward zero. A distance of 3.75 m on an object named
      // "L1" gives "limitPlaneX3L1", and both -0.5 and 0.5 give 0.
      var distanceValue = firstPos.DistanceValue.ValueInMeter;

      switch (firstPos.DistanceReference.Value)
      {
        case EnumDistRef.GLOBALX:
          splitPlane = new PlaneObject(EnumCoordinate.X, distanceValue)
            { Name = "limitPlaneX" + ((int)distanceValue) + scantlingsObject.Name };
          break;

        case EnumDistRef.GLOBALY:
          splitPlane = new PlaneObject(EnumCoordinate.Y, distanceValue)
            { Name = "limitPlaneY" + ((int)distanceValue) + scantlingsObject.Name };
          break;

        case EnumDistRef.GLOBALZ:
          splitPlane = new PlaneObject(EnumCoordinate.Z, distanceValue)
            { Name = "limitPlaneZ" + ((int)distanceValue) + scantlingsObject.Name };
          break;
      }

      return splitPlane;
    }

    /// <summary>
    /// Returns null only when both points are missing. For axis Y with start and end at the same X
    /// within Snap1D, it builds a constant-X plane. When both points exist otherwise, it builds a
    /// three-point plane from both points and their normals. When only one point exists, that point
    /// and its normal choose an axis-aligned plane through the private overload.
    /// </summary>
    public static PlaneObject GetSplitPlane(IntersectionPointData3D startPoint, IntersectionPointData3D endPoint, EnumSortCriterion sortCriterion, EnumIntersectPlane axis, string splitName)
    {
      if (startPoint == null && endPoint == null)
      {
        return null;
      }
      PlaneObject planeObject;
      if (axis == EnumIntersectPlane.Y
          && startPoint != null && endPoint != null && Math.Abs(startPoint.Point.X - endPoint.Point.X) < Tolerance.Snap1D)
      {
        planeObject = GetNextSplitPlaneGlobalX(startPoint.Point.X);
        // This branch replaces the generated name with splitName, while the other two branches
        // append to it.
        planeObject.Name = splitName;
      }
      else if (startPoint != null && endPoint != null)
      {
        planeObject = GetSplitPlane(startPoint.Point, startPoint.Normal, endPoint.Point, endPoint.Normal, sortCriterion);
        if (planeObject == null)
        {
          return null;
        }
        planeObject.Name += splitName;
      }
      else
      {
        // endPoint is not null here, because the guard at the top returns when both points are
        // null.
        var point = startPoint?.Point ?? endPoint.Point;
        var normal = startPoint?.Normal ?? endPoint.Normal;
        planeObject = GetSplitPlane(point, normal, sortCriterion);
        if (planeObject == null)
        {
          return null;
        }
        planeObject.Name += splitName;
      }
      return planeObject;
    }

    /// <summary>
    /// Builds a ThreePoint plane through both points; the remaining work chooses P3. The working
    /// normal is the defined normal when only one is defined, and the method returns null when
    /// neither is. With a sort criterion, the absolute components are averaged, so opposite normals
    /// do not cancel: (0,0,1) and (0,0,-1) give (0,0,1). With an Undefined criterion, the signed
    /// average is used and the same pair gives (0,0,0).
    /// </summary>
    public static PlaneObject GetSplitPlane(Point3D startPoint, Vector3D startNormal, Point3D endPoint,
      Vector3D endNormal, EnumSortCriterion sortCriterion)
    {
      var planeObject = new PlaneObject
        { Name = "splitPlane", PlaneType = EnumPlaneType.ThreePoint, P1 = new PointObject(startPoint), P2 = new PointObject(endPoint) };
      Vector3D normal = new Vector3D();
      if (Vector3D.IsUndefined(startNormal) || Vector3D.IsUndefined(endNormal))
      {
        if (Vector3D.IsUndefined(startNormal) && Vector3D.IsUndefined(endNormal))
        {
          return null;
        }
        if (Vector3D.IsUndefined(startNormal))
        {
          normal = endNormal;
        }
        if (Vector3D.IsUndefined(endNormal))
        {
          normal = startNormal;
        }
      }
      else if (sortCriterion != EnumSortCriterion.Undefined)
      {
        normal = new Vector3D((Math.Abs(startNormal.X) + Math.Abs(endNormal.X)) / 2,
          (Math.Abs(startNormal.Y) + Math.Abs(endNormal.Y)) / 2, (Math.Abs(startNormal.Z) + Math.Abs(endNormal.Z)) / 2);
      }
      else
      {
        normal = (startNormal + endNormal) / 2.0;
      }

      // P3 is P1 moved 2 along one axis. For X and Y sorting, a normal that leans more to Z than
      // to the sort axis moves P3 in Z; otherwise it moves along the sort axis.
      switch (sortCriterion)
      {
        case EnumSortCriterion.IncreasingY:
        case EnumSortCriterion.DecreasingY:
          planeObject.P3 = Math.Abs(normal.Z) > Math.Abs(normal.Y)
            ? new PointObject(planeObject.P1.X, planeObject.P1.Y, planeObject.P1.Z + 2)
            : new PointObject(planeObject.P1.X, planeObject.P1.Y + 2, planeObject.P1.Z);
          break;
        case EnumSortCriterion.IncreasingX:
        case EnumSortCriterion.DecreasingX:
          planeObject.P3 = Math.Abs(normal.Z) > Math.Abs(normal.X)
            ? new PointObject(planeObject.P1.X, planeObject.P1.Y, planeObject.P1.Z + 2)
            : new PointObject(planeObject.P1.X + 2, planeObject.P1.Y, planeObject.P1.Z);
          break;
        case EnumSortCriterion.DecreasingZ:
        case EnumSortCriterion.IncreasingZ:
          // Points at the same Y but different Z, where both original normals are dominated by Z,
          // take a Y offset. The plane then contains the vertical line between the points and the
          // Y direction.
          if (Math.Abs(startPoint.Y - endPoint.Y) < Tolerance.Snap && Math.Abs(startPoint.Z - endPoint.Z) > Tolerance.Snap &&
              Math.Abs(startNormal.Z) > Math.Abs(startNormal.Y) && Math.Abs(startNormal.Z) > Math.Abs(startNormal.X) &&
              Math.Abs(endNormal.Z) > Math.Abs(endNormal.Y) && Math.Abs(endNormal.Z) > Math.Abs(endNormal.X))
          {
            planeObject.P3 = new PointObject(planeObject.P1.X, planeObject.P1.Y + 2, planeObject.P1.Z);
          }
          else if (!((Math.Abs(normal.Z) > Math.Abs(normal.X)) &&
                     (Math.Abs(normal.Z) > Math.Abs(normal.Y)) && (
                       (Math.Abs(normal.X) < Tolerance.Snap && Math.Abs(normal.Y) < Tolerance.Snap) || Math.Abs(startPoint.Z - endPoint.Z) < Tolerance.Snap)))
          {
            planeObject.P3 = Math.Abs(normal.Y) > Math.Abs(normal.X)
              ? new PointObject(planeObject.P1.X, planeObject.P1.Y + 2, planeObject.P1.Z)
              : new PointObject(planeObject.P1.X + 2, planeObject.P1.Y, planeObject.P1.Z);
            
          }
          else
          {
            planeObject.P3 = new PointObject(planeObject.P1.X, planeObject.P1.Y, planeObject.P1.Z + 2);
          }

          break;
        // Without a sort criterion, PlaneFromTwoPointsOnSurfaceMethod picks the rule.
        // AverageNormal puts P3 at P1 plus the normal. BiggestNormalComponent moves 2 along the
        // largest component, but a Z-largest normal with |Y| above 0.5 switches to Y; for example,
        // normal (0.1, 0.6, 0.79) moves P3 in Y.
        case EnumSortCriterion.Undefined:
          switch (PlaneFromTwoPointsOnSurfaceMethod)
          {
            case PlaneFromTwoPointsOnSurfaceMethods.AverageNormal:
              planeObject.P3 = new PointObject(planeObject.P1.X + normal.X, planeObject.P1.Y + normal.Y,
                planeObject.P1.Z + normal.Z);
              break;
            case PlaneFromTwoPointsOnSurfaceMethods.BiggestNormalComponent:
              var biggestComponent = normal.GetBiggestComponent();
              if (biggestComponent == EnumCoordinate.Z && Math.Abs(normal.Y) > 0.5)
              {
                biggestComponent = EnumCoordinate.Y;
              }
              if (biggestComponent == EnumCoordinate.X)
              {
                planeObject.P3 = new PointObject(planeObject.P1.X + 2, planeObject.P1.Y, planeObject.P1.Z);
              }
              else if (biggestComponent == EnumCoordinate.Y)
              {
                planeObject.P3 = new PointObject(planeObject.P1.X, planeObject.P1.Y + 2, planeObject.P1.Z);
              }
              else if (biggestComponent == EnumCoordinate.Z)
              {
                planeObject.P3 = new PointObject(planeObject.P1.X, planeObject.P1.Y, planeObject.P1.Z + 2);
              }
              break;
            default:
              // Any other value of the method setting is rejected here.
              throw new ArgumentOutOfRangeException();
          }
          break;
      }
      return planeObject;
    }

    /// <summary>
    /// Fixed setting read by the Undefined sort-criterion branch of the two-normal overload.
    /// </summary>
    private static PlaneFromTwoPointsOnSurfaceMethods PlaneFromTwoPointsOnSurfaceMethod => PlaneFromTwoPointsOnSurfaceMethods.BiggestNormalComponent;

    /// <summary>
    /// For axis Y, if the points share X within Snap1D, the result is a constant-X IntersectAxis
    /// plane; axes X and Z test Y and Z the same way. Otherwise P3 moves 1 along whichever of the
    /// other two axes differs less between the points. For example, with axis Y, start (5,0,0) and
    /// end (6,1,3) have dY 1 below dZ 3, so P3 is (5,1,0). Equal differences, or an axis outside X,
    /// Y and Z, fall through to the panel-based choice.
    /// </summary>
    public static PlaneObject GetSplitPlane(Point3D startPoint, Point3D endPoint, EnumIntersectPlane axis,
      Panel panel)
    {
      switch (axis)
      {
        case EnumIntersectPlane.Y:
          if (Math.Abs(startPoint.X - endPoint.X) < Tolerance.Snap1D)
          {
            return new PlaneObject()
              { Name = "splitPlane", PlaneType = EnumPlaneType.IntersectAxis, Axis = EnumIntersectPlane.Y, Value = startPoint.X };
          }
          else if (Math.Abs(startPoint.Y - endPoint.Y) < Math.Abs(startPoint.Z - endPoint.Z))
          {
            return new PlaneObject()
            {
              Name = "splitPlane", PlaneType = EnumPlaneType.ThreePoint, P1 = new PointObject(startPoint), P2 = new PointObject(endPoint),
              P3 = new PointObject(startPoint.X, startPoint.Y + 1, startPoint.Z)
            };
          }
          else if (Math.Abs(startPoint.Y - endPoint.Y) > Math.Abs(startPoint.Z - endPoint.Z))
          {
            return new PlaneObject()
            {
              Name = "splitPlane", PlaneType = EnumPlaneType.ThreePoint, P1 = new PointObject(startPoint), P2 = new PointObject(endPoint),
              P3 = new PointObject(startPoint.X, startPoint.Y, startPoint.Z + 1)
            };
          }
          break;
        case EnumIntersectPlane.X:
          if (Math.Abs(startPoint.Y - endPoint.Y) < Tolerance.Snap1D)
          {
            return new PlaneObject()
              { Name = "splitPlane", PlaneType = EnumPlaneType.IntersectAxis, Axis = EnumIntersectPlane.X, Value = startPoint.Y };
          }
          else if (Math.Abs(startPoint.X - endPoint.X) < Math.Abs(startPoint.Z - endPoint.Z))
          {
            return new PlaneObject()
            {
              Name = "splitPlane", PlaneType = EnumPlaneType.ThreePoint, P1 = new PointObject(startPoint), P2 = new PointObject(endPoint),
              P3 = new PointObject(startPoint.X + 1, startPoint.Y, startPoint.Z)
            };
          }
          else if (Math.Abs(startPoint.X - endPoint.X) > Math.Abs(startPoint.Z - endPoint.Z))
          {
            return new PlaneObject()
            {
              Name = "splitPlane", PlaneType = EnumPlaneType.ThreePoint, P1 = new PointObject(startPoint), P2 = new PointObject(endPoint),
              P3 = new PointObject(startPoint.X, startPoint.Y, startPoint.Z + 1)
            };
          }
          break;
        case EnumIntersectPlane.Z:
          if (Math.Abs(startPoint.Z - endPoint.Z) < Tolerance.Snap1D)
          {
            return new PlaneObject()
              { Name = "splitPlane", PlaneType = EnumPlaneType.IntersectAxis, Axis = EnumIntersectPlane.Z, Value = startPoint.Z };
          }
          else if (Math.Abs(startPoint.X - endPoint.X) < Math.Abs(startPoint.Y - endPoint.Y))
          {
            return new PlaneObject()
            {
              Name = "splitPlane", PlaneType = EnumPlaneType.ThreePoint, P1 = new PointObject(startPoint), P2 = new PointObject(endPoint),
              P3 = new PointObject(startPoint.X + 1, startPoint.Y, startPoint.Z)
            };
          }
          else if (Math.Abs(startPoint.X - endPoint.X) > Math.Abs(startPoint.Y - endPoint.Y))
          {
            return new PlaneObject()
            {
              Name = "splitPlane", PlaneType = EnumPlaneType.ThreePoint, P1 = new PointObject(startPoint), P2 = new PointObject(endPoint),
              P3 = new PointObject(startPoint.X, startPoint.Y + 1, startPoint.Z)
            };
          }
          break;
      }

      // Checks run in a fixed order. Flat on X gives an X offset, flat on Y a Y offset, and flat
      // on Z or flatter in Z than Y a Z offset; anything else takes a Y offset.
      if (AxisAndSortCriterionHelper.IsFlatOnX(panel))
      {
        return new PlaneObject()
        {
          Name = "splitPlane", PlaneType = EnumPlaneType.ThreePoint, P1 = new PointObject(startPoint), P2 = new PointObject(endPoint),
          P3 = new PointObject(startPoint.X + 1, startPoint.Y, startPoint.Z)
        };
      }
      if (AxisAndSortCriterionHelper.IsFlatOnY(panel))
      {
        return new PlaneObject()
        {
          Name = "splitPlane", PlaneType = EnumPlaneType.ThreePoint, P1 = new PointObject(startPoint), P2 = new PointObject(endPoint),
          P3 = new PointObject(startPoint.X, startPoint.Y + 1, startPoint.Z)
        };
      }
      if (AxisAndSortCriterionHelper.IsFlatOnZ(panel) || AxisAndSortCriterionHelper.IsFlatterInZThanY(panel))
      {
        return new PlaneObject()
        {
          Name = "splitPlane", PlaneType = EnumPlaneType.ThreePoint, P1 = new PointObject(startPoint), P2 = new PointObject(endPoint),
          P3 = new PointObject(startPoint.X, startPoint.Y, startPoint.Z + 1)
        };
      }

      return new PlaneObject()
      {
        Name = "splitPlane", PlaneType = EnumPlaneType.ThreePoint, P1 = new PointObject(startPoint), P2 = new PointObject(endPoint),
        P3 = new PointObject(startPoint.X, startPoint.Y + 1, startPoint.Z)
      };
    }

    /// <summary>
    /// Picks a constant-coordinate plane through one point, using the normal to avoid the direction
    /// the surface faces. For IncreasingY, a normal leaning more to Y than to Z gives a constant-Z
    /// plane, and otherwise a constant-Y plane; the X and Z cases work alike. Every other
    /// criterion, including the Decreasing ones, returns null.
    /// </summary>
    private static PlaneObject GetSplitPlane(Point3D point, Vector3D normal, EnumSortCriterion sortCriterion)
    {
      PlaneObject retVal;
      switch (sortCriterion)
      {
        case EnumSortCriterion.IncreasingY:
          retVal = Math.Abs(normal.Y) > Math.Abs(normal.Z) ? GetNextSplitPlaneGlobalZ(point.Z) : GetNextSplitPlaneGlobalY(point.Y);
          break;
        case EnumSortCriterion.IncreasingX:
          retVal = Math.Abs(normal.X) > Math.Abs(normal.Z) ? GetNextSplitPlaneGlobalZ(point.Z) : GetNextSplitPlaneGlobalX(point.X);
          break;
        case EnumSortCriterion.IncreasingZ:
          retVal = Math.Abs(normal.Y) > Math.Abs(normal.X) ? GetNextSplitPlaneGlobalX(point.X) : GetNextSplitPlaneGlobalY(point.Y);
          break;
        default:
          return null;
      }

      return retVal;
    }

    /// <summary>
    /// Only the first entry of Faces is used.
    /// </summary>
    public static PlaneObject GetIntersectionPlaneForFace(EnumIntersectPlane axis, RefFace refFace)
    {
      return GetIntersectionPlaneForFace(axis, refFace.Faces[0]);
    }

    /// <summary>
    /// Builds a ThreePoint plane through the face middle that contains the face normal, because P2
    /// is the middle plus the normal. Within that constraint, P3 moves 2 along an axis chosen from
    /// the requested axis and the normal's components.
    /// </summary>
    public static PlaneObject GetIntersectionPlaneForFace(EnumIntersectPlane axis, Face face)
    {
      var splitPlane = new PlaneObject();
      splitPlane.PlaneType = EnumPlaneType.ThreePoint;

      // A null geometry or a planar patch takes the centre of the box around its edge start
      // points. Any other surface is evaluated at its parameter midpoints.
      var facemiddle = (face.Geometry == null || face.Geometry is SurfacePlanePatch)
        ? GetFaceMiddleCoordinate(face)
        : face.Geometry.GetPoint3D(face.Geometry.UMid, face.Geometry.VMid);
      var normal = face.GetSurfaceNormal(false);
      splitPlane.P1 = new PointObject(facemiddle.X, facemiddle.Y, facemiddle.Z);
      splitPlane.P2 = new PointObject(facemiddle.X + normal.X, facemiddle.Y + normal.Y, facemiddle.Z + normal.Z);
      switch (axis)
      {
        case EnumIntersectPlane.Y:
          // When |Y| is at least |Z|, or nearly equal to it, P3 moves in Z; otherwise it moves in
          // Y.
          if ((Math.Abs(Math.Abs(normal.Y) - Math.Abs(normal.Z)) < Tolerance.Snap) || Math.Abs(normal.Y) >= Math.Abs(normal.Z))
          {
            splitPlane.P3 = new PointObject(facemiddle.X, facemiddle.Y, facemiddle.Z + 2);
          }
          else
          {
            splitPlane.P3 = new PointObject(facemiddle.X, facemiddle.Y + 2, facemiddle.Z);
          }
          break;
        case EnumIntersectPlane.X:
          // This compares signed magnitudes, so it holds whenever |X| is not more than Snap above
          // |Y|. P2 sharing P1's X means the normal has almost no X part, so the offset goes in X;
          // sharing Z gives a Z offset.
          if ((Math.Abs(normal.X) - Math.Abs(normal.Y)) < Tolerance.Snap)
          {
            if (Math.Abs(splitPlane.P1.X - splitPlane.P2.X) < Tolerance.Snap)
            {
              splitPlane.P3 = new PointObject(facemiddle.X + 2, facemiddle.Y, facemiddle.Z);
            }
            else if (Math.Abs(splitPlane.P1.Z - splitPlane.P2.Z) < Tolerance.Snap)
            {
              splitPlane.P3 = new PointObject(facemiddle.X, facemiddle.Y, facemiddle.Z + 2);
            }
            else
            {
              splitPlane.P3 = new PointObject(facemiddle.X + 2, facemiddle.Y, facemiddle.Z);
            }
          }
          else if (Math.Abs(normal.X) >= Math.Abs(normal.Y) && Math.Abs(normal.X) > Math.Abs(normal.Z))
          {
            splitPlane.P3 = new PointObject(facemiddle.X, facemiddle.Y, facemiddle.Z + 2);
          }
          else
          {
            splitPlane.P3 = new PointObject(facemiddle.X + 2, facemiddle.Y, facemiddle.Z);
          }
          break;
        case EnumIntersectPlane.Z:
          // When |X| is at least |Y|, or nearly equal to it, P3 moves in Y; otherwise it moves in
          // X.
          if ((Math.Abs(Math.Abs(normal.X) - Math.Abs(normal.Y)) < Tolerance.Snap) || Math.Abs(normal.X) >= Math.Abs(normal.Y))
          {
            splitPlane.P3 = new PointObject(facemiddle.X, facemiddle.Y + 2, facemiddle.Z);
          }
          else
          {
            splitPlane.P3 = new PointObject(facemiddle.X + 2, facemiddle.Y, facemiddle.Z);
          }
          break;
      }
      return splitPlane;
    }

    /// <summary>
    /// Combines the three per-axis midpoints into the centre of the bounding box of edge start
    /// points.
    /// </summary>
    private static Point3D GetFaceMiddleCoordinate(Face face)
    {
      var middleX = GetMiddleCoordinateX(face);
      var middleY = GetMiddleCoordinateY(face);
      var middleZ = GetMiddleCoordinateZ(face);
      return new Point3D(middleX, middleY, middleZ);
    }

    /// <summary>
    /// Takes the midpoint between the smallest and largest X among edge start points; start points
    /// with X 2 and 8 give 5. With no edges, the seeds of 1000 and -1000 are left unchanged and the
    /// result is 0. The Y and Z versions below work the same way.
    /// </summary>
    private static double GetMiddleCoordinateX(Face face)
    {
      var minX = 1000.0;
      var maxX = -1000.0;
      foreach (var edge in face.Edges)
      {
        if (edge.GetStartPoint().X < minX)
        {
          minX = edge.GetStartPoint().X;
        }
        if (edge.GetStartPoint().X > maxX)
        {
          maxX = edge.GetStartPoint().X;
        }
      }
      return minX + (maxX - minX) / 2.0;
    }

    private static double GetMiddleCoordinateY(Face face)
    {
      var minY = 1000.0;
      var maxY = -1000.0;
      foreach (var edge in face.Edges)
      {
        if (edge.GetStartPoint().Y < minY)
        {
          minY = edge.GetStartPoint().Y;
        }
        if (edge.GetStartPoint().Y > maxY)
        {
          maxY = edge.GetStartPoint().Y;
        }
      }
      return minY + (maxY - minY) / 2.0;
    }

    private static double GetMiddleCoordinateZ(Face face)
    {
      var minZ = 1000.0;
      var maxZ = -1000.0;
      foreach (var edge in face.Edges)
      {
        if (edge.GetStartPoint().Z < minZ)
        {
          minZ = edge.GetStartPoint().Z;
        }
        if (edge.GetStartPoint().Z > maxZ)
        {
          maxZ = edge.GetStartPoint().Z;
        }
      }
      return minZ + (maxZ - minZ) / 2.0;
    }

    /// <summary>
    /// Maps a coordinate to the matching constant-coordinate plane, and returns null for any other
    /// value.
    /// </summary>
    public static PlaneObject GetSplitPlaneGlobalCoordinate(EnumCoordinate axis, double value)
    {
      switch (axis)
      {
        case EnumCoordinate.X:
          return GetNextSplitPlaneGlobalX(value);
        case EnumCoordinate.Y:
          return GetNextSplitPlaneGlobalY(value);
        case EnumCoordinate.Z:
          return GetNextSplitPlaneGlobalZ(value);
      }
      return null;
    }

    #endregion

    #region Private functions

    /// <summary>
    /// Constant-X plane tagged with axis Y and named "limitPlaneX" plus the truncated value; the Y
    /// and Z helpers use "splitPlane" names instead. Callers append their own suffixes to this
    /// name.
    /// </summary>
    public static PlaneObject GetNextSplitPlaneGlobalX(double distanceValue)
    {
      var plane = new GeometryPart().CreatePlane("limitPlaneX" + ((int)distanceValue));
      plane.PlaneType = EnumPlaneType.IntersectAxis;
      plane.Axis = EnumIntersectPlane.Y;
      plane.Value = distanceValue;
      return plane;
    }

    /// <summary>
    /// Same plane as above, but taken from the start point's X and named "splitPlaneX".
    /// </summary>
    private static PlaneObject GetNextSplitPlaneGlobalX(IntersectionPointData3D start)
    {
      var plane = new GeometryPart().CreatePlane("splitPlaneX" + ((int)start.Point.X));
      plane.PlaneType = EnumPlaneType.IntersectAxis;
      plane.Axis = EnumIntersectPlane.Y;
      plane.Value = start.Point.X;
      return plane;
    }

    /// <summary>
    /// Constant-Y plane tagged with axis X.
    /// </summary>
    public static PlaneObject GetNextSplitPlaneGlobalY(double distanceValue)
    {
      var plane = new GeometryPart().CreatePlane("splitPlaneY" + ((int)distanceValue));
      plane.PlaneType = EnumPlaneType.IntersectAxis;
      plane.Axis = EnumIntersectPlane.X;
      plane.Value = distanceValue;
      return plane;
    }

    private static PlaneObject GetNextSplitPlaneGlobalY(IntersectionPointData3D start)
    {
      var plane = new GeometryPart().CreatePlane("splitPlaneY" + ((int)start.Point.Y));
      plane.PlaneType = EnumPlaneType.IntersectAxis;
      plane.Axis = EnumIntersectPlane.X;
      plane.Value = start.Point.Y;
      return plane;
    }

    /// <summary>
    /// Constant-Z plane tagged with axis Z.
    /// </summary>
    public static PlaneObject GetNextSplitPlaneGlobalZ(double distanceValue)
    {
      var plane = new GeometryPart().CreatePlane("splitPlaneZ" + ((int)distanceValue));
      plane.PlaneType = EnumPlaneType.IntersectAxis;
      plane.Axis = EnumIntersectPlane.Z;
      plane.Value = distanceValue;
      return plane;
    }

    private static PlaneObject GetNextSplitPlaneGlobalZ(IntersectionPointData3D start)
    {
      var plane = new GeometryPart().CreatePlane("splitPlaneZ" + ((int)start.Point.Z));
      plane.PlaneType = EnumPlaneType.IntersectAxis;
      plane.Axis = EnumIntersectPlane.Z;
      plane.Value = start.Point.Z;
      return plane;
    }

    /// <summary>
    /// Local and global references map to the same axis, following the pairing used by the plane
    /// helpers above: an X distance maps to axis Y and a Y distance to axis X. Any other reference
    /// returns Undefined.
    /// </summary>
    public static EnumIntersectPlane GetAxisBasedOnDistRef(EnumDistRef distRef)
    {
      switch (distRef)
      {
        case EnumDistRef.LOCALX:
        case EnumDistRef.GLOBALX:
          return EnumIntersectPlane.Y;
        case EnumDistRef.LOCALY:
        case EnumDistRef.GLOBALY:
          return EnumIntersectPlane.X;
        case EnumDistRef.LOCALZ:
        case EnumDistRef.GLOBALZ:
          return EnumIntersectPlane.Z;
      }

      return EnumIntersectPlane.Undefined;
    }

    #endregion
  }
}
