/*
 * Runs geometry work on a pool of background worker threads: callers put tasks into a shared,
 * unordered bag and then poll each task's IsComplete flag, while the workers take tasks one at a
 * time. The tasks mesh surface patches, build trimmed NURBS patches, sheet and room solids,
 * compute cell volumes and run ACIS thread checks. Initialize starts a dedicated thread that owns
 * a SurfaceMesher and then starts the workers; Terminate sets DoTerminate, waits for every worker
 * to stop and then lets that thread dispose the mesher, and a lock keeps the two from overlapping.
 * Solid modelling steps share one static lock, so they run one at a time whichever thread calls
 * them. Cell volumes and centres of gravity come either from ACIS solids or from sums over
 * triangle meshes, using projected prisms or tetrahedra, and the first worker also forwards queued
 * data flow sources to DataFlowService in batches.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.GameshaWrapper;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SolidHandler;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Services.Acis;
using GALDALOR.Commons.SurfaceGeometry.Services.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Services.Triangle;
using Point3D = OBBEBEX.One.Geometry.Point3D;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Commons.SurfaceGeometry.Services
{

    /// <summary>
    /// One instance is published through the static Service property, and the static helpers below
    /// (CreateMeshSync, CalculateCellVolume, CreateTopologyFromRooms, RepairVolumesIfAcisFailed)
    /// reach the worker queue through it.
    /// </summary>
    public class GeometryAsyncService : IGeometryAsyncService, IGraphicsMeshGenerator
    {
        /// <summary>
        /// Shared work queue, filled by the AddTask helpers and the AddAndAwait methods and drained
        /// by every worker. ConcurrentBag gives no FIFO order, so queued tasks can run in any order
        /// and callers must not depend on submission order.
        /// </summary>
        private readonly ConcurrentBag<IGeometryAsyncTask> _tasks = new ConcurrentBag<IGeometryAsyncTask>();
        /// <summary>
        /// Data flow sources waiting to be pushed to DataFlowService. Only the worker at index 0 of
        /// _workers drains this bag, taking up to 2000 sources per loop pass.
        /// </summary>
        private readonly ConcurrentBag<IDataFlowSource> _tasksReadyForUpdate = new ConcurrentBag<IDataFlowSource>();
        /// <summary>
        /// Filled by Initialize and cleared by Terminate, both under _mesherLifecycleLock.
        /// worker_DoWork reads it to find the first worker, and the meshing wait reads each
        /// worker's CurrentTask from it.
        /// </summary>
        private readonly List<BackgroundWorker> _workers = new List<BackgroundWorker>();

        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// _mesher is created and disposed only on _mesherThread. _mesherReady lets Initialize
        /// block until the mesher exists, and _disposeMesherRequested keeps that thread parked
        /// until Terminate asks it to dispose the mesher.
        /// </summary>
        private SurfaceMesher _mesher;
        private Thread _mesherThread;
        private readonly ManualResetEventSlim _mesherReady = new ManualResetEventSlim(false);
        private readonly ManualResetEventSlim _disposeMesherRequested = new ManualResetEventSlim(false);
        /// <summary>
        /// Serializes Initialize and Terminate, so a restart cannot interleave with a shutdown of
        /// the same instance.
        /// </summary>
        private readonly object _mesherLifecycleLock = new object();

        /// <summary>
        /// ThreadStatic, so each thread has its own copy; worker_DoWork sets it to true on worker
        /// threads only, which lets CreateTopologyFromRooms tell whether it is already running on a
        /// worker.
        /// </summary>
        [ThreadStatic] private static bool _isAcisWorkerThread;
        private AppDomain _appDomain;
        private GeometryAsyncServiceClientCallbacks _geometryAsyncServiceClientCallbacks;

        public static bool AllowAsyncPatchMeshing { get; } = true;
        /// <summary>
        /// Nesting counter for graphics update suspension. Each BeginSuspendGraphicsUpdate needs a
        /// matching EndSuspendGraphicsUpdate, and any positive value blocks data flow updates
        /// through CanUpdate. Example: two Begin calls and one End call leave the counter at 1, so
        /// updates stay suspended.
        /// </summary>
        private int suspensionCounter;

        /// <summary>
        /// Set by InstallAsCurrentService. CreateMeshSync, RepairVolumesIfAcisFailed and the
        /// AcisSolid volume path dereference it, so those need a service installed.
        /// </summary>
        public static GeometryAsyncService Service { get; set; }
        /// <summary>
        /// Read only by Initialize, so a change takes effect the next time the workers are started
        /// after a Terminate.
        /// </summary>
        public int NumWorkers { get; set; }
        /// <summary>
        /// Shared stop flag, polled by every worker loop and every wait loop. Once it is true,
        /// waiters return even if their tasks never completed. Initialize resets it to false.
        /// </summary>
        public bool DoTerminate { get; set; }

        public AppDomain AppDomain
        {
            get => _appDomain;
            set => _appDomain = value;
        }

        public GeometryAsyncServiceClientCallbacks GeometryAsyncServiceClientCallbacks
        {
            get => _geometryAsyncServiceClientCallbacks;
            set => _geometryAsyncServiceClientCallbacks = value;
        }
        public bool IsGraphicsUpdateSuspended => suspensionCounter > 0;

        /// <summary>
        /// Interlocked keeps the counter exact when several threads begin or end a suspension at
        /// the same time.
        /// </summary>
        public void BeginSuspendGraphicsUpdate()
        {
            Interlocked.Add(ref suspensionCounter, 1);
        }
        public void EndSuspendGraphicsUpdate()
        {
            Interlocked.Add(ref suspensionCounter, -1);
        }

        /// <summary>
        /// Starts the mesher thread, blocks until that thread has created the SurfaceMesher, and
        /// only then starts NumWorkers workers. If the mesher thread is still alive the call
        /// returns at once, so repeated calls do not add more workers.
        /// </summary>
        public void Initialize()
        {
            lock (_mesherLifecycleLock)
            {
                if (_mesherThread != null && _mesherThread.IsAlive)
                {
                    return;
                }

                // Resetting the flag and both events makes a restart after Terminate behave like a
                // first start. Without the resets, new workers would leave their loops at once and
                // the new mesher thread would dispose its mesher immediately.
                DoTerminate = false;
                _disposeMesherRequested.Reset();
                _mesherReady.Reset();

                // A background thread does not keep the process alive. This thread only creates
                // the mesher and then waits for the dispose request.
                _mesherThread = new Thread(MesherThreadProc)
                {
                    IsBackground = true,
                    Name = "GeometryAsyncService.Mesher",
                };
                _mesherThread.Start();

                // Blocks the caller until MesherThreadProc has created the mesher and set
                // _mesherReady.
                _mesherReady.Wait();

                for (var i = 0; i < NumWorkers; i++)
                {
                    // RunWorkerAsync runs worker_DoWork on a thread pool thread. That loop keeps
                    // the thread busy until DoTerminate is set.
                    var bw = new GeometryWorker();
                    bw.DoWork += worker_DoWork;
                    _workers.Add(bw);
                    bw.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Owns the SurfaceMesher for its whole lifetime: it creates the mesher, signals readiness,
        /// then sleeps on _disposeMesherRequested until Terminate sets it. As a result, creation
        /// and disposal both happen on this one thread.
        /// </summary>
        private void MesherThreadProc()
        {
            _mesher = new SurfaceMesher();
            _mesherReady.Set();

            _disposeMesherRequested.Wait();
            // Errors during disposal are swallowed, so the field is still cleared and Terminate's
            // Join returns.
            try
            {
                _mesher.Dispose();
            }
            catch
            {
            }

            _mesher = null;
        }

        /// <summary>
        /// A different previous service is terminated first. The new one is then initialized, which
        /// does nothing if it is already running, and only then published, so Service never points
        /// at an instance whose workers were not started. A null argument is ignored and leaves the
        /// current service in place.
        /// </summary>
        public static void InstallAsCurrentService(GeometryAsyncService service)
        {
            if (service == null)
                return;

            var previous = Service;
            if (!ReferenceEquals(previous, service))
                previous?.Terminate();

            service.Initialize();
            Service = service;
        }

        /// <summary>
        /// Prepares the thread for the mesher and marks it as a worker, then repeatedly takes one
        /// task and runs it, sleeping 100 ms when the bag is empty. It leaves the loop only when
        /// DoTerminate is set, after finishing the task in hand. It then releases the thread's
        /// mesher state and sets IsTerminated, which Terminate polls.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            var worker = sender as GeometryWorker;
            SurfaceMesher.InitializeThread();
            _isAcisWorkerThread = true;
            while (!DoTerminate)
            {
                // A task taken with null TaskData is removed from the bag but never completed. For
                // that reason, tasks that need no real input are still given a non-null TaskData
                // object.
                if (_tasks.TryTake(out var task) && task.TaskData != null)
                {
                    try
                    {
                        ProcessTask(worker, task);
                    }
                    catch (Exception ex)
                    {
                        // Any exception from a task is logged, and the task is forced to complete.
                        // This releases callers that poll IsComplete instead of leaving them to
                        // wait for DoTerminate.
                        LogService.Error(ex, false, false);
                        if (!task.IsComplete)
                        {
                            task.IsComplete = true;
                            task.NotifyTaskComplete();
                        }
                        if (worker != null)
                            worker.CurrentTask = null;
                    }
                }
                else
                {
                    Thread.Sleep(100);
                }

                // Only the first worker in _workers submits data flow batches. It checks after
                // every task and after every idle sleep, so at most one batch goes out per pass of
                // its loop.
                if (_workers.IndexOf(worker) == 0)
                {
                    if (CanUpdate)
                    {
                        RunDataFlowUpdate();
                    }
                }
            }

            // Runs on the same thread that called InitializeThread, which is why it sits after the
            // loop rather than in Terminate.
            SurfaceMesher.TerminateThread();

            if (worker != null)
            {
                worker.IsTerminated = true;
            }

        }

        /// <summary>
        /// Dispatches on GeometryAsyncType and keeps the task in the worker's CurrentTask while it
        /// runs; IsTriangularizationTaskRunningOrPending reads that property. Each listed case
        /// marks the task complete and notifies. Exceptions propagate to worker_DoWork, which
        /// completes the task there.
        /// </summary>
        private void ProcessTask(GeometryWorker worker, IGeometryAsyncTask task)
        {
            if (worker != null)
                worker.CurrentTask = task;

            switch (task.GeometryAsyncType)
            {
                case EnumGeometryAsyncType.Triangularization:
                    {
                        var surfaceTrimmedPatch = task.TaskData as SurfaceTrimmedPatch;
                        if (surfaceTrimmedPatch != null)
                        {
                            // The tessellator is chosen per task by comparing
                            // DisplayOptions.TessellatorType with the description string of
                            // TessellatorTypeEnum.Triangle. Any other setting uses
                            // TriangleMeshHelper through Triangulate.
                            if (DisplayOptions.TessellatorType == TessellatorTypeEnum.Triangle.GetDescription())
                                GALDALOR.Commons.SurfaceGeometry.Services.Triangle.Triangle.Tessellate(surfaceTrimmedPatch);
                            else
                                Triangulate(surfaceTrimmedPatch);
                        }
                        else
                        {
                            var surfacePlanePatch = task.TaskData as SurfacePlanePatch;
                            if (surfacePlanePatch != null)
                            {
                                if (DisplayOptions.TessellatorType == TessellatorTypeEnum.Triangle.GetDescription())
                                    GALDALOR.Commons.SurfaceGeometry.Services.Triangle.Triangle.Tessellate(surfacePlanePatch);
                                else
                                    Triangulate(surfacePlanePatch);
                            }
                        }

                        task.IsComplete = true;

                        task.NotifyTaskComplete();
                    }
                    break;
                case EnumGeometryAsyncType.CreateTrimmedNurbsPatch:
                    {
                        // Only a CreateSurfaceTrimmedPatch payload is processed, but the task
                        // completes in either case.
                        var createSurfaceTrimmedPatch = task.TaskData as CreateSurfaceTrimmedPatch;
                        if (createSurfaceTrimmedPatch != null)
                        {
                            CreateNurbsPatchTask(createSurfaceTrimmedPatch);
                        }

                        task.IsComplete = true;
                        task.NotifyTaskComplete();
                    }
                    break;
                case EnumGeometryAsyncType.CreateSheetTopology:
                    {
                        // CreateSheetTopology logs and swallows its own exceptions, so this case
                        // completes even when the topology could not be built.
                        CreateSheetTopology(task.TaskData as RefTopology);
                        task.IsComplete = true;

                        task.NotifyTaskComplete();
                    }
                    break;
                case EnumGeometryAsyncType.CreateRoomTopology:
                    {
                        CreateRoomTopology(task.TaskData as RefCellTopology);
                        task.IsComplete = true;

                        task.NotifyTaskComplete();
                    }
                    break;
                case EnumGeometryAsyncType.RunTestStitchFunction:
                    {
                        RunTestStitchFunction();
                        task.IsComplete = true;

                        task.NotifyTaskComplete();
                    }
                    break;
                case EnumGeometryAsyncType.CalculateCellVolume:
                    {
                        // Accepts either a whole RefCellTopology, whose cells are then computed
                        // one after another on this worker, or a single RefCell3D, as queued by
                        // AddCalculateCellsVolumeTasks.
                        var refCellTopology = task.TaskData as RefCellTopology;
                        if (refCellTopology != null)
                        {
                            CalculateCellVolume_Acis(refCellTopology);
                        }

                        var refCell = task.TaskData as RefCell3D;
                        if (refCell != null)
                        {
                            CalculateCellVolumeAcis(refCell);
                        }

                        task.IsComplete = true;
                        task.NotifyTaskComplete();
                    }
                    break;
                case EnumGeometryAsyncType.CheckAcis:
                    {
                        SurfaceMesher.CheckAcisThread();
                        task.IsComplete = true;

                        task.NotifyTaskComplete();
                    }
                    break;
                case EnumGeometryAsyncType.CreateTopologyFromRooms:
                    {
                        // The waiting caller in CreateTopologyFromRooms polls IsComplete and then
                        // rethrows the captured error with its original stack. Completion is
                        // therefore set after the error is stored.
                        var taskData = task.TaskData as CreateTopologyFromRoomsTaskData;
                        if (taskData != null)
                        {
                            try
                            {
                                CreateTopologyFromRoomsCore(
                                    taskData.Rooms,
                                    taskData.Topology,
                                    taskData.SurfaceHelper);
                            }
                            catch (Exception ex)
                            {
                                // The exception is captured for the waiting caller and not thrown
                                // here. Throwing would not reach the caller.
                                taskData.Error = ExceptionDispatchInfo.Capture(ex);
                            }
                        }
                        task.IsComplete = true;
                        task.NotifyTaskComplete();
                    }
                    break;

                default:
                    break;
            }
            if (worker != null)
                worker.CurrentTask = null;
        }

        /// <summary>
        /// Defaults to 8 workers. No threads start until Initialize is called.
        /// </summary>
        public GeometryAsyncService()
        {
            DoTerminate = false;

            NumWorkers = 8;
        }

        public GeometryAsyncService(int numberOfWorkers)
        {
            NumWorkers = numberOfWorkers;
        }

        /// <summary>
        /// Subscribing to ApplicationExitingMessage lets the workers and the mesher thread be
        /// stopped when the application exits, unless the exit is cancelled.
        /// </summary>
        public GeometryAsyncService(IEventAggregator eventAggregator) : this()
        {
            _eventAggregator = eventAggregator;
            SubscribeForApplicationExiting();
        }

        private void SubscribeForApplicationExiting()
        {
            _eventAggregator?.Subscribe<ApplicationExitingMessage>(HandleApplicationExiting);
        }

        public GeometryAsyncService(IEventAggregator eventAggregator, int numberOfWorkers) : this(numberOfWorkers)
        {
            _eventAggregator = eventAggregator;
            SubscribeForApplicationExiting();
        }

        ~GeometryAsyncService()
        {
        }

        /// <summary>
        /// Wraps a trimmed patch in an incomplete Triangularization task and queues it. The
        /// returned task is what the CreateGraphicsMesh methods poll.
        /// </summary>
        private IGeometryAsyncTask AddTask(SurfaceTrimmedPatch trimmedPatch)
        {
            var task = new GeometryAsyncTask
            {
                IsComplete = false,
                GeometryAsyncType = EnumGeometryAsyncType.Triangularization,
                TaskData = trimmedPatch
            };

            _tasks.Add(task);

            return task;
        }

        /// <summary>
        /// Same pattern for NURBS patch creation; CreateTrimmedNurbsPatch polls the returned task.
        /// </summary>
        private IGeometryAsyncTask AddTask(CreateSurfaceTrimmedPatch createPatch)
        {
            var task = new GeometryAsyncTask
            {
                IsComplete = false,
                GeometryAsyncType = EnumGeometryAsyncType.CreateTrimmedNurbsPatch,
                TaskData = createPatch
            };

            _tasks.Add(task);

            return task;
        }

        /// <summary>
        /// A plane patch gets the same Triangularization type, and ProcessTask tells the two patch
        /// kinds apart by their runtime type.
        /// </summary>
        private IGeometryAsyncTask AddTask(SurfacePlanePatch trimmedPatch)
        {
            var task = new GeometryAsyncTask
            {
                IsComplete = false,
                GeometryAsyncType = EnumGeometryAsyncType.Triangularization,
                TaskData = trimmedPatch
            };

            _tasks.Add(task);

            return task;
        }

        /// <summary>
        /// Duplicates are not filtered, because ConcurrentBag accepts the same object any number of
        /// times.
        /// </summary>
        public void AddUpdate(IDataFlowSource source)
        {
            _tasksReadyForUpdate.Add(source);
        }

        /// <summary>
        /// True only when something is queued, a DataFlowService exists and is neither suspended
        /// nor inside an update scope, and this service's graphics updates are not suspended.
        /// </summary>
        private bool CanUpdate => _tasksReadyForUpdate.Count > 0 && DataFlowService.Service != null && !DataFlowService.Service.IsSuspended && !DataFlowService.Service.IsInUpdateScope && !IsGraphicsUpdateSuspended;

        /// <summary>
        /// Takes at most 2000 sources and hands them to DataFlowService.UpdateAsync under the name
        /// "Geometry". Example: 4500 queued sources go out as 2000, 2000 and 500 over three loop
        /// passes. Sources added during the take may join this batch or wait for the next one.
        /// </summary>
        private void RunDataFlowUpdate()
        {
            // The count is read once. TryTake can still fail if the bag runs dry, which ends the
            // loop early with fewer items.
            var nodesToLookup = Math.Min(_tasksReadyForUpdate.Count, 2000);
            var lookedup = 0;

            var items = new List<IDataFlowSource>(nodesToLookup);

            while (lookedup < nodesToLookup && _tasksReadyForUpdate.TryTake(out var source))
            {
                items.Add(source);
                lookedup += 1;
            }

            DataFlowService.Service.UpdateAsync("Geometry", items);
        }


        /// <summary>
        /// Sets DoTerminate, then checks every 10 ms until each GeometryWorker reports
        /// IsTerminated, which happens only after its current task has finished. It then clears the
        /// worker list, has the mesher thread dispose the mesher, and waits for that thread with
        /// Join. Holding the lifecycle lock throughout keeps Initialize from starting threads in
        /// between.
        /// </summary>
        public void Terminate()
        {
            lock (_mesherLifecycleLock)
            {
                DoTerminate = true;
                var noMore = false;
                while (!noMore)
                {
                    Thread.Sleep(10);

                    var someNotTerminated = false;
                    foreach (var bw in _workers)
                    {
                        var gw = bw as GeometryWorker;
                        if (gw != null && !gw.IsTerminated)
                        {
                            someNotTerminated = true;
                        }
                    }
                    if (!someNotTerminated)
                        noMore = true;
                }
                _workers.Clear();

                // The field is null before any Initialize and after a previous Terminate, so a
                // second Terminate skips the dispose and the join.
                if (_mesherThread != null)
                {
                    _disposeMesherRequested.Set();
                    _mesherThread.Join();
                    _mesherThread = null;
                }
            }
        }

        /// <summary>
        /// Only meshes a plane patch that has a simple mesh or no mesh. A 2D projection is
        /// required; without one the face name is logged and the patch is left unmeshed.
        /// </summary>
        private static void Triangulate(SurfacePlanePatch patch)
        {
            if (!patch.HasSimpleOrNoMesh()) return;
            
            if (patch.Projection2D != null)
            {
                TriangleMeshHelper.CreateTriangleMesh(patch);
            }
            else
            {
                LogService.Error("Not a valid surface plane patch detected for Face" + patch.Face.Name, true, false);
            }
        }

        private static void Triangulate(SurfaceTrimmedPatch patch)
        {
            TriangleMeshHelper.CreateTriangleMesh(patch);
        }

        /// <summary>
        /// Builds a trimmed NURBS patch only when both knot vectors and the control point array are
        /// non-empty. It projects each boundary edge loop onto the patch and then creates the mesh,
        /// and the using block disposes the patch afterwards. Failures are only written to the
        /// console, so the task still completes normally without a mesh.
        /// </summary>
        private static void CreateNurbsPatchTask(CreateSurfaceTrimmedPatch createPatch)
        {
            try
            {
                SurfaceTrimmedPatch surfaceTrimmedPatch = createPatch.SurfacePatch;
                if (surfaceTrimmedPatch.KnotU.Length > 0 && surfaceTrimmedPatch.KnotV.Length > 0 && surfaceTrimmedPatch.ControlPoints.Length > 0)
                {
                    using (TrimmedNurbsPatch nurbsPatch = new TrimmedNurbsPatch(createPatch))
                    {
                        nurbsPatch.Create(true,
                            surfaceTrimmedPatch.DegreeU,
                            surfaceTrimmedPatch.DegreeV,
                            surfaceTrimmedPatch.KnotU,
                            surfaceTrimmedPatch.KnotV,
                            surfaceTrimmedPatch.Weights,
                            surfaceTrimmedPatch.ControlPoints);

                        foreach (var w in createPatch.Boundaries)
                        {
                            nurbsPatch.ProjectEdgeLoop(w);
                        }

                        nurbsPatch.CreateMesh();
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Failed to create graphics mesh for surface! - " + e.Message);
            }
        }

        /// <summary>
        /// Runs inline when no service is installed, or when the caller is already on a worker
        /// thread, so a worker never waits on a task that only workers can run. Otherwise it queues
        /// the work and polls every 1 ms. An exception from the work is rethrown here with its
        /// original stack. If the service terminates first, the method returns with no error and
        /// possibly no result.
        /// </summary>
        public static void CreateTopologyFromRooms(
            List<Room> rooms,
            RefCellTopology topology,
            CompartmentSurfacesHelper surfaceHelper)
        {
            var service = Service;
            if (service == null)
            {
                CreateTopologyFromRoomsCore(rooms, topology, surfaceHelper);
                return;
            }

            if (_isAcisWorkerThread)
            {
                CreateTopologyFromRoomsCore(rooms, topology, surfaceHelper);
                return;
            }

            var taskData = new CreateTopologyFromRoomsTaskData(rooms, topology, surfaceHelper);
            var task = new GeometryAsyncTask
            {
                IsComplete = false,
                GeometryAsyncType = EnumGeometryAsyncType.CreateTopologyFromRooms,
                TaskData = taskData
            };

            service._tasks.Add(task);
            while (!task.IsComplete && !service.DoTerminate)
            {
                Thread.Sleep(1);
            }
            taskData.Error?.Throw();
        }

        /// <summary>
        /// Static lock held by room topology, topology-from-rooms, ACIS cell volume, sheet topology
        /// and test stitch work. Only one of these runs at a time across all workers and inline
        /// callers.
        /// </summary>
        private static readonly object AcisModelingLock = new object();

        /// <summary>
        /// Carries the inputs of a queued CreateTopologyFromRooms call to a worker and carries a
        /// captured exception back to the waiting caller.
        /// </summary>
        private sealed class CreateTopologyFromRoomsTaskData
        {
            public CreateTopologyFromRoomsTaskData(
                List<Room> rooms,
                RefCellTopology topology,
                CompartmentSurfacesHelper surfaceHelper)
            {
                Rooms = rooms;
                Topology = topology;
                SurfaceHelper = surfaceHelper;
            }

            public List<Room> Rooms { get; }
            public RefCellTopology Topology { get; }
            public CompartmentSurfacesHelper SurfaceHelper { get; }
            public ExceptionDispatchInfo Error { get; set; }
        }

        /// <summary>
        /// Holds AcisModelingLock for the whole build, whether it is called inline or from a queued
        /// task.
        /// </summary>
        private static void CreateTopologyFromRoomsCore(
            List<Room> rooms,
            RefCellTopology topology,
            CompartmentSurfacesHelper surfaceHelper)
        {
            lock (AcisModelingLock)
            {
                CreateTopologyFromRoomsImpl(rooms, topology, surfaceHelper);
            }
        }

        /// <summary>
        /// Builds one solid per room from the first cell of the room's topology, applies each
        /// room's reflection and manipulations, unites all rooms into the first one and updates the
        /// surface limit name attributes. It changes its inputs: surfaceHelper.allCurves gains
        /// curves, vertex points may be snapped, each room's SolidId is set, and rooms shrinks to
        /// its first element when it held more than one.
        /// </summary>
        private static void CreateTopologyFromRoomsImpl(
            List<Room> rooms,
            RefCellTopology topology,
            CompartmentSurfacesHelper surfaceHelper)
        {
            var solidHandler = new SolidHandler.SolidHandler();
            solidHandler.CreateSolid();
            solidHandler.CellTopology = topology;

            // Collects each distinct CurveReference from the first cell of every room into the
            // shared surfaceHelper.allCurves list; the trailing break limits each room to its
            // first cell. Contains is a linear search, so this step grows quadratically with the
            // number of curves.
            foreach (var room in rooms)
            {
                foreach (var cell in room.Topology.Cells)
                {
                    foreach (var coFace in cell.Faces)
                    {
                        foreach (var refEdge in coFace.Face.RefEdges)
                        {
                            foreach (var edge in refEdge.Edges)
                            {
                                if (!surfaceHelper.allCurves.Contains(edge.CurveReference))
                                {
                                    surfaceHelper.allCurves.Add(edge.CurveReference);
                                }
                            }
                        }
                    }
                    break;
                }
            }

            solidHandler.CurveList = surfaceHelper.allCurves;

            // Snapping runs after the curve list is set and before any face is added to the solid,
            // so the faces are built from the snapped points.
            SnapVerticesInRoomTopology(rooms);

            foreach (var room in rooms)
            {
                foreach (var cell in room.Topology.Cells)
                {
                    foreach (var coFace in cell.Faces)
                    {
                        // When a coface spans several faces, the surface name of the last one
                        // wins. An empty face list leaves the name empty.
                        var refSurfaceName = string.Empty;
                        foreach (var refFace in coFace.Face.Faces)
                        {
                            refSurfaceName = refFace.Surface.Name;
                        }

                        var surfaceName = refSurfaceName;

                        // A trailing "SO" is stripped from the name used in the mappings and in
                        // AddRefFaceToSolid, while restrictions are still looked up with the full
                        // name. Example: "Deck3SO" is passed on as "Deck3".
                        if (refSurfaceName.EndsWith("SO"))
                        {
                            surfaceName = refSurfaceName.Remove(refSurfaceName.Length - 2);
                        }

                        var restrictionList = room.GetLimitRestrictions(refSurfaceName);

                        // Faces[0] is read here, so each coface's face needs at least one
                        // underlying face.
                        RemoveRestrictionsInFacePlane(restrictionList, coFace.Face.Faces[0]);

                        var restrictionStringMap = new List<string>();

                        foreach (var restriction in restrictionList)
                        {
                            // Each mapping has five comma-separated fields: room name, surface
                            // name, restriction as int, restriction plane as int, and 0. Example:
                            // room "R1", surface "Deck3", restriction 2 and plane 1 give
                            // "R1,Deck3,2,1,0". The parser at the end of this method expects
                            // exactly five fields, so a comma inside a name shifts the fields.
                            var roomMapping = room.Name + "," + surfaceName + "," + ((int)restriction.Restriction).ToString() + "," + ((int)restriction.RestrictionPlane).ToString() + "," + "0";
                            restrictionStringMap.Add(roomMapping);                            
                        }

                        solidHandler.AddRefFaceToSolid(coFace, restrictionStringMap, surfaceName);
                    }

                    // StitchSolid returns the id of the new solid. It is stored on the room so
                    // that the later reflect, boolean and attribute steps can address that solid.
                    room.SolidId = solidHandler.StitchSolid(room.Name);

                    break;
                }
            }

            // The room's own reflection is applied first, then its manipulations in list order.
            // Each manipulation is handled by the first of its flags that is set, checked in the
            // order reduction, add, reflected, symmetric.
            foreach (var room in rooms)
            {
                foreach (var cell in room.Topology.Cells)
                {
                    if (room.IsReflected)
                    {
                        solidHandler.Reflect(room.SolidId);
                    }

                    foreach (var roomManip in room.RoomManipulations)
                    {
                        if (roomManip.IsReduction)
                        {
                            solidHandler.Subtract(room.SolidId, roomManip.SolidId, roomManip.IsTemporary);
                        }
                        else if (roomManip.IsAdd)
                        {
                            solidHandler.Union(room.SolidId, roomManip.SolidId, false);
                        }
                        else if (roomManip.IsReflected)
                        {
                            solidHandler.Reflect(room.SolidId);
                        }
                        else if (roomManip.IsSymmetric)
                        {
                            solidHandler.Mirror(room.SolidId);
                        }
                    }
                    break;
                }
            }

            // Every other room is united into the first room's solid, passing true as the third
            // argument here while manipulation unions pass false. The caller's list is then
            // reduced to the first room. Example: rooms A, B and C become one solid held by A, and
            // rooms then contains only A.
            if (rooms.Count > 1)
            {
                var room1 = rooms[0];
                for (var i = 1; i < rooms.Count; i++)
                {
                    var room2 = rooms[i];
                    solidHandler.Union(room1.SolidId, room2.SolidId, true);
                }

                rooms.Clear();
                rooms.Add(room1);
            }

            // After a merge, this runs only for the room that remains.
            foreach (var room in rooms)
            {
                solidHandler.UpdateSurfaceLimitNameAttributes(room.SolidId, surfaceHelper);
            }

            // Reads back the limit strings stored in the helper for each room and cell face and
            // skips concave faces. Each five-field string is split into surface name,
            // GeometryRestrictions and EnumIntersectPlane, and the restrictions are grouped by
            // surface name. Strings without exactly five fields are ignored, and a non-numeric
            // field makes int.Parse throw.
            foreach (var roomOnSurface in surfaceHelper.GetDictionary())
            {
                foreach (var cellFace in roomOnSurface.Value)
                {
                    var attribList = cellFace.Value;

                    if (attribList.IsConcave == false)
                    {
                        var limitNameRestrictions = new Dictionary<string, List<LimitRestriction>>();

                        foreach (var limit in attribList.limits)
                        {
                            char[] delim = { ',' };
                            var splitLimits = limit.Split(delim);

                            if (splitLimits.Length == 5)
                            {
                                var surfaceName = splitLimits[1];

                                GeometryRestrictions restriction = (GeometryRestrictions)int.Parse(splitLimits[2]);
                                var restrictionPlane = (EnumIntersectPlane)int.Parse(splitLimits[3]);

                                var limitRestriction = new LimitRestriction(restriction, restrictionPlane);

                                if (!limitNameRestrictions.ContainsKey(surfaceName))
                                {
                                    limitNameRestrictions.Add(surfaceName, new List<LimitRestriction> { limitRestriction });
                                }
                                else
                                {
                                    limitNameRestrictions[surfaceName].Add(limitRestriction);
                                }
                            }                            
                        }
                    }
                }                
            }
        }

        /// <summary>
        /// Makes two passes over all cofaces. The first pass handles coedges whose surface edge
        /// starts at an unreferenced vertex (RefId -1) and gives each one the first edge of its
        /// reference edge that has both ends referenced. The second pass moves nearly coincident
        /// vertices of later rooms onto vertices of earlier rooms, then copies the vertex positions
        /// onto the ends of each coedge's surface edge.
        /// </summary>
        private static void SnapVerticesInRoomTopology(List<Room> rooms)
        {
            //Fix edges with only one vertex
            foreach (var room in rooms)
            {
                foreach (var cell in room.Topology.Cells)
                {
                    foreach (var coFace in cell.Faces)
                    {
                        foreach (var coEdge in coFace.Face.Boundary.CoEdges)
                        {
                            if (coEdge.SurfaceEdge != null && coEdge.SurfaceEdge.Start.RefId == -1)
                            {
                                foreach (var edge in coEdge.Edge.Edges)
                                {
                                    if (edge.Start.RefId > -1 && edge.End.RefId > -1)
                                    {
                                        coEdge.SurfaceEdge = edge;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //Careful with multiple edges from differnt rooms.
            var snappedVertexList = new List<Vertex>();

            // snappedVertexList holds both the source vertices already compared and the neighbour
            // vertices already moved, so a moved vertex is never moved again or used as a source.
            // Its lookups are linear, so cost grows quadratically with the vertex count.
            for (var i = 0; i < rooms.Count; i++)
            {
                foreach (var cell in rooms[i].Topology.Cells)
                {
                    foreach (var coFace in cell.Faces)
                    {
                        foreach (var coEdge in coFace.Face.Boundary.CoEdges)
                        {
                            if (!snappedVertexList.Contains(coEdge.Start.Vertex))
                            {
                                snappedVertexList.Add(coEdge.Start.Vertex);

                                // Only rooms after i are searched, so vertices of earlier rooms
                                // stay fixed and later rooms are pulled onto them.
                                for (var j = i + 1; j < rooms.Count; j++)
                                {
                                    var neighbourRoom = rooms[j];
                                    var vertexSnapped = false;
                                    foreach (var neighborCell in neighbourRoom.Topology.Cells)
                                    {
                                        foreach (var neighborCoFace in neighborCell.Faces)
                                        {
                                            foreach (var neighborCoEdge in neighborCoFace.Face.Boundary.CoEdges)
                                            {
                                                if (!snappedVertexList.Contains(neighborCoEdge.Start.Vertex))
                                                {
                                                    var dist = neighborCoEdge.Start.Vertex.Point.DistanceToSquared(coEdge.Start.Vertex.Point);
                                                    // Squared-distance window: above 1e-16 (a distance
                                                    // above 1e-8) and below 1e-7 (a distance below about
                                                    // 3.2e-4). Points closer than that are left as they
                                                    // are, and points farther apart are not snapped.
                                                    // Example: a gap of 1e-4 gives a squared distance of
                                                    // 1e-8, so that vertex is snapped.
                                                    if (dist < 1e-07 && dist > 1e-16)
                                                    {
                                                        neighborCoEdge.Start.Vertex.Point.X = coEdge.Start.Vertex.Point.X;
                                                        neighborCoEdge.Start.Vertex.Point.Y = coEdge.Start.Vertex.Point.Y;
                                                        neighborCoEdge.Start.Vertex.Point.Z = coEdge.Start.Vertex.Point.Z;
                                                        snappedVertexList.Add(neighborCoEdge.Start.Vertex);
                                                        vertexSnapped = true;
                                                        // At most one vertex of each neighbour room is moved
                                                        // per source vertex. This break and the
                                                        // vertexSnapped checks below leave the coface and
                                                        // cell loops for that room.
                                                        break;
                                                    }
                                                }
                                                if (!snappedVertexList.Contains(neighborCoEdge.End.Vertex))
                                                {
                                                    var dist = neighborCoEdge.End.Vertex.Point.DistanceToSquared(coEdge.Start.Vertex.Point);
                                                    if (dist < 1e-07 && dist > 1e-16)
                                                    {
                                                        neighborCoEdge.End.Vertex.Point.X = coEdge.Start.Vertex.Point.X;
                                                        neighborCoEdge.End.Vertex.Point.Y = coEdge.Start.Vertex.Point.Y;
                                                        neighborCoEdge.End.Vertex.Point.Z = coEdge.Start.Vertex.Point.Z;
                                                        snappedVertexList.Add(neighborCoEdge.End.Vertex);
                                                        vertexSnapped = true;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (vertexSnapped)
                                            {
                                                break;
                                            }
                                        }
                                        if (vertexSnapped)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            // Runs for every coedge, snapped or not, so the surface edge ends
                            // always match the current vertex points. It requires
                            // coEdge.SurfaceEdge to be non-null.
                            UpdateCoEdgeSurfaceEdgeVertex(coEdge, coEdge.Start.Vertex, coEdge.Start.Vertex.Point);
                            UpdateCoEdgeSurfaceEdgeVertex(coEdge, coEdge.End.Vertex, coEdge.End.Vertex.Point);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies point onto the surface edge end that matches vertex, taking coedge direction into
        /// account. The coedge start maps to the surface edge start, or to its end when Reverse is
        /// set; any other vertex is treated as the coedge end and maps the opposite way.
        /// Coordinates are written one by one into the existing point objects.
        /// </summary>
        private static void UpdateCoEdgeSurfaceEdgeVertex(RefCoEdge coEdge, Vertex vertex, CurvePoint point)
        {
            if (coEdge.Start.Vertex == vertex)
            {
                if (coEdge.Reverse)
                {
                    coEdge.SurfaceEdge.End.Point.X = point.X;
                    coEdge.SurfaceEdge.End.Point.Y = point.Y;
                    coEdge.SurfaceEdge.End.Point.Z = point.Z;
                }
                else
                {
                    coEdge.SurfaceEdge.Start.Point.X = point.X;
                    coEdge.SurfaceEdge.Start.Point.Y = point.Y;
                    coEdge.SurfaceEdge.Start.Point.Z = point.Z;
                }
            }
            else
            {
                if (coEdge.Reverse)
                {
                    coEdge.SurfaceEdge.Start.Point.X = point.X;
                    coEdge.SurfaceEdge.Start.Point.Y = point.Y;
                    coEdge.SurfaceEdge.Start.Point.Z = point.Z;
                }
                else
                {
                    coEdge.SurfaceEdge.End.Point.X = point.X;
                    coEdge.SurfaceEdge.End.Point.Y = point.Y;
                    coEdge.SurfaceEdge.End.Point.Z = point.Z;
                }
            }
        }

        /// <summary>
        /// Drops restrictions whose intersection plane lies in the plane of the face, but only when
        /// the list has at least two restrictions on different planes. X restrictions test the face
        /// normal against the x axis and Y restrictions against y. Z restrictions test against +z
        /// or -z, depending on the well restriction. default marks a plane slot as not yet set.
        /// </summary>
        private static void RemoveRestrictionsInFacePlane(List<LimitRestriction> restrictionList, Face face)
        {
            if (restrictionList.Count <= 1)
            {
                return;
            }

            var first = restrictionList[0];

            bool differentRestrictionPlanes = false;

            var ifYZPlaneInRestriction = first.RestrictionPlane == EnumIntersectPlane.X;
            var ifXZPlaneInRestriction = first.RestrictionPlane == EnumIntersectPlane.Y;
            var ifXYPlaneInRestriction = first.RestrictionPlane == EnumIntersectPlane.Z;
            // Holds the Restriction of the last Z-plane entry found from index 1 onward, and it
            // decides the z direction used below.
            var wellGeometryRestriction = GeometryRestrictions.Undefined;
            for (var i = 1; i < restrictionList.Count; i++)
            {
                var curr = restrictionList[i];

                if (first.RestrictionPlane != curr.RestrictionPlane)
                {
                    differentRestrictionPlanes = true;
                }

                if (curr.RestrictionPlane == EnumIntersectPlane.X)
                {
                    ifYZPlaneInRestriction = true;
                }
                else if (curr.RestrictionPlane == EnumIntersectPlane.Y)
                {
                    ifXZPlaneInRestriction = true;
                }
                else if (curr.RestrictionPlane == EnumIntersectPlane.Z)
                {
                    ifXYPlaneInRestriction = true;
                    wellGeometryRestriction = curr.Restriction;
                }
            }

            if (!differentRestrictionPlanes)
            {
                return;
            }

            var facePlaneNormal = (Vector3DS)face.GetPlaneNormal();
            facePlaneNormal.Normalize();

            var x = new OBBEBEX.One.Geometry.Vector3D(1, 0, 0);
            var y = new OBBEBEX.One.Geometry.Vector3D(0, 1, 0);
            var z = new OBBEBEX.One.Geometry.Vector3D(0, 0, 1);

            EnumIntersectPlane firstPlaneInFace = default;
            EnumIntersectPlane secondPlaneInFace = default;
            EnumIntersectPlane planeAlongNormal = default;

            // Uses absolute dot products: above 0.85 the axis counts as lying along the face
            // normal, and below 0.15 that plane counts as lying in the face. Example: normal
            // (1,0,0) with X and Y restrictions gives planeAlongNormal X and firstPlaneInFace Y,
            // so the Y restrictions are removed and the X ones kept.
            if (ifYZPlaneInRestriction)
            {
                var faceNormalDotX = Math.Abs(OBBEBEX.One.Geometry.Vector3D.DotProduct(facePlaneNormal, x));
                if (faceNormalDotX > 0.85)
                {
                    planeAlongNormal = EnumIntersectPlane.X;
                }
                if (faceNormalDotX < 0.15)
                {
                    firstPlaneInFace = EnumIntersectPlane.X;
                }
            }
            if (ifXZPlaneInRestriction)
            {
                var faceNormalDotY = Math.Abs(OBBEBEX.One.Geometry.Vector3D.DotProduct(facePlaneNormal, y));
                if (faceNormalDotY > 0.85)
                {
                    planeAlongNormal = EnumIntersectPlane.Y;
                }
                if (faceNormalDotY < 0.15)
                {
                    if (firstPlaneInFace == default)
                    {
                        firstPlaneInFace = EnumIntersectPlane.Y;
                    }
                    else
                    {
                        secondPlaneInFace = EnumIntersectPlane.Y;
                    }
                }
            }
            //Determine well geometry normal
            var wellGeometryInFacePlane = false;
            // The Z test is signed, and the z axis is flipped for BottomWellOnly. A component
            // above 0.2 along that direction means the face faces the well, and above 0.85 the Z
            // plane lies along the normal. At or below 0.2, Z is treated as lying in the face and
            // wellGeometryInFacePlane is set.
            if (ifXYPlaneInRestriction)
            {                
                if (wellGeometryRestriction == GeometryRestrictions.BottomWellOnly)
                {
                    z = new OBBEBEX.One.Geometry.Vector3D(0, 0, -1);
                }
                else if (wellGeometryRestriction == GeometryRestrictions.TopWellOnly)
                {
                    z = new OBBEBEX.One.Geometry.Vector3D(0, 0, 1);
                }

                var faceNormalDotZ2 = OBBEBEX.One.Geometry.Vector3D.DotProduct(facePlaneNormal, z);

                if (faceNormalDotZ2 > 0.2) //Well face on horizontal surface
                {
                    if (faceNormalDotZ2 > 0.85)
                    {
                        planeAlongNormal = EnumIntersectPlane.Z;
                    }
                }
                else
                {
                    wellGeometryInFacePlane = true;
                    if (firstPlaneInFace == default)
                    {
                        firstPlaneInFace = EnumIntersectPlane.Z;
                    }
                    else if (secondPlaneInFace == default)
                    {
                        secondPlaneInFace = EnumIntersectPlane.Z;
                    }
                }
            }

            // Removal runs backwards, so List.Remove does not shift entries that have not been
            // visited yet. In-face planes are removed only when some plane lies along the normal;
            // otherwise only Z restrictions are removed, and only when the Z plane was found to
            // lie in the face.
            if (planeAlongNormal != default && firstPlaneInFace != default)
            {
                for (var i = restrictionList.Count - 1; i > -1; i--)
                {
                    var restriction = restrictionList[i];
                    if (restriction.RestrictionPlane == firstPlaneInFace || restriction.RestrictionPlane == secondPlaneInFace)
                    {
                        restrictionList.Remove(restriction);
                    }                    
                }
            }
            else if (wellGeometryInFacePlane == true) //If it might apply to geometry also do not restrict
            {
                for (var i = restrictionList.Count - 1; i > -1; i--)
                {
                    var restriction = restrictionList[i];
                    if (restriction.RestrictionPlane == EnumIntersectPlane.Z)
                    {
                        restrictionList.Remove(restriction);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a solid from the first cell of the topology under the ACIS lock, using that
        /// cell's unique curves, no restrictions and an empty name.
        /// </summary>
        private static void CreateRoomTopology(RefCellTopology topology)
        {
            lock (AcisModelingLock)
            {
                CreateRoomTopologyCore(topology);
            }
        }

        private static void CreateRoomTopologyCore(RefCellTopology topology)
        {
            var solidHandler = new SolidHandler.SolidHandler();
            solidHandler.CreateSolid();

            foreach (var cell in topology.Cells)
            {
                var curveList = new List<CurveReference>();

                foreach (var coFace in cell.Faces)
                {                
                    foreach (var refEdge in coFace.Face.RefEdges)
                    {
                        foreach (var edge in refEdge.Edges)
                        {
                            if (!curveList.Contains(edge.CurveReference))
                            {
                                curveList.Add(edge.CurveReference);
                            }
                        }
                    }
                }
                solidHandler.CurveList = curveList;

                var tempRestrictionList = new List<string>();
                foreach (var coFace in cell.Faces)
                {
                    solidHandler.AddRefFaceToSolid(coFace, tempRestrictionList, "");
                }

                solidHandler.StitchSolid("");

                break;
            }
        }

        /// <summary>
        /// Queues one CalculateCellVolume task per cell, each carrying its RefCell3D, and returns
        /// the tasks so the caller can poll their completion.
        /// </summary>
        private IEnumerable<IGeometryAsyncTask> AddCalculateCellsVolumeTasks(RefCellTopology topology)
        {
            List<IGeometryAsyncTask> tasks = new List<IGeometryAsyncTask>();
            foreach (var cell in topology.Cells)
            {
                var task = new GeometryAsyncTask()
                {
                    IsComplete = false,
                    GeometryAsyncType = EnumGeometryAsyncType.CalculateCellVolume,
                    TaskData = cell
                };

                tasks.Add(task);
                _tasks.Add(task);
            }

            return tasks;
        }

        /// <summary> Creates the graphics meshes of all faces of the topology and waits for them. This is NOT async.</summary>
        private static void CreateMeshSync(RefTopology topology)
        {
            // Only plane and trimmed patches are collected; faces with other geometry are skipped.
            // The method blocks in CreateGraphicsMesh until the workers have meshed them, so it
            // needs an installed Service.
            var allPatches = new List<SurfacePatch>();
            foreach (RefFace rf in topology.Faces)
            {
                var spp = rf.Geometry as SurfacePlanePatch;
                if (spp != null)
                {
                    allPatches.Add(spp);
                }
                else
                {
                    var stp = rf.Geometry as SurfaceTrimmedPatch;
                    if (stp != null)
                        allPatches.Add(stp);
                }
            }

            Service.CreateGraphicsMesh(allPatches);
        }

        /// <summary> Calculates cell volumes according to the specified method.</summary>
        public static void CalculateCellVolume(RefCellTopology topology, EnumVolumeCalculationMethod method = EnumVolumeCalculationMethod.Tetrahedrons)
        {
            // Tetrahedrons is the default. ProjectedArea and Tetrahedrons first mesh all faces
            // synchronously and then compute the cells in parallel. AcisSolid queues one ACIS task
            // per cell and then recomputes, with tetrahedra, any cell whose ACIS volume is below
            // Tolerance.Default. MethodComparison runs both mesh methods per cell and prints the
            // differences.
            switch (method)
            {
                case EnumVolumeCalculationMethod.ProjectedArea:
                    CreateMeshSync(topology);
                    CalculateCellVolume(topology, CalculateCellVolume_ProjectedArea);
                    break;
                case EnumVolumeCalculationMethod.AcisSolid:
                    Service.CalculateCellVolumeAcis(topology);
                    RepairVolumesIfAcisFailed(topology);
                    break;
                case EnumVolumeCalculationMethod.Tetrahedrons:
                    CreateMeshSync(topology);
                    CalculateCellVolume(topology, CalculateCellVolume_Tetrahedrons);
                    break;
                case EnumVolumeCalculationMethod.MethodComparison:
                    CompareVolumeMethods(topology);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(method), method, null);
            }
        }

        private static void RepairVolumesIfAcisFailed(RefCellTopology topology)
        {
            //Acis fails for certain edge cases, therefore repair the failing volumes with a fallback method.
            var badVolumes = topology.Cells.Where(c => c.Volume < Tolerance.Default).ToList();
            if (badVolumes.Count <= 0)
                return;

            // The fallback cells are picked by a volume below Tolerance.Default, which also
            // catches negative values. Only those cells' face patches are remeshed before the
            // tetrahedron pass.
            var patches = badVolumes.SelectMany(c => c.Faces).Select(f => f.Face.Geometry).ToList();
            Service.CreateGraphicsMesh(patches);

            CalculateCellVolume(badVolumes, CalculateCellVolume_Tetrahedrons);
        }

        public static void MigrateCellVolumesToCurrentVersion(GeometryPart geometryPart, Action csisMapping)
        {
            //This method is meant to apply to an old geometry part that has cell volumes that are wrong.
            //Old volume results: Projected area method but buggy (as in inset holes are treated with wrong sign on their surface normals)
            //New volume results: Tetrahedron method
            CreateMeshSync(geometryPart.RoomArrangement);
            // Old-method volumes are written to the cells and rolled up into compartments, and
            // csisMapping runs while those values are in place. Only after that are the
            // tetrahedron volumes computed and rolled up again; that second pass remeshes the
            // faces through the public overload.
            CalculateCellVolume(geometryPart.RoomArrangement, CalculateCellVolume_ProjectedArea_BuggyOldVersion);

            geometryPart.CalculateCompartmentsVolumeFromCells();

            csisMapping();

            CalculateCellVolume(geometryPart.RoomArrangement, EnumVolumeCalculationMethod.Tetrahedrons);
            geometryPart.CalculateCompartmentsVolumeFromCells();
        }

        private static void CalculateCellVolume(RefCellTopology topology, Action<RefCell3D> volumeCalc)
        {
            CalculateCellVolume(topology.Cells, volumeCalc);
        }

        /// <summary>
        /// Runs volumeCalc over the cells in parallel, and each call writes only to its own cell.
        /// An exception in one cell is logged and does not stop the others.
        /// </summary>
        private static void CalculateCellVolume(IEnumerable<RefCell3D> cells, Action<RefCell3D> volumeCalc)
        {
            Parallel.ForEach(cells, cell =>
            {
                    try
                    {
                        volumeCalc(cell);
                    }
                    catch (Exception e)
                    {
                        LogService.ErrorMessage("Compartments", "", e, true, null);
                    }
            });
        }

        /// <summary>
        /// Projects each mesh triangle onto the xy-plane, where it adds a signed prism volume:
        /// average z times projected area, with the sign taken from the z component of its normal.
        /// Over a closed surface, the prisms under opposite sides cancel down to the enclosed
        /// volume. Example: a unit cube from z=0 to z=1 gets ±1 from its two top triangles (area
        /// 0.5 each at z=1) and 0 from the bottom, so Volume is 1.
        /// </summary>
        private static void CalculateCellVolume_ProjectedArea(RefCell3D cell)
        {
            double totalVolume = 0;
            double cgx = 0;
            double cgy = 0;
            double cgz = 0;

            var surfaceSumDict = new Dictionary<Surface, double>();
            var surfaceSumDict2 = new Dictionary<Surface, double>();
            var surfaceCounts = new Dictionary<Surface, int[]>();

            foreach (var coface in cell.Faces)
            {
                var mesh = coface.Face.Geometry.Mesh;
                var vertices = new List<Point3D>();
                var normals = new List<OBBEBEX.One.Geometry.Vector3D>();
                var triangleIndices = new List<int>();
                // Fills the vertex, normal and index lists; the indices are read as flat triples
                // below.
                GeometryMeshHelper.CreateMeshVertexAndIndices(mesh, vertices, normals, triangleIndices, true, coface.Face.IsReversed, coface.IsReversed);

                for (var i = 0; i < triangleIndices.Count; i += 3)
                {
                    var index1 = triangleIndices[i];
                    var index2 = triangleIndices[i + 1];
                    var index3 = triangleIndices[i + 2];
                    var one = vertices[index1];
                    var two = vertices[index2];
                    var three = vertices[index3];
                    var averagez = (one.Z + two.Z + three.Z) / 3;

                    var vc1to2 = one - two;
                    var v2to3 = three - two;
                    var v3to1 = three - one;
                    var normal = OBBEBEX.One.Geometry.Vector3D.CrossProduct(vc1to2, v2to3);
                    normal = normal.Normalized();
                    // Degenerate triangles are skipped. Their cross product is zero, so
                    // normalising it gives NaN or a near-zero vector.
                    if (normal.LengthSquared < Tolerance.SnapSquared || double.IsNaN(normal.X) || double.IsNaN(normal.Y) || double.IsNaN(normal.Z))
                        continue;
                    var coeff = 1; //clockwise is negative
                    if (normal.Z < 0)
                        coeff = -1;

                    // Side lengths are measured in the xy-plane only, so the area is the projected
                    // area. The lengths are sorted ascending and fed into the factored form of
                    // Heron's formula, and Math.Abs keeps the root real when rounding makes the
                    // product slightly negative. Example: sides 1, 1 and √2 give
                    // (2+√2)·√2·√2·(2−√2) = 4, whose root times 0.25 is 0.5.
                    var distance1 = new OBBEBEX.One.Geometry.Vector(vc1to2.X, vc1to2.Y).Length;
                    var distance2 = new OBBEBEX.One.Geometry.Vector(v2to3.X, v2to3.Y).Length;
                    var distance3 = new OBBEBEX.One.Geometry.Vector(v3to1.X, v3to1.Y).Length;
                    var disVec = new List<double> { distance1, distance2, distance3 };
                    var orderedList = disVec.OrderBy(l => l).ToList();

                    double longSide;
                    double shortSideOne;
                    double shortSideTwo;

                    longSide = orderedList[0];
                    shortSideOne = orderedList[1];
                    shortSideTwo = orderedList[2];

                    //HERON'S FORMULA
                    double area = Math.Sqrt(Math.Abs((longSide + (shortSideOne + shortSideTwo)) * (shortSideTwo - (longSide - shortSideOne)) * (shortSideTwo + (longSide - shortSideOne)) * (longSide + (shortSideOne - shortSideTwo)))) * 0.25;

                    var singleVolume = averagez * area * coeff;
                    totalVolume += singleVolume;

                    #region Summation dictionaries
                    // Per-surface running totals, keyed by the patch's face surface: signed
                    // volume, projected area, and counts of triangles with coeff +1 (index 0) and
                    // -1 (index 1).
                    if (surfaceSumDict.ContainsKey(mesh.SurfacePatch.Face.Surface))
                    {
                        surfaceSumDict[mesh.SurfacePatch.Face.Surface] += singleVolume;
                    }
                    else
                    {
                        surfaceSumDict.Add(mesh.SurfacePatch.Face.Surface, singleVolume);
                    }

                    if (surfaceSumDict2.ContainsKey(mesh.SurfacePatch.Face.Surface))
                    {
                        surfaceSumDict2[mesh.SurfacePatch.Face.Surface] += area;
                    }
                    else
                    {
                        surfaceSumDict2.Add(mesh.SurfacePatch.Face.Surface, area);
                    }

                    if (surfaceCounts.ContainsKey(mesh.SurfacePatch.Face.Surface))
                    {
                        if (coeff > 0)
                        {
                            surfaceCounts[mesh.SurfacePatch.Face.Surface][0]++;
                        }
                        else
                        {
                            surfaceCounts[mesh.SurfacePatch.Face.Surface][1]++;
                        }  
                    }
                    else
                    {
                        if (coeff > 0)
                        {
                            surfaceCounts.Add(mesh.SurfacePatch.Face.Surface, new[] { 1, 0 });
                        }
                        else
                        {
                            surfaceCounts.Add(mesh.SurfacePatch.Face.Surface, new[] { 0, 1 });
                        }
                    }                 
                    #endregion

                    //CG Summation
                    var zMin = Math.Min(one.Z, two.Z);
                    zMin = Math.Min(zMin, three.Z);
                    
                    // For the z moment, each prism is split at zMin. The part from z=0 up to zMin
                    // has its centroid at zMin/2, and the rest is weighted by the triangle's
                    // average z. The x and y moments use the triangle's centroid.
                    var singleVolumeMinZ = zMin * area * coeff;

                    cgx += (one.X + two.X + three.X) * singleVolume / 3;
                    cgy += (one.Y + two.Y + three.Y) * singleVolume / 3;
                    cgz += (one.Z + two.Z + three.Z) * (singleVolume-singleVolumeMinZ) / 3;
                    cgz += zMin * singleVolumeMinZ / 2;
                }
            }

            // Volume is made positive, but the moments are divided by the signed total, whose sign
            // cancels the sign carried by the moments. A cell with no usable triangles has a total
            // of 0 and so gets NaN or infinite CG values.
            cell.Volume = Math.Abs(totalVolume);
            
            var avsx = cgx / totalVolume;
            var avsy = cgy / totalVolume;
            var avsz = cgz / totalVolume;

            cell.CgX = avsx;
            cell.CgY = avsy;
            cell.CgZ = avsz;
        }

        private static void CalculateCellVolume_ProjectedArea_BuggyOldVersion(RefCell3D cell)
        {
            //Old version of the projected area method, kept to reproduce earlier volume results where a convex inset hole is projected wrongly to the xy-plane.

            double totalVolume = 0;
            double cgx = 0;
            double cgy = 0;
            double cgz = 0;
            foreach (var coface in cell.Faces)
            {
                var mesh = coface.Face.Geometry.Mesh;
                var vertices = new List<Point3D>();
                var normals = new List<OBBEBEX.One.Geometry.Vector3D>();
                var triangleIndices = new List<int>();
                // Uses the older mesh helper, which takes only the coface reversal flag, and the
                // semi-perimeter form of Heron's formula. The remaining steps match
                // CalculateCellVolume_ProjectedArea.
                GeometryMeshHelper.CreateMeshVertexAndIndices_BuggedOldVersion(mesh, vertices, normals, triangleIndices, true, coface.IsReversed);
                for (var i = 0; i < triangleIndices.Count; i += 3)
                {
                    var indexOne = triangleIndices[i];
                    var indexTwo = triangleIndices[i + 1];
                    var indexThree = triangleIndices[i + 2];
                    var pointOne = vertices[indexOne];
                    var pointTwo = vertices[indexTwo];
                    var pointThree = vertices[indexThree];
                    var averagez = (pointOne.Z + pointTwo.Z + pointThree.Z) / 3;
                    var sideOne = pointOne - pointTwo;
                    var sideTwo = pointThree - pointTwo;
                    var sideThree = pointThree - pointOne;
                    var normal = OBBEBEX.One.Geometry.Vector3D.CrossProduct(sideOne, sideTwo);
                    normal = normal.Normalized();
                    if (normal.LengthSquared < Tolerance.SnapSquared || double.IsNaN(normal.X) || double.IsNaN(normal.Y) || double.IsNaN(normal.Z))
                        continue;
                    var coeff = 1; //clockwise is negative
                    if (normal.Z < 0)
                        coeff = -1;

                    var distance1 = new OBBEBEX.One.Geometry.Vector(sideOne.X, sideOne.Y).Length;
                    var distance2 = new OBBEBEX.One.Geometry.Vector(sideTwo.X, sideTwo.Y).Length;
                    var distance3 = new OBBEBEX.One.Geometry.Vector(sideThree.X, sideThree.Y).Length;

                    var perimeter = (distance1 + distance2 + distance3) / 2;
                    var area = Math.Abs(Math.Sqrt(Math.Abs(perimeter * (perimeter - distance1) * (perimeter - distance2) * (perimeter - distance3))));

                    var singleVolume = averagez * area * coeff;
                    totalVolume += singleVolume;

                    //CG Summation
                    var zMin = Math.Min(pointOne.Z, pointTwo.Z);
                    zMin = Math.Min(zMin, pointThree.Z);
                    var singleVolumeMinZ = zMin * area * coeff;

                    cgx += (pointOne.X + pointTwo.X + pointThree.X) * singleVolume / 3;
                    cgy += (pointOne.Y + pointTwo.Y + pointThree.Y) * singleVolume / 3;
                    cgz += (pointOne.Z + pointTwo.Z + pointThree.Z) * (singleVolume - singleVolumeMinZ) / 3;
                    cgz += zMin * (singleVolumeMinZ / 2);
                }
            }

            cell.Volume = Math.Abs(totalVolume);

            var avsx = cgx / totalVolume;
            var avsy = cgy / totalVolume;
            var avsz = cgz / totalVolume;

            cell.CgX = avsx;
            cell.CgY = avsy;
            cell.CgZ = avsz;
        }

        /// <summary>
        /// Each mesh triangle forms a tetrahedron with the centre of the cell's bounding box. For a
        /// closed, consistently wound surface, their signed volumes sum to the enclosed volume.
        /// Example: a unit cube centred at (0.5,0.5,0.5) gives six face pyramids of 1 × 0.5 / 3
        /// each, for a total of 1.
        /// </summary>
        private static void CalculateCellVolume_Tetrahedrons(RefCell3D cell)
        {
            double totalVolume = 0;
            double cgx = 0;
            double cgy = 0;
            double cgz = 0;
            
            var refCellCentre = cell.GetBoundingBox().GetCentre();

            foreach (var coface in cell.Faces)
            {
                var mesh = coface.Face.Geometry.Mesh;
                var vertices = new List<Point3D>();
                var normals = new List<OBBEBEX.One.Geometry.Vector3D>();
                var triangleIndices = new List<int>();
                GeometryMeshHelper.CreateMeshVertexAndIndices(mesh, vertices, normals, triangleIndices, true, coface.Face.IsReversed, coface.IsReversed);
                for (var i = 0; i < triangleIndices.Count; i += 3)
                {
                    var indexOne = triangleIndices[i];
                    var indexTwo = triangleIndices[i + 1];
                    var indexThree = triangleIndices[i + 2];
                    var pointOne = vertices[indexOne];
                    var pointTwo = vertices[indexTwo];
                    var pointThree = vertices[indexThree];

                    // Moments are taken relative to the box centre. A tetrahedron's centroid is
                    // the mean of its four corners, which with the centre as origin is
                    // (diff0+diff1+diff2)/4. Adding the centre back below returns world
                    // coordinates.
                    var diff0 = pointOne - refCellCentre;
                    var diff1 = pointTwo - refCellCentre;
                    var diff2 = pointThree - refCellCentre;

                    var signedVolume = GeometryMeshHelper.SignedVolumeOfTetrahedron(pointOne, pointTwo, pointThree, refCellCentre);

                    totalVolume += signedVolume;
                    cgx += (diff0.X + diff1.X + diff2.X) * signedVolume / 4;
                    cgy += (diff0.Y + diff1.Y + diff2.Y) * signedVolume / 4;
                    cgz += (diff0.Z + diff1.Z + diff2.Z) * signedVolume / 4;
                }
            }

            // The absolute value gives a positive volume, while the moments are divided by the
            // signed total so the sign cancels. A zero total gives NaN or infinite CG values.
            cell.Volume = Math.Abs(totalVolume);

            var avsx = cgx / totalVolume + refCellCentre.X;
            var avsy = cgy / totalVolume + refCellCentre.Y;
            var avsz = cgz / totalVolume + refCellCentre.Z;

            cell.CgX = avsx;
            cell.CgY = avsy;
            cell.CgZ = avsz;
        }

        /// <summary>
        /// Queues one task per cell and spins with Thread.Sleep(0) until all are complete or
        /// DoTerminate is set. Whichever workers take the tasks process them, each under the ACIS
        /// lock.
        /// </summary>
        private void CalculateCellVolumeAcis(RefCellTopology topology)
        {
            var cellsTasks = new List<IGeometryAsyncTask>();
            var volumeTasks = AddCalculateCellsVolumeTasks(topology);

            cellsTasks.AddRange(volumeTasks);

            var allTasksCompleted = false;

            while (!allTasksCompleted && !DoTerminate)
            {
                allTasksCompleted = true;
                foreach (var task in cellsTasks)
                {
                    if (task.IsComplete == false)
                    {
                        allTasksCompleted = false;
                    }
                }
                Thread.Sleep(0);
            }
        }

        /// <summary>
        /// Computes the ACIS volume for each cell in turn on the calling thread; the worker uses
        /// this when a whole topology is queued as a single task.
        /// </summary>
        private static void CalculateCellVolume_Acis(RefCellTopology topology)
        {
            foreach (var cell in topology.Cells)
            {
                CalculateCellVolumeAcis(cell);
            }
        }

        /// <summary>
        /// Runs the tetrahedron method and then the projected-area method on every cell, timing
        /// each with its own stopwatch. It prints the cells whose relative volume difference
        /// exceeds 1% or whose CG positions differ by more than 0.01. Because the projected-area
        /// method runs last, its results are the ones left on each cell.
        /// </summary>
        private static void CompareVolumeMethods(RefCellTopology topology)
        {
            var stopwatch1 = new Stopwatch();
            var stopwatch2 = new Stopwatch();
            double volumeProjArea = 0;
            double volumeTetra = 0;
            foreach (var cell in topology.Cells)
            {
                stopwatch1.Start();
                CalculateCellVolume_Tetrahedrons(cell);
                var volTetra = cell.Volume;
                var cgTetra = new Point3D(cell.CgX, cell.CgY, cell.CgZ);
                stopwatch1.Stop();

                stopwatch2.Start();
                CalculateCellVolume_ProjectedArea(cell);
                var volProjArea = cell.Volume;
                var cgProjArea = new Point3D(cell.CgX, cell.CgY, cell.CgZ);
                stopwatch2.Stop();

                volumeProjArea += volProjArea;
                volumeTetra += volTetra;
                var volumeDiffRel = Math.Abs(volTetra - volProjArea) / volTetra;
                if (volumeDiffRel > 1e-2 || cgProjArea.DistanceTo(cgTetra) > 1e-2)
                {
                    Console.WriteLine("Cell " + topology.Cells.IndexOf(cell));
                    Console.WriteLine("Volume diff: " + (volumeDiffRel * 100).ToString() + " %");
                    Console.WriteLine("COG diff: " + cgProjArea.DistanceTo(cgTetra).ToString("0.000") + " m");
                    Console.WriteLine("Volume old: " + volProjArea.ToString("0.000") + ", CoGOld: " + cgProjArea.X.ToString("0.000") + ", " + cgProjArea.Y.ToString("0.000") + ", " + cgProjArea.Z.ToString("0.000"));
                    Console.WriteLine("Volume new: " + volTetra.ToString("0.000") + ", CoGNew: " + cgTetra.X.ToString("0.000") + ", " + cgTetra.Y.ToString("0.000") + ", " + cgTetra.Z.ToString("0.000"));
                    Console.WriteLine("\r\n");
                }
            }

            Console.WriteLine("Total volume old: " + volumeProjArea);
            Console.WriteLine("Total volume new: " + volumeTetra);

            Console.WriteLine("ProjArea: " + stopwatch1.ElapsedMilliseconds + " ms");
            Console.WriteLine("ProjAreaOld: " + stopwatch2.ElapsedMilliseconds + " ms");
        }

        /// <summary>
        /// Stitches one ACIS solid from the cell's faces and reads the volume and centre of gravity
        /// of the solid at index 0 onto the cell. The whole sequence holds AcisModelingLock.
        /// </summary>
        private static void CalculateCellVolumeAcis(RefCell3D cell)
        {
            lock (AcisModelingLock)
            {
                var solidHandler = new SolidHandler.SolidHandler();
                StitchAcisSolid(solidHandler, cell);
                double volume;
                double cgx;
                double cgy;
                double cgz;
                solidHandler.CalculateVolume(0, out volume, out cgx, out cgy, out cgz);
                cell.Volume = volume;
                cell.CgX = cgx;
                cell.CgY = cgy;
                cell.CgZ = cgz;
            }
        }

        /// <summary>
        /// Starts a new solid with an empty curve list, adds each coface with no restriction
        /// strings and an empty surface name, then stitches it under cellId.
        /// </summary>
        private static void StitchAcisSolid(
            SolidHandler.SolidHandler solidHandler,
            RefCell3D cell,
            string cellId = "")
        {
            solidHandler.CreateSolid();

            var curveList = new List<CurveReference>();

            solidHandler.CurveList = curveList;

            foreach (var coFace in cell.Faces)
            {
                solidHandler.AddRefFaceToSolid(coFace, new List<string>(), "");
            }

            solidHandler.StitchSolid(cellId);
        }

        /// <summary>
        /// Queues one test stitch task and returns a task that polls it with Thread.Sleep(0) until
        /// it completes or the service terminates. The result is always 0.
        /// </summary>
        public Task<int> RunTestStitchFunctionAsync()
        {
            return Task.Run(() =>
            {
                var allTasks = new List<IGeometryAsyncTask>();

                var stitchTask = AddRunTestStitchFunctionTaskAsync();

                allTasks.Add(stitchTask);

                var allTasksCompleted = false;

                while (!allTasksCompleted && !DoTerminate)
                {
                    allTasksCompleted = true;
                    foreach (var task in allTasks)
                    {
                        if (task.IsComplete == false)
                        {
                            allTasksCompleted = false;
                        }
                    }
                    Thread.Sleep(0);
                }

                return 0;
            });
        }

        /// <summary>
        /// The worker loop drops tasks with null TaskData, so this task carries a new RefTopology
        /// even though RunTestStitchFunction does not read it.
        /// </summary>
        private IGeometryAsyncTask AddRunTestStitchFunctionTaskAsync()
        {
            var task = new GeometryAsyncTask
            {
                IsComplete = false,
                GeometryAsyncType = EnumGeometryAsyncType.RunTestStitchFunction,
                TaskData = new RefTopology()
            };

            _tasks.Add(task);

            return task;
        }

        private void RunTestStitchFunction()
        {
            lock (AcisModelingLock)
            {
                var solidHandler = new SolidHandler.SolidHandler();
                solidHandler.CreateSolid();
                solidHandler.TestStitchFunction();
            }
        }

        /// <summary>
        /// Under the ACIS lock, passes each curve of the topology to the sheet builder and computes
        /// a UV curve for any curve that has none. It then builds the sheet topology and hands its
        /// surface back to the topology for post-processing. Exceptions are logged and swallowed,
        /// so a failure shows only in the log and on the console.
        /// </summary>
        private static void CreateSheetTopology(RefTopology topology)
        {
            try
            {
                lock (AcisModelingLock)
                {
                    var acisGameTopology = new AcisMakeSheetTopology(topology);
                    var curvesFor3dTopology = topology.GetCurvesForAcisTopology();

                    foreach (var curve in curvesFor3dTopology)
                    {
                        acisGameTopology.AddCurve(curve);

                        if (curve.CurveUV == null)
                        {
                            curve.CurveUV = topology.TranformFunctionUv3D.TransformCurve3DToUV(curve, false);
                        }
                    }

                    acisGameTopology.CreateSheetTopology();
                    topology.PostProcessAcisTopology(acisGameTopology.PatchSurface);
                }
            }
            catch (Exception e)
            {
                if (String.IsNullOrEmpty(topology.Name))
                {
                    Console.WriteLine("Failed to generate topology");
                }
                else
                {
                    Console.WriteLine("Failed to generate topology on " + topology.Name);
                }
                
                LogService.Error(e, false, false);
            }
        }

        /// <summary>
        /// Terminates only when no handler has cancelled the exit.
        /// </summary>
        private void HandleApplicationExiting(ApplicationExitingMessage message)
        {
            if (!message.Cancel)
            {
                Terminate();
            }
        }

        /// <summary>
        /// Tasks are queued before this method returns, so meshing starts even if the returned task
        /// is never awaited. The task polls with Thread.Sleep(0) and returns 0 once every patch is
        /// complete or DoTerminate is set. Patches that are neither trimmed nor plane are ignored.
        /// </summary>
        public Task<int> CreateGraphicsMeshAsync(IEnumerable<SurfacePatch> surfacePatches)
        {
            var patchTasks = new List<IGeometryAsyncTask>();
            foreach (var surfacePatch in surfacePatches)
            {
                var trimmedPatch = surfacePatch as SurfaceTrimmedPatch;
                var plainPatch = surfacePatch as SurfacePlanePatch;

                if (trimmedPatch != null)
                {
                    var patchTask = AddTask(trimmedPatch);

                    patchTasks.Add(patchTask);
                }
                else
                {
                    if (plainPatch != null)
                    {
                        var patchTask = AddTask(plainPatch);

                        patchTasks.Add(patchTask);
                    }
                }
            }

            return Task.Run(() =>
            {
                var allPatchesCompleted = false;

                while (!allPatchesCompleted && !DoTerminate)
                {
                    allPatchesCompleted = true;
                    foreach (var task in patchTasks)
                    {
                        if (task.IsComplete == false)
                        {
                            allPatchesCompleted = false;
                        }
                    }
                    Thread.Sleep(0);
                }

                return 0;
            });
        }

        /// <summary>
        /// Blocking version. It queues the trimmed and plane patches and returns 0 at once if none
        /// qualify. Otherwise it polls every 1 ms, stopping each pass at the first incomplete task,
        /// until all tasks are complete or DoTerminate is set. It returns 0 in every case.
        /// </summary>
        public int CreateGraphicsMesh(List<SurfacePatch> surfacePatches)
        {
            var patchTasks = new List<IGeometryAsyncTask>();
            foreach (var surfacePatch in surfacePatches)
            {
                var trimmedPatch = surfacePatch as SurfaceTrimmedPatch;
                var plainPatch = surfacePatch as SurfacePlanePatch;

                if (trimmedPatch != null)
                {
                    var patchTask = AddTask(trimmedPatch);

                    patchTasks.Add(patchTask);
                }
                else
                {
                    if (plainPatch != null)
                    {
                        var patchTask = AddTask(plainPatch);

                        patchTasks.Add(patchTask);
                    }
                }
            }

            if (!patchTasks.Any())
            {
                return 0;
            }

            var allPatchesCompleted = false;

            while (!allPatchesCompleted && !DoTerminate)
            {
                allPatchesCompleted = true;

                foreach (var task in patchTasks)
                {
                    if (task.IsComplete == false)
                    {
                        allPatchesCompleted = false;
                        break;
                    }
                }
                Thread.Sleep(1);
            }

            return 0;
        }

        /// <summary>
        /// Blocks, polling every 10 ms, until no Triangularization task is queued or running, or
        /// until the service terminates. It waits for all queued meshing, not only the caller's own
        /// patches.
        /// </summary>
        public void WaitForPatchMeshingToFinish()
        {
            while (!DoTerminate && IsTriangularizationTaskRunningOrPending())
            {
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Queued tasks are checked first. If none are queued, the 10 ms pause gives a worker that
        /// has just taken a task time to set CurrentTask before the workers' current tasks are
        /// inspected.
        /// </summary>
        private bool IsTriangularizationTaskRunningOrPending()
        {
            if (_tasks.Any(t => t.GeometryAsyncType == EnumGeometryAsyncType.Triangularization))
            {
                return true;
            }

            // Give chances to pending tasks to completion
            Thread.Sleep(10);

            return _workers.OfType<GeometryWorker>().Any(w => IsTaskOfTypeTriangularizationAndIncomplete(w.CurrentTask));
        }

        private static bool IsTaskOfTypeTriangularizationAndIncomplete(IGeometryAsyncTask task)
        {
            return task != null && task.GeometryAsyncType == EnumGeometryAsyncType.Triangularization && !task.IsComplete;
        }

        /// <summary>
        /// Queues one CreateTrimmedNurbsPatch task per input and blocks with 1 ms polling until all
        /// are complete or DoTerminate is set. It returns 0 in every case.
        /// </summary>
        public int CreateTrimmedNurbsPatch(List<CreateSurfaceTrimmedPatch> surfacePatches)
        {
            var patchTasks = new List<IGeometryAsyncTask>();
            foreach (var createNurbsPatch in surfacePatches)
            {
                var patchTask = AddTask(createNurbsPatch);

                patchTasks.Add(patchTask);
            }

            if (!patchTasks.Any())
            {
                return 0;
            }

            var allPatchesCompleted = false;

            while (!allPatchesCompleted && !DoTerminate)
            {
                allPatchesCompleted = true;
                foreach (var task in patchTasks)
                {
                    if (task.IsComplete == false)
                    {
                        allPatchesCompleted = false;
                        break;
                    }
                }
                Thread.Sleep(1);
            }

            return 0;
        }

        /// <summary>
        /// Queues a sheet topology task and blocks with 1 ms polling until a worker completes it or
        /// DoTerminate is set. Failures inside the task are only logged, so a normal return does
        /// not mean the topology was built.
        /// </summary>
        public void AddAndAwaitCreateSheetTopologyTask(RefTopology topology)
        {
            var task = new GeometryAsyncTask()
            {
                IsComplete = false,
                GeometryAsyncType = EnumGeometryAsyncType.CreateSheetTopology,
                TaskData = topology
            };

            _tasks.Add(task);

            while (!task.IsComplete && !DoTerminate)
            {
                if (task.IsComplete)
                {
                    return;
                }
                Thread.Sleep(1);
            }
        }

        /// <summary>
        /// Blocks until a worker has run CheckAcisThread on its own thread. The empty list is never
        /// read, but it gives the task the non-null TaskData that the worker loop requires.
        /// </summary>
        public void AddAndAwaitCheckAcisTask()
        {
            var task = new GeometryAsyncTask()
            {
                IsComplete = false,
                GeometryAsyncType = EnumGeometryAsyncType.CheckAcis,
                TaskData = new List<int>()
            };

            _tasks.Add(task);

            while (!task.IsComplete && !DoTerminate)
            {
                if (task.IsComplete)
                {
                    return;
                }
                Thread.Sleep(1);
            }
        }
    }

}
