/*
 * Turns a Stiffener that is not generation 2 into the end-connection, span and effective-span data
 * of an MStiffener. SetEndConnectionsDistributionString must run first: it builds or reuses the
 * cached EndConnectionDistribution, keyed on the stiffener's rounded aft and fwd end X, and parses
 * the aft distribution string into it. SetEndConnectionsAndSpan then relies on that shared state.
 * It picks the end connections for the given x and sets web distances from user overrides, hull
 * form or geometry. It then places the end connections in millimetres, computes effective spans
 * and xe, and copies the thickness-effect and stress factors. GetEndConnection maps an
 * end-connection row and a slot row into an MEndConnection, and for beam types it derives the h_HS
 * heights from the slot layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Nauticus.Hull.CommonModels.Extensions;
using GALDALOR.Nauticus.Hull.CrossSection;
using static GALDALOR.Nauticus.Hull.CsisModel.ShipDataDS;
using GALDALOR.ShipRules.GALRETO;
using Point3D = OBBEBEX.One.Geometry.Point3D;
using StiffenerSpacingCache = GALDALOR.Commons.StructuralModel.Helpers.StiffenerSpacingCache;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
    public class EndConnectionLibrary
    {
        /// <summary>
        /// Shared between the two public methods. It is null until
        /// SetEndConnectionsDistributionString runs, and it is replaced only when the stiffener's
        /// rounded MinX or MaxX differ from the cached ones.
        /// </summary>
        private EndConnectionDistribution _endConDistr;

        /// <summary>
        /// Effective-span calculator, used only by SetEffectiveSpans to get bending span, shear
        /// span and xe values.
        /// </summary>
        private IEffectiveSpansCommands EffectiveSpansCommands { get; }

        public EndConnectionLibrary()
        {
            // Every library instance uses the same GALRETOCommands_EffectiveSpans singleton.
            EffectiveSpansCommands = GALRETOCommands_EffectiveSpans.Instance;
        }

        /// <summary>
        /// Set end connections and span of a M-stiffener
        /// </summary>
        /// <param name="discardUserSpanOverrides">Discard user span override values from tape file</param>
        public void SetEndConnectionsAndSpan(MStiffener mStiffener, Stiffener stiffener, double xMeter, IStandardSpanProvider standardSpanProvider, bool discardUserSpanOverrides = false)
        {         
            if (stiffener.IsGeneration2)
            {
                // Generation-2 stiffeners are rejected before any state is read or written.
                throw new ApplicationException("Use EndConnectionConverter instead of EndConnectionLibrary for gen2 stiffeners");
            }
            // The end X values are rounded to 3 decimals in metres, so after the factor 1000 below
            // they are exact to the millimetre; for example, 12.3456 m becomes 12.346 m and then
            // 12346 mm.
            GetMinXMaxXInMeter(stiffener, out var minX, out var maxX);
            // The order matters. This call creates the end connections and sets WebDist and the
            // second-span web distances. The position step reads WebDist2ndAft and WebDist2ndFwd,
            // the effective-span step needs WebDist and both end connections, and the property
            // step throws if either end connection is null.
            SetEndConnectionsAndWebDistance(mStiffener, stiffener, xMeter, standardSpanProvider, discardUserSpanOverrides);
            SetEndConnectionPositions(mStiffener, minX * 1000, maxX * 1000);
            SetEffectiveSpans(mStiffener, stiffener, discardUserSpanOverrides);
            SetEndConnectionProperties(mStiffener, stiffener);
            mStiffener.Welding = Utilities.GetMWeldingData(stiffener);
        }

        /// <summary>
        /// Must be called before SetEndConnectionsAndSpan for the same stiffener extent, because
        /// that method dereferences _endConDistr without a null check.
        /// </summary>
        public void SetEndConnectionsDistributionString(Stiffener stiffener, IStandardSpanProvider standardSpanProvider)
        {
            GetMinXMaxXInMeter(stiffener, out var minX, out var maxX);
            // Stiffeners that share the same rounded aft and fwd X reuse one distribution. Only a
            // change in extent builds a new one, with the standard span passed in when the
            // provider applies it.
            if (_endConDistr == null || !maxX.AlmostEqual(_endConDistr.MaxX) || !minX.AlmostEqual(_endConDistr.MinX))
            {
                _endConDistr = standardSpanProvider != null && standardSpanProvider.IsStandardSpanApplied
                    ? new EndConnectionDistribution(minX, maxX, standardSpanProvider.StandardSpanInMillimeter)
                    : new EndConnectionDistribution(minX, maxX);
            }

            // Only the aft string is parsed here. The fwd string is fetched again in
            // SetEndConnectionsAndWebDistance to get slot ids.
            stiffener.GetConnectionDistributionStrings(out var aftStiffenerDistributionString,
                out var fwdStiffenerDistributionString,
                standardSpanProvider);
            // Parsing runs on every call, even when the cached distribution is reused, so the
            // distribution reflects the current stiffener's aft string.
            _endConDistr.ParseDistributionString(aftStiffenerDistributionString);
        }

        /// <summary>
        /// Returns the X of the second and third of the four connection points, which are the
        /// stiffener's own aft and fwd ends. The outer two points are read but not used here.
        /// </summary>
        private static void GetMinXMaxXInMeter(Stiffener stiffener, out double minX, out double maxX)
        {
            Point3D positionSecondAft = default, positionAft = default, positionFwd = default, positionSecondFwd = default;
            stiffener.GetRelevantConnectionPoints(out positionSecondAft, out positionAft, out positionFwd, out positionSecondFwd);
            minX = Math.Round(positionAft.X, 3);
            maxX = Math.Round(positionFwd.X, 3);
        }

        #region Private methods for setting end connections

        /// <summary>
        /// Needs _endConDistr to be populated. The distribution must hold at least two positions
        /// unless a standard span is applied, because otherwise there is nothing to span between.
        /// </summary>
        private void SetEndConnectionsAndWebDistance(MStiffener mStiffener, Stiffener stiffener, double xMeter,
            IStandardSpanProvider standardSpanProvider, bool discardUserSpanOverrides)
        {
            if (_endConDistr.Positions.Count < 2)
            {
                if (standardSpanProvider == null || !standardSpanProvider.IsStandardSpanApplied)
                {
                    throw new InvalidOperationException($"Failed to set end connections for {stiffener.LongName}. Please check transverse bulkhead positions and/or standard span of cross section.");
                }
            }

            // Looks up the end-connection pair for the x position in metres. A null result means
            // no pair covers this x, and the defaults are used instead.
            var stiffenerEndConnections = _endConDistr.GetStiffenerEndConnections(xMeter);
            // When no end connections are found for this x, each end gets its own MEndConnection
            // instance built from the default id.
            if (stiffenerEndConnections == null)
            {
                mStiffener.EndConnectionAft = GetEndConnection(_endConDistr.DefaultEndConnectionId, -1, stiffener);
                mStiffener.EndConnectionFwd = GetEndConnection(_endConDistr.DefaultEndConnectionId, -1, stiffener);
            }
            else
            {
                stiffener.GetConnectionDistributionStrings(out _, out var fwdDistributionString,
                    standardSpanProvider);

                // Slot ids come from the fwd distribution string. The first id goes to the aft end
                // and the last to the fwd end, so a single id serves both ends. An empty array
                // gives slot -1, and GetEndConnection treats that as no slot.
                var slotArray = EndConnectionDistribution.GetEndConIdArray(fwdDistributionString);
                if (slotArray.Count == 0)
                {
                    mStiffener.EndConnectionAft = GetEndConnection(stiffenerEndConnections.AftEndConnection.EndConnectionId, -1, stiffener);
                    mStiffener.EndConnectionFwd = GetEndConnection(stiffenerEndConnections.FwdEndConnection.EndConnectionId, -1, stiffener);
                }
                else
                {
                    mStiffener.EndConnectionAft = GetEndConnection(stiffenerEndConnections.AftEndConnection.EndConnectionId, slotArray.First(), stiffener);
                    mStiffener.EndConnectionFwd = GetEndConnection(stiffenerEndConnections.FwdEndConnection.EndConnectionId, slotArray.Last(), stiffener);
                }
            }

            // get span and web distance
            Point3D positionAft = default, endPositionAft = default, endPositionFwd = default, positionFwd = default;
            // These names differ from GetMinXMaxXInMeter. Here the outer points are positionAft
            // and positionFwd, the second-span ends, and the stiffener's own ends are
            // endPositionAft and endPositionFwd.
            stiffener.GetRelevantConnectionPoints(out positionAft, out endPositionAft, out endPositionFwd, out positionFwd);
            var xEndAft = endPositionAft.X;
            var xEndFwd = endPositionFwd.X;
            var x2ndStart = positionAft.X;
            var x2ndEnd = positionFwd.X;
            // The spans are in millimetres, rounded to 3 decimals with midpoints away from zero.
            // For example, with x2ndStart 7.6, xEndAft 10.0, xEndFwd 13.2 and x2ndEnd 15.6 m, span
            // = 3200, span2ndAft = 2400 and span2ndFwd = 2400.
            var span = Math.Round((xEndFwd - xEndAft) * 1000, 3, MidpointRounding.AwayFromZero);
            var span2ndAft = Math.Round((xEndAft - x2ndStart) * 1000, 3, MidpointRounding.AwayFromZero);
            var span2ndFwd = Math.Round((x2ndEnd - xEndFwd) * 1000, 3, MidpointRounding.AwayFromZero);

            // All geometry is passed in precomputed, so the static span method does not query the
            // stiffener's connection points again.
            SetSpans1stGenerationStiffeners(mStiffener, stiffener, standardSpanProvider, discardUserSpanOverrides,
                endPositionAft, endPositionFwd, span2ndAft, positionAft, span2ndFwd, positionFwd, stiffenerEndConnections,
                x2ndStart, xEndAft, xEndFwd, x2ndEnd, span);
        }

        /// <summary>
        /// Sets WebDist, WebDist2ndAft and WebDist2ndFwd in mm. For each, a user override comes
        /// first, then the hull form, then a geometric or standard-span fallback. The three
        /// calculate flags mean "already set", not "needs calculating".
        /// </summary>
        private static void SetSpans1stGenerationStiffeners(MStiffener mStiffener, Stiffener stiffener, 
            IStandardSpanProvider standardSpanProvider, bool discardUserSpanOverrides, Point3D endPositionAft, Point3D endPositionFwd, 
            double span2ndAft, Point3D positionAft, double span2ndFwd, Point3D positionFwd, 
            EndConnectionDistribution.StiffenerEndConnections stiffenerEndConnections, double x2ndStart, double xEndAft, 
            double xEndFwd, double x2ndEnd, double span)
        {
            var calculateSpanSecondAft = false;
            var calculateSpan = false;
            var calculateSpanSecondFwd = false;

            // Each user override is honoured on its own unless overrides are discarded, and it
            // marks that span as already set.
            if (stiffener.UserSpanOverrides.HasSpan && !discardUserSpanOverrides)
            {
                mStiffener.WebDist = stiffener.UserSpanOverrides.Span;
                calculateSpan = true;
            }
            if (stiffener.UserSpanOverrides.HasSpan2ndAft && !discardUserSpanOverrides)
            {
                mStiffener.WebDist2ndAft = stiffener.UserSpanOverrides.Span2ndAft;
                calculateSpanSecondAft = true;
            }
            if (stiffener.UserSpanOverrides.HasSpan2ndFwd && !discardUserSpanOverrides)
            {
                mStiffener.WebDist2ndFwd = stiffener.UserSpanOverrides.Span2ndFwd;
                calculateSpanSecondFwd = true;
            }

            // user defined override values found for all spans
            // no need to try to calculate and set span values
            if (calculateSpanSecondAft && calculateSpan && calculateSpanSecondFwd)
            {
                return;
            }

            // for 1st generation stiffeners we need to use ship-side (xs) for stiffener geometry
            //   instead of top (cs / x). 
            // intersection point of stiffener and transverse bulkhead may not be on hull edge
            //   and it may cause incorrect location for end connection for some hull types
            // get span from HullForm if not calculated in this function in EndConnectionConverter
            var calculateSpanFromHullForm = 
                calculateSpan == false 
                && ShouldGetSpanFromHullForm(stiffener, endPositionAft, endPositionFwd);

            var calculateSpanSecondAftFromHullForm = false;
            // A second span is considered for the hull form only when its geometric length exceeds
            // Tolerance.Snap. A zero-length second span means there is no side bracket to measure.
            if (calculateSpanSecondAft == false && Math.Abs(span2ndAft) > Tolerance.Snap) 
            {
                calculateSpanSecondAftFromHullForm = ShouldGetSpanFromHullForm(stiffener, positionAft, endPositionAft);
            }
            
            var calculateSpanSecondFwdFromHullForm = false;
            if (calculateSpanSecondFwd == false && Math.Abs(span2ndFwd) > Tolerance.Snap) 
            {
                calculateSpanSecondFwdFromHullForm = ShouldGetSpanFromHullForm(stiffener, endPositionFwd, positionFwd);
            }

            if (calculateSpanFromHullForm || calculateSpanSecondAftFromHullForm || calculateSpanSecondFwdFromHullForm)
            {
                try
                {
                    // The four X values are passed from aft to fwd, and Y and Z come from the aft
                    // stiffener end. The result is expected to hold the second aft, main and
                    // second fwd web distances in that order.
                    var webDistanceHullFormList = EndConnectionConverterHelper.GetWebDistanceHullForm(stiffener,
                            stiffenerEndConnections, standardSpanProvider,
                            new List<double> { x2ndStart, xEndAft, xEndFwd, x2ndEnd }, 
                            endPositionAft.Y, endPositionAft.Z);

                    // Any count other than three is thrown and then caught below, so it ends in
                    // the same reset-and-fallback path as any other failure.
                    if (webDistanceHullFormList.Count != 3)
                    {
                        throw new InvalidOperationException(
                            $"Failed to set end connections for {stiffener.LongName}. Please check transverse bulkhead positions and/or standard span of cross section.");
                    }

                    // Non-positive hull-form values are ignored, which leaves that span unset so
                    // the fallback chain below fills it.
                    if (calculateSpanSecondAftFromHullForm && webDistanceHullFormList[0] > 0)
                    {
                        mStiffener.WebDist2ndAft = webDistanceHullFormList[0];
                        calculateSpanSecondAft = true;
                    }
                    if (calculateSpanFromHullForm && webDistanceHullFormList[1] > 0)
                    {
                        mStiffener.WebDist = webDistanceHullFormList[1];
                        calculateSpan = true;
                    }
                    if (calculateSpanSecondFwdFromHullForm && webDistanceHullFormList[2] > 0)
                    {
                        mStiffener.WebDist2ndFwd = webDistanceHullFormList[2];
                        calculateSpanSecondFwd = true;
                    }
                }
                catch (Exception ex)
                {
                    // Any exception is logged and all three flags are reset, including flags set
                    // from user overrides. The fallback chain below therefore recomputes every
                    // span and replaces override values written above.
                    LogService.Error(ex);
                    calculateSpanSecondAft = false;
                    calculateSpan = false;
                    calculateSpanSecondFwd = false;
                }
            }

            // Main span fallback: a PSM distribution string gives the geometric end distance, then
            // a positive standard span is used, then the geometric span if it exceeds the snap
            // tolerance, and last the distance along the path between the end-connection planes.
            if (calculateSpan == false) 
            {
                if (!string.IsNullOrEmpty(stiffener.Connections.Value.PsmDistributionString))
                {
                    mStiffener.WebDist = Math.Round((xEndFwd - xEndAft) * 1000, 3, MidpointRounding.AwayFromZero);
                }
                else if (standardSpanProvider != null && standardSpanProvider.IsStandardSpanApplied && standardSpanProvider.StandardSpanInMillimeter > 0)
                {
                    // Overwrite with user defined if standard span is applied
                    mStiffener.WebDist = standardSpanProvider.StandardSpanInMillimeter;
                }
                else if (span > Tolerance.Snap)
                {
                    mStiffener.WebDist = span;
                }
                else
                {
                    // GetWebDistance returns metres and throws when stiffenerEndConnections is
                    // null, which happens when no pair was found for x. The result is rounded to
                    // whole millimetres, unlike the 3-decimal spans above.
                    mStiffener.WebDist = Math.Round(GetWebDistance(stiffener, stiffenerEndConnections) * 1000);
                }
            }

            // Second spans have no standard-span step. A PSM string uses the raw geometric
            // difference, otherwise a positive length is used, and otherwise 0 marks that there is
            // no side bracket.
            if (calculateSpanSecondAft == false)
            {
                if (!string.IsNullOrEmpty(stiffener.Connections.Value.PsmDistributionString))
                {
                    mStiffener.WebDist2ndAft =
                        Math.Round((xEndAft - x2ndStart) * 1000, 3, MidpointRounding.AwayFromZero);
                }
                else if (span2ndAft > Tolerance.Snap)
                {
                    // The side bracket is extruded to the 2.span
                    mStiffener.WebDist2ndAft = span2ndAft;
                }
                else
                {
                    // side brackets doesn't exist
                    mStiffener.WebDist2ndAft = 0;
                }
            }

            if (calculateSpanSecondFwd == false)
            {
                if (!string.IsNullOrEmpty(stiffener.Connections.Value.PsmDistributionString))
                {
                    mStiffener.WebDist2ndFwd = Math.Round((x2ndEnd - xEndFwd) * 1000, 3, MidpointRounding.AwayFromZero);
                }
                else if (span2ndFwd > Tolerance.Snap)
                {
                    // The side bracket is extruded to the 2.span
                    mStiffener.WebDist2ndFwd = span2ndFwd;
                }
                else
                {
                    // side brackets doesn't exist
                    mStiffener.WebDist2ndFwd = 0;
                }
            }
        }

        /// <summary>
        /// Setting stiffener end positions, also set position of end connections related to the stiffener end positions.
        /// </summary>
        private static void SetEndConnectionPositions(MStiffener mStiffener, double xStart, double xEnd)
        {
            // A null end connection is skipped, so positions are only set on ends that exist.
            if (mStiffener.EndConnectionAft != null)
            {
                // XPos is the stiffener end in mm. XPos2 lies half the neighbouring second span
                // outward, so with xStart 10000 and WebDist2ndAft 2400, XPos2 is 8800; a second
                // span of 0 puts XPos2 on XPos.
                mStiffener.EndConnectionAft.XPos = xStart;
                mStiffener.EndConnectionAft.XPos2 = xStart - mStiffener.WebDist2ndAft / 2.0;
            }

            if (mStiffener.EndConnectionFwd != null)
            {
                mStiffener.EndConnectionFwd.XPos = xEnd;
                mStiffener.EndConnectionFwd.XPos2 = xEnd + mStiffener.WebDist2ndFwd / 2.0;
            }
        }

        /// <summary>
        /// Measures the stiffener path between two planes normal to X placed at the aft and fwd
        /// end-connection Meter values, so a curved path gives more than the straight X difference.
        /// </summary>
        private static double GetWebDistance(Stiffener stiffener, EndConnectionDistribution.StiffenerEndConnections endConnections)
        {
            if (endConnections == null)
            {
                throw new ApplicationException("Can't get web distance since stiffener end connections is null.");
            }
            var distance = stiffener.Path.GetDistance(
                new Plane(new Point3D(endConnections.AftEndConnection.Meter, 0, 0), new Vector3D(1, 0, 0)),
                new Plane(new Point3D(endConnections.FwdEndConnection.Meter, 0, 0), new Vector3D(1, 0, 0))
                );

            // A distance below 1E-5 m is treated as a failed measurement and replaced by the plain
            // X difference. For example, Meter values of 10 and 13.2 give 3.2 m.
            if (distance < 1E-5)
            {
                distance = endConnections.FwdEndConnection.Meter - endConnections.AftEndConnection.Meter;
            }

            return distance;
        }

        /// <summary>
        /// Short-circuits so that the helper is only asked about beams that are not generation 2;
        /// every other stiffener gets false.
        /// </summary>
        private static bool ShouldGetSpanFromHullForm(Stiffener stiffener, Point3D start, Point3D end)
        {   
            return 
                stiffener.Type == StiffenerType.Beam
                && !stiffener.IsGeneration2
                && EndConnectionConverterHelper.ShouldGetSpanFromHullForm(stiffener, start, end);
        }

        /// <summary>
        /// Set span for MStiffener object, as span is calculated based on end connections
        /// </summary>
        /// <param name="discardUserSpanOverrides">Discard user span override values from tape file</param>
        private void SetEffectiveSpans(MStiffener mStiffener, Stiffener stiffener, bool discardUserSpanOverrides)
        {
            // Gives the override values as nullables: spanBending, a bending-span override, shear
            // span, and xe for each end.
            stiffener.GetSpanOverrides(out var spanBending, out var spanBendingOverride, out var spanShear, out var xeAft, out var xeFwd);

            // When all four overrides exist and are not discarded, they are copied without any
            // calculation. Both end connections must already be non-null here, because this branch
            // does not check them.
            if (!discardUserSpanOverrides && spanBendingOverride.HasValue && spanShear.HasValue && xeAft.HasValue && xeFwd.HasValue)
            {
                mStiffener.Span = spanBendingOverride.Value;
                mStiffener.SpanShear = spanShear.Value;
                // isStructELib: End connection only overwrites Xe (class CspmEndCon::UpdateSpans)
                mStiffener.EndConnectionAft.OverwriteXe = true;
                mStiffener.EndConnectionAft.x_e = xeAft.Value;
                mStiffener.EndConnectionFwd.OverwriteXe = true;
                mStiffener.EndConnectionFwd.x_e = xeFwd.Value;
            }
            else
            {
                // The negated comparison also rejects NaN, not only zero and negative web
                // distances.
                if (!(mStiffener.WebDist > 0))
                {
                    throw new ArgumentException(
                        $@"Panel: {mStiffener.Panel.Name}, Stiffener: {mStiffener.Name}: Web distance is not set. Please check Span values for the stiffener.");
                }

                if (mStiffener.EndConnectionAft == null || mStiffener.EndConnectionFwd == null)
                {
                    throw new ArgumentException(
                        $@"Panel: {mStiffener.Panel.Name}, Stiffener: {mStiffener.Name}: EndConnections are not set.");
                }

                // The spacing is in millimetres, read through the shared StiffenerSpacingCache.
                var spacing = StiffenerSpacingCache.Instance.GetSpacingInMillimeter(stiffener);

                EffectiveSpans effectiveSpans;
                if (!discardUserSpanOverrides)
                {
                    // We need the user input xe values from the tape file
                    // Differences for NDT Spans
                    effectiveSpans = EffectiveSpansCommands.GetEffectiveSpans(mStiffener, spacing);

                    // The computed spans are rounded to whole numbers. The aft xe is also rounded
                    // to a whole number, while the fwd xe keeps 3 decimals.
                    mStiffener.Span = spanBendingOverride ?? Math.Round(effectiveSpans.BendingSpan);
                    mStiffener.SpanShear = spanShear ?? Math.Round(effectiveSpans.ShearSpan);

                    if (xeAft.HasValue)
                    {
                        mStiffener.EndConnectionAft.OverwriteXe = true;
                        mStiffener.EndConnectionAft.x_e = xeAft.Value;
                    }
                    else
                    {
                        mStiffener.EndConnectionAft.OverwriteXe = false;
                        mStiffener.EndConnectionAft.x_e = Math.Round(effectiveSpans.Xe_HS1);
                    }
                    if (xeFwd.HasValue)
                    {
                        mStiffener.EndConnectionFwd.OverwriteXe = true;
                        mStiffener.EndConnectionFwd.x_e = xeFwd.Value;
                    }
                    else
                    {
                        mStiffener.EndConnectionFwd.OverwriteXe = false;
                        mStiffener.EndConnectionFwd.x_e = Math.Round(effectiveSpans.Xe_HS2, 3);
                    }
                }
                else
                {
                    // we need the geometry based xe values for intercostal stiffeners
                    // same calculation needs to be implemented in isStructlib
                    // Issue: PreventMultipleFuelTanks, xi check

                    // filter needed for hull with extreme form, xi_small will be found even W = 3000
                    // change W (without span override) then calc effective span;
                    var webDistanceOrig = mStiffener.WebDist;
                    // The bending-span override stands in for WebDist only during the calculation.
                    // It is then restored, so WebDist keeps the value set by
                    // SetSpans1stGenerationStiffeners.
                    if (spanBending.HasValue)
                    {
                        mStiffener.WebDist = spanBending.Value;
                    }

                    // we need the geometry based xe values for intercostal stiffeners
                    effectiveSpans = EffectiveSpansCommands.GetEffectiveSpans(mStiffener, spacing);

                    // set back to original
                    mStiffener.WebDist = webDistanceOrig;

                    // These results are stored unrounded. OverwriteXe is not set in this branch,
                    // so it keeps the value the end connection was created with.
                    mStiffener.Span = effectiveSpans.BendingSpan;
                    mStiffener.SpanShear = effectiveSpans.ShearSpan;
                    mStiffener.EndConnectionAft.x_e = effectiveSpans.Xe_HS1;
                    mStiffener.EndConnectionFwd.x_e = effectiveSpans.Xe_HS2;
                    // mStiffener.EndConnectionAft.OverwriteRelDefFactor isn't set for end connections in tape files
                }
            }
        }

        /// <summary>
        /// Set end connection properties for a M-stiffener.
        /// </summary>
        private static void SetEndConnectionProperties(MStiffener mStiffener, Stiffener stiffener)
        {
            // Both ends must exist. In SetEndConnectionsAndSpan this holds because
            // SetEndConnectionsAndWebDistance always assigns both ends.
            if (mStiffener.EndConnectionAft == null || mStiffener.EndConnectionFwd == null)
            {
                throw new ArgumentException("EndConnections are not set.");
            }

            // A null thickness effect clears the overwrite flag and zeroes the value on both ends.
            // A non-null value is applied identically to aft and fwd.
            var thickneffStats = stiffener.Connections.Value.GetThicknessEffect();

            if (thickneffStats != null)
            {
                mStiffener.EndConnectionAft.OverwriteThicknessEffect = true;
                mStiffener.EndConnectionAft.ThicknessEffect = thickneffStats.Value;

                mStiffener.EndConnectionFwd.OverwriteThicknessEffect = true;
                mStiffener.EndConnectionFwd.ThicknessEffect = thickneffStats.Value;
            }
            else
            {
                mStiffener.EndConnectionAft.OverwriteThicknessEffect = false;
                mStiffener.EndConnectionAft.ThicknessEffect = 0;

                mStiffener.EndConnectionFwd.OverwriteThicknessEffect = false;
                mStiffener.EndConnectionFwd.ThicknessEffect = 0;
            }

            // The stress factor follows the same rule as the thickness effect: it is applied to
            // both ends when present, and otherwise the flag is false and the factor is 0.
            var unsymmetricProfileFactor = stiffener.Connections.Value.GetStressFactor();

            if (unsymmetricProfileFactor != null)
            {
                mStiffener.EndConnectionAft.OverwriteUnsymmetricProf = true;
                mStiffener.EndConnectionAft.UnsymmetricalProfileFactor =
                    unsymmetricProfileFactor.Value;

                mStiffener.EndConnectionFwd.OverwriteUnsymmetricProf = true;
                mStiffener.EndConnectionFwd.UnsymmetricalProfileFactor =
                    unsymmetricProfileFactor.Value;
            }
            else
            {
                mStiffener.EndConnectionAft.OverwriteUnsymmetricProf = false;
                mStiffener.EndConnectionAft.UnsymmetricalProfileFactor = 0;
                
                mStiffener.EndConnectionFwd.OverwriteUnsymmetricProf = false;
                mStiffener.EndConnectionFwd.UnsymmetricalProfileFactor = 0;
            }
        }

        
        #endregion

        #region EndConnection mappings

        /// <summary>
        /// Builds one end connection from an end-connection id and a slot id. An id of -1 or an
        /// unknown id yields a default MEndConnection with no row data.
        /// </summary>
        private MEndConnection GetEndConnection(int endConId, int slotId, Stiffener stiffener)
        {
            if (endConId == -1)
            {
                return new MEndConnection();
            }

            var endConnRow = _endConDistr.GetEndConnectionRow(endConId);
            if (endConnRow == null)
            {
                return new MEndConnection();
            }

            // An unknown slot id is stored as -1 in RefIdToCSlot. A null slotRow also turns off
            // the slot-based height logic below.
            var slotRow = _endConDistr.GetSlotRow(slotId);
            if (slotRow == null)
            {
                slotId = -1;
            }

            // A collar plate forces the heel type to Extruded on the row itself. The change is
            // written into the shared distribution row, so later lookups of the same id see
            // Extruded too.
            if (!endConnRow.IsmHasCollarPlateNull() && endConnRow.mHasCollarPlate)
            {
                if (endConnRow.IsmHeelTypeNull() || endConnRow.mHeelType != (int)EHeelType.Extruded)
                {
                    endConnRow.mHeelType = (int)EHeelType.Extruded;
                }
            }

            // Each null column in the row becomes 0, except the Ka and Kb factors, which become
            // -1000, and the h_HS heights, which default to the stiffener height. All overwrite
            // flags start false.
            var mec = new MEndConnection
            {
                ScriptName = false,
                ScriptId = ("EndConn" + endConnRow.mId),
                Name = endConnRow.mName,
                XPos = 0.0,
                IsEndConnSpecified = true,
                ScallopRadius = 0,
                DistStiffEdgeAndFaceEnd = stiffener.Connections.Value.GetDistStiffEdgeAndFaceEnd(),
                TriBracketToeScallop = !endConnRow.IsmTriBracketToeScallopNull() && endConnRow.mTriBracketToeScallop,
                TriBracketBottom = endConnRow.IsmTriBracketBottomNull() ? 0.0 : endConnRow.mTriBracketBottom,
                TriBracketTop = endConnRow.IsmTriBracketTopNull() ? 0.0 : endConnRow.mTriBracketTop,
                TriBracketHeight = endConnRow.IsmTriBracketHeightNull() ? 0.0 : endConnRow.mTriBracketHeight,
                DoubleSkin = stiffener.Connections.Value.GetIsEndConDoubleSkin(),
                SupportStiffener = (ESuppStiffener)(endConnRow.IsmSupportStiffenerNull() ? 0 : endConnRow.mSupportStiffener),
                SuppStiffHeight = endConnRow.IsmSuppStiffHeightNull() ? 0.0 : endConnRow.mSuppStiffHeight,
                SuppStiffThickness = endConnRow.IsmWebStiffenerThicknessNull() ? 0.0 : endConnRow.mWebStiffenerThickness,
                WeldedTo = (EWeldedTo)(endConnRow.IsmWeldedToNull() ? 0 : endConnRow.mWeldedTo),
                SoftToelength = endConnRow.IsmSoftToeLengthNull() ? 0.0 : endConnRow.mSoftToeLength,
                SoftToeRadius = endConnRow.IsmSoftToeRadiusNull() ? 0.0 : endConnRow.mSoftToeRadius,
                HeelType = (EHeelType)(endConnRow.IsmHeelTypeNull() ? 0 : endConnRow.mHeelType),
                HeelTypeRadius = 0,
                BracketLenghtFwd = endConnRow.IsmBracketLenghtFwdNull() ? 0.0 : endConnRow.mBracketLenghtFwd,
                BracketThicknessFwd = endConnRow.IsmFwdBracketThicknessNull() ? 0.0 : endConnRow.mFwdBracketThickness,
                BracketRadiusFwd = endConnRow.IsmBracketRadiusFwdNull() ? 0.0 : endConnRow.mBracketRadiusFwd,
                BracketTypeFwd = (EBracketType)(endConnRow.IsmBracketTypeFwdNull() ? 0 : endConnRow.mBracketTypeFwd),
                BracketLenghtAft = endConnRow.IsmBracketLenghtAftNull() ? 0.0 : endConnRow.mBracketLenghtAft,
                BracketThicknessAft = endConnRow.IsmAftBracketThicknessNull() ? 0.0 : endConnRow.mAftBracketThickness,
                BracketRadiusAft = endConnRow.IsmBracketRadiusAftNull() ? 0.0 : endConnRow.mBracketRadiusAft,
                BracketTypeAft = (EBracketType)(endConnRow.IsmBracketTypeAftNull() ? 0 : endConnRow.mBracketTypeAft),
                OverWriteGeomSCFs = false,
                OverwriteThicknessEffect = false,
                OverwriteUnsymmetricProf = false,
                OverwriteRelDefFactor = false,
                Ka_1 = endConnRow.IsmKa1Null() ? -1000 : endConnRow.mKa1,
                Kb_1 = endConnRow.IsmKb1Null() ? -1000 : endConnRow.mKb1,
                Ka_2 = endConnRow.IsmKa2Null() ? -1000 : endConnRow.mKa2,
                Kb_2 = endConnRow.IsmKb2Null() ? -1000 : endConnRow.mKb2,
                ThicknessEffect = 0,
                UnsymmetricalProfileFactor = 0,
                RelDefHomogenous = 0,
                RelDefAlternate = 0,
                RelDefBallast = 0,
                RelDefHeavyBallast = 0,
                DistStiffEdgeIsSet = true,
                OverwriteEffSpan = false,
                EffectiveSpan = 0,
                h_HS_IsSet = true,
                h_HS_Aft = endConnRow.Ismh_HS_AftNull() ? stiffener.Height() : endConnRow.mh_HS_Aft,
                h_HS_Fwd = endConnRow.Ismh_HS_FwdNull() ? stiffener.Height() : endConnRow.mh_HS_Fwd,
                OverwriteXe = false,
                x_e = 0,
                RefIdToCEndConnections = endConnRow.mId,
                RefIdToCSlot = slotId
            };

            // The slot-based heights apply only to MonoBeam or BiBeam rows with a slot. Both row
            // h_HS values must be null or within 1E-4 of zero. If none of the four patterns below
            // matches, the initializer values remain.
            if (!endConnRow.IsmTypeNull() && (endConnRow.mType == (int)EndConnection_BasisType.MonoBeam || endConnRow.mType == (int)EndConnection_BasisType.BiBeam)
            && (endConnRow.Ismh_HS_AftNull() || Math.Abs(endConnRow.mh_HS_Aft) < 1E-4) && (endConnRow.Ismh_HS_FwdNull() || Math.Abs(endConnRow.mh_HS_Fwd) < 1E-4) && slotRow != null)
            {

                // The four patterns need different combinations of Pos1Conn, Pos2CollarPlate,
                // Pos2Conn and Pos1CollarPlate, so at most one block writes the heights.
                if (!slotRow.IsmPos1ConnNull() && slotRow.mPos1Conn && !slotRow.IsmPos2CollarPlateNull() && slotRow.mPos2CollarPlate)
                {
                    // This pattern lets Pos2Conn and Pos1CollarPlate be null or false, while the
                    // second pattern below needs them explicitly false with Pos2CollarPlate false.
                    if ((slotRow.IsmPos2ConnNull() || !slotRow.mPos2Conn) && (slotRow.IsmPos1CollarPlateNull() || !slotRow.mPos1CollarPlate))
                    {
                        // Transverse on beam connection + collar on transverse connection

                        var wholeHeight = stiffener.Height();
                        var flangeThickness = stiffener.FlangeThickness();

                        // For any profile type other than "L", including a null one, the flange
                        // thickness is subtracted. For example, a height of 400 with a 15 flange
                        // gives 385.
                        var usefulHeight = slotRow.IsmProfileTypeNull() || slotRow.mProfileType != "L" ? wholeHeight - flangeThickness : wholeHeight;

                        // Position for aft end of pillar.
                        var aftDistance = usefulHeight - (slotRow.IsmRTopNull() ? 0 : slotRow.mRTop);

                        // Position for fwd end of pillar.
                        var fwdDistance = usefulHeight - (slotRow.IsmPos2HTopNull() ? 0 : slotRow.mPos2HTop);

                        mec.h_HS_Aft = aftDistance;
                        mec.h_HS_Fwd = fwdDistance;
                    }
                }
                // Pattern 2 has only Pos1Conn true. The aft height is measured from RTop and the
                // fwd height is set to 0.
                if (!slotRow.IsmPos1ConnNull() && slotRow.mPos1Conn && !slotRow.IsmPos2CollarPlateNull() && !slotRow.mPos2CollarPlate &&
                    !slotRow.IsmPos2ConnNull() && !slotRow.mPos2Conn && !slotRow.IsmPos1CollarPlateNull() && !slotRow.mPos1CollarPlate)
                {
                    // Transverse on beam connection
                    // End connection height should be equal to web position height

                    var wholeHeight = stiffener.Height();
                    var flangeThickness = stiffener.FlangeThickness();

                    var usefulHeight = slotRow.IsmProfileTypeNull() || slotRow.mProfileType != "L" ? wholeHeight - flangeThickness : wholeHeight;

                    var aftDistance = usefulHeight - (slotRow.IsmRTopNull() ? 0 : slotRow.mRTop);

                    mec.h_HS_Aft = aftDistance;
                    mec.h_HS_Fwd = 0;
                }

                // Pattern 3 has both collar plates and no connections. Heights come from the Pos1
                // and Pos2 HTop values.
                if (!slotRow.IsmPos1ConnNull() && !slotRow.mPos1Conn && !slotRow.IsmPos2CollarPlateNull() && slotRow.mPos2CollarPlate &&
                    !slotRow.IsmPos2ConnNull() && !slotRow.mPos2Conn && !slotRow.IsmPos1CollarPlateNull() && slotRow.mPos1CollarPlate)
                {
                    // Collar on beam connection
                    // End-connections should be set on position specified

                    var wholeHeight = stiffener.Height();
                    var flangeThickness = stiffener.FlangeThickness();

                    var usefulHeight = (slotRow.IsmProfileTypeNull() || slotRow.mProfileType != "L"
                        ? wholeHeight - flangeThickness
                        : wholeHeight);

                    // h_HS_Aft: position for aft end of pillar
                    // h_HS_Fwd: position for fwd end of pillar
                    double distanceAft, distanceFwd;
                    // Both heights start at the useful height, which stays in place when neither
                    // HTop is set.
                    distanceAft = distanceFwd = usefulHeight;

                    // When both HTops exist, each end uses its own. When only one exists, it is
                    // used for both ends.
                    if (!slotRow.IsmPos1HTopNull() && !slotRow.IsmPos2HTopNull())
                    {
                        distanceAft = usefulHeight - slotRow.mPos1HTop;
                        distanceFwd = usefulHeight - slotRow.mPos2HTop;
                    }
                    else if (!slotRow.IsmPos1HTopNull())
                    {
                        distanceAft = distanceFwd = usefulHeight - slotRow.mPos1HTop;
                    }
                    else if (!slotRow.IsmPos2HTopNull())
                    {
                        distanceAft = distanceFwd = usefulHeight - slotRow.mPos2HTop;
                    }

                    mec.h_HS_Aft = distanceAft;
                    mec.h_HS_Fwd = distanceFwd;
                }
                // Pattern 4 has both connections and no collar plates, so both ends get the same
                // height, the useful height minus RTop.
                if (!slotRow.IsmPos1ConnNull() && slotRow.mPos1Conn && !slotRow.IsmPos2CollarPlateNull() && !slotRow.mPos2CollarPlate &&
                    !slotRow.IsmPos2ConnNull() && slotRow.mPos2Conn && !slotRow.IsmPos1CollarPlateNull() && !slotRow.mPos1CollarPlate)
                {
                    var wholeHeight = stiffener.Height();
                    var flangeThickness = stiffener.FlangeThickness();

                    var usefulHeight = (slotRow.IsmProfileTypeNull() || slotRow.mProfileType != "L") ? wholeHeight - flangeThickness : wholeHeight;
                    var useThisHeightForBoth = usefulHeight - (slotRow.IsmRTopNull() ? 0 : slotRow.mRTop);

                    mec.h_HS_Aft = mec.h_HS_Fwd = useThisHeightForBoth;
                }
            }

            return mec;
        }

        #endregion
    }
}
