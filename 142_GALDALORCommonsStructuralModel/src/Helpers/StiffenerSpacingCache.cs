/*
 * Computes and caches, per panel, a spacing in millimetres for each longitudinal stiffener,
 * derived from the gaps to its neighbours along the panel. GetSpacingInMillimeter maps a stiffener
 * to its first cross-section stiffener, rebuilds that panel's cache entry when needed and then
 * reads the value, all under one lock. UpdateCache sorts stiffener start positions together with
 * knuckle or stiffened nodes, then chooses each spacing from the gaps on either side. The cache is
 * emptied when the workspace closes and on Dispose, which also drops the event subscription.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.StructuralModel.Helpers;

/// <summary>
/// Singleton with single memory cache for spacings.
/// </summary>
public class StiffenerSpacingCache : IDisposable
{
    private readonly IEventAggregator _eventAggregator;
    private readonly SubscriptionToken _workspaceChangedSubscriptionToken;
    /// <summary>
    /// Keyed by panel Id; each entry maps stiffener Id to its spacing. Reads and writes happen only
    /// while _cachedSpacingsLock is held.
    /// </summary>
    private readonly Dictionary<Guid, CachedSpacings> _cachedSpacings = new Dictionary<Guid, CachedSpacings>();

    /// <summary>
    /// A gap wider than this is ignored in favour of the gap on the other side, provided that gap
    /// is within range and non-zero.
    /// </summary>
    private const double MaximumDistanceInMillimeters = 1500;
    private readonly object _cachedSpacingsLock = new object();

    struct CachedSpacings
    {
        /// <summary>
        /// Gets spacings.
        /// </summary>
        public Dictionary<Guid, double> Spacings { get; }
        
        /// <summary>
        /// Gets timestamp when cache was created.
        /// </summary>
        public DateTime TimeStamp { get; }

        public CachedSpacings(Dictionary<Guid, double> spacing, DateTime timeStamp)
        {
            Spacings = spacing;
            TimeStamp = timeStamp;
        }
    }

    #region Singleton
    
    /// <summary>
    /// Instance reads InstanceFactory.Value in its static initializer, so the event aggregator is
    /// resolved as soon as the type is initialized. InstanceFactory must stay declared above
    /// Instance, or it would still be null at that point.
    /// </summary>
    private static readonly Lazy<StiffenerSpacingCache> InstanceFactory =
        new Lazy<StiffenerSpacingCache>(() => new StiffenerSpacingCache(ServiceContainer.Current.Resolve<IEventAggregator>()));

    /// <summary>
    /// Instance of singleton.
    /// </summary>
    public static readonly StiffenerSpacingCache Instance = InstanceFactory.Value;

    private StiffenerSpacingCache(IEventAggregator eventAggregator)
    {
        _eventAggregator = eventAggregator;
        // The token is kept so Dispose can unsubscribe.
        _workspaceChangedSubscriptionToken = _eventAggregator.Subscribe<WorkspaceChanged>(OnWorkspaceChanged);
    }

    #endregion

    /// <summary>
    /// Get the spacing for a stiffener.
    /// </summary>
    /// <param name="stiffener">Stiffener.</param>
    /// <returns>The spacing in millimeter.</returns>
    public double GetSpacingInMillimeter(Stiffener stiffener)
    {
        // The lock spans both the rebuild and the lookup, so no one can clear the entry between
        // the two steps.
        lock(_cachedSpacingsLock)
        {
            var crossSectionStiffener = stiffener.GetCorrespondingCrossSectionStiffenersIfExisting().FirstOrDefault();
            if (crossSectionStiffener == null)
            {
                // Zero is also returned below when the stiffener gets no entry, for example when
                // it is last in the sorted order or its validity is Error.
                return 0;
            }

            UpdateCache(crossSectionStiffener);

            // The indexer cannot throw because UpdateCache either returned early on an existing
            // entry or has just written one for this panel.
            return _cachedSpacings[crossSectionStiffener.Panel.Id].Spacings.TryGetValue(crossSectionStiffener.Id, out var spacing) ? spacing : 0;
        }
    }

    /// <summary>
    /// Get an sorted list of stiffener and plate node distances.
    /// </summary>
    /// <param name="panel">The panel to get distances for.</param>
    /// <returns>Array of stiffener id and DistanceFromPanelStartInMillimeter.</returns>
    private static DistanceAndID[] GetArrayOfStiffenerDistances(Panel panel)
    {
        // Only stiffeners whose validity is not Error and whose path is PathPositions count. The
        // property named "InMeter" actually holds millimetres.
        var crossStiffenerDistances = panel.LongitudinalStiffeners.
            Where(s => s.Validity != EnumValidation.Error).
            Where(s => s.Path is PathPositions).Select(s => new DistanceAndID
            {
                // Intentional to not consider OffSet.
                DistanceFromPanelStartInMeter = ((PathPositions)s.Path).StartPosition.DistanceFromPanelStartInMillimeter,
                Id = s.Id
            });

        var generalPanels = panel.GetGeneralPanels().ToArray();
        // Nodes are added only when there are exactly two general panels. They take Guid.Empty as
        // Id to mark them as nodes.
        if (generalPanels.Length == 2)
        {
            // Sorted to match the order with the spacings of stiffeners.
            crossStiffenerDistances = crossStiffenerDistances.Concat(generalPanels[0].UVNodes.Where(IsStiff).Select(b => new DistanceAndID
            {
                DistanceFromPanelStartInMeter = GetNodeDistanceFromPanelStartInMillimeter(b),
                Id = Guid.Empty
            }));
        }

        // At equal distance, stiffeners sort before nodes because false orders before true.
        return crossStiffenerDistances.OrderBy(b => b.DistanceFromPanelStartInMeter).ThenBy(b => b.Id == Guid.Empty).ToArray();
    }

    private void UpdateCache(Stiffener stiffener)
    {
        var panel = stiffener.Panel;
        // An entry is reused only if it is newer than the panel's LastModified and already holds
        // this stiffener; otherwise the whole panel is recomputed.
        if (_cachedSpacings.TryGetValue(panel.Id, out var cachedSpacings) 
            && cachedSpacings.TimeStamp >= panel.LastModified
            && cachedSpacings.Spacings.ContainsKey(stiffener.Id))
        {
            return;
        }

        var distances = GetArrayOfStiffenerDistances(panel);
        var spacings = new Dictionary<Guid, double>();

        // The first element takes the gap to the second only when it is a stiffener. The last
        // element never gets a spacing, because the loop stops at Length - 2.
        if (distances.Length > 1 && distances[0].Id != Guid.Empty)
        {
            spacings.Add(distances[0].Id, distances[1].DistanceFromPanelStartInMeter - distances[0].DistanceFromPanelStartInMeter);
        }

        // Needed to avoid two end-compartments having same spacing value when they are located beside each other.
        var upperBound = distances.Length - 2;
        // Example: stiffeners at 0, 600 and 1200 give 600 for the first and an average of 600 for
        // the middle one; the last gets nothing.
        for (var i = 1; i <= upperBound; i++)
        {
            if (distances[i].Id == Guid.Empty)
            {
                // Node.
                continue;
            }

            var previousDistance = distances[i - 1];
            var currentDistance = distances[i];
            var nextDistance = distances[i + 1];

            var spacingFromPrevious = currentDistance.DistanceFromPanelStartInMeter - previousDistance.DistanceFromPanelStartInMeter;
            var spacingToNext = nextDistance.DistanceFromPanelStartInMeter - currentDistance.DistanceFromPanelStartInMeter;
            double spacing;

            // When the second-to-last element coincides with the last one, only the previous gap
            // is used.
            if (i == upperBound && spacingToNext < Tolerance.Snap)
            {
                spacing = spacingFromPrevious;
            }
            else if (spacingFromPrevious > MaximumDistanceInMillimeters
                     && spacingToNext < MaximumDistanceInMillimeters && spacingToNext > Tolerance.Snap)
            {
                // Example: a previous gap of 2000 and a next gap of 700 give 700.
                spacing = spacingToNext;
            }
            else if (spacingToNext > MaximumDistanceInMillimeters
                     && spacingFromPrevious < MaximumDistanceInMillimeters && spacingFromPrevious > Tolerance.Snap)
            {
                spacing = spacingFromPrevious;
            }
            else
            {
                // Example: gaps of 500 and 700 give 600. Two gaps both above the maximum are also
                // averaged.
                spacing = (spacingFromPrevious + spacingToNext) / 2;
            }

            spacings.Add(currentDistance.Id, spacing);
        }

        // The timestamp is compared with panel.LastModified on later calls.
        _cachedSpacings[panel.Id] = new CachedSpacings(spacings, DateTime.Now);
    }

    private static bool IsStiff(UVNode node)
    {
        // A node without a curve is never counted, which also keeps the arc-length call below from
        // receiving a null curve.
        if (node.CurvePoint.Curve == null)
        {
            return false;
        }

        return IsKnuckle(node) || IsStiffened(node);
    }

    private static bool IsKnuckle(UVNode node)
    {
        return IsKnuckle(Vector3D.AngleBetween(node.CurvePoint.DirectionIn, node.CurvePoint.DirectionOut));
    }

    private static bool IsKnuckle(double angle)
    {
        // A turn between 20 and 160 inclusive between the incoming and outgoing directions counts
        // as a knuckle.
        return 20.0 <= angle && angle <= 160.0;
    }

    private static bool IsStiffened(UVNode node)
    {
        // A node at the start or end of its curve always counts as stiffened.
        if (node.CurvePoint.Curve.IsPointOnCurveStartOrEnd(node.CurvePoint.Point3D, Tolerance.Snap))
        {
            return true;
        }

        var slaves = node.GetSlaves();
        if (slaves.Count == 1)
        {
            var slave = slaves.First();
            // With one slave, every defined angle must be a knuckle angle. NaN angles are dropped,
            // so when all four are NaN, All returns true.
            return new[]
            {
                Vector3D.AngleBetween(node.CurvePoint.DirectionIn, slave.CurvePoint.DirectionIn),
                Vector3D.AngleBetween(node.CurvePoint.DirectionIn, slave.CurvePoint.DirectionOut),
                Vector3D.AngleBetween(node.CurvePoint.DirectionOut, slave.CurvePoint.DirectionIn),
                Vector3D.AngleBetween(node.CurvePoint.DirectionOut, slave.CurvePoint.DirectionOut)
            }.Where(angle => !double.IsNaN(angle)).All(IsKnuckle);
        }
        else if (slaves.Count > 1)
        {
            // Several slaves always count as stiffened; no slaves means not stiffened.
            return true;
        }

        return false;
    }

    private static double GetNodeDistanceFromPanelStartInMillimeter(UVNode uvNode)
    {
        var arcLength = uvNode.CurvePoint.Curve.GetArcLengthAtPoint(uvNode.CurvePoint.Point3D);
        // Scaled by 1000 to millimetres, the unit used for stiffener positions.
        return arcLength * 1000;
    }

    private void OnWorkspaceChanged(WorkspaceChanged workspaceChanged)
    {
        // Only a Close action empties the cache; other workspace changes keep it.
        if (workspaceChanged.Action == WorkspaceChangeAction.Close)
        {
            Clear();
        }
    }

    private void Clear()
    {
        lock (_cachedSpacingsLock)
        {
            _cachedSpacings.Clear();
        }
    }

    #region Unregister
    
    public void Dispose()
    {
        _eventAggregator.Unsubscribe(_workspaceChangedSubscriptionToken);
        // Clearing after unsubscribing leaves no entries behind once the instance is disposed.
        Clear();
    }

    #endregion

    private class DistanceAndID
    {
        public double DistanceFromPanelStartInMeter { get; set; }

        /// <summary>
        /// Guid.Empty marks a node rather than a stiffener.
        /// </summary>
        public Guid Id { get; set; }
    }
}
