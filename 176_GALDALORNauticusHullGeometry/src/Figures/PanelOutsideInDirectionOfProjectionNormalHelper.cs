/*
 * Works out a boolean side flag for a stiffener. It uses the first face of its panel's plate
 * topology, its panel side and the drawing's coordinate system. If any link in that chain is
 * missing, the result is false.
 */
using DynamicGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using OBBEBEX.One.Geometry;
using System.Linq;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
  public static class PanelOutsideInDirectionOfProjectionNormalHelper
  {
    public static bool Is(Drawing drawing, GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Projection2D projection2D, Stiffener stiffener)
    {
      var face = stiffener?.Panel?.PlateTopology?.Faces?.FirstOrDefault()?.Faces?.FirstOrDefault();
      if (face == null)
        return false;

      bool left;

      var faceNormal = face.GetSurfaceNormal();
      faceNormal = faceNormal.Normalized();
      // Angles up to 90 degrees count as the normals pointing the same way. For example, 120
      // degrees gives false, which with FrontSide makes the result false.
      var isEqualOrClose = Vector3D.AngleBetween(faceNormal, projection2D.Normal) <= 90;

      // A mirrored X axis swaps the sides in the drawing, so the direction test is inverted.
      if (drawing.CoordinateSystem.IsFlipX)
        isEqualOrClose = !isEqualOrClose;

      // The result is true exactly when the direction test and the FrontSide test agree.
      if (isEqualOrClose)
      {
        if (stiffener.PanelSideValue == PanelSides.FrontSide)
          left = true;
        else
          left = false;
      }
      else
      {
        if (stiffener.PanelSideValue == PanelSides.FrontSide)
          left = false;
        else
          left = true;
      }
      return left;
    }
  }
}
