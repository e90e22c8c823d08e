/*
 * Holds what untrimmed-owner creation produced: either a list of independent surfaces or a single
 * combined surface whose sub-surfaces come from IsCombined. Instances come only from the three
 * factory methods, each of which fills one form and leaves the other empty, and callers ask which
 * form they have through the Has methods. The setters apply function codes and watertightness to
 * the independent owners when there are any, and otherwise to the combined surface's sub-surfaces.
 * GetInternalFreeEdgeCurves finds the edges one independent owner shares with another.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Commands;
internal class Global3DModelOwnerSurface
{
    /// <summary>
    /// Empty whenever a combined owner is set.
    /// </summary>
    private readonly List<SurfaceConceptBase> _independentOwners = new();
    /// <summary>
    /// Null unless the object came from CreateCombinedOwner.
    /// </summary>
    private SurfaceConceptBase _combinedOwner;
    internal static Global3DModelOwnerSurface CreateIndependentOwner(SurfaceConceptBase surface)
    {
        var owner = new Global3DModelOwnerSurface();
        owner.SetIndependentOwner(surface);
        return owner;
    }

    internal static Global3DModelOwnerSurface CreateIndependentOwners(IEnumerable<SurfaceConceptBase> surfaces)
    {
        var owner = new Global3DModelOwnerSurface();
        owner.SetIndependentOwners(surfaces);
        return owner;
    }

    internal static Global3DModelOwnerSurface CreateCombinedOwner(SurfaceConceptBase surface)
    {
        var owner = new Global3DModelOwnerSurface();
        owner.SetCombinedOwner(surface);
        return owner;
    }

    private void SetIndependentOwners(IEnumerable<SurfaceConceptBase> owners)
    {
        _independentOwners.Clear();
        _independentOwners.AddRange(owners);
    }

    private void SetIndependentOwner(SurfaceConceptBase owner)
    {
        _independentOwners.Clear();
        _independentOwners.Add(owner);
    }

    private void SetCombinedOwner(SurfaceConceptBase combinedOwner)
    {
        _combinedOwner = combinedOwner;
        _independentOwners.Clear();
    }

    /// <summary>
    /// True only for exactly one independent owner. A combined owner or several independent owners
    /// give false and a null owner.
    /// </summary>
    internal bool HasOneOwner(out SurfaceConceptBase owner)
    {
        if (_independentOwners is not null && _independentOwners.Count == 1)
        {
            owner = _independentOwners[0];
            return true;
        }

        owner = null;
        return false;
    }

    /// <summary>
    /// Returns a copy, so changes to the returned list do not alter this object.
    /// </summary>
    internal bool HasManyIndependentOwners(out List<SurfaceConceptBase> owners)
    {
        if (_independentOwners is not null && _independentOwners.Count > 1)
        {
            owners = _independentOwners.ToList();
            return true;
        }

        owners = null;
        return false;
    }

    internal bool HasOneOrManyIndependentOwners(out List<SurfaceConceptBase> owners)
    {
        if (_independentOwners is not null && _independentOwners.Count > 0)
        {
            owners = _independentOwners.ToList();
            return true;
        }

        owners = null;
        return false;
    }

    internal bool HasCombinedOwner(out SurfaceConceptBase combinedOwner)
    {
        combinedOwner = _combinedOwner;
        return combinedOwner is not null;
    }

    /// <summary>
    /// Sub-owners are filled only when the combined surface reports itself combined through
    /// IsCombined; otherwise the result is false with null sub-owners.
    /// </summary>
    internal bool HasCombinedOwner(out SurfaceConceptBase combinedOwner, out List<SurfaceConceptBase> subOwners)
    {
        combinedOwner = _combinedOwner;
        subOwners = null;
        return combinedOwner is not null && combinedOwner.IsCombined(out subOwners);
    }

    /// <summary>
    /// For a surface among several independent owners, returns those of its curves whose ends
    /// match, within Tolerance.Snap, the first and last points of some curve of another owner.
    /// Returns an empty list when there are fewer than two independent owners or the surface is not
    /// one of them.
    /// </summary>
    internal List<Curve> GetInternalFreeEdgeCurves(SurfaceConceptBase surface)
    {
        if (!HasManyIndependentOwners(out var owners))
            return new List<Curve>();

        if (owners.FirstOrDefault(io => io == surface) == null)
            return new List<Curve>();

        var internalFreeEdgeCurves = new List<Curve>();
        foreach (var freeEdge in surface.Surface.CurveReferences.Select(cr => cr.Curve))
        {
            var internalFreeEdges =
                owners.Where(io => io != surface).SelectMany(io => io.Surface.CurveReferences).Where(cr =>
                        cr.Curve is not null && cr.Curve.CurvePoints.Count > 1)
                    .Select(cr => cr.Curve);

            foreach (var internalFreeEdge in internalFreeEdges)
            {
                if (freeEdge.ArePointsOnCurveStartAndEnd(
                        internalFreeEdge.CurvePoints[0].Point3D, internalFreeEdge.CurvePoints[^1].Point3D,
                        Tolerance.Snap))
                {
                    internalFreeEdgeCurves.Add(freeEdge);
                    // Stops at the first match, so each curve of the surface is added at most
                    // once.
                    break;
                }
            }
        }

        return internalFreeEdgeCurves;
    }

    /// <summary>
    /// Independent owners take priority, and the return skips the combined branch. For a combined
    /// owner the code is set on its sub-surfaces, not on the combined surface itself. All
    /// assignments run inside one InitializationScope, which is disposed when the block ends.
    /// </summary>
    internal void SetPositionCode(EnumSurfaceFunctionType posCode)
    {
        using (new InitializationScope())
        {
            if (HasOneOrManyIndependentOwners(out var independentOwners))
            {
                foreach (var independentOwner in independentOwners)
                {
                    independentOwner.FunctionType = posCode;
                }
                return;
            }

            if (HasCombinedOwner(out _, out var combinedOwners))
            {
                foreach (var combinedOwner in combinedOwners)
                {
                    combinedOwner.FunctionType = posCode;
                }
            }
        }
    }

    /// <summary>
    /// Follows the same pattern as SetPositionCode, for the level 2 code.
    /// </summary>
    internal void SetGirderCode(EnumSurfaceFunctionTypeLevel2 girderCode)
    {
        using (new InitializationScope())
        {
            if (HasOneOrManyIndependentOwners(out var independentOwners))
            {
                foreach (var independentOwner in independentOwners)
                {
                    independentOwner.FunctionTypeLevel2 = girderCode;
                }

                return;
            }

            if (HasCombinedOwner(out _, out var combinedOwners))
            {
                foreach (var combinedOwner in combinedOwners)
                {
                    combinedOwner.FunctionTypeLevel2 = girderCode;
                }
            }
        }
    }

    /// <summary>
    /// Follows the same pattern as SetPositionCode, writing the IsWaterTight value.
    /// </summary>
    internal void SetWatertight(bool watertight)
    {
        using (new InitializationScope())
        {
            if (HasOneOrManyIndependentOwners(out var independentOwners))
            {
                foreach (var ownerSurface in independentOwners)
                {
                    ownerSurface.IsWaterTight.Value = watertight;
                }
                
                return;
            }

            if (HasCombinedOwner(out _, out var combinedOwners))
            {
                foreach (var ownerSurface in combinedOwners)
                {
                    ownerSurface.IsWaterTight.Value = watertight;
                }
            }
        }
    }
}
