/*
 * Sums a wind heeling moment over a stored triangle list, using dynamic pressure, each triangle's
 * shape coefficient and its vertex heights. The P1-to-P2 edge sets the length and angle, and
 * triangles above z = 0 or fully below the surface depth are skipped. Each moment is weighted by
 * the edge's projection on rotated -Y and +X.
 */
using OBBEBEX.One.Geometry;
using System.Collections.Generic;
using System;
using GALDALOR.Sesam.Commons.Core;
using GALDALOR.Sesam.Commons.Core.GeneralModel.Loads;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
  public class ShapeCoefficientWindHeelingMomentSurfaceIntegrator : ShapeCoefficientWindHeelingMomentIntegratorBase
  {
    private readonly List<TriangleShape> triangles;

    public override ShapeCoefficientWindHeelingMomentResult Integrate(Matrix3D inputToGlobalTransformation, double projectionAzimuth, double rotationalAngle)
    {
      var globalToInput = inputToGlobalTransformation.Clone().Transpose();

      var model = this.triangles;

      // ship angle
      var yaw = globalToInput.TransformNormalized(new Vector3D(0, -1, 0));
      var pitch = globalToInput.TransformNormalized(new Vector3D(1, 0, 0));

      // Dynamic pressure ½ρV². Example: 10 m/s and 1.225 kg/m3 give 61.25.
      var aw0 = this.WindVelocity.Pow(2d) * this.AirDensity / 2;

      var h = Math.Abs(this.DefaultSolidShapeCoefficient);
      var result = new ShapeCoefficientWindHeelingMomentResult();

      result.HeelingMoment = 0d;
      result.HeelingMomentArm = 0d;

      var waterPressureLoad = this.SuperElementModel.Cataract<WaterPressureLoad>();
      var dLevel = waterPressureLoad.GetSurfacePositionOrDefault();

      if (model != null)
      {
        for (int l = 0; l < model.Count; l++)
        {

          var vector3D = model[l].P2.Minus(model[l].P1);
          var ds = vector3D.Length;

          var z0 = model[l].P1.Z;
          var z1 = model[l].P2.Z;
          var z2 = model[l].P3.Z;
          var waterLineZ = (z0 + z1 + z2) / 3d;
          var surfaceH = dLevel - waterLineZ;

          // Elevation of the P1-to-P2 edge above the horizontal, in degrees; exactly vertical
          // edges are skipped.
          var filAngle = Math.Atan2(vector3D.Z,  Math.Sqrt(Math.Pow(vector3D.X, 2) + Math.Pow(vector3D.Y, 2))) * 180 / Math.PI;
          if (Math.Abs(filAngle) == 90d) continue;

          if (z0 > 0d || z1 > 0d || z2 > 0d) continue;
          if (z0 < -dLevel && z1 < -dLevel && z2 < -dLevel) continue;

          // special case with two waterlines
          if (waterLineZ <= 0d && waterLineZ >= -dLevel)
          {
            // The length becomes the depth below the surface level, and the forced 90 degrees lets
            // the sine check pass.
            ds = surfaceH;
            filAngle = 90d;
          }

          // Otherwise near-horizontal edges, with a sine under 1E-6, are skipped.
          if (Math.Abs(Math.Sin(filAngle * Math.PI / 180d)) < 1E-6d) continue;

          var prResult = model[l].ShapeCoefficient;

          this.CalculateWindForceAndMoment(z0, z1, z2, prResult, ds, aw0, h, out var forceMoment, out var force);

          // Heeling moment
          result.HeelingMoment += Math.Abs(yaw.Dot(vector3D) * forceMoment);
          result.HeelingMomentArm += Math.Abs(pitch.Dot(vector3D) * forceMoment);
        }
      }

      return result;
    }

    private void CalculateWindForceAndMoment(double z0, double z1, double z2, double shapeCoefficient, double area, double f, double h, out double windMoment, out double windForce)
    {
      // This divides by z2 - z0; when z2 equals z0 the height term is taken as zero.
      var d = z2 - z0;
      var x = d == 0d ? 0d : (z1 - z0) / d * h;

      // Example: f = 61.25, coefficient 1, h = 1, area 2 and z0, z1, z2 = -3, -2, -1 give d = 2, x
      // = 0.5 and a moment of 153.125. The force output is always 0.
      windMoment = f * shapeCoefficient * (h * area + d * Math.Pow(x, 2));
      windForce = 0;
    }
  }
}
