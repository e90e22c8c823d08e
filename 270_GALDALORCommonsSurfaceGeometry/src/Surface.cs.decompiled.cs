/*
 * Resolves a new split curve against curves already on the surface that it overlaps, deciding for
 * each overlap whether to keep the existing curve, replace it, or split one or both curves.
 * EvaluateSplitCurve finds the overlapping curves and keeps a working list of the new curve's
 * pieces. Each overlap consumes that list and refills it with the pieces still unresolved, calling
 * RemoveCurve and AddCurve and cross-linking intersection references as it goes. Pieces left at
 * the end are added as they are. UpdateExistingCurveOverlapsAfterSplit keeps later overlap records
 * pointing at the right piece once an existing curve is cut. InsertOldAndNewCurvesInList gathers,
 * per removed curve reference, the curves that took its place.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Xml.Serialization;
using System.Xml.XPath;
using GALDALOR.Commons.Mathematics;
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using log4net;

namespace GALDALOR.Commons.SurfaceGeometry;

public partial class Surface : ISurface
{
	/// <summary>
	/// Keeps one entry per old curve reference, matched with ==, so repeated calls for the same
	/// curve merge into a single record. The optional splitCurve is appended as a tuple with a null
	/// second item, but only if no tuple already has it as Item1.
	/// </summary>
	private static void InsertOldAndNewCurvesInList(List<SurfaceEvaluateSplit_CurvesAddedAndRemoved> curvesAddedAndRemoved, CurveReference oldCurve, List<Tuple<Curve, Curve>> curvesOnIntersection, List<Tuple<Curve, Curve>> otherSplitCurves, Curve splitCurve = null)
	{
		SurfaceEvaluateSplit_CurvesAddedAndRemoved surfaceEvaluateSplit_CurvesAddedAndRemoved = curvesAddedAndRemoved.FirstOrDefault((SurfaceEvaluateSplit_CurvesAddedAndRemoved c) => c.ManipulatedCurve == oldCurve);
		if (surfaceEvaluateSplit_CurvesAddedAndRemoved != null)
		{
			surfaceEvaluateSplit_CurvesAddedAndRemoved.SplitCurvesOnNewCurve.AddRange(curvesOnIntersection);
			if (otherSplitCurves != null)
			{
				surfaceEvaluateSplit_CurvesAddedAndRemoved.SplitCurvesOnRemovedCurve.AddRange(otherSplitCurves);
			}
			if (splitCurve != null && !surfaceEvaluateSplit_CurvesAddedAndRemoved.SplitCurvesOnNewCurve.Exists((Tuple<Curve, Curve> t) => t.Item1 == splitCurve))
			{
				surfaceEvaluateSplit_CurvesAddedAndRemoved.SplitCurvesOnNewCurve.Add(new Tuple<Curve, Curve>(splitCurve, null));
			}
		}
		else
		{
			// The new entry gets a copy of curvesOnIntersection made with ToList. otherSplitCurves
			// is passed on as given and may be null.
			SurfaceEvaluateSplit_CurvesAddedAndRemoved surfaceEvaluateSplit_CurvesAddedAndRemoved2 = new SurfaceEvaluateSplit_CurvesAddedAndRemoved(oldCurve, curvesOnIntersection.ToList(), otherSplitCurves);
			curvesAddedAndRemoved.Add(surfaceEvaluateSplit_CurvesAddedAndRemoved2);
			if (splitCurve != null && !surfaceEvaluateSplit_CurvesAddedAndRemoved2.SplitCurvesOnNewCurve.Exists((Tuple<Curve, Curve> t) => t.Item1 == splitCurve))
			{
				surfaceEvaluateSplit_CurvesAddedAndRemoved2.SplitCurvesOnNewCurve.Add(new Tuple<Curve, Curve>(splitCurve, null));
			}
		}
	}

	/// <summary>
	/// Returns the curves that stand for the split curve on the surface after evaluation; the
	/// result is empty when nothing is added. intersectionCurveOk becomes true once a piece of the
	/// new curve is matched with, or lies within, an existing curve. affectedExistingCurves gathers
	/// the references of existing curves that were removed or kept in its place. otherSplitCurves
	/// gathers leftover pieces of cut existing curves and, in the keep-existing case, the split
	/// curve itself.
	/// </summary>
	private List<Curve> EvaluateSplitCurve(Tuple<Curve, bool> splitCurveTuple, Dictionary<Curve, List<Curve>> oldCurvesAlongIntersections, HashSet<Curve> otherSplitCurvesInSameProcess, out List<Curve> otherSplitCurves, out bool intersectionCurveOk, out List<CurveReference> affectedExistingCurves, EvaluateSurfaceSplitOptions options)
	{
		intersectionCurveOk = false;
		otherSplitCurves = null;
		// The search is tolerant if the tuple's flag or options.AlwaysTolerant is set. The last
		// argument tells it that other split curves from the same process are already on the
		// surface.
		List<Surface.OverlappingCurve> overlappingCurves = FindExistingCurvesAlongCurve(splitCurveTuple.Item1, out var overlapAdjusted, splitCurveTuple.Item2 || options.AlwaysTolerant, options.TolerantFreeEdgeCurvesAlongBorderHandling, options.ToleranceSplittingOverlappingCurves, options.FindExistingCurvesUsingIntersectionEntriesOnly, otherSplitCurvesInSameProcess.Count > 0);
		// The wider overlap tolerance is used only when the search reports that it adjusted an
		// overlap. Otherwise the plain snap tolerance applies, and tolerant is true only if the
		// chosen value reaches SnapTolerant.
		double tolerance = (overlapAdjusted ? options.ToleranceSplittingOverlappingCurves : Tolerance.Snap);
		bool tolerant = tolerance >= Tolerance.SnapTolerant;
		bool tolerantBorderHandling = overlapAdjusted && options.TolerantFreeEdgeCurvesAlongBorderHandling;
		// End-to-end connections are only adjusted in tolerant mode, and only when there are at
		// least two overlapping curves to connect.
		if (tolerant && overlappingCurves.Count > 1)
		{
			AdjustEndToEndConnectionsInOverlappingCurves(overlappingCurves, tolerance);
		}
		affectedExistingCurves = new List<CurveReference>();
		// With no overlap the whole curve is added, unless AddOnlyIfOverlapping is set, in which
		// case the result is empty. It is then linked to every key and every value of the
		// old-curve dictionary.
		if (overlappingCurves.Count == 0)
		{
			if (options.AddOnlyIfOverlapping)
			{
				return new List<Curve>();
			}
			AddCurve(splitCurveTuple.Item1, options.FindIntersections, addToBoundary: false, null, options.ModifyExistingCurvesOption, options.ModifySplitCurvesOption, tolerance);
			foreach (KeyValuePair<Curve, List<Curve>> oldCurvesAlongIntersection in oldCurvesAlongIntersections)
			{
				AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(oldCurvesAlongIntersection.Key, splitCurveTuple.Item1);
				foreach (Curve oldCurve in oldCurvesAlongIntersection.Value)
				{
					AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(oldCurve, splitCurveTuple.Item1);
				}
			}
			return ReturnEvaluatedSplitCurve(splitCurveTuple.Item1);
		}
		// If an overlapped curve is itself a split curve of this process and new curves may not be
		// split, nothing is added. References are only linked in both directions, and the result
		// is empty.
		bool anyOverlapIsOtherSplitCurve = overlappingCurves.Any((Surface.OverlappingCurve ec) => otherSplitCurvesInSameProcess.Contains(ec.CurveRef.Curve));
		if (anyOverlapIsOtherSplitCurve && !options.AllowSplittingOfNewCurve)
		{
			foreach (Surface.OverlappingCurve existingCurve in overlappingCurves)
			{
				AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(splitCurveTuple.Item1, existingCurve.Curve);
				AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(existingCurve.Curve, splitCurveTuple.Item1);
				AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess_IfExisting(oldCurvesAlongIntersections, existingCurve, splitCurveTuple.Item1);
			}
			return new List<Curve>();
		}
		// Working list of pieces of the new curve still to resolve; it starts with the whole
		// curve. Each overlap takes a snapshot and clears the list, so a piece that is not put
		// back drops out of evaluation.
		List<Curve> alreadySplitAsLongEvaluationLoops = new List<Curve> { splitCurveTuple.Item1 };
		List<Curve> evaluatedCurves = new List<Curve>();
		foreach (Surface.OverlappingCurve overlappingCurve in overlappingCurves)
		{
			foreach (Surface.OverlapInfo overlap in overlappingCurve.Overlaps)
			{
				// The snapshot is needed because the loop body removes from and adds to the
				// working list while iterating.
				List<Curve> curvesToEvaluate = alreadySplitAsLongEvaluationLoops.ToList();
				alreadySplitAsLongEvaluationLoops.Clear();
				bool breakingOutOfCurveToEvaluateLoop = false;
				// Fast path for an existing curve with a single overlap. A piece whose two ends
				// sit on the existing curve's ends, and whose overlap interval (if defined) spans
				// the whole existing curve, counts as the same curve.
				if (overlappingCurve.Overlaps.Count == 1)
				{
					foreach (Curve candidate in curvesToEvaluate)
					{
						Point3D candidateStart = candidate.CurvePoints[0].Point3D;
						Point3D candidateEnd = candidate.CurvePoints[candidate.CurvePoints.Count - 1].Point3D;
						if (!overlap.Curve.ArePointsOnCurveStartAndEnd(candidateStart, candidateEnd, tolerance, tolerant))
						{
							continue;
						}
						bool intervalsEqual = true;
						if (overlap.IsOverlapIntervalDefined())
						{
							CurvePoint startCP = overlap.Curve.CurvePoints[0];
							CurvePoint endCP = overlap.Curve.CurvePoints[overlap.Curve.CurvePoints.Count - 1];
							Point3D? overlapStart = overlap.OverlapStart;
							Point3D toStartPoint = overlapStart.Value;
							overlapStart = overlap.OverlapEnd;
							if (!Curve.AreCurvePointIntervalsEqual(startCP, endCP, toStartPoint, overlapStart.Value, tolerance, out var _))
							{
								intervalsEqual = false;
							}
						}
						if (!intervalsEqual)
						{
							continue;
						}
						affectedExistingCurves.Add(overlappingCurve.CurveRef);
						// When the existing curve is another split curve of this process, only the
						// original split curve may match it. Other pieces fall through to the next
						// candidate.
						if (!otherSplitCurvesInSameProcess.Contains(overlappingCurve.Curve) || candidate == splitCurveTuple.Item1)
						{
							intersectionCurveOk = true;
							// Under the keep options the existing curve is returned in place of
							// the piece. Otherwise the existing curve is removed and the piece
							// added. RemoveCurve's result, or-ed with tolerantBorderHandling,
							// becomes AddCurve's addToBoundary argument.
							if (options.KeepExistingCurveOptions == KeepExistingCurveOptions.TryKeepExistingCurveAlways || options.KeepExistingCurveOptions == KeepExistingCurveOptions.KeepExistingCurveWhenEqualToOrCoveringNewCurve)
							{
								evaluatedCurves.AddRange(ReturnEvaluatedSplitCurve(overlappingCurve.Curve));
							}
							else
							{
								bool isolated = RemoveCurve(overlappingCurve.CurveRef);
								AddCurve(candidate, options.FindIntersections, isolated | tolerantBorderHandling, null, options.ModifyExistingCurvesOption, options.ModifySplitCurvesOption, tolerance);
								AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(candidate, overlappingCurve.Curve);
								AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(overlappingCurve.Curve, candidate);
								AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess_IfExisting(oldCurvesAlongIntersections, overlappingCurve, candidate);
								AddToExistingCurveDictionary(oldCurvesAlongIntersections, candidate, overlappingCurve.Curve);
								evaluatedCurves.AddRange(ReturnEvaluatedSplitCurve(candidate));
								// Clearing CurveRef marks the existing curve as already removed.
								// Later branches test it, so they remove by curve instead and do
								// not add it to affectedExistingCurves again.
								overlappingCurve.CurveRef = null;
							}
							// The unmatched pieces go back into the working list. The break skips
							// the general path below for this overlap.
							alreadySplitAsLongEvaluationLoops.AddRange(curvesToEvaluate.Where((Curve a) => a != candidate));
							breakingOutOfCurveToEvaluateLoop = true;
							break;
						}
					}
				}
				if (!breakingOutOfCurveToEvaluateLoop)
				{
					// General path: each piece is put back in the working list first and taken out
					// only where a branch below resolves it.
					MakeImplicitIntersectionReferencesExplicit(overlappingCurve.CurveRef);
					foreach (Curve curveToEvaluate in curvesToEvaluate)
					{
						alreadySplitAsLongEvaluationLoops.Add(curveToEvaluate);
						Point3D? overlapStart = overlap.OverlapStart;
						// When the overlap has no start or end, the piece's own first or last
						// point is used instead.
						Point3D startPoint = overlapStart.HasValue ? overlapStart.GetValueOrDefault() : curveToEvaluate.CurvePoints[0].Point3D;
						overlapStart = overlap.OverlapEnd;
						Point3D endPoint = overlapStart.HasValue ? overlapStart.GetValueOrDefault() : curveToEvaluate.CurvePoints[curveToEvaluate.CurvePoints.Count - 1].Point3D;
						// A piece is handled only if the overlap interval is undefined or both
						// interval ends lie on the piece within tolerance.
						if (!overlap.IsOverlapIntervalDefined() || curveToEvaluate.IsCurvePointOnCurve(new CurvePoint(startPoint), tolerance) && curveToEvaluate.IsCurvePointOnCurve(new CurvePoint(endPoint), tolerance))
						{
							// Cuts the existing curve at the points nearest the interval ends.
							// startPoint and endPoint are passed by ref, so later uses see the
							// adjusted points.
							List<Curve> existingCurveSplits = SplitCurveAtNearestPoints(overlap.Curve, curveToEvaluate, ref startPoint, ref endPoint, tolerance);
							UpdateExistingCurveOverlapsAfterSplit(existingCurveSplits, overlap, overlappingCurve.Overlaps, tolerance);
							Point3D newStart = curveToEvaluate.CurvePoints[0].Point3D;
							Point3D newEnd = curveToEvaluate.CurvePoints[curveToEvaluate.CurvePoints.Count - 1].Point3D;
							// The piece's ends are adjusted against the existing curve and used to
							// pick the existing piece lying under the candidate. existingPart is
							// null when none is found.
							GetStartAndEndPointOnSplitCurve(curveToEvaluate, overlap.Curve, tolerance, ref newStart, ref newEnd);
							Curve existingPart = FindSplitCurveOnInterval(existingCurveSplits, newStart, newEnd, curveToEvaluate);
							// Case where the existing curve was not cut and both its ends lie on
							// the piece, so the new piece covers the whole existing curve.
							if (existingCurveSplits.Count <= 1 && curveToEvaluate.IsCurvePointOnCurve(overlap.Curve.CurvePoints[0], tolerance) && curveToEvaluate.IsCurvePointOnCurve(overlap.Curve.CurvePoints.Last(), tolerance))
							{
								if (overlappingCurve.CurveRef != null && !affectedExistingCurves.Contains(overlappingCurve.CurveRef))
								{
									affectedExistingCurves.Add(overlappingCurve.CurveRef);
								}
								// The existing curve is kept. The piece is cut at the existing
								// curve's ends, the part over it is dropped, and the outer parts
								// go back into the working list. The original split curve is
								// reported in otherSplitCurves if it has not been returned yet.
								if (options.KeepExistingCurveWhenCoveredByNew() || (anyOverlapIsOtherSplitCurve && options.AllowSplittingOfNewCurve))
								{
									Point3D existingStart = overlap.Curve.CurvePoints[0].Point3D;
									Point3D existingEnd = overlap.Curve.CurvePoints[overlap.Curve.CurvePoints.Count - 1].Point3D;
									GetStartAndEndPointOnSplitCurve(overlap.Curve, curveToEvaluate, tolerance, ref existingStart, ref existingEnd);
									List<Curve> newCurveSplits = curveToEvaluate.Split(new List<Point3D> { existingStart, existingEnd });
									if (curveToEvaluate == splitCurveTuple.Item1 && !evaluatedCurves.Contains(splitCurveTuple.Item1))
									{
										(otherSplitCurves ?? (otherSplitCurves = new List<Curve>())).Add(splitCurveTuple.Item1);
									}
									Curve overlappingNewPart = FindSplitCurveOnInterval(newCurveSplits, existingStart, existingEnd, curveToEvaluate);
									evaluatedCurves.Add(overlap.Curve);
									if (alreadySplitAsLongEvaluationLoops.Contains(curveToEvaluate))
									{
										alreadySplitAsLongEvaluationLoops.Remove(curveToEvaluate);
									}
									foreach (Curve remainingSplit in newCurveSplits.Where((Curve c) => c != overlappingNewPart))
									{
										alreadySplitAsLongEvaluationLoops.AddRange(ReturnEvaluatedSplitCurve(remainingSplit));
									}
								}
								else
								{
									// The existing curve is removed and the piece added if not
									// already present. The dictionary records the piece as lying
									// along the removed curve.
									bool isolated = overlappingCurve.CurveRef != null ? RemoveCurve(overlappingCurve.CurveRef) : RemoveCurve(overlap.Curve);
									overlappingCurve.CurveRef = null;
									if (!ContainsCurve(curveToEvaluate))
									{
										AddCurve(curveToEvaluate, options.FindIntersections, isolated | tolerantBorderHandling, null, options.ModifyExistingCurvesOption, options.ModifySplitCurvesOption, tolerance);
									}
									AddToExistingCurveDictionary(oldCurvesAlongIntersections, curveToEvaluate, overlap.Curve);
								}
								// Links references between the piece, the existing curve and the
								// original split curve in both directions. Other pending pieces
								// get one-way links to the existing curve.
								AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(curveToEvaluate, overlap.Curve);
								AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(overlap.Curve, curveToEvaluate);
								AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess_IfExisting(oldCurvesAlongIntersections, overlap, curveToEvaluate);
								AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(splitCurveTuple.Item1, overlap.Curve);
								AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(overlap.Curve, splitCurveTuple.Item1);
								AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess_IfExisting(oldCurvesAlongIntersections, overlap, splitCurveTuple.Item1);
								foreach (Curve otherCurve in alreadySplitAsLongEvaluationLoops.Where((Curve a) => a != curveToEvaluate))
								{
									AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(otherCurve, overlap.Curve);
									AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess_IfExisting(oldCurvesAlongIntersections, overlap, otherCurve);
								}
								// The piece stays in the working list, so later overlaps or the
								// final pass still see it.
								continue;
							}
							// Partial overlap: the existing curve was cut into two or three parts,
							// but none lies under the piece's ends.
							if (existingCurveSplits.Count == 2 || existingCurveSplits.Count == 3)
							{
								if (existingPart == null)
								{
									if (overlappingCurve.CurveRef != null && !affectedExistingCurves.Contains(overlappingCurve.CurveRef))
									{
										affectedExistingCurves.Add(overlappingCurve.CurveRef);
									}
									Curve partOfNewCurve = null;
									List<Curve> newSplitCurvesFromCurveToEvaluate = new List<Curve>();
									// With a defined interval, the existing part on that interval
									// is used. Otherwise each existing part is tried until cutting
									// the piece at its ends yields more than one part.
									if (overlap.OverlapStart.HasValue && overlap.OverlapEnd.HasValue)
									{
										existingPart = FindSplitCurveOnInterval(existingCurveSplits, startPoint, endPoint);
										if (existingPart != null)
										{
											newSplitCurvesFromCurveToEvaluate = SplitCurveAtNearestPoints(curveToEvaluate, existingPart, ref startPoint, ref endPoint, tolerance);
											partOfNewCurve = FindSplitCurveOnInterval(newSplitCurvesFromCurveToEvaluate, startPoint, endPoint, existingPart);
										}
									}
									else
									{
										foreach (Curve split in existingCurveSplits)
										{
											Point3D splitStart = split.CurvePoints[0].Point3D;
											Point3D splitEnd = split.CurvePoints.Last().Point3D;
											newSplitCurvesFromCurveToEvaluate = SplitCurveAtNearestPoints(curveToEvaluate, split, ref splitStart, ref splitEnd, tolerance);
											if (newSplitCurvesFromCurveToEvaluate.Count > 1)
											{
												existingPart = split;
												partOfNewCurve = FindSplitCurveOnInterval(newSplitCurvesFromCurveToEvaluate, splitStart, splitEnd, existingPart);
												break;
											}
										}
									}
									// Without both an existing part and a matching part of the new
									// piece the case is skipped, and the piece stays in the
									// working list.
									if (existingPart == null || partOfNewCurve == null)
									{
										continue;
									}
									bool isolated = overlappingCurve.CurveRef != null ? RemoveCurve(overlappingCurve.CurveRef) : RemoveCurve(overlap.Curve);
									overlappingCurve.CurveRef = null;
									// Three outcomes. The existing overlapping part can be kept
									// while the piece's other parts go back into the list. The new
									// piece can be split so that only its overlapping part is
									// added. Or the whole piece is added when it is absent.
									if (options.KeepExistingCurveWhenPartiallyOverlappingNew())
									{
										// If the piece is already on the surface with edges, it is
										// recorded as affected and its leftover parts are mapped
										// to it before it is removed.
										CurveReference curveReference = CurveReferences.FirstOrDefault((CurveReference cr) => cr.Curve == curveToEvaluate);
										if (curveReference != null)
										{
											if (!affectedExistingCurves.Contains(curveReference) && curveReference.Edges.Count > 0)
											{
												affectedExistingCurves.Add(curveReference);
												AddToExistingCurveDictionary(oldCurvesAlongIntersections, newSplitCurvesFromCurveToEvaluate.Where((Curve sc) => sc != partOfNewCurve).ToList(), curveToEvaluate);
											}
											RemoveCurve(curveToEvaluate);
										}
										alreadySplitAsLongEvaluationLoops.Remove(curveToEvaluate);
										alreadySplitAsLongEvaluationLoops.AddRange(newSplitCurvesFromCurveToEvaluate.Where((Curve sc) => sc != partOfNewCurve));
										existingPart.CreateCurveSegments();
										// Parts of the existing curve are added with
										// ModifyIfPossible and the default tolerance, not the
										// evaluated one.
										AddCurve(existingPart, options.FindIntersections, isolated | tolerantBorderHandling, null, GALDALOR.Commons.SurfaceGeometry.Helpers.ModifyCurveOptions.ModifyIfPossible, GALDALOR.Commons.SurfaceGeometry.Helpers.ModifyCurveOptions.ModifyIfPossible);
										evaluatedCurves.Add(existingPart);
									}
									else if (options.AllowSplittingOfNewCurve)
									{
										CurveReference curveReference = CurveReferences.FirstOrDefault((CurveReference cr) => cr.Curve == curveToEvaluate);
										if (curveReference != null)
										{
											if (!affectedExistingCurves.Contains(curveReference) && curveReference.Edges.Count > 0)
											{
												affectedExistingCurves.Add(curveReference);
												AddToExistingCurveDictionary(oldCurvesAlongIntersections, newSplitCurvesFromCurveToEvaluate.Where((Curve sc) => sc != partOfNewCurve).ToList(), curveToEvaluate);
											}
											RemoveCurve(curveToEvaluate);
										}
										evaluatedCurves.AddRange(ReturnEvaluatedSplitCurve(partOfNewCurve));
										AddCurve(partOfNewCurve, options.FindIntersections, isolated | tolerantBorderHandling, overlappingCurves.Select((Surface.OverlappingCurve ec) => ec.CurveRef).ToList(), options.ModifyExistingCurvesOption, options.ModifySplitCurvesOption, tolerance);
										alreadySplitAsLongEvaluationLoops.Remove(curveToEvaluate);
										alreadySplitAsLongEvaluationLoops.AddRange(newSplitCurvesFromCurveToEvaluate.Where((Curve sc) => sc != partOfNewCurve));
									}
									else if (!ContainsCurve(curveToEvaluate))
									{
										AddCurve(curveToEvaluate, options.FindIntersections, isolated | tolerantBorderHandling, null, options.ModifyExistingCurvesOption, options.ModifySplitCurvesOption, tolerance);
										evaluatedCurves.AddRange(ReturnEvaluatedSplitCurve(curveToEvaluate));
									}
									// The existing curve's other parts are re-added and registered
									// as split curves of this process. This way the checks on
									// otherSplitCurvesInSameProcess treat them as new curves in
									// later iterations.
									if (otherSplitCurves == null)
									{
										otherSplitCurves = new List<Curve>();
									}
									foreach (Curve otherSplit in existingCurveSplits.Where((Curve sc) => sc != existingPart))
									{
										otherSplit.CreateCurveSegments();
										AddCurve(otherSplit, options.FindIntersections, isolated | tolerantBorderHandling, null, GALDALOR.Commons.SurfaceGeometry.Helpers.ModifyCurveOptions.ModifyIfPossible, GALDALOR.Commons.SurfaceGeometry.Helpers.ModifyCurveOptions.ModifyIfPossible);
										otherSplitCurvesInSameProcess.Add(otherSplit);
										otherSplitCurves.Add(otherSplit);
									}
									continue;
								}
							}
							// Case where both ends of the piece lie on the existing curve, so the
							// piece lies within it. An uncut existing curve that is another split
							// curve of this process only qualifies for the original split curve.
							if (overlap.Curve.IsCurvePointOnCurve(curveToEvaluate.CurvePoints[0], tolerance) && overlap.Curve.IsCurvePointOnCurve(curveToEvaluate.CurvePoints.Last(), tolerance) && (existingCurveSplits.Count > 1 || !otherSplitCurvesInSameProcess.Contains(overlap.Curve) || curveToEvaluate == splitCurveTuple.Item1))
							{
								if (overlappingCurve.CurveRef != null && !affectedExistingCurves.Contains(overlappingCurve.CurveRef))
								{
									affectedExistingCurves.Add(overlappingCurve.CurveRef);
								}
								bool isolated = overlappingCurve.CurveRef != null ? RemoveCurve(overlappingCurve.CurveRef) : RemoveCurve(overlap.Curve);
								overlappingCurve.CurveRef = null;
								// The matching existing part is added only when the
								// keep-when-covering option is set and such a part was found;
								// otherwise the piece itself is added.
								Curve curveToAdd = ((!options.KeepExistingCurveWhenCoveringNew() || existingPart == null) ? curveToEvaluate : existingPart);
								AddCurve(curveToAdd, options.FindIntersections, isolated | tolerantBorderHandling, null, options.ModifyExistingCurvesOption, options.ModifySplitCurvesOption, tolerance);
								if (otherSplitCurves == null)
								{
									otherSplitCurves = new List<Curve>();
								}
								foreach (Curve otherSplit in existingCurveSplits.Where((Curve sc) => sc != existingPart))
								{
									AddCurve(otherSplit, options.FindIntersections, isolated | tolerantBorderHandling, null, options.ModifyExistingCurvesOption, options.ModifySplitCurvesOption, tolerance);
									otherSplitCurvesInSameProcess.Add(otherSplit);
									otherSplitCurves.Add(otherSplit);
								}
								AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(overlap.Curve, curveToEvaluate);
								AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(curveToEvaluate, overlap.Curve);
								AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess_IfExisting(oldCurvesAlongIntersections, overlap, curveToEvaluate);
								AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(splitCurveTuple.Item1, overlap.Curve);
								AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(overlap.Curve, splitCurveTuple.Item1);
								AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess_IfExisting(oldCurvesAlongIntersections, overlap, splitCurveTuple.Item1);
								// The removed existing curve is mapped to its remaining parts plus
								// the piece that replaced it.
								List<Curve> curvesAlongExisting = existingCurveSplits.Where((Curve sc) => sc != existingPart).ToList();
								curvesAlongExisting.Add(curveToEvaluate);
								AddToExistingCurveDictionary(oldCurvesAlongIntersections, curvesAlongExisting, overlap.Curve);
								intersectionCurveOk = true;
								evaluatedCurves.AddRange(ReturnEvaluatedSplitCurve(curveToAdd));
								// The piece is resolved, so it leaves the working list and is not
								// re-added by the final pass.
								alreadySplitAsLongEvaluationLoops.Remove(curveToEvaluate);
							}
						}
					}
				}
			}
		}
		// Pieces still pending are added if missing, with addToBoundary taken from
		// tolerantBorderHandling alone, and linked to every old curve. Any piece not already in
		// the result is appended.
		foreach (Curve remainingCurve in alreadySplitAsLongEvaluationLoops)
		{
			if (!ContainsCurve(remainingCurve))
			{
				AddCurve(remainingCurve, options.FindIntersections, tolerantBorderHandling, null, options.ModifyExistingCurvesOption, options.ModifySplitCurvesOption, tolerance);
				foreach (KeyValuePair<Curve, List<Curve>> oldCurvesAlongIntersection2 in oldCurvesAlongIntersections)
				{
					AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(oldCurvesAlongIntersection2.Key, remainingCurve);
					foreach (Curve oldCurve in oldCurvesAlongIntersection2.Value)
					{
						AddIntersectionReferencesOnSplitCurveToOtherSplitCurvesInSameProcess(oldCurve, remainingCurve);
					}
				}
			}
			if (!evaluatedCurves.Contains(remainingCurve))
			{
				evaluatedCurves.AddRange(ReturnEvaluatedSplitCurve(remainingCurve));
			}
		}
		return evaluatedCurves;
	}

	/// <summary>
	/// After an existing curve is cut, its other overlap records still point at the uncut curve.
	/// Each one whose interval is defined is moved to the part that contains both interval ends.
	/// Nothing changes with a single overlap, and the current overlap is skipped. If several parts
	/// contain both ends, the last one wins; if none does, the record keeps its old curve.
	/// </summary>
	private void UpdateExistingCurveOverlapsAfterSplit(List<Curve> existingCurveSplits, Surface.OverlapInfo currentCurveOverlap, List<Surface.OverlapInfo> overlaps, double tolerance)
	{
		if (overlaps.Count <= 1)
		{
			return;
		}
		foreach (Surface.OverlapInfo overlap in overlaps)
		{
			if (overlap == currentCurveOverlap || !overlap.IsOverlapIntervalDefined())
			{
				continue;
			}
			foreach (Curve existingCurveSplit in existingCurveSplits)
			{
				if (overlap.OverlapStart.HasValue && overlap.OverlapEnd.HasValue && existingCurveSplit.IsCurvePointOnCurve(new CurvePoint(overlap.OverlapStart.Value), tolerance) && existingCurveSplit.IsCurvePointOnCurve(new CurvePoint(overlap.OverlapEnd.Value), tolerance))
				{
					overlap.Curve = existingCurveSplit;
				}
			}
		}
	}
}
