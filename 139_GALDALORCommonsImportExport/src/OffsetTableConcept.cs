/*
 * Builds a hull surface definition from an offset table: port cross-section polylines keyed by an
 * integer X in millimetres (X times 1000), plus optional CL polylines. Callers fill the table with
 * Add and AddCL, then call CreateSurface. CreateSurface normalizes point order, picks or derives
 * the hull and deck CL polylines, chooses which sections to use, and turns each into a curve
 * through AddPointsFilteredCurveConcept. From those curves it derives deck corner, knuckle, flat
 * bottom and side, waterline and deck-line curves in the given geometry part, and can collect them
 * into a through-curves surface. The extent methods MinX to MaxZ scan both _sections and _cl, and
 * their results also serve as thresholds during construction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using GALDALOR.Commons.SurfaceGeometry.Services;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.ImportExport
{
    /// <summary>
    /// Holds the offset-table input and turns it into curve concepts. Add and AddCL fill the state;
    /// CreateSurface reads it and sets _clHull and _clDeck, so a second CreateSurface call sees the
    /// polylines chosen by the first.
    /// </summary>
    public class OffsetTableConcept
    {
        /// <summary>
        /// Sections by integer X key; one key can hold several single sections. Sorted order makes
        /// iteration run from smallest to largest X, and MakeCenterLines and MakeLowerCL depend on
        /// that for their point order.
        /// </summary>
        readonly SortedDictionary<int, XSection> _sections = new SortedDictionary<int, XSection>();
		/// <summary>
		/// CL polylines from AddCL, in the order they were added; they also take part in every
		/// extent calculation.
		/// </summary>
		readonly List<List<Point3D>> _cl = new List<List<Point3D>>();
		/// <summary>
		/// Lower CL polyline behind the CLhull curve; it is taken from _cl, split from it, or built
		/// from the sections.
		/// </summary>
		List<Point3D> _clHull;
		/// <summary>
		/// Upper CL polyline behind the CLdeck curve; stays null when no deck line is found or
		/// built.
		/// </summary>
		List<Point3D> _clDeck;

		/// <summary>
		/// maxStepX is a spacing in model units. Values at or below 0.1 use every section. A value
		/// of 0 with more than 70 sections becomes a tenth of the model length. Values below -1
		/// skip building missing CL polylines. All curves are created in geometryPart as side
		/// effects.
		/// </summary>
		public void CreateSurface(GeometryPartConcept geometryPart, string surfacename = "Hull", double maxStepX = 50, bool makeSurfaces = true, bool createFlatBottomSide = false)
		{
			// Must run first, because later steps read sec[0] and the first single section as the
			// lowest ones.
			NormalizeDirections();
			// True when most sections end with their last port point within 0.001 of Y = 0.
			var definitionOfHull = IsDeckDefined();

			// curves collects corner and flat curves, while curvesDeckLine takes the help and
			// deck-line curves; each list is added to the surface definition at the end.
			var curves = new List<CurveConcept>();
			CurveConcept curveCL = null;
			CurveConcept curveCLdeck = null;
			var curvesCrossSections = new List<CurveConcept>();
			var curvesSplines = new List<CurveConcept>();
			var curvesDeckLine = new List<CurveConcept>();

			var xDeckPositions = new List<int>(); // in mm
			// Chosen section keys; anything compared with _sections keys must use the same
			// millimetre scale.
			var xAllPositions = new List<int>();

			// Example: with 80 sections and a model length of 123.4 the step becomes 12, because
			// the int cast truncates 12.34.
			if (maxStepX == 0 && _sections.Count > 70)
				maxStepX = (int)ModelLength / 10;

			// Set by GetConcavePointsCL only when a hull CL exists; they limit the chosen sections
			// and add waterline heights.
			Point3D? innerBulb = null;
			Point3D? innerPropShaft = null;

			// A single CL polyline is used directly only when its X span covers the full model
			// extent. ModelLength also includes _cl, so this means the polyline reaches both ends
			// of the sections.
			if (_cl.Count == 1 && maxStepX > 0.1 &&
			    _cl[0].Max(pts => pts.X) - _cl[0].Min(pts => pts.X) >= ModelLength)
			{
				if (!definitionOfHull && _cl.Count == 1)
				{
					_clHull = _cl[0];
				}
				else
				{
					// SplitCenterLine returns the lower part first; the second part can be null,
					// which leaves _clDeck to MakeCenterLines.
					var centerLines = SplitCenterLine(_cl[0]);
					_clHull = centerLines[0];
					_clDeck = centerLines[1];
				}
			}

			// Missing CL polylines are derived from the sections: MakeLowerCL when no deck is
			// defined, otherwise MakeCenterLines, which only fills whichever of _clHull and
			// _clDeck is still empty.
			if (maxStepX >= -1)
			{
				if (!definitionOfHull && _clHull == null)
				{
					MakeLowerCL();
				}
				else if ((_clDeck == null && definitionOfHull) || _clHull == null)
				{
					MakeCenterLines();
				}
			}

			if (_clHull != null)
			{
				// The hull CL curve lies in a plane of constant Y taken from its first point.
				curveCL = CreateCurveConcept(geometryPart, "CLhull", _clHull[0],
					EnumProjection.Y);
				AddPointsFilteredCurveConcept(curveCL, _clHull);
				// Softening is limited to Z below 70% of the top of the hull CL; the same 0.7
				// factor returns for the section curves and the deck corner search.
				curveCL.SoftenShortSegmentsBetweenZ(2, _clHull.Max(p => p.Z) * 0.7, -9999.99);
				curveCL.BuildGeometry();
				// Finds X reversals of the hull CL; the results later cut the section range and
				// add waterline heights.
				GetConcavePointsCL(_clHull, out innerBulb, out innerPropShaft);
				if (_clDeck != null)
				{
					curveCLdeck = CreateCurveConcept(geometryPart, "CLdeck", _clDeck[0],
						EnumProjection.Y);
					AddPointsFilteredCurveConcept(curveCLdeck, _clDeck);
					curveCLdeck.BuildGeometry();
					// Interior deck CL points that came out with fixed angles become extra section
					// positions; the loop bounds skip the end points. Each X times 1000 is also
					// remembered in xDeckPositions, so the deck corner loop can split there.
					for (int i = 1; i < curveCLdeck.Curve.CurvePoints.Count - 1; i++)
						if (curveCLdeck.Curve.CurvePoints[i].AngleInCode == EnumAngleCode.DEG_FIXED &&
						    !xDeckPositions.Contains((int)(curveCLdeck.Curve.CurvePoints[i].X * 1000)))
						{
							xAllPositions.Add((int)Math.Round(curveCLdeck.Curve.CurvePoints[i].X * 1000));
							xDeckPositions.Add((int)(curveCLdeck.Curve.CurvePoints[i].X * 1000));
						}
				}
			}
			// A step of 0.1 or less takes every section key and drops the deck positions gathered
			// above.
			if (maxStepX <= 0.1)
			{
				xAllPositions.Clear();
				xAllPositions.AddRange(_sections.Keys);
			}
			else
			{
				// Otherwise the positions start from the first key, the last key more than 800 mm
				// below innerBulb (or the last key), and the first key above innerPropShaft.
				xAllPositions.Add(_sections.First().Key);

				if (innerBulb != null)
					xAllPositions.Add(_sections.Last(p => p.Key < (int)(innerBulb.Value.X * 1000 - 800)).Key);
				else
					xAllPositions.Add(_sections.Last().Key);

				if (innerPropShaft != null)
					xAllPositions.Add(_sections.First(p => p.Key > (int)(innerPropShaft.Value.X * 1000)).Key);

				// add xSteps
				foreach (var xnew in NewXposForBigSteps(xAllPositions, maxStepX * 1000))
				{
					// Generated positions fall between existing keys, so each is snapped up to the
					// next existing key; a snapped key already present is not added twice.
					var xp = _sections.Keys.First(p => p >= xnew);
					if (!xAllPositions.Contains(xp)) xAllPositions.Add(xp);
				}

				//again for the last two positions
				if (xAllPositions.Count > 2)
				{
					// Sorting first makes GetRange take the two largest keys, which are refined
					// with a quarter step. Example: keys 90000 and 100000 with a step of 10 give
					// maxStep 2500, intDiff 4 and new positions 92000, 94000, 96000 and 98000
					// before snapping.
					xAllPositions.Sort();
					foreach (
						var xnew in
						NewXposForBigSteps(xAllPositions.GetRange(xAllPositions.Count - 2, 2),
							maxStepX * 1000 / 4))
					{
						var xp = _sections.Keys.First(p => p >= xnew);
						if (!xAllPositions.Contains(xp)) xAllPositions.Add(xp);
					}
				}

				// sort the new x's
			}
          
            // Sections are processed in ascending X, so the cross-section curve list is ordered by
            // X; the deck, knuckle and waterline steps rely on that order.
            xAllPositions.Sort();

			foreach (var x in xAllPositions)
			{
				XSingleSection sec;
				// Keys taken from deck CL points need not exist in _sections; missing ones are
				// reported and skipped.
				if (!_sections.TryGetValue(x, out XSection dSec))
				{
					Console.WriteLine("Fail to find cross section at x=" + x.ToString());
					continue;
				}

				// Only the first port single section is used, and its first point gives the exact
				// X of the curve.
				sec = dSec.Port.First();
				var xCur = sec[0].X;
				Point3DExt pointHull = null;// the point on hull cl curve
				// The lowest intersection of the hull CL at this X becomes the start point; the
				// list is reversed when it comes in descending Z.
				var intersections = Intersections(curveCL, xCur, EnumIntersectPlane.X);
				if (intersections.Count > 0)
				{
					if (intersections[0].point3D.Z > intersections[intersections.Count - 1].point3D.Z)
						intersections.Reverse();
					pointHull = intersections[0];
				}
				Point3DExt pointDeck = null; // the point on deck cl curve
				// With a deck defined, the highest deck CL intersection ends the section.
				// Otherwise the end is the section point nearest a fixed reference point.
				if (definitionOfHull && curveCLdeck != null)
				{
					var inter = Intersections(curveCLdeck, xCur, EnumIntersectPlane.X);
					if (inter.Count > 0)
					{
						if (inter[0].point3D.Z < inter[inter.Count - 1].point3D.Z)
							inter.Reverse();
						pointDeck = inter[0];
					}
				}
				else
					pointDeck = new Point3DExt(sec.NearestPoint(new Point3D(xCur, 199, 199)), null);

				// A section whose points all share one X is drawn in a constant-X plane; any other
				// section becomes a free XYZ curve.
				var projectionPlane = Math.Abs(sec.Max(p => p.X) - sec.Min(p => p.X)) < 0.0001
					? EnumProjection.X
					: EnumProjection.XYZ;
				// The name carries X with two decimals in invariant culture; for example, X 45.678
				// gives CSx45.68.
				var curveCS = CreateCurveConcept(geometryPart, "CSx" + xCur.ToString("F2", CultureInfo.InvariantCulture),
					sec[0], projectionPlane);
				curveCS.SideCode = EnumSideCode.SIDECODE_SIDE_PORT;
				// Points are trimmed to the stretch between the hull and deck points when those
				// lie within 0.1 of a section point. The port side code is set before any points
				// are added.
				AddPointsFilteredCurveConcept(curveCS, sec, pointHull, pointDeck);
				curveCS.SoftenShortSegmentsBetweenZ(1, sec.Max(p => p.Z)*0.7, 0.1);
				curveCS.BuildGeometry();
				curvesCrossSections.Add(curveCS);

			}


			// deckCorners collects the current run of main deck corner points, and
			// upperDeckCorners a run of second, higher corners; each run becomes one curve when it
			// is closed.
			var deckCorners = new List<Point3DExt>();
			var upperDeckCorners = new List<Point3DExt>();

			Point3DExt deckEnd = null;
			Point3DExt deckStart = null;
			// Deck start and end come from the deck CL ends ordered by X. Without a deck CL, they
			// come from hull CL ends that reach more than 1 mm beyond the cross-sections.
			if (curveCLdeck != null)
			{
				var deckPoints = curveCLdeck.Curve.CurvePoints;
				if (deckPoints[0].X < deckPoints[deckPoints.Count - 1].X)
				{
					deckEnd = new Point3DExt(deckPoints[deckPoints.Count - 1].Point3D, curveCLdeck);
					deckStart = new Point3DExt(deckPoints[0].Point3D, curveCLdeck);
				}
				else
				{
					deckEnd = new Point3DExt(deckPoints[0].Point3D, curveCLdeck);
					deckStart = new Point3DExt(deckPoints[deckPoints.Count - 1].Point3D, curveCLdeck);
				}
			}
			else
			{
				if (curveCL.Curve.CurvePoints.Last().X > curvesCrossSections.Last().Curve.CurvePoints.Last().X + 0.001)
					deckEnd = new Point3DExt(curveCL.Curve.CurvePoints.Last().Point3D, curveCL);
				if (curveCL.Curve.CurvePoints.First().X < curvesCrossSections.First().Curve.CurvePoints.Last().X - 0.001)
					deckStart = new Point3DExt(curveCL.Curve.CurvePoints.First().Point3D, curveCL);
			}

			// The start tangent points along +Y, perpendicular to the Y = 0 plane; deckEnd gets
			// the matching -Y tangent below.
			if (deckStart != null)
			{
				deckStart.angleOutCode = EnumAngleCode.DEG_DIRECTION;
				deckStart.directionOut = new Vector3D(0, 1, 0);
				deckCorners.Add(deckStart);
			}

			foreach (var curveCS in curvesCrossSections)
			{
				// At a section added for a deck CL point, the running deck corner line is closed
				// at the height of its last corner and a new run starts. An HlpX curve joins the
				// section to the deck CL at the same height within 1 mm.
				if (xDeckPositions.Contains((int)(curveCS.Curve.CurvePoints[0].X * 1000)))
				{
					var deckPoint = Intersect(curveCS, deckCorners.Last().point3D.Z, EnumIntersectPlane.Z);
					if (deckPoint != null)
					{
						var lastZ = deckCorners.Last().point3D.Z;
						if (deckCorners.Count >= 1)
						{
							deckCorners.BreakLineAtAngleAbove(45);
							var deckCurve = CreateCurveConcept(geometryPart,
								String.Concat("DeckCorner", curves.Count), deckCorners[0].point3D, EnumProjection.XYZ);
							foreach (var corner in deckCorners)
								CurveConceptAddPoint(deckCurve, corner);
							CurveConceptAddPoint(deckCurve, deckPoint);
							deckCurve.BuildGeometry();
							curves.Add(deckCurve);
						}
						deckCorners = new List<Point3DExt>();
						var deckClPoint = Intersections(curveCLdeck, deckPoint.point3D.X, EnumIntersectPlane.X)
							.FirstOrDefault(p => Math.Abs(p.point3D.Z - lastZ) < 0.001);
						if (deckClPoint != null)
						{
							var helpCurve = CreateCurveConcept(geometryPart,
								String.Concat("HlpX", curves.Count), deckClPoint.point3D, EnumProjection.X);
							CurveConceptAddPoint(helpCurve, deckPoint);
							CurveConceptAddPoint(helpCurve, deckClPoint);
							helpCurve.BuildGeometry();
							curvesDeckLine.Add(helpCurve);
						}
					}
				}

				// Only the first corner found counts for the main deck line, and only when it lies
				// at or above 70% of MaxZ; lower corners skip the section entirely.
				var pts = curveCS.FindDeckCorner();
				var potentialDeckCorner = pts.FirstOrDefault();
				if (potentialDeckCorner == null || potentialDeckCorner.point3D.Z < MaxZ() * 0.7) continue;

				// A section with several corners adds its last one to the upper run. If the upper
				// run is empty and the last main corner is within 0.9 in Z, that main corner goes
				// in first. A section with one corner closes an open upper run at that corner.
				if (pts.Count > 1)
				{
					var lastDeckCorner = pts[pts.Count - 1];
					// Add first point between deck and closing plate (section 30->40)
					if (upperDeckCorners.Count == 0 && deckCorners.Count > 0 && Math.Abs(lastDeckCorner.point3D.Z - deckCorners[deckCorners.Count - 1].point3D.Z) < 0.9)
						upperDeckCorners.Add(deckCorners[deckCorners.Count - 1]);

					upperDeckCorners.Add(lastDeckCorner);
				}
				else if (upperDeckCorners.Count >= 1)
				{
					upperDeckCorners.Add(potentialDeckCorner);
					curves.Add(CreateAndBuildCurveConcept(geometryPart,
						String.Concat("DeckCornerUpper", curves.Count), upperDeckCorners));
					upperDeckCorners.Clear();
				}

				// Every accepted section adds its first corner to the main run, including sections
				// that also fed the upper run.
				deckCorners.Add(potentialDeckCorner);
			}

			// Correction for the start and end of the resulting deck points

			if (deckEnd != null)
			{
				deckEnd.angleInCode = EnumAngleCode.DEG_DIRECTION;
				deckEnd.directionIn = new Vector3D(0, -1, 0);
				deckCorners.Add(deckEnd);
			}

			// A run is only built with at least two points, so a lone corner produces no curve.
			if (deckCorners.Count >= 2)
				curves.Add(CreateAndBuildCurveConcept(geometryPart,
					String.Concat("DeckCorner", curves.Count), deckCorners));
			if (upperDeckCorners.Count >= 2)
				curves.Add(CreateAndBuildCurveConcept(geometryPart,
					String.Concat("DeckCornerUpper", curves.Count), upperDeckCorners));

			var knuckleZs = new List<int>();
			var knuckleCurves = new List<CurveConcept>();

			// Knuckle search bounds: endOfZ lies 1 below the lowest curve built so far, and
			// startOfZ is fixed at -99.
			var endOfZ = curves.MinZ() - 1.0;
			var startOfZ = -99;

			//Knuckle zeds
			var knucklePointsDict = new Dictionary<int, List<Point3DExt>>();
			// Knuckle points from the hull CL and from all sections are grouped by Z truncated to
			// centimetres. Example: Z 3.456 and 3.451 both fall under key 345 and form one knuckle
			// line.
			foreach (var pt in curveCL.FindKnucklePoints(endOfZ, startOfZ))
			{
				var iZ = (int)(pt.point3D.Z * 100);
				if (!knucklePointsDict.ContainsKey(iZ))
					knucklePointsDict.Add(iZ, new List<Point3DExt>());

				knucklePointsDict[iZ].Add(pt);
			}

			foreach (var curve in curvesCrossSections)
				foreach (var pt in curve.FindKnucklePoints(endOfZ, startOfZ))
				{
					var iZ = (int)(pt.point3D.Z * 100);
					if (!knucklePointsDict.ContainsKey(iZ))
						knucklePointsDict.Add(iZ, new List<Point3DExt>());

					knucklePointsDict[iZ].Add(pt);
				}

			foreach (var kv in knucklePointsDict)
			{
				// A group of several points is joined over the X window spanned by its own
				// sections.
				List<Point3DExt> knucklePolyline = null;
				if (kv.Value.Count == 1) // only one point will be created as much waterlines as neede to join to cross sections, fwd and aft
					knucklePolyline = MakeWaterlinePts(kv.Value[0], curveCL, curvesCrossSections, 1, 1);
				else
					knucklePolyline = MakeWaterlinePts(kv.Value, curveCL, curvesCrossSections, 0.01);

				// A knuckle curve needs at least three points; its projection is Z only when all
				// points share one height.
				if (knucklePolyline != null && knucklePolyline.Count > 2)
				{
					var knuckleProjection = Math.Abs(knucklePolyline.Max(p => p.point3D.Z) - knucklePolyline.Min(p => p.point3D.Z)) < 0.0001
						? EnumProjection.Z
						: EnumProjection.XYZ;
					knuckleCurves.Add(CreateAndBuildCurveConcept(geometryPart,
						"KnuckleZ" + knucklePolyline[0].point3D.Z.ToString("F2", CultureInfo.InvariantCulture),
						knucklePolyline,
						knuckleProjection, EnumSideCode.SIDECODE_BOTH_SIDES));
				}

				// Add knuckel to the list of already added sores, if it has enough pointss

				if (knucklePolyline == null || knucklePolyline.Count < curvesCrossSections.Count / 2) continue;

				// Knuckles reaching at least half of the sections record their centimetre Z, so no
				// separate waterline is added there. Example: with 20 sections, a knuckle of 10 or
				// more points counts.
				var value = (int) (knucklePolyline[0].point3D.Z * 100);
				if (!knuckleZs.Contains(value))
					knuckleZs.Add(value);
			}

			// For each section, pointNotFound is the last point of the opening stretch that stays
			// at the first point's Z. pointNotFound2 is the next-to-last point when it shares the
			// last point's Y. Consecutive sections with such points form FlatBottom or FlatSide
			// curves; a section without one closes the run, kept only with two or more points.
			if (createFlatBottomSide)
			{
				var outerLine = new List<Point3DExt>();
				int bottomCounter = 0;
				var outerSide = new List<Point3DExt>();
				int sideCounter = 0;
				foreach (var cs in curvesCrossSections)
				{
					var startZ = cs.Curve.CurvePoints[0].Z;
					var endY = cs.Curve.CurvePoints[cs.Curve.CurvePoints.Count - 1].Y;
					var first = true;
					var pointNotFound = Point3D.Undefined;
					var pointNotFound2 = Point3D.Undefined;
					foreach (var pt in cs.Curve.CurvePoints)
					{
						// The else belongs to the inner if: the flag turns false at the first
						// later point whose Z differs, so only the unbroken flat stretch counts.
						if (pt != cs.Curve.CurvePoints.First())
							if (first && pt.Z == startZ)
								pointNotFound = pt.Point3D;
							else
								first = false;
						// Reassigned for every point but the last, so only the next-to-last point
						// decides.
						if (pt != cs.Curve.CurvePoints.Last())
							pointNotFound2 = pt.Y == endY ? pt.Point3D : Point3D.Undefined;
					}

					if (!Point3D.IsUndefined(pointNotFound))
						outerLine.Add(new Point3DExt(pointNotFound, cs));
					else
					{
						if (outerLine.Count > 1)
						{
							curves.Add(CreateAndBuildCurveConcept(geometryPart, "FlatBottom" + bottomCounter, outerLine));
							++bottomCounter;
						}
						outerLine.Clear();
					}

					if (!Point3D.IsUndefined(pointNotFound2))
						outerSide.Add(new Point3DExt(pointNotFound2, cs));
					else {
						if (outerSide.Count > 1)
                        {
							curves.Add(CreateAndBuildCurveConcept(geometryPart, "FlatSide" + sideCounter, outerSide));
							++sideCounter;
						}
						outerSide.Clear();
					}
				}
				// Runs still open after the last section are closed here.
				if (outerLine.Count > 1)
				{
					curves.Add(CreateAndBuildCurveConcept(geometryPart, "FlatBottom" + bottomCounter, outerLine));
				}
				if (outerSide.Count > 1)
				{
					curves.Add(CreateAndBuildCurveConcept(geometryPart, "FlatSide" + sideCounter, outerSide));
				}
			}

			//Waterline
			var waterZs = new List<double>();

			// Waterline heights are the inner bulb and inner prop shaft heights, the first
			// section's first point, and the fixed heights 0.1 and 2. Each is skipped when a
			// knuckle already holds the same centimetre key (10 and 200 for the fixed ones).
			if (innerBulb != null)
				if (!knuckleZs.Contains((int)(innerBulb.Value.Z * 100)))
					waterZs.Add(innerBulb.Value.Z);
			// lowest point of keel
			waterZs.Add(curvesCrossSections.First().Curve.CurvePoints
				.First().Z);

			if (!knuckleZs.Contains(10))
				waterZs.Add(0.1);
			if (!knuckleZs.Contains(200))
				waterZs.Add(2);

			if (innerPropShaft != null)
				if (!knuckleZs.Contains((int)(innerPropShaft.Value.Z * 100)))
					waterZs.Add(innerPropShaft.Value.Z);

			waterZs.Sort();

			var maxZ = MaxZ();
			// A third of MaxZ is the largest gap allowed between waterlines.
			var maxZDistance = maxZ / 3;

			// Add same distance waterlines
			var waterCount = waterZs.Count;
			// Only the heights that existed before are looped over, so each gap is split at most
			// once. Example: MaxZ 12 gives a limit of 4, and heights 0.1, 2 and 10 gain 6 in the 2
			// to 10 gap.
			for (var i = 1; i < waterCount; i++)
			{
				// Gaps larger than a third of the maximum Z get an extra waterline. The value
				// added is the midpoint of the gap.
				if (waterZs[i] - waterZs[i - 1] <= maxZDistance) continue;

				waterZs.Add((waterZs[i] + waterZs[i - 1])/2);
			}

			// deck waterline
			waterZs.Sort();
			var iWz = waterZs.Count;
			// The list is sorted, so the last element is the largest Z.
			if (maxZ - waterZs[iWz - 1] > maxZDistance)
			{
				// The height above the top waterline is split evenly. Example: MaxZ 12 and a top
				// height of 2 give a difference of 10 and two lines spaced 10/3 apart, at about
				// 5.33 and 8.67; none is placed at MaxZ itself.
				var maxWaterDiff = maxZ - waterZs[iWz - 1];
				var maxWaterLineCount = (int) (maxWaterDiff / maxZDistance);
				var waterLineDiff = maxWaterDiff / (maxWaterLineCount + 1);
				iWz = 0;
				for (; iWz < maxWaterLineCount; iWz++)
					waterZs.Add(waterZs.Last() + waterLineDiff);
			}

			// Each height gives one waterline: one Z intersection per section in X order, extended
			// at either end by hull CL intersections lying beyond the first or last section point.
			foreach (var z in waterZs)
			{
				var intersectedPoints = new List<Point3DExt>();

				foreach (var cs in curvesCrossSections)
					AddIntersection(intersectedPoints, cs, z, EnumIntersectPlane.Z);
				
				var intersectionsFromCenterline = Intersections(curveCL, z, EnumIntersectPlane.Z);
				if (intersectionsFromCenterline.Count > 0 && intersectedPoints.Count > 0)
					foreach (var newPoint in intersectionsFromCenterline)
					{
						if (newPoint.point3D.X < intersectedPoints[0].point3D.X)
						{
							intersectedPoints.Insert(0, newPoint);
						}
						else if (newPoint.point3D.X > intersectedPoints.Last().point3D.X)
						{
							intersectedPoints.Add(newPoint);
						}
					}

				// removes doublets mad needed for symmetric bows
				if (intersectedPoints.Count > 2)
				{
					// Only a duplicate at the start is removed, and only when more than two points
					// are present.
					if (intersectedPoints[0].point3D.DistanceTo(intersectedPoints[1].point3D) < 0.001)
						intersectedPoints.RemoveAt(0);
				}
				// breaks into pieces around bow
				intersectedPoints.BreakLineAtAngleAbove(45);

				// A waterline needs two points; its name carries Z with two decimals, for example
				// WLz2.00.
				if (intersectedPoints.Count > 1)
					curvesSplines.Add(CreateAndBuildCurveConcept(geometryPart, "WLz" + z.ToString("F2", CultureInfo.InvariantCulture), intersectedPoints,
						EnumProjection.Z));
			}

			// Add the deck edge curves from deck corners to edge of the deck
			var li = new List<Point3DExt>();
			// For each section, the last free curve point other than the end is used when its Z is
			// at least 95% of the end height and its Y is under 90% of the deck corner Y.
			// Consecutive such sections form a DeckLine curve with fixed angles, numbered from 1.
			var nr = 1;
			for(var i = 0; i < curvesCrossSections.Count; i++)
			{
				var curve = curvesCrossSections[i].Curve;
				var freePoints = curve.GetFreePoints();
				if(freePoints.Contains(curve.CurvePoints.Last()))
					freePoints.Remove(curve.CurvePoints.Last());
				var deckCorner = curvesCrossSections[i].FindDeckCorner().LastOrDefault();
				var last = freePoints.LastOrDefault();
				if((last != null) && (deckCorner != null) && (last.Z >= curve.CurvePoints.Last().Z * 0.95) && (last.Y < deckCorner.point3D.Y * 0.9 ))
				{
					li.Add(new Point3DExt(freePoints.Last().Point3D, curvesCrossSections[i])
					{
						angleOutCode = EnumAngleCode.DEG_FIXED,
						angleInCode = EnumAngleCode.DEG_FIXED
					});
				}
                else if(li.Count > 2)
				{
					curvesDeckLine.Add(CreateAndBuildCurveConcept(geometryPart, String.Concat("DeckLine", nr++), li));
					li.Clear();
				}
			}
			if(li.Count > 2)
			{
				curvesDeckLine.Add(CreateAndBuildCurveConcept(geometryPart, String.Concat("DeckLine", nr++), li));
			}

			// All curves go into one through-curves definition in a fixed order: corner and flat
			// curves, hull CL, sections, knuckles, waterlines, deck CL and deck lines. The surface
			// is then built as BASELINE with GeometryAsyncService.Service.
			if(makeSurfaces)
			{
				ThroughCurvesSurfaceDefinition surfaceDefinition = new ThroughCurvesSurfaceDefinition();
				foreach(var curve in curves)
					surfaceDefinition.Curves.Add(curve);
				surfaceDefinition.Curves.Add(curveCL);
				foreach(var curve in curvesCrossSections)
					surfaceDefinition.Curves.Add(curve);
				foreach(var curve in knuckleCurves)
					surfaceDefinition.Curves.Add(curve);
				foreach(var curve in curvesSplines)
					surfaceDefinition.Curves.Add(curve);
				if(curveCLdeck != null)
					surfaceDefinition.Curves.Add(curveCLdeck);
				foreach(var curve in curvesDeckLine)
					surfaceDefinition.Curves.Add(curve);

				var surface = geometryPart.CreateSurfaceConcept(surfacename);
				surface.Definition = surfaceDefinition;
				surface.FunctionType = EnumSurfaceFunctionType.BASELINE;
				surface.BuildGeometry(GeometryAsyncService.Service, null);
			}

		}


		/// <summary>
		/// Joins a group of knuckle points that share a centimetre Z. The X window reaches 0.00001
		/// past the sections before and after the group, and stays open at ±9999 at the list ends
		/// or for points not on a section. The tolerance is the group's Z spread plus 0.001, at the
		/// first point's Z. Example: knuckles on sections 3 to 7 collect points on sections 2 to 8.
		/// </summary>
		private List<Point3DExt> MakeWaterlinePts(List<Point3DExt> knucklePts, CurveConcept clCurve, List<CurveConcept> csCurves, double toleranceZ)
		{
			double minX;
			double maxX;
			var reduced = knucklePts.OrderBy(p => p.point3D.X).ToList();
			var firstIndex = csCurves.IndexOf(reduced[0].curve);
            var lastIndex = csCurves.IndexOf(reduced.Last().curve);
			if (firstIndex > 0)
				minX = csCurves[firstIndex - 1].Curve.CurvePoints[0].X - 0.00001;
            else
				minX = -9999;

			if (lastIndex > 0 && lastIndex < csCurves.Count - 1)
				maxX = csCurves[lastIndex + 1].Curve.CurvePoints[0].X + 0.00001;
            else
				maxX = 9999;
            
			return MakeWaterlineCurvePts(clCurve, csCurves, knucklePts[0].point3D.Z, minX, maxX,
				Math.Abs(knucklePts.Max(p => p.point3D.Z) - knucklePts.Min(p => p.point3D.Z)) + 0.001);
		}

		/// <summary>
		/// Walks the sections between minX and maxX in list order. Each section gives the knuckle
		/// point nearest Z within the tolerance, else the plain Z intersection; sections with
		/// neither are left out. If any section gave a point, hull CL intersections at Z inside the
		/// window are added before the first or after the last point.
		/// </summary>
		private List<Point3DExt> MakeWaterlineCurvePts(CurveConcept clCurve, List< CurveConcept> csCurves, double Z, double minX, double maxX, double toleranceZ = 0.1) {
			var pointsForCurve = new List<Point3DExt>();

			int cntCsPoints = 0;
			foreach(var curve in csCurves) {
				if(curve.Curve.CurvePoints[0].X < minX) {
					continue;
				} else if(curve.Curve.CurvePoints[0].X > maxX) {
					break;
				}
				var knucklePoint = curve.FindKnucklePoints(Z - toleranceZ, Z + toleranceZ).Nearest(double.NaN, double.NaN, Z);
				if(knucklePoint != null)
                {
					pointsForCurve.Add(knucklePoint);
					cntCsPoints++;
				}
                else
				{
					var point = Intersect(curve, Z, EnumIntersectPlane.Z);
					if(point != null)
                    {
						pointsForCurve.Add(point);
						cntCsPoints++;
					}
				}

			}
			if(cntCsPoints > 0) {
				foreach(var cp in Intersections(clCurve, Z, EnumIntersectPlane.Z)) {
					if(cp.point3D.X < maxX && cp.point3D.X > pointsForCurve.Last().point3D.X) {
						pointsForCurve.Add(cp);
					} else if(cp.point3D.X > minX && cp.point3D.X < pointsForCurve[0].point3D.X) {
						pointsForCurve.Insert(0, cp);
					}
				}
			}
			return pointsForCurve;
		}

		/// <summary>
		/// Builds a knuckle line from one point. A point on the CL curve is joined to sections
		/// toward ModelMidX, stopping 3 short of it, so the line covers only its own end of the
		/// model. A point on a section takes numAft sections before it and numFwd after it. Each
		/// section gives its first knuckle point within the tolerance, else a plain Z intersection.
		/// </summary>
		List<Point3DExt> MakeWaterlinePts(Point3DExt knucklePt, CurveConcept clCurve, List<CurveConcept> csCurves,
			int numAft, int numFwd, double toleranceZ = 0.1)
		{
			var knuckleLine = new List<Point3DExt>();
			// Wenn keinen Point, dann nichts
			if (knucklePt == null) return knuckleLine;
			// Wenn Knuckle auf der Cl-Kurve liegt, dann aus CL in Richtung Heck oder Bug
			if (knucklePt.curve == clCurve)
			{
				// Above ModelMidX the walk runs down from the last section; the loop never reaches
				// index 0, and points are appended in falling X.
				if (knucklePt.point3D.X > ModelMidX)
				{
					knuckleLine.Add(knucklePt);
					for (var i = csCurves.Count - 1; i > 0; i--)
					{
						if (csCurves[i].Curve.CurvePoints.First().X >= knucklePt.point3D.X)
							continue;
						if (csCurves[i].Curve.CurvePoints.First().X < ModelMidX + 3)
							break;
						var kpts = csCurves[i].FindKnucklePoints(knucklePt.point3D.Z - toleranceZ,
							knucklePt.point3D.Z + toleranceZ);
						if (kpts.Count > 0)
							knuckleLine.Add(kpts[0]);
						else
						{
							var pt = Intersect(csCurves[i], knucklePt.point3D.Z, EnumIntersectPlane.Z);
							if (pt != null)
								knuckleLine.Add(pt);
						}
					}
				}
				else
				{
					knuckleLine.Add(knucklePt);
					// Below ModelMidX the walk runs up from the first section, does not visit the
					// last one, and uses a tolerance of 0.1.
					for (var i = 0; i < csCurves.Count - 1; i++)
					{
						if (csCurves[i].Curve.CurvePoints.First().X <= knucklePt.point3D.X)
							continue;
						if (csCurves[i].Curve.CurvePoints.First().X > ModelMidX - 3)
							break;
						var kpts = csCurves[i].FindKnucklePoints(knucklePt.point3D.Z - 0.1,
							knucklePt.point3D.Z + 0.1);
						if (kpts.Count > 0)
						{
							knuckleLine.Add(kpts[0]);
						}
						else
						{
							var pt = Intersect(csCurves[i], knucklePt.point3D.Z, EnumIntersectPlane.Z);
							if (pt != null) knuckleLine.Add(pt);
						}
					}
				}
			}

			else
			{
				var index = csCurves.IndexOf(knucklePt.curve);

				if (index >= 0)
				{
					// Clamping keeps the window inside the list at the start. Example: index 0
					// with numAft 1 becomes 1, so sections 0 to 2 are used; the upper end is cut
					// at the list size.
					if (index < numAft)
						index = numAft;

					// knucklePt ist auf einem Spannt. Jetzt aft und Forward je num cross-sectons suchen ...
					for (var i = index - numAft; i <= index + numFwd && i < csCurves.Count; i++)
					{
						var kpts = csCurves[i].FindKnucklePoints(knucklePt.point3D.Z - toleranceZ,
							knucklePt.point3D.Z + toleranceZ);
						if (kpts.Count > 0)
							knuckleLine.Add(kpts[0]);
						else
						{
							var pt = Intersect(csCurves[i], knucklePt.point3D.Z, EnumIntersectPlane.Z);
							if (pt != null) knuckleLine.Add(pt);
						}
					}
				}
			}

			return knuckleLine;
		}


		/// <summary>
		/// Puts every single section in rising Z order, with the first Z not above the last. It
		/// then orders the single sections of each table section so the first has the lower top.
		/// </summary>
		void NormalizeDirections()
		{
			foreach (var tableSection in _sections.Values)
			{
				//Normalize single sections.
				foreach (var section in tableSection)
				{
					if (section.First().Z > section.Last().Z)
						section.Reverse();
				}

				//Normalize overall direction.
				if (tableSection.Count > 1)
				{
					if (tableSection.First().Max(p => p.Z) > tableSection.Last().Max(p => p.Z))
						tableSection.Reverse();
				}
			}
		}

		/// <summary>
		/// Counts sections whose last port point lies within 0.001 of Y = 0; a tie returns false.
		/// Example: 6 of 10 sections ending there gives true.
		/// </summary>
		bool IsDeckDefined()
		{
			var countClZero = 0;
			var countClNotZero = 0;

			foreach (var section in _sections.Values)
				if (Math.Abs(section.Port.Last().Last().Y) < 0.001)
					countClZero++;
				else
					countClNotZero++;

			return countClNotZero < countClZero;
		}

		/// <summary>
		/// Fills only empty CL polylines, one point per section in key order. The deck line comes
		/// from the last PortUpper point and the hull line from the first, both moved to Y = 0.
		/// </summary>
		void MakeCenterLines()
		{
			if (_clDeck == null || _clDeck.Count <= 0)
			{
				_clDeck = new List<Point3D>();
				foreach (var section in _sections.Values)
				{
					var pt = section.PortUpper.LastOrDefault();
					_clDeck.Add(new Point3D(pt.X, 0, pt.Z));
				}
			}
			if (_clHull == null || _clHull.Count <= 0)
			{
				_clHull = new List<Point3D>();
				foreach (var section in _sections.Values)
				{
					var pt = section.PortUpper.FirstOrDefault();
					_clHull.Add(new Point3D(pt.X, 0, pt.Z));
				}
			}
		}

		/// <summary>
		/// Rebuilds _clHull in key order with X increasing; a section is used only when its lowest
		/// point lies beyond the X reached so far. Any _cl polyline whose X range strictly contains
		/// that point is appended whole. The FindClPoint result is appended when it lies beyond the
		/// last X. The last appended X becomes the new limit, so sections inside an appended
		/// polyline are skipped.
		/// </summary>
		void MakeLowerCL()
		{
			_clHull = new List<Point3D>();

			var lastMaxX = double.MinValue;
			foreach (var section in _sections.Values)
			{
				var sectionPoints = section.PortLowest;
				var actPoint = sectionPoints.FirstOrDefault();

				// Nur wenn Punkt am weitesten hinten liegt
				if (!(lastMaxX < actPoint.X)) continue;

				// Punkt in Plate Cl suchen
				foreach (var cl in _cl)
				{
					var minX = cl.Min(p => p.X);
					var maxX = cl.Max(p => p.X);
					if (actPoint.X > minX && actPoint.X < maxX)
						_clHull.AddRange(cl);
				}

				// Punkt auf Bodenkontur suchen
				var clPoint = FindClPoint(sectionPoints);
				if (clPoint != null)
				{
					if (_clHull.Count == 0 || (_clHull.Count > 0 && _clHull[_clHull.Count - 1].X < clPoint.Value.X))
					{
						_clHull.Add(clPoint.Value);
					}
				}

				lastMaxX = _clHull[_clHull.Count - 1].X;
			}
		}

		/// <summary>
		/// Finds where a section's lowest polyline meets Y = 0. A first point already within
		/// Tolerance.Snap of Y = 0 is returned moved onto it. Otherwise the points, all set to the
		/// first point's X, are laid out reversed and then mirrored to negative Y, so a spline
		/// through them crosses Y = 0. That crossing is returned with Y set to 0, or null when none
		/// is found.
		/// </summary>
		Point3D? FindClPoint(XSingleSection polyline)
		{
			var refPoint = polyline.FirstOrDefault();
			if (Math.Abs(refPoint.Y) < Tolerance.Snap)
				return new Point3D(refPoint.X, 0.0, refPoint.Z);

			var curve = new Curve {SplineType = EnumSplineType.SPLINE_THROUGH_POINTS};

			foreach (var pt in polyline)
				curve.CurvePoints.Add(new CurvePoint(new Point3D(refPoint.X, pt.Y, pt.Z)));

			curve.CurvePoints.Reverse();

			foreach (var pt in polyline)
				curve.CurvePoints.Add(new CurvePoint(new Point3D(refPoint.X, -pt.Y, pt.Z)));

			curve.CurvePlane = EnumProjection.YZ_PLANE_AROUND_X;
			curve.ProjectionPlane = EnumProjection.X;
			curve.ProjectionPoints.Add(curve.CurvePoints[0]);
			curve.DoSortCurvePoints = false;
			curve.CreateCurveSegments();

			var pFirst = curve.Intersect(curve.Segments, EnumIntersectPlane.Y, EnumIntersectAsign.VALUE_EVERYWHERE, 0.0,
				null, true, EnumProjectToPlane.YZ_PLANE);


			return pFirst != null
				? (Point3D?) new Point3D(((PointObject) pFirst).X, 0.0, ((PointObject) pFirst).Z)
				: null;
		}

		/// <summary>
		/// Returns positions that split each gap wider than maxStep into equal parts, and sorts the
		/// list passed in. Example: a gap from 0 to 25000 with maxStep 10000 gives intDiff 2 and,
		/// by integer division, a step of 8333, adding 16666 and 8333. A gap of exactly maxStep
		/// gets one midpoint.
		/// </summary>
		static List<int> NewXposForBigSteps(List<int> xPositions, double maxStep)
		{
			//sort by section number
			xPositions.Sort();

			var retVal = new List<int>();

			for (var i = 1; i < xPositions.Count; i++)
			{
				var diff = xPositions[i] - xPositions[i - 1];
				var intDiff = (int) (diff/maxStep);
				if (intDiff <= 0) continue;

				var stp = diff/(intDiff + 1);

				for (; intDiff > 0; intDiff--)
					retVal.Add(xPositions[i - 1] + intDiff*stp);
			}

			return retVal;
		}

		/// <summary>
		/// Drops each point closer than 0.0009 to its predecessor in the original list, working on
		/// the list passed in; removal runs from the end so the stored indices stay valid.
		/// </summary>
		static void RemoveDuplicatedPoints(List<Point3D> list)
		{
			const double tol = 0.0009;
			var rmIndex = new List<int>();
			for (var i = 1; i < list.Count; i++)
			{
				if (list[i].DistanceTo(list[i - 1]) < tol)
					rmIndex.Add(i);
			}

			for (var i = rmIndex.Count - 1; i >= 0; i--)
				list.RemoveAt(rmIndex[i]);
		}

		/// <summary>
		/// Removes interior points where the direction changes by less than 0.9. After a removal
		/// the next point is skipped for that pass, so two neighbours never go together. Passes
		/// repeat until nothing is removed or maxLoops runs out.
		/// </summary>
		private static void RemovePointsOnStraightLines(List<Point3D> list, int maxLoops = 1000)
		{
			int num;
			do
			{
				num = list.Count;
				var rmIndex = new List<int>();

				for (var i = 1; i < list.Count - 1; i++)
				{
					var angle = Vector3D.AngleBetween(
						new Vector3D(list[i].X - list[i - 1].X, list[i].Y - list[i - 1].Y, list[i].Z - list[i - 1].Z),
						new Vector3D(list[i + 1].X - list[i].X, list[i + 1].Y - list[i].Y, list[i + 1].Z - list[i].Z));

					if (angle >= 0.9) continue;
					rmIndex.Add(i);
					i++;
				}

				for (var i = rmIndex.Count - 1; i >= 0; i--)
					list.RemoveAt(rmIndex[i]);

				if (num <= list.Count) break;
			} while (--maxLoops > 0);
		}





    	/// <summary>
    	/// Returns the axis definition of the first intersection at value, or null when there is
    	/// none.
    	/// </summary>
    	static CurveAxisPointDefinition CreateCurveAxisPointDefinition(CurveConcept curve, double value, EnumIntersectPlane plane)
		{
			var points = Intersections(curve, value, plane);
			if(points.Count >= 1) return points[0].def;
			return null;
		}

		/// <summary>
		/// Attaches a definition that places the point where the curve meets the given plane at
		/// value. CurveConceptAddPoint later creates the curve point from this definition instead
		/// of from fixed coordinates.
		/// </summary>
		static void AddCurveAxisPointDefinition(Point3DExt point, CurveConcept curve, double value, EnumIntersectPlane plane)
		{
			point.def = new CurveAxisPointDefinition();
			point.def.Curve = (Reference<CurveConcept>)curve;
			point.def.AxisValue = new LengthParameter(value);
			point.def.AxisType = plane;
			point.def.AxisAsign = EnumIntersectAsign.VALUE_EVERYWHERE;
		}

		/// <summary>
		/// Returns one intersection as a point tied to the curve by an axis definition, or null;
		/// meter is the plane position along the given axis.
		/// </summary>
		static Point3DExt Intersect(CurveConcept curve, double meter, EnumIntersectPlane plane) {
			var point = curve.Curve.Intersect(curve.Curve.Segments, plane, EnumIntersectAsign.VALUE_EVERYWHERE, meter, null,
				true, EnumProjectToPlane.YZ_PLANE);
			if(point != null) {
				var outPoint = new Point3DExt(point.Point3D, curve);
				AddCurveAxisPointDefinition(outPoint, curve, meter, plane);
				return outPoint;
			}
			return null;
		}

		/// <summary>
		/// Like Intersect, but keeps every solution candidate in the order the curve returns them;
		/// callers pick the one they need by Z or X.
		/// </summary>
		static List<Point3DExt> Intersections(CurveConcept curve, double meter, EnumIntersectPlane plane)
		{
			var points = new List<Point3DExt>();
			var y = curve.Curve.IntersectFindSolutionCandidates(
				curve.Curve.Segments, plane, meter, EnumProjectToPlane.YZ_PLANE);
			foreach (var point in y)
			{
				var p = new Point3DExt(point.Point3D, curve);
				AddCurveAxisPointDefinition(p, curve, meter, plane);
				points.Add(p);
			}
			return points;
		}

		/// <summary>
		/// Appends the single intersection when there is one; the result tells whether anything was
		/// added.
		/// </summary>
		static bool AddIntersection(List<Point3DExt> addToList, CurveConcept curve, double meter, EnumIntersectPlane plane)
		{
			var y = Intersect(curve, meter, plane);
			if (y != null)
			{
				addToList.Add(y);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Finds two places where the hull CL reverses in X. The polyline is copied and turned so
		/// its first point has the smaller X. Points below Z 0.9 count as bottom points, and the
		/// lowest and highest of their indices bound the bottom. From the upper bound upward,
		/// innerBulb is the point where X starts rising again after falling. From the lower bound
		/// toward index 0, innerPropShaft is the point where X turns from rising back to falling.
		/// Fewer than four points give two nulls.
		/// </summary>
		void GetConcavePointsCL(List<Point3D> polyline, out Point3D? innerBulb, out Point3D? innerPropShaft)
		{
			innerBulb = null;
			innerPropShaft = null;

			if (polyline.Count < 4) return;
			var bowIsAtSmallerX = polyline[0].X < polyline[polyline.Count - 1].X;
			var points = polyline.ToList();

			if (!bowIsAtSmallerX)
				points.Reverse();

			// bower and stern shape point
			var allBottomPoints = FindAllBottomPoints(points);
			var bowerIndex = Math.Min(points.IndexOf(allBottomPoints[0]), points.IndexOf(allBottomPoints[allBottomPoints.Count - 1]));
			var sternIndex = Math.Max(points.IndexOf(allBottomPoints[0]), points.IndexOf(allBottomPoints[allBottomPoints.Count - 1]));

			// searching for peekes in X direction
			if(sternIndex > 0)
			{
				bool lastSeq=true;
				Point3D lastP = points[sternIndex - 1];
				for(int i=sternIndex;i<points.Count;i++)
				{
					var p = points[i];
					bool currSeq = p.X >= lastP.X;
					if(!lastSeq && currSeq) {
						innerBulb = lastP;
						break;
					}
					lastSeq = currSeq;
					lastP = p;
				}
			}
			if(bowerIndex > 0) {
				bool lastSeq = true; 
				Point3D lastP = points[bowerIndex + 1];
				for(int i = bowerIndex; i > 0; i--) {
					var p = points[i];
					bool currSeq = p.X <= lastP.X;
					if(!lastSeq && currSeq) {
						innerPropShaft = lastP;
						break;
					}
					lastSeq = currSeq;
					lastP = p;
				}
			}
		}

		static List<Point3D> FindAllBottomPoints(List<Point3D> points)
		{
			return points.FindAll(p => p.Z < 0.9);
		}

		/// <summary>
		/// Treats the polyline as a loop and splits it at the points nearest two fixed reference
		/// points: the part between them, ends included, and the rest, wrapped round the list end.
		/// The part with the lower minimum Z comes first. When both parts share minimum and maximum
		/// Z, a part with more than two points is returned alone. Any other case, or both reference
		/// points hitting one point, throws; the error is wrapped into one exception.
		/// </summary>
		static List<Point3D>[] SplitCenterLine(List<Point3D> polyline)
		{
			var cls = new List<Point3D>[2];

			var polyline1 = new List<Point3D>();
			var polyline2 = new List<Point3D>();

			try
			{
				var bowerPt = polyline.NearestPoint(new Point3D(900, 0, 100));
				var sternPt = polyline.NearestPoint(new Point3D(-100, 0, 100));

				var bowIndex = polyline.IndexOf(bowerPt);
				var sternIndex = polyline.IndexOf(sternPt);

				// forward and then aft
				if (bowIndex > sternIndex)
				{
					polyline1.AddRange(polyline.GetRange(sternIndex, bowIndex - sternIndex + 1));
					polyline2.AddRange(polyline.GetRange(bowIndex, polyline.Count - bowIndex));
					polyline2.AddRange(polyline.GetRange(0, sternIndex + 1));
				}
				else if (bowIndex < sternIndex) // aft and then forward
				{
					polyline1.AddRange(polyline.GetRange(bowIndex, sternIndex - bowIndex + 1));
					polyline2.AddRange(polyline.GetRange(sternIndex, polyline.Count - sternIndex));
					polyline2.AddRange(polyline.GetRange(0, bowIndex + 1));
				}
				else
				{
					throw new Exception("bowIndex = sternIndex = " + bowIndex);
				}

				// if both lines lie side by side at a common keel line - just normalize the direction
				var zBowLine1 = polyline1.Min(p => p.Z);
				var zBowLine2 = polyline2.Min(p => p.Z);
				var zSternLine1 = polyline1.Max(p => p.Z);
				var zSternLine2 = polyline2.Max(p => p.Z);

				if (zBowLine1 == zBowLine2 && zSternLine1 == zSternLine2)
				{
					if (polyline2.Count <= 2)
					{
						cls[0] = polyline1;
						cls[1] = null;
					}
					else if (polyline1.Count <= 2)
					{
						cls[0] = polyline2;
						cls[1] = null;
					}
					else
					{
						throw new Exception("Unknown center profile.");
					}
				}
				else if (zBowLine1 < zBowLine2)
				{
					cls[0] = polyline1;
					cls[1] = polyline2;
				}
				else if (zBowLine1 > zBowLine2)
				{
					cls[0] = polyline2;
					cls[1] = polyline1;
				}
				else
				{
					throw new Exception("Unknown center profile.");
				}
			}
			catch (Exception e)
			{
				throw new Exception("Unable to split centerline.", e);
			}

			return cls;
		}


		/// <summary>
		/// Creates a curve in the part, anchored at the first point, adds all points with their
		/// angle codes, tangents and definitions, and builds its geometry; pts must not be empty.
		/// </summary>
		public static CurveConcept CreateAndBuildCurveConcept(GeometryPartConcept part, string curveName, List<Point3DExt> pts, EnumProjection projection = EnumProjection.XYZ, EnumSideCode sideCode = EnumSideCode.SIDECODE_DEFAULT) {
			var curve = CreateCurveConcept(part, curveName, pts[0].point3D, EnumProjection.XYZ);
			foreach(var p in pts) {
				CurveConceptAddPoint(curve, p);
			}
			curve.BuildGeometry();
			return curve;
		}



		/// <summary>
		/// Creates a curve concept and sets its curve plane and initial projection point to match
		/// the projection. X gives a YZ plane at projpoint.X, Y an XZ plane at projpoint.Y, and Z
		/// an XY plane at projpoint.Z; anything else gives a free curve with all three coordinates.
		/// DoSortCurvePoints is set to false, and callers add points in the order the curve should
		/// follow.
		/// </summary>
		public static CurveConcept CreateCurveConcept(GeometryPartConcept part, string curveName, Point3D projpoint, EnumProjection projection = EnumProjection.XYZ, EnumSideCode sideCode = EnumSideCode.SIDECODE_DEFAULT) {
			var curve = part.CreateCurveConcept(curveName);
			curve.ProjectionPlane = projection;
			curve.SideCode = sideCode;
			switch(projection) {
				case EnumProjection.X:
					curve.CurvePlane = EnumProjection.YZ_PLANE_AROUND_X;
					var p1 = curve.CreateProjectionPointConcept();
					curve.SetInitialProjectionPointCoordinates(p1, new List<double> { projpoint.X });
					break;
				case EnumProjection.Y:
					curve.CurvePlane = EnumProjection.XZ_PLANE_AROUND_Y;
					var p2 = curve.CreateProjectionPointConcept();
					curve.SetInitialProjectionPointCoordinates(p2, new List<double> { projpoint.Y });
					break;
				case EnumProjection.Z:
					curve.CurvePlane = EnumProjection.XY_PLANE_AROUND_Z;
					var p3 = curve.CreateProjectionPointConcept();
					curve.SetInitialProjectionPointCoordinates(p3, new List<double> { projpoint.Z });
					break;
				default:
					curve.CurvePlane = EnumProjection.XYZ;
					var p4 = curve.CreateProjectionPointConcept();
					curve.SetInitialProjectionPointCoordinates(p4, new List<double> { projpoint.X, projpoint.Y, projpoint.Z });
					break;
			}

			curve.DoSortCurvePoints = new BoolParameter(false);
			return curve;
		}

		/// <summary>
		/// Forwards a point together with its angle codes, tangent directions and axis definition.
		/// </summary>
		static void CurveConceptAddPoint(CurveConcept scurve, Point3DExt point) {
			CurveConceptAddPoint(scurve, point.point3D, point.angleInCode, point.angleOutCode, point.directionIn, point.directionOut, point.def);
		}

		/// <summary>
		/// Adds a point with undefined tangents, so only the angle codes apply.
		/// </summary>
		static void CurveConceptAddPoint(CurveConcept scurve, Point3D point, EnumAngleCode angleInCode = EnumAngleCode.DEG_FREE, EnumAngleCode angleOutCode = EnumAngleCode.DEG_FREE, CurveAxisPointDefinition def = null) {
			CurveConceptAddPoint(scurve, point, angleInCode, angleOutCode, Vector3D.Undefined, Vector3D.Undefined, def);
		}

		/// <summary>
		/// A point with a definition is created without coordinates and takes its position from
		/// that definition; otherwise it is fixed at the given coordinates. A tangent is stored
		/// only when its angle code is DEG_DIRECTION and the vector is defined.
		/// </summary>
		static void CurveConceptAddPoint(CurveConcept scurve, Point3D point, EnumAngleCode angleInCode, EnumAngleCode angleOutCode, Vector3D directionIn, Vector3D directionOut, CurveAxisPointDefinition def) {
			CurvePointConcept spoint = null;
			if(def != null) {
				spoint = scurve.CreateCurvePointConcept();
			} else {
				spoint = scurve.CreateCurvePointConcept(point.X, point.Y, point.Z);
			}

			spoint.AngleInCode = angleInCode;
			spoint.AngleOutCode = angleOutCode;
			if(spoint.AngleInCode == EnumAngleCode.DEG_DIRECTION && !Vector3D.IsUndefined(directionIn)) {
				spoint.Point.DirectionIn = (Vector3DS)directionIn;
			}
			if(spoint.AngleOutCode == EnumAngleCode.DEG_DIRECTION && !Vector3D.IsUndefined(directionOut)) {
				spoint.Point.DirectionOut = (Vector3DS)directionOut;
			}
			if(def != null) {
				spoint.DefinitionProperty.Value = def;
			}
		}




		/// <summary>
		/// Adds a filtered polyline to a curve, optionally cut to the stretch between from and to.
		/// Duplicates are removed from the list passed in, the rest is thinned with
		/// DouglasPeuckerReduction(0.01), and only bend points are kept. Bends above 20 get fixed
		/// angles on both sides, gentler bends are fixed only next to a straight stretch, and
		/// points on straight runs are dropped. The curve starts and ends with fixed points.
		/// </summary>
		static void AddPointsFilteredCurveConcept(CurveConcept curve, List<Point3D> points, Point3DExt from = null, Point3DExt to = null) {

			if(from != null && to != null) {
				// When from and to lie within 1 mm of each other, nothing is added and the curve
				// stays empty.
				if(from.point3D.DistanceTo(to.point3D) < 0.001) return;
			}

			RemoveDuplicatedPoints(points);

			points = points.DouglasPeuckerReduction(0.01);

			var inter1 = Point3D.Undefined;
			var inter2 = Point3D.Undefined;

            if (from != null) {
				// A cut point is the polyline point nearest from or to; it is ignored when farther
				// than 0.1 or when it equals the origin.
				var dist = points.Min(p => p.DistanceTo(from.point3D));
				inter1 = points.FirstOrDefault(p => p.DistanceTo(from.point3D) <= dist + 0.0001);
				if ((inter1.Equals(Point3D.Origin) || (dist > 0.1)))
					inter1 = Point3D.Undefined;
			}
			if (to != null)
            {
				var dist = points.Min(p => p.DistanceTo(to.point3D));
				inter2 = points.FirstOrDefault(p => p.DistanceTo(to.point3D) <= dist + 0.0001);
				if ((inter2.Equals(Point3D.Origin) || (dist > 0.1)))
					inter2 = Point3D.Undefined;
			}

			// end is the index of the cut point for to, or the last index.
			var end = Point3D.IsUndefined(inter2) ? points.Count - 1 : points.IndexOf(inter2);

			int start;
            if (!Point3D.IsUndefined(inter1))
            {
				CurveConceptAddPoint(curve, from.point3D, EnumAngleCode.DEG_FIXED, EnumAngleCode.DEG_FIXED, from.def);
				// With a cut at from, the from point replaces the points up to inter1, and the
				// walk starts after it.
				start = points.IndexOf(inter1) + 1;
				if (start <= 0)
					start = 1;
			}
            else if (from != null)
            {
				// When from lies too far from the polyline, it is still added, followed by a free
				// first point.
				CurveConceptAddPoint(curve, from.point3D, EnumAngleCode.DEG_FIXED, EnumAngleCode.DEG_FIXED, from.def);
				CurveConceptAddPoint(curve, points[0]);
				start = 1;
			}
            else
            {
                CurveConceptAddPoint(curve, points[0], EnumAngleCode.DEG_FIXED, EnumAngleCode.DEG_FIXED);
				start = 1;
			}

			var breakIndex = new List<int>();
			var angleIndex = new List<int>();
			var fixedIndex = new List<int>();

			// itm holds the index of the last kept point; lastConnected says the previous point
			// lay on a straight line.
			var itm = start - 1;
			var lastConnected = false;

			for(var i = start; i < end; i++)
			{
				var angle = Vector3D.AngleBetween(
					new Vector3D(points[i].X - points[i - 1].X, points[i].Y - points[i - 1].Y,
						points[i].Z - points[i - 1].Z),
					new Vector3D(points[i + 1].X - points[i].X, points[i + 1].Y - points[i].Y,
						points[i + 1].Z - points[i].Z));

				var distPrev = points[i].DistanceTo(points[itm]);
				var distNext = i >= points.Count - 1 ? 0 : points[i].DistanceTo(points[i + 1]);
				// Example: points (0,0,0), (0,0,1), (0,0,2) and (0,1,2) give an angle of 0 at
				// index 1, which marks a straight run, and 90 at index 2, which becomes a corner
				// fixed in both directions.
				if(angle < 0.1 || angle > 179.9)
				{
					lastConnected = true;
                }
                else if(angle > 20)
				{
					angleIndex.Add(i);
					breakIndex.Add(i);
					if(lastConnected)
						fixedIndex.Add(i);
					lastConnected = false;
					itm = i;
                } 
				else
				{
					// A gentle bend is kept only when it lies at least 1 from the last kept point
					// or from the next point; closer ones are dropped.
					const double max = 1;
					if(distPrev < max && distNext < max) {
						lastConnected = false;
                        // Does not add index to break index, so if this point causes a break anyway, it wont be added
					}
                    else
                    {
						if (lastConnected)
							fixedIndex.Add(i);
						lastConnected = false;
						breakIndex.Add(i);
						itm = i;
					}
				}
			}

			// Kept points are written in order. Sharp corners are fixed both ways. Other points
			// are fixed on the in side when they follow a straight run, and on the out side when
			// the next kept point does.
			for(var i = 0; i < breakIndex.Count; i++)
            {
				var cur = breakIndex[i];
				EnumAngleCode coincompmar, coincompnext;
				coincompmar = coincompnext = EnumAngleCode.DEG_FREE;
				
				if(angleIndex.Contains(cur)) 
				{
					coincompmar = coincompnext = EnumAngleCode.DEG_FIXED;
                }
                else 
				{
                    if (fixedIndex.Contains(cur))
						coincompmar = EnumAngleCode.DEG_FIXED;
                    if (i < breakIndex.Count - 1 && fixedIndex.Contains(breakIndex[i+1]))
                        coincompnext = EnumAngleCode.DEG_FIXED;
                }
				
				CurveConceptAddPoint(curve, points[cur], coincompmar, coincompnext);

			}

			// The end is the to point when a cut was found, else the last reduced point; both are
			// fixed.
			if (!Point3D.IsUndefined(inter2))
			{
				CurveConceptAddPoint(curve, to.point3D, EnumAngleCode.DEG_FIXED, EnumAngleCode.DEG_FIXED, to.def);
			}
            else
            {
				CurveConceptAddPoint(curve, points[end], EnumAngleCode.DEG_FIXED, EnumAngleCode.DEG_FIXED);
				if (to != null)
					Console.WriteLine("Did't find end point for " + to.point3D.ToString());
			}


			curve.MakeLongLinesStraight(4);
			curve.MakeHorizontalLinesStraight(0.001);
		}


		/// <summary>
		/// Add at least two points (Line)
		/// </summary>
		public void Add(int xmm, List<Point3D> points)
		{
			// Points for an X already present go into the same XSection, after
			// XSingleSection.SplitInSides divides them, so one key can hold several single
			// sections.
			if (!_sections.ContainsKey(xmm))
				_sections.Add(xmm, new XSection());

			_sections[xmm].AddRange(XSingleSection.SplitInSides(points));
		}

		public void AddCL(List<Point3D> cl)
		{
			// A null list is ignored.
			if (cl != null)
				_cl.Add(cl);
		}
		/// <summary>
		/// Both are recomputed from MinX and MaxX on every read.
		/// </summary>
		public double ModelLength => MaxX() - MinX();
		public double ModelMidX => MinX() + ModelLength / 2;

		/// <summary>
		/// Extent over all section points and, when present, all _cl points; LINQ Max throws when
		/// _sections is empty. MinX through MinZ follow the same pattern for the other axes.
		/// </summary>
		public double MaxX()
		{
			var val = _sections.Max(p => p.Value.Max(sec => sec.Max(pts => pts.X)));

			if (_cl.Count == 0) return val;
			var clVal = _cl.Max(p => p.Max(pts => pts.X));

			return Math.Max(val, clVal);
		}
		public double MinX()
		{
			var val = _sections.Min(p => p.Value.Min(sec => sec.Min(pts => pts.X)));

			if (_cl.Count == 0) return val;
			var clVal = _cl.Min(p => p.Min(pts => pts.X));

			return Math.Min(val, clVal);
		}
		public double MaxY()
		{
			var val = _sections.Max(p => p.Value.Max(sec => sec.Max(pts => pts.Y)));
			if (_cl.Count == 0) return val;
			var clVal = _cl.Max(p => p.Max(pts => pts.Y));
			return Math.Max(val, clVal);
		}
		public double MinY()
		{
			var val = _sections.Min(p => p.Value.Min(sec => sec.Min(pts => pts.Y)));
			if (_cl.Count == 0) return val;
			var clVal = _cl.Min(p => p.Min(pts => pts.Y));
			return Math.Min(val, clVal);
		}
		/// <summary>
		/// CreateSurface also uses this value for the 70% deck corner threshold and the waterline
		/// spacing.
		/// </summary>
		public double MaxZ()
		{
			var val = _sections.Max(p => p.Value.Max(sec => sec.Max(pts => pts.Z)));
			if (_cl.Count == 0) return val;
			var clVal = _cl.Max(p => p.Max(pts => pts.Z));
			return Math.Max(val, clVal);
		}

		public double MinZ()
		{
			var val = _sections.Min(p => p.Value.Min(sec => sec.Min(pts => pts.Z)));
			if (_cl.Count == 0) return val;
			var clVal = _cl.Min(p => p.Min(pts => pts.Z));
			return Math.Min(val, clVal);
		}
	}
}
