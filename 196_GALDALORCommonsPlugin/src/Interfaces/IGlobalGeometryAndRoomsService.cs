namespace GALDALOR.Commons.Plugin.Interfaces
{
    using System.Collections.Generic;

    using OBBEBEX.One.Geometry;

    using GALDALOR.Commons.ModelCore;

    /// <summary>
    /// A service for global geometry and compartments.
    /// </summary>
    public interface IGlobalGeometryAndRoomsService
    {
        IStiffenerCordLengthHelper StiffenerCordLengthHelper { get; set; }

        IBowImpactGeometry GetBowImpactGeometry();

        IWaterlineAreaHelper GetWaterlineAreaHelper();

        /// <summary>
        /// The optional flags let callers skip volume calculation, graphics mesh creation and data
        /// updates.
        /// </summary>
        void CreateCompartments(ICrossSectionPart part, bool calculateVolume = true,
            bool createGraphicsMesh = true, bool doUpdateCSISCompartmentData = true);

        bool HullFormExists(Point3D startPoint, Point3D endPoint);

        /// <summary>
        /// Checks whether hull form exists between xMin and xMax.
        /// </summary>
        bool HullFormExists(double xMin, double xMax);

        bool HullFormExists();

        void MakeCompartmentIntersections(ICrossSectionPart part, List<double> xPositions, List<double> yPositions, List<double> zPositions);

        // the intersections at the part's own x position (the classic 3D model import, 291)
        void MakeCompartmentIntersections(ICrossSectionPart part);

        void PurgeCachedCompartmentMappings();

        void RemoveFromMappingCache(object compartment);

        void GetIceClassData(IIceClassData iceClassData);

        bool IsSymmetricGeometryParts();

        bool IsSymmetricCompartments();

        /// <summary>
        /// All changes to the geometry, CS, FEM or results should be wrapped
        /// in a Begin suspend end.  This supports a transaction enviorments
        /// mechansim, however this is currently a stub
        /// </summary>
        void BeginSuspend();

        /// <summary>
        /// Each EndSuspend must match a BeginSuspend.
        /// </summary>
        void EndSuspend();

        bool IsSuspended { get; }

        IBoundingBox GetBoundingBox();

        void UnRegisterGeometryPart(IGeometryPart geometryPart);
    }
}
