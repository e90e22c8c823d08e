/*
 * Models a surface that is either a single geometric surface or a combination of transformed parts
 * held in SurfacesToCombine, each of which yields a ProducedSurface. It derives the surface's
 * function types from those parts. It also classifies the surface as planar, piecewise planar or
 * shown in graphics, caching some answers in non-serialized fields. Curve references are added,
 * inserted and removed directly on this surface when it has at most one part; with more than one
 * part, each operation is forwarded to every part's produced surface. FindExistingCurvesAlongCurve
 * matches a new curve against existing references, first by intersection entries and then by
 * geometric overlap checked in parallel.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;

namespace GALDALOR.Commons.SurfaceGeometry
{
    [Serializable]
    public partial class Surface : ISurface
    {
        /// <summary>
        /// Lazily filled by the BoundingBox getter or preset by SetBoundingBoxFromFile; unlike the
        /// caches below it is not marked NonSerialized, so a stored box travels with the object.
        /// </summary>
        private BoundingBox _boundingBox;
        /// <summary>
        /// Assigning through the FunctionType property rather than this field also resets the sub
        /// function types.
        /// </summary>
        private EnumSurfaceFunctionType _functionType;
        private EnumSurfaceFunctionTypeLevel2 _functionTypeLevel2;

        /// <summary>
        /// Field-based serialization skips the NonSerialized fields, so after such a round trip
        /// they start as null and the caches are recomputed on demand.
        /// </summary>
        [NonSerialized]
        private List<ErrorInfo> _ErrorInfoList;
        /// <summary>
        /// Cache read by IsPlane(); when it holds a value the planarity test is skipped entirely.
        /// </summary>
        [NonSerialized]
        private bool? _isPlane;
        /// <summary>
        /// Cache for HasImportError; null means not computed yet.
        /// </summary>
        [NonSerialized]
        private bool? _hasImportError;

        public string ParentConceptScriptableName { get; set; }
        public string ParentConceptName { get; set; }

        public DateTime LastModified { get; set; }

        /// <summary>
        ///     Sub function types include all function types that this surface represents, except 'None'.
        ///     Imported model geometry always gets the function type 'None',
        ///     so function type and sub function types can be compared in the code.
        /// </summary>
        public ReadOnlyCollection<EnumSurfaceFunctionType> SubFunctionTypes => new ReadOnlyCollection<EnumSurfaceFunctionType>(
            _subFunctionTypes.ToArray());

        public GeometryPart GeometryPart { get; set; }

        /// <summary>
        /// XmlSerializer skips this and ExternalReference, so both keep their default values after
        /// XML loading.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public int NumberOfDifficultVertices { get; set; }

        [System.Xml.Serialization.XmlIgnore]
        public ExternalReference ExternalReference
        {
            get;
            set;
        }

        /// <summary>
        /// May be null; HasImportError checks for null before scanning it.
        /// </summary>
        public List<ErrorInfo> ErrorInfoList
        {
            get => _ErrorInfoList;
            set => _ErrorInfoList = value;
        }
        public string Name
        {
            get => name;
            set
            {
                name = value;
            }
        }
        public string DisplayName
        {
            // Falls back to the internal name only when no display name was assigned (null), not
            // when it is an empty string.
            get => displayName ?? name;
            set
            {
                displayName = value;
            }
        }

        /// <summary>
        /// Reports whether this surface or any of its faces carries an ImportDiagnostics error. The
        /// first call stores the answer in _hasImportError, and later calls return it without
        /// rescanning the lists.
        /// </summary>
        public bool HasImportError()
        {
            if (_hasImportError.HasValue)
            {
                return _hasImportError.Value;
            }
            if(ErrorInfoList != null)
            {
                // Errors on the surface itself are checked first, so face lists are only scanned
                // when the surface has none.
                if(ErrorInfoList.Any(a => a.ErrorType == ErrorInfoType.ImportDiagnostics))
                {
                    _hasImportError = true;
                    return true;
                }
            }
            // A face counts only when its error list is non-null, non-empty and holds at least one
            // ImportDiagnostics entry.
            if (Faces.Any(a => a.ErrorInfoList != null && a.ErrorInfoList.Count > 0 && 
                               a.ErrorInfoList.Any(e => e.ErrorType == ErrorInfoType.ImportDiagnostics)))
            {
                _hasImportError = true;
                return true;
            }
            _hasImportError = false;
            return false;
        }

        /// <summary>
        /// Replaces all sub function types with the given ones, dropping UNDEFINED; an empty
        /// sequence leaves the set empty.
        /// </summary>
        public void UpdateSubFunctionTypes(IEnumerable<EnumSurfaceFunctionType> types)
        {
            _subFunctionTypes.Clear();
            foreach (var type in types)
            {
                if (type != EnumSurfaceFunctionType.UNDEFINED)
                {
                    _subFunctionTypes.Add(type);
                }
            }
        }

        /// <summary>
        /// Appends to the existing sub types without clearing them, again ignoring UNDEFINED.
        /// </summary>
        public void AddSubFunctionType(EnumSurfaceFunctionType type)
        {
            if (type != EnumSurfaceFunctionType.UNDEFINED)
            {
                _subFunctionTypes.Add(type);
            }
        }

        /// <summary>
        /// Rebuilds sub types from this surface's own function type plus those of every non-null
        /// combined part and the parts' own sub types.
        /// </summary>
        private void UpdateSubFunctionTypes()
        {
            _subFunctionTypes.Clear();
            if (FunctionType != EnumSurfaceFunctionType.UNDEFINED)
            {
                _subFunctionTypes.Add(FunctionType);
            }
            if (SurfacesToCombine.Count > 0)
            {
                // Parts whose Surface is null are skipped, so a part without a source surface
                // contributes nothing.
                List<Surface> surfacesToCombine = _surfacesToCombine.Select(s => s.Surface).Where(s => s != null).ToList();
                foreach (Surface surf in surfacesToCombine)
                {
                    if (surf.FunctionType != EnumSurfaceFunctionType.UNDEFINED)
                    {
                        _subFunctionTypes.Add(surf.FunctionType);
                    }

                    // Only one level is read here; a part's SubFunctionTypes already holds
                    // whatever that part gathered from its own parts.
                    foreach (var t in surf.SubFunctionTypes)
                    {
                        if (t != EnumSurfaceFunctionType.UNDEFINED)
                        {
                            _subFunctionTypes.Add(t);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adopts a common function type from the combined parts and then rebuilds the sub types. A
        /// surface with no parts is left untouched.
        /// </summary>
        private void SetFunctionTypeCombinedSurface()
        {
            if (SurfacesToCombine.Count == 0)
            {
                return;
            }
            // Sub types are cleared before the null check below, so when every part's Surface is
            // null the set stays empty and FunctionType is kept.
            _subFunctionTypes.Clear();
            TransformedSurface sframe = _surfacesToCombine.FirstOrDefault(s => s.Surface != null);
            if (sframe == null)
            {
                return;
            }
            EnumSurfaceFunctionType funcType = sframe.Surface.FunctionType;
            // Null parts are ignored. For example, parts of types A, A and null give FunctionType
            // A, while A and B leave the current FunctionType as it is.
            if (_surfacesToCombine.All(s => s.Surface == null || s.Surface.FunctionType == funcType))
            {
                FunctionType = funcType;
            }
            // Must run after the FunctionType assignment, because that setter resets the sub types
            // to the single new value.
            UpdateSubFunctionTypes();
        }

        public bool IncludeInGraphics { get; set; }

        /// <summary>
        /// Hides owner and reference surfaces, unbounded planes, and combined surfaces whose parts
        /// are all unmodified or unbounded planes; every other surface is shown.
        /// </summary>
        public bool IncludeInGraphicsTypeSpecific()
        {
            var includeSurfaceInGraphics = true;

            if (IsOwner || 
                IsReferenceSurface || 
                IsUnboundedPlane() ||
                IsCombinedAndIsUnModifiedOrHasInfinitePlanes())
            {
                includeSurfaceInGraphics = false;
            }

            return includeSurfaceInGraphics;
        }

        public BoundingBox BoundingBox
        {
            get
            {
                // Computed once via GetBoundingBox and then reused; nothing here resets the cache
                // when the geometry changes.
                if (_boundingBox != null)
                {
                    return _boundingBox;
                }
                _boundingBox =  GetBoundingBox();
                return _boundingBox;
            }
        }

        /// <summary>
        /// Presets the cache so the getter returns this box without calling GetBoundingBox.
        /// </summary>
        public void SetBoundingBoxFromFile(BoundingBox bb)
        {
            _boundingBox = bb;
        }

        public bool IsOwner { get; set; }
        public bool IsReferenceSurface { get; set; }

        public SurfacePrepareOptions PrepareOptions
        {
            get => _prepareOptions;
            set => _prepareOptions = value;
        }

        /// <summary>
        ///     The direction where the fluid resides
        ///     This is the vector that define that start (0,x, y) or end (ModelSubDivision.NumberOfDivisions, x, y)
        ///     Compartments on the surface.
        ///     The direction is always related to a surface, if a surface is inverted, the direction should be inverted too.
        /// </summary>
        public Vector3DS Outside { get; set; }

        public OutsideDirections2D Outside2D { get; set; }

        /// <summary>
        /// Setting a value also replaces the sub function types with just that value, or with none
        /// when it is UNDEFINED.
        /// </summary>
        public EnumSurfaceFunctionType FunctionType
        {
            get => _functionType;
            set
            {
                _functionType = value;
                UpdateSubFunctionTypes(new List<EnumSurfaceFunctionType> { value });
            }
        }

        public EnumSurfaceFunctionTypeLevel2 FunctionTypeLevel2
        {
            get => _functionTypeLevel2;
            set => _functionTypeLevel2 = value;
        }

        public RuleParameters RuleParameters { get; set; }

        public bool TreatAsNonWatertightInCellTopology { get; set; }
        public bool ContainsCurve(CurveReference curveRef)
        {
            return ContainsCurve(curveRef.Curve);
        }
        /// <summary>
        /// Matches by object identity, so a geometrically equal but distinct Curve instance is not
        /// found.
        /// </summary>
        public bool ContainsCurve(Curve curve)
        {
            var reference = CurveReferences.FirstOrDefault(cr => ReferenceEquals(curve, cr.Curve));
            return reference != null;
        }

        /// <summary>
        /// Same identity search as above, but also hands back the matching reference, or null when
        /// there is none.
        /// </summary>
        public bool ContainsCurve(Curve curve, out CurveReference cRef)
        {
            cRef = CurveReferences.FirstOrDefault(cr => ReferenceEquals(curve, cr.Curve));
            return cRef != null;
        }
        /// <summary>
        /// References without a Curve are skipped rather than failing.
        /// </summary>
        public void SetCurveGraphics(bool showCurves)
        {
            foreach (var crv in CurveReferences)
            {
                if (crv.Curve != null)
                {
                    crv.Curve.IncludeInGraphics = showCurves;
                }
            }
        }

        /// <summary>
        /// Recognises surfaces that are planar by their type: a plane or facet surface, a single
        /// combined part of those types, or a cylinder whose base curve is made only of straight
        /// segments.
        /// </summary>
        public bool IsPiecewisePlaneSpecialSurface()
        {
            if (this is PlaneObject || this is FacetSurface)
            {
                return true;
            }
            // Only a single-part combination is inspected; combinations with several parts fall
            // through to the cylinder test on this surface itself.
            if (SurfacesToCombine.Count == 1)
            {
                if (SurfacesToCombine[0].Surface is PlaneObject || SurfacesToCombine[0].Surface is FacetSurface)
                {
                    return true;
                }
                if (SurfacesToCombine[0].Surface is CylinderSurface cs)
                {
                    // One curved base segment makes the extruded cylinder non-planar, so the
                    // method returns false at once; a base curve with no segments counts as
                    // planar.
                    foreach (var s in cs.BaseCurve.Segments)
                    {
                        if (!s.IsSegmentStraight())
                        {
                            return false; //Potentiell whole cylinder is not plane
                        }
                    }
                    return true;
                }
            }

            // Same straight-segment test as above, applied when this surface is itself a cylinder;
            // All returns true when there are no segments.
            if (this is CylinderSurface cylinder)
            {
                return cylinder.BaseCurve.Segments.All(seg => seg.IsSegmentStraight());
            }
            return false;
        }

        public bool IsCombinedAndUnModified()
        {
            // This guard is needed because TrueForAll returns true on an empty list, which would
            // make a non-combined surface count as combined.
            if (SurfacesToCombine.Count == 0)
            {
                return false;
            }
            return SurfacesToCombine.TrueForAll(s => s.Modification == EnumTransformationType.Undefined);
        }

        /// <summary>
        /// True when every part is either untransformed or an unbounded plane;
        /// IncludeInGraphicsTypeSpecific uses it to hide such combinations.
        /// </summary>
        public bool IsCombinedAndIsUnModifiedOrHasInfinitePlanes()
        {
            if (SurfacesToCombine.Count == 0)
            {
                return false;
            }
            return SurfacesToCombine.TrueForAll(s => s.Modification == EnumTransformationType.Undefined || s.Surface.IsUnboundedPlane());
        }

        /// <summary>
        /// True as soon as any one part is an unbounded plane.
        /// </summary>
        public bool IsCombinedAndHasInfinitePlanes()
        {
            if (SurfacesToCombine.Count == 0)
            {
                return false;
            }
            return SurfacesToCombine.Any(s => s.Surface.IsUnboundedPlane());
        }

        /// <summary>
        /// Subclasses override this; the base surface is never an unbounded plane.
        /// </summary>
        public virtual bool IsUnboundedPlane() => false;

        public bool IsGeneralSurfacePiecewisePlane()
        {
            // All returns true on an empty face list, so a surface without faces passes this test.
            return Faces.All(face => face.IsPlane);
        }

        public bool IsPiecewisePlane()
        {
            return IsGeneralSurfacePiecewisePlane() || IsPiecewisePlaneSpecialSurface();
        }

        /// <summary>
        /// Returns true if the surface is planar
        /// </summary>
        public bool IsPlane()
        {
            // Without a cached value the full test runs, and its result is not written back to
            // _isPlane here.
            if (_isPlane != null)
            {
                return _isPlane.Value;
            }
            return IsPlane(out _);
        }

        /// <summary>
        /// Returns true if the surface is planar
        /// </summary>
        /// <param name="plane">A plane definition that defines the plane the surface is in. Returns null if the surface is not a plane</param>
        /// <returns>A plane object that defines the plane layout</returns>
        public bool IsPlane(out PlaneObject plane)
        {
            // Resolves planarity in steps: a PlaneObject is its own plane; no faces or any
            // non-planar face means false; one planar face builds a plane from three vertex points
            // that are not on one line; several faces defer to AreVerticesInPlane.
            plane = null;
            try
            {
                if (this is PlaneObject)
                {
                    plane = this as PlaneObject;
                    return true;
                }
                if (Faces.Count == 0 || Faces.Any(f=>!f.IsPlane))
                {
                    return false;
                }

                if (Faces.Count == 1)
                {
                    // If every vertex lies on one line, no three suitable points exist and the
                    // surface is reported as not planar.
                    if (Faces[0].IsPlane && Point3DExtensions.TryPick3PointsNotOnLine(Vertices.Select(v=>v.Point.Point3D), out Tuple<Point3D, Point3D, Point3D> points))
                    {
                        plane = new PlaneObject(points.Item1, points.Item2, points.Item3);
                        return true;
                    }
                    return false;
                }

                return AreVerticesInPlane(out plane);
            }
            catch (Exception exception)
            {
                // Any exception during the test is logged and treated as non-planar, leaving plane
                // null.
                LogService.Error(exception);
                return false;
            }
        }

        /// <summary>
        /// For a combined surface, every part's produced surface needs at least three vertices. The
        /// first part defines the plane and each later part's points are tested against it.
        /// Otherwise a plane is fitted to this surface's own vertices.
        /// </summary>
        public bool AreVerticesInPlane(out PlaneObject plane)
        {
            plane = null;
            if (_surfacesToCombine?.Count > 0)
            {
                if (_surfacesToCombine.Any(s => s.ProducedSurface.Vertices == null || s.ProducedSurface.Vertices.Count < 3))
                {
                    return false;
                }
                // The recursive call fits the plane; if the first part is not planar, nothing else
                // is checked.
                if (!_surfacesToCombine[0].ProducedSurface.AreVerticesInPlane(out plane))
                {
                    return false;
                }
                for (int i = 1; i < _surfacesToCombine.Count; i++)
                {
                    if (!_surfacesToCombine[i].ProducedSurface.Vertices.Select(v => v.Point).ArePointsInPlane(plane))
                    {
                        return false;
                    }
                }
                return true;
            }
            // Fewer than three vertices cannot define a plane, so the answer is false with plane
            // left null.
            if (Vertices == null || Vertices.Count < 3)
            {
                return false;
            }
            return Vertices.Select(v => v.Point).ArePointsInPlane(out plane);
        }

        /// <summary>
        /// Adds with the identity duplicate check turned on.
        /// </summary>
        public CurveReference AddCurve(Curve curve)
        {
            return AddCurve(curve, true);
        }
        
        /// <summary>
        /// Inserts at the given position with the duplicate check turned on.
        /// </summary>
        public CurveReference InsertCurve(Curve curve, int curveIndex)
        {
            return InsertCurve(curve, true, curveIndex);
        }

        /// <summary>
        /// When this is the median surface in a shell this method will add if curve already exists
        /// </summary>
        public CurveReference AddCurve(Curve curve, bool checkForExisting)
        {
            // With more than one part, the curve is added to each part's produced surface, and the
            // reference from the last part is returned. A surface with exactly one part adds the
            // curve to itself.
            if (SurfacesToCombine.Count > 1)
            {
                CurveReference firstCrvRef = null;
                foreach (var surf in SurfacesToCombine)
                {
                    firstCrvRef = surf.ProducedSurface.AddCurve(curve, checkForExisting);
                }
                return firstCrvRef;
            }
            // With the check on, an existing reference to the same Curve instance is returned and
            // no second reference is created.
            var exists = checkForExisting ? CurveReferences.FirstOrDefault(cr=>ReferenceEquals(cr.Curve,curve)) : null;
            if (exists != null)
            {
                return exists;
            }

            var cRef = new CurveReference { Curve = curve, Surface = this };
            CurveReferences.Add(cRef);
            return cRef;
        }

        /// <summary>
        /// When this is the median surface in a shell this method will add if curve already exists
        /// </summary>
        private CurveReference InsertCurve(Curve curve, bool checkForExisting, int curveIndex)
        {
            // Forwards to each part like AddCurve and returns the last part's reference; the same
            // index is used on every part.
            if (SurfacesToCombine.Count > 1)
            {
                CurveReference firstCrvRef = null;
                foreach (var surf in SurfacesToCombine)
                {
                    firstCrvRef = surf.ProducedSurface.InsertCurve(curve, checkForExisting, curveIndex);
                }
                return firstCrvRef;
            }
            var exists = checkForExisting ? CurveReferences.FirstOrDefault(cr => ReferenceEquals(cr.Curve, curve)) : null;
            if (exists != null)
            {
                return exists;
            }

            var cRef = new CurveReference { Curve = curve, Surface = this };
            // curveIndex must lie between zero and the current count, or List.Insert throws.
            CurveReferences.Insert(curveIndex, cRef);
            return cRef;
        }

        /// <summary>
        /// Adds a curve built from face intersection entries. A combined surface forwards it only
        /// to parts that own one of the entries' faces, while a plain surface adds it without
        /// checking for duplicates.
        /// </summary>
        public CurveReference AddCurve(ListFaceIntersectEntry entries)
        {
            if (SurfacesToCombine.Count > 1)
            {
                CurveReference firstCrvRef = null;
                foreach (var surf in SurfacesToCombine)
                {
                    // Ownership is matched by identity between the entry face's Surface and the
                    // part's produced surface.
                    if (entries.Any(e => ReferenceEquals(e.Face.Surface, surf.ProducedSurface)))
                    {
                        CurveReference added = surf.ProducedSurface.AddCurve(entries);
                        if (firstCrvRef == null)
                        {
                            firstCrvRef = added;
                        }
                    }
                }
                // Returns the reference added to the first part touched by the entries, or null
                // if no part was touched.
                return firstCrvRef;
            }
            // No duplicate check is made here, so calling this twice with the same entries adds
            // two references.
            var cRef = new CurveReference { Curve = entries.Curve, Surface = this };
            CurveReferences.Add(cRef);

            return cRef;
        }

        /// <summary>
        /// Dispatches on findIntersectingCurves. DoNotFind adds the curve plainly and marks it with
        /// the boundary flag, while any other option goes through intersection handling, with the
        /// end-to-end distance tolerance defaulting to Tolerance.Snap.
        /// </summary>
        private void AddCurve(Curve curve, ImplicitIntersectionOptions findIntersectingCurves, bool addToBoundary = false, List<CurveReference> existingCurvesToIgnore = null, ModifyCurveOptions modifyExistingCurvesOption = ModifyCurveOptions.ModifyIfPossible, ModifyCurveOptions modifyNewCurveOption = ModifyCurveOptions.ModifyIfPossible, double? toleranceEndToEndPointDistance = null)
        {
            if (findIntersectingCurves == ImplicitIntersectionOptions.DoNotFind)
            {
                CurveReference cr = AddCurve(curve);
                // If the curve was already referenced, AddCurve returns the existing reference,
                // and its OnBoundary flag is overwritten here.
                cr.OnBoundary = addToBoundary;
            }
            else
            {
                AddCurveAndUpdateVertexReferences(curve, findIntersectingCurves, addToBoundary, existingCurvesToIgnore, modifyExistingCurvesOption, modifyNewCurveOption, toleranceEndToEndPointDistance ?? Tolerance.Snap);
            }
        }

        public List<CurveReference> AddCurves(IEnumerable<Curve> curves)
        {
            if (curves == null)
            {
                return new List<CurveReference>();
            }

            // A null sequence yields an empty list; otherwise each curve goes through AddCurve
            // with the duplicate check, so the result lines up one-to-one with the input.
            return curves.Select(AddCurve).ToList();
        }

        private void AddCurveAndUpdateVertexReferences(Curve curveToAdd, ImplicitIntersectionOptions findIntersections = ImplicitIntersectionOptions.FindExact, bool addToBoundary = false, List<CurveReference> existingCurvesToIgnore = null, ModifyCurveOptions modifyExistingCurvesOption = ModifyCurveOptions.ModifyIfPossible, ModifyCurveOptions modifyNewCurveOption = ModifyCurveOptions.ModifyIfPossible, double? toleranceEndToEndPointDistance = null)
        {
            // A combined surface forwards the curve to each part with addToBoundary false, no
            // ignore list and the default tolerance, whatever was passed in.
            if (SurfacesToCombine.Count > 1)
            {
                foreach (var surf in SurfacesToCombine)
                {
                    surf.ProducedSurface.AddCurveAndUpdateVertexReferences(curveToAdd, findIntersections, false, null, modifyExistingCurvesOption, modifyNewCurveOption);
                }
                return;
            }
            // A curve instance already referenced here is left alone, with no intersections
            // recomputed.
            if (CurveReferences.Exists(c => ReferenceEquals(curveToAdd, c.Curve)))
            {
                return;
            }
            // Segments are created first because both the vertex update and the intersection tests
            // below work on segments.
            if (curveToAdd.Segments.Count <= 0)
            {
                curveToAdd.CreateCurveSegments();
            }
            var newReference = new CurveReference { Curve = curveToAdd, Surface = this, OnBoundary = addToBoundary };
            newReference.UpdateVertexReferences(); // Make sure that all vertices get set on the curve reference
            // Tolerant mode adds the new reference first and then post-processes its implicit
            // intersections with every other curve, allowing the new and the existing curves to be
            // modified according to the two options.
            if (findIntersections == ImplicitIntersectionOptions.FindTolerant)
            {
                AddCurve(newReference);
                // This snapshot is taken after the add, so the list passed to each post-processing
                // call includes the new curve.
                List<Curve> existingCurves = CurveReferences.Select(cr => cr.Curve).ToList();
                foreach (var cr in CurveReferences)
                {
                    if (ReferenceEquals(cr, newReference))
                    {
                        continue;
                    }
                    SurfaceHelper.PostProcessImplicitCurveIntersectionsAddPoints(newReference.Curve, cr.Curve, existingCurves, out _, out _, toleranceEndToEndPointDistance ?? Tolerance.Snap, modifyNewCurveOption, modifyExistingCurvesOption);
                }
            }
            else if(findIntersections == ImplicitIntersectionOptions.FindExact)
            {
                // Preallocates one slot per existing reference so the parallel loop can write
                // results without sharing a list; slots of ignored curves stay null.
                List<List<CurvePoint>> intersectionsForEachCurve = CurveReferences.Select(existingCurve => (List<CurvePoint>) null).ToList();

                // Exact mode intersects the new curve with each existing one in parallel, before
                // the new reference is added, so it is never intersected with itself.
                Parallel.For(0,CurveReferences.Count, new SurfaceGeometryParallelOptions(),
                    i =>
                    {
                        CurveReference existingCurveRef = CurveReferences[i];
                        if (existingCurvesToIgnore != null && existingCurvesToIgnore.Contains(existingCurveRef))
                        {
                            return;
                        }
                        List<CurvePoint> intersections = existingCurveRef.Curve.IntersectCurveCurve(curveToAdd, int.MaxValue, 2, Tolerance.Intersect,
                            false);
                        
                        // Each iteration writes only its own index, so no locking is needed.
                        intersectionsForEachCurve[i] = intersections;
                    });

                // Merging runs sequentially after the parallel pass because it mutates the
                // IntersectionReferences lists of both curves.
                for (int i = 0; i < intersectionsForEachCurve.Count; i++)
                {
                    if (intersectionsForEachCurve[i] != null)
                    {
                        foreach (CurvePoint intersection in intersectionsForEachCurve[i])
                        {
                            CurvePoint samepoint;
                            // Each intersection point is recorded on both the existing and the new
                            // curve, skipping points already present within tolerance.
                            ListExtensionsNEO.AddIfValueNotExistingCheckTolerantPoints(CurveReferences[i].Curve.IntersectionReferences, intersection, out samepoint);
                            ListExtensionsNEO.AddIfValueNotExistingCheckTolerantPoints(newReference.Curve.IntersectionReferences, intersection, out samepoint);
                        }
                    }
                }

                // Only the exact mode adds the reference at this point; tolerant mode added it
                // before its post-processing.
                AddCurve(newReference);
            }
        }

        /// <summary>
        /// Will NOT update VertexReferences and other stuff. Added to keep things quick if loading from Json etc. 
        /// </summary>
        public void AddCurve(CurveReference curveRef)
        {
            // No identity check is made, so adding a reference already present lists it twice.
            CurveReferences.Add(curveRef);
        }

        /// <summary>
        /// Removes the curve from the Curve Referenece list
        /// </summary>
        public bool RemoveCurve(CurveReference cRef)
        {
            // The return value tells the caller whether a boundary curve was removed; a null
            // reference removes nothing and yields false.
            if (cRef == null)
            {
                return false;
            }
            // On a combined surface, each part drops its own reference to the same Curve instance,
            // because the reference passed in belongs to just one surface.
            if (SurfacesToCombine.Count > 1)
            {
                foreach (var surf in SurfacesToCombine)
                {
                    var cRefThere = surf.ProducedSurface.CurveReferences.FirstOrDefault(c => ReferenceEquals(c.Curve, cRef.Curve));
                    if (cRefThere != null)
                    {
                        surf.ProducedSurface.RemoveCurve(cRefThere);
                    }
                }
                // The combined branch always returns false, even when a boundary curve was removed
                // from a part.
                return false;
            }
            CurveReferences.Remove(cRef);
            // Returns the reference's OnBoundary flag whether or not it was actually in the list.
            return cRef.OnBoundary;
        }

        public bool RemoveCurve(Curve scurve)
        {
            // Forwards to each part by curve instance and reports false.
            if (SurfacesToCombine.Count > 1)
            {
                foreach (var surf in SurfacesToCombine)
                {
                    surf.ProducedSurface.RemoveCurve(scurve);
                }
                return false;
            }
            CurveReference cRef = null;
            // Only the first reference to this Curve instance is found and removed; if the list
            // holds duplicates, later ones stay.
            foreach (var crv in CurveReferences)
            {
                if (ReferenceEquals(crv.Curve,scurve))
                {
                    cRef = crv;
                    break;
                }
            }
            if (cRef == null)
            {
                return false;
            }
            // This surface is known not to be combined here, so the call goes straight to the list
            // removal.
            RemoveCurve(cRef);
            return cRef.OnBoundary;
        }

        /// <summary>
        /// Cuts the surface with a plane between a start and an end curve, and returns the
        /// resulting curves after EvaluateSplitAndPrepare has processed the intersection curves.
        /// </summary>
        public List<Curve> Split(string baseName, PlaneObject plane, EnumSortCriterion sortCurvePointsBy, Curve startCurve, Curve endCurve)
        {
            // Normals and internal face points are not needed for splitting, so they are switched
            // off; points are sorted by the caller's criterion.
            var options = new SurfaceIntersectionOptions { ComputeSurfaceNormals = false, NumberOfInternalFacePoints = 0, SortBy = sortCurvePointsBy };

            ListListFaceIntersectEntry intersectionCurves = IntersectPlane(baseName, plane, startCurve, endCurve, options);
            return EvaluateSplitAndPrepare(intersectionCurves);
        }

        /// <summary>
        /// Must make sure that this surface do NOT have the same curves inside of it!
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="foundTolerant"></param>
        /// <param name="allowTolerant"></param>
        /// <param name="tolerantBoundary"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        private List<OverlappingCurve> FindExistingCurvesAlongCurve(Curve curve, out bool foundTolerant, bool allowTolerant = false, bool tolerantBoundary = false, double? tolerance = null, bool checkIntersectionEntriesOnly = false, bool forceCheckAllExistingCurves = false)
        {
            // Returns the existing curve references that lie along the given curve. A null curve,
            // one with fewer than two points, or one without segments yields an empty list and
            // foundTolerant false.
            if (curve == null || curve.CurvePoints.Count < 2 || curve.Segments.Count == 0)
            {
                foundTolerant = false;
                return new List<OverlappingCurve>();
            }
            if (tolerance == null)
            {
                // The default tolerance is used only when allowTolerant selects the tolerant
                // comparison.
                tolerance = Tolerance.Snap;
            }
            List<OverlappingCurve> curveRefs = new List<OverlappingCurve>();
            if (curve.IntersectionEntries != null)
            {
                // When the curve carries intersection entries, curves already known from those
                // entries are collected before any geometric test is run.
                List<CurveReference> crs = curve.IntersectionEntries.FindExistingCurvesAlongIntersection(this);
                if (checkIntersectionEntriesOnly)
                {
                    foundTolerant = false;
                    // These results have no overlap interval, because no geometric comparison was
                    // done.
                    return crs.Select(c => new OverlappingCurve(c, null, null)).ToList();
                }

                // Entry results are mapped back to this surface's own references by curve name,
                // keeping each reference once by identity.
                foreach (string cName in crs.Select(c=>c.CurveName).ToList())
                {
                    CurveReference cRef = CurveReferences.FirstOrDefault(cr => cr.CurveName == cName);
                    if (cRef != null && curveRefs.All(c=>!ReferenceEquals(c.CurveRef, cRef)))
                    {
                        curveRefs.Add(new OverlappingCurve(cRef, null, null));
                    }
                }
                // Matches found by name end the search unless forceCheckAllExistingCurves asks for
                // the full geometric pass.
                if (curveRefs.Count > 0 && !forceCheckAllExistingCurves)
                {
                    foundTolerant = false;
                    return curveRefs;
                }
            }
            
            // One slot per existing reference, so parallel iterations write to separate indices;
            // references with no overlap keep null.
            List<OverlappingCurve> foundExisting = CurveReferences.Select(cr => (OverlappingCurve) null).ToList();
            bool anyTolerant = false;


            // Each existing curve is tested for overlap with the given curve in parallel, and the
            // curve itself is skipped.
            Parallel.For(0, CurveReferences.Count, new SurfaceGeometryParallelOptions(),
                i =>
                {
                    var existingCurveRef = CurveReferences[i];
                    if (ReferenceEquals(existingCurveRef.Curve, curve))
                    {
                        return;
                    }


                    if (allowTolerant)
                    {
                        // With tolerantBoundary set, the looser tolerance applies only to curves
                        // flagged OnBoundary or whose first edge has exactly one face; all others
                        // are compared with Tolerance.Snap.
                        if (!tolerantBoundary || existingCurveRef.OnBoundary || (existingCurveRef.Edges.Count > 0 && (existingCurveRef.Edges[0].Faces.Count() == 1)))
                        {
                            if (curve.IsOverlapping(existingCurveRef.Curve, tolerance.Value, tolerance.Value, out List<Tuple<Point3D, Point3D>> overlaps, out _, out _))
                            {
                                foundExisting[i] = new OverlappingCurve(existingCurveRef, overlaps);
                                // Threads only ever set this flag to true, so concurrent writes
                                // cannot turn it back to false.
                                anyTolerant = true;
                            }
                        }
                        else
                        {
                            if (curve.IsOverlapping(existingCurveRef.Curve, Tolerance.Snap, Tolerance.Snap, out List<Tuple<Point3D, Point3D>> overlaps, out _, out _))
                            {
                                foundExisting[i] = new OverlappingCurve(existingCurveRef, overlaps);
                            }
                        }
                    }
                    else
                    {
                        if (curve.IsOverlapping(existingCurveRef.Curve, Tolerance.Snap, Tolerance.Snap, out List<Tuple<Point3D, Point3D>> overlaps, out _, out _))
                        {
                            foundExisting[i] = new OverlappingCurve(existingCurveRef, overlaps);
                        }
                    }
                });

            // Geometric matches are merged into the name matches. A name match without an overlap
            // interval is replaced by the geometric match for the same curve, so that curve
            // appears once, with its overlaps.
            foreach (var overlappingCurve in foundExisting.Where(c => c != null))
            {
                var csof = curveRefs.FirstOrDefault(c => ReferenceEquals(c.Curve, overlappingCurve.Curve));
                if (csof != null && !csof.IsOverlapIntervalDefined())
                {
                    curveRefs.Remove(csof);
                }
                curveRefs.Add(overlappingCurve);
            }

            // True only if some curve matched under the tolerant comparison; matches made with
            // Tolerance.Snap alone leave it false.
            foundTolerant = anyTolerant;
            return curveRefs;
        }
    }
}
