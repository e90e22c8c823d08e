using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;

namespace GALDALOR.Commons.SurfaceGeometry.Helpers;

/// <summary>
/// Lightweight, always-compiled timing instrumentation for SurfaceHelper.
/// Counting is gated by the <see cref="Enabled"/> flag, so it has negligible cost when off.
/// </summary>
public static class SurfaceHelperTiming
{
    /// <summary>
    /// Enable/disable counting. Default off — production runs should not pay for counting.
    /// Turn on in a debugging/timing session, run the workload, call <see cref="ReportAndReset"/>.
    /// </summary>
    public static bool Enabled = false;

    private static long _mapFacesTicks;
    private static long _mapFacesCalls;

    private static long _setFaceGeometryTicks;
    private static long _setFaceGeometryCalls;

    private static long _uvInversionTicks;
    private static long _uvInversionCalls;
    private static long _uvCacheHits;

    private static long _chordValidationTicks;
    private static long _chordValidationCalls;

    private static long _adaptiveTicks;
    private static long _adaptiveCalls;
    private static long _adaptiveFallbacks;
    private static long _refineNodes;

    // Adaptive-sampling behaviour / quality counters:
    private static long _adaptiveSegmentsMaxedOut;   // segments where refinement stopped while still over tolerance (silent quality loss)
    private static long _refineDepthExhausted;       // RefineTrimCurveUvInterval stopped at max depth
    private static long _refineDeltaTExhausted;      // RefineTrimCurveUvInterval stopped at minimum deltaT
    private static long _tinyEdgeSegments;           // segments whose 3D extent is negligible (candidate-edge "degenerate" segments)
    private static long _maxRefineNodesInSegment;    // cost of the single most expensive segment

    /// <summary>
    /// A segment/edge whose 3D extent is below this is considered negligible
    /// (e.g. a trim edge collapsed onto a surface seam / boundary).
    /// </summary>
    public const double TinyEdgeLimit = 0.001;

    public static void CountAdaptiveSegmentMaxedOut() => IncrementIfEnabled(ref _adaptiveSegmentsMaxedOut);
    public static void CountRefineDepthExhausted() => IncrementIfEnabled(ref _refineDepthExhausted);
    public static void CountRefineDeltaTExhausted() => IncrementIfEnabled(ref _refineDeltaTExhausted);
    public static void CountTinyEdgeSegment() => IncrementIfEnabled(ref _tinyEdgeSegments);
    private static long _diminishingReturnsBails;
    public static void CountDiminishingReturnsBail() => IncrementIfEnabled(ref _diminishingReturnsBails);

    /// <summary>Lock-free max update — only called when enabled.</summary>
    public static void ReportSegmentNodeCount(long nodesInSegment)
    {
        if (!Enabled) return;
        long observed;
        // Loop only while the new count exceeds the stored max; a failed CompareExchange means
        // another thread changed it, so re-read and retry. If another thread stored a larger
        // value, the condition fails and the loop ends without writing.
        while (nodesInSegment > (observed = Interlocked.Read(ref _maxRefineNodesInSegment)))
        {
            if (Interlocked.CompareExchange(ref _maxRefineNodesInSegment, nodesInSegment, observed) == observed)
                break;
        }
    }

    private static void IncrementIfEnabled(ref long counter)
    {
        // When counting is off, the only cost is this flag check; no Interlocked operation runs.
        if (Enabled) Interlocked.Increment(ref counter);
    }

    /// <summary>Returns the start timestamp when counting, otherwise 0 (so <see cref="AddMapFaces"/> etc. no-op).</summary>
    public static long Start() => Enabled ? Stopwatch.GetTimestamp() : 0L;

    public static void AddMapFaces(long startTicks) => Accumulate(ref _mapFacesTicks, ref _mapFacesCalls, startTicks);
    public static void AddSetFaceGeometry(long startTicks) => Accumulate(ref _setFaceGeometryTicks, ref _setFaceGeometryCalls, startTicks);
    public static void AddUvInversion(long startTicks) => Accumulate(ref _uvInversionTicks, ref _uvInversionCalls, startTicks);
    public static void AddChordValidation(long startTicks) => Accumulate(ref _chordValidationTicks, ref _chordValidationCalls, startTicks);
    public static void AddAdaptiveSampling(long startTicks) => Accumulate(ref _adaptiveTicks, ref _adaptiveCalls, startTicks);
    public static void CountUvCacheHit() { if (Enabled) Interlocked.Increment(ref _uvCacheHits); }
    public static void CountAdaptiveFallback() { if (Enabled) Interlocked.Increment(ref _adaptiveFallbacks); }
    public static void CountRefineNode() { if (Enabled) Interlocked.Increment(ref _refineNodes); }

