using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Hull.Model;
using Point3D = OBBEBEX.One.Geometry.Point3D;
using Vector = OBBEBEX.One.Geometry.Vector3D;
using Surface = GALDALOR.Commons.SurfaceGeometry.Surface;
using GALDALOR.Commons.StructuralModel;

namespace GALDALOR.Nauticus.GlobalGeometryAndRoomsService.Model
{
    /// <summary>
    /// Answers bow impact and flare questions against the outer shell of the service's structural
    /// model parts, which are read again on every call.
    /// </summary>
    public class BowImpactGeometry : IBowImpactGeometry
    {
        private readonly GlobalGeometryAndRoomsService _service;

        public BowImpactGeometry(GlobalGeometryAndRoomsService service)
        {
            _service = service;
        }

        public Vector GetVerticalPlaneNormalVector(double x, double y, double z)
        {
            var foundPlane = new PlaneObject(EnumIntersectPlane.Y, y);
            return GeometryHelper.GetHullNormalVector(_service.StructuralModelParts, foundPlane, x, y, z);
        }

        public void GetFlareAngleAt01LAnd015L(Ship ship, out double flare01, out double flare015)
        {
            // Both flags are reset first, so a result from an earlier ship state never survives.
            ship.BowImpactData.Has40DegImpactAngleAt01L = false;
            ship.BowImpactData.Has40DegImpactAngleAt015L = false;
            // Normals are searched from the draught Tm upward.
            double zMin = ship.GeneralShipData.Tm;
            //The origin of the CSIS coordinate system is placed in the aftermost point of the blade
            //of propeller and the half-breadth at the design waterline i.e. y=0.
            //At 0.1L from FP -> Lbp - 0.1L
            double xPos = ship.MainDimensions.Lbp - (ship.MainDimensions.L * 0.1);
            flare01 = GetMaxFlareAngleAtX(xPos, zMin);
            // Only angles of at least 40° are reported. Anything smaller comes back as 0, so a
            // nonzero output always matches a set flag.
            if (flare01 >= 40.0)
            {
                ship.BowImpactData.Has40DegImpactAngleAt01L = true;
            }
            else
            {
                flare01 = 0.0;
            }
            //At 0.15L from FP -> Lbp - 0.15L
            xPos = ship.MainDimensions.Lbp - (ship.MainDimensions.L * 0.15);
            flare015 = GetMaxFlareAngleAtX(xPos, zMin);
            if (flare015 >= 40.0)
            {
                ship.BowImpactData.Has40DegImpactAngleAt015L = true;
            }
            else
            {
                flare015 = 0.0;
            }
        }

        private double GetMaxFlareAngleAtX(double x, double zMin)
        {
            // Starting at 0 means negative angles are never returned.
            double retValue = 0.0;

            // Only port-side normals are used, so the flare is taken from one side of the hull.
            var normalVectors = GeometryHelper.GetHullNormalVectorsAtX_PortSide(_service.StructuralModelParts, x, zMin);

            if (normalVectors == null)
            {
                // With no section found, the flare is 0, which stays below the 40° limit.
                return retValue;
            }

            foreach (var normalVec in normalVectors)
            {
                GetBowImpactAnglesFromNormalVector(normalVec, out var angle, out var _);

                // get the highest:
                if (angle > retValue)
                {
                    retValue = angle;
                }
            }

            return retValue;
        }
        
        public void GetMaxBowImpactAnglesAtX(double x, Point3D startPoint, Point3D endPoint, out double angleBowImpact, out double angleHorizontalPlane, out double zPos)
        {
            angleHorizontalPlane = 0.0;
            angleBowImpact = 0.0;
            zPos = 0.0;
            
            // A null result leaves all three outputs at 0.
            var normalVectorsWithPoints = GeometryHelper.GetHullNormalVectorsAtX(_service.StructuralModelParts, x, startPoint, endPoint);

            if (normalVectorsWithPoints == null)
            {
                return;
            }

            foreach (var normalVecWithPoint in normalVectorsWithPoints)
            {
                GetBowImpactAnglesFromNormalVector(normalVecWithPoint.Item2, out var angleBowImpactNormal, out var angleHorizontalPlaneNormal);

                //most forward of normal vectors deviates (e.g. FR0 has sometimes a forward and an inner FP normal)
                if (angleBowImpactNormal > angleBowImpact || (angleBowImpact == 0 && angleHorizontalPlaneNormal > angleHorizontalPlane))
                {
                    angleBowImpact = angleBowImpactNormal;
                    angleHorizontalPlane = angleHorizontalPlaneNormal;
                    zPos = normalVecWithPoint.Item1.Z;
                }
            }
        }

