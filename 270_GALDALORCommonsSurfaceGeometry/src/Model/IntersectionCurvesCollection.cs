/*
 * Keeps a list of intersection curves plus a map from each surface pair, stored in both orders, to
 * a curve, so a curve can be found by its two surfaces without a scan. The hiding members below
 * update list and map together, so the map stays in step only when calls go through this type and
 * not through a List reference.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.Model;

public class IntersectionCurvesCollection : List<IntersectionCurve>
{
    /// <summary>
    /// When several curves share a surface pair, the map holds the one added first; the others are
    /// reached only through the list.
    /// </summary>
    private readonly Dictionary<SurfaceIntersectionKey, IntersectionCurve> surfaceToCurveMap =
        new Dictionary<SurfaceIntersectionKey, IntersectionCurve>();

    public new void Add(IntersectionCurve item)
    {
        base.Add(item);
        AddToDictionary(item);
    }

    public new void Clear()
    {
        base.Clear();
        surfaceToCurveMap.Clear();
    }

    /// <summary>
    /// With both surfaces set, this is true when any curve for the same surface pair is mapped, not
    /// only this instance.
    /// </summary>
    public new bool Contains(IntersectionCurve item)
    {
        if (TryGetKeys(item, out var keys))
        {
            return keys.Any(key => surfaceToCurveMap.ContainsKey(key));
        }

        return base.Contains(item);
    }

    public new bool Remove(IntersectionCurve item)
    {
        var result = base.Remove(item);
        RemoveFromDictionary(item);

        return result;
    }

    public new bool IsReadOnly => false;

    public new void Insert(int index, IntersectionCurve item)
    {
        base.Insert(index, item);
        AddToDictionary(item);
    }

    public new void RemoveAt(int index)
    {
        // The item is read before removal, because afterwards the index no longer points to it.
        var itemToRemove = this[index];
        base.RemoveAt(index);
        RemoveFromDictionary(itemToRemove);
    }

    public bool TryGetValue(Surface sur1, Surface sur2, out IntersectionCurve curveObj)
    {
        curveObj = null;

        // Both key orders are tried, so asking for (S2, S1) finds a curve stored for (S1, S2).
        if (TryGetKeys(sur1, sur2, out var keys))
        {
            foreach (var key in keys)
            {
                if (surfaceToCurveMap.TryGetValue(key, out curveObj))
                {
                    return true;
                }
            }

            return false;
        }

        // fallback, maybe inefficient
        foreach (var curve in this)
        {
            // Reached only when a surface is null; such curves have no map entries, and the match
            // is left to the curve's Equals(sur1, sur2).
            if (curve.Equals(sur1, sur2))
            {
                curveObj = curve;
                return true;
            }
        }

        return false;
    }

    private void AddToDictionary(IntersectionCurve item)
    {
        if (TryGetKeys(item, out var keys))
        {
            foreach (var key in keys)
            {
                if (!surfaceToCurveMap.ContainsKey(key))
                {
                    surfaceToCurveMap.Add(key, item);
                }
            }
        }
    }

    private void RemoveFromDictionary(IntersectionCurve item)
    {
        if (TryGetKeys(item, out var keys))
        {
            foreach (var key in keys)
            {
                // A key is dropped only when its curve has left the list; another curve with the
                // same pair still in the list then takes the entry.
                if (surfaceToCurveMap.TryGetValue(key, out var mapped) && !this.Any(curve => ReferenceEquals(curve, mapped)))
                {
                    surfaceToCurveMap.Remove(key);
                    // Example: curves A and B share S1 and S2; after adding A then B the map
                    // points to A, and removing A makes B, the first match left in the list, the
                    // new entry.
                    var replacement = this.FirstOrDefault(curve => TryGetKeys(curve, out var curveKeys) && curveKeys.Contains(key));
                    if (replacement != null)
                    {
                        surfaceToCurveMap.Add(key, replacement);
                    }
                }
            }
        }
    }

    private static bool TryGetKeys(IntersectionCurve item, out List<SurfaceIntersectionKey> keys)
    {
        return TryGetKeys(item.Surface1, item.Surface2, out keys);
    }

    private static bool TryGetKeys(Surface surface1, Surface surface2, out List<SurfaceIntersectionKey> keys)
    {
        // When either surface is null, the result is false with an empty list, not null.
        keys = new List<SurfaceIntersectionKey>();

        if (surface1 == null || surface2 == null)
        {
            return false;
        }

        var keyForward = new SurfaceIntersectionKey(surface1, surface2);
        var keyBackward = new SurfaceIntersectionKey(surface2, surface1);

        keys.Add(keyForward);
        keys.Add(keyBackward);

        return true;
    }

    /// <summary>
    /// Key equality and hashing come from Tuple's item-by-item comparison of the two surfaces.
    /// </summary>
    private class SurfaceIntersectionKey : Tuple<Surface, Surface>
    {
        internal SurfaceIntersectionKey(Surface surface1, Surface Surface2)
            : base(surface1, Surface2)
        {
        }
    }
}
