/*
 * Computes section properties for a set of plates and stiffeners. It traces closed outlines around
 * them and passes those outlines to the profile library. PrepareNodesSegmentsAndOffsetRelations
 * first joins segment ends that share a position and records each segment's left and right
 * thickness offsets. The tracer then walks every segment's offset lines from node to node: it
 * turns at junctions, wraps around free ends and inserts each stiffener's outline where the
 * stiffener sits, until it reaches a side it has already traced. The point loops become profiles,
 * whose area, centroid, inertia, shear area, extent and torsion values are summed into an
 * Nv5012PlateAndAreaResults, with inner loops subtracted. Visited lists, offset dictionaries and
 * the start segment are instance state that is never cleared, so one instance serves one
 * intersection.
 */
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Scantlings.Plugin.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;


namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.Calculations
{
    internal class PlateCalculationsBasedOnProfileLibrary
    {
        /// <summary>
        /// Segments whose left offset line has been traced already. The trace loop stops when it
        /// steps onto a side listed here, and the neighbour search skips such sides as candidates.
        /// </summary>
        private List<ISegment2D> _leftSegmentSideVisited;
        /// <summary>
        /// Same as the left list, for right offset lines.
        /// </summary>
        private List<ISegment2D> _rightSegmentSideVisited;
        /// <summary>
        /// Offset in metres of each segment's left face from its reference line, keyed by segment.
        /// It is derived from plate thickness and material side, and read whenever a left offset
        /// line is built.
        /// </summary>
        private Dictionary<ISegment2D, double> _leftSideOffsetDictionary;
        /// <summary>
        /// Right-face counterpart of the left offset dictionary; Centre plates hold half the
        /// thickness in both.
        /// </summary>
        private Dictionary<ISegment2D, double> _rightSideOffsetDictionary;
        /// <summary>
        /// Segment the current trace began on. The neighbour search still accepts it after it has
        /// been marked visited, which is how a loop closes on its own start.
        /// </summary>
        private ISegment2D _firstStartSegment;

        internal PlateCalculationsBasedOnProfileLibrary()
        {
            _leftSegmentSideVisited = new List<ISegment2D>();
            _rightSegmentSideVisited = new List<ISegment2D>();
            _leftSideOffsetDictionary = new Dictionary<ISegment2D, double>();
            _rightSideOffsetDictionary = new Dictionary<ISegment2D, double>();
        }

        /// <summary>
        /// Builds the outline loops and the plate sums used for torsion. For every plate segment it
        /// traces the left offset line and then the right one, skipping a side an earlier trace
        /// already covered, and each trace yields one list of plotting points. sumBxT3 and sumSDivT
        /// use plate width and thickness in millimetres. totalStiffenerArea collects, in square
        /// metres, the area of each stiffener whose outline was inserted into a loop. A second call
        /// on the same instance throws, because the offset dictionaries already hold the segments.
        /// </summary>
        internal void CreatePlottingPointsForGeometry(Intersection2D interSection2D, out List<List<PlottingPoint>> outSideStartPlottingPointLists, out List<List<PlottingPoint>> inSideStartPlottingPointLists, out double totalStiffenerArea, out double sumBxT3, out double sumSDivT)
        {
            outSideStartPlottingPointLists = new List<List<PlottingPoint>>();
            inSideStartPlottingPointLists = new List<List<PlottingPoint>>();
            var stiffeners = new List<Stiffener2DIntersect>();
            var stiffenersUsed = new List<Stiffener2DIntersect>();
            totalStiffenerArea = 0;
            // All stiffeners of all panels form one pool, so a stiffener can be placed on any
            // plate's offset line that passes through its actual point.
            foreach (var panel in interSection2D.Panels)
            {
                foreach (var stiffObj in panel.Stiffeners)
                {
                    // Direct cast: a stiffener object of any other type throws
                    // InvalidCastException here, whereas plates below are filtered with as.
                    var stiff2DObj = (Stiffener2DIntersect)stiffObj;
                    stiffeners.Add(stiff2DObj);
                }
            }

            // Must run before tracing: it creates missing nodes, cross-links nodes at equal
            // positions and fills the offset dictionaries that the lookups at the start of each
            // trace index by segment.
            PrepareNodesSegmentsAndOffsetRelations(ref interSection2D);
            sumBxT3 = 0;
            sumSDivT = 0;
            foreach (var panel in interSection2D.Panels)
            {
                foreach (var intersectingObj in panel.Plates)
                {
                    var plate2DObj = intersectingObj as Plate2DIntersect;
                    if (plate2DObj != null)
                    {
                        // Plates of zero or negative thickness are left out of both sums, which
                        // also keeps the division by thickness away from zero.
                        if (plate2DObj.ThicknessInMM > 0)
                        {
                            // Example: a plate 1000 mm wide and 10 mm thick adds 1000 × 10³ =
                            // 1,000,000 to sumBxT3 and 1000 / 10 = 100 to sumSDivT.
                            sumBxT3 += plate2DObj.Width.ValueInMillimeter * Math.Pow(plate2DObj.ThicknessInMM, 3);
                            sumSDivT += plate2DObj.Width.ValueInMillimeter / plate2DObj.ThicknessInMM;
                        }
                        // Every segment is a possible trace start; a side already covered by a
                        // trace begun from another segment is skipped, so each side is traced at
                        // most once.
                        foreach (var unchangedSeg in plate2DObj.Segments)
                        {
                            // Start from node 
                            var node = unchangedSeg.StartNode;
                            var isEndNode = false;

                            var segment = unchangedSeg;
                            var isOnRightSide = false;
                            var plotPoints = new List<PlottingPoint>();
                            var firstPoint = true;
                            // Recorded before the trace so the neighbour search may return to this
                            // segment and close the loop.
                            _firstStartSegment = segment;
                            // The trace begins on the left offset line of the start segment,
                            // moving from its start node.
                            var offsetPosFromLeftSide = _leftSideOffsetDictionary[segment];
                            var offsetSegment = segment.CreateParallelSegment(isOnRightSide, offsetPosFromLeftSide);
                            var isOutSideLoop = false;
                            // goto left side
                            if (!_leftSegmentSideVisited.Contains(unchangedSeg))
                            {
                                // When the right side of the start segment was already traced, the
                                // loop traced now is stored in the in-side list instead of the
                                // out-side list.
                                if (firstPoint && _rightSegmentSideVisited.Contains(unchangedSeg))
                                {
                                    isOutSideLoop = true;
                                }
                                bool loopDone;
                                do
                                {
                                    // Each call appends the corner point or points leading onto
                                    // the next offset line and marks the current side visited; its
                                    // outputs become the next iteration's inputs.
                                    FindNextIntersection(firstPoint, node, isEndNode, segment, offsetSegment, isOnRightSide, out var nextSegment, out var nextOffsetSeg, out var nextIsOnRightSide, out var nextNode, out var nextIsEndNode,
                                        ref plotPoints);

                                    // swapDirection for stiffener outlines is nextIsEndNode on the
                                    // right side and its negation on the left; the right-side
                                    // trace below computes the same rule in the other order.
                                    var isStartOrEndPoint = !nextIsEndNode;
                                    if (nextIsOnRightSide)
                                    {
                                        isStartOrEndPoint = nextIsEndNode;
                                    }
                                    // Stiffeners lying on the next offset line are inserted right
                                    // after the corner point that leads onto it.
                                    AddStiffenerGeometryToOffsetSegment(stiffeners, stiffenersUsed, nextOffsetSeg, nextIsEndNode, isStartOrEndPoint, ref totalStiffenerArea, ref plotPoints);


                                    // Next iteration
                                    node = nextNode;
                                    firstPoint = false;
                                    isEndNode = nextIsEndNode;
                                    segment = nextSegment;
                                    offsetSegment = nextOffsetSeg;
                                    isOnRightSide = nextIsOnRightSide;
                                    // The loop ends when the trace reaches a side already traced,
                                    // normally the start side, or when no next segment was found.
                                    loopDone = CheckIfSegmentIsAlreadyVisited(segment, isOnRightSide);
                                } while (segment != null && !loopDone);
                                if (isOutSideLoop)
                                {
                                    inSideStartPlottingPointLists.Add(plotPoints);
                                }
                                else
                                {
                                    outSideStartPlottingPointLists.Add(plotPoints);
                                }
                            }

                            // goto right side
                            if (!_rightSegmentSideVisited.Contains(unchangedSeg))
                            {
                                // firstPoint is still true here only when the left pass did not
                                // run, that is when the left side had been covered by an earlier
                                // trace.
                                if (firstPoint && _leftSegmentSideVisited.Contains(unchangedSeg))
                                {
                                    isOutSideLoop = true;
                                }
                                node = unchangedSeg.StartNode;
                                isEndNode = false;

                                segment = unchangedSeg;
                                isOnRightSide = true;
                                var plotPoints2 = new List<PlottingPoint>();
                                firstPoint = true;
                                _firstStartSegment = segment;
                                // The right trace starts from the right face offset, with
                                // _firstStartSegment reset so this loop can close on the same
                                // segment.
                                offsetPosFromLeftSide = _rightSideOffsetDictionary[segment];
                                offsetSegment = segment.CreateParallelSegment(isOnRightSide, offsetPosFromLeftSide);
                                bool loopDone;
                                do
                                {
                                    FindNextIntersection(firstPoint, node, isEndNode, segment, offsetSegment, isOnRightSide, out var nextSegment, out var nextOffsetSeg, out var nextIsOnRightSide, out var nextNode, out var nextIsEndNode,
                                        ref plotPoints2);
                                    var isStartOrEndPoint = nextIsEndNode;
                                    if (!nextIsOnRightSide)
                                    {
                                        isStartOrEndPoint = !nextIsEndNode;
                                    }

                                    AddStiffenerGeometryToOffsetSegment(stiffeners, stiffenersUsed, nextOffsetSeg, nextIsEndNode, isStartOrEndPoint, ref totalStiffenerArea, ref plotPoints2);

                                    // Next iteration
                                    node = nextNode;
                                    firstPoint = false;
                                    isEndNode = nextIsEndNode;
                                    segment = nextSegment;
                                    offsetSegment = nextOffsetSeg;
                                    isOnRightSide = nextIsOnRightSide;
                                    loopDone = CheckIfSegmentIsAlreadyVisited(segment, isOnRightSide);
                                } while (segment != null && !loopDone);

                                if (isOutSideLoop)
                                {
                                    inSideStartPlottingPointLists.Add(plotPoints2);
                                }
                                else
                                {
                                    outSideStartPlottingPointLists.Add(plotPoints2);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills plateAndStiffResults from the traced loops. One loop in each list forms a single
        /// section whose enclosed area drives torsion. Several loops are profiled one by one: the
        /// largest is added and the others are subtracted as holes. With no in-side loop and at
        /// most one out-side loop, each out-side loop over two points is added as an open section.
        /// The stiffener area is split from the total at the end.
        /// </summary>
        internal void CreatePlateAndStiffResultFromProfileLibrary(Intersection2D interSection2D, List<Segment2D> usedSegments, ref Nv5012PlateAndAreaResults plateAndStiffResults)
        {
            CreatePlottingPointsForGeometry(interSection2D, out var outPlotPointLists, out var inPlotPointLists, out var totalStiffenerArea, out var sumBxt3, out var sumSDivT);

            var hasInOutSideLoops = false;
            ClearPlateAndStiffResults(ref plateAndStiffResults);
            // A second out-side loop or any in-side loop makes the geometry count as enclosed.
            if (inPlotPointLists.Count > 0 || outPlotPointLists.Count > 1)
            {
                hasInOutSideLoops = true;
            }
            if (hasInOutSideLoops)
            {
                if (outPlotPointLists.Count == 1 && inPlotPointLists.Count == 1)
                {
                    // One outer and one inner loop: the profile library builds the section from
                    // both and reports the enclosed area used for torsion.
                    var stiffProfileMain = CalculationsBasedOnProfileLibrary.CreateStiffenerProfileFromPlotPoints(out var averageEnclosedArea, outPlotPointLists[0], inPlotPointLists[0]);
                    var profRes = stiffProfileMain.ResultsFromCalculation;
                    AddToPlateAndStiffResults(profRes, totalStiffenerArea * 0, averageEnclosedArea, sumBxt3, sumSDivT, ref plateAndStiffResults);
                }
                else
                {
                    var profResalts = new List<PropertiesForHeavyCalculations>();
                    // outside loops
                    for (var i = 0; i < outPlotPointLists.Count; i++)
                    {
                        // Loops of two points or fewer are skipped, as they enclose no area.
                        if (outPlotPointLists[i].Count > 2)
                        {
                            var stiffProfileMain = CalculationsBasedOnProfileLibrary.CreateStiffenerProfileFromPlotPoints(out _, outPlotPointLists[i]);
                            var profRes = stiffProfileMain.ResultsFromCalculation;
                            profResalts.Add(profRes);
                        }
                    }
                    // inside loops
                    for (var i = 0; i < inPlotPointLists.Count; i++)
                    {
                        if (inPlotPointLists[i].Count > 2)
                        {
                            var stiffProfileMain = CalculationsBasedOnProfileLibrary.CreateStiffenerProfileFromPlotPoints(out _, inPlotPointLists[i]);
                            var profRes = stiffProfileMain.ResultsFromCalculation;
                            profResalts.Add(profRes);
                        }
                    }
                    // Try find averageEnclosedArea difference
                    var outermostAreaSum = 0d;
                    // Largest area so far; starting at double.MinValue makes the first profile set
                    // it and its index.
                    var innermostAreaSum = double.MinValue;
                    int outerMostAreaIndex = 0;
                    // The loop sums all areas and keeps the largest with its index. If profResalts
                    // is empty the index stays 0, and the later lookup of profResalts[0] throws
                    // ArgumentOutOfRangeException.
                    for (var i = 0; i < profResalts.Count; i++)
                    {
                        outermostAreaSum += profResalts[i].CrossSectionAreaInSquareMeter;
                        if (profResalts[i].CrossSectionAreaInSquareMeter > innermostAreaSum)
                        {
                            innermostAreaSum = profResalts[i].CrossSectionAreaInSquareMeter;
                            outerMostAreaIndex = i;
                        }
                    }
                    // averageEnclosedArea works out to half the summed area. Example: areas 0.5,
                    // 0.3 and 0.1 give a sum of 0.9, a largest of 0.5, a difference of 0.4 and an
                    // average of (0.5 + 0.4) / 2 = 0.45.
                    var outerAreaMinusInnerArea = outermostAreaSum - innermostAreaSum;
                    var averageEnclosedArea = (innermostAreaSum + outerAreaMinusInnerArea) / 2;

                    // The profresalst that is geometrically the outermost
                    AddToPlateAndStiffResults(profResalts[outerMostAreaIndex], totalStiffenerArea * 0, averageEnclosedArea, sumBxt3, sumSDivT, ref plateAndStiffResults);

                    // Remove inner profiles
                    for (var i = 0; i < profResalts.Count; i++)
                    {
                        // Each loop other than the largest, if its area is positive, is removed
                        // from the running totals.
                        if (i != outerMostAreaIndex)
                        {
                            if (profResalts[i].CrossSectionAreaInSquareMeter > 0)
                            {
                                SubtractInnerPlateAndStiffResults(profResalts[i], ref plateAndStiffResults);
                            }
                        }
                    }
                }
            }
            else
            {
                // Only outside loop straight plates
                for (var i = 0; i < outPlotPointLists.Count; i++)
                {
                    // Separate open plates: each loop is added with zero enclosed area, so torsion
                    // falls back to sumBxT3 / 3.
                    var plotPoints = outPlotPointLists[i];
                    if (plotPoints.Count > 2)
                    {
                        var stiffProfileMain = CalculationsBasedOnProfileLibrary.CreateStiffenerProfileFromPlotPoints(out _, plotPoints);
                        var profRes = stiffProfileMain.ResultsFromCalculation;
                        AddToPlateAndStiffResults(profRes, 0, 0, sumBxt3, sumSDivT, ref plateAndStiffResults);
                    }
                }
            }

            // totalStiffenerArea is in square metres; times 10000 gives square centimetres,
            // matching the other area totals.
            FinalUpdateOfPlateAndStiffResults(totalStiffenerArea * 10000, ref plateAndStiffResults);
        }

        /// <summary>
        /// Checks only the visited list of the given side; the two sides of a segment are tracked
        /// apart.
        /// </summary>
        private bool CheckIfSegmentIsAlreadyVisited(ISegment2D segment, bool isOnRightSide)
        {
            var segmenVisited = false;
            if (isOnRightSide)
            {
                segmenVisited = _rightSegmentSideVisited.Contains(segment);
            }
            else
            {
                segmenVisited = _leftSegmentSideVisited.Contains(segment);
            }
            return segmenVisited;
        }

        /// <summary>
        /// Advances a trace one step from node along the current side. If the neighbour search
        /// finds a segment, the next side follows from which of its ends touches the node, its
        /// offset line is built and the corner with the current offset line is added. If none is
        /// found, the trace either ends at a junction or wraps around a free end onto the other
        /// side of the same segment. The current side is marked visited, except when wrapping on
        /// the very first step.
        /// </summary>
        private void FindNextIntersection(bool firstPoint, INode2D node, bool isEndNode, ISegment2D thisSegment, ISegment2D thisOffsetSeg, bool thisIsOnRightSide, out ISegment2D nextSegment,
            out ISegment2D nextOffsetSeg, out bool nextIsOnRightSide, out INode2D nextNode, out bool nextIsEndNode, ref List<PlottingPoint> plotPoints)
        {
            FindNearestSegmentOnGivenSide(node, isEndNode, thisSegment, thisIsOnRightSide, out nextSegment);

            // Example, a lone straight segment whose nodes hold one segment each. The left trace
            // wraps at the start node onto the right offset start, runs to the end node and wraps
            // to the left offset end. It then runs back and wraps to the right offset start again,
            // giving five points around the plate rectangle, after which the right side counts as
            // visited.
            if (nextSegment == null)
            {
                if (thisIsOnRightSide)
                {
                    // Junction with no free candidate left: the outputs below end the trace, and
                    // nextSegment, still null, stops the caller's loop.
                    if (_leftSegmentSideVisited.Contains(thisSegment) && node.Segments.Count > 1)
                    {
                        nextOffsetSeg = null;
                        nextIsEndNode = isEndNode; ;
                        nextIsOnRightSide = true;
                        nextNode = null;
                        return;
                    }
                }
                if (_rightSegmentSideVisited.Contains(thisSegment) && node.Segments.Count > 1)
                {
                    nextOffsetSeg = null;
                    nextIsEndNode = isEndNode; ;
                    nextIsOnRightSide = thisIsOnRightSide;
                    nextNode = null;
                    return;
                }

                // Free end: turn onto the other side of the same segment and head for its other
                // node.
                nextSegment = thisSegment;
                nextIsEndNode = !isEndNode;
                nextIsOnRightSide = !thisIsOnRightSide;
                double offsetPosFromLeftSide;
                // The offset taken is that of the side being turned onto. The current side is
                // marked only after the first step, so the trace can still come back and close on
                // it.
                if (thisIsOnRightSide)
                {
                    offsetPosFromLeftSide = _leftSideOffsetDictionary[thisSegment];
                    if (!firstPoint)
                    {
                        _rightSegmentSideVisited.Add(thisSegment);
                    }
                }
                else // Left side
                {
                    offsetPosFromLeftSide = _rightSideOffsetDictionary[thisSegment];
                    if (!firstPoint)
                    {
                        _leftSegmentSideVisited.Add(thisSegment);
                    }
                }

                nextOffsetSeg = thisSegment.CreateParallelSegment(nextIsOnRightSide, offsetPosFromLeftSide);
                var radiusOnNextOffsetSeg = GetSegmentRadius(nextOffsetSeg, !nextIsEndNode);
                IPoint2D prevP;
                IPoint2D p;
                // At the end node the cap runs between the two offset lines' end points, otherwise
                // between their start points; the next node is the segment's opposite end.
                if (isEndNode)
                {
                    prevP = thisOffsetSeg.GetEndPoint();
                    p = nextOffsetSeg.GetEndPoint();
                    nextNode = thisSegment.StartNode;
                }
                else
                {
                    prevP = thisOffsetSeg.GetStartPoint();
                    p = nextOffsetSeg.GetStartPoint();
                    nextNode = thisSegment.EndNode;
                }

                var p1 = new PlottingPoint(prevP.X, prevP.Y);
                var p2 = new PlottingPoint(p.X, p.Y, radiusOnNextOffsetSeg);
                // On the first step the point on the current side is left out; the trace adds it
                // when it comes back around to close the loop.
                if (!firstPoint)
                {
                    plotPoints.Add(p1);
                }
                plotPoints.Add(p2);
                return;
            }

            // The next segment starts at the node and is followed forward to its end node.
            // Arriving at an end node and leaving from a start keeps the side; arriving at a start
            // and leaving from a start flips it, because the two segments then point in opposite
            // directions.
            if (IsEqualNodes(node, nextSegment.StartNode))
            {
                if (isEndNode)
                {
                    nextIsOnRightSide = thisIsOnRightSide;
                }
                else
                {
                    nextIsOnRightSide = !thisIsOnRightSide;
                }
                nextNode = nextSegment.EndNode;
                nextIsEndNode = true;
            }
            else
            {
                // The next segment ends at the node and is followed backwards to its start node,
                // with the side rule mirrored.
                if (isEndNode)
                {
                    nextIsOnRightSide = !thisIsOnRightSide;
                }
                else
                {
                    nextIsOnRightSide = thisIsOnRightSide;
                }
                nextNode = nextSegment.StartNode;
                nextIsEndNode = false;
            }

            double offsetPos;
            if (nextIsOnRightSide)
            {
                offsetPos = _rightSideOffsetDictionary[nextSegment];
            }
            else
            {
                offsetPos = _leftSideOffsetDictionary[nextSegment];
            }

            nextOffsetSeg = nextSegment.CreateParallelSegment(nextIsOnRightSide, offsetPos);
            var radiusOnNextOffsSeg = GetSegmentRadius(nextOffsetSeg, !nextIsEndNode);
            // The corner is where the two offset lines cross, so the outline vertex lies where the
            // two plate faces meet.
            if (FindIntersection2D(thisOffsetSeg, nextOffsetSeg, out var xPoint))
            {
                xPoint.RadiusOfNextSegment = radiusOnNextOffsSeg;
                plotPoints.Add(xPoint);
            }
            else
            {
                // Parallel offset lines: add the current line's point at the node, then the next
                // line's point at the node. The second point is dropped if it coincides with the
                // first, and its radius goes to the point already added instead.
                PlottingPoint p1;
                IPoint2D p2;
                PlottingPoint prevP;
                if (isEndNode)
                {
                    var p = thisOffsetSeg.GetEndPoint();
                    p1 = new PlottingPoint(p.X, p.Y);

                    plotPoints.Add(p1);
                }
                else
                {
                    var p = thisOffsetSeg.GetStartPoint();
                    p1 = new PlottingPoint(p.X, p.Y);

                    plotPoints.Add(p1);
                }
                if (nextIsEndNode)
                {
                    p2 = nextOffsetSeg.GetStartPoint();
                }
                else
                {
                    p2 = nextOffsetSeg.GetEndPoint();
                }
                prevP = new PlottingPoint(p2.X, p2.Y, radiusOnNextOffsSeg);
                if (!CalculationsBasedOnProfileLibrary.IsEqualPlotPoints(p1, prevP))
                {
                    plotPoints.Add(prevP);
                }
                else
                {
                    plotPoints.Last().RadiusOfNextSegment = radiusOnNextOffsSeg;
                }
            }
            // Marked only now, so the search at the top of this call could still consider this
            // side.
            if (thisIsOnRightSide)
            {
                _rightSegmentSideVisited.Add(thisSegment);
            }
            else
            {
                _leftSegmentSideVisited.Add(thisSegment);
            }
        }

        /// <summary>
        /// Chooses the segment the outline turns onto at node. derivative is the direction of
        /// travel arriving at the node, and each candidate's direction points away from it. The
        /// angle between them, made 0 to 360 by turn direction, decides: the smallest wins when
        /// isEndNode equals thisIsOnRightSide, the largest otherwise. Returns null when the node
        /// holds one segment or every candidate side is already visited.
        /// </summary>
        private void FindNearestSegmentOnGivenSide(INode2D node, bool isEndNode, ISegment2D thisSegment, bool thisIsOnRightSide, out ISegment2D nextSegment)
        {
            nextSegment = null;
            // A node holding only this segment is a free end, and nextSegment stays null.
            if (node.Segments.Count > 1)
            {
                var minAngle = double.MaxValue;
                var maxAngle = double.MinValue;

                
                IVector2D derivative;
                // Arriving at the end node, the forward direction is sampled near the end;
                // arriving at the start node, the direction near the start is reversed.
                if (isEndNode)
                {
                    derivative = ((IParameterizedSegment2D)thisSegment).GetDerivative(0.99);
                }
                else
                {
                    derivative = ((IParameterizedSegment2D)thisSegment).GetDerivative(0.01);
                    derivative.Negate();
                }

                // Find the closest segment on the right/left side
                foreach (var nbrSeg in node.Segments)
                {
                    if(thisSegment == nbrSeg)
                    {
                        continue;
                    }

                    // We can still explore segments with a node in common that goes in the other direction, but usually not the first seg
                    var isOnRightSide = thisIsOnRightSide;
                    if ((isEndNode && IsEqualNodes(nbrSeg.EndNode, node)) ||
                        (!isEndNode && IsEqualNodes(nbrSeg.StartNode, node)))
                    {
                        isOnRightSide = !thisIsOnRightSide;
                    }
                    // A candidate already traced on that side is excluded, except the trace's
                    // start segment, which must stay reachable for the loop to close.
                    if (!isOnRightSide)
                    {
                        // It is on other side, we can still return to already processed segs, if this is not the first segment on this side yet
                        if (_leftSegmentSideVisited.Contains(nbrSeg) && _firstStartSegment != nbrSeg)
                        {
                            continue;
                        }
                    }
                    else
                    {
                        // Visiting an already visited is not allowed, if it is not the first seg we are trying to return to
                        if (_rightSegmentSideVisited.Contains(nbrSeg) && _firstStartSegment != nbrSeg)
                        {
                            continue;
                        }
                    }

                    IVector2D otherSegDerivative;
                    // A candidate that starts at the node is sampled near its start; one that ends
                    // there is sampled near its end and reversed, so both point away from the
                    // node.
                    if (IsEqualNodes(nbrSeg.StartNode, node))
                    {
                        otherSegDerivative = ((IParameterizedSegment2D)nbrSeg).GetDerivative(0.01);
                    }
                    else
                    {
                        otherSegDerivative = ((IParameterizedSegment2D)nbrSeg).GetDerivative(0.99);
                        otherSegDerivative.Negate();
                    }

                    // The angle from this X axis to the other X axis
                    var angle = Vector2D.AngleBetween(derivative, otherSegDerivative);
                    var goesClockwise = Vector2D.DoTheVectorsTurnClockwise(derivative, otherSegDerivative);
                    if (goesClockwise == false)
                    {
                        angle = 360 - angle;
                    }

                    // Which extreme wins depends on both the arrival end and the traced side, so
                    // the same junction gives different turns for the two sides.
                    var currentSegSwitchedSide = (isEndNode == thisIsOnRightSide);
                    if (currentSegSwitchedSide && angle < minAngle)
                    {
                        nextSegment = nbrSeg;
                        minAngle = angle;
                    }
                    else if (!currentSegSwitchedSide && angle > maxAngle)
                    {
                        nextSegment = nbrSeg;
                        maxAngle = angle;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the library profile for one stiffener, placed at its actual point. The profile
        /// comes from the stiffener model, after a selection retrieval if the first lookup fails.
        /// If both fail, it is built from the first profile entry's web and flange sizes. Returns
        /// null when the intersection has no stiffener model or the model has no profile entries.
        /// </summary>
        private static StiffenerProfile GetActualStiffenerProfile(Stiffener2DIntersect stiff2DObj)
        {
            var stiffenerModel = stiff2DObj.Stiffener;
            if (stiffenerModel == null)
            {
                return null;
            }

            // Actual Point
            var actPoint2d = stiff2DObj.ActualPoint;

            if (stiffenerModel.ProfilePropertyEntries.Count > 0)
            {
                // First possibility is stiff profile is part of model converted from profile library
                var stiffenerProfile = StiffenerProfileUtils.GetStiffenerProfile(stiffenerModel);
                if (stiffenerProfile == null)
                {
                    StiffenerProfileUtils.RetrieveStiffenerProfileSelection(out var _, null, stiffenerModel, false);
                    stiffenerProfile = StiffenerProfileUtils.GetStiffenerProfile(stiffenerModel);
                }
                if (stiffenerProfile == null)
                {
                    ProfileProperties profileProp = stiffenerModel.ProfilePropertyEntries[0].Properties;
                    var webThicknessInput = profileProp.WebThickness.ValueInMillimeter;
                    var webHeightInput = profileProp.WebHeight.ValueInMillimeter;
                    var flangeThicknessInput = profileProp.FlangeThickness.ValueInMillimeter;
                    var sigmaFlangeBreadthInput = profileProp.FlangeBreadth.ValueInMillimeter;

                    // Profile height is web height plus flange thickness; for example, a 300 mm
                    // web and a 15 mm flange give 315 mm.
                    stiffenerProfile = new StiffenerProfile((ProfileType)profileProp.ProfileType)
                    {
                        Dimension =
                        {
                            WebThicknessInMillimeter = webThicknessInput,
                            ProfileHeightInMillimeter = webHeightInput + flangeThicknessInput,
                            FlangeThicknessInMillimeter = flangeThicknessInput,
                            FlangeWidthInMillimeter = sigmaFlangeBreadthInput
                        }
                    };
                }

                // The 2D X and Y of the actual point become the global Y and Z of the profile
                // root.
                stiffenerProfile.StiffenerRootPointGlobalYInMeter = actPoint2d.X;
                stiffenerProfile.StiffenerRootPointGlobalZInMeter = actPoint2d.Y;

                var webPrendicularDir = stiff2DObj.WebDirection;

                // The web angle from +X is made full-circle by the Y sign check, so a web
                // direction with negative Y gets 360 minus the measured angle. The plate angle is
                // the web angle less 90; a web measured at 90 degrees gives a plate angle of 0.
                var slopeAngleInDegree = Vector2D.AngleBetween(webPrendicularDir, new Vector2D(1, 0));
                if (webPrendicularDir.Y < 0)
                {
                    slopeAngleInDegree = 360 - slopeAngleInDegree;
                }

                stiffenerProfile.PlateSlopeAngleInDegrees = slopeAngleInDegree - 90;
                stiffenerProfile.WebSlopeAngleInDegrees = slopeAngleInDegree;

                // Flange Angle.
                var flangeAngleInDegDouble = stiff2DObj.FlangeAngle();
                // A flange angle above 180 degrees mirrors the profile about its vertical axis.
                if (flangeAngleInDegDouble > 180)
                {
                    stiffenerProfile.FlipGeometryAboutVerticalAxis = true;
                }

                return stiffenerProfile;
            }
            return null;
        }

        /// <summary>
        /// Inserts into plotPoints the outlines of stiffeners sitting on thisOffsetSeg, sorted by
        /// their distance along it. A stiffener is taken when its actual point lies on the segment
        /// and it has not been inserted before. Once inserted it joins stiffenersUsed and its area
        /// is added to totalStiffenerArea, so each stiffener appears in at most one loop. Nothing
        /// is added for a null segment or when no stiffener lies on it.
        /// </summary>
        private static void AddStiffenerGeometryToOffsetSegment(List<Stiffener2DIntersect> allStiffeners, List<Stiffener2DIntersect> stiffenersUsed, ISegment2D thisOffsetSeg, bool isEndNode, bool swapDirection, ref double totalStiffenerArea, ref List<PlottingPoint> plotPoints)
        {
            var tupList = new List<Tuple<double, Stiffener2DIntersect>>();
            if (allStiffeners.Count > 0)
            {
                for (var i = 0; i < allStiffeners.Count; i++)
                {
                    var stiffObj = allStiffeners[i];
                    // Find all stiffeners that lies within the offset segment
                    if (stiffObj != null && stiffenersUsed.Contains(stiffObj) == false)
                    {
                        var actPoint2d = stiffObj.ActualPoint;
                        double absDist = 0;
                        if (thisOffsetSeg != null)
                        {
                            if (((IParameterizedSegment2D)thisOffsetSeg).IsPointOnSegment(actPoint2d, out absDist))
                            {
                                tupList.Add(new Tuple<double, Stiffener2DIntersect>(absDist, stiffObj));
                            }
                        }
                    }
                }

                if (tupList.Count > 0)
                {
                    // Radius of the offset segment the outline returns to, given to the outline
                    // point that leads back onto it.
                    var offSegRad = GetSegmentRadius(thisOffsetSeg, !isEndNode);

                    // sort the stiffener positions
                    if (!isEndNode)
                    {
                        tupList.Sort((tuple0, tuple1) => tuple0.Item1.CompareTo(tuple1.Item1));
                    }
                    else
                    {
                        tupList.Sort((tuple0, tuple1) => tuple1.Item1.CompareTo(tuple0.Item1));
                    }

                    for (var i = 0; i < tupList.Count; i++)
                    {
                        var stiffObj = tupList[i].Item2;
                        var stiffProf = GetActualStiffenerProfile(stiffObj);
                        // GetActualStiffenerProfile returns null for a stiffener without model or
                        // profile entries; such a stiffener adds no outline.
                        if (stiffProf == null)
                        {
                            continue;
                        }
                        // Called before Geometry and ResultsFromCalculation are read, after the
                        // position and angles were set.
                        stiffProf.RecalculateProperties();
                        var geometry = stiffProf.Geometry;
                        var outCircumPoints = geometry.OuterCircumferencialPoints;
                        if (outCircumPoints != null)
                        {
                            // Reversed order: each point takes the negated radius stored on the
                            // point before it, because that arc is now walked the other way, and
                            // point 0, added last, gets the offset radius. With three points:
                            // point 2 gets −r1, point 1 gets −r0 and point 0 gets offSegRad.
                            if (swapDirection)
                            {
                                for (var i2 = geometry.NumberOfOuterPoints - 1; i2 >= 0; i2--)
                                {
                                    double radiusOnNextSeg = offSegRad;
                                    if (i2 > 0)
                                    {
                                        radiusOnNextSeg = -outCircumPoints[i2 - 1].RadiusOfNextSegment;
                                    }
                                    var plottingPoint = new PlottingPoint(outCircumPoints[i2].PosX, outCircumPoints[i2].PosY, radiusOnNextSeg);
                                    plottingPoint.PosX += geometry.TranslationDistance.PosX;
                                    plottingPoint.PosY += geometry.TranslationDistance.PosY;
                                    plotPoints.Add(plottingPoint);
                                }
                            }
                            else
                            {
                                // Writes into the profile's own outline array, so its last point
                                // carries the radius of the offset segment that follows.
                                outCircumPoints[geometry.NumberOfOuterPoints - 1].RadiusOfNextSegment = offSegRad;
                                for (var i2 = 0; i2 < geometry.NumberOfOuterPoints; i2++)
                                {
                                    var plottingPoint = new PlottingPoint(outCircumPoints[i2].PosX, outCircumPoints[i2].PosY, outCircumPoints[i2].RadiusOfNextSegment);
                                    plottingPoint.PosX += geometry.TranslationDistance.PosX;
                                    plottingPoint.PosY += geometry.TranslationDistance.PosY;
                                    plotPoints.Add(plottingPoint);
                                }
                            }
                            // Marked used only when it had an outline; a stiffener without one
                            // remains a candidate on later offset lines.
                            stiffenersUsed.Add(stiffObj);
                            totalStiffenerArea += stiffProf.ResultsFromCalculation.CrossSectionAreaInSquareMeter;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Zeroes every accumulated total before a new calculation. A SumCrossArea03 of zero also
        /// makes the first AddToPlateAndStiffResults seed the centre and extents. StVenantsMod12 is
        /// not reset here but is overwritten by each add.
        /// </summary>
        private static void ClearPlateAndStiffResults(ref Nv5012PlateAndAreaResults plateAndAreaResults)
        {
            plateAndAreaResults.SumPlateArea01 = 0;
            plateAndAreaResults.SumStiffArea02 = 0;
            plateAndAreaResults.SumCrossArea03 = 0;
            plateAndAreaResults.VerticalCogY04 = 0;
            plateAndAreaResults.HorisontCogX05 = 0;
            plateAndAreaResults.InertiaIxxNa06 = 0;
            plateAndAreaResults.InertiaIyyNa07 = 0;
            plateAndAreaResults.InertiaIxyNa08 = 0;
            plateAndAreaResults.StaticMoment09 = 0;
            plateAndAreaResults.InertiaOnMom10 = 0;
            plateAndAreaResults.GyrationRadi11 = 0;
            plateAndAreaResults.AnglePriAxis13 = 0;
            plateAndAreaResults.Inertia1Prim14 = 0;
            plateAndAreaResults.Inertia2Prim15 = 0;
            plateAndAreaResults.VerShearArea16 = 0;
            plateAndAreaResults.HorShearArea17 = 0;
            plateAndAreaResults.SecModulMinY18 = 0;
            plateAndAreaResults.SecModulMaxY19 = 0;
            plateAndAreaResults.SecModulMinX20 = 0;
            plateAndAreaResults.SecModulMaxX21 = 0;
            plateAndAreaResults.MinimumCoorY22 = 0;
            plateAndAreaResults.MaximumCoorY23 = 0;
            plateAndAreaResults.MinimumCoorX24 = 0;
            plateAndAreaResults.MaximumCoorX25 = 0;
        }

        /// <summary>
        /// Merges one profile into the running totals. Areas and shear areas go from m² to cm² by
        /// 10000 and inertias from m⁴ to cm⁴ by 100000000, while centre and extents stay in
        /// millimetres. The centroid shifts by the new area's share of the offset. The
        /// parallel-axis term equals A_new × A_old / A_total × d². Principal values, angle,
        /// gyration radius and section moduli are recomputed from the updated totals on each call.
        /// </summary>
        private static void AddToPlateAndStiffResults(PropertiesForHeavyCalculations profRes, double stiffenerArea, double averageEnclosedArea, double sumBxT3, double sumSDivT, ref Nv5012PlateAndAreaResults plateAndAreaResults)
        {
            // First profile after a clear: its centre becomes the reference point, and the extents
            // start at opposite extremes so the first Min and Max below take this profile's
            // bounds.
            if (plateAndAreaResults.SumCrossArea03 <= 0)
            {
                plateAndAreaResults.VerticalCogY04 = profRes.GravityCentreZInMillimeter;
                plateAndAreaResults.HorisontCogX05 = profRes.GravityCentreYInMillimeter;
                plateAndAreaResults.MinimumCoorY22 = double.MaxValue;
                plateAndAreaResults.MaximumCoorY23 = double.MinValue;
                plateAndAreaResults.MinimumCoorX24 = double.MaxValue;
                plateAndAreaResults.MaximumCoorX25 = double.MinValue;
            }
            plateAndAreaResults.SumPlateArea01 += (profRes.CrossSectionAreaInSquareMeter - stiffenerArea) * 10000;
            plateAndAreaResults.SumStiffArea02 += stiffenerArea * 10000;
            plateAndAreaResults.SumCrossArea03 += profRes.CrossSectionAreaInSquareMeter * 10000;

            // Offsets are measured from the centre before this profile moved it. Example: 100 cm²
            // at Z = 0 plus 50 cm² at Z = 300 mm gives a total of 150 and a new Z of 0 + 50 × 300
            // / 150 = 100 mm.
            var localZ = profRes.GravityCentreZInMillimeter - plateAndAreaResults.VerticalCogY04;
            var localY = profRes.GravityCentreYInMillimeter - plateAndAreaResults.HorisontCogX05;
            var globalZ = plateAndAreaResults.VerticalCogY04 + profRes.CrossSectionAreaInSquareMeter * 10000 * localZ / plateAndAreaResults.SumCrossArea03;
            var globalY = plateAndAreaResults.HorisontCogX05 + profRes.CrossSectionAreaInSquareMeter * 10000 * localY / plateAndAreaResults.SumCrossArea03;
            plateAndAreaResults.VerticalCogY04 = globalZ;
            plateAndAreaResults.HorisontCogX05 = globalY;

            // The parallel-axis term uses the offset from the current centre before it was moved,
            // weighted by the share of the total area that was already present.
            var presentAreaShare = (plateAndAreaResults.SumCrossArea03 - profRes.CrossSectionAreaInSquareMeter * 10000) / plateAndAreaResults.SumCrossArea03;
            // Continuing the example: 0.005 m² × 300² mm² × 100 × (100 / 150) = 30000 cm⁴ is added
            // on top of the profile's own inertia.
            plateAndAreaResults.InertiaIxxNa06 += profRes.IyyGlobalAxisInMeter4 * 100000000 + profRes.CrossSectionAreaInSquareMeter * localZ * localZ * 100 * presentAreaShare;
            plateAndAreaResults.InertiaIyyNa07 += profRes.IzzGlobalAxisInMeter4 * 100000000 + profRes.CrossSectionAreaInSquareMeter * localY * localY * 100 * presentAreaShare;
            plateAndAreaResults.InertiaIxyNa08 += profRes.IyzGlobalAxisInMeter4 * 100000000 + profRes.CrossSectionAreaInSquareMeter * localY * localZ * 100 * presentAreaShare;
            plateAndAreaResults.StaticMoment09 += profRes.StaticMomentAtNeutralAxisYInMeter3 * 1000000;
            	
            // Use extrapolation model for Torsional stiffness if averageEnclosedArea > 0
            plateAndAreaResults.StVenantsMod12 = sumBxT3 / 3.0 / 10000.0;
            // With an enclosed area and a positive sumSDivT, 4A² / Σ(s/t) replaces the
            // open-section value Σbt³/3, which is divided by 10000 from mm⁴ to cm⁴. In both cases
            // the value is assigned, not summed, so the last add decides it.
            if (averageEnclosedArea > 0 && sumSDivT > 0 )
            {
                plateAndAreaResults.StVenantsMod12 = 4 * averageEnclosedArea * averageEnclosedArea / sumSDivT * 100000000;
            }

            // Principal inertias are centre ± radius of Mohr's circle: for Ixx = 300, Iyy = 100
            // and Ixy = 0, a = 200 and b = 100, giving 300 and 100.
            var a = (plateAndAreaResults.InertiaIxxNa06 + plateAndAreaResults.InertiaIyyNa07) / 2;
            var b = Math.Sqrt(Math.Pow((plateAndAreaResults.InertiaIxxNa06 - plateAndAreaResults.InertiaIyyNa07) / 2, 2) + Math.Pow(plateAndAreaResults.InertiaIxyNa08, 2));
            plateAndAreaResults.Inertia1Prim14 = a + b;
            plateAndAreaResults.Inertia2Prim15 = a - b;

            // Product inertias below 0.001 in magnitude are treated as zero, giving a principal
            // axis angle of zero.
            if (Math.Abs(plateAndAreaResults.InertiaIxyNa08) < 0.001)
            {
                plateAndAreaResults.AnglePriAxis13 = 0;
            }
            else
            {
                // If Ixx equals Iyy while Ixy is not near zero, the quotient is infinite and
                // Math.Atan gives ±π/2, so the angle becomes ±45 degrees.
                var secDeg = -2 * plateAndAreaResults.InertiaIxyNa08 / (plateAndAreaResults.InertiaIxxNa06 - plateAndAreaResults.InertiaIyyNa07);
                plateAndAreaResults.AnglePriAxis13 = Math.Atan(secDeg) / 2 * 180 / Math.PI;
            }

            // Shear areas simply add across profiles, converted to square centimetres.
            plateAndAreaResults.VerShearArea16 += profRes.ShearAreaZInMeter2 * 10000;
            plateAndAreaResults.HorShearArea17 += profRes.ShearAreaYInMeter2 * 10000;

            plateAndAreaResults.GyrationRadi11 = Math.Sqrt(Math.Min(plateAndAreaResults.Inertia1Prim14, plateAndAreaResults.Inertia2Prim15) / plateAndAreaResults.SumCrossArea03) * 10; // values in millimeter (not cm)

            // Extents are each profile's local bounds shifted by its global centre, in
            // millimetres; profile Z feeds the result's Y extents and profile Y the X extents.
            plateAndAreaResults.MinimumCoorY22 = Math.Min(plateAndAreaResults.MinimumCoorY22, profRes.CoordinateBottomZInMillimeter + profRes.GravityCentreGlobalAxisZInMillimeter);
            plateAndAreaResults.MaximumCoorY23 = Math.Max(plateAndAreaResults.MaximumCoorY23, profRes.CoordinateTopZInMillimeter + profRes.GravityCentreGlobalAxisZInMillimeter);
            plateAndAreaResults.MinimumCoorX24 = Math.Min(plateAndAreaResults.MinimumCoorX24, Math.Min(profRes.CoordinateBottomLeftYInMillimeter, profRes.CoordinateTopLeftYInMillimeter) + profRes.GravityCentreGlobalAxisYInMillimeter);
            plateAndAreaResults.MaximumCoorX25 = Math.Max(plateAndAreaResults.MaximumCoorX25, Math.Max(profRes.CoordinateBottomRightYInMillimeter, profRes.CoordinateTopRightYInMillimeter) + profRes.GravityCentreGlobalAxisYInMillimeter);

            // Each modulus divides the inertia by the signed distance from the centre to that
            // extreme, so the value at a minimum below or left of the centre is negative.
            plateAndAreaResults.SecModulMinY18 = plateAndAreaResults.InertiaIxxNa06 / (plateAndAreaResults.MinimumCoorY22 - plateAndAreaResults.VerticalCogY04) * 10; // Values not in cm.
            plateAndAreaResults.SecModulMaxY19 = plateAndAreaResults.InertiaIxxNa06 / (plateAndAreaResults.MaximumCoorY23 - plateAndAreaResults.VerticalCogY04) * 10; // Values not in cm.

            plateAndAreaResults.SecModulMinX20 = plateAndAreaResults.InertiaIyyNa07 / (plateAndAreaResults.MinimumCoorX24 - plateAndAreaResults.HorisontCogX05) * 10; // Values not in cm.
            plateAndAreaResults.SecModulMaxX21 = plateAndAreaResults.InertiaIyyNa07 / (plateAndAreaResults.MaximumCoorX25 - plateAndAreaResults.HorisontCogX05) * 10; // Values not in cm.
        }

        /// <summary>
        /// Removes an inner loop's profile from totals built by AddToPlateAndStiffResults. Area and
        /// shear areas are subtracted, the centre moves away from the inner centre, and the inner
        /// inertia plus a parallel-axis term are taken off. Principal values, gyration radius and
        /// moduli are then recomputed. Extents keep their earlier values, and StaticMoment09 and
        /// InertiaOnMom10 are set to NaN rather than recomputed.
        /// </summary>
        private static void SubtractInnerPlateAndStiffResults(PropertiesForHeavyCalculations innerProfRes, ref Nv5012PlateAndAreaResults plateAndAreaResults)
        {
            // Captures the total before the subtraction below, divided by 10000; the centre shift
            // and totalAreaShare both depend on this earlier value, so it must be read first.
            var innerAreaSquaredCm = plateAndAreaResults.SumCrossArea03 / 10000;
            plateAndAreaResults.SumCrossArea03 -= innerProfRes.CrossSectionAreaInSquareMeter * 10000;
            plateAndAreaResults.VerShearArea16 -= innerProfRes.ShearAreaZInMeter2 * 10000;
            plateAndAreaResults.HorShearArea17 -= innerProfRes.ShearAreaYInMeter2 * 10000;

            // Offsets point from the inner centre towards the current centre, so the new centre
            // lies further from the removed loop.
            var localZ = plateAndAreaResults.VerticalCogY04 - innerProfRes.GravityCentreZInMillimeter;
            var localY = plateAndAreaResults.HorisontCogX05 - innerProfRes.GravityCentreYInMillimeter;

            var globalZ = (plateAndAreaResults.VerticalCogY04 + innerProfRes.CrossSectionAreaInSquareMeter * localZ / (innerAreaSquaredCm - innerProfRes.CrossSectionAreaInSquareMeter)) / 1000;
            var globalY = (plateAndAreaResults.HorisontCogX05 + innerProfRes.CrossSectionAreaInSquareMeter * localY / (innerAreaSquaredCm - innerProfRes.CrossSectionAreaInSquareMeter)) / 1000;

            plateAndAreaResults.VerticalCogY04 = globalZ * 1000;
            plateAndAreaResults.HorisontCogX05 = globalY * 1000;

            // The parallel-axis term pairs each inertia with the offset across its axis and is
            // scaled by the total area over the remaining area for the shift of the remaining part.
            var totalAreaShare = innerAreaSquaredCm / (innerAreaSquaredCm - innerProfRes.CrossSectionAreaInSquareMeter);
            var newInertiaIyyNa06 = plateAndAreaResults.InertiaIxxNa06 / 100000000 - ( innerProfRes.IyyGlobalAxisInMeter4 + innerProfRes.CrossSectionAreaInSquareMeter * localZ * localZ / 1000000 * totalAreaShare);
            var newInertiaIzzNa07 = plateAndAreaResults.InertiaIyyNa07 / 100000000 - ( innerProfRes.IzzGlobalAxisInMeter4 + innerProfRes.CrossSectionAreaInSquareMeter * localY * localY / 1000000 * totalAreaShare);
            var newInertiaIyzNa08 = plateAndAreaResults.InertiaIxyNa08 / 100000000 - ( innerProfRes.IyzGlobalAxisInMeter4 + innerProfRes.CrossSectionAreaInSquareMeter * localY * localZ / 1000000 * totalAreaShare);

            plateAndAreaResults.InertiaIxxNa06 = newInertiaIyyNa06 * 100000000;
            plateAndAreaResults.InertiaIyyNa07 = newInertiaIzzNa07 * 100000000;
            plateAndAreaResults.InertiaIxyNa08 = newInertiaIyzNa08 * 100000000;

            // Same principal-axis steps as in AddToPlateAndStiffResults, applied to the reduced
            // inertias.
            var a = (plateAndAreaResults.InertiaIxxNa06 + plateAndAreaResults.InertiaIyyNa07) / 2;
            var b = Math.Sqrt(Math.Pow((plateAndAreaResults.InertiaIxxNa06 - plateAndAreaResults.InertiaIyyNa07) / 2, 2) + Math.Pow(plateAndAreaResults.InertiaIxyNa08, 2));
            plateAndAreaResults.Inertia1Prim14 = a + b;
            plateAndAreaResults.Inertia2Prim15 = a - b;

            if (Math.Abs(plateAndAreaResults.InertiaIxyNa08) < 0.001)
            {
                plateAndAreaResults.AnglePriAxis13 = 0;
            }
            else
            {
                var secDeg = -2 * plateAndAreaResults.InertiaIxyNa08 / (plateAndAreaResults.InertiaIxxNa06 - plateAndAreaResults.InertiaIyyNa07);
                plateAndAreaResults.AnglePriAxis13 = Math.Atan(secDeg) / 2 * 180 / Math.PI;
            }

            // Uses the reduced area, so it must follow the area subtraction at the top of the
            // method.
            plateAndAreaResults.GyrationRadi11 = Math.Sqrt(Math.Min(plateAndAreaResults.Inertia1Prim14, plateAndAreaResults.Inertia2Prim15) / plateAndAreaResults.SumCrossArea03) * 10; // values in millimeter (not cm)
            
            plateAndAreaResults.SecModulMinY18 = newInertiaIyyNa06 / (plateAndAreaResults.MinimumCoorY22 - plateAndAreaResults.VerticalCogY04) * 1000000000; // Values not in cm.
            plateAndAreaResults.SecModulMaxY19 = newInertiaIyyNa06 / (plateAndAreaResults.MaximumCoorY23 - plateAndAreaResults.VerticalCogY04) * 1000000000; // Values not in cm.

            plateAndAreaResults.SecModulMinX20 = newInertiaIzzNa07 / (plateAndAreaResults.MinimumCoorX24 - plateAndAreaResults.HorisontCogX05) * 1000000000; // Values not in cm.
            plateAndAreaResults.SecModulMaxX21 = newInertiaIzzNa07 / (plateAndAreaResults.MaximumCoorX25 - plateAndAreaResults.HorisontCogX05) * 1000000000; // Values not in cm.

            plateAndAreaResults.StaticMoment09 = double.NaN;
            plateAndAreaResults.InertiaOnMom10 = double.NaN;
        }

        /// <summary>
        /// Splits the total cross area after all loops are merged. The stiffener area in cm² is
        /// taken as given and the plate area is the remainder, replacing what the adds accumulated
        /// in the two area fields.
        /// </summary>
        private static void FinalUpdateOfPlateAndStiffResults(double stiffenerArea, ref Nv5012PlateAndAreaResults plateAndAreaResults)
        {
            plateAndAreaResults.SumPlateArea01 = plateAndAreaResults.SumCrossArea03 - stiffenerArea;
            plateAndAreaResults.SumStiffArea02 = stiffenerArea;
        }

        /// <summary>
        /// Links segments through shared nodes and stores each segment's side offsets. Nodes are
        /// matched by position, not identity. A new node at the position of an earlier one receives
        /// that node's segments, and the earlier node receives the current segment, so coincident
        /// nodes list each other's segments. Each segment may occur only once across all plates and
        /// calls, because Dictionary.Add throws ArgumentException for a repeated key.
        /// </summary>
        private void PrepareNodesSegmentsAndOffsetRelations(ref Intersection2D interSection2D)
        {
            var nodes = new List<INode2D>();
            foreach (var panel in interSection2D.Panels)
            {
                foreach (var intersectingObj in panel.Plates)
                {
                    var plate2DObj = intersectingObj as Plate2DIntersect;
                    if (plate2DObj != null)
                    {

                        // Thickness is in millimetres and the offsets below are in metres. Centre
                        // puts half on each side, MouldedLeft all on the left, and any other side
                        // all on the right; 12 mm centred gives 0.006 on each side.
                        double thickness = plate2DObj.Plate.T.ValueInMillimeter;

                        double leftOffset;
                        double rightOffset;

                        var materialSide = plate2DObj.MaterialSide;
                        if (materialSide == EnumMaterialSides2D.Centre)
                        {
                            leftOffset = thickness / 2000;
                            rightOffset = thickness / 2000;
                        }
                        else if (materialSide == EnumMaterialSides2D.MouldedLeft)
                        {
                            leftOffset = thickness / 1000;
                            rightOffset = 0;
                        }
                        else
                        {
                            leftOffset = 0;
                            rightOffset = thickness / 1000;
                        }

                        foreach (var segment in plate2DObj.Segments)
                        {
                            // Add Segments to Nodes
                            var startNode = segment.StartNode;
                            var endNode = segment.EndNode;

                            // A segment without nodes gets them from its Bézier pieces: P0 of the
                            // first piece and P3 of the last.
                            if (startNode == null && segment.BezierSegments.Count > 0)
                            {
                                // Set the stupid nodes, they are missing so far
                                startNode = new Node2D(segment.BezierSegments[0].P0 as Point2D);
                                segment.StartNode = startNode;
                            }
                            if (endNode == null && segment.BezierSegments.Count > 0)
                            {
                                // Set the stupid nodes, they are missing so far
                                endNode = new Node2D(segment.BezierSegments[segment.BezierSegments.Count - 1].P3 as Point2D);
                                segment.EndNode = endNode;
                            }

                            // A node object already registered is skipped; otherwise every
                            // coincident node is cross-linked before the new one is added.
                            if (nodes.Contains(startNode) == false)
                            {
                                foreach (var existNode in nodes)
                                {
                                    if (IsEqualNodes(existNode, startNode))
                                    {
                                        foreach (var nodeSeg in existNode.Segments)
                                        {
                                            if (startNode != null)
                                            {
                                                startNode.AddSegment(nodeSeg);
                                            }
                                        }
                                        existNode.AddSegment(segment);
                                    }
                                }
                                nodes.Add(startNode);
                            }
                            if (nodes.Contains(endNode) == false)
                            {
                                foreach (var existNode in nodes)
                                {
                                    if (IsEqualNodes(existNode, endNode))
                                    {
                                        foreach (var nodeSeg in existNode.Segments)
                                        {
                                            if (endNode != null)
                                            {
                                                endNode.AddSegment(nodeSeg);
                                            }
                                        }
                                        existNode.AddSegment(segment);
                                    }
                                }
                                nodes.Add(endNode);
                            }

                            // Add offsets
                            _leftSideOffsetDictionary.Add(segment, leftOffset);
                            _rightSideOffsetDictionary.Add(segment, rightOffset);
                            // The segment enters its own nodes' lists only here, after the
                            // cross-linking, and at most once.
                            if (segment.StartNode.Segments.Contains(segment) == false)
                            {
                                segment.StartNode.Segments.Add(segment);
                            }
                            if (segment.EndNode.Segments.Contains(segment) == false)
                            {
                                segment.EndNode.Segments.Add(segment);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Position match within 0.0001 on each coordinate separately, a square window rather than
        /// a distance; (1.0, 2.0) and (1.00008, 1.99995) match.
        /// </summary>
        private bool IsEqualNodes(INode2D node1, INode2D node2)
        {
            // tolerance
            double densityTolerance = 0.0001;
            if (Math.Abs(node1.Point.X - node2.Point.X) <= densityTolerance
                && Math.Abs(node1.Point.Y - node2.Point.Y) <= densityTolerance)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Intersects the infinite lines through each segment's node points, so a curved segment
        /// counts as its chord. Each line is written as v·x + h·y = c with v = dy and h = −dx, and
        /// solved by Cramer's rule. A determinant within 1e-8 of zero means parallel lines and
        /// returns false. Example: (0,0)–(1,0) and (0.5,−1)–(0.5,1) give det = 2 and the point
        /// (0.5, 0).
        /// </summary>
        private bool FindIntersection2D(ISegment2D segment1, ISegment2D segment2, out PlottingPoint xPnt)
        {
            xPnt = null;

            IPoint2D startLeft = segment1.StartNode.Point;
            IPoint2D endLeft = segment1.EndNode.Point;
            IPoint2D startRight = segment2.StartNode.Point;
            IPoint2D endRightp = segment2.EndNode.Point;

            var dline1v = endLeft.Y - startLeft.Y;
            var dline1h = startLeft.X - endLeft.X;
            var dline1c = dline1v * startLeft.X + dline1h * startLeft.Y;
            var dline2v = endRightp.Y - startRight.Y;
            var dline2h = startRight.X - endRightp.X;
            var dline2c = dline2v * startRight.X + dline2h * startRight.Y;

            var det = dline1v * dline2h - dline2v * dline1h;

            if (Math.Abs(det) <= 0.00000001)
            {
                return false;
            }
            else
            {
                var x = (dline2h * dline1c - dline1h * dline2c) / det;
                var z = (dline1v * dline2c - dline2v * dline1c) / det;
                xPnt = new PlottingPoint(x, z);

                return true;
            }
        }

        /// <summary>
        /// Uses the stored radius. When that is zero and the curve has more than four Bézier
        /// pieces, it fits a circle through the start point, the first control point of the third
        /// piece and the end point. A zero radius with four pieces or fewer stays 0.
        /// </summary>
        private static double GetSegmentRadius(ISegment2D segment, bool goingBackwards)
        {
            var rad = segment.RadiusInMeter;
            if (Math.Abs(rad) <= 0 && segment.BezierSegments != null && segment.BezierSegments.Count > 4)
            {
                // Calculate radius based on the segment
                var mid = segment.BezierSegments[2];
                rad = FindRadiusFrom3PointsOnCircle(segment.GetStartPoint(), mid.P0, segment.GetEndPoint(), goingBackwards);
            }

            return rad;
        }

        /// <summary>
        /// Circumcircle radius from the circle equation x² + y² + 2gx + 2fy + c = 0: frac1 and
        /// frac2 give f and g, aa gives c, and the radius is √(g² + f² − c), rounded to five
        /// decimals. The sign is negative for a clockwise arc walked backwards or a
        /// counter-clockwise arc walked forwards. Example: (1,0), (0,1), (−1,0) give radius 1,
        /// counter-clockwise, so −1 with goingBackwards false. Collinear points make the
        /// denominators zero, so no finite radius results.
        /// </summary>
        private static double FindRadiusFrom3PointsOnCircle(IPoint2D p1, IPoint2D p2, IPoint2D p3, bool goingBackwards)
        {
            var x1 = p1.X;
            var y1 = p1.Y;
            var x2 = p2.X;
            var y2 = p2.Y;
            var x3 = p3.X;
            var y3 = p3.Y;

            // Lets calc
            var a = x1 - x2;
            var b = x1 - x3;
            var c = y1 - y2;
            var d = y1 - y3;
            var e = y3 - y1;
            var f = y2 - y1;
            var g = x3 - x1;
            var h = x2 - x1;

            var i = x1 * x1 - x3 * x3;
            var j = y1 * y1 - y3 * y3;
            var k = x2 * x2 - x1 * x1;
            var l = y2 * y2 - y1 * y1;

            var frac1 = (i * a + j * a + k * b + l * b) / (2.0 * (e * a - f * b));
            var frac2 = (i * c + j * c + k * d + l * d) / (2.0 * (g * c - h * d));

            var aa = -x1 * x1 - y1 * y1 - 2.0 * frac2 * x1 - 2.0 * frac1 * y1;

            var n = -frac2;
            var m = -frac1;
            var radAbs = Math.Round(Math.Sqrt(n * n + m * m - aa), 5);

            if (IsClockwise(p1, p2, p3) && goingBackwards)
            {
                radAbs = -radAbs;
            }
            else if (!IsClockwise(p1, p2, p3) && goingBackwards == false)
            {
                radAbs = -radAbs;
            }

            return radAbs;
        }

        /// <summary>
        /// Turn from p1→p2 to p2→p3: a negative cross product counts as clockwise, and collinear
        /// points as not clockwise.
        /// </summary>
        private static bool IsClockwise(IPoint2D p1, IPoint2D p2, IPoint2D p3)
        {
            var vector21 = new Vector2D(p2.X - p1.X, p2.Y - p1.Y);
            var vector32 = new Vector2D(p3.X - p2.X, p3.Y - p2.Y);
            return CrossProductZ(vector21, vector32) < 0;
        }

        /// <summary>
        /// Z component of the 2D cross product: positive when vector2 turns counter-clockwise from
        /// vector1 with Y pointing up; for (−1,1) and (−1,−1) it is 2.
        /// </summary>
        private static double CrossProductZ(Vector2D vector1, Vector2D vector2)
        {
            return (vector1.X * vector2.Y) - (vector1.Y * vector2.X);
        }
    }
}