    /// <summary>Number of refinement lookups so far; used to attribute refine cost per segment.</summary>
    public static long RefineNodeCount => Interlocked.Read(ref _refineNodes);

    private static void Accumulate(ref long ticks, ref long calls, long startTicks)
    {
        if (!Enabled) return;
        // Start() returns 0 when counting is off, so if Enabled flips on between Start and here,
        // the elapsed value is a whole raw timestamp, not a duration. Toggle Enabled only between
        // workloads.
        Interlocked.Add(ref ticks, Stopwatch.GetTimestamp() - startTicks);
        Interlocked.Increment(ref calls);
    }

    public static void Reset()
    {
        // Each counter is zeroed separately, so a concurrent increment can land between two
        // exchanges and leave related counters out of step.
        Interlocked.Exchange(ref _mapFacesTicks, 0L);
        Interlocked.Exchange(ref _mapFacesCalls, 0L);
        Interlocked.Exchange(ref _setFaceGeometryTicks, 0L);
        Interlocked.Exchange(ref _setFaceGeometryCalls, 0L);
        Interlocked.Exchange(ref _uvInversionTicks, 0L);
        Interlocked.Exchange(ref _uvInversionCalls, 0L);
        Interlocked.Exchange(ref _uvCacheHits, 0L);
        Interlocked.Exchange(ref _chordValidationTicks, 0L);
        Interlocked.Exchange(ref _chordValidationCalls, 0L);
        Interlocked.Exchange(ref _adaptiveTicks, 0L);
        Interlocked.Exchange(ref _adaptiveCalls, 0L);
        Interlocked.Exchange(ref _adaptiveFallbacks, 0L);
        Interlocked.Exchange(ref _refineNodes, 0L);
        Interlocked.Exchange(ref _adaptiveSegmentsMaxedOut, 0L);
        Interlocked.Exchange(ref _refineDepthExhausted, 0L);
        Interlocked.Exchange(ref _refineDeltaTExhausted, 0L);
        Interlocked.Exchange(ref _tinyEdgeSegments, 0L);
        Interlocked.Exchange(ref _maxRefineNodesInSegment, 0L);
        Interlocked.Exchange(ref _diminishingReturnsBails, 0L);
    }

    /// <summary>
    /// This converts raw Stopwatch ticks to milliseconds for any timer frequency. Example: at
    /// 10,000,000 ticks per second, 25,000 ticks is 2.5 ms.
    /// </summary>
    private static readonly double TicksToMs = 1000.0 / Stopwatch.Frequency;

    /// <summary>Absolute path of the timing log. Settable for redirecting/override; default is in the OS temp dir.</summary>
    public static string ReportFilePath { get; set; } = Path.Combine(Path.GetTempPath(), "SurfaceHelperTiming.log");
    private static readonly object ReportFileLock = new object();

