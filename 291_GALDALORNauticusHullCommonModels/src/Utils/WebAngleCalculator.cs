using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel.Model;
using OBBEBEX.One.Geometry;
using System;
using GALDALOR.Commons.ComponentModel;

namespace GALDALOR.Nauticus.Hull.CommonModels.Utils
{
    /// <summary>
    /// Angles between a stiffener web direction and plating normals. Every method returns 90.00
    /// when no angle can be formed.
    /// </summary>
    public class WebAngleCalculator
    {
        // 1st check to see if webOrient is valid
        // 2nd take the wantedWebOrient it represents a vector in global, take cross product with stiffenerAxis this would 
        // be a vector in that global direction and perpendicular to the stiffenerAxis
        // Also take the other orientation of the same vector in the same direction reversed perp to the stiffenerAxis
        // take the angle between theses two vectors an upper and lower normal
        // if one vector perp to the stiffenerAxis returns with angle 90 or 0 that direction is walidated
        // ie if vertical stiffener with wanted web orient is upright.  stiffenerAxis is vertical cross the upright will determine along the axis that direction
        // this  is the perp vector 90 degrees to the stiffenerAxis in the direction of the wantedWebOrient this is Z
        // -Z the opposite direction to Z, is cross of upright with stiffenerAxis
        // Z dot normalUpper and normalLower provides the angle between the two
        // thus check and return
        public static double GetAngleTransverseStiffeners(Stiffener stiffener, Vector3D normalLower, Vector3D normalUpper, WebOrientations webOrient)
        {
            // Only the direction of the path matters here. Reversing start and end flips the cross
            // product, which the opposite-vector check below absorbs.
            Vector3D stiffenerAxis = stiffener.Path.EndPoint - stiffener.Path.StartPoint;

            // With no web orientation set there is no wanted direction, so 90.00 is returned as
            // the neutral value.
            if (webOrient == WebOrientations.WebNoValue)
            {
                return 90.00;
            }
            // A normal shorter than the snap tolerance has no usable direction, so the neutral
            // 90.00 is returned instead of an angle.
            if (normalUpper.Length < GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap ||
                normalLower.Length < GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap)
            {
                return 90.00;
            }

            // For any web orientation not listed below this stays zero, so the cross product is
            // zero too.
            Vector3D wantedWebOrient = new Vector3D(0, 0, 0);
            // Beam and HullForm both use global Y. Vertical and Plane both use global Z.
            // Longitudinal uses global X.
            if (webOrient == WebOrientations.Beam)
            {
                wantedWebOrient = new Vector3D(0, 1, 0);
            }
            else if (webOrient == WebOrientations.Vertical)
            {
                wantedWebOrient = new Vector3D(0, 0, 1);
            }
            else if (webOrient == WebOrientations.Longitudinal)
            {
                wantedWebOrient = new Vector3D(1, 0, 0);
            }
            else if (webOrient == WebOrientations.HullForm)
            {
                wantedWebOrient = new Vector3D(0, 1, 0);
            }
            else if (webOrient == WebOrientations.Plane)
            {
                wantedWebOrient = new Vector3D(0, 0, 1);
            }

            // The cross product is perpendicular to both the global orientation and the stiffener
            // axis. If the axis is parallel to wantedWebOrient, or wantedWebOrient is still zero,
            // this is a zero vector.
            Vector3D crossProduct = Vector3D.CrossProduct(wantedWebOrient, stiffenerAxis);

            double angleUpper = Vector3D.AngleBetween(crossProduct, normalUpper);
            double angleLower = Vector3D.AngleBetween(crossProduct, normalLower);

            Vector3D oppositeCrossProduct = crossProduct * -1.0;
            double angleUpperOpp = Vector3D.AngleBetween(oppositeCrossProduct, normalUpper);
            double angleLowerOpp = Vector3D.AngleBetween(oppositeCrossProduct, normalLower);

            // Of the two plating normals, only the one closer to the web direction counts. A
            // stiffener between two plates is measured against its better-aligned side.
            double angleCrossProduct = Math.Min(angleUpper, angleLower);
            double angleOppCrossProduct = Math.Min(angleUpperOpp, angleLowerOpp);

            // The cross product and its reverse give angles that add up to a half turn. Taking the
            // smaller one makes the result independent of which way the normals or the stiffener
            // path point.
            return Math.Min(angleCrossProduct, angleOppCrossProduct);
        }
        /// <summary>
        /// Same measure as for transverse stiffeners, but against one normal with a fixed axis.
        /// </summary>
        public static double GetAnglePSM(Stiffener stiffener, Vector3D normal, WebOrientations webOrient)
        {
            Vector3D stiffenerAxis = new Point3D(0.0, 25.0, 25.0) - new Point3D(0.0, 0.0, 0.0);

            if (webOrient == WebOrientations.WebNoValue)
            {
                return 90.00;
            }
            if (normal.Length < GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap)
            {
                return 90.00;
            }

            Vector3D wantedWebOrient = new Vector3D(0, 0, 0);
            if (webOrient == WebOrientations.Beam)
            {
                wantedWebOrient = new Vector3D(0, 1, 0);
            }
            else if (webOrient == WebOrientations.Vertical)
            {
                wantedWebOrient = new Vector3D(0, 0, 1);
            }
            else if (webOrient == WebOrientations.Longitudinal)
            {
                wantedWebOrient = new Vector3D(1, 0, 0);
            }
            else if (webOrient == WebOrientations.HullForm)
            {
                wantedWebOrient = new Vector3D(0, 1, 0);
            }
            else if (webOrient == WebOrientations.Plane)
            {
                wantedWebOrient = new Vector3D(0, 0, 1);
            }

            Vector3D crossProduct = Vector3D.CrossProduct(wantedWebOrient, stiffenerAxis);

            // Both the cross product and its reverse are compared, so the sign of the normal does
            // not change the result.
            double angleCrossProduct = Vector3D.AngleBetween(crossProduct, normal);
            double angleOppCrossProduct = Vector3D.AngleBetween(crossProduct * -1.0, normal);
            return Math.Min(angleCrossProduct, angleOppCrossProduct);
        }
        /// <summary>
        /// Single-normal variant for longitudinals. It has no normal-length guard, so a near-zero
        /// normal goes straight into AngleBetween.
        /// </summary>
        public static double GetAngleLongitudinals(Stiffener stiffener, Vector3D normal, WebOrientations webOrient)
        {
            Vector3D stiffenerAxis = stiffener.Path.EndPoint - stiffener.Path.StartPoint;

            if (webOrient == WebOrientations.WebNoValue)
            {
                return 90.00;
            }

            Vector3D wantedWebOrient = new Vector3D(0, 0, 0);
            if (webOrient == WebOrientations.Beam)
            {
                wantedWebOrient = new Vector3D(0, 1, 0);
            }
            else if (webOrient == WebOrientations.Vertical)
            {
                wantedWebOrient = new Vector3D(0, 0, 1);
            }
            else if (webOrient == WebOrientations.Longitudinal)
            {
                wantedWebOrient = new Vector3D(1, 0, 0);
            }
            else if (webOrient == WebOrientations.HullForm)
            {
                wantedWebOrient = new Vector3D(0, 1, 0);
            }
            else if (webOrient == WebOrientations.Plane)
            {
                wantedWebOrient = new Vector3D(0, 0, 1);
            }

            Vector3D crossProduct = Vector3D.CrossProduct(wantedWebOrient, stiffenerAxis);

            double angleCrossProduct = Vector3D.AngleBetween(crossProduct, normal);
            double angleOppCrossProduct = Vector3D.AngleBetween(crossProduct * -1.0, normal);
            return Math.Min(angleCrossProduct, angleOppCrossProduct);
        }
        /// <summary>
        /// Position is given in metres in global ship coordinates. The normal comes from the bow
        /// impact geometry of the global geometry service.
        /// </summary>
        public static Vector3D GetNormalFromHullForm(double xPosInM, double yPosInM, double zPosInM)
        {
            IBowImpactGeometry bowImpactGeometry = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>().GetBowImpactGeometry();
            Vector3D normal;
            double zAngle, yAngle;
            bowImpactGeometry.GetBowImpactAngles(xPosInM, yPosInM, zPosInM, out zAngle, out yAngle, out normal);

            // A null normal means the bow impact geometry could not give one at this position. The
            // vertical plane normal at the same point is used instead, so callers get a vector
            // from one of the two sources.
            if (normal == Vector3D.Null)
            {
                normal = bowImpactGeometry.GetVerticalPlaneNormalVector(xPosInM, yPosInM, zPosInM);
            }

            return normal;
        }
    }
}
