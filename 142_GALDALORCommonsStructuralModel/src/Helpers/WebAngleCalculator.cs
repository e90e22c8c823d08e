/*
 * Computes the angle between a stiffener's web direction and one or two plate or hull normals,
 * folded so that a web and its reverse count the same. The web direction comes from the web
 * orientation, either as a fixed axis or as an axis crossed with the stiffener's start-to-end
 * vector or with a fixed aim vector. A GlobalZ orientation returns 90 in every angle method, as
 * does a normal shorter than the snap tolerance in the transverse and PSM calculations. Span-based
 * calls repeat the work on the parent stiffener's full path when the span gives a non-finite
 * angle, and a hull normal can be read from the application's geometry service.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using System;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static class WebAngleCalculator
    {
        public static double GetAngleTransverseStiffeners(Stiffener stiffener, Vector3D normalLower, 
            Vector3D normalUpper, WebOrientations webOrient)
        {
            // The stiffener direction is the vector from the path's start point to its end point.
            return GetAngleTransverseStiffeners(stiffener.Path.StartPoint, stiffener.Path.EndPoint, normalLower, normalUpper, webOrient);
        }

        /// <summary>
        /// For a stiffener span, if no valid angle can be found from the span, use the parent stiffener
        /// </summary>
        private static double GetAngleTransverseStiffeners(StiffenerSpan span, Vector3D normalLower,
            Vector3D normalUpper)
        {
            // The web orientation is read from the parent stiffener through Value.
            var webOrient = span.ParentStiffener.WebOrientation.Value;
            var angle = GetAngleTransverseStiffeners(span.StartPoint, span.EndPoint, normalLower, normalUpper, webOrient);
            // If the span's own points give a NaN or infinite angle, the calculation is repeated
            // along the parent stiffener's full path with the same normals and orientation.
            if (double.IsNaN(angle) || double.IsInfinity(angle))
            {
                angle = GetAngleTransverseStiffeners(span.ParentStiffener, normalLower, normalUpper, webOrient);
            }

            return angle;
        }

        public static double GetWebAnglePlateFromNormalVectors(StiffenerSpan span, Vector3D normalLower,
            Vector3D normalUpper)
        {
            return GetAngleTransverseStiffeners(span, normalLower, normalUpper);
        }


        private static double GetAngleTransverseStiffeners(Point3D startPoint, Point3D endPoint, Vector3D normalLower,
            Vector3D normalUpper, WebOrientations webOrient)
        {
            // 90 is returned at once, before any web vector is built.
            if (webOrient == WebOrientations.GlobalZ || normalUpper.Length < Tolerance.Snap ||
                normalLower.Length < Tolerance.Snap)
            {
                // This is the case if the stiffener is not with a span or a vector was invalid.
                return 90.0;
            }

            var stiffenerVector = endPoint - startPoint;
            var parentWebVector = new Vector3D();

            // Vertical, Horizontal, GlobalX and GlobalY cross their axis (Z for Vertical, Y for
            // Horizontal) with the stiffener vector, giving a direction perpendicular to both; the
            // in-plane cases use the axis itself, and an orientation matched by no case keeps the
            // zero vector.
            switch (webOrient)
            {
                case WebOrientations.Vertical:
                case WebOrientations.GlobalZ:
                    parentWebVector = Vector3D.CrossProduct(Vector3D.UnitZ, stiffenerVector);
                    break;
                case WebOrientations.Horizontal:
                case WebOrientations.GlobalY:
                    parentWebVector = Vector3D.CrossProduct(Vector3D.UnitY, stiffenerVector);
                    break;
                case WebOrientations.GlobalX:
                    parentWebVector = Vector3D.CrossProduct(Vector3D.UnitX, stiffenerVector);
                    break;
                case WebOrientations.InPlaneX:
                    parentWebVector = Vector3D.UnitX;
                    break;
                case WebOrientations.InPlaneY:
                    parentWebVector =  Vector3D.UnitY;
                    break;
                case WebOrientations.InPlaneZ:
                    parentWebVector = Vector3D.UnitZ;
                    break;
            }

            // Each normal is measured against the web and its reverse, and the smallest of the
            // four angles wins, so neither the web's nor a normal's sign matters; for example 120
            // and 70 to the web become 60 and 110 to its reverse, giving 60.
            double angleBetweenParentWebAndNormalUpper = Vector3D.AngleBetween(parentWebVector, normalUpper);
            double angleBetweenParentWebAndNormalLower = Vector3D.AngleBetween(parentWebVector, normalLower);
            Vector3D ReverseParentWeb = parentWebVector * -1;

            double angleBetweenReverseParentWebAndNormalUpper = Vector3D.AngleBetween(ReverseParentWeb, normalUpper);
            double angleBetweenReverseParentWebAndNormalLower = Vector3D.AngleBetween(ReverseParentWeb, normalLower);

            double minimumParentWeb = Math.Min(angleBetweenParentWebAndNormalUpper,
                angleBetweenParentWebAndNormalLower);
            double minimumReverseParentWeb = Math.Min(angleBetweenReverseParentWebAndNormalUpper,
                angleBetweenReverseParentWebAndNormalLower);

            return Math.Min(minimumParentWeb, minimumReverseParentWeb);
        }

        public static double GetAnglePSM(Stiffener stiffener, Vector3D normal, WebOrientations webOrient)
        {
            // Fixed aim vector (0, 25, 25) in the Y-Z plane, crossed below with the orientation
            // axis in place of a stiffener path.
            var aim =
               new Point3D(
                  0.0,
                 25.0 * 1.0,
                 25.0 * 1.0) -
              new Point3D(
                 0.0,
                 0.0,
                 0.0);

            if (webOrient == WebOrientations.GlobalZ)
            {
                // This is the case if the stiffener is not with a span or a vector was invalid.
                return 90.0;
            }

            if (normal.Length < Tolerance.Snap)
            {
                // This is the case if the stiffener is not with a span or a vector was invalid.
                return 90.0;
            }

            // Only Horizontal, Vertical, GlobalX and GlobalY set an axis here; any other
            // orientation leaves the zero vector.
            var parentStiffenerVector = new Vector3D(0, 0, 0);
            if (webOrient == WebOrientations.Horizontal)
            {
                parentStiffenerVector = new Vector3D(0, 1, 0);
            }
            else if (webOrient == WebOrientations.Vertical)
            {
                parentStiffenerVector = new Vector3D(0, 0, 1);
            }
            else if (webOrient == WebOrientations.GlobalX)
            {
                parentStiffenerVector = new Vector3D(1.0, 0, 0);
            }
            else if (webOrient == WebOrientations.GlobalY)
            {
                parentStiffenerVector = new Vector3D(0, 1.0, 0);
            }
            else if (webOrient == WebOrientations.GlobalZ)
            {
                parentStiffenerVector = new Vector3D(0, 0, 1.0);
            }

            // Example: Horizontal gives (0,1,0) crossed with (0,25,25), which is (25,0,0), so the
            // web is taken to point along X.
            Vector3D webPointingVector = Vector3D.CrossProduct(parentStiffenerVector, aim);

            double value1 = Vector3D.AngleBetween(webPointingVector, normal);
            // Negating the web and keeping the smaller angle makes a web and its reverse give the
            // same answer.
            webPointingVector = -webPointingVector;
            double value2 = Vector3D.AngleBetween(webPointingVector, normal);

            return Math.Min(value1, value2);
        }

        public static double GetAngleLongitudinals(Stiffener stiffener, Vector3D normal, WebOrientations webOrient)
        {
            // The web here is the orientation axis crossed with the stiffener's start-to-end path
            // vector, compared together with its reverse against a single normal; only GlobalZ
            // returns 90 early.
            var stiffenerVector = stiffener.Path.EndPoint - stiffener.Path.StartPoint;

            if (webOrient == WebOrientations.GlobalZ)
            {
                // This is the case if the stiffener is not with a span or a vector was invalid.
                return 90.0;
            }

            var parentStiffenerVector = new Vector3D(0, 0, 0);
            if (webOrient == WebOrientations.Horizontal)
            {
                parentStiffenerVector = new Vector3D(0, 1, 0);
            }
            else if (webOrient == WebOrientations.Vertical)
            {
                parentStiffenerVector = new Vector3D(0, 0, 1);
            }
            else if (webOrient == WebOrientations.GlobalX)
            {
                parentStiffenerVector = new Vector3D(1.0, 0, 0);
            }
            else if (webOrient == WebOrientations.GlobalY)
            {
                parentStiffenerVector = new Vector3D(0, 1.0, 0);
            }
            else if (webOrient == WebOrientations.GlobalZ)
            {
                parentStiffenerVector = new Vector3D(0, 0, 1.0);
            }

            var webPointingVector = Vector3D.CrossProduct(parentStiffenerVector, stiffenerVector);

            double value1 = Vector3D.AngleBetween(webPointingVector, normal);
            webPointingVector = -webPointingVector;
            double value2 = Vector3D.AngleBetween(webPointingVector, normal);

            return Math.Min(value1, value2);
        }

        public static Vector3D GetNormalFromHullForm(double xPosInM, double yPosInM, double zPosInM)
        {
            // The geometry service is resolved from the current service container on each call and
            // asked for the bow impact geometry that supplies the hull normal.
            var globalGeometryAndRoomServices = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>();
            var hullImpactForm = globalGeometryAndRoomServices.GetBowImpactGeometry();

            Vector3D Normal = new Vector3D();
            hullImpactForm.GetHullNormalVector(xPosInM, yPosInM, zPosInM, out Normal);
            // When the hull returns the null vector at this position, the normal of the vertical
            // plane at the same coordinates is returned instead.
            if (Normal == Vector3D.Null)
            {
                Normal = hullImpactForm.GetVerticalPlaneNormalVector(xPosInM, yPosInM, zPosInM);
            }

            return Normal;
        }
    }
}