        /// <summary>
        /// Calculate the normal vector of a plane, as the plane is not planar on the panels
        /// and the normal vector of faces (flat plane) does not always match the form.
        /// Therefore a new method should return the normal vector of a plane which passes the two
        /// most aft nodes of the panels on the intersection line of z-x.
        /// On this a polyline connecting the outmost points on the panels should be generated.
        /// The normal vector of the side is then the line tangent.
        /// This method also evaluates the horizontal plane angle: horizontal plane angle is 
        /// the same as asking for the top angle between the normal vector and the z-x plane. (90 = parallel)
        /// The bow impact angle is the top angle between normal vector and the y-z plane. (90 = parallel) 
        /// </summary>
        /// <param name="x">Longitudinal x pos</param>
        /// <param name="y">Transverse y pos</param>
        /// <param name="z">Vertical z pos</param>
        /// <param name="angleBowImpact">angle form the End.</param>
        /// <param name="angleHorizontalPlane">angle from the Top.</param>
        public void GetBowImpactAngles(double x, double y, double z, out double angleBowImpact,
            out double angleHorizontalPlane)
        {
            GetBowImpactAngles(x, y, z, out angleBowImpact, out angleHorizontalPlane, out _);
        }

        public void GetBowImpactAngles(double x, double y, double z, out double angleBowImpact, 
            out double angleHorizontalPlane, out Vector normalVector, bool useAverageNormalAtKnuckles = true)
        {
            // Bow impact angles use a horizontal section (Z = z), while
            // GetVerticalPlaneNormalVector uses a longitudinal section (Y = y).
            var foundPlane = new PlaneObject(EnumIntersectPlane.Z, z);
            
            // At a knuckle the default averages the normals of the two adjoining faces. Otherwise
            // both face normals are evaluated and the one giving the larger angles is returned.
            if (useAverageNormalAtKnuckles)
            {
                normalVector = GeometryHelper.GetHullNormalVector(_service.StructuralModelParts, foundPlane, x, y, z);

                GetBowImpactAnglesFromNormalVector(normalVector, out angleBowImpact, out angleHorizontalPlane);
            }
            else
            {
                GeometryHelper.GetHullNormalVector(_service.StructuralModelParts, foundPlane, x, y, z, out var normalVectorIn, out var normalVectorOut);

                GetBowImpactAnglesFromNormalVector(normalVectorIn, normalVectorOut, out angleBowImpact, out angleHorizontalPlane,
                    out normalVector);
            }
        }

        private static void GetBowImpactAnglesFromNormalVector(Vector normalVector, out double angleBowImpact, out double angleHorizontalPlane)
        {
            angleBowImpact = 0;
            angleHorizontalPlane = 0;

            // A null normal leaves both angles at 0, so callers that take the maximum skip it.
            if (normalVector != Vector.Null)
            {
                // Crossing the normal with +Z gives the horizontal tangent of the shell at this
                // point, along the waterline section.
                var normalVectorHorizZ = Vector.CrossProduct(normalVector, new Vector(0, 0, 1));

                // On the port side (negative Y) the tangent is flipped so both sides give the same
                // angle for a mirrored hull.
                if (normalVector.Y < 0d)
                {
                    normalVectorHorizZ *= -1;
                }

                angleHorizontalPlane = Vector.AngleBetween(normalVectorHorizZ, new Vector(1, 0, 0));

                // A normal with an upward component means the shell faces the sky here, so no bow
                // impact angle is counted.
                if (normalVector.Z > 0d)
                {
                    angleBowImpact = 0.0;
                }
                else
                {
                    // Crossing the normal with the tangent gives the tangent of the vertical
                    // section through the point, which is measured against +Z.
                    var normalnormalVectorHoriz = Vector.CrossProduct(normalVector, -normalVectorHorizZ);

                    if (normalVector.Y < 0d)
                    {
                        normalnormalVectorHoriz *= -1;
                    }

                    angleBowImpact = Vector.AngleBetween(normalnormalVectorHoriz, new Vector(0, 0, 1));
                }
            }
        }

        private static void GetBowImpactAnglesFromNormalVector(Vector normalVectorIn, Vector normalVectorOut,
            out double angleBowImpact, out double angleHorizontalPlane, out Vector normalVector)
        {
            GetBowImpactAnglesFromNormalVector(normalVectorIn, out var angleBowImpactIn, out var angleHorizontalPlaneIn);

            GetBowImpactAnglesFromNormalVector(normalVectorOut, out var angleBowImpactOut, out var angleHorizontalPlaneOut);

            // Same rule as the maximum search: the larger bow impact angle wins, and on a 0 impact
            // angle the larger horizontal plane angle decides. Ties go to the outgoing normal.
            if (angleBowImpactIn > angleBowImpactOut || (angleBowImpactOut == 0 && angleHorizontalPlaneIn > angleHorizontalPlaneOut))
            {
                angleBowImpact = angleBowImpactIn;
                angleHorizontalPlane = angleHorizontalPlaneIn;
                normalVector = normalVectorIn;
            }
            else
            {
                angleBowImpact = angleBowImpactOut;
                angleHorizontalPlane = angleHorizontalPlaneOut;
                normalVector = normalVectorOut;
            }
        }

