/*
 * Builds a trimmed surface from an owner surface and a list of SurfaceLimit objects that cut it,
 * by copying the owner's geometry, intersecting it with the limits, trimming the curves, meshing
 * the result and keeping only the face region that holds PointOnSurface. Prepare either runs
 * PrepareCore once or, when limits carry several LimitGroupId values, chains temporary
 * SurfaceObjects so that each group's result becomes the owner of the next group. When the owner
 * is itself combined from sub-surfaces, one temporary SurfaceObject per sub-surface is prepared
 * and merged. Once _surfaceObjectsToCombine is filled, the mesh, split and split-evaluation
 * overrides work on those children. Intersection references that go onto other surfaces' curves
 * are either written at once under a shared lock or queued for
 * HandleIntersectionReferencesOnCurvesOnOtherSurfaces.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.ErrorHandling;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection3D;
using log4net;
using log4net.Repository.Hierarchy;


namespace GALDALOR.Commons.SurfaceGeometry
{
  [Serializable]
  public partial class SurfaceObject : Surface
  {
    #region member variables

    /// <summary>
    /// Working copy of OwnerSurface made by CopyOwnerGeometry on each non-combined PrepareCore;
    /// PrepareCore reads its SurfacesToCombine to pick the combined path, and CleanupPostPrepare
    /// sets it back to null.
    /// </summary>
    private Surface _ownerCopy;

    /// <summary>
    /// When true, all limits owning surfaces will be forced to meet the untrimmed limit in the same way the owner is intersected.
    /// </summary>
    [NonSerialized]
    private bool _forceIntersectLimitOwners;

    /// <summary>
    /// Backing field for IntersectLimitOwnerRule; PrepareLimitCurves sets it to Always when only
    /// the forced second intersection pass succeeds.
    /// </summary>
    [NonSerialized]
    private IntersectLimitOwnerRules _intersectLimitOwnerRule;

    /// <summary>
    /// When false, CleanupPostPrepare clears _originalLimitCurves at the end of each prepare.
    /// </summary>
    [NonSerialized]
    private bool _keepUntrimmedLimitCurves;

    /// <summary>
    /// Exposed read-only through HasClosedLimitLoop.
    /// </summary>
    [NonSerialized]
    private bool _hasClosedLimitLoop;

    /// <summary>
    /// When true and limit trimming reports a closed-loop or limit-intersection failure,
    /// PrepareLimitCurves stops before trimming the owner surface curves.
    /// </summary>
    [NonSerialized]
    private bool _hasOuterContour;

    /// <summary>
    /// When true, use intersections from other surfaces (exclusively).
    /// When false, use intersection curve that is expected to cover entire SurfaceObject bounding box.
    /// </summary>
    private bool _useIntersectionReferenceMethodForTrimmingLimitCurves
    {
      get
      {
        // True exactly when no ExpectedBoundingBox is set.
        return ExpectedBoundingBox == null;
      }
    }

    #endregion member variables

    #region properties

    // True if the owner defines the overall size of the surface, 
    // thus limiting the surface, but not increasing its size.
    public bool OwnerRestricted { get; private set; } = true;

    // This point tells where the surface lives. If defined all result curves must 
    // contain this point and visa versa. 
    public Point3D PointOnSurface { get; set; } = Point3D.Undefined;

    /// <summary>
    /// Set by SetOwner; PrepareSequentiallyPerLimitGroup swaps it for an intermediate result and
    /// restores it in a finally block.
    /// </summary>
    public Surface OwnerSurface { get; set; }

    /// <summary>
    /// PrepareCore removes null entries and replaces limits that have an offset with translated
    /// copies in place; CleanupLimitCurves may remove limits that are left with no intersection
    /// curves.
    /// </summary>
    public List<SurfaceLimit> LimitSurfaces { get; } = new List<SurfaceLimit>();

    public IntersectLimitOwnerRules IntersectLimitOwnerRule
    {
      get
      {
        return _intersectLimitOwnerRule;
      }
      set
      {
        _intersectLimitOwnerRule = value;
      }
    }

    public bool KeepUntrimmedLimitCurves
    {
      get
      {
        return _keepUntrimmedLimitCurves;
      }
      set
      {
        _keepUntrimmedLimitCurves = value;
      }
    }

    public bool HasOuterContour
    {
      get
      {
        return _hasOuterContour;
      }
      set
      {
        _hasOuterContour = value;
      }
    }

    public IBoundingBox ExpectedBoundingBox { get; set; }

    public bool HasClosedLimitLoop
    {
      get
      {
        return _hasClosedLimitLoop;
      }
    }
    #endregion properties

    #region constructors

    /// <summary>
    /// The non-combined path of PrepareCore dereferences OwnerSurface, so it must be assigned
    /// before Prepare runs.
    /// </summary>
    public SurfaceObject()
    {
    }

    /// <summary>
    /// Constructor that duplicates the owner surface
    /// </summary>
    /// <param name="owner"></param>
    public SurfaceObject(Surface owner)
      : this(owner, owner.Name + "_SO")
    {
    }

    /// <summary>
    /// markOwner false is used for the temporary per-group and per-sub-surface objects, so their
    /// intermediate owners are not flagged IsOwner.
    /// </summary>
    public SurfaceObject(Surface owner, string name, bool markOwner = true)
    {
      Name = name;
      SetOwner(owner, markOwner);
    }

    /// <summary>
    /// Turns off the owner's curve graphics, flags it as owner when asked, and marks this object as
    /// not owner-restricted when the owner is a PlaneObject without a BoundaryCurve, since such a
    /// plane has no size of its own to limit the result.
    /// </summary>
    public void SetOwner(Surface owner, bool markOwner)
    {
      owner.SetCurveGraphics(false);
      if (markOwner)
      {
        owner.IsOwner = true;
      }

      var ownerPlane = owner as PlaneObject;

      if (ownerPlane != null && ownerPlane.BoundaryCurve == null)
      {
        OwnerRestricted = false;
      }

      OwnerSurface = owner;

      CopyPropertiesFromOwner(owner);
    }

    /// <summary>
    /// The owner's Outside is remembered only when this object has no usable normal yet (squared
    /// length below Tolerance.Snap), and is reapplied after CopyPropertiesFrom; IsOwner is cleared
    /// last so this object is not flagged as an owner even though the owner itself may be.
    /// </summary>
    private void CopyPropertiesFromOwner(Surface owner)
    {
      var copyNormal = new Vector3D();
      if (Outside.LengthSquared < Tolerance.Snap)
      {
        copyNormal = owner.Outside;
      }
      CopyPropertiesFrom(owner, new TransformationInfo(), isCopy: false);
      if (copyNormal.LengthSquared > Tolerance.Snap)
      {
        Outside = copyNormal;
      }
      IsOwner = false;
    }

    #endregion constructors

    #region public methods

    /// <summary>
    /// Filled by PrepareWhenOwnerIsCombined with one temporary SurfaceObject per owner sub-surface;
    /// when non-empty, PrepareSurfaceMesh, PrepareAfterEvaluatingSplits, CreateSplitCurve and
    /// EvaluateSplit all delegate to these children. Cleared at the start of each PrepareCore.
    /// </summary>
    private readonly List<SurfaceObject> _surfaceObjectsToCombine = new List<SurfaceObject>();
    /// <summary>
    /// Cleared at the start of every PrepareCore so it holds only curves of the current run.
    /// </summary>
    private readonly HashSet<Curve> _originalCurvesSplitWhenIntersectingLimits = new HashSet<Curve>();

    /// <summary>
    /// Original (untrimmed or full) limit curves are kept, such that no new curves are created to fill in untrimmed limits.
    /// The curves of the limits, as returned by circles and similar, will be used if they are copied (not found to be equal to another already existing curve).
    /// </summary>
    [NonSerialized]
    private readonly OriginalLimitCurveCache _originalLimitCurves = new OriginalLimitCurveCache();

    /// <summary>
    /// Used to swap due to som of the next method's parameters are ref types, so that the first parameter can be set to null if not valid (curve is not overlapping).
    /// </summary>
    [NonSerialized]
    private readonly RemovedOverlappingLimitCurvesCache _removedOverlappingLimitCurvesCache = new RemovedOverlappingLimitCurvesCache();

    /// <summary>
    /// Pairs of a curve on another surface and a point of this surface's owner copy, queued by
    /// UpdateIntersectionReferencesOnOtherSurfaces when immediate updates are off and applied later
    /// by HandleIntersectionReferencesOnCurvesOnOtherSurfaces.
    /// </summary>
    private List<Tuple<Curve, CurvePoint>> _intersectionReferencesOnCurvesOnOtherSurfaces = new List<Tuple<Curve, CurvePoint>>();

    public void AddSurfaceLimit(SurfaceLimit limit)
    {
      LimitSurfaces.Add(limit);
    }

    /// <summary>
    /// Discards current geometry and copies the owner's, then clears IsOwner that the copy may have
    /// carried over.
    /// </summary>
    private void SetEqualToOwner()
    {
      ClearCurrentGeometry();
      CopyFrom(OwnerSurface, null, null);
      IsOwner = false;
    }

    /// <summary>
    /// Call this method with out the mesh to be able to return a combinedSurface onwards.
    /// </summary>
    public override void Prepare()
    {
      // Sequential per-group preparation is used only when a point on the surface is set, nothing
      // is to be combined and more than one limit group exists.
      if (ShouldPrepareSequentiallyPerLimitGroup())
      {
        PrepareSequentiallyPerLimitGroup();
        return;
      }

      PrepareCore();
    }


    /// <summary>
    /// When limiters appear with different limit group ids, first intersect the untrimmed intersections for the first groups and re-use the resulting surface as owner surface for the next group.
    /// The reason for this is to avoid generating bad intersection curves when two tiny segments of two or more nearly overlapping surfaces intersect a large owner surface. 
    /// 
    /// This method will call PrepareCore using these owner surfaces and also for the last group of limit surfaces, which will provid the final result.
    /// </summary>
    private bool ShouldPrepareSequentiallyPerLimitGroup()
    {
      // Without a defined PointOnSurface the intermediate results could not pick their region, and
      // combined surfaces take the PrepareCombined path instead.
      if (Point3D.IsUndefined(PointOnSurface) || SurfacesToCombine.Count > 0)
      {
        return false;
      }

      // Null limits are ignored; for example group ids 1, 1 and 2 give two distinct groups, so the
      // method returns true.
      var groupCount = LimitSurfaces.Where(l => l != null).Select(l => l.LimitGroupId).Distinct().Count();
      return groupCount > 1;
    }

    private void PrepareSequentiallyPerLimitGroup()
    {

      // Groups are sorted ascending by LimitGroupId, so with ids 0, 1 and 2 the owner is cut by
      // group 0, that result is cut by group 1, and this object finally cuts that by group 2.
      var limitsToSplit = LimitSurfaces.Where(l => l != null).ToList();
      var limitGroups = limitsToSplit.GroupBy(l => l.LimitGroupId).OrderBy(g => g.Key).ToList();

      Surface ownerSurface = OwnerSurface;
      for (int i = 0; i < limitGroups.Count - 1; i++)
      {
        // The temporary object passes PointOnSurface on so each intermediate result keeps the same
        // region, and does not mark its owner because the owner may be an earlier temporary
        // result.
        var soTemp = new SurfaceObject(ownerSurface, Name + "_limitGroup" + limitGroups[i].Key, false)
        {
          PointOnSurface = PointOnSurface,
          IntersectLimitOwnerRule = IntersectLimitOwnerRule
        };

        foreach(var limit in limitGroups[i])
        {
          soTemp.AddSurfaceLimit(limit);
        }

        soTemp.PrepareCore();

        // If any intermediate group yields no faces or reports a message, the chain is abandoned
        // and this object is prepared in one pass with all its limits and the original owner.
        if (soTemp.Faces.Count == 0 || soTemp.Messages.Count > 0)
        {
          PrepareCore();
          return;
        }

        ownerSurface = soTemp;
      }

      // The last group and the final intermediate owner are swapped in only for the duration of
      // PrepareCore; the finally block restores the owner and the full non-null limit list, which
      // also undoes offset replacements and limit removals done inside PrepareCore.
      var savedOwner = OwnerSurface;
      LimitSurfaces.Clear();
      LimitSurfaces.AddRange(limitGroups[limitGroups.Count - 1]);

      OwnerSurface = ownerSurface;
      try
      {
        PrepareCore();
      }
      finally
      {
        OwnerSurface = savedOwner;
        LimitSurfaces.Clear();
        LimitSurfaces.AddRange(limitsToSplit);
      }
      
    }

    /// <summary>
    /// Replaces each entry in place, so later steps work on the translated copies while the
    /// caller's original SurfaceLimit objects stay unchanged.
    /// </summary>
    private void ApplyLimitOffsets()
    {
      for (int i = 0; i < LimitSurfaces.Count; i++)
      {
        LimitSurfaces[i] = CreateOffsetLimitCopyIfNeeded(LimitSurfaces[i]);
      }
    }

    /// <summary>
    /// Null limits and limits without an offset are returned as the same instance.
    /// </summary>
    private static SurfaceLimit CreateOffsetLimitCopyIfNeeded(SurfaceLimit limit)
    {
      if (limit == null || !limit.HasOffset)
      {
        return limit;
      }

      var transformation = CreateOffsetTransformation(limit);
      // The limit surface is duplicated with the offset translation applied rather than moved, so
      // the original limit surface is left untouched.
      var transformedSurface = limit.Surface.CreateCopy(null, limit.Surface.Name + "_offset", transformation);
      var offsetLimit = new SurfaceLimit(limit)
      {
        Surface = transformedSurface,
      };

      if (limit.Value.HasValue)
      {
        // A limit given as a constant coordinate on its restriction plane gets that coordinate
        // transformed along with the surface.
        offsetLimit.Value = transformation.TransformCoordinate(limit.Value.Value, limit.RestrictionPlane);
      }
      
      if (limit.BoundingBox != null)
      {
        offsetLimit.BoundingBox = limit.BoundingBox.CreateCopy(transformation);
      }

      // Offset and direction are cleared on the copy because the translation is already in its
      // geometry.
      offsetLimit.Offset = 0.0;
      offsetLimit.OffsetDirection = Vector3D.Undefined;

      return offsetLimit;
    }

    /// <summary>
    /// The translation is the unit offset direction scaled by Offset; for direction (0, 0, 5) and
    /// Offset 2 the vector is (0, 0, 1) × 2 = (0, 0, 2).
    /// </summary>
    private static TransformationInfo CreateOffsetTransformation(SurfaceLimit limit)
    {
      var normalizedDirection = limit.OffsetDirection.Normalized();
      var scaledVector = normalizedDirection * limit.Offset;
      return new TransformationInfo
      {
        Modification = EnumTransformationType.Translation,
        Axis = EnumIntersectPlane.Undefined,
        TransformationVector = new Vector3DS(scaledVector.X, scaledVector.Y, scaledVector.Z)
      };
    }

    private void PrepareCore()
    {
      // Per-run state is reset so that a repeated Prepare does not mix children or references from
      // an earlier run.
      _surfaceObjectsToCombine.Clear();
      _intersectionReferencesOnCurvesOnOtherSurfaces.Clear();
      _originalCurvesSplitWhenIntersectingLimits.Clear();

      // Null limits are dropped first because offsetting and later limit loops dereference every
      // entry.
      LimitSurfaces.RemoveAll(l => l == null);

      // Reset each run; it is switched on again below only when limit trimming reports a failure.
      PrepareOptions.supressOutsideNormalWarning = false;

      ApplyLimitOffsets();

      if (SurfacesToCombine.Count > 0)
      {
        PrepareCombined();
      }
      else
      {
        ClearCurrentGeometry();
        CopyOwnerGeometry();
        // When the owner's bounding box lies entirely on the excluded side of some restricted
        // limit, nothing of the owner survives, so the object is left with its cleared geometry.
        if (IsBoundingBoxCompletelyOutsideALimit(OwnerSurface.BoundingBox))
        {
          return;
        }

        // An owner made of more than one sub-surface is cut sub-surface by sub-surface instead of
        // as a whole.
        if (_ownerCopy.SurfacesToCombine.Count > 1)
        {
          PrepareWhenOwnerIsCombined();
        }
        else
        {
          // Edge cleanup is switched off only while limit curves are built and the previous
          // setting is restored afterwards.
          var cleanupEdges = PrepareOptions.CleanupEdges;
          PrepareOptions.CleanupEdges = false;
          PrepareLimitCurves();
          PrepareOptions.CleanupEdges = cleanupEdges;

          if (Messages.Count > 0)
          {
            // These two message prefixes are the same ones CleanupLimitCurves and
            // PrepareLimitCurves test to recognize a failed limit trim.
            if (Messages.Any(m => { return m.GetDetailedErrorMessage().StartsWith("Failed to find a closed") || m.GetDetailedErrorMessage().StartsWith("Failed to intersect limit"); }))
            {
              PrepareOptions.supressOutsideNormalWarning = true;
            }
          }

          // Order matters: the mesh must exist before region selection can look at faces, and
          // cleanup then drops limit curves the final mesh does not use.
          PrepareSurfaceObjectMesh();
          SelectRegionByPointOnSurface();
          CleanupPostPrepare();
        }
      }
    }

    /// <summary>
    /// Keeps only the connected face region containing PointOnSurface; with fewer than two faces or
    /// a single region nothing changes, and when the point is undefined or on no region a warning
    /// is logged and all faces are kept.
    /// </summary>
    private void SelectRegionByPointOnSurface()
    {
      if (Faces.Count < 2)
      {
        return;
      }

      var regions = GetConnectedFaceRegions();

      if (regions.Count < 2)
      {
        return;
      }

      if (Point3D.IsUndefined(PointOnSurface))
      {
        LogAmbiguousRegionSelectionWarning();
        return;
      }
      var regionWithPoint = regions.FirstOrDefault(r => SurfaceHelper.IsPointOnFacesOnSurface(PointOnSurface, r));

      if (regionWithPoint == null)
      {
        LogAmbiguousRegionSelectionWarning();
        return;
      }

      foreach (var face in Faces.Where(f => !regionWithPoint.Contains(f)).ToList())
      {
        Faces.Remove(face);
        // An edge is removed only if every face bordering any edge of its curve reference lies
        // outside the kept region, so curves shared with the kept region keep their edges.
        foreach (var edge in face.Edges.Where(e => e.CurveReference.Edges.SelectMany(ce => ce.Faces).All(f => !regionWithPoint.Contains(f))))
        {
          Edges.Remove(edge);
        }
      }
    }

    /// <summary>
    /// True only when PointOnSurface is defined and lies on the given face.
    /// </summary>
    protected override bool MustKeepFace(Face face)
    {
      return !Point3D.IsUndefined(PointOnSurface) 
        && face != null
        && SurfaceHelper.IsPointOnFace(PointOnSurface, face);
    }

    /// <summary>
    /// Flood fill over faces: two faces are neighbours when an edge of one has a curve reference
    /// with an edge that borders the other, and each face ends up in exactly one region; for faces
    /// A and B sharing a curve and a separate face C, the result is {A, B} and {C}.
    /// </summary>
    private List<HashSet<Face>> GetConnectedFaceRegions()
    {
      var regions = new List<HashSet<Face>>();
      var faces = new HashSet<Face>(Faces);
      while (faces.Count > 0)
      {
        var region = new HashSet<Face>();

        var stack = new Stack<Face>();
        var face = faces.First();
        stack.Push(face);
        faces.Remove(face);

        while (stack.Count > 0)
        {
          var f = stack.Pop();
          region.Add(f);
          foreach (var neigborFace in faces.Where(of => f.Edges.Any(e => e.CurveReference.Edges.Any(ce => ce.Faces.Contains(of)))).ToList())
          {
            faces.Remove(neigborFace);
            stack.Push(neigborFace);
          }
        }

        regions.Add(region);
      }

      return regions;
    }

    /// <summary>
    /// Runs after meshing: prunes limit curves, releases the owner copy and, unless untrimmed limit
    /// curves are to be kept, empties the original limit curve cache.
    /// </summary>
    private void CleanupPostPrepare()
    {
      CleanupLimitCurves();
      _ownerCopy = null;
      if (!_keepUntrimmedLimitCurves)
      {
        _originalLimitCurves.Clear();
      }
    }

    /// <summary>
    /// Has two modes: after a limit-trim failure it restores each limit's backed-up error curves
    /// and drops their intersection references with any coordinate whose absolute value exceeds
    /// 700, leaving limits otherwise unpruned; otherwise it drops limit curves this surface does
    /// not contain and removes limits left with none.
    /// </summary>
    public void CleanupLimitCurves()
    {
      if (Messages.Count > 0)
      {
        if (Messages.Any(m => { return m.GetDetailedErrorMessage().StartsWith("Failed to find a closed") || m.GetDetailedErrorMessage().StartsWith("Failed to intersect limit"); }))
        {
          foreach (var limit in LimitSurfaces)
          {
            limit.IntersectionCurves.AddRange(limit.backedUpErrorResultCurves);
            foreach(var curve in limit.IntersectionCurves)
            {
              foreach (var intercestionReference in curve.IntersectionReferences.ToList())
              {
                if(Math.Abs(intercestionReference.Point3D.X) > 700 || Math.Abs(intercestionReference.Point3D.Y) > 700 || Math.Abs(intercestionReference.Point3D.Z) > 700)
                {
                  curve.IntersectionReferences.Remove(intercestionReference);
                }
              }
            }
          }

          return;
        }
      }
      // Iterating backwards lets RemoveAt run on both lists without skipping the next element.
      for (var i = LimitSurfaces.Count - 1; i >= 0; i--)
      {
        var limit = LimitSurfaces[i];
        limit.backedUpErrorResultCurves.Clear();
        for (var j = limit.IntersectionCurves.Count - 1; j >= 0; j--)
        {
          var curve = limit.IntersectionCurves[j];
          if (ContainsCurve(curve))
          {
            continue;
          }
          limit.IntersectionCurves.RemoveAt(j);
        }

        if (limit.IntersectionCurves.Count <= 0)
        {
          LimitSurfaces.RemoveAt(i);
        }
      }
    }

    /// <summary>
    /// With combined children each child re-splits its own faces; otherwise the base surface does
    /// it.
    /// </summary>
    public override void PrepareAfterEvaluatingSplits(List<SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesListList, bool splitOldFaces = true)
    {
      if (_surfaceObjectsToCombine.Count > 0)
      {
        PrepareAfterEvaluatingSplitsCombined(curvesListList, splitOldFaces);
      }
      else
      {
        base.PrepareAfterEvaluatingSplits(curvesListList, splitOldFaces);
      }
    }

    public override void PrepareSurfaceMesh()
    {
      // A tolerance of 10 is used when the owner has NURBS geometry and 2 otherwise.
      PrepareOptions.InsertVertexAngleTolerance = OwnerHasNurbsGeometry() ? 10 : 2;

      if (_surfaceObjectsToCombine.Count > 0)
      {
        Vertices.Clear();
        Edges.Clear();
        Faces.Clear();
        CurveReferences.Clear();

        // Children are meshed in parallel, each on its own geometry, then merged one after another
        // in list order into this surface's cleared lists.
        Parallel.For(0, _surfaceObjectsToCombine.Count, i =>
        {
          _surfaceObjectsToCombine[i].PrepareSurfaceMesh();
        });
        foreach (var soToCombine in _surfaceObjectsToCombine)
        {
          AddCurvesFacesAndEdgesToCombinedSurface(soToCombine);
        }
      }
      else
      {
        base.PrepareSurfaceMesh();
      }
    }

    #endregion public methods

    #region private methods

    /// <summary>
    /// Limits whose restriction is undefined are skipped; for the rest the cut coordinate comes
    /// from the limit's Value, or else from a limit plane with a constant coordinate, and limits
    /// that have neither are ignored. Returns true at the first limit that excludes the whole box.
    /// </summary>
    private bool IsBoundingBoxCompletelyOutsideALimit(IBoundingBox boundingBox)
    {
      foreach (var restrictedLimit in LimitSurfaces.Where(lim => !lim.HasUndefinedRestriction()))
      {
        if (restrictedLimit.Value.HasValue)
        {
          if (IsBoundingBoxOutsideCoordinatePlane(boundingBox, restrictedLimit.RestrictionPlane, restrictedLimit.Value.Value, restrictedLimit.Restriction))
          {
            return true;
          }
          continue;
        }

        var surfacePlane = restrictedLimit.Surface as PlaneObject;
        double planeValue;
        if (surfacePlane != null
          && surfacePlane.HasConstantCoordinateValue(out _, out planeValue)
          && IsBoundingBoxOutsideCoordinatePlane(boundingBox, restrictedLimit.RestrictionPlane, planeValue, restrictedLimit.Restriction))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// GreaterThan keeps the side above value, so the box is outside when its maximum lies below
    /// value minus Tolerance.Snap1D; LessThan is the mirror case using the minimum. With value 10,
    /// Snap1D 0.001 and box max X 9.5, 9.5 &lt; 9.999 gives true. Any other plane or restriction
    /// returns false.
    /// </summary>
    private static bool IsBoundingBoxOutsideCoordinatePlane(IBoundingBox boundingBox, EnumIntersectPlane plane, double value, GeometryRestrictions restriction)
    {
      if (boundingBox == null)
      {
        throw new ArgumentNullException(nameof(boundingBox));
      }
      switch (plane)
      {
        case EnumIntersectPlane.X:
          if (restriction == GeometryRestrictions.GreaterThan)
          {
            if (boundingBox.MaxPoint.X < value - Tolerance.Snap1D)
            {
              return true;
            }
          }
          if (restriction == GeometryRestrictions.LessThan)
          {
            if (boundingBox.MinPoint.X > value + Tolerance.Snap1D)
            {
              return true;
            }
          }
          break;
        case EnumIntersectPlane.Y:
          if (restriction == GeometryRestrictions.GreaterThan)
          {
            if (boundingBox.MaxPoint.Y < value - Tolerance.Snap1D)
            {
              return true;
            }
          }
          if (restriction == GeometryRestrictions.LessThan)
          {
            if (boundingBox.MinPoint.Y > value + Tolerance.Snap1D)
            {
              return true;
            }
          }
          break;
        case EnumIntersectPlane.Z:
          if (restriction == GeometryRestrictions.GreaterThan)
          {
            if (boundingBox.MaxPoint.Z < value - Tolerance.Snap1D)
            {
              return true;
            }
          }
          if (restriction == GeometryRestrictions.LessThan)
          {
            if (boundingBox.MinPoint.Z > value + Tolerance.Snap1D)
            {
              return true;
            }
          }
          break;
      }

      return false;
    }

    /// <summary>
    /// Each sub-surface's ProducedSurface becomes the owner of a temporary SurfaceObject whose
    /// _ownerCopy is set directly, so CopyOwnerGeometry is not run for it; every child gets its own
    /// copies of the limits so the children do not share limit state.
    /// </summary>
    private void PrepareWhenOwnerIsCombined()
    {
      _surfaceObjectsToCombine.Clear();

      foreach (var ownerSurface in _ownerCopy.SurfacesToCombine)
      {
        var surfaceObject = new SurfaceObject(ownerSurface.ProducedSurface, "TempOwner" + ownerSurface.ProducedSurface.Name, false)
        {
          _ownerCopy = ownerSurface.ProducedSurface
        };
        // The child is added before the bounding-box test, so a child cut away entirely stays in
        // the list and is still reached by later delegating calls, but is not merged here.
        _surfaceObjectsToCombine.Add(surfaceObject);
        foreach (var limit in LimitSurfaces)
        {
          surfaceObject.AddSurfaceLimit(new SurfaceLimit(limit));
        }

        if (surfaceObject.IsBoundingBoxCompletelyOutsideALimit(surfaceObject.OwnerSurface.BoundingBox))
        {
          continue;
        }
        surfaceObject.PrepareLimitCurves();
        surfaceObject.PrepareSurfaceObjectMesh();

        AddCurvesFacesAndEdgesToCombinedSurface(surfaceObject);
      }
    }

    /// <summary>
    /// Clears this surface's vertices, faces and edges, lets each child re-split, then rebuilds the
    /// combined geometry from all non-null children.
    /// </summary>
    protected override void PrepareAfterEvaluatingSplitsCombined(List<SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesListList, bool splitOldFaces = true)
    {
      Vertices.Clear();
      Faces.Clear();
      Edges.Clear();

      foreach (var soToCombine in _surfaceObjectsToCombine)
      {
        soToCombine.PrepareAfterEvaluatingSplits(curvesListList, splitOldFaces);
      }

      foreach (var soToCombine in _surfaceObjectsToCombine)
      {
        if (soToCombine != null)
        {
          AddCurvesFacesAndEdgesToCombinedSurface(soToCombine);
        }
      }
    }

    /// <summary>
    /// The copy keeps the owner's name and is flagged as owner; curve references with no vertex
    /// references are dropped before their points are registered on other surfaces' curves.
    /// </summary>
    internal void CopyOwnerGeometry()
    {
      _ownerCopy = OwnerSurface.CreateCopy(name: OwnerSurface.Name);

      _ownerCopy.IsOwner = true;

      _ownerCopy.CurveReferences.RemoveAll(c => c.VertexReferences.Count == 0);
      UpdateIntersectionReferencesOnOtherSurfaces();
    }

    /// <summary>
    /// For each point on each curve of the owner copy, every intersection curve it links to gets
    /// that point as an intersection reference, either at once under the shared lock or queued for
    /// later; AddIfValueNotExisting keeps duplicates out in both cases.
    /// </summary>
    private void UpdateIntersectionReferencesOnOtherSurfaces()
    {
      foreach (var intersCurve in _ownerCopy.CurveReferences)
      {
        foreach (var intersCurvesPoint in intersCurve.Curve.CurvePoints)
        {
          foreach (var intersectionCurveOnOtherSurface in intersCurvesPoint.IntersectionCurves)
          {
            if (UpdateIntersectionReferencesOnOtherSurfacesImmediately)
            {
              lock (_updateIntersectionReferencesLock)
              {
                intersectionCurveOnOtherSurface.IntersectionReferences.AddIfValueNotExisting(intersCurvesPoint);
              }
            }
            else
            {
              _intersectionReferencesOnCurvesOnOtherSurfaces.Add(new Tuple<Curve, CurvePoint>(intersectionCurveOnOtherSurface, intersCurvesPoint));
            }
          }
        }
      }
    }

    /// <summary>
    /// Applies the queued references; the queue is not cleared here, so a repeated call relies on
    /// AddIfValueNotExisting to avoid duplicates.
    /// </summary>
    public void HandleIntersectionReferencesOnCurvesOnOtherSurfaces()
    {
      foreach (var crvToAddPoint in _intersectionReferencesOnCurvesOnOtherSurfaces)
      {
        crvToAddPoint.Item1.IntersectionReferences.AddIfValueNotExisting(crvToAddPoint.Item2);
      }
    }

    /// <summary>
    /// Limits on combined surfaces are first split into one limit per sub-surface and limits on the
    /// same surface are merged before intersecting, so that bounding points, curve names and
    /// trimming all see the final limit list.
    /// </summary>
    private void PrepareLimitCurves()
    {
      List<KeyValuePair<SurfaceLimit, List<SurfaceLimit>>> mappingOriginalToNew;

      SurfaceLimitExtensions.AddLimitForEachSubSurfaceInCombinedSurfaces(LimitSurfaces, out mappingOriginalToNew);
      MergeLimitsReferencingTheSameSurface();

      _forceIntersectLimitOwners = false;
      IntersectOwnerWithLimits();

      HandleBoundingPointsOnSubSurfaceLimits(mappingOriginalToNew);

      SetUniqueIntersectionCurveNames();

      var shouldIntersectOwnerIfPossible = ShouldIntersectOwnerIfPossible();
      var surfaceObjectLimitExists = SurfaceObjectLimitExists();

      // The first trim is asked to avoid intersecting owners only when the owner should not be
      // intersected if possible and a SurfaceObject limit exists. If it fails, geometry is cleared
      // and limits are intersected again with owner intersection forced, keeping the names of
      // other limits found on each limit's curves across the reset.
      if (!AddAndTrimLimitCurves(!shouldIntersectOwnerIfPossible && surfaceObjectLimitExists))
      {
        // If there is an owner halfing the area reversal intersection just isn't allowed to happen.
        var otherLimitNames = KeepOtherLimitNames();
        ClearCurrentGeometry();
        _forceIntersectLimitOwners = true;
        IntersectOwnerWithLimits();
        StoreOtherLimitNamesInLimits(otherLimitNames);

        if (AddAndTrimLimitCurves(false))
        {
          // All surfaces has been found to intersect, meaning the owner has reversals (not fitting the area)
          IntersectLimitOwnerRule = IntersectLimitOwnerRules.Always;
        }
      }

      if (HasOuterContour && Messages.Count > 0)
      {
        if (Messages.Any(m => { return m.GetDetailedErrorMessage().StartsWith("Failed to find a closed") || m.GetDetailedErrorMessage().StartsWith("Failed to intersect limit"); }))
        {
          return;
        }
      }

      AddAndTrimOwnerSurfaceCurves();
    }

    /// <summary>
    /// For each original limit with bounding points whose sub-surface limits together produced
    /// exactly one intersection curve, copies the bounding points to the sub-limit owning that
    /// curve; with two or more curves it cannot tell which sub-limit they belong to, so it skips.
    /// </summary>
    private void HandleBoundingPointsOnSubSurfaceLimits(List<KeyValuePair<SurfaceLimit, List<SurfaceLimit>>> mappingOriginalToNew)
    {
      if (mappingOriginalToNew == null)
      {
        return;
      }
      foreach (var mapping in mappingOriginalToNew)
      {
        if (mapping.Key.BoundingPoints == null)
        {
          continue;
        }
        var curvesOofSubSUrf=mapping.Value.SelectMany(l => l.IntersectionCurves).ToArray();
        if (curvesOofSubSUrf.Length !=1)
        {
          continue;
        }
        var limitToAddBoundingPonts = mapping.Value.FirstOrDefault(l =>  l.IntersectionCurves.Any());
        if (limitToAddBoundingPonts != null)
        {
          limitToAddBoundingPonts.BoundingPoints = mapping.Key.BoundingPoints.CreateCopy();
        }
      }
    }

    /// <summary>
    /// For each limit, collects without duplicates the names of other limits recorded on its
    /// intersection curves, leaving out its own name; limits with no such names are omitted.
    /// </summary>
    private List<Tuple<SurfaceLimit, List<string>>> KeepOtherLimitNames()
    {
      var tuples = new List<Tuple<SurfaceLimit, List<string>>>();
      foreach (var limitSurface in LimitSurfaces)
      {
        var otherNames = new List<string>();
        foreach (var curveToAddLimitNames in limitSurface.IntersectionCurves)
        {
          otherNames.AddRange(curveToAddLimitNames.LimitNames.Where(l => l != limitSurface.Name && !otherNames.Contains(l)));
        }
        if (otherNames.Count > 0)
        {
          tuples.Add(new Tuple<SurfaceLimit, List<string>>(limitSurface, otherNames));
        }
      }
      return tuples;
    }

    /// <summary>
    /// Adds the saved names to every curve the limit has after re-intersection, since
    /// ClearCurrentGeometry and the second pass replace the earlier curves.
    /// </summary>
    private void StoreOtherLimitNamesInLimits(List<Tuple<SurfaceLimit, List<string>>> otherLimitNames)
    {
      foreach (var tuple in otherLimitNames)
      {
        foreach (var crv in tuple.Item1.IntersectionCurves)
        {
          crv.LimitNames.AddRange(tuple.Item2);
        }
      }
    }
    /// <summary>
    /// With combined children the cutting plane is intersected with the child surfaces instead of
    /// this surface's own mesh.
    /// </summary>
    public override ListListFaceIntersectEntry CreateSplitCurve(string baseName, PlaneObject plane, Curve startCurve, Curve endCurve, SurfaceIntersectionOptions options)
    {
      if (_surfaceObjectsToCombine.Count > 0)
      {
        ListListFaceIntersectEntry retVal;
        IntersectHelper.IntersectPlaneSurfaces(baseName, plane, _surfaceObjectsToCombine.Cast<Surface>().ToList(), options.SortBy, startCurve, endCurve, 0, out retVal);

        return retVal;
      }
      return base.CreateSplitCurve(baseName, plane, startCurve, endCurve, options);
    }

    /// <summary>
    /// Same child-based routing as the curve-bounded overload, bounded by start and end planes.
    /// </summary>
    public override ListListFaceIntersectEntry CreateSplitCurve(string baseName, PlaneObject plane, PlaneObject startPlane, PlaneObject endPlane, SurfaceIntersectionOptions options)
    {
      if (_surfaceObjectsToCombine.Count > 0)
      {
        ListListFaceIntersectEntry retVal;
        IntersectHelper.IntersectPlaneSurfaces(baseName, plane, _surfaceObjectsToCombine.Cast<Surface>().ToList(), options.SortBy, startPlane, endPlane, 0, out retVal);

        return retVal;
      }
      return base.CreateSplitCurve(baseName, plane, startPlane, endPlane, options);
    }


    /// <summary>
    /// With combined children each child evaluates the split and the curves are merged without
    /// duplicates in order of first appearance; curvesAddedAndRemoved ends up holding only the last
    /// child's output. A null splitCurves gives an empty list and a null out value.
    /// </summary>
    public override List<Curve> EvaluateSplit(List<Tuple<Curve, bool>> splitCurves, out List<SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesAddedAndRemoved, EvaluateSurfaceSplitOptions options = null)
    {
      var retVal = new List<Curve>();
      curvesAddedAndRemoved = null;

      if (_surfaceObjectsToCombine.Count > 0)
      {
        if (splitCurves != null)
        {
          foreach (var stScomb in _surfaceObjectsToCombine)
          {
            var allCurves = stScomb.EvaluateSplit(splitCurves, out curvesAddedAndRemoved, options);

            foreach (var crv in allCurves)
            {
              if (!retVal.Contains(crv))
              {
                retVal.Add(crv);
              }
            }
          }
        }
      }
      else if (splitCurves != null)
      {
        return base.EvaluateSplit(splitCurves, out curvesAddedAndRemoved, options);
      }
      return retVal;
    }

    #endregion private methods

  }
}
