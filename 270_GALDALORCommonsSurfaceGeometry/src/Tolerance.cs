namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Every value here is a public static field rather than a constant, so it can be changed at
    /// runtime. Derived fields such as SnapSquared, SnapPlateSeamMM and Snap1D are computed once,
    /// when the type is initialised, and do not follow later changes to the field they were built
    /// from.
    /// </summary>
    [System.Serializable]
    public class Tolerance
    {
        /// <summary>
        /// The class has only static members, so an instance carries no settings of its own.
        /// </summary>
        public Tolerance()
        {
        }

        // This is the default setting
        public static double Default = 1.0e-7;

        // Points will be snapped if they are within this tolerance of each other.
        // Snap-functionality e.g to what snap tolerance you are imported so that points snap to curves etc
        public static double Snap = 1e-4;

        // Made for surface tolerant algorithm where networks are not completely aligned, points will be snapped if they are within this tolerance of each other.
        public static double SnapTolerant = 1e-2;

        public static double SnapSoldemex = 5e-3; //Used by Soldemex

        // Snapping tolerance for click points
        public static double SnapClickPoint = 1e-1;

        // plate gaps snapping tolerance
        public static double SnapPlateSeam = 1e-3;
        /// <summary>
        /// The plate seam tolerance in millimetres: 1e-3 * 1000 = 1. Static initialisers run in
        /// textual order, so this line must stay below SnapPlateSeam.
        /// </summary>
        public static double SnapPlateSeamMM = SnapPlateSeam * 1000;

        // snapping tolerance for Capacity model geometry
        public static double SnapCapacitymodel = 1.5e-2;

        // Points will be snapped if they are within this tolerance of each other, squared so as to be more efficient.
        public static double SnapSquared = Snap * Snap;

        /// <summary>
        /// One tenth of Snap: 1e-4 / 10 = 1e-5. TransformationInfo uses it to compare single
        /// coordinates and angles, such as the transformation value and near-zero sines or cosines.
        /// </summary>
        public static double Snap1D = Snap / 10;

        // The tolerance for Intersections.
        public static double Intersect = 1e-6;

        public static double Progress = 1e-13;

        // How far apart two bounding boxes may be and still count as touching.
        public static double BoundingBoxTightness = SnapPlateSeam;

        // Absolutely max size of a surface networks grid
        public static double MaxSize = 500;

        public static double MinAngleGrad = 5;

        // Used where isstraight applied.
        public static double ToleranceGrad = 0.1d;

        // used when inserting vertices, the position angle
        public static double AngleInsertVertex = 0.001;

        // Used when checking edges for splitting
        public static double AngleCurveDiscontinuity = 0.1;

        // Used as tolerance factor when comparing surfaces and on enclosed volume.
        // Also used in surface.IsInPlane
        public static double DotProductSnap = 0.001;

        // Added for improved intersection performance
        public static double AngleIncludeEdgeInEdgeList = 5;

        public static double MinPlateWidth = 2;//In meters

        /// <summary>
        /// Whether part of two surfaces is considered two surfaces, in stypes, this was checked before using the tolerance value of Snap
        /// </summary>
        public static double Symmetric = 2;//In meters

        /// <summary>
        /// The curve point reduction tolerance
        /// </summary>
        public static double CurvePointReductionTolerance = 5e-3;

        /// <summary>
        /// The repair nurbs tolerance
        /// </summary>
        public static double RepairNurbsTolerance = 1.5e-2;

        /// <summary>
        /// The FEA hull form snap.
        /// </summary>
        public static double FeaHullFormSnap = 1e-3;

        /// <summary>
        /// The FEA transverse plate bounding etc to.
        /// </summary>
        public static double FeaTransversePlateBoundingXTol = 1e-2;

        /// <summary>
        /// The FEA face minimum edge length.
        /// </summary>
        public static double FeaFaceMinimumEdgeLength = 5e-3;

        /// <summary>
        /// The FEA plate knuckle tolerance etc. The function is FindBoundedNoBreaksToSurface in SurfaceNetworkExtensions.
        /// It can be used directly, but to get the flow working it is advised to use FindBounded from the same class.
        /// FindBoundedNoBreaksToSurface is set to be used
        /// 
        /// </summary>
        public static double FeaPlateKnuckleTol = 5e-2;

        // Constants used in the FEA implementation of the Point3D class:
        public static int FeaCoordinateRoundUpDigit = 8;
        public static int FeaDefaultPointAccuracy = 5;
        public static int FeaRedefinePointAccuracy = 7;
        public static int FeaPlaneRoundupLevel = 6;

        // Tolerance used while joining frames to the plates with breaks
        public static double FeaCurvedSurfaceTol = 2e-7;
        
        public static double FeaJoinFacesNormalTol = 1e-6; // Standard epsilon

    }
}
