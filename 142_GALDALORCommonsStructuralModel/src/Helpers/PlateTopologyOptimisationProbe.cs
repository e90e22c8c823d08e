using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// Probe that instruments the plate-split path of <c>PlateTopologyOptimisationMethods.SplitSurfaceIntoOutOfSeamFaces</c>
    /// so the potential of optimisations #1-#4 can be measured against a realistic workload.
    ///
    /// Use the shared <see cref="Instance"/>: call <see cref="Reset"/> at the start of a measurement window, exercise the
    /// workload normally, then call <see cref="LogSummary"/> to emit a summary through <see cref="LogService"/>.
    /// </summary>
    public sealed class PlateTopologyOptimisationProbe
    {
        /// <summary>
        /// Process-wide probe.
        /// </summary>
        public static PlateTopologyOptimisationProbe Instance { get; } = new PlateTopologyOptimisationProbe();

        /// <summary>
        /// Log category passed to LogService for both the per-split line and the summary.
        /// </summary>
        private const string Category = "PlateTopologyProbe";
        /// <summary>
        /// Keyed weakly by face so per-face outcome history does not keep removed faces alive;
        /// entries vanish once a face is collected.
        /// </summary>
        private readonly ConditionalWeakTable<RefFace, FaceProbeState> _faceState = new ConditionalWeakTable<RefFace, FaceProbeState>();
        /// <summary>
        /// Stopwatch ticks; converted to milliseconds only in LogSummary via Stopwatch.Frequency.
        /// </summary>
        private long _totalTicks;
        private long _innerScanTicks;

        private long _invocations;                          // # calls to SplitSurfaceIntoOutOfSeamFaces
        private long _invocationsAllPathPositions;          // # calls where every seam has a PathPositions
        private long _invocationsWithoutSeams;              // # calls invoked with empty seams (no-op)
        private long _invocationsWithMixedSeams;            // # calls where some but not all seams have a PathPositions
        private long _invocationsWithGeometrySeams;         // # calls with >0 seams, none of them PathPositions
        private long _invocationsRemovedAtLeastOneFace;     // # calls where >=1 face was removed
        private long _invocationsAllPathPositions_RemovedAtLeastOne;  // # all-PathPositions calls where >=1 face was removed
        private long _heavyCheckTotal;                      // # IsPointInsidePlate invocations
        private long _heavyCheckRepeatedSameOutcome;        // # of those that came back with the same outcome as the previous check of that face -> cache opportunity
        private long _heavyCheckRepeatedDifferentOutcome;   // # of those that flipped the outcome from the previous check -> cache correctness
        private long _innerScansTotal;                      // # GetSurfaceFaceByFacePoint calls (each performed up to two)
        private long _innerScansFacesVisitedTotal;          // sum of surface.Faces.Count over those calls -> spatial-index potential
        private int _innerScanMaxSurfaceFaces;              // largest surface scanned in any single inner-scan call
        private long _innerScansEarlyHit;                   // # inner scans that returned a face before exhausting surface.Faces
        private long _innerScansFullSweep;                  // # inner scans that scanned all of surface.Faces without a hit

        private long _faceVisits;                           // # faces inspected in the per-face loop
        private long _faceVisitsNoSeam;                     // # faces whose GetSeamEdges returned null -> heavy check skipped
        private long _faceVisitsCutout;                     // # faces that ContainsCutout(false) deemed cutouts and skipped

        private long _heavyCheckCandidates;                 // # faces that passed every pre-check and the heavy IsPointInsidePlate was about to fire
        private long _facesRemoved;                         // # faces that turned out to be inside the plate (no longer in result)
        /// <summary>
        /// Per-invocation values below are overwritten in RecordInvocation and are not cleared by
        /// Reset.
        /// </summary>
        private int _surfaceFaceCount;
        private bool _invocationAllPathPositions;           // captured at the start of each invocation, reused in EndInvocation
        private bool _invocationHasAnySeam;                 // true iff seams was non-empty at invocation start

        private sealed class FaceProbeState
        {
            public bool HasPreviousOutcome;
            public bool LastOutcome;
        }

        /// <summary>
        /// Call this <b>once</b> per split pass at the top of
        /// <c>SplitSurfaceIntoOutOfSeamFaces</c>. When <paramref name="seams"/> is empty/null the entire pass is
        /// counted as a no-op against optimisation #3.
        /// </summary>
        public void RecordInvocation(Panel panel, Surface panelSurface, RefTopology topology, IEnumerable<PlateSeam> seams)
        {
            // Per-invocation counters are zeroed here rather than in Reset, so EndInvocation
            // reports only the current split.
            _invocations++;
            _faceVisits = 0L;
            _faceVisitsNoSeam = 0L;
            _faceVisitsCutout = 0L;
            _heavyCheckCandidates = 0L;
            _facesRemoved = 0L;
            // Null surface or null face list counts as zero faces instead of throwing.
            _surfaceFaceCount = panelSurface?.Faces?.Count ?? 0;

            // Materialised once because the seams are enumerated twice below; a lazy sequence
            // would otherwise be evaluated twice.
            var seamList = seams?.ToList();
            _invocationHasAnySeam = seamList != null && seamList.Count > 0;
            if (!_invocationHasAnySeam)
            {
                // Cleared so EndInvocation never attributes a seamless pass to the
                // all-PathPositions bucket.
                _invocationAllPathPositions = false;
                _invocationsWithoutSeams++;
                return;
            }

            // A null seam counts as non-PathPositions, so one null entry turns an otherwise
            // all-PathPositions call into a mixed one.
            bool hasAnyPathSeam = seamList.Any(s => s?.Path is PathPositions);
            bool allPathSeams = seamList.All(s => s?.Path is PathPositions);
            // Each call lands in exactly one of noSeams, allPathPositions, mixed or geometry-only,
            // so those four sum to invocations.total.
            _invocationAllPathPositions = allPathSeams;
            if (allPathSeams) _invocationsAllPathPositions++;
            else if (hasAnyPathSeam) _invocationsWithMixedSeams++;
            else _invocationsWithGeometrySeams++;
        }

        /// <summary>
        /// Records entry into the per-face loop body (one call per face enumerated by <c>topology.GetFaces()</c>).
        /// </summary>
        public void CountVisitedFace()
        {
            _faceVisits++;
        }

        /// <summary>
        /// Records that <see cref="SurfaceMethods.GetSeamEdges"/> returned no seam edges for the given face, i.e.
        /// the heavy <c>IsPointInsidePlate</c> check will be skipped because the face is entirely outside all seams.
        /// </summary>
        public void CountFaceWithoutSeamEdge()
        {
            _faceVisitsNoSeam++;
        }

        /// <summary>
        /// Records that the per-face loop was skipped because <see cref="SurfaceMethods.ContainsCutout"/> reported
        /// the current face is part of a cutout.
        /// </summary>
        public void CountCutoutFaceSkipped()
        {
            _faceVisitsCutout++;
        }

        /// <summary>
        /// Records that a face passed all pre-checks and the heavy per-face containment check is about to run.
        /// </summary>
        public void CountHeavyCheckCandidate(RefFace refFace)
        {
            _heavyCheckCandidates++;
            _heavyCheckTotal++;
            // Only registers state for the face; faces never passed here are ignored by
            // RecordFaceOutcome's history tracking.
            _faceState.GetValue(refFace, _ => new FaceProbeState());
        }

        /// <summary>
        /// Records the duration of an inner scan (a single <c>GetSurfaceFaceByFacePoint</c> rotation).
        /// </summary>
        public void RecordInnerScan(int surfaceFacesScanned, bool hit, long ticks = 0L)
        {
            _innerScansTotal++;
            // Accumulated so LogSummary can report the average faces visited per scan.
            _innerScansFacesVisitedTotal += surfaceFacesScanned;
            _innerScanTicks += ticks;
            if (surfaceFacesScanned > _innerScanMaxSurfaceFaces) _innerScanMaxSurfaceFaces = surfaceFacesScanned;
            // A scan is either an early hit or a full sweep, so these two always sum to
            // innerScans.total.
            if (hit) _innerScansEarlyHit++;
            else _innerScansFullSweep++;
        }

        /// <summary>
        /// Records that the entire <c>SplitSurfaceIntoOutOfSeamFaces</c> call has completed (whether or not it removed
        /// faces). Paired with <see cref="RecordInvocation"/> at entry; the #1/#2/#3 potentials are computed as the
        /// subtraction of this duration by the inner scan durations captured via <see cref="RecordInnerScan"/>.
        /// </summary>
        public void RecordTotalTicks(long ticks)
        {
            _totalTicks += ticks;
        }

        /// <summary>
        /// Records the outcome of a heavy <c>IsPointInsidePlate</c> check for a specific face so the probe can
        /// quantify how often that result would be identical to the previous check of the same face (= potential
        /// for optimisation #2).
        /// </summary>
        public void RecordFaceOutcome(RefFace refFace, bool isInside)
        {
            // Faces never registered by CountHeavyCheckCandidate get no repeat statistics but
            // still count toward removals.
            if (_faceState.TryGetValue(refFace, out var state))
            {
                // The first check of a face has nothing to compare against and counts as neither
                // same nor different.
                if (state.HasPreviousOutcome)
                {
                    if (state.LastOutcome == isInside) _heavyCheckRepeatedSameOutcome++;
                    else _heavyCheckRepeatedDifferentOutcome++;
                }

                state.LastOutcome = isInside;
                state.HasPreviousOutcome = true;
            }

            // A true outcome counts as a removal; EndInvocation uses this count to classify the
            // invocation.
            if (isInside) _facesRemoved++;
        }

        /// <summary>
        /// Records that the current invocation of <c>SplitSurfaceIntoOutOfSeamFaces</c> is complete. Emits context
        /// info (invocation number, per-invocation face counts) as an Info log so the per-split behavior is visible
        /// alongside the summary.
        /// </summary>
        /// <remarks>
        /// Per-face detail (visits, heavy checks, removals) is intentionally not logged here: for a 500-plate model
        /// an <c>Info</c>-level log per face would produce ~1M entries per run and materially distort wall-clock.
        /// The summary in <see cref="LogSummary"/> carries all the aggregated potential-measurement numbers.
        /// </remarks>
        public void EndInvocation()
        {
            // Must run after all RecordFaceOutcome calls of the pass, since it reads the
            // per-invocation removal count.
            if (_facesRemoved > 0)
            {
                _invocationsRemovedAtLeastOneFace++;
                if (_invocationAllPathPositions) _invocationsAllPathPositions_RemovedAtLeastOne++;
            }

            LogService.InfoMessage(Category,
                $"split #{_invocations}: " +
                $"visited={_faceVisits} (noSeam={_faceVisitsNoSeam}, cutout={_faceVisitsCutout}), " +
                $"heavyChecks={_heavyCheckCandidates}, removed={_facesRemoved}, " +
                $"surfaceFaces={_surfaceFaceCount}, allPathPositions={_invocationAllPathPositions}",
                false, true);
        }

        /// <summary>
        /// Emits the aggregated measurements as a single stream of Info log messages. Called after the workload under
        /// probe has completed. Uses duration info (<see cref="RecordInnerScan"/>) and aggregations to surface the
        /// relative potential of each optimisation in simple ratio form.
        /// </summary>
        public void LogSummary()
        {
            // Guarded so an empty window reports 0 instead of NaN.
            double avgSurfaceFacesPerScan = _innerScansTotal == 0 ? 0.0 : (double)_innerScansFacesVisitedTotal / _innerScansTotal;
            // Stopwatch.Frequency is ticks per second; e.g. at 10,000,000 ticks/s one tick is
            // 0.0001 ms.
            double msPerTick = 1000.0 / Stopwatch.Frequency;
            double totalMs = _totalTicks * msPerTick;
            double innerScanMs = _innerScanTicks * msPerTick;
            // Total time minus inner scan time; callers not passing ticks to RecordInnerScan leave
            // all time here.
            double otherMs = totalMs - innerScanMs;

            LogService.InfoMessage(Category,
                "==== PlateTopology optimisation probe summary ====\n" +
                $"invocations.total                      = {_invocations}\n" +
                $"invocations.noSeams                    = {_invocationsWithoutSeams}\n" +
                $"invocations.allPathPositions [4.1]     = {_invocationsAllPathPositions}\n" +
                $"   .ofWhichRemovedAtLeastOneFace       = {_invocationsAllPathPositions_RemovedAtLeastOne} (must be 0 to safely skip)\n" +
                $"invocations.mixedSeams                 = {_invocationsWithMixedSeams}\n" +
                $"invocations.geometrySeamsOnly          = {_invocationsWithGeometrySeams}\n" +
                $"invocations.removedAtLeastOneFace      = {_invocationsRemovedAtLeastOneFace}\n" +
                $"heavyChecks.total                      = {_heavyCheckTotal}\n" +
                $"heavyChecks.repeatedSameOutcome [4.2]  = {_heavyCheckRepeatedSameOutcome} (cache hits)\n" +
                $"heavyChecks.repeatedDifferentOutcome   = {_heavyCheckRepeatedDifferentOutcome} (cache invalidations)\n" +
                $"innerScans.total                       = {_innerScansTotal}\n" +
                $"innerScans.avgSurfaceFacesVisited [4.3]= {avgSurfaceFacesPerScan:F2}\n" +
                $"innerScans.maxSurfaceFacesVisited      = {_innerScanMaxSurfaceFaces}\n" +
                $"innerScans.earlyHit                    = {_innerScansEarlyHit}\n" +
                $"innerScans.fullSweep                   = {_innerScansFullSweep}\n" +
                "---- timing ----\n" +
                $"total cleanup time (ms)                = {totalMs:F2}\n" +
                $"  inner scan time (ms)                 = {innerScanMs:F2}\n" +
                $"  other overhead time (ms)             = {otherMs:F2}\n" +
                "===================================================",
                true, true);
        }

        /// <summary>Resets all counters so the probe can be reused between measurement windows.</summary>
        public void Reset()
        {
            // The per-face outcome table is not cleared, so repeat counts in a new window can
            // compare against outcomes from an earlier one.
            _invocations = 0;
            _invocationsAllPathPositions = 0;
            _invocationsWithoutSeams = 0;
            _invocationsWithMixedSeams = 0;
            _invocationsWithGeometrySeams = 0;
            _invocationsRemovedAtLeastOneFace = 0;
            _invocationsAllPathPositions_RemovedAtLeastOne = 0;
            _heavyCheckTotal = 0;
            _heavyCheckRepeatedSameOutcome = 0;
            _heavyCheckRepeatedDifferentOutcome = 0;
            _innerScansTotal = 0;
            _innerScansFacesVisitedTotal = 0;
            _innerScanMaxSurfaceFaces = 0;
            _innerScansEarlyHit = 0;
            _innerScansFullSweep = 0;
            _totalTicks = 0;
            _innerScanTicks = 0;
        }
    }
}
