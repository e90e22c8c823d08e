using System;
using System.Collections.Concurrent;
using System.Linq;
using GALDALOR.Commons.SurfaceGeometry.Services.Helpers;

namespace GALDALOR.Commons.SurfaceGeometry.Services
{
    /// <summary>
    /// Receives the task that finished, so one handler can serve many tasks and switch on its
    /// GeometryAsyncType.
    /// </summary>
    public delegate void AsyncTaskCompleteHandler(IGeometryAsyncTask task);

    /// <summary>
    /// A task carries its own payload, type and completion flag; TaskData is untyped, so each
    /// consumer must cast it to what the job type expects.
    /// </summary>
    public interface IGeometryAsyncTask
    {
        /// <summary>
        /// TaskComplete event is raised when task is complete - with task type as arguement.
        /// </summary>
        event AsyncTaskCompleteHandler TaskComplete;
        /// <summary>
        /// Execute the Task complete notification
        /// </summary>
        void NotifyTaskComplete();
        /// <summary>
        /// Task data which will be used for processing
        /// </summary>
        object TaskData { get; set; }
        /// <summary>
        /// Type of the task which will be raised in the event notification
        /// </summary>
        EnumGeometryAsyncType GeometryAsyncType { get; set; }
        /// <summary>
        /// Indicates whether the task is complete, so that it can be removed from the task list
        /// </summary>
        bool IsComplete { get; set; }
    }

    /// <summary>
    /// Numbering starts at 1, so a default-initialised value of 0 matches no member and can mark an
    /// unset type.
    /// </summary>
    public enum EnumGeometryAsyncType
    {
        /// <summary>
        /// Triangularization
        /// </summary>
        Triangularization = 1,
        /// <summary>
        /// Sheet Topology Generation
        /// </summary>
        CreateSheetTopology = 2,
        /// <summary>
        /// Room Topology Generation
        /// </summary>
        CreateRoomTopology = 3,
        /// <summary>
        /// Progress of Belt/Bulkhead partitioning algorithm for geometric handling
        /// </summary>
        RunTestStitchFunction = 4,
        /// <summary>
        /// Room Volume Calculation
        /// </summary>
        CalculateCellVolume = 5,
        /// <summary>
        /// Display highlight Face for the faces which couldnt be identified for created room
        /// </summary>
        CreateTrimmedNurbsPatch = 6,
        /// <summary>
        /// Check acis model this model in offline
        /// </summary>
        CheckAcis = 7,
        /// <summary>
        /// Create topology from rooms.
        /// </summary>
        CreateTopologyFromRooms = 8
    }

    /// <summary>
    /// Enumeration of volume calculation methods
    /// </summary>
    public enum EnumVolumeCalculationMethod
    {
        /// <summary>
        /// Use sum of projected areas, perpendicular to each axis. Sign of calculated volumes depends upon normals of boundary faces.
        /// </summary>
        ProjectedArea = 0,

        /// <summary>
        /// Quick way to calculate volumes before making changes to acis faces. Uses acis query throws errors for nondeveloped surfaces.
        /// </summary>
        AcisSolid = 1,

        /// <summary>
        /// Ideal method to calculate volumes. Divides polyhedron into tetratriangles and sum up
        /// their volumes. Sign is always positive
        /// </summary>
        Tetrahedrons = 2,

        /// <summary>
        /// Compare above methods
        /// </summary>
        MethodComparison = 3,
    }
}
