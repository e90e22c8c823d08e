/*
 * Holds one geometry model's points, curves, surfaces, rooms and compartments, and builds topology
 * from them. Factory methods create objects and attach this part as their owner, and Find methods
 * return the first match by name or position. CreateGlobalTopology pairs every two surfaces into
 * IntersectionCurves, reconciles points shared between those curves, prepares meshes, then splits
 * each surface with its curves and swaps removed curves for their pieces. GenerateGlobalTopology
 * builds RoomArrangement, and GenerateCompartments groups its cells into compartments across
 * non-watertight faces before volumes and the outside compartment are derived. Mirror and
 * GetMirroredCompartment work with reflections across Y = 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using Geometry = OBBEBEX.One.Geometry;
using CsisModelDefinition = GALDALOR.Commons.SurfaceGeometry.Model;
using Service = GALDALOR.Commons.Plugin.Service;
namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Binary serialization skips the [NonSerialized] fields (Rooms, RoomArrangement,
    /// _compartments, MacroBuilder). XmlSerializer skips every [XmlIgnore] member, so of the
    /// geometry lists only Curves is written to XML, along with Name, IsTextChanged, FileName,
    /// DefaultSplineType and IncludeAllInGraphics.
    /// </summary>
    [System.Serializable]
    public class GeometryPart : GALDALOR.Commons.Plugin.Interfaces.IGeometryPart
    {
        /// <summary>
        /// The null initializer is always overwritten by the constructor, which sets "Geometry
        /// Part". XmlSerializer runs that constructor first and then assigns any stored name over
        /// it.
        /// </summary>
        public string Name
        {
            get;
            set;
        } = null;
        /// <summary>
        /// Exposes whatever collection _compartments holds right now.
        /// GenerateCompartmentsFromCellsUnordered assigns a fresh collection, so a reference taken
        /// before GenerateCompartments keeps the old compartments and does not see the new ones.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public ConcurrentCollection<Compartment> Compartments
        {
            get
            {
                return _compartments;
            }
        }
        /// <summary>
        /// Recomputes the extents through UpdateBoundingBox on every read, under _boundingBoxLock,
        /// so concurrent readers never see a half-reset box. Any box stored by SetBoundingBox is
        /// discarded by this getter; BoundingBoxCached keeps it.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public BoundingBox BoundingBox
        {
            get
            {
                lock (_boundingBoxLock)
                {
                    UpdateBoundingBox();
                    return _boundingBox;
                }
            }
        }
        /// <summary>
        /// Recomputes only when the stored box is invalid, for example right after construction.
        /// Once the box is valid it is returned unchanged, so geometry added later is not reflected
        /// until BoundingBox is read or the box becomes invalid again.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public BoundingBox BoundingBoxCached
        {
            get
            {
                lock (_boundingBoxLock)
                {
                    if (_boundingBox.IsValid)
                    {
                        return _boundingBox;
                    }
                    UpdateBoundingBox();
                    return _boundingBox;
                }
            }
        }
        /// <summary>
        /// Resets the stored box and then grows it to the given one, under the same lock as both
        /// getters. BoundingBoxCached returns this box for as long as it stays valid.
        /// </summary>
        public void SetBoundingBox(BoundingBox boundingBox)
        {
            lock (_boundingBoxLock)
            {
                _boundingBox.Reset();
                _boundingBox.Update(boundingBox);
            }
        }
        public bool IsTextChanged = false;
        public string FileName = string.Empty;
        [System.Xml.Serialization.XmlIgnore]
        public List<PointObject> Points = new List<PointObject>();
        public List<Curve> Curves = new List<Curve>();
        [System.Xml.Serialization.XmlIgnore]
        public readonly IntersectionCurvesCollection IntersectionCurves = new IntersectionCurvesCollection();
        public EnumSplineType DefaultSplineType = EnumSplineType.Cubic;
        [System.Xml.Serialization.XmlIgnore]
        public List<Surface> Surfaces = new List<Surface>();
        /// <summary>
        /// When true, UpdateBoundingBox counts every curve and surface and ignores each item's own
        /// graphics setting.
        /// </summary>
        public bool IncludeAllInGraphics = false;
        [System.NonSerialized]
        [System.Xml.Serialization.XmlIgnore]
        public List<Room> Rooms = new List<Room>();
        [System.NonSerialized]
        [System.Xml.Serialization.XmlIgnore]
        public GALDALOR.Commons.RefGeometry.RefCellTopology RoomArrangement;
        [System.NonSerialized]
        private ConcurrentCollection<Compartment> _compartments = new ConcurrentCollection<Compartment>();
        /// <summary>
        /// Protected so that derived classes can lock on the same object when they touch
        /// _boundingBox. Every read or write of the box in this class happens under this lock.
        /// </summary>
        protected readonly object _boundingBoxLock = new object();
        private readonly BoundingBox _boundingBox = new BoundingBox();
        [System.NonSerialized]
        [System.Xml.Serialization.XmlIgnore]
        public System.Text.StringBuilder MacroBuilder = new System.Text.StringBuilder();
        public GeometryPart()
        {
            Name = "Geometry Part";
        }
        [System.Xml.Serialization.XmlIgnore]
        public bool TryMapCompartments { get; set; }
        /// <summary>
        /// Returns the current RoomArrangement through the plugin interface. It is null until a
        /// topology has been created.
        /// </summary>
        public Plugin.Interfaces.ITopology GetRoomArrangement()
        {
            return RoomArrangement;
        }
        /// <summary>
        /// Replaces any existing RoomArrangement, together with its cells and vertices, with an
        /// empty topology from the parameterless constructor.
        /// </summary>
        public void CreateEmptyRoomTopology()
        {
            RoomArrangement = new GALDALOR.Commons.RefGeometry.RefCellTopology();
        }
        /// <summary>
        /// Creates an unnamed point, sets its back-reference to this part and appends it to Points.
        /// Unlike FindPoint(Point3D), it does not check for an existing point at the same position.
        /// </summary>
        public PointObject CreatePoint()
        {
            PointObject point = new PointObject();
            point.GeometryPart = this;
            Points.Add(point);
            return point;
        }
        /// <summary>
        /// Linear scan with ordinal string equality. Names are not required to be unique, so the
        /// first point in list order wins. Returns false with pointObj null when nothing matches,
        /// including when Points is empty.
        /// </summary>
        public bool FindPoint(string curvePoint, out PointObject pointObj)
        {
            pointObj = null;
            foreach (PointObject point in Points)
            {
                if (point.Name == curvePoint)
                {
                    pointObj = point;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Matches the first point whose squared distance to p3D is below Tolerance.SnapSquared, so
        /// no square root is needed. For example, a point 3 units away has LengthSquared 9 and
        /// matches only if SnapSquared exceeds 9. List order decides between several points inside
        /// the tolerance.
        /// </summary>
        public bool FindPoint(OBBEBEX.One.Geometry.Point3D p3D, out PointObject pointObj)
        {
            pointObj = null;
            foreach (PointObject point in Points)
            {
                if ((point.Point3D - p3D).LengthSquared < GALDALOR.Commons.SurfaceGeometry.Tolerance.SnapSquared)
                {
                    pointObj = point;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Always appends the new curve, because a freshly constructed curve cannot already be in
        /// Curves. Duplicate names are allowed, and FindCurve then returns the earliest curve with
        /// that name.
        /// </summary>
        public Curve CreateCurve(string curveName)
        {
            Curve curve = new Curve();
            curve.Name = curveName;
            AddCurve(curve);
            return curve;
        }
        /// <summary>
        /// Returns the curve already registered for the surface pair, so repeated calls never add a
        /// second entry. A new entry is created only for pairs whose bounding boxes overlap or
        /// touch within 1.0. For distant pairs nothing is added, and the method returns whatever
        /// TryGetValue left in the out variable.
        /// </summary>
        public IntersectionCurve CreateIntersectionCurve(string curveName, Surface sur1, Surface sur2)
        {
            IntersectionCurve intersectionCurve;
            if (IntersectionCurves.TryGetValue(sur1, sur2, out intersectionCurve) || !sur1.BoundingBox.IsOverlappingOrTouching(sur2.BoundingBox, 1.0))
            {
                return intersectionCurve;
            }
            intersectionCurve = new IntersectionCurve(curveName, sur1, sur2);
            IntersectionCurves.Add(intersectionCurve);
            return intersectionCurve;
        }
        /// <summary>
        /// Sets the back-reference only when the curve is actually added. A curve already in the
        /// list keeps its current owner and is not appended twice.
        /// </summary>
        private void AddCurve(Curve curve)
        {
            if (!Curves.Contains(curve))
            {
                curve.GeometryPart = this;
                Curves.Add(curve);
            }
        }
        public bool FindCurve(string sCurve, out Curve curveObj)
        {
            curveObj = null;
            foreach (Curve curve in Curves)
            {
                if (curve.Name == sCurve)
                {
                    curveObj = curve;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Searches Surfaces, which holds every surface kind added through AddSurface, and returns
        /// the first surface with the given name.
        /// </summary>
        public bool FindSurface(string sSurface, out Surface surfaceObj)
        {
            surfaceObj = null;
            foreach (Surface surface in Surfaces)
            {
                if (surface.Name == sSurface)
                {
                    surfaceObj = surface;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// The same search, restricted to PlaneObject instances. A non-plane surface with the name
        /// is skipped, so a later plane with that name can still be found.
        /// </summary>
        public bool FindPlane(string sSurface, out PlaneObject plane)
        {
            plane = null;
            foreach (PlaneObject pl in Surfaces.OfType<PlaneObject>())
            {
                if (pl.Name == sSurface)
                {
                    plane = pl;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Looks only in Rooms, so rooms dropped by RemoveTemporaryRooms are no longer found.
        /// </summary>
        public bool FindRoom(string name, out Room roomOut)
        {
            roomOut = null;
            foreach (Room room in Rooms)
            {
                if (room.Name == name)
                {
                    roomOut = room;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Builds a polyline through the points in the order given. Every CurvePoint gets Free
        /// angle codes and the source point's intersection-curve links, and the curve works in full
        /// XYZ. Sorting is switched off before CreateCurveSegments, so segments are built from the
        /// list order. The curve is registered in Curves through CreateCurve before any point is
        /// added.
        /// </summary>
        public Curve CreateCurveStraightSegments(string name, List<PointObject> points)
        {
            Curve curve = CreateCurve(name);
            curve.ProjectionPlane = EnumProjection.XYZ;
            curve.CurvePlane = EnumProjection.XYZ;
            foreach (PointObject point in points)
            {
                CurvePoint crvPoint = new CurvePoint(point.Point3D)
                {
                    AngleInCode = EnumAngleCode.Free,
                    AngleOutCode = EnumAngleCode.Free
                };
                // Carries the source point's links to intersection curves over to the new vertex,
                // so it keeps the same connections.
                crvPoint.AddRangeIntersectionCurves(point.IntersectionCurves);
                curve.AddCurvePoint(crvPoint);
            }
            curve.DoSortCurvePoints = false;
            curve.CreateCurveSegments();
            return curve;
        }
        /// <summary>
        /// Enumerable.Cast throws InvalidCastException as soon as an element is not a PointObject,
        /// so every CurvePoint passed here must also be a PointObject.
        /// </summary>
        public Curve CreateCurveStraightSegments(string name, List<CurvePoint> points)
        {
            List<PointObject> pointList = points.Cast<PointObject>().ToList();
            return CreateCurveStraightSegments(name, pointList);
        }
        /// <summary>
        /// Intersects every unordered pair of curves once, over their full range, and collects per
        /// curve the intersection points added with Tolerance.Snap. Returns true as soon as any
        /// curve holds more than two points. For example, if A meets B at p1, meets C at p2 and
        /// meets B again at p3, A holds three points and the result is true. Every curve needs at
        /// least one curve point, and a curve listed twice makes Dictionary.Add throw.
        /// </summary>
        public bool CurvesIntersectionsAreConcave(List<Curve> curves)
        {
            Dictionary<Curve, List<CurvePoint>> intersections = new Dictionary<Curve, List<CurvePoint>>();
            foreach (Curve curve in curves)
            {
                intersections.Add(curve, new List<CurvePoint>());
            }
            for (int ii = 0; ii < curves.Count - 1; ii++)
            {
                for (int jj = ii + 1; jj < curves.Count; jj++)
                {
                    Curve curveI = curves[ii];
                    Curve curveJ = curves[jj];
                    // Both ranges run from the first to the last curve point of each curve, so the
                    // whole length is searched. The two 20s and Tolerance.Snap are passed straight
                    // to IntersectCurveCurve.
                    foreach (CurvePoint intersectionPoint in curveI.IntersectCurveCurve(curveJ, curveI.CurvePoints[0], curveI.CurvePoints[curveI.CurvePoints.Count - 1], curveJ.CurvePoints[0], curveJ.CurvePoints[curveJ.CurvePoints.Count - 1], 20, 20, Tolerance.Snap))
                    {
                        intersections[curveI].AddIfValueNotExisting(intersectionPoint, Tolerance.Snap);
                        intersections[curveJ].AddIfValueNotExisting(intersectionPoint, Tolerance.Snap);
                        // The count is checked after every addition, so the method stops on the
                        // very pair that pushes either curve past two points.
                        if (intersections[curveI].Count > 2)
                        {
                            return true;
                        }
                        if (intersections[curveJ].Count > 2)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }
        public PlaneObject CreatePlane(string planeName)
        {
            PlaneObject plane = new PlaneObject();
            AddSurface(plane, planeName);
            return plane;
        }
        public Surface CreateSurface(string surfaceName)
        {
            Surface surface = new Surface();
            AddSurface(surface, surfaceName);
            return surface;
        }
        /// <summary>
        /// Shared by every Create* surface method: it sets the owner and gives Name and DisplayName
        /// the same string, then appends to Surfaces. Names are not checked for uniqueness. List
        /// order matters later, because InitializeIntersectionCurves,
        /// SplitSurfacesWithIntersectionCurves and the coplanar overlap check all walk Surfaces by
        /// index.
        /// </summary>
        private void AddSurface(Surface surface, string name)
        {
            surface.GeometryPart = this;
            surface.Name = name;
            surface.DisplayName = name;
            Surfaces.Add(surface);
        }
        /// <summary>
        /// Passes true for markOwner; the three-argument overload lets the caller choose.
        /// </summary>
        public SurfaceObject CreateSurfaceObject(string surfaceName, Surface owner)
        {
            SurfaceObject surObj = new SurfaceObject(owner, surfaceName, true);
            AddSurface(surObj, surfaceName);
            return surObj;
        }
        public SurfaceObject CreateSurfaceObject(string surfaceName, Surface owner, bool markOwner)
        {
            SurfaceObject surObj = new SurfaceObject(owner, surfaceName, markOwner);
            AddSurface(surObj, surfaceName);
            return surObj;
        }
        public SurfaceObject CreateSurfaceObject(SurfaceObject surfObj)
        {
            // Creates a SurfaceObject that is the same as the other SurfaceObject
            SurfaceObject surObj = new SurfaceObject(surfObj.OwnerSurface, surfObj.Name, true);
            // Registers the copy under the source's name, so two surfaces now share that name and
            // FindSurface returns whichever comes earlier in Surfaces.
            AddSurface(surObj, surfObj.Name);
            return surObj;
        }
        public CylinderSurface CreateCylinder(string cylinderName)
        {
            CylinderSurface cyl = new CylinderSurface();
            AddSurface(cyl, cylinderName);
            return cyl;
        }
        public FacetSurface CreateFacetSurface(string name)
        {
            FacetSurface facSurf = new FacetSurface();
            AddSurface(facSurf, name);
            // AddSurface has just pointed the facet surface at this part and listed it in
            // Surfaces. This assignment gives it a separate, empty GeometryPart named after it
            // (for example, "Hull" becomes "HullGeoPart"), while it stays listed here.
            facSurf.GeometryPart = new GeometryPart()
            {
                Name = name + "GeoPart"
            };
            return facSurf;
        }
        /// <summary>
        /// For each room, every limit whose surface is a SurfaceObject first copies its owner's
        /// geometry, FunctionType and Outside flag. The owner surface is then registered with the
        /// limit's restriction plane and restriction. Limits with other surface types are skipped.
        /// The room's curve table is built from its own GeometryPart only after all of its limits
        /// are processed.
        /// </summary>
        public void InitializeRoomLimitIntersections()
        {
            foreach (Room room in Rooms)
            {
                foreach (SurfaceLimit limit in room.Limits)
                {
                    SurfaceObject surfaceLimitObject = limit.Surface as SurfaceObject;
                    if (surfaceLimitObject != null)
                    {
                        surfaceLimitObject.CopyOwnerGeometry();
                        limit.Surface.FunctionType = surfaceLimitObject.OwnerSurface.FunctionType;
                        limit.Surface.Outside = surfaceLimitObject.OwnerSurface.Outside;
                        // Registers the owner surface, not the SurfaceObject itself, with the
                        // room's solid handler.
                        room.AddSurfaceLimitToSolidHandler(surfaceLimitObject.OwnerSurface, limit.RestrictionPlane, limit.Restriction);
                    }
                }
                room.InitializeCurveTable(room.GeometryPart);
            }
        }
        /// <summary>
        /// Rooms are handled one after another. Within a room, the not-yet-valid intersection
        /// curves of its GeometryPart are intersected in parallel with Intersect(true), so those
        /// calls must not depend on each other. Rooms whose part has no intersection curves are
        /// skipped.
        /// </summary>
        public void CreateRoomLimitIntersections()
        {
            foreach (Room room in Rooms)
            {
                if (room.GeometryPart.IntersectionCurves.Count <= 0)
                {
                    continue;
                }
                // Parallel.ForEach enumerates IntersectionCurves directly, so that collection must
                // not be changed while the loop runs.
                Parallel.ForEach(room.GeometryPart.IntersectionCurves, delegate(IntersectionCurve intCurve)
                {
                    if (intCurve.IsValid == false)
                    {
                        intCurve.Intersect(true);
                    }
                });
            }
        }
        /// <summary>
        /// Always starts from a new topology, dropping any previous RoomArrangement, then adds each
        /// room's topology in Rooms order.
        /// </summary>
        public void AddRoomTopology()
        {
            RoomArrangement = new GALDALOR.Commons.RefGeometry.RefCellTopology();
            foreach (Room room in Rooms)
            {
                RoomArrangement.AddTopology(room.Topology);
            }
        }
        /// <summary>
        /// Only the name is set before the room is appended. Duplicate names are allowed, and
        /// FindRoom returns the first.
        /// </summary>
        public Room CreateRoom(string name)
        {
            Room room = new Room();
            room.Name = name;
            Rooms.Add(room);
            return room;
        }
        /// <summary>
        /// Collects the temporary rooms first and removes them in a second loop, because removing
        /// from Rooms inside a foreach over it would throw InvalidOperationException.
        /// </summary>
        public void RemoveTemporaryRooms()
        {
            List<Room> temporaryRooms = new List<Room>();
            foreach (Room room in Rooms)
            {
                if (room.IsTemporary)
                {
                    temporaryRooms.Add(room);
                }
            }
            foreach (Room tempRoom in temporaryRooms)
            {
                // IndexOf finds the first occurrence, so a room listed twice is collected twice
                // and loses one entry each time.
                Rooms.RemoveAt(Rooms.IndexOf(tempRoom));
            }
        }
        /// <summary>
        /// Offers every unordered surface pair once to CreateIntersectionCurve, so n surfaces give
        /// n(n-1)/2 calls; for example, 4 surfaces give 6. The name is built from both surface
        /// names, as in "intersection_A_B". CreateIntersectionCurve leaves out pairs that are
        /// already registered or whose bounding boxes are apart.
        /// </summary>
        private void InitializeIntersectionCurves()
        {
            for (int i = 0; i < Surfaces.Count - 1; i++)
            {
                for (int j = i + 1; j < Surfaces.Count; j++)
                {
                    Surface surface1 = Surfaces[i];
                    Surface surface2 = Surfaces[j];
                    string intCurveName = "intersection_" + surface1.Name + "_" + surface2.Name;
                    CreateIntersectionCurve(intCurveName, surface1, surface2);
                }
            }
        }
        /// <summary>
        /// Looping over the IntersectionCurves and intersect the surfaces, creates two trimmed surfaces.
        /// Copies the original surfaces before the intersection calculation.
        /// If this is not done then all the surfaces in the IntersectionCurves and their subcomponents are
        /// modified and already trimmed.
        /// </summary>
        private void CreateIntersectionCurves(CancellationTokenSource cancelSource = null)
        {
            // Works on a snapshot array, so the length and indices stay fixed while the pairs are
            // processed below, some of it in parallel.
            IntersectionCurve[] intersectionCurveList = IntersectionCurves.ToArray();
            int length = intersectionCurveList.Length;
            List<Surface> surfacesToPrepare;
            for (int i = 0; i < length; i++)
            {
                // Runs over every pair before the cross-pair pass below, which then reads the
                // pairs' Curves.
                intersectionCurveList[i].SetCurveIfAlreadyDefined(false);
            }
            if (cancelSource?.IsCancellationRequested == true)
            {
                return;
            }
            // One options object carries the caller's token to both Parallel.For loops. When the
            // token is cancelled, they throw OperationCanceledException, which is caught at the
            // end and ends the method quietly.
            SurfaceGeometryParallelOptions po = new SurfaceGeometryParallelOptions(Environment.ProcessorCount);
            if (cancelSource != null)
            {
                po.CancellationToken = cancelSource.Token;
            }
            // Finds points where curves of different pairs cross and lists the surfaces involved.
            // A false result means cancellation, and the method stops before any surface is copied
            // or prepared.
            if (!PostProcessCreatedIntersectionCurves(intersectionCurveList, length, out surfacesToPrepare, cancelSource))
            {
                return;
            }
            // Each surface to prepare is copied with an identity TransformationInfo before its
            // mesh is rebuilt. The copy keeps the faces as they were and serves as the source when
            // geometry is mapped back onto the prepared faces below.
            Dictionary<Surface, Surface> copiedSurfaces = new Dictionary<Surface, Surface>();
            foreach (Surface surface in surfacesToPrepare)
            {
                Surface copyThis = new Surface();
                copyThis.CopyFrom(surface, new TransformationInfo(), null);
                copiedSurfaces.Add(surface, copyThis);
            }
            // For every curve of every pair, UpdateIntersectionEntries runs first. Then the
            // intersection references, and each curve point linked to an intersection curve, are
            // marked AlwaysKeepVertex. This is the same marking SetAlwaysKeepVertex applies later,
            // here done before any mesh is prepared.
            for (int i = 0; i < length; i++)
            {
                IntersectionCurve intSurfPair = intersectionCurveList[i];
                for (int j = 0, numCurves = intSurfPair.Curves.Count; j < numCurves; j++)
                {
                    if (cancelSource?.IsCancellationRequested == true)
                    {
                        return;
                    }
                    Curve intCurve = intSurfPair.Curves[j];
                    intCurve.UpdateIntersectionEntries();
                    {
                        for (int k = 0, num2 = intCurve.IntersectionReferences.Count; k < num2; k++)
                        {
                            intCurve.IntersectionReferences[k].AlwaysKeepVertex = true;
                        }
                    }
                    {
                        for (int k = 0, num2 = intCurve.CurvePoints.Count; k < num2; k++)
                        {
                            CurvePoint curvePoint = intCurve.CurvePoints[k];
                            if (curvePoint.IntersectionCurves.Count > 0)
                            {
                                curvePoint.AlwaysKeepVertex = true;
                            }
                        }
                    }
                }
            }
            try
            {
                // Surfaces are prepared one per iteration in parallel. CleanupVertices is switched
                // off for every one of them before either branch runs.
                Parallel.For(0, surfacesToPrepare.Count, po, (int i) =>
                {
                    Surface currentSurface = surfacesToPrepare[i];
                    currentSurface.PrepareOptions.CleanupVertices = false;
                    // A surface with no SurfaceTrimmedPatch face only needs its mesh prepared. The
                    // mapping steps below apply only to surfaces with trimmed patches.
                    bool hasTrimmedPatch = currentSurface.Faces.Any(f => f.Geometry is SurfaceTrimmedPatch);
                    if (!hasTrimmedPatch)
                    {
                        currentSurface.PrepareSurfaceMesh();
                        return;
                    }
                    if (copiedSurfaces.TryGetValue(currentSurface, out var copiedSurface))
                    {
                        // MapNurbsSurfaces is set before PrepareSurfaceMesh and stays set.
                        // SplitSurfacesWithIntersectionCurves therefore maps these surfaces' faces
                        // again at its end, using the names of the replaced curves.
                        currentSurface.PrepareOptions.MapNurbsSurfaces = true;
                        currentSurface.PrepareSurfaceMesh();
                        currentSurface.MapFacesGeometryWithFaceGroups(copiedSurface.Faces, null, false, null);
                        foreach (Face currentSurfaceFace in currentSurface.Faces)
                        {
                            // Faces left without geometry after mapping get the surface's edge
                            // mesh precomputed and their geometry built at 8 by 8. Faces that were
                            // mapped only need their co-edges created.
                            if (currentSurfaceFace.Geometry == null)
                            {
                                currentSurface.PreComputeEdgeMesh(8, 8, currentSurface.CurveReferences, currentSurface.Edges);
                                currentSurfaceFace.CreateGeometry(8, 8);
                                continue;
                            }
                            currentSurfaceFace.CreateCoEdges();
                        }
                    }
                });
                if (cancelSource?.IsCancellationRequested == true)
                {
                    return;
                }
                // Runs only after all meshes are prepared. Each pair that is still invalid is
                // intersected with Intersect(false), one pair per iteration.
                Parallel.For(0, length, po, (int i) =>
                {
                    IntersectionCurve intSurfPair = intersectionCurveList[i];
                    if (!intSurfPair.IsValid)
                    {
                        intSurfPair.Intersect(false);
                    }
                });
            }
            catch (OperationCanceledException)
            {
                return;
            }
        }
        /// <summary>
        /// Works in two passes. The first, parallel pass intersects every curve of each pair with
        /// every curve of each later pair and records the points per surface the two pairs share.
        /// The second pass, on one thread, feeds those points into the curves' tolerant points
        /// through CurveReference. Returns false only on cancellation, and surfacesToPrepare then
        /// holds whatever had been collected.
        /// </summary>
        private bool PostProcessCreatedIntersectionCurves(IntersectionCurve[] intersectionCurveList, int length, out List<Surface> surfacesToPrepare, CancellationTokenSource cancelSource = null)
        {
            surfacesToPrepare = new List<Surface>();
            SurfaceGeometryParallelOptions po = new SurfaceGeometryParallelOptions(Environment.ProcessorCount);
            if (cancelSource != null)
            {
                po.CancellationToken = cancelSource.Token;
            }
            // More IntersectionCurves may have been added with Curves that already exist and are the same between the surfaces.
            // These curves need to be split at intersectionPoints. The point must be on the other IntersectionsCurves.
            List<KeyValuePair<Tuple<Curve, Curve>, List<Tuple<CurvePoint, Surface>>>>[] intPointsOnExistingCurves = intersectionCurveList.Select(_ => new List<KeyValuePair<Tuple<Curve, Curve>, List<Tuple<CurvePoint, Surface>>>>())
                                                                                                                                           .ToArray();
            try
            {
                // The outer loop ends at length - 2 because each ii pairs only with later indices.
                // With zero or one pair, the range is empty and no iteration runs.
                Parallel.For(0, length - 1, po, (int ii) =>
                {
                    po.CancellationToken.ThrowIfCancellationRequested();
                    IntersectionCurve intSurfPairI = intersectionCurveList[ii];
                    for (int jj = ii + 1; jj < length; jj++)
                    {
                        IntersectionCurve intSurfPairJ = intersectionCurveList[jj];
                        for (int indexI = 0; indexI < intSurfPairI.Curves.Count; indexI++)
                        {
                            Curve curveI = intSurfPairI.Curves[indexI];
                            for (int indexJ = 0; indexJ < intSurfPairJ.Curves.Count; indexJ++)
                            {
                                Curve curveJ = intSurfPairJ.Curves[indexJ];
                                if (!curveI.IsValid() || !curveJ.IsValid())
                                {
                                    // Don't handle if curves are not valid
                                    continue;
                                }
                                // Curve pairs with no intersection point add no entry, so both the
                                // merge and the second pass skip them.
                                List<CurvePoint> intPoints = curveI.IntersectCurveCurveIntersectionEntries(curveJ, 2, Tolerance.Snap, null);
                                if (intPoints.Count <= 0)
                                {
                                    continue;
                                }
                                List<Tuple<CurvePoint, Surface>> intPointsTuple = new List<Tuple<CurvePoint, Surface>>();
                                Tuple<Curve, Curve> curves = new Tuple<Curve, Curve>(curveI, curveJ);
                                // Each point is copied once per surface the two pairs share. For
                                // example, 3 points with 1 shared surface give 3 entries, and with
                                // 2 shared surfaces they give 6.
                                foreach (Surface intSurfPairISurface in intSurfPairI.GetIntersectingSurfaces(intSurfPairJ))
                                {
                                    for (int k = 0; k < intPoints.Count; k++)
                                    {
                                        CurvePoint p = intPoints[k];
                                        intPointsTuple.Add(new Tuple<CurvePoint, Surface>(new CurvePoint(p), intSurfPairISurface));
                                    }
                                }
                                // Added even when the pairs share no surface; the point list is
                                // then empty, and the second pass finds the key but records
                                // nothing.
                                intPointsOnExistingCurves[ii].Add(new KeyValuePair<Tuple<Curve, Curve>, List<Tuple<CurvePoint, Surface>>>(curves, intPointsTuple));
                            }
                        }
                    }
                });
            }
            catch (OperationCanceledException)
            {
                return false;
            }
            if (cancelSource?.IsCancellationRequested == true)
            {
                return false;
            }

            // Merge Intersection Tuples into a Dictionary
            Dictionary<Tuple<Curve, Curve>, List<Tuple<CurvePoint, Surface>>> mergedIntPoints = new Dictionary<Tuple<Curve, Curve>, List<Tuple<CurvePoint, Surface>>>();
            // Flattens the per-index lists into one dictionary keyed by the curve tuple. Tuple
            // compares its items with their default equality, and when a key appears twice, the
            // later entry replaces the earlier one.
            foreach (KeyValuePair<Tuple<Curve, Curve>, List<Tuple<CurvePoint, Surface>>> kvp in intPointsOnExistingCurves.SelectMany(list => list))
            {
                mergedIntPoints[kvp.Key] = kvp.Value;
            }

            // Walks the same pairs and curve pairs in the same order as the parallel pass, but
            // sequentially, so the updates to curve state below are applied one at a time in a
            // fixed order.
            for (int ii = 0; ii < length - 1; ii++)
            {
                IntersectionCurve intSurfPairI = intersectionCurveList[ii];
                for (int jj = ii + 1; jj < length; jj++)
                {
                    IntersectionCurve intSurfPairJ = intersectionCurveList[jj];
                    // Goes through every existing curve
                    for (int indexI = 0, numI = intSurfPairI.Curves.Count; indexI < numI; indexI++)
                    {
                        Curve curveI = intSurfPairI.Curves[indexI];
                        for (int indexJ = 0, numJ = intSurfPairJ.Curves.Count; indexJ < numJ; indexJ++)
                        {
                            if (cancelSource?.IsCancellationRequested == true)
                            {
                                return false;
                            }
                            Curve curveJ = intSurfPairJ.Curves[indexJ];
                            Tuple<Curve, Curve> curveTuple = new Tuple<Curve, Curve>(curveI, curveJ);
                            // The key is built from the same curve objects as in the parallel
                            // pass, so the lookup finds exactly the entries recorded there.
                            if (mergedIntPoints.TryGetValue(curveTuple, out var intPoints) && intPoints != null)
                            {
                                int numberOfIntPoints = intPoints.Count;

                                // Group by item2, since the item2 is surfaces, this is done to only update the tolerant vertex on a curve once
                                List<Tuple<Tuple<CurvePoint, CurvePoint>, Surface>> intPointsSameSurface = new List<Tuple<Tuple<CurvePoint, CurvePoint>, Surface>>();
                                for (int i = 0; i < numberOfIntPoints; i++)
                                {
                                    Tuple<CurvePoint, Surface> intPoint = intPoints[i];
                                    if (intPoint == null)
                                    {
                                        continue;
                                    }
                                    // For each point, the check runs once on curveI and once on
                                    // curveJ, each call getting its own new CurvePoint built from
                                    // the stored one. Every returned pair of cross points is
                                    // recorded once per surface the two pairs share.
                                    List<Tuple<CurvePoint, CurvePoint>> crossPoints =
                                        CurveReference.UpdateIntersectionReferenceCheckTolerantPoints(curveI, new CurvePoint(intPoint.Item1), intPoint.Item2);
                                    foreach (Tuple<CurvePoint, CurvePoint> crossPoint in crossPoints)
                                    {
                                        foreach (Surface intS in intSurfPairI.GetIntersectingSurfaces(intSurfPairJ))
                                        {
                                            intPointsSameSurface.Add(new Tuple<Tuple<CurvePoint, CurvePoint>, Surface>(crossPoint, intS));
                                        }
                                    }
                                    List<Tuple<CurvePoint, CurvePoint>> crossPoints2 =
                                        CurveReference.UpdateIntersectionReferenceCheckTolerantPoints(curveJ, new CurvePoint(intPoint.Item1), intPoint.Item2);
                                    foreach (Tuple<CurvePoint, CurvePoint> crossPoint in crossPoints2)
                                    {
                                        foreach (Surface intS in intSurfPairI.GetIntersectingSurfaces(intSurfPairJ))
                                        {
                                            intPointsSameSurface.Add(new Tuple<Tuple<CurvePoint, CurvePoint>, Surface>(crossPoint, intS));
                                        }
                                    }
                                    // The surface carried with the point is listed once, in
                                    // first-seen order. CreateIntersectionCurves copies and
                                    // prepares exactly these surfaces.
                                    if (!surfacesToPrepare.Contains(intPoint.Item2))
                                    {
                                        surfacesToPrepare.Add(intPoint.Item2);
                                    }
                                }
                                // Updates are applied only after all points of this curve pair
                                // have been checked, and each recorded cross-point pair is applied
                                // to both curves.
                                foreach (Tuple<Tuple<CurvePoint, CurvePoint>, Surface> crossPointSurface in intPointsSameSurface)
                                {
                                    CurveReference.UpdateIntersectionReferenceUpdateTolerantPoints(curveI, crossPointSurface.Item1, crossPointSurface.Item2);
                                    CurveReference.UpdateIntersectionReferenceUpdateTolerantPoints(curveJ, crossPointSurface.Item1, crossPointSurface.Item2);
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Collects for every surface the curves of its valid intersection pairs, splits the
        /// surface with them through EvaluateSplit, and keeps the added and removed curve records.
        /// Those records drive the replacement of removed curves on all surfaces. After that,
        /// vertices are marked, split surfaces get new meshes, and coplanar overlapping planes
        /// reconcile their boundary edges. Finally, surfaces flagged MapNurbsSurfaces map their
        /// pre-split faces onto the new ones.
        /// </summary>
        private void SplitSurfacesWithIntersectionCurves(CancellationTokenSource cancelSource = null)
        {
            EvaluateSurfaceSplitOptions options = EvaluateSurfaceSplitOptions.CreateDefaultCompartmentsTopology();
            Dictionary<Surface, List<Curve>> surfaceCurveListMap = new Dictionary<Surface, List<Curve>>();
            foreach (IntersectionCurve intCurve in IntersectionCurves)
            {
                if (!intCurve.IsValid)
                {
                    continue;
                }
                Surface surface = null;
                // Each pair contributes to both of its surfaces: the j loop handles Surface1, then
                // Surface2, and a null side is skipped.
                for (int j = 1; j <= 2; j++)
                {
                    if (cancelSource?.IsCancellationRequested == true)
                    {
                        return;
                    }
                    switch (j)
                    {
                        case 1:
                            surface = intCurve.Surface1;
                            break;
                        case 2:
                            surface = intCurve.Surface2;
                            break;
                    }
                    if (surface != null)
                    {
                        // Splitting at vertices happens only on the first side, so both surfaces
                        // receive the same split curve objects rather than two separate sets.
                        if (j == 1)
                        {
                            // Walks backwards from the last curve present at the start.
                            // RemoveAt(i) shifts only items above i, which are already done, and
                            // the pieces appended by AddRange also land above i, so no curve is
                            // split twice.
                            for (int i = intCurve.Curves.Count - 1; i >= 0; i--)
                            {
                                Curve originalCurve = intCurve.Curves[i];
                                if (options.SplitCurvesAtVertices)
                                {
                                    // Produces one new curve per segment, with
                                    // Tolerance.MinAngleGrad passed through; an empty result
                                    // leaves the original curve in place. Each piece drops its
                                    // intersection references and takes back only those of the
                                    // original that lie on it within Tolerance.Snap.
                                    List<Curve> curves = originalCurve.CreateNewCurveForEachCurveSegment(Tolerance.MinAngleGrad);
                                    if (curves.Count > 0)
                                    {
                                        foreach (Curve curve in curves)
                                        {
                                            curve.IntersectionReferences.Clear();
                                            AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(curve, originalCurve);
                                        }
                                        intCurve.Curves.RemoveAt(i);
                                        intCurve.Curves.AddRange(curves);
                                    }
                                }
                            }
                        }
                        // A surface in several pairs accumulates all their curves in one list.
                        // AddRange copies the current elements of intCurve.Curves, so later
                        // changes to the pair's own list are not seen here.
                        if (surfaceCurveListMap.TryGetValue(surface, out List<Curve> curveList))
                        {
                            curveList.AddRange(intCurve.Curves);
                        }
                        else
                        {
                            curveList = new List<Curve>();
                            curveList.AddRange(intCurve.Curves);
                            surfaceCurveListMap.Add(surface, curveList);
                        }
                    }
                }
            }
            List<Surface> surfacesToPrepare = new List<Surface>();
            List<CsisModelDefinition.SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesAddedAndRemoved = new List<CsisModelDefinition.SurfaceEvaluateSplit_CurvesAddedAndRemoved>();
            Dictionary<Surface, List<Face>> surfaceFaceMap = new Dictionary<Surface, List<Face>>();
            // Surfaces are processed in list order, and records from earlier surfaces shape how
            // later ones are merged, so reordering Surfaces changes the outcome.
            for (int i = 0; i < Surfaces.Count; i++)
            {
                if (cancelSource?.IsCancellationRequested == true)
                {
                    return;
                }
                Surface surface = Surfaces[i];
                // Snapshots every surface's faces before any split. These pre-split faces are what
                // MapFacesGeometryWithFaceGroups receives at the end. Dictionary.Add throws if the
                // same surface appears twice in Surfaces.
                surfaceFaceMap.Add(surface, surface.Faces.ToList());
                if (surfaceCurveListMap.TryGetValue(surface, out List<Curve> curveList))
                {
                    surface.EvaluateSplit(curveList, out List<CsisModelDefinition.SurfaceEvaluateSplit_CurvesAddedAndRemoved> curveAddedAndRemove, options);
                    surfacesToPrepare.Add(surface);
                    // Must run before InsertOldAndNewCurvesInList, so that this surface's new
                    // records are matched only against records from earlier surfaces.
                    UpdateVertexReferencesFromAddedCurvesToPreviousAddedCurves(curveAddedAndRemove, curvesAddedAndRemoved);
                    // Hard to find out whether a curve is really added twice to a given surface or not. There is an issue where a curve is
                    // added twice because the curve is split on the surface before and then the cut-in surface is split and the tuple is added a second time.
                    // This is resolved by sorting the surface list with surfaces based their bounding box and size. The list above contain 'first'
                    // every surface that contain a intersectionCurve and then every other surface which only contain a trimmed curve.
                    for (int j = i + 1; j < Surfaces.Count; j++)
                    {
                        // Only later surfaces that have intersection curves receive references
                        // from this split. Earlier surfaces have already been split.
                        Surface surface2 = Surfaces[j];
                        if (surfaceCurveListMap.TryGetValue(surface2, out var curveList2))
                        {
                            // This is to split the points if two curves overlaps
                            UpdateVertexReferencesFromAddedOverlappingCurves(curveList2, curveAddedAndRemove);
                        }
                    }
                    // Merges this surface's records into the running list. A record for a curve
                    // that was already manipulated has its tuples added to the existing record
                    // without duplicates; any other record is appended.
                    InsertOldAndNewCurvesInList(curveAddedAndRemove, curvesAddedAndRemoved);
                }
            }
            // Runs once, after all surfaces are split, so every record is known when removed
            // curves are replaced across all surfaces. The newCurveNamesMap it returns is used in
            // the final face mapping.
            ReplaceRemovedCurvesOnSurfacesForGlobalTopology(curvesAddedAndRemoved, out Dictionary<string, List<string>> newCurveNamesMap);
            for (int i = 0; i < Surfaces.Count; i++)
            {
                if (cancelSource?.IsCancellationRequested == true)
                {
                    return;
                }
                Surface surface = Surfaces[i];
                // Only when splitting at vertices is enabled; centre-plane curves found there are
                // set to insert a vertex at every segment change.
                if (options.SplitCurvesAtVertices)
                {
                    // Updates curves that are in the centerplane
                    UpdateCenterLineCurves(surface);
                }
            }
            // Set AlwaysKeepVertex to true for curves with Intersection References
            foreach (IntersectionCurve intCurve in IntersectionCurves)
            {
                if (cancelSource?.IsCancellationRequested == true)
                {
                    return;
                }
                foreach (Curve curveI in intCurve.Curves)
                {
                    SetAlwaysKeepVertex(curveI);
                }
            }
            // New split curves from all records get the same AlwaysKeepVertex marking as the
            // intersection curves above.
            foreach (CsisModelDefinition.SurfaceEvaluateSplit_CurvesAddedAndRemoved curveAdd in curvesAddedAndRemoved)
            {
                if (cancelSource?.IsCancellationRequested == true)
                {
                    return;
                }
                foreach (Tuple<Curve, Curve> curves in curveAdd.GetAllNewSplitCurves())
                {
                    SetAlwaysKeepVertex(curves.Item1);
                }
            }
            SurfaceGeometryParallelOptions po = new SurfaceGeometryParallelOptions();
            if (cancelSource != null)
            {
                po.CancellationToken = cancelSource.Token;
            }
            try
            {
                // Only the surfaces that EvaluateSplit processed are prepared, in parallel. A
                // cancellation caught here is swallowed, and execution continues with the overlap
                // step.
                Parallel.ForEach(surfacesToPrepare, po, (Surface surface) =>
                {
                    po.CancellationToken.ThrowIfCancellationRequested();
                    surface.PrepareSurfaceMesh();
                });
            }
            catch (OperationCanceledException)
            {
            }
            try
            {
                // For each planar surface, later surfaces whose bounding boxes overlap or touch
                // within 0.5 and that lie in the same plane are handled in both directions, i
                // against j and then j against i. Each unordered pair is visited once.
                for (int i = 0; i < Surfaces.Count - 1; i++)
                {
                    Surface surfI = Surfaces[i];
                    if (surfI.IsPlane(out PlaneObject planeI))
                    {
                        for (int j = i + 1; j < Surfaces.Count; j++)
                        {
                            Surface surfJ = Surfaces[j];
                            if (surfI.BoundingBox.IsOverlappingOrTouching(surfJ.BoundingBox, 0.5) && surfJ.IsPlane(out PlaneObject planeJ) && planeI.IsSamePlaneAs(planeJ))
                            {
                                surfI.HandleOverlappingEdgesOnSurfaceBoundaries(surfJ);
                                surfJ.HandleOverlappingEdgesOnSurfaceBoundaries(surfI);
                            }
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            // Only surfaces carrying MapNurbsSurfaces are mapped, as CreateIntersectionCurves sets
            // for surfaces with trimmed patches. Their pre-split faces from surfaceFaceMap are
            // mapped together with the name map of replaced curves.
            foreach (Surface surface in Surfaces)
            {
                if (surface.PrepareOptions.MapNurbsSurfaces)
                {
                    surface.MapFacesGeometryWithFaceGroups(surfaceFaceMap[surface], newCurveNamesMap, true, null);
                }
            }
        }
        /// <summary>
        /// For a surface where IsAtPortSide(false) holds and whose lowest Y is within
        /// Tolerance.Snap1D of zero, each referenced curve whose minimum and maximum Y both lie
        /// within Snap1D of zero is set to insert a vertex at each segment change. Curves with only
        /// their maximum Y near zero are left alone.
        /// </summary>
        private void UpdateCenterLineCurves(Surface surface)
        {
            if (surface.IsAtPortSide(false))
            {
                if (Math.Abs(surface.BoundingBox.MinPoint.Y) < GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap1D)
                {
                    foreach (CurveReference curveReference in surface.CurveReferences)
                    {
                        if (Math.Abs(curveReference.Curve.BoundingBox.MaxPoint.Y) < GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap1D)
                        {
                            // If its mirrored on the centerline then split it.
                            if (Math.Abs(curveReference.Curve.BoundingBox.MinPoint.Y) < GALDALOR.Commons.SurfaceGeometry.Tolerance.Snap1D)
                            {
                                curveReference.Curve.DoInsertVertexAtEachSegmentChange = true;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Turns per-surface split records into replacements that hold across all surfaces.
        /// allRemovedToNewCurveToReplace maps surface to removed curve to current pieces, and
        /// crossedRemovedToNewCurveToReplace maps each piece back to every curve it descends from.
        /// When a piece is removed later, its ancestors swap it for its own pieces. Example: A
        /// splits into B1 and B2, giving A→{B1,B2}, B1→{A} and B2→{A}. Then B1 splits into C1 and
        /// C2, giving A→{B2,C1,C2}, B1→{C1,C2}, and C1 and C2 each mapping to {B1,A}.
        /// </summary>
        private void ReplaceRemovedCurvesOnSurfacesForGlobalTopology(List<CsisModelDefinition.SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesAddedAndRemoved, out Dictionary<string, List<string>> newCurveNamesMap)
        {
            // Store Surface that a curve is removed from, then the current curve on the surface and the curves its changed to
            Dictionary<Surface, Dictionary<Curve, HashSet<Curve>>> allRemovedToNewCurveToReplace = new Dictionary<Surface, Dictionary<Curve, HashSet<Curve>>>();
            // Store Surface that a curve is removed from, then the current curves on the surface and changed to multiple new curves from other surfaces
            Dictionary<Curve, HashSet<Curve>> crossedRemovedToNewCurveToReplace = new Dictionary<Curve, HashSet<Curve>>();
            newCurveNamesMap = new Dictionary<string, List<string>>();
            // If there is no surface found, just add the surface as dummy
            Surface dummy = new Surface();
            // Records are read in merge order, which is surface order, so a removed curve that was
            // a piece of an earlier record finds that record's entries already stored. The dummy
            // surface collects curves that no surface references; its entries only feed
            // newCurveNamesMap and never change a surface.
            foreach (CsisModelDefinition.SurfaceEvaluateSplit_CurvesAddedAndRemoved curveAddRemove in curvesAddedAndRemoved)
            {
                foreach (Curve removedCurve in curveAddRemove.GetAllRemovedCurves())
                {
                    // Targets every surface that still references the removed curve, plus every
                    // real surface that has already recorded it as removed, so an earlier
                    // replacement on another surface is extended rather than lost.
                    HashSet<Surface> surfacesToReplace = Surfaces.Where(s => s.CurveReferences.Any(c => c.Curve == removedCurve))
                                                                 .ToHashSet();
                    surfacesToReplace.UnionWith(allRemovedToNewCurveToReplace.Where(c => c.Key != dummy && c.Value.ContainsKey(removedCurve))
                                                                             .Select(c => c.Key));
                    HashSet<Curve> newCurves = curveAddRemove.GetNewSplitCurvesFromRemovedCurve(removedCurve);
                    HashSet<Curve> crossedOldCurves = new HashSet<Curve>();
                    // removedCurve came from an earlier split. Each ancestor's entry therefore
                    // drops it and gains its new pieces, and its back-link is then deleted because
                    // removedCurve no longer stands in for anything.
                    if (crossedRemovedToNewCurveToReplace.ContainsKey(removedCurve))
                    {
                        crossedOldCurves = crossedRemovedToNewCurveToReplace[removedCurve];
                        foreach (Curve crossedCurve in crossedOldCurves)
                        {
                            // the crossed curves can have been removed on one surface and only replaced on another surface, then we must remove any replaced curve from the removed list
                            foreach (KeyValuePair<Surface, Dictionary<Curve, HashSet<Curve>>> surfaceCurveMap in allRemovedToNewCurveToReplace)
                            {
                                if (surfaceCurveMap.Value.ContainsKey(crossedCurve))
                                {
                                    surfaceCurveMap.Value[crossedCurve].Remove(removedCurve);
                                    UpdateGlobalTopologyCurvesToReplaceMap(allRemovedToNewCurveToReplace, crossedCurve, surfaceCurveMap.Key, newCurves);
                                }
                            }
                        }
                        crossedRemovedToNewCurveToReplace.Remove(removedCurve);
                    }
                    if (surfacesToReplace.Any())
                    {
                        foreach (Surface surface in surfacesToReplace)
                        {
                            UpdateGlobalTopologyCurvesToReplaceMap(allRemovedToNewCurveToReplace, removedCurve, surface, newCurves);
                        }
                    }
                    else
                    {
                        // If the curve is not found on any surface
                        UpdateGlobalTopologyCurvesToReplaceMap(allRemovedToNewCurveToReplace, removedCurve, dummy, newCurves);
                    }
                    // Each new piece remembers removedCurve and all of removedCurve's ancestors,
                    // so a later split of the piece can update every one of them at once.
                    foreach (Curve newCurve in newCurves)
                    {
                        if (!crossedRemovedToNewCurveToReplace.ContainsKey(newCurve))
                        {
                            crossedRemovedToNewCurveToReplace.Add(newCurve, new HashSet<Curve>() { removedCurve });
                        }
                        else
                        {
                            crossedRemovedToNewCurveToReplace[newCurve].Add(removedCurve);
                        }
                        crossedRemovedToNewCurveToReplace[newCurve].UnionWith(crossedOldCurves);
                    }
                }
            }
            // Replaces all the removed curves from Surfaces, this replaces EvaluateSplit for globaltopology
            foreach (KeyValuePair<Surface, Dictionary<Curve, HashSet<Curve>>> surfaceCurveReplaceMap in allRemovedToNewCurveToReplace)
            {
                // Added curves are the new subsplit curves from the replaced curves
                foreach (KeyValuePair<Curve, HashSet<Curve>> curveRepMap in surfaceCurveReplaceMap.Value)
                {
                    // Pieces that no surface references are kept out of the replacement. They are
                    // still recorded under the removed curve's name in newCurveNamesMap, which is
                    // later passed to face mapping.
                    List<Curve> addedCurves = new List<Curve>();
                    foreach (Curve curve in curveRepMap.Value)
                    {
                        // Ignore any curves that is not used on a surface
                        if (Surfaces.Any(s => s.CurveReferences.Any(c => c.Curve == curve)))
                        {
                            addedCurves.Add(curve);
                        }
                        // Add all 'remaining' curves as its added to the Room structure
                        newCurveNamesMap.AddToNewOrExistingKey(curveRepMap.Key.Name, curve.Name);
                    }
                    // If none of the pieces is used on any surface, the removed curve stays on the
                    // surface unchanged.
                    if (addedCurves.Count == 0)
                    {
                        continue;
                    }
                    // The old curve is removed before the pieces are added; dummy entries were
                    // needed only for the name map above.
                    if (surfaceCurveReplaceMap.Key != dummy)
                    {
                        //Replace the curve
                        surfaceCurveReplaceMap.Key.RemoveCurve(curveRepMap.Key);
                        foreach (Curve curve in addedCurves)
                        {
                            surfaceCurveReplaceMap.Key.AddCurve(curve);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Get-or-create lookup. The first set given for a surface and curve is stored itself, not
        /// copied. Later UnionWith or Remove calls on that entry therefore change the same set
        /// object wherever else it is held, including entries for other surfaces that received the
        /// same set in one loop.
        /// </summary>
        private static void UpdateGlobalTopologyCurvesToReplaceMap(Dictionary<Surface, Dictionary<Curve, HashSet<Curve>>> curvesToReplaceMap, Curve curveToReplace, Surface surface, HashSet<Curve> curvesToAdd)
        {
            Dictionary<Curve, HashSet<Curve>> curveReplacementDict;
            if (!curvesToReplaceMap.ContainsKey(surface))
            {
                curveReplacementDict = new Dictionary<Curve, HashSet<Curve>>();
                curvesToReplaceMap.Add(surface, curveReplacementDict);
            }
            else
            {
                curveReplacementDict = curvesToReplaceMap[surface];
            }
            if (!curveReplacementDict.ContainsKey(curveToReplace))
            {
                curveReplacementDict.Add(curveToReplace, curvesToAdd);
            }
            else
            {
                curveReplacementDict[curveToReplace].UnionWith(curvesToAdd);
            }
        }
        /// <summary>
        /// Marks every intersection reference of the curve, and each curve point linked to at least
        /// one intersection curve, with AlwaysKeepVertex. Points without such links keep their
        /// current flag.
        /// </summary>
        private static void SetAlwaysKeepVertex(Curve intersectionCurve)
        {
            foreach (CurvePoint intPoint in intersectionCurve.IntersectionReferences)
            {
                intPoint.AlwaysKeepVertex = true;
            }
            foreach (CurvePoint cp in intersectionCurve.CurvePoints)
            {
                if (cp.IntersectionCurves.Count > 0)
                {
                    cp.AlwaysKeepVertex = true;
                }
            }
        }
        /// <summary>
        /// For each curve of a later surface, finds the first record whose manipulated curve is
        /// that curve. It then copies onto the curve those intersection references of each new
        /// split piece in that record that lie on it. Curves without a record are skipped.
        /// </summary>
        private static void UpdateVertexReferencesFromAddedOverlappingCurves(List<Curve> intCurves, List<CsisModelDefinition.SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesAddedAndRemoved)
        {
            foreach (Curve intCurve in intCurves)
            {
                var curveAddedAndRemoved = curvesAddedAndRemoved.FirstOrDefault(c => c.ManipulatedCurve?.Curve == intCurve);
                if (curveAddedAndRemoved != null)
                {
                    foreach (Tuple<Curve, Curve> tupleSplitCurves in curveAddedAndRemoved.GetAllNewSplitCurves())
                    {
                        AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(intCurve, tupleSplitCurves.Item1);
                    }
                }
            }
        }
        /// <summary>
        /// Copies each intersection reference of overlappingCurve that lies on curveToUpdate within
        /// Tolerance.Snap, as a new CurvePoint added through AddIfValueNotExisting. The references
        /// of overlappingCurve are only read.
        /// </summary>
        private static void AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(Curve curveToUpdate, Curve overlappingCurve)
        {
            foreach (CurvePoint cp in overlappingCurve.IntersectionReferences)
            {
                if (curveToUpdate.IsCurvePointOnCurve(cp, Tolerance.Snap))
                {
                    CurvePoint newCp = new CurvePoint(cp);
                    curveToUpdate.IntersectionReferences.AddIfValueNotExisting(newCp);
                }
            }
        }
        /// <summary>
        /// For each split piece in the current surface's records: if an earlier record manipulated
        /// that very piece, the piece's references are copied to every piece of that record.
        /// Otherwise, each earlier record that lists the same piece among its new curves gets
        /// references copied from the piece to its manipulated curve, and from its manipulated
        /// curve to its other pieces.
        /// </summary>
        private static void UpdateVertexReferencesFromAddedCurvesToPreviousAddedCurves(List<CsisModelDefinition.SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesAddedAndRemoved, List<CsisModelDefinition.SurfaceEvaluateSplit_CurvesAddedAndRemoved> partCurvesAddedAndRemoved)
        {
            foreach (CsisModelDefinition.SurfaceEvaluateSplit_CurvesAddedAndRemoved curveAddedRemoved in curvesAddedAndRemoved)
            {
                foreach (Tuple<Curve, Curve> curveReplaced in curveAddedRemoved.GetAllNewSplitCurves())
                {
                    CsisModelDefinition.SurfaceEvaluateSplit_CurvesAddedAndRemoved newCurveAddedRemoved = partCurvesAddedAndRemoved.FirstOrDefault(c => c.ManipulatedCurve != null && c.ManipulatedCurve.Curve == curveReplaced.Item1);
                    if (newCurveAddedRemoved != null)
                    {
                        foreach (Tuple<Curve, Curve> tupleSplitCurves in newCurveAddedRemoved.GetAllNewSplitCurves())
                        {
                            // The source is the earlier record's manipulated curve, which is the
                            // same object as curveReplaced.Item1, given the lookup above.
                            AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(tupleSplitCurves.Item1, newCurveAddedRemoved.ManipulatedCurve.Curve);
                        }
                    }
                    else
                    {
                        foreach (CsisModelDefinition.SurfaceEvaluateSplit_CurvesAddedAndRemoved otherCurveAddedRemoved in partCurvesAddedAndRemoved)
                        {
                            if (otherCurveAddedRemoved.ManipulatedCurve != null)
                            {
                                // Records without a manipulated curve are skipped here, just as
                                // the lookup above skips them.
                                if (otherCurveAddedRemoved.GetAllNewSplitCurves().Exists(t => t.Item1 == curveReplaced.Item1))
                                {
                                    AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(otherCurveAddedRemoved.ManipulatedCurve.Curve, curveReplaced.Item1);
                                    foreach (Tuple<Curve, Curve> tuples in otherCurveAddedRemoved.GetAllNewSplitCurves())
                                    {
                                        if (tuples.Item1 == curveReplaced.Item1)
                                        {
                                            continue;
                                        }
                                        AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(tuples.Item1, otherCurveAddedRemoved.ManipulatedCurve.Curve);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Matches records with == on ManipulatedCurve. The tuple lists are merged through
        /// List.Contains, which compares Tuple items by value, so a tuple holding the same two
        /// curves is not added twice.
        /// </summary>
        private static void InsertOldAndNewCurvesInList(List<CsisModelDefinition.SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesAddedAndRemoved, List<CsisModelDefinition.SurfaceEvaluateSplit_CurvesAddedAndRemoved> partCurvesAddedAndRemoved)
        {
            foreach (CsisModelDefinition.SurfaceEvaluateSplit_CurvesAddedAndRemoved tuple in curvesAddedAndRemoved)
            {
                CsisModelDefinition.SurfaceEvaluateSplit_CurvesAddedAndRemoved oldAndNewCurve = partCurvesAddedAndRemoved.FirstOrDefault(c => c.ManipulatedCurve == tuple.ManipulatedCurve);
                // Add the curve as a curve that has been already manipulated
                if (oldAndNewCurve != null)
                {
                    foreach (Tuple<Curve, Curve> tuples in tuple.SplitCurvesOnNewCurve)
                    {
                        if (oldAndNewCurve.SplitCurvesOnNewCurve.Contains(tuples) == false)
                        {
                            oldAndNewCurve.SplitCurvesOnNewCurve.Add(tuples);
                        }
                    }
                    foreach (Tuple<Curve, Curve> tuples in tuple.SplitCurvesOnRemovedCurve)
                    {
                        if (oldAndNewCurve.SplitCurvesOnRemovedCurve.Contains(tuples) == false)
                        {
                            oldAndNewCurve.SplitCurvesOnRemovedCurve.Add(tuples);
                        }
                    }
                    continue;
                }
                partCurvesAddedAndRemoved.Add(tuple);
            }
        }
        /// <summary>
        /// The order is required: intersection curves must exist for every surface pair before
        /// their points are reconciled and intersected, and splitting reads the resulting valid
        /// curves. Cancellation is checked here only between the last two steps; each step also
        /// checks it internally.
        /// </summary>
        public void CreateGlobalTopology(CancellationTokenSource cancelSource = null)
        {
            InitializeIntersectionCurves();
            CreateIntersectionCurves(cancelSource);
            if (cancelSource?.IsCancellationRequested == true)
            {
                return;
            }
            SplitSurfacesWithIntersectionCurves(cancelSource);
        }
        /// <summary>
        /// CREATES a topology with a cell for each room inside the ship
        /// </summary>
        /// <param name="allowMirroring">Specifies if surfaces with missing centerline surface should be mirrored</param>
        public void GenerateGlobalTopology(bool allowMirroring, bool allowLooseEdgesInCellTopology = false, CancellationTokenSource cancelSource = null, bool ignoreNonWatertightPanels = false)
        {
            // Clears the compartment log category first, then builds a new RoomArrangement from
            // this part, replacing any previous topology. The loose-edge flag goes to the topology
            // constructor, and ignoreNonWatertightPanels goes to AddGeometryPart.
            Service.LogService.ClearMessageCategory(Service.Model.Constants.LogServiceCompartmentCategory);
            RoomArrangement = new GALDALOR.Commons.RefGeometry.RefCellTopology(allowLooseEdgesInCellTopology);
            RoomArrangement.AddGeometryPart(this, ignoreNonWatertightPanels);
            RoomArrangement.GenerateGlobalTopology(allowMirroring, cancelSource);
        }
        /// <summary>
        /// This creates cells from a given topology. It then creates the boundaries for the cell and from the boundaries the 
        /// compartments are added as a new Compartment object to the list inside the GeomertyPart. 
        /// For the purposes of this to work, the RefCell3D of the new geometryPart must have the proper geometry points as generated from the 
        /// GenerateGlobalTopology function.
        /// </summary>
        public void GenerateCompartments(CancellationTokenSource cancelSource = null)
        {
            // Generate cells from mesh
            RoomArrangement.GenerateCells();
            // GenerateCells above needs RoomArrangement to be set, normally by
            // GenerateGlobalTopology. The steps run in dependency order: compartments need the
            // cells, and bounding boxes and points need the compartments. A cancelled token stops
            // between steps and leaves the later steps undone.
            if (cancelSource?.IsCancellationRequested == true)
            {
                return;
            }
            // Also rebuilds the face-to-co-face links that later neighbour searches read.
            GenerateCompartmentsFromCellsUnordered();
            if (cancelSource?.IsCancellationRequested == true)
            {
                return;
            }
            CalculateCompartmentsBoundingBox();
            if (cancelSource?.IsCancellationRequested == true)
            {
                return;
            }
            CalculateCompartmentsGeometryPoints();
        }
        /// <summary>
        /// This function goes through all Compartments in a geometryPart and calculates the Volume.
        /// The geometryPart has to be a result of a GenerateCompartments function.
        /// </summary>
        public void CalculateCompartmentsVolumeFromCells()
        {
            // Resets IsOutside on every compartment before computing its volume, so
            // MarkOutsideCompartment starts with none marked. With fewer than two compartments,
            // none is marked at all.
            foreach (Compartment compartment in Compartments)
            {
                compartment.IsOutside = false;
                CalculateCompartmentVolumeFromCells(compartment);
            }
            MarkOutsideCompartment();
        }
        /// <summary>
        /// This function calculates the volume, and Cds of a compartment from the Cells attached to the compartment.
        /// The compartment has to be a result of a GenerateCompartments function.
        /// </summary>
        /// <param name="comp"></param>
        private static void CalculateCompartmentVolumeFromCells(Compartment comp)
        {
            // Sums cell volumes and volume-weighted centres of gravity. For example, a cell of
            // volume 2 with CgX 1 and a cell of volume 6 with CgX 5 give Volume 8 and CgX (2·1 +
            // 6·5) / 8 = 4.
            double v = 0;
            double cgX = 0;
            double cgY = 0;
            double cgZ = 0;
            foreach (GALDALOR.Commons.RefGeometry.RefCell3D cell in comp.Cells)
            {
                // A single cell below Tolerance.Default zeroes the whole compartment's volume and
                // centre, even if its other cells have volume.
                if (cell.Volume < Tolerance.Default) // We never want a compartment with zero volume.
                {
                    comp.Volume = 0;
                    comp.CgX = 0;
                    comp.CgY = 0;
                    comp.CgZ = 0;
                    return;
                }
                v += cell.Volume;
                cgX += cell.CgX * cell.Volume;
                cgY += cell.CgY * cell.Volume;
                cgZ += cell.CgZ * cell.Volume;
            }
            comp.Volume = v;
            // When the summed volume is not above Tolerance.Intersect, Volume is stored but the Cg
            // values keep whatever they held, which avoids dividing by a near-zero value. A
            // compartment with no cells gets Volume 0 this way.
            if (v > Tolerance.Intersect)
            {
                comp.CgX = cgX / v;
                comp.CgY = cgY / v;
                comp.CgZ = cgZ / v;
            }
        }
        /// <summary>
        /// Mark the compartment with the largest volume as the "Outside" compartment.
        /// Handles the special case where there are 2 comaprtments, and they are identical in volume, but the outside contains a void.
        /// </summary>
        private void MarkOutsideCompartment()
        {
            // With exactly two compartments, each side's volume falls back to its bounding-box
            // volume when below Tolerance.Default, and the two are compared.
            Compartment[] compartmentsArray = Compartments.ToArray();
            if (Compartments.Count == 2)
            {
                double v0 = compartmentsArray[0].Volume > Tolerance.Default ? compartmentsArray[0].Volume : compartmentsArray[0].BoundingBox.Volume;
                double v1 = compartmentsArray[1].Volume > Tolerance.Default ? compartmentsArray[1].Volume : compartmentsArray[1].BoundingBox.Volume;
                if (Math.Abs(v1 - v0) < Tolerance.Default)
                { // This is the special case. The volumes are identical to precision.
                    // If the volumes are equal within Tolerance.Default and one compartment has a
                    // single cell while the other has several, the single-cell one is marked
                    // outside and the method returns. For example, volumes 100 and 100 with cell
                    // counts 1 and 3 mark compartment 0.
                    if (compartmentsArray[0].Cells.Count == 1 && compartmentsArray[1].Cells.Count > 1
                        || compartmentsArray[1].Cells.Count == 1 && compartmentsArray[0].Cells.Count > 1)
                    { // one compartment contains void inside shell.
                        if (compartmentsArray[0].Cells.Count == 1)
                        { //This is the Void
                            compartmentsArray[0].IsOutside = true;
                            return;
                        }
                        //This is the Void
                        compartmentsArray[1].IsOutside = true;
                        return;
                    }
                }

                // Otherwise compartment 0 is marked when its volume is larger or near zero, and
                // compartment 1 in every other case, including ties without the single-cell
                // pattern. For example, v0 = 80 and v1 = 120 mark compartment 1.
                if (v0 > v1 || Math.Abs(v0) < Tolerance.Default)
                {
                    compartmentsArray[0].IsOutside = true;
                }
                else
                {
                    compartmentsArray[1].IsOutside = true;
                }

                return;
            }
            if (Compartments.Count > 2) // More than two compartment are very difficult
            {
                // With more than two compartments, the cells are split into face-connected lumps,
                // and the largest cell of each lump marks its compartment as outside, so several
                // compartments can be marked.
                List<GALDALOR.Commons.RefGeometry.RefCell3D> firstCellList = new List<GALDALOR.Commons.RefGeometry.RefCell3D>();
                List<GALDALOR.Commons.RefGeometry.RefCell3D> remainingCells = new List<GALDALOR.Commons.RefGeometry.RefCell3D>();
                remainingCells.AddRange(RoomArrangement.Cells);
                // Zero-volume cells borrow their bounding-box volume for the size comparison and
                // are set back to 0 afterwards.
                GALDALOR.Commons.RefGeometry.RefCell3D[] tmpCells = RoomArrangement.Cells.Where(c => c.Volume < Tolerance.Default).ToArray();
                foreach (GALDALOR.Commons.RefGeometry.RefCell3D cell in tmpCells)
                {
                    cell.Volume = cell.GetBoundingBox().Volume;
                }
                // Each call removes at least its start cell from remainingCells, so the loop ends,
                // and one largest cell is collected per connected group.
                while (remainingCells.Count > 0)
                {
                    firstCellList.Add(DetectLumpLargestCell(remainingCells[0], remainingCells[0], remainingCells));
                }
                foreach (GALDALOR.Commons.RefGeometry.RefCell3D cell in tmpCells)
                {
                    cell.Volume = 0;
                }
                // Any compartment holding one of the collected cells is marked. Flags are only set
                // here; the clearing happens earlier, in CalculateCompartmentsVolumeFromCells.
                foreach (GALDALOR.Commons.RefGeometry.RefCell3D c in firstCellList)
                {
                    foreach (Compartment comp in Compartments)
                    {
                        if (comp.Cells.Contains(c))
                        {
                            comp.IsOutside = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// This function recursively loops over all currentCells faces and marks findes candidate cells as neighbours
        /// </summary>
        /// <param name="currentCell"></param>
        /// <param name="candidateCell"></param>
        /// <param name="RemainingCells"></param>
        /// <returns></returns>
        private static GALDALOR.Commons.RefGeometry.RefCell3D DetectLumpLargestCell(GALDALOR.Commons.RefGeometry.RefCell3D currentCell, GALDALOR.Commons.RefGeometry.RefCell3D candidateCell, List<GALDALOR.Commons.RefGeometry.RefCell3D> RemainingCells)
        {
            // Depth-first walk from currentCell. It removes the cell from RemainingCells, then
            // follows each face shared by exactly two co-faces to the cell on the other side, if
            // that cell is still remaining. It returns the largest-volume cell seen, starting from
            // candidateCell. Recursion depth grows with the length of a chain of connected cells.
            RemainingCells.Remove(currentCell);
            if (RemainingCells.Count > 0)
            {
                foreach (GALDALOR.Commons.RefGeometry.RefCoFace face in currentCell.Faces)
                {
                    if (face.Face.CoFaces.Count != 2)
                    {
                        continue;
                    }
                    // The neighbour is the cell of the other co-face. Faces with any other co-face
                    // count are skipped, and a neighbour already removed is skipped, so each cell
                    // is visited once.
                    GALDALOR.Commons.RefGeometry.RefCell3D newCell = face.Face.CoFaces.FirstOrDefault(f => f != face)?.Cell;
                    if (!RemainingCells.Contains(newCell))
                    {
                        continue;
                    }
                    if (newCell != null && candidateCell.Volume < newCell.Volume)
                    {
                        candidateCell = newCell;
                    }
                    // The recursive result is compared as well, so a larger cell deeper in the
                    // lump replaces the current candidate.
                    GALDALOR.Commons.RefGeometry.RefCell3D candidateCell2 = DetectLumpLargestCell(newCell, candidateCell, RemainingCells);
                    if (candidateCell2.Volume > candidateCell.Volume)
                    {
                        candidateCell = candidateCell2;
                    }
                }
                return candidateCell;
            }
            return candidateCell;
        }
        /// <summary>
        /// This function calculates the BoundingBox of a Compartment created by a GenerateCompartments function
        /// </summary>
        private void CalculateCompartmentsBoundingBox()
        {
            // Each box is the union of its cells' boxes, starting from a reset box. A compartment
            // without cells keeps the reset box.
            foreach (Compartment compartment in Compartments)
            {
                BoundingBox cmpBB = new BoundingBox();
                cmpBB.Reset();
                foreach (GALDALOR.Commons.RefGeometry.RefCell3D refCell in compartment.Cells)
                {
                    BoundingBox bRef = refCell.GetBoundingBox();
                    cmpBB.Update(bRef);
                }
                compartment.BoundingBox = cmpBB;
            }
        }
        /// <summary>
        /// Calculates the compartment geometry points from the Geometry points of the cell.
        /// Overlap is possible in this method.
        /// </summary>
        private void CalculateCompartmentsGeometryPoints()
        {
            foreach (Compartment compartment in Compartments)
            {
                // Concatenates every cell's geometry points, so a point shared by neighbouring
                // cells appears once per cell.
                List<Point3DS> compGeomPoints = new List<Point3DS>();
                foreach (GALDALOR.Commons.RefGeometry.RefCell3D refCell in compartment.Cells)
                {
                    foreach (OBBEBEX.One.Geometry.Point3D p3d in refCell.GetGeometryPoints())
                    {
                        compGeomPoints.Add(new Point3DS(p3d.X, p3d.Y, p3d.Z));
                    }
                }
                compartment.GeometryPoints = compGeomPoints;
            }
        }
        /// <summary>
        /// Does a combined graph and cellular generation combined. Much faster than doing it separately and iteratively.
        /// </summary>
        /// <param name="doMirror"></param>
        public void GenerateRoomArrangement(bool doMirror, bool allowLooseEdgesInCellTopology = false, CancellationTokenSource cancelSource = null)
        {
            // Runs GenerateGlobalTopology, then GenerateCompartments. ignoreNonWatertightPanels
            // keeps its default of false here, and volumes and the outside flag are not computed.
            GenerateGlobalTopology(doMirror, allowLooseEdgesInCellTopology, cancelSource);
            if (cancelSource?.IsCancellationRequested == true)
            {
                return;
            }
            GenerateCompartments(cancelSource);
        }
        /// <summary>
        /// Generates compartments from Cells in geometrypart topology.
        /// </summary>
        private void GenerateCompartmentsFromCellsUnordered()
        {
            // Replaces the compartment collection, then links each face back to every co-face that
            // uses it and each co-face to its cell. The neighbour searches here and in
            // DetectLumpLargestCell depend on these links.
            _compartments = new ConcurrentCollection<Compartment>();
            foreach (GALDALOR.Commons.RefGeometry.RefCell3D cell3D in RoomArrangement.Cells)
            {
                foreach (GALDALOR.Commons.RefGeometry.RefCoFace cf in cell3D.Faces)
                {
                    cf.Face.CoFaces.Add(cf);
                    cf.Cell = cell3D;
                }
            }
            List<GALDALOR.Commons.RefGeometry.RefCell3D> remainingCells = new List<GALDALOR.Commons.RefGeometry.RefCell3D>();
            remainingCells.AddRange(RoomArrangement.Cells);

            // Flood fill: each pass takes the first remaining cell, opens a compartment for it and
            // pulls in every cell reachable through non-watertight faces, so every cell ends up in
            // exactly one compartment.
            while (remainingCells.Count > 0)
            {
                GALDALOR.Commons.RefGeometry.RefCell3D firstCell = remainingCells[0];
                remainingCells.Remove(firstCell);
                Compartment comp = new Compartment(this);
                comp.IsOutside = false;
                comp.Cells.Add(firstCell);
                _compartments.Add(comp);
                FindNeighbourCellsRecursive(firstCell, remainingCells, comp);
            }
        }
        /// <summary>
        /// Finds neighbouring cells, and maps them to compartments
        /// </summary>
        /// <param name="currentCell"></param>
        /// <param name="remainingCells"></param>
        /// <returns></returns>
        private static void FindNeighbourCellsRecursive(GALDALOR.Commons.RefGeometry.RefCell3D currentCell, List<GALDALOR.Commons.RefGeometry.RefCell3D> remainingCells, Compartment comp)
        {
            // Crosses a face only when the surface of its first face is not watertight, so
            // watertight surfaces separate compartments. A neighbour is removed from
            // remainingCells before the recursion, so no cell is added twice.
            foreach (GALDALOR.Commons.RefGeometry.RefCoFace coFace in currentCell.Faces)
            {
                List<GALDALOR.Commons.RefGeometry.RefCell3D> neighbourCells = new List<GALDALOR.Commons.RefGeometry.RefCell3D>();
                if (!coFace.Face.Faces[0].Surface.IsWaterTight)
                {
                    // Takes the cell of the other co-face. Cells already assigned to a compartment
                    // are no longer in remainingCells and are skipped.
                    GALDALOR.Commons.RefGeometry.RefCell3D otherCell = coFace.Face.CoFaces.FirstOrDefault(x => x != coFace)?.Cell;
                    if (remainingCells.Contains(otherCell))
                    {
                        neighbourCells.Add(otherCell);
                        remainingCells.Remove(otherCell);
                        comp.Cells.Add(otherCell);
                    }
                }
                foreach (GALDALOR.Commons.RefGeometry.RefCell3D cell in neighbourCells)
                {
                    FindNeighbourCellsRecursive(cell, remainingCells, comp);
                }
            }
        }
        /// <summary>
        /// Empties the model lists, the compartments and the topology's content. RoomArrangement
        /// itself stays assigned, and IntersectionCurves, MacroBuilder, Name and FileName are left
        /// as they are.
        /// </summary>
        public void ClearAll()
        {
            Points.Clear();
            Curves.Clear();
            Surfaces.Clear();
            Rooms.Clear();
            Compartments.Clear();
            RoomArrangement?.Clear();
        }
        /// <summary>
        /// Rebuilds the box from scratch. Curve points and surface boxes count only when
        /// IncludeAllInGraphics or the item's own graphics flag is set, and null curves are
        /// skipped. Both callers hold _boundingBoxLock.
        /// </summary>
        private void UpdateBoundingBox()
        {
            _boundingBox.Reset();
            {
                // With no curves, no surfaces and no topology, the box stays in its reset state.
                if (Curves.Count <= 0 && Surfaces.Count <= 0 && RoomArrangement == null)
                {
                    return;
                }
                foreach (Curve crv in Curves)
                {
                    if (crv != null)
                    {
                        if (IncludeAllInGraphics || crv.IncludeInGraphics)
                        {
                            foreach (CurvePoint cp in crv.CurvePoints)
                            {
                                _boundingBox.Update(cp.X, cp.Y, cp.Z, cp.X, cp.Y, cp.Z);
                            }
                        }
                    }
                }
                foreach (Surface surf in Surfaces)
                {
                    if (IncludeAllInGraphics || surf.IncludeInGraphicsTypeSpecific())
                    {
                        _boundingBox.Update(surf.GetBoundingBox());
                    }
                }
                // Topology vertices are used only as a fallback when curves and surfaces produced
                // no valid box, for example when every item is hidden from graphics.
                if (!_boundingBox.IsValid && RoomArrangement != null)
                {
                    foreach (GALDALOR.Commons.RefGeometry.RefVertex v in RoomArrangement.Vertices)
                    {
                        _boundingBox.Update(v.Point.Point3D);
                    }
                }
            }
        }
        /// <summary>
        /// Checks whether any import diagnostics objects have been created during the import of this model
        /// which should not be skipped.
        /// </summary>
        /// <returns><c>true</c> if model has import diagnostics which should not be skipped, otherwise <c>false</c>.</returns>
        public bool HasImportDiagnostics()
        {
            // Returns false regardless of the model's state.
            return false;
        }
        /// <summary>
        /// Each call builds a new list, so callers can change it without affecting Curves.
        /// </summary>
        public List<Plugin.Interfaces.ICurve> GetAllCurves()
        {
            return Curves.Cast<Plugin.Interfaces.ICurve>().ToList();
        }
        public List<Plugin.Interfaces.ISurface> GetAllSurfaces()
        {
            return Surfaces.Cast<Plugin.Interfaces.ISurface>().ToList();
        }
        /// <summary>
        /// Returns the same surfaces, in the same order, as GetAllSurfaces.
        /// </summary>
        public List<Plugin.Interfaces.ISurface> GetSurfacesForScantlings()
        {
            return Surfaces.Cast<Plugin.Interfaces.ISurface>().ToList();
        }
        /// <summary>
        /// Interface form of FindCurve, returning null instead of a false result.
        /// </summary>
        public Plugin.Interfaces.ICurve FindCurve(string name)
        {
            if (FindCurve(name, out Curve curve))
            {
                return curve;
            }
            return null;
        }
        public Plugin.Interfaces.ISurface FindSurface(string name)
        {
            if (FindSurface(name, out Surface surface))
            {
                return surface;
            }
            return null;
        }
        /// <summary>
        /// Rejects a surface that is a single reflection of another surface, a plane with a
        /// BoundaryCurve, a surface for which IsInCentreLineOrPartlyOnStarboardSide holds at the
        /// given tolerance, and a surface that another surface already reflects.
        /// </summary>
        private bool CanSurfaceBeMirrored(Surface surface, double tolerance)
        {
            if (surface.SurfacesToCombine.Count == 1 && surface.SurfacesToCombine[0].Modification == EnumTransformationType.Reflection)
            {
                return false;
            }
            if ((surface as PlaneObject)?.BoundaryCurve != null)
            {
                return false;
            }
            // Does the surface actually cross?
            if (surface.IsInCentreLineOrPartlyOnStarboardSide(tolerance))
            {
                return false;
            }
            return IsSurfaceAlreadyMirrored(surface) == false;
        }
        /// <summary>
        /// Differs from CanSurfaceBeMirrored only in its side test, which uses
        /// IsPartlyOrEntirelyOnStarboardSide instead of IsInCentreLineOrPartlyOnStarboardSide.
        /// </summary>
        private bool SurfaceHasNoMirrorOrGeometryOnStarboard(Surface surface, double tolerance)
        {
            if (surface.SurfacesToCombine.Count == 1 && surface.SurfacesToCombine[0].Modification == EnumTransformationType.Reflection)
            {
                return false;
            }
            if ((surface as PlaneObject)?.BoundaryCurve != null)
            {
                return false;
            }
            if (surface.IsPartlyOrEntirelyOnStarboardSide(tolerance))
            {
                return false;
            }
            return IsSurfaceAlreadyMirrored(surface) == false;
        }
        private bool IsSurfaceAlreadyMirrored(Surface surface)
        {
            // Scans the whole Surfaces list, so each check costs one pass over all surfaces.
            return FindTransformedSurface(Surfaces, surface, out _) != null;
        }
        /// <summary>
        /// Returns the first other surface whose only SurfacesToCombine entry is a reflection of
        /// surface, and copies that entry's axis, modification and vector into info. When none is
        /// found, info stays null.
        /// </summary>
        protected Surface FindTransformedSurface(IEnumerable<Surface> surfaceList, Surface surface, out TransformationInfo info)
        {
            info = null;
            foreach (Surface checkSurface in surfaceList)
            {
                if (checkSurface == surface)
                {
                    // Skip this surface
                    continue;
                }
                // Mirrors only have one surface to combine and it is a reflection...
                if (checkSurface.SurfacesToCombine.Count == 1
                    && checkSurface.SurfacesToCombine[0].Modification == EnumTransformationType.Reflection
                    && checkSurface.SurfacesToCombine[0].Surface == surface)
                {
                    // And is the same as the surface to check...
                    info = new TransformationInfo
                    {
                        Axis = checkSurface.SurfacesToCombine[0].Axis,
                        Modification = checkSurface.SurfacesToCombine[0].Modification,
                        TransformationVector = checkSurface.SurfacesToCombine[0].TransformationVector
                    };
                    // Stops at the first match, so if several surfaces reflect the same surface,
                    // only the earliest in the list is reported.
                    return checkSurface;
                }
            }
            return null;
        }
        /// <summary>
        /// True only if every surface passes SurfaceHasNoMirrorOrGeometryOnStarboard at
        /// Tolerance.Snap1D; an empty Surfaces list also gives true.
        /// </summary>
        internal bool IsPartValidForMirroring()
        {
            foreach (Surface surface in Surfaces)
            {
                if (SurfaceHasNoMirrorOrGeometryOnStarboard(surface, Tolerance.Snap1D) == false)
                {
                    return false;
                }
            }
            return true;
        }
        public void Mirror()
        {
            // Iterates a copy of Surfaces, so surfaces added during the loop are neither visited
            // nor able to break the enumeration, and a new reflection is not itself mirrored in
            // the same call.
            List<Surface> copySurfaces = new List<Surface>();
            copySurfaces.AddRange(Surfaces);
            foreach (Surface surface in copySurfaces)
            {
                if (CanSurfaceBeMirrored(surface, Tolerance.Snap1D))
                {
                    // Reflects the surface across Y and names the result with an "S" suffix, so
                    // "Deck1" becomes "Deck1S".
                    surface.CreateCopyFlattened(this, surface.Name + "S", new TransformationInfo()
                    {
                        Axis = EnumIntersectPlane.Y,
                        Modification = EnumTransformationType.Reflection
                    });
                }
            }
        }
        /// <summary>
        /// this function finds the compartment that the current compartment would be along the centerline of the model
        /// returns null if no mirrored compartment is found
        /// </summary>
        /// <param name="compartment">compartment to find the mirrored compartment from</param>
        /// <returns>Return the compartment that is mirrored along the centerline of the model compared to the parameter compartment</returns>
        public Compartment GetMirroredCompartment(Compartment compartment)
        {
            // If this compartment is on the centreline, return null since it cannot have a mirror, we will actually want to save the water on this compartment, not double up the water.
            if (compartment == null)
            {
                return null;
            }
            // A box whose Y limits sum to about zero is symmetric about Y = 0, for example -3 to
            // 3, and gets null.
            if (Math.Abs(compartment.BoundingBox.MinPoint.Y + compartment.BoundingBox.MaxPoint.Y) < 0.001)
            {
                return null;
            }

            // A match has the same X and Z limits within 0.001, with its Y limits negated and
            // swapped. For example, a box spanning Y 2 to 5 matches one spanning -5 to -2, because
            // 2 + (-2) and 5 + (-5) are both 0.
            double minx = compartment.BoundingBox.MinPoint.X;
            double miny = compartment.BoundingBox.MinPoint.Y;
            double minz = compartment.BoundingBox.MinPoint.Z;
            double maxx = compartment.BoundingBox.MaxPoint.X;
            double maxy = compartment.BoundingBox.MaxPoint.Y;
            double maxz = compartment.BoundingBox.MaxPoint.Z;
            Compartment mirrorCompartment = null;
            foreach (Compartment c in Compartments)
            {
                if (c == compartment) // Hash match, its the same compartment
                {
                    continue;
                }
                double minxc = c.BoundingBox.MinPoint.X;
                double minyc = c.BoundingBox.MinPoint.Y;
                double minzc = c.BoundingBox.MinPoint.Z;
                double maxxc = c.BoundingBox.MaxPoint.X;
                double maxyc = c.BoundingBox.MaxPoint.Y;
                double maxzc = c.BoundingBox.MaxPoint.Z;
                // To check if its a candidate, compare maximum and minimum bounding box coordinates
                if (Math.Abs(minx - minxc) < 0.001
                    && Math.Abs(miny + maxyc) < 0.001 // Invert Y and maxY and maxY
                    && Math.Abs(minz - minzc) < 0.001
                    && Math.Abs(maxx - maxxc) < 0.001
                    && Math.Abs(maxy + minyc) < 0.001
                    && Math.Abs(maxz - maxzc) < 0.001)
                {
                    // The loop does not stop at a match, so when several boxes match, the last one
                    // in Compartments is returned.
                    mirrorCompartment = c;
                }
            }
            // We do not currently take compartments that are in part on the centreline.
            return mirrorCompartment;
        }
    }
}