        public void GetHullNormalVector(double x, double y, double z, out Vector normalVector)
        {
            var foundPlane = new PlaneObject(EnumIntersectPlane.Z, z);

            normalVector = GeometryHelper.GetHullNormalVector(_service.StructuralModelParts, foundPlane, x, y, z);
        }

        public double GetYFromXZ(double x, double z, double yNearest)
        {
            return GeometryHelper.GetHullYByXZ(_service.StructuralModelParts, x, yNearest, z);
        }

        public double GetZFromXY(double x, double y, double zNearest)
        {
            return GeometryHelper.GetHullZByXY(_service.StructuralModelParts, x, y, zNearest);
        }

        public double GetSpacingOnOuterShell(Point3D p1, Point3D p2)
        {
            return GeometryHelper.GetSpacingOnOuterShell(_service.StructuralModelParts, p1, p2);
        }

        public List<Curve> GetIntersectionCurvesOfOuterShellAtX(double x)
        {
            return GeometryHelper.GetIntersectionCurvesOfOuterShellAtX(_service.StructuralModelParts, x);
        }

        public bool IsPointOnOuterShellCurves(List<Curve> outerShellCurves, Point3D point)
        {
            // The threshold is in model length units. A point closer than this to any curve counts
            // as on the shell.
            const double threshold = 0.2; //this distance is taken as maximum so we can consider a point is on the curve

            // An empty curve list leaves MaxValue, so the result is false.
            double distanceToOuterShellCurve = double.MaxValue;
            foreach (var potentialSummerDeckCurve in outerShellCurves)
            {
                var distance = potentialSummerDeckCurve.GetDistanceToPoint(point);
                if (distance < distanceToOuterShellCurve)
                {
                    distanceToOuterShellCurve = distance;
                }
            }

            return Math.Abs(distanceToOuterShellCurve) < threshold;
        }

        public bool IsPointOnOuterShell(Point3D point)
        {
            var outerShellCurves = GetIntersectionCurvesOfOuterShellAtX(point.X);
            // With no shell section at this X, the point cannot lie on the shell.
            if (outerShellCurves == null || outerShellCurves.Count <= 0)
            {
                return false;
            }

            return IsPointOnOuterShellCurves(outerShellCurves, point);
        }

        public BoundingBox GetBoundingBoxOfOuterShell()
        {
            return GeometryHelper.GetBoundingBoxOfOuterShell(_service.StructuralModelParts);
        }

        private bool IsBoundingBoxPartOfBoundingBoxOfOuterShell(BoundingBox boundingBox)
        {
            // An invalid box, for example from a part with no outer shell panels, is never counted
            // as included.
            if (!boundingBox.IsValid)
            {
                return false;
            }

            var boundingBoxOfOuterShell = GeometryHelper.GetBoundingBoxOfOuterShell(_service.StructuralModelParts);
            if (!boundingBoxOfOuterShell.IsValid)
            {
                return false;
            }

            // Containment allows the 1D snap tolerance, so panels lying exactly on the shell's
            // extent still count.
            return boundingBoxOfOuterShell.IncludesGentle(boundingBox, Tolerance.Snap1D);
        }

        public bool IsOuterShellIncluded(StructuralPartModel partModel)
        {
            var boundingBox = new BoundingBox();
            // The box starts reset and grows only from outer shell panels. With no such panel it
            // stays as reset, and the IsValid check decides the result.
            boundingBox.Reset();
            
            foreach (var panel in partModel.GetPanels().Where(p => p.IsOuterShell))
            {
                boundingBox.Update(panel.BoundingBox);
            }

            return IsBoundingBoxPartOfBoundingBoxOfOuterShell(boundingBox);
        }

        public bool IsOuterShellIncluded(StructuralObject structuralObject)
        {
            var boundingBox = new BoundingBox();
            boundingBox.Reset();

            foreach (var panel in structuralObject.Panels.Where(p => p.IsOuterShell))
            {
                boundingBox.Update(panel.BoundingBox);
            }

            return IsBoundingBoxPartOfBoundingBoxOfOuterShell(boundingBox);
        }

        /// <summary>
        /// Evaluate if the 3D model is invalid.
        /// </summary>
        /// <returns> returns true if the the PluginWorkspace.CurrentInstance().Current3DModel
        /// variable could not be cast to GeometryPartConceptModel type, or no Faces are found
        /// in the model. </returns>
        public static bool Is3DModelExistingButInvalid()
        {
            //check if geometry model exist and is valid
            if (!(PluginWorkspace.CurrentInstance().Current3DModel is GeometryPartConceptModel model))
            {
                // A missing model, or one of another type, is reported as invalid.
                return true;
            }

            // A model with no surfaces yet is not reported as invalid. Only surfaces without any
            // faces are.
            if (model.Surfaces.Count <= 0)
            {
                //no surfaces have been generated
                return false;
            }

            //surfaces exists - do they contains faces?
            if (!model.GetGeometryPart().Surfaces.Any(s => s.Faces.Count > 0))
            {
                //no faces have been generated
                return true;
            }

            // At least one surface has faces.
            return false;
        }
    }
}
