namespace GALDALOR.Commons.SurfaceGeometry;

public static class SurfaceLimitExtensions
{
    public static bool IsPointWithinLimits(this IEnumerable<SurfaceLimit> limits, CurvePoint p)
    {
        // A null point counts as outside, even when there are no limits at all.
        if (p == null)
        {
            return false;
        }

        // Every limit must hold; with an empty sequence any non-null point counts as within.
        foreach (SurfaceLimit limit in limits)
        {
            if (!limit.IsPointWithinLimit(p))
            {
                return false;
            }
        }

        return true;
    }

    public static bool IsPointWithinOrOnLimits(this IEnumerable<SurfaceLimit> limits, CurvePoint p)
    {
        if (p == null)
        {
            return false;
        }

        foreach (SurfaceLimit limit in limits)
        {
            if (!limit.IsPointWithinOrOnLimit(p))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Searches the specified limits for limits connected to surfaces that should be combined and adds each sub-surface that should be combined as separate limits.
    /// </summary>
    /// <param name="limits">The original limits which could be on surfaces to combine. New limits are positioned in the backing list.</param>
    /// <param name="mappingOriginalToNew">A mapping from the original limit specified to the new limits applicable for each sub-surface. The original limit does NOT exist in the specified list anymore.</param>
    public static void AddLimitForEachSubSurfaceInCombinedSurfaces(this List<SurfaceLimit> limits, out List<KeyValuePair<SurfaceLimit, List<SurfaceLimit>>> mappingOriginalToNew)
    {
        List<SurfaceLimit> limitsToAdd = new List<SurfaceLimit>();
        mappingOriginalToNew = new List<KeyValuePair<SurfaceLimit, List<SurfaceLimit>>>();

        // Iterating backwards lets RemoveAt(i) run without shifting the indices still to be
        // visited.
        for(int i = limits.Count - 1; i >= 0; i--)
        {
            SurfaceLimit limit = limits[i];
            // Only surfaces combining more than one sub-surface are split; a single-entry list
            // leaves its limit untouched.
            if (limit?.Surface?.SurfacesToCombine != null && limit.Surface.SurfacesToCombine.Count > 1)
            {
                KeyValuePair<SurfaceLimit, List<SurfaceLimit>> originalToNew = new KeyValuePair<SurfaceLimit, List<SurfaceLimit>>(limit, new List<SurfaceLimit>());

                foreach (TransformedSurface s in limit.Surface.SurfacesToCombine)
                {
                    // Sub-surfaces without a produced surface get no limit, so the mapped list can
                    // be empty while the original is still removed.
                    if (s.ProducedSurface != null)
                    {
                        // Each new limit keeps the original's restriction, plane and combined
                        // surface, only swapping in the sub-surface.
                        SurfaceLimit newLimit = new SurfaceLimit(s.ProducedSurface, limit.Restriction, limit.RestrictionPlane, limit.Surface);
                        limitsToAdd.Add(newLimit);
                        originalToNew.Value.Add(newLimit);
                    }
                }

                mappingOriginalToNew.Add(originalToNew);
                limits.RemoveAt(i);
            }
        }

        // New limits are appended after the loop so they are never themselves scanned for
        // splitting.
        limits.AddRange(limitsToAdd);
    }
}
