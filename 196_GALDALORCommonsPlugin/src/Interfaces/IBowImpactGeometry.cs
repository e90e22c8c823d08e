/*
 * Supplies hull geometry for bow impact checks: impact and horizontal-plane angles plus the hull
 * normal at a point given in metres, normals alone, one coordinate solved from the other two near
 * a given guess, and two flare angles for a ship.
 */
namespace GALDALOR.Commons.Plugin.Interfaces
{
    using OBBEBEX.One.Geometry;
    using GALDALOR.Nauticus.Hull.Model;

    ///<sumary>
    /// Interface for the provider of bow impact data
    ///</sumary>
    public interface IBowImpactGeometry
    {
        void GetBowImpactAngles(double xPosInM, double yPosInM, double zPosInM, out double angleBowImpact, out double angleHorizontalPlane, out Vector3D normal, bool useAverageNormalAtKnuckles = true);

        void GetHullNormalVector(double xPosInM, double yPosInM, double zPosInM, out Vector3D normal);

        Vector3D GetVerticalPlaneNormalVector(double x, double y, double z);

        double GetYFromXZ(double x, double z, double yNearest);

        double GetZFromXY(double x, double y, double zNearest);

        void GetFlareAngleAt01LAnd015L(Ship ship, out double flare01, out double flare015);
    }
}
