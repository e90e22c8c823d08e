using System;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Options used when building the surface model overlay (mesh of curves, points and faces)
    /// </summary>
    public class SurfacePrepareOptions
    {

        /// <summary>
        /// Number of mesh lines in direction U
        /// </summary>
        public int MeshSizeU { get; internal set; }

        /// <summary>
        /// Number of mesh lines in direction V
        /// </summary>
        public int MeshSizeV { get; internal set; }

        /// <summary>
        /// If true, set an arbitrary boundary limit curve based on the mesh overlay
        /// </summary>
        public bool SetBoundary { get; internal set; }

        /// <summary>
        /// If true, all limit curves will be substituted with boundary limit curve based on overlay mesh
        /// </summary>
        public bool SetAllBoundary { get; internal set; }

        /// <summary>
        /// If true, cleanup the free edge limit curves that are embedded in other curves
        /// </summary>
        public bool CleanupEdges { get; set; }

        /// <summary>
        /// If true, find implicit intersections between surface and other planes and surfaces
        /// </summary>
        public bool FindImplicitIntersections { get; internal set; }

        /// <summary>
        /// If true the limit curves on a planar sufrace will be refitted to the NurbSurface
        /// </summary>
        public bool MapNurbsSurfaces { get; set; }

        /// <summary>
        /// If true, generate faceGeometry when creating the overview
        /// </summary>
        public bool GenerateFaceGeometry { get; internal set; }

        /// <summary>
        /// The tolerance angle (in degrees) to use when inserting vertices on curves. Set to 0 to disable
        /// </summary>
        public double? InsertVertexAngleTolerance { get; set; }

        public bool supressOutsideNormalWarning { get; set; }

        public bool AdjustFreeEdgeLimitCurves { get; set; }

        /// <summary>
        /// On by default; none of the constructors change it.
        /// </summary>
        public bool CleanupVertices { get; set; } = true;
        /// <summary>
        /// Determine whether to compute normals for a given CurveReference or not. Defaults to a 
        /// function that never computes normals
        /// </summary>
        public Func<CurveReference, bool> ComputeSurfaceNormalCurve { get; set; } = c => false;
        /// <summary>
        /// Used only by CreateCopy, which then sets the properties through the object initializer.
        /// </summary>
        private SurfacePrepareOptions()
        {
        }

        public SurfacePrepareOptions(int countU, int countV, bool setBoundary, bool cleanupEdges, bool findImplicitIntersections, bool generateFaceGeometry)
        {
            MeshSizeU = countU;
            MeshSizeV = countV;
            SetBoundary = setBoundary;
            // This constructor never replaces all limit curves with the mesh boundary.
            SetAllBoundary = false;
            CleanupEdges = cleanupEdges;
            FindImplicitIntersections = findImplicitIntersections;
            MapNurbsSurfaces = false;
            GenerateFaceGeometry = generateFaceGeometry;
        }

        /// <summary>
        /// The same as the six-argument constructor with GenerateFaceGeometry set to true.
        /// </summary>
        public SurfacePrepareOptions(int countU, int countV, bool setBoundary, bool cleanupEdges, bool findImplicitIntersections)
        {
            MeshSizeU = countU;
            MeshSizeV = countV;
            SetBoundary = setBoundary;
            SetAllBoundary = false;
            CleanupEdges = cleanupEdges;
            FindImplicitIntersections = findImplicitIntersections;
            MapNurbsSurfaces = false;
            GenerateFaceGeometry = true;
        }

        /// <summary>
        /// Turns on edge cleanup and face geometry, with implicit intersections off.
        /// </summary>
        public SurfacePrepareOptions(int countU, int countV, bool setBoundary, bool setAllBoundary)
        {
            MeshSizeU = countU;
            MeshSizeV = countV;
            SetBoundary = setBoundary;
            SetAllBoundary = setAllBoundary;
            CleanupEdges = true;
            FindImplicitIntersections = false;
            MapNurbsSurfaces = false;
            GenerateFaceGeometry = true;
        }

        internal SurfacePrepareOptions CreateCopy()
        {
            // supressOutsideNormalWarning, AdjustFreeEdgeLimitCurves, CleanupVertices and
            // ComputeSurfaceNormalCurve are not copied; the copy keeps their initial values, so
            // CleanupVertices is true and normals are never computed.
            return new SurfacePrepareOptions
            {
                MeshSizeU = MeshSizeU,
                MeshSizeV = MeshSizeV,
                SetBoundary = SetBoundary,
                SetAllBoundary = SetAllBoundary,
                CleanupEdges = CleanupEdges,
                FindImplicitIntersections = FindImplicitIntersections,
                MapNurbsSurfaces = MapNurbsSurfaces,
                GenerateFaceGeometry = GenerateFaceGeometry,
                InsertVertexAngleTolerance = InsertVertexAngleTolerance
            };
        }
    }
}