    /// <summary>Report plus a "time outside SetFaceGeometry" estimate; the face-grouping work it doesn't cover.</summary>
    public static string BuildReport()
    {
        // Counters are read plainly rather than through Interlocked, so a report built while other
        // threads still count can mix values from slightly different moments.
        var mapFacesMs = _mapFacesTicks * TicksToMs;
        var setFaceGeometryMs = _setFaceGeometryTicks * TicksToMs;
        var uvInversionMs = _uvInversionTicks * TicksToMs;
        var chordValidationMs = _chordValidationTicks * TicksToMs;
        var adaptiveMs = _adaptiveTicks * TicksToMs;

        // Rough residual estimate (adaptive sampling contributes to uv inversions; assume roughly all
        // of its internal cost is GetUVAtPoint since AddTrimCurveUvPointsAdaptive is dominated by it).
        var residualMs = setFaceGeometryMs - uvInversionMs - chordValidationMs
                         - (adaptiveMs - AdaptiveOwnUvMsApprox(adaptiveMs, uvInversionMs));
        // This assumes every SetFaceGeometry call runs inside a MapFaces call; if it doesn't, the
        // result can be negative.
        var outsideMs = mapFacesMs - setFaceGeometryMs;

        // A lookup is either a cache hit or an actual inversion, so the request total is their
        // sum. Example: 30 hits and 70 inversions give 100 requests, a 30.0% hit rate.
        var lookups = _uvInversionCalls + _uvCacheHits;
        var hitPercent = lookups > 0 ? 100.0 * _uvCacheHits / lookups : 0.0;

        var sb = new StringBuilder();
        sb.AppendLine("=== SurfaceHelper timing ===");
        AppendLine(sb, "MapFacesGeometryWithFaceGroups (inclusive)", mapFacesMs, _mapFacesCalls);
        AppendLine(sb, "  SetFaceGeometry...AddNewLimits (inclusive)", setFaceGeometryMs, _setFaceGeometryCalls);
        AppendLine(sb, "    GetUVAtPoint (uv inversion)", uvInversionMs, _uvInversionCalls);
        AppendLine(sb, "    IsMeshChordWithinTolerance", chordValidationMs, _chordValidationCalls);
        AppendLine(sb, "    AddTrimCurveUvPointsAdaptive (incl. its uv inversions)", adaptiveMs, _adaptiveCalls);
        sb.AppendLine(FormattableString.Invariant($"  uv cache: {_uvCacheHits} hits / {lookups} requests ({hitPercent:F1}% hit rate)"));
        sb.AppendLine(FormattableString.Invariant($"  adaptive fallbacks: {_adaptiveFallbacks} (cheap straight-uv candidate rejected)"));
        sb.AppendLine(FormattableString.Invariant($"  RefineTrimCurveUvInterval nodes: {_refineNodes}"));
        // Maxed-out segments are shown against the fallback count, because only segments that fell
        // back to refinement can exhaust it.
        sb.AppendLine(FormattableString.Invariant($"  adaptive segments maxed out (depth/deltaT exhausted while over tol): {_adaptiveSegmentsMaxedOut} of {_adaptiveFallbacks}"));
        sb.AppendLine(FormattableString.Invariant($"    refine stops: depth-exhausted {_refineDepthExhausted}, deltaT-exhausted {_refineDeltaTExhausted}"));
        sb.AppendLine(FormattableString.Invariant($"  tiny adaptive segments (<{TinyEdgeLimit:G} model units in 3D): {_tinyEdgeSegments}"));
        sb.AppendLine(FormattableString.Invariant($"  worst single segment refine nodes: {_maxRefineNodesInSegment}"));
        sb.AppendLine(FormattableString.Invariant($"  diminishing-returns bails (degenerate region, refinement stopped early): {_diminishingReturnsBails}"));
        sb.AppendLine(FormattableString.Invariant($"  time outside SetFaceGeometry (face grouping etc.): {outsideMs:F1} ms"));
        sb.AppendLine(FormattableString.Invariant($"  approx. non-uv work inside SetFaceGeometry: {residualMs:F1} ms"));
        // Both conditions guard the average; checking _uvInversionCalls alone already prevents a
        // division by zero.
        if (lookups > 0 && _uvInversionCalls > 0)
        {
            sb.AppendLine(FormattableString.Invariant($"  avg per uv inversion: {(uvInversionMs / _uvInversionCalls):F3} ms"));
        }
        if (setFaceGeometryMs > 0)
        {
            sb.AppendLine(FormattableString.Invariant($"  uv inversion share of SetFaceGeometry: {(100.0 * uvInversionMs / setFaceGeometryMs):F1}%"));
        }
        return sb.ToString();
    }

    private static double AdaptiveOwnUvMsApprox(double adaptiveMs, double uvMs) => Math.Min(adaptiveMs, uvMs);

    private static void AppendLine(StringBuilder sb, string label, double ms, long calls)
    {
        // The width specifiers keep the columns aligned across rows. A zero call count prints 0
        // ms/call instead of dividing by zero.
        sb.AppendLine(FormattableString.Invariant($"{label,-58} {ms,10:F1} ms   {calls,8} calls   {(calls > 0 ? ms / calls : 0.0),8:F3} ms/call"));
    }

    /// <summary>
    /// Append the report to the log file (only when enabled), then reset. The file is the only place
    /// the data is persisted.
    /// </summary>
    public static void ReportAndReset()
    {
        if (!Enabled) return;

        var report = BuildReport();

        try
        {
            // The lock serialises appends from threads in this process only; other processes
            // writing the same file are not coordinated.
            lock (ReportFileLock)
                File.AppendAllText(ReportFilePath, FormattableString.Invariant($"--- {(DateTime.Now):yyyy-MM-dd HH:mm:ss.fff} ---{Environment.NewLine}{report}{Environment.NewLine}"));
        }
        catch (IOException)
        {
        }
        catch (UnauthorizedAccessException)
        {
        }

        // Reset runs after the report is built, so counts added between BuildReport and here are
        // discarded without being reported.
        Reset();
    }
}
