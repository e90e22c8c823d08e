using System;
using System.Linq;
using GALDALOR.Commons.StructuralModel.Model;
using GaldalorCommonsSurfaceConcepts = GALDALOR.Commons.SurfaceConcepts;
using GaldalorCommonsSurfaceGeometry = GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
   /// <summary>
   /// Describes ways to examine if <see cref="GaldalorCommonsSurfaceConcepts.GeneralPanel"/> has location equals to arbitrary <see cref="PathDefinition"/>.
   /// </summary>
   public static class GeneralPanelLocationChecks
   {
      /// <summary>
      /// Defines whether <paramref name="generalPanel"/> and <paramref name="otherPath"/> are in the same location.
      /// </summary>
      /// <param name="generalPanel"><see cref="GaldalorCommonsSurfaceConcepts.GeneralPanel"/> to which compare rules will be applied.</param>
      /// <param name="otherPath"><see cref="GeneralUVPath"/> to which compare rules will be applied.</param>
      /// <remarks>Region and Domains are ignored because it is certain that they are the same.</remarks>
      /// <returns>True if mentioned <see cref="GaldalorCommonsSurfaceConcepts.GeneralPanel"/> have the same location in UVSpace as <paramref name="otherPath"/>, false otherwise.</returns>
      static bool LocationEquals(GaldalorCommonsSurfaceConcepts.GeneralPanel generalPanel, GeneralUVPath otherPath)
         => LocationEquals(generalPanel, otherPath.GeneralPanel);

      /// <summary>
      /// Defines whether <see cref="GaldalorCommonsSurfaceConcepts.GeneralPanel"/> and <see cref="CurvePath"/> are in the same location.
      /// </summary>
      /// <param name="generalPanel"><see cref="GaldalorCommonsSurfaceConcepts.GeneralPanel"/> to which compare rules will be applied.</param>
      /// <param name="otherPath"><see cref="CurvePath"/> to which compare rules will be applied.</param>
      /// <remarks>Curve must be defined by CurvePoints that are in Plane that is defined by <paramref name="generalPanel"/>. That is rule for GeneralPanelCurve.</remarks>
      /// <returns>True if mentioned <see cref="GaldalorCommonsSurfaceConcepts.GeneralPanel"/> is in the same location as <see cref="CurvePath"/>, false otherwise.</returns>
      static bool LocationEquals(GaldalorCommonsSurfaceConcepts.GeneralPanel generalPanel, CurvePath otherPath)
      {
         // A CurvePath with a null Curve, or a null inner Curve or CurvePoints, is not checked
         // here and would throw.
         if (otherPath == null)
            return false;

         // Uses Enumerable.All, so a curve with no points counts as being in the panel's location
         // and returns true. Every point must pass, and the first point out of the plane stops the
         // check.
         return otherPath
            .Curve.Curve
            .CurvePoints
            .All(cp => IsPointInLocation(generalPanel, cp.Point3D, GaldalorCommonsSurfaceGeometry.Tolerance.Snap1D));
      }

      /// <summary>
      /// Defines whether <paramref name="generalPanel"/> and <paramref name="otherPath"/> are in the same location.
      /// </summary>
      /// <param name="generalPanel"><see cref="GaldalorCommonsSurfaceConcepts.GeneralPanel"/> to which compare rules will be applied.</param>
      /// <param name="otherPath"><see cref="PathDefinition"/> to which compare rules will be applied.</param>
      /// <returns>True if mentioned <see cref="GaldalorCommonsSurfaceConcepts.GeneralPanel"/> is in the same location as <paramref name="otherPath"/>, false otherwise.</returns>
      public static bool LocationEquals(this GaldalorCommonsSurfaceConcepts.GeneralPanel generalPanel, PathDefinition otherPath)
      {
         // A GeneralUVPath is compared through its own GeneralPanel by plane and plane value.
         // Region and domains are not compared.
         if (otherPath is GeneralUVPath generalUVPath)
            return LocationEquals(generalPanel, generalUVPath);

         if (otherPath is CurvePath curvePath)
            return LocationEquals(generalPanel, curvePath);

         // Unrecognised path types, and a null path, are never treated as being in the same
         // location.
         return false;
      }

      /// <summary>
      /// Defines whether <paramref name="generalPanel"/> and <paramref name="otherGeneralPanel"/> are in the same location.
      /// </summary>
      /// <param name="generalPanel"><see cref="GaldalorCommonsSurfaceConcepts.GeneralPanel"/> to which compare rules will be applied.</param>
      /// <param name="otherGeneralPanel"><see cref="GaldalorCommonsSurfaceConcepts.GeneralPanel"/> to which compare rules will be applied.</param>
      /// <returns>True if mentioned <see cref="GaldalorCommonsSurfaceConcepts.GeneralPanel"/> are in the same location, false otherwise.</returns>
      /// <remarks><see cref="GaldalorCommonsSurfaceConcepts.GeneralPanel"/> only compare LocationPlane and LocationPlaneValue, since they hold location of GeneralPanel.</remarks>
      static bool LocationEquals(GaldalorCommonsSurfaceConcepts.GeneralPanel generalPanel, GaldalorCommonsSurfaceConcepts.GeneralPanel otherGeneralPanel)
      {
         // This check also covers a GeneralUVPath whose GeneralPanel is null.
         if (otherGeneralPanel == null)
            return false;

         // A panel in another plane orientation is never at the same location, even when the plane
         // values are equal.
         if (otherGeneralPanel.LocationPlane != generalPanel.LocationPlane)
            return false;

         var otherPlaneValue = otherGeneralPanel.LocationPlaneValue.ValueInMeter;
         var thisPlaneValue = generalPanel.LocationPlaneValue.ValueInMeter;
         // The difference is strict and measured in meters, so it must be below Snap1D. Two panels
         // exactly one Snap1D apart count as different locations. For example, with Snap1D at
         // 0.001, plane values 5.0000 and 5.0009 match, but 5.0000 and 5.0010 do not.
         return Math.Abs(otherPlaneValue - thisPlaneValue) < GaldalorCommonsSurfaceGeometry.Tolerance.Snap1D;
      }

      /// <summary>
      /// Determines whether <paramref name="point"/> is in location that is defined by <paramref name="generalPanel"/>.
      /// </summary>
      /// <param name="generalPanel">Represent location to check with.</param>
      /// <param name="point"><see cref="OBBEBEX.One.Geometry.Point3D"/> that will be checked if it is in location defined by mentioned <see cref="GaldalorCommonsSurfaceConcepts.GeneralPanel"/>.</param>
      /// <param name="tolerance">Represent tolerance.</param>
      /// <returns>True if <paramref name="point"/> is in location defined by <paramref name="generalPanel"/>, false otherwise.</returns>
      static bool IsPointInLocation(GaldalorCommonsSurfaceConcepts.GeneralPanel generalPanel, OBBEBEX.One.Geometry.Point3D point, double tolerance)
      {
         // Only the coordinate across the location plane is compared; the other two coordinates of
         // the point are not checked. A point far outside the panel's extent still passes if it
         // lies in the plane.
         switch (GaldalorCommonsSurfaceGeometry.EnumProjectionExtensions.ToEnumCoordinate(generalPanel.LocationPlane))
         {
            case GaldalorCommonsSurfaceGeometry.EnumCoordinate.X:
               // The point coordinate is compared with the plane value taken in meters, so point
               // coordinates must be in meters as well.
               return Math.Abs(point.X - generalPanel.LocationPlaneValue.ValueInMeter) < tolerance;
            case GaldalorCommonsSurfaceGeometry.EnumCoordinate.Y:
               return Math.Abs(point.Y - generalPanel.LocationPlaneValue.ValueInMeter) < tolerance;
            case GaldalorCommonsSurfaceGeometry.EnumCoordinate.Z:
               return Math.Abs(point.Z - generalPanel.LocationPlaneValue.ValueInMeter) < tolerance;
            // Any plane that does not map to X, Y or Z counts as not in the location, so a curve
            // with at least one point returns false.
            default:
               return false;
         }
      }
   }
}
