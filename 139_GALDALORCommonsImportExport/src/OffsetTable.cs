/*
 * Turns an offset table of hull cross sections, keyed by x in millimetres, plus optional
 * centre-line polylines into curves and a hull surface on a GeometryPart. Add and AddCL fill the
 * shared fields _sections and _cl. CreateSurface then orients the sections and derives a lower
 * (hull) and an upper (deck) centre line. It chooses the x positions to use and builds
 * cross-section, deck-corner, knuckle and waterline curves, which it feeds into one "Hull"
 * surface. CreatePureInputCurves instead turns the raw input into curves with no fitting. Point
 * coordinates are in metres, so x values are multiplied by 1000 and truncated or rounded wherever
 * they are compared with section keys, and both builders edit the stored point lists in place.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.ImportExport
{
    /// <summary>
    /// Holds the input table and all derived state. _clHull and _clDeck stay set after
    /// CreateSurface, so a later call reuses them unless a single full-length centre line is
    /// present, which overwrites them.
    /// </summary>
    internal class OffsetTable
    {
        /// <summary>
        /// Cross sections keyed by x in mm; the sorted keys make First the smallest x and Last the
        /// largest, and every key lookup in CreateSurface relies on this order.
        /// </summary>
        private SortedDictionary<int, XSection> _sections = new SortedDictionary<int, XSection>();
        /// <summary>
        /// Raw centre-line polylines from AddCL, stored as given; CreateSurface splits or copies
        /// them into _clHull and _clDeck.
        /// </summary>
        private List<List<Point3D>> _cl = new List<List<Point3D>>();
        /// <summary>
        /// Centre line along the hull bottom, taken from _cl or built by MakeLowerCL or
        /// MakeCenterLines; it becomes the CLhull curve that the deck-corner, knuckle and waterline
        /// steps all read.
        /// </summary>
        private List<Point3D> _clHull;
        /// <summary>
        /// Centre line along the deck; stays null when no deck is detected or when SplitCenterLine
        /// keeps only one usable part.
        /// </summary>
        private List<Point3D> _clDeck;

        /// <summary>
        /// maxStepX is the largest spacing in metres between chosen sections. A value of 0.1 or
        /// less keeps every section, larger values pick a few key sections and fill the gaps
        /// between them, and values below -1 skip building absent centre lines. With makeSurfaces
        /// false every curve is still created on geometryPart, but no surface is.
        /// </summary>
        public void CreateSurface(StructuralPartModel structuralPart, GeometryPart geometryPart, double maxStepX = 50, bool makeSurfaces = true)
        {
            // Must run first, because later steps read a single section's first point as its lower
            // end.
            NormalizeDirections();

            // True when most sections close at the centre plane at their top; it selects between
            // the deck-centre-line handling and the open-section handling below.
            bool isDeckDefined = IsDeckDefined();
            {
                // Recess points of the hull centre line from GetConcavePointsCL; they steer the x
                // positions and extra waterlines and stay null when no such turn is found.
                Point3D? innerBulb;
                Point3D? innerPropShaft;

                // Curves collected for the final surface. Helper curves tie deck corners to the
                // deck centre line and carry the deck lines.
                List<Curve> curvesK = new List<Curve>();
                Curve curveCLhull = null;
                Curve curveCLdeck = null;

                List<Curve> helperCurves = new List<Curve>();
                List<Curve> deckCornerCurves = new List<Curve>();
                List<Curve> curvesWL = new List<Curve>();
                List<Curve> curvesCS = new List<Curve>();
                // x of deck centre-line corners, truncated; a cross section starting at one of
                // these x values splits the lower deck-corner line there.
                List<int> deckCornerConcavePoints = new List<int>(); //in mm
                // Section keys at which cross-section curves are built.
                List<int> xPositions = new List<int>(); //in mm

                // The cast applies before the division: with 80 sections and a model length of
                // 95.3 m, (int)95.3 = 95 and integer division by 10 gives a 9 m step.
                if (maxStepX == 0 && _sections.Count > 70)
                    maxStepX = (int)this.ModelLength / 10;

                innerBulb = null;
                innerPropShaft = null;

                //Find center line for symetric hull
                if (_cl.Count == 1 && maxStepX > 0.1)
                {
                    //Symmetric along y=0
                    if (_cl[0].Max(pts => pts.X) - _cl[0].Min(pts => pts.X) >= this.ModelLength)
                    {
                        // Reached only when there is one centre line that spans the whole model
                        // and maxStepX is above 0.1. Without a deck the whole polyline becomes the
                        // hull line; otherwise it is cut into a lower and an upper part.
                        if (!isDeckDefined && _cl.Count == 1) //no stbd deck exists, must add stbd deck
                        {
                            _clHull = _cl[0];
                        }
                        else
                        {
                            // SplitCenterLine returns the lower part first. The second entry is
                            // null when both parts share their Z range and one has two points or
                            // fewer, and the call throws when the parts cannot be told apart.
                            var _cls = SplitCenterLine(_cl[0]);
                            _clHull = _cls[0];
                            _clDeck = _cls[1]; ;
                        }
                    }
                }

                // A maxStepX below -1 skips this, leaving any centre line that was not found as
                // null.
                if (maxStepX >= -1)
                {
                    // Without a deck the hull line is built from the lowest part of each section.
                    // With a deck, MakeCenterLines fills whichever of the two lines is still null
                    // or empty.
                    if (!isDeckDefined && this._clHull == null)
                    {
                        MakeLowerCL();
                    }
                    else if ((this._clDeck == null & isDeckDefined) || this._clHull == null)
                    {
                        MakeCenterLines();
                    }
                }

                if (_clHull != null)
                {
                    // Filtering reduces the raw polyline and marks knuckles with Angle90 codes,
                    // see MakeCurvePointsFiltered.
                    List<CurvePoint> curvePoints = MakeCurvePointsFiltered(_clHull);
                    curvePoints.SoftenShortSegmentsBetweenZ(2, curvePoints.Max(p => p.Z) * 0.7, tolerence: -9999.99);

                    // Projected onto ZX, the side view in which the centre line is drawn.
                    curveCLhull = CreateCurve(geometryPart, "CLhull", curvePoints, projection: EnumProjection.ZX);

                    // The recesses are searched on the raw point list, not on the filtered curve.
                    GetConcavePointsCL(_clHull, out innerBulb, out innerPropShaft);

                    if (_clDeck != null)
                    {
                        List<CurvePoint> curvePoints2 = MakeCurvePointsFiltered(_clDeck);
                        curveCLdeck = CreateCurve(geometryPart, "CLdeck", curvePoints2, projection: EnumProjection.ZX);

                        // Inner deck-line points whose in-angle code is Angle90 after filtering
                        // are its corners. Each corner x is taken once and kept twice: as a forced
                        // section position and as a marker where the lower deck-corner line is
                        // split later.
                        for (int i = 1; i < curvePoints2.Count - 1; i++)
                        {
                            if (curvePoints2[i].AngleInCode == EnumAngleCode.Angle90 &&
                                !deckCornerConcavePoints.Contains((int)(curvePoints2[i].X * 1000)))
                            {
                                xPositions.Add((int)Math.Round(curvePoints2[i].X * 1000, 0));
                                deckCornerConcavePoints.Add((int)(curvePoints2[i].X * 1000));
                            }
                        }
                    }
                }

                // With a step of 0.1 m or less every section key is used, and the corner positions
                // gathered above are replaced.
                if (maxStepX <= 0.1)
                {
                    xPositions.Clear();
                    xPositions.AddRange(_sections.Keys);

                }
                else
                {
                    //if we split the hull in more than 1 or 2 pieces, hard to create valid 3D geometry...
                    xPositions.Add(_sections.First().Key); //1st
                    // Key positions are the smallest key, the last key more than 800 mm below the
                    // bulb recess x (or the largest key without a bulb), and the first key past
                    // the shaft recess. With the recess at x = 95.0 m the bound is 95000 − 800 =
                    // 94200, so the largest key below 94200 is taken.
                    if (innerBulb != null)
                        xPositions.Add(_sections.Last(p => p.Key < (int)(innerBulb.Value.X * 1000 - 800)).Key); //last before bow
                    else
                        xPositions.Add(_sections.Last().Key); //last before stern
                    if (innerPropShaft != null)
                        xPositions.Add(_sections.First(p => p.Key > (int)(innerPropShaft.Value.X * 1000)).Key); //first behind stern

                    //ensure big enough steps in new x-positions
                    foreach (var newXposition in NewXposForBigSteps(xPositions, maxStepX * 1000))
                    {
                        int key = _sections.First(p => p.Key >= newXposition).Key;
                        if (!xPositions.Contains(key))
                            xPositions.Add(key);
                    }
                    // With more than two positions, the gap between the two largest gets extra
                    // sections at a quarter of the step, e.g. one per 2.5 m for a 10 m step.
                    // GetRange hands over a copy, so the sort inside NewXposForBigSteps leaves
                    // xPositions alone.
                    if (xPositions.Count > 2)
                    {
                        //ensure more CS lines towards the bulb because it is complicated
                        xPositions.Sort(); //MUST sort before GetRange
                        foreach (var newXposition in NewXposForBigSteps(xPositions.GetRange(xPositions.Count - 2, 2), maxStepX * 1000 / 4))
                        {
                            int key = _sections.First(p => p.Key >= newXposition).Key;
                            if (!xPositions.Contains(key))
                                xPositions.Add(key);
                        }
                    }
                }
                // Ascending x makes curvesCS run in x order. curvesCS.First and Last, the early
                // break in the windowed waterline search and the order of waterline crossing
                // points all depend on this.
                xPositions.Sort(); //MUST sort before Intersect


                foreach (int keyXpos in xPositions)
                {
                    // A position with no matching key is only reported, and no curve is made for
                    // it.
                    if (_sections.TryGetValue(keyXpos, out XSection xsec))
                    {
                        XSingleSection ssec = xsec.Port.First(); //first section is not always longest
                        // After NormalizeDirections this is the lower end of the part, and its x
                        // in metres names and places the section.
                        Point3D pt = ssec[0];
                        double xpost = pt.X;

                        CurvePoint deckCornerPort = null;
                        // Of the places where the hull centre line crosses this x, the lowest
                        // becomes the section's start. Only the end entries are compared, so the
                        // list is taken to run monotonically in Z.
                        List<CurvePoint> deckCornersPort = Intersections(curveCLhull, xpost, EnumIntersectPlane.ZX);
                        if (deckCornersPort.Count > 0)
                        {
                            if (deckCornersPort.First().Z > deckCornersPort.Last().Z)
                                deckCornersPort.Reverse();

                            deckCornerPort = deckCornersPort.First();
                        }

                        if (isDeckDefined && curveCLdeck != null)
                        {
                            CurvePoint deckCornerStb = null;
                            // On the deck centre line the highest crossing is taken as the
                            // section's end.
                            List<CurvePoint> deckCornersStb = Intersections(curveCLdeck, xpost, EnumIntersectPlane.ZX);
                            if (deckCornersStb.Count > 0)
                            {
                                if (deckCornersStb.First().Z < deckCornersStb.Last().Z)
                                    deckCornersStb.Reverse();

                                deckCornerStb = deckCornersStb.First();
                            }

                            // Start and end within 1 mm of each other make the filter return null,
                            // so that section is only reported.
                            List<CurvePoint> curvePoints = MakeCurvePointsFiltered(ssec, deckCornerPort, deckCornerStb);
                            curvePoints?.SoftenShortSegmentsBetweenZ(1, curvePoints.Max(p => p.Z) * 0.7, tolerence: 0.1);

                            if (curvePoints != null)
                            {
                                // A section whose points all share x within 0.1 mm is planar and
                                // gets a YZ projection; otherwise no projection plane is fixed.
                                // The name carries x with two decimals in invariant culture, e.g.
                                // CSx12.50.
                                EnumProjection projCS = Math.Abs(curvePoints.Max(p => p.X) - curvePoints.Min(p => p.X)) < 0.0001 ? EnumProjection.YZ : EnumProjection.ALL;
                                curvesCS.Add(CreateCurve(geometryPart, "CSx" + xpost.ToString("F2", CultureInfo.InvariantCulture), curvePoints, projCS));
                            }
                            else
                                Console.WriteLine("FAIL to make CS X: " + xpost.ToString("F3"));
                        }
                        else
                        {
                            // The section point nearest (pt.X, 199, 199) serves as the end, as
                            // there is no deck centre line to stop at.
                            CurvePoint deckCornerStb = new CurvePoint(ssec.NearestPoint(new Point3D(pt.X, 199, 199))); //no deck defined: only center-line exists

                            List<CurvePoint> curvePoints = MakeCurvePointsFiltered(ssec, deckCornerPort, deckCornerStb);
                            curvePoints.SoftenShortSegmentsBetweenZ(1, curvePoints.Max(p => p.Z) * 0.7, tolerence: 0.1);

                            // Same projection choice and naming as in the deck case.
                            EnumProjection projCS = Math.Abs(curvePoints.Max(p => p.X) - curvePoints.Min(p => p.X)) < 0.0001 ? EnumProjection.YZ : EnumProjection.ALL;
                            curvesCS.Add(CreateCurve(geometryPart, "CSx" + xpost.ToString("F2", CultureInfo.InvariantCulture), curvePoints, projCS));
                        }
                    }
                    else
                    {
                        Console.WriteLine("Fail to find cross section at x=" + keyXpos);
                    }
                }
                {
                    {
                        // This list collects the lower deck-corner line. The list opened next
                        // collects an upper one for sections that have two deck corners. Each is
                        // turned into a curve whenever its run ends.
                        List<CurvePoint> deckCornerPtsPort = new List<CurvePoint>();
                        {
                            List<CurvePoint> deckCornerPtsPrt = new List<CurvePoint>();
                            {
                                {
                                    CurvePoint firstCornerPtStb = null;
                                    CurvePoint lastCornerPtStb = null;
                                    if (curveCLdeck != null)
                                    {
                                        // The ends of the deck-corner line come from the deck
                                        // centre line, sorted by x, so the direction in which that
                                        // line was drawn does not matter.
                                        if (curveCLdeck.CurvePoints[0].X < curveCLdeck.CurvePoints[curveCLdeck.CurvePoints.Count - 1].X)
                                        {
                                            lastCornerPtStb = new CurvePoint(curveCLdeck.CurvePoints[curveCLdeck.CurvePoints.Count - 1]);
                                            firstCornerPtStb = new CurvePoint(curveCLdeck.CurvePoints[0]);
                                        }
                                        else
                                        {
                                            lastCornerPtStb = new CurvePoint(curveCLdeck.CurvePoints[0]);
                                            firstCornerPtStb = new CurvePoint(curveCLdeck.CurvePoints[curveCLdeck.CurvePoints.Count - 1]);
                                        }
                                    }
                                    else //no deck defined: only center-line exists
                                    {
                                        //Last curve point of CLHull, if beyond the last cross section
                                        if (curveCLhull.CurvePoints.Last().X > curvesCS.Last().CurvePoints.Last().X + 0.001)
                                            lastCornerPtStb = new CurvePoint(curveCLhull.CurvePoints.Last());
                                        //First curve point of CLHull, if beyond the first cross section
                                        if (curveCLhull.CurvePoints.First().X < curvesCS.First().CurvePoints.Last().X - 0.001)
                                            firstCornerPtStb = new CurvePoint(curveCLhull.CurvePoints.First());
                                    }


                                    if (firstCornerPtStb != null)
                                    {
                                        // Direction codes make the corner line leave its first end
                                        // along +y; the last end below enters along −y.
                                        firstCornerPtStb.AngleOutCode = EnumAngleCode.Direction;
                                        firstCornerPtStb.DirectionOut = (Vector3DS)new Vector3D(0, 1, 0);
                                        deckCornerPtsPort.Add(firstCornerPtStb);
                                    }

                                    foreach (var curveCS in curvesCS)
                                    {
                                        // At a deck centre-line corner the current lower line is
                                        // closed. The section is cut at the Z of the last
                                        // collected point, that cut ends the curve, and a fresh
                                        // list starts.
                                        if (deckCornerConcavePoints.Contains((int)(curveCS.CurvePoints[0].X * 1000)))
                                        {
                                            CurvePoint intP = Intersect(curveCS, deckCornerPtsPort.Last().Z, EnumIntersectPlane.XY);
                                            if (intP != null)
                                            {
                                                intP.AngleInCode = EnumAngleCode.Angle0;
                                                intP.AngleOutCode = EnumAngleCode.Angle0;
                                                deckCornerPtsPort.Add(intP);
                                                deckCornerPtsPort.BreakLineAtAngleAbove(45);
                                                // A closing run needs two points to become a curve;
                                                // shorter runs are discarded with the reset.
                                                if (deckCornerPtsPort.Count >= 2)
                                                    deckCornerCurves.Add(CreateCurve(geometryPart, "DeckCorner" + deckCornerCurves.Count, deckCornerPtsPort));
                                                deckCornerPtsPort = new List<CurvePoint>();

                                                //Create Port curves for boolean surface operation
                                                CurvePoint pt = Intersections(curveCLdeck, intP.X, EnumIntersectPlane.ZX).FirstOrDefault(p => { return Math.Abs(p.Z - intP.Z) < 0.001; });
                                                // The helper curve joins the cut point to the deck
                                                // centre-line point at the same x whose Z agrees
                                                // within 1 mm, projected in YZ.
                                                if (pt != null)
                                                    helperCurves.Add(CreateCurve(geometryPart, "HlpX" + deckCornerCurves.Count,
                                                        new List<CurvePoint>() { intP, pt }
                                                        , EnumProjection.YZ));
                                            }
                                        }

                                        // FindDeckCorner may give one or two points per section,
                                        // and the first is the lower corner. Sections whose corner
                                        // lies below 70% of the model's highest Z add nothing to
                                        // either line.
                                        List<CurvePoint> lpts = curveCS.FindDeckCorner();
                                        CurvePoint pDC = lpts.FirstOrDefault();
                                        if (pDC.Z < MaxZ() * 0.7)
                                            continue;

                                        pDC = new CurvePoint(pDC) { AngleInCode = EnumAngleCode.Angle0, AngleOutCode = EnumAngleCode.Angle0 };
                                        if (pDC != null)
                                        {
                                            // With two corners the upper one extends the upper
                                            // line. A new upper line starts from a copy of the
                                            // last lower point when the two lie within 0.9 m in Z.
                                            if (lpts.Count > 1)
                                            {
                                                CurvePoint pDC2 = lpts.Last();
                                                pDC2 = new CurvePoint(pDC2) { AngleInCode = EnumAngleCode.Angle0, AngleOutCode = EnumAngleCode.Angle0 };
                                                if (deckCornerPtsPrt.Count == 0 && deckCornerPtsPort.Count > 0 && Math.Abs(pDC2.Z - deckCornerPtsPort.Last().Z) < 0.9)
                                                {
                                                    CurvePoint dcpt2 = new CurvePoint(deckCornerPtsPort.Last()) { AngleInCode = EnumAngleCode.Angle0, AngleOutCode = EnumAngleCode.Angle0 };
                                                    deckCornerPtsPrt.Add(dcpt2);
                                                }
                                                deckCornerPtsPrt.Add(pDC2);
                                            }
                                            else if (deckCornerPtsPrt.Count >= 1)
                                            {
                                                deckCornerPtsPrt.Add(new CurvePoint(pDC));
                                                // A section with one corner closes an open upper
                                                // line at that corner, so this curve may have only
                                                // two points.
                                                deckCornerCurves.Add(CreateCurve(geometryPart, "DeckCornerUpper" + deckCornerCurves.Count, deckCornerPtsPrt));
                                                deckCornerPtsPrt.Clear();
                                            }
                                            deckCornerPtsPort.Add(pDC);
                                        }
                                    }


                                    if (lastCornerPtStb != null)
                                    {
                                        lastCornerPtStb.AngleInCode = EnumAngleCode.Direction;
                                        lastCornerPtStb.DirectionIn = (Vector3DS)new Vector3D(0, -1, 0);
                                        deckCornerPtsPort.Add(lastCornerPtStb);
                                    }

                                    // Runs still open at the end become curves only with three
                                    // points or more, unlike the two-point minimum at a
                                    // centre-line corner.
                                    if (deckCornerPtsPort.Count > 2)
                                        deckCornerCurves.Add(CreateCurve(geometryPart, "DeckCorner" + deckCornerCurves.Count, deckCornerPtsPort));
                                    if (deckCornerPtsPrt.Count > 2)
                                        deckCornerCurves.Add(CreateCurve(geometryPart, "DeckCornerUpper" + deckCornerCurves.Count, deckCornerPtsPrt));
                                }
                            }
                        }

                        // Z in cm of knuckle lines that reach at least half the sections;
                        // waterlines at these heights are not added again.
                        List<int> knuckleZ = new List<int>();
                        {
                            // Search bounds for knuckles: 1 m below the lowest deck-corner curve,
                            // and the fixed limit.
                            double knuckleMinZ = CurveExtensions.MinZ(deckCornerCurves) - 1;
                            const double limit = -99;
                            Dictionary<int, List<CurvePoint>> knuckleDictionary = new Dictionary<int, List<CurvePoint>>();

                            {
                                foreach (CurvePoint knucklePt in curveCLhull.FindKnucklePoints(knuckleMinZ, limit))
                                {
                                    // Points are grouped by Z truncated to cm, so 1.230 m and
                                    // 1.239 m share key 123 while 1.240 m starts a new group. Each
                                    // group yields at most one knuckle line.
                                    int k = (int)(knucklePt.Z * 100);
                                    if (!knuckleDictionary.ContainsKey(k))
                                        knuckleDictionary.Add(k, new List<CurvePoint>());
                                    knuckleDictionary[k].Add(knucklePt);
                                }
                            }

                            {
                                foreach (Curve csCurve in curvesCS)
                                {
                                    foreach (CurvePoint knucklePt in csCurve.FindKnucklePoints(knuckleMinZ, limit))
                                    {
                                        int k = (int)(knucklePt.Z * 100);
                                        if (!knuckleDictionary.ContainsKey(k))
                                            knuckleDictionary.Add(k, new List<CurvePoint>());
                                        knuckleDictionary[k].Add(knucklePt);
                                    }
                                }
                            }

                            foreach (var kvp in knuckleDictionary)
                            {
                                List<CurvePoint> knuckleWL = null;
                                // A lone knuckle point reaches only its neighbouring sections, or
                                // on the hull centre line the sections toward mid-length. A group
                                // spans the sections around its lowest-x and highest-x points.
                                if (kvp.Value.Count == 1)
                                    knuckleWL = MakeWaterlinePts(kvp.Value.First(), curveCLhull, curvesCS, 1, 1);
                                else
                                    knuckleWL = MakeWaterlinePts(kvp.Value, curveCLhull, curvesCS, toleranceZ: 0.01);

                                if (knuckleWL != null && knuckleWL.Count > 2)
                                {
                                    // Lines flat within 0.1 mm in Z get an XY projection. Only
                                    // lines of three points or more become curves, named by Z with
                                    // two decimals and marked as hull knuckles.
                                    EnumProjection projWL = Math.Abs(knuckleWL.Max(p => p.Z) - knuckleWL.Min(p => p.Z)) < 0.0001 ? EnumProjection.XY : EnumProjection.ALL;
                                    curvesK.Add(CreateCurve(geometryPart, "KnuckleZ" + knuckleWL[0].Z.ToString("F2", CultureInfo.InvariantCulture), knuckleWL, projWL, EnumSideCode.HullKnuckle));
                                }
                                // Integer half of the section count, so with four or fewer
                                // sections a two-point line counts even though it made no curve.
                                if (knuckleWL != null && knuckleWL.Count >= (curvesCS.Count / 2))
                                {
                                    int z = (int)(knuckleWL[0].Z * 100);
                                    if (!knuckleZ.Contains(z))
                                        knuckleZ.Add(z);
                                }
                            }
                        }

                        // Base waterline heights in metres are the bulb recess, the start of the
                        // first section, 0.1 and 2.0, and the shaft recess. Each height except the
                        // section start is skipped when a knuckle line already lies at the same Z
                        // in cm.
                        List<double> waterLineMeters = new List<double>();
                        {
                            if (innerBulb != null && !knuckleZ.Contains((int)(innerBulb.Value.Z * 100)))
                                waterLineMeters.Add(innerBulb.Value.Z);

                            waterLineMeters.Add(curvesCS.First().CurvePoints.First().Z); //first cross section start
                            // 10 and 200 are 0.1 m and 2.0 m in cm, matching the knuckleZ units.
                            if (!knuckleZ.Contains(10))
                                waterLineMeters.Add(0.1); //ballasted draft 0.1m

                            //knuckle pts at extreme aft, i.e. should be draft max and all dirt above are "white" rudders etc
                            if (!knuckleZ.Contains(200))
                                waterLineMeters.Add(2.0);
                        }

                        if (innerPropShaft != null && !knuckleZ.Contains((int)(innerPropShaft.Value.Z * 100)))
                            waterLineMeters.Add(innerPropShaft.Value.Z);

                        waterLineMeters.Sort();
                        {
                            // maxStepZ is a third of the model height. With maxZ 12 m it is 4 m:
                            // heights 0.1, 2.0 and 4.5 need no midpoints, and the 7.5 m left to
                            // the top gives one step of 7.5 / 2 = 3.75 m. So 8.25 is added, and
                            // the top itself never gets a waterline.
                            double maxZ = MaxZ();
                            double maxStepZ = maxZ / 3;
                            {
                                int numWaterLines = waterLineMeters.Count;
                                // The loop bound is the count before midpoints are added, so a
                                // newly added value is never compared again. The list is sorted
                                // after this loop, so its last entry is the highest.
                                for (int n = 1; n < numWaterLines; n++)
                                {
                                    // A wide gap gets only one midpoint, so a gap more than twice
                                    // maxStepZ still leaves steps above it.
                                    if (waterLineMeters[n] - waterLineMeters[n - 1] > maxStepZ)
                                        waterLineMeters.Add((waterLineMeters[n] + waterLineMeters[n - 1]) / 2);
                                }
                                waterLineMeters.Sort();

                                double distanceToTop = maxZ - waterLineMeters[waterLineMeters.Count - 1];
                                if (distanceToTop > maxStepZ)
                                {
                                    int numSteps = (int)(distanceToTop / maxStepZ);
                                    double stepZ = distanceToTop / (numSteps + 1);
                                    for (int n = 0; n < numSteps; n++)
                                        waterLineMeters.Add(waterLineMeters.Last() + stepZ);
                                }

                                foreach (double zmin in waterLineMeters)
                                {
                                    // Each section adds its single intersection at this height, in
                                    // section order; sections that do not reach the height add
                                    // nothing.
                                    List<CurvePoint> crossingPoints = new List<CurvePoint>();

                                    foreach (Curve curveCS in curvesCS)
                                    {
                                        AddIntersection(crossingPoints, curveCS, zmin, EnumIntersectPlane.XY);
                                    }

                                    // Hull centre-line crossings outside the x range of the
                                    // section points extend the waterline at its ends; crossings
                                    // within that range are ignored.
                                    List<CurvePoint> centerLine = Intersections(curveCLhull, zmin, EnumIntersectPlane.XY);
                                    if (centerLine.Count > 0 && crossingPoints.Count > 0)
                                    {
                                        foreach (CurvePoint pt in centerLine)
                                        {
                                            if (pt.X < crossingPoints[0].X)
                                            {
                                                crossingPoints.Insert(0, pt);
                                            }
                                            else if (pt.X > crossingPoints.Last().X)
                                            {
                                                crossingPoints.Add(pt);
                                            }
                                        }
                                    }

                                    //in rare cases, the same point appears more than once. Causes Infinity in surfaces. Not sure why.
                                    if (crossingPoints.Count > 2)
                                    {
                                        var p0 = crossingPoints[0].Point3D;
                                        if (p0.DistanceTo(crossingPoints[1].Point3D) < 0.001)
                                            crossingPoints.RemoveAt(0);
                                    }

                                    crossingPoints.BreakLineAtAngleAbove(45);

                                    // Two points are enough for a waterline curve, named by its
                                    // height, e.g. WLz0.10.
                                    if (crossingPoints.Count > 1)
                                        curvesWL.Add(CreateCurve(geometryPart, "WLz" + zmin.ToString("F2", CultureInfo.InvariantCulture), crossingPoints, EnumProjection.XY));
                                }
                            }
                        }

                        {
                            List<CurvePoint> deckCs = new List<CurvePoint>();
                            {
                                int numDK = 1;
                                for (int c = 0; c < curvesCS.Count; c++)
                                {
                                    Curve csCurve = curvesCS[c];
                                    // Free points of the section other than its own last point are
                                    // candidates for a port deck edge, and the last candidate is
                                    // tested.
                                    List<CurvePoint> freePts = csCurve.GetFreePoints();
                                    if (freePts.Contains(csCurve.CurvePoints.Last()))
                                        freePts.Remove(csCurve.CurvePoints.Last());

                                    CurvePoint dcStb = csCurve.FindDeckCorner().LastOrDefault();  //stb point is last
                                    CurvePoint dcPrt = freePts.LastOrDefault();

                                    // A candidate counts when it lies at no less than 95% of the
                                    // section's end height and inside 90% of the starboard
                                    // corner's y. With an end at 10 m and a corner at y 8 m, that
                                    // means z ≥ 9.5 and y < 7.2.
                                    if (dcPrt != null && dcStb != null && dcPrt.Z >= csCurve.CurvePoints.Last().Z * 0.95 && dcPrt.Y < dcStb.Y * 0.9)  //dcPrt.Z >= csCurve.CurvePoints.Last().Z * 0.95 - to allow small interset dirt on deck
                                    {
                                        deckCs.Add(new CurvePoint(freePts.Last()) { AngleOutCode = EnumAngleCode.Angle90, AngleInCode = EnumAngleCode.Angle90 });
                                    }
                                    else if (deckCs.Count > 2)
                                    {
                                        // A non-qualifying section closes a run of three or more
                                        // points into a DeckLine helper curve. A shorter run is
                                        // kept and continues with later qualifying sections.
                                        helperCurves.Add(CreateCurve(geometryPart, "DeckLine" + (numDK++), deckCs));
                                        deckCs.Clear();
                                    }
                                }

                                // A run still open after the last section is closed the same way.
                                if (deckCs.Count > 2)
                                    helperCurves.Add(CreateCurve(geometryPart, "DeckLine" + (numDK++), deckCs));
                                // The curves already exist on geometryPart either way; this flag
                                // only decides whether they are assembled into the surface and
                                // meshed.
                                if (makeSurfaces)
                                {
                                    Surface surfHullSection = geometryPart.CreateSurface("Hull");
                                    foreach (Curve deckCornerCurve in deckCornerCurves)
                                        surfHullSection.AddCurve(deckCornerCurve);
                                    surfHullSection.AddCurve(curveCLhull);
                                    foreach (Curve csCurve in curvesCS)
                                        surfHullSection.AddCurve(csCurve);
                                    foreach (Curve curveK in curvesK)
                                        surfHullSection.AddCurve(curveK);
                                    foreach (Curve curveW in curvesWL)
                                        surfHullSection.AddCurve(curveW);
                                    if (curveCLdeck != null)
                                        surfHullSection.AddCurve(curveCLdeck);
                                    foreach (Curve helperCurve in helperCurves)
                                        surfHullSection.AddCurve(helperCurve);
                                    surfHullSection.PrepareSurfaceMesh(16, 16);
                                }
                            }
                        }
                    }
                }


            }
        }

        /// <summary>
        /// Each centre-line polyline and each single section becomes a curve through all its points
        /// with Angle90 codes, after duplicates are removed from the stored lists in place. Curves
        /// are named CL0, CL1, … and CS0, CS1, …, with sections taken in key order.
        /// </summary>
        public void CreatePureInputCurves(StructuralPartModel structuralPart, GeometryPart geometryPart)
        {
            int numCL = 0;
            foreach (List<Point3D> cl in _cl)
            {
                RemoveDuplicatedPoints(cl);
                List<CurvePoint> curvePoints = new List<CurvePoint>();
                foreach (Point3D pt in cl)
                    curvePoints.Add(new CurvePoint(pt) { AngleInCode = EnumAngleCode.Angle90, AngleOutCode = EnumAngleCode.Angle90 });

                CreateCurve(geometryPart, "CL" + (numCL++), curvePoints);
            }

            {
                int numCS = 0;
                foreach (XSection xsec in _sections.Values)
                {
                    foreach (XSingleSection ssec in xsec)
                    {
                        RemoveDuplicatedPoints(ssec);
                        List<CurvePoint> curvePoints = new List<CurvePoint>();
                        foreach (Point3D pt in ssec)
                            curvePoints.Add(new CurvePoint(pt) { AngleInCode = EnumAngleCode.Angle90, AngleOutCode = EnumAngleCode.Angle90 });

                        CreateCurve(geometryPart, "CS" + (numCS++), curvePoints);
                        // numCS is raised before the test, so the method returns right after the
                        // 100th section curve, and later sections get none.
                        if (numCS >= 100)
                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Spans a group of knuckle points at about one height, from the section before the
        /// lowest-x point's section to the section after the highest-x point's section. Points on
        /// sections 3 and 6 give a window just around sections 2 and 7. A point on the first
        /// section, or on a curve outside csCurves where IndexOf gives −1, opens the window fully
        /// on that side; the same holds for the upper side on the first or last section.
        /// </summary>
        private List<CurvePoint> MakeWaterlinePts(List<CurvePoint> knucklePts, Curve clCurve, List<Curve> csCurves, double toleranceZ)
        {
            double minX, maxX;

            List<CurvePoint> pts = knucklePts.OrderBy(p => p.X).ToList();

            int indexMinX = csCurves.IndexOf(pts[0].Curve);
            int indexMaxX = csCurves.IndexOf(pts.Last().Curve);

            if (indexMinX > 0)
                minX = csCurves[indexMinX - 1].CurvePoints[0].X - 0.00001; //heel in cm not relevant for csline X=628.40-628.41
            else
                minX = -9999; //skip going to aft stern

            if (indexMaxX > 0 && indexMaxX < csCurves.Count - 1)
                maxX = csCurves[indexMaxX + 1].CurvePoints[0].X + 0.00001; //heel in cm not relevant for csline X=628.40-628.41
            else
                maxX = 9999; //skip going to forward bow

            // The tolerance is the group's Z spread plus 1 mm, so points at 1.231 and 1.238 m give
            // 0.008. The search height is the first point as passed in, not the lowest-x one.
            return MakeWaterlinePts(clCurve, csCurves, knucklePts[0].Z, minX, maxX, toleranceZ: Math.Abs(knucklePts.Max(p => p.Z) - knucklePts.Min(p => p.Z) + 0.001));
        }


        /// <summary>
        /// Walks the sections in x order inside [minX, maxX]. At each it takes the knuckle point
        /// within ±toleranceZ nearest Z (Nearest gets NaN for x and y), or failing that the plane
        /// intersection at Z. The loop stops at the first section beyond maxX, which relies on the
        /// sections being sorted by x.
        /// </summary>
        private List<CurvePoint> MakeWaterlinePts(Curve clCurve, List<Curve> csCurves, double Z, double minX, double maxX, double toleranceZ = 0.1)
        {
            List<CurvePoint> wlpts = new List<CurvePoint>();

            foreach (var csCurve in csCurves)
            {
                if (csCurve.CurvePoints[0].X < minX) continue;
                else if (csCurve.CurvePoints[0].X > maxX) break; //aft-fwd

                CurvePoint pt = csCurve.FindKnucklePoints(Z - toleranceZ, Z + toleranceZ).Nearest(double.NaN, double.NaN, Z);
                if (pt != null)
                    wlpts.Add(new CurvePoint(pt));
                else
                {
                    pt = Intersect(csCurve, Z, EnumIntersectPlane.XY);
                    if (pt != null)
                        wlpts.Add(new CurvePoint(pt));
                }
            }
            // Hull centre-line crossings at Z extend the line at either end when they lie beyond
            // its current end points and inside the window.
            if (wlpts.Count > 0)
            {
                foreach (CurvePoint pt in Intersections(clCurve, Z, EnumIntersectPlane.XY))
                {
                    if (pt.X < maxX && pt.X > wlpts.Last().X)
                        wlpts.Add(pt);
                    else if (pt.X > minX && pt.X < wlpts[0].X)
                        wlpts.Insert(0, pt);
                }
            }
            return wlpts;
        }

        /// <summary>
        /// Builds a short waterline through one knuckle point. On the hull centre line it runs from
        /// the point toward ModelMidX, stopping at sections within 3 m of it. On a cross section it
        /// covers numAft sections before and numFwd after. A point on neither gives an empty list.
        /// </summary>
        private List<CurvePoint> MakeWaterlinePts(CurvePoint knucklePt, Curve clCurve, List<Curve> csCurves, int numAft, int numFwd, double toleranceZ = 0.1)
        {
            List<CurvePoint> wlpts = new List<CurvePoint>();
            if (knucklePt != null)
            {
                if (knucklePt.Curve == clCurve)
                {
                    // Above ModelMidX the walk runs from the largest section index downward, so
                    // points come out in falling x, and index 0 is never visited.
                    if (knucklePt.X > ModelMidX)
                    {
                        wlpts.Add(new CurvePoint(knucklePt));
                        for (int c = csCurves.Count - 1; c > 0; c--)
                        {
                            if (csCurves[c].CurvePoints.First().X >= knucklePt.X)
                                continue;
                            if (csCurves[c].CurvePoints.First().X < ModelMidX + 3)
                                break; //aft to fwd

                            List<CurvePoint> pts = csCurves[c].FindKnucklePoints(knucklePt.Z - toleranceZ, knucklePt.Z + toleranceZ);
                            if (pts.Count > 0)
                                wlpts.Add(new CurvePoint(pts[0]));
                            else
                            {
                                CurvePoint pt = Intersect(csCurves[c], knucklePt.Z, EnumIntersectPlane.XY);
                                if (pt != null)
                                    wlpts.Add(pt);
                            }
                        }
                    }
                    else
                    {
                        // Below ModelMidX the walk runs upward and never visits the last section,
                        // and its knuckle band is a fixed ±0.1 m.
                        wlpts.Add(new CurvePoint(knucklePt));
                        for (int c = 0; c < csCurves.Count - 1; c++)
                        {
                            if (csCurves[c].CurvePoints.First().X <= knucklePt.X)
                                continue;
                            if (csCurves[c].CurvePoints.First().X > ModelMidX - 3)
                                break; //aft to fwd

                            List<CurvePoint> pts = csCurves[c].FindKnucklePoints(knucklePt.Z - 0.1, knucklePt.Z + 0.1);
                            if (pts.Count > 0)
                                wlpts.Add(new CurvePoint(pts[0]));
                            else
                            {
                                CurvePoint pt = Intersect(csCurves[c], knucklePt.Z, EnumIntersectPlane.XY);
                                if (pt != null)
                                    wlpts.Add(pt);
                            }
                        }
                    }
                }
                else if (csCurves.Contains(knucklePt.Curve))
                {
                    int indexCS = csCurves.IndexOf(knucklePt.Curve);
                    // The start index is clamped so the window never begins before the first
                    // section. With numAft = numFwd = 1, the window covers the previous section,
                    // this one and the next.
                    if (indexCS < numAft)
                        indexCS = numAft;
                    for (int i = indexCS - numAft; i <= indexCS + numFwd && i < csCurves.Count; i++)
                    {
                        List<CurvePoint> pts = csCurves[i].FindKnucklePoints(knucklePt.Z - toleranceZ, knucklePt.Z + toleranceZ);
                        if (pts.Count > 0)
                            wlpts.Add(new CurvePoint(pts[0]));
                        else
                        {
                            CurvePoint pt = Intersect(csCurves[i], knucklePt.Z, EnumIntersectPlane.XY);
                            if (pt != null)
                                wlpts.Add(pt);
                        }
                    }
                }
            }
            return wlpts;
        }

        /// <summary>
        /// Reverses each part whose first point lies higher than its last. When a cross section has
        /// several parts, their order is reversed if the first reaches higher than the last. Only
        /// the first and last parts are compared.
        /// </summary>
        private void NormalizeDirections()
        {
            foreach (XSection xsec in _sections.Values)
            {
                foreach (XSingleSection ssec in xsec)
                {
                    if (ssec.First().Z > ssec.Last().Z)
                        ssec.Reverse();
                }
                if (xsec.Count > 1)
                {
                    if (xsec.First().Max(p => p.Z) > xsec.Last().Max(p => p.Z))
                        xsec.Reverse();
                }
            }

        }

        /// <summary>
        /// Counts sections whose last port part ends within 1 mm of y = 0 against the rest. A true
        /// result needs a strict majority, so a tie or an empty table gives false.
        /// </summary>
        private bool IsDeckDefined()
        {
            int c1 = 0;
            int c2 = 0;
            foreach (XSection xsec in _sections.Values)
            {
                //check if y-coordinate for deck is 0
                if (Math.Abs(xsec.Port.Last().Last().Y) < 0.001)
                    c1++;
                else
                    c2++;
            }

            return (c2 < c1);
        }

        /// <summary>
        /// Builds any null or empty centre line with one point per section in key order, each
        /// dropped onto y = 0. The deck line uses the last point of the section's upper port part,
        /// and the hull line uses its first point.
        /// </summary>
        private void MakeCenterLines()
        {
            //MakeCL upper deck: Width is 0, no structures are exactly 0 at center line
            if (_clDeck == null || _clDeck.Count == 0)
            {
                _clDeck = new List<Point3D>();
                foreach (XSection xsec in _sections.Values)
                {
                    Point3D pt = xsec.PortUpper.LastOrDefault();
                    _clDeck.Add(new Point3D(pt.X, 0, pt.Z));
                }
            }

            //MakeCL lower deck (hull): First point just inside hull
            if (_clHull == null || _clHull.Count == 0)
            {
                _clHull = new List<Point3D>();
                foreach (XSection xsec in _sections.Values)
                {
                    Point3D pt = xsec.PortUpper.FirstOrDefault();
                    _clHull.Add(new Point3D(pt.X, 0, pt.Z));
                }
            }
        }

        /// <summary>
        /// For each section whose lowest port part starts beyond the x reached so far, every input
        /// centre line spanning that x strictly is appended whole. Then the section's centre-plane
        /// point is appended if it lies further along in x. The x reached so far becomes the last
        /// added x, so sections behind it are skipped.
        /// </summary>
        private void MakeLowerCL()
        {
            //code for hollow hulls, e.g. pontoons. Calculation of LowerCL inside
            _clHull = new List<Point3D>(); //_clDeck not used for pontoons
            double minX = double.MinValue;

            foreach (XSection xsec in _sections.Values)
            {
                XSingleSection lowest = xsec.PortLowest;
                Point3D pt = lowest.FirstOrDefault();

                if (minX < pt.X)
                {
                    foreach (var pts in _cl)
                    {
                        double minPtsX = pts.Min(p => p.X);
                        double maxPtsX = pts.Max(p => p.X);

                        if (pt.X > minPtsX && pt.X < maxPtsX)
                        {
                            _clHull.AddRange(pts);
                        }
                    }
                    var p = FindClPoint(lowest);
                    if (p != null)
                    {
                        if ((_clHull.Count == 0) || ((_clHull.Count > 0) && _clHull.Last().X < p.Value.X))
                        {
                            _clHull.Add(p.Value);
                        }
                    }
                    minX = _clHull.Last().X;
                }
            }
        }

        /// <summary>
        /// A part whose first point lies within Tolerance.Snap of y = 0 gives that point directly.
        /// Otherwise the part is mirrored at its first x: its points from last to first at +y, then
        /// first to last at −y. This forms one Bernstein spline whose halves meet around the first
        /// point, and its intersection at 0 in the YZ plane supplies x and z. The result is null
        /// when there is no hit.
        /// </summary>
        private Point3D? FindClPoint(XSingleSection polyline)
        {
            Point3D p1 = polyline.FirstOrDefault();
            if (Math.Abs(p1.Y) < Tolerance.Snap)
            {
                return new Point3D(p1.X, 0, p1.Z);
            }
            else
            {
                Curve c = new Curve();
                c.SplineType = EnumSplineType.Bernstein;
                foreach (Point3D p in polyline)
                {
                    c.CurvePoints.Add(new CurvePoint(new Point3D(p1.X, p.Y, p.Z)));
                }
                c.CurvePoints.Reverse();
                foreach (Point3D p in polyline)
                {
                    c.CurvePoints.Add(new CurvePoint(new Point3D(p1.X, -p.Y, p.Z)));
                }
                c.CurvePlane = EnumProjection.YZX;
                c.ProjectionPlane = EnumProjection.YZ;
                c.ProjectionPoints.Add(c.CurvePoints[0]);
                c.DoSortCurvePoints = false;
                c.CreateCurveSegments();
                var p0 = c.Intersect(c.Segments, EnumIntersectPlane.YZ, EnumIntersectAsign.All, 0.0, null, true, EnumProjectToPlane.XY);

                if (p0 != null)
                {
                    return new Point3D(p0.X, 0, p0.Z);
                }
                else
                {
                    return null;
                }
            }

        }
        /// <summary>
        /// Sorts the input in place and returns extra positions for each gap at least maxStep wide,
        /// spaced evenly with integer division and listed from the top of each gap downward. For 0
        /// and 25000 with maxStep 10000: 25000 / 10000 gives 2 values, spaced 25000 / 3 = 8333, so
        /// 16666 then 8333.
        /// </summary>
        private static List<int> NewXposForBigSteps(List<int> xPositions, double maxStep)
        {
            xPositions.Sort();
            List<int> nyePos = new List<int>();
            for (int n = 1; n < xPositions.Count; n++)
            {
                int corrSpacing = xPositions[n] - xPositions[n - 1];
                int numNyePos = (int)(corrSpacing / maxStep);
                if (numNyePos > 0)
                {
                    int ny = corrSpacing / (numNyePos + 1);
                    for (; numNyePos > 0; numNyePos--)
                    {
                        nyePos.Add(xPositions[n - 1] + numNyePos * ny);
                    }
                }
            }

            return nyePos;
        }

        /// <summary>
        /// Removes each point within 0.9 mm of the point before it in the unmodified list, back to
        /// front so indexes stay valid. A chain A, B, C spaced 0.5 mm apart loses B and C, though C
        /// is 1 mm from A.
        /// </summary>
        private static void RemoveDuplicatedPoints(List<Point3D> list)
        {
            const double tolerance = 0.0009;
            List<int> indexes = new List<int>();
            for (int ix = 1; ix < list.Count; ix++)
            {
                if (list[ix].DistanceTo(list[ix - 1]) < tolerance)
                    indexes.Add(ix);
            }
            for (int ix = indexes.Count - 1; ix >= 0; ix--)
                list.RemoveAt(indexes[ix]);
        }

        /// <summary>
        /// Removes middle points where the direction changes by less than 0.9 between the incoming
        /// and outgoing segments. After a removal the next point is skipped, so two neighbours
        /// never go in the same pass. Passes repeat until one removes nothing or maxLoops runs out.
        /// </summary>
        private static void RemovePointsOnStraightLines(List<Point3D> list, int maxLoops = 1000)
        {
            do
            {
                int numPts = list.Count;

                List<int> indexes = new List<int>();
                for (int ix = 1; ix < list.Count - 1; ix++)
                {
                    var fwd = new Vector3D(list[ix].X - list[ix - 1].X,
                        list[ix].Y - list[ix - 1].Y,
                        list[ix].Z - list[ix - 1].Z);
                    var aft = new Vector3D(list[ix + 1].X - list[ix].X,
                        list[ix + 1].Y - list[ix].Y,
                        list[ix + 1].Z - list[ix].Z);

                    if (Vector3D.AngleBetween(fwd, aft) < 0.9)
                    {
                        indexes.Add(ix);
                        ix++;
                    }
                }

                for (int ix = indexes.Count - 1; ix >= 0; ix--)
                    list.RemoveAt(indexes[ix]);

                if (numPts <= list.Count)
                    break;
            } while (--maxLoops > 0);

        }

        /// <summary>
        /// Returns one intersection of the curve at meter in the given plane, or null; a hit is
        /// also recorded in IntersectionReferences.
        /// </summary>
        private static CurvePoint Intersect(Curve curve, double meter, EnumIntersectPlane plane)
        {
            CurvePoint p = curve.Intersect(curve.Segments, plane, EnumIntersectAsign.All, meter, null, true, EnumProjectToPlane.XY);
            if (p != null)
                curve.IntersectionReferences.Add(p);

            return p;
        }

        /// <summary>
        /// All candidate intersections, each recorded in IntersectionReferences. A null curve gives
        /// an empty list, so callers may pass the deck curve when there is no deck.
        /// </summary>
        private static List<CurvePoint> Intersections(Curve curve, double meter, EnumIntersectPlane plane)
        {
            if (curve == null)
                return new List<CurvePoint>(0);

            List<CurvePoint> ip = curve.IntersectFindSolutionCandidates(curve.Segments, plane, meter, EnumProjectToPlane.XY);

            foreach (CurvePoint cp in ip)
                curve.IntersectionReferences.Add(cp);
            return ip;
        }

        /// <summary>
        /// Adds the single intersection to the list when there is one and reports whether it did.
        /// </summary>
        private static bool AddIntersection(List<CurvePoint> addToList, Curve deckCornerPort, double meter, EnumIntersectPlane plane)
        {
            CurvePoint pt = Intersect(deckCornerPort, meter, plane);
            if (pt != null)
            {
                addToList.Add(pt);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Orients a copy of the line so its first point has the lower x, takes the bottom run from
        /// GetConcavePointsCL's bottom points, and walks outward from both ends of that run. A turn
        /// where x falls and then rises again marks innerBulb on the higher-x side; the mirrored
        /// turn marks innerPropShaft on the lower-x side.
        /// </summary>
        private void GetConcavePointsCL(List<Point3D> polyline, out Point3D? innerBulb, out Point3D? innerPropShaft)
        {
            innerBulb = null;
            innerPropShaft = null;

            //Needs 4 points:
            //0. start point
            //1. surface - left corner bottom, 
            //2. surface - right corner bottom 
            //3. end point
            if (polyline.Count < 4)
            {
                return;
            }
            bool StartIsBow = polyline[0].X < polyline[polyline.Count - 1].X;
            List<Point3D> points = polyline.ToList();
            if (!StartIsBow)
                points.Reverse();

            List<Point3D> bottomPoints = FindAllBottomPoints(points);

            // The bottom run spans from the earlier to the later index of the first and last
            // bottom points.
            int indexBottomStart = Math.Min(points.IndexOf(bottomPoints[0]), points.IndexOf(bottomPoints[bottomPoints.Count - 1]));
            int indexBottomEnd = Math.Max(points.IndexOf(bottomPoints[0]), points.IndexOf(bottomPoints[bottomPoints.Count - 1]));

            if (indexBottomEnd > 0) //bulb exists
            {
                bool failConvex = true;
                Point3D pt0 = points[indexBottomEnd - 1];
                // From the bottom end with x 90, 95, 93, 94: the step 95→93 runs back and 93→94
                // forward again, so 93 is the bulb recess. Since failConvex starts true, the first
                // step can never trigger.
                for (int i = indexBottomEnd; i < points.Count; i++)
                {
                    var pt1 = points[i];
                    bool isConvex = pt1.X >= pt0.X;

                    if (!failConvex && isConvex)
                    {
                        innerBulb = pt0;
                        break;
                    }
                    else
                    {
                        failConvex = isConvex;
                        pt0 = pt1;
                    }
                }
            }

            {
                bool failConvex = true;
                Point3D pt0 = points[indexBottomStart + 1];
                // Walking toward lower indexes, a rise in x followed by a fall marks the shaft
                // recess: x 10, 8, 9, 7 gives 9. Index 0 is never reached.
                for (int i = indexBottomStart; i > 0; i--)
                {
                    var pt1 = points[i];
                    bool isConvex = pt1.X <= pt0.X;

                    if (!failConvex && isConvex)
                    {
                        innerPropShaft = pt0;
                        break;
                    }
                    else
                    {
                        failConvex = isConvex;
                        pt0 = pt1;
                    }
                }
            }
        }


        private static List<Point3D> FindAllBottomPoints(List<Point3D> points)
        {
            // Points with Z below 0.9 m count as bottom, kept in their original order.
            return points.FindAll(p => p.Z < 0.9);
        }

        /// <summary>
        /// Treats the polyline as a closed loop and cuts it at the points nearest (900, 0, 100) and
        /// (-100, 0, 100). One part runs directly between the two indexes; the other wraps past the
        /// end back to the start, and both keep the cut points. With 10 points cut at 7 and 2, the
        /// parts are indexes 2–7 and 7, 8, 9, 0, 1, 2. The part with the lower minimum Z comes
        /// first.
        /// </summary>
        private static List<Point3D>[] SplitCenterLine(List<Point3D> polyline)
        {
            List<Point3D>[] split = new List<Point3D>[2];

            List<Point3D> ptsList1 = new List<Point3D>();
            List<Point3D> ptsList2 = new List<Point3D>();
            try
            {
                Point3D bowPoint = polyline.NearestPoint(new Point3D(900, 0, 100));
                Point3D sternPoint = polyline.NearestPoint(new Point3D(-100, 0, 100));

                int bowIndex = polyline.IndexOf(bowPoint);
                int sternIndex = polyline.IndexOf(sternPoint);

                if (bowIndex > sternIndex)
                {
                    ptsList1.AddRange(polyline.GetRange(sternIndex, bowIndex - sternIndex + 1));
                    ptsList2.AddRange(polyline.GetRange(bowIndex, polyline.Count - bowIndex));
                    ptsList2.AddRange(polyline.GetRange(0, sternIndex + 1));
                }
                else if (bowIndex < sternIndex)
                {
                    ptsList1.AddRange(polyline.GetRange(bowIndex, sternIndex - bowIndex + 1));
                    ptsList2.AddRange(polyline.GetRange(sternIndex, polyline.Count - sternIndex));
                    ptsList2.AddRange(polyline.GetRange(0, bowIndex + 1));
                }
                else
                {
                    throw new Exception("bowIndex = sternIndex = " + bowIndex);
                }

                double minZ1 = ptsList1.Min(p => p.Z);
                double minZ2 = ptsList2.Min(p => p.Z);
                double maxZ1 = ptsList1.Max(p => p.Z);
                double maxZ2 = ptsList2.Max(p => p.Z);

                // Identical Z ranges cannot tell hull from deck, so only a degenerate part of two
                // points or fewer is accepted, and it is dropped.
                if (minZ1 == minZ2 && maxZ1 == maxZ2)
                {
                    if (ptsList2.Count <= 2)
                    {
                        split[0] = ptsList1;
                        split[1] = null;
                    }
                    else if (ptsList1.Count <= 2)
                    {
                        split[0] = ptsList2;
                        split[1] = null;
                    }
                    else
                    {
                        throw new Exception("Unknown center profile.");
                    }
                }
                else if (minZ1 < minZ2)
                {
                    //First list is lower hull
                    split[0] = ptsList1;
                    split[1] = ptsList2;
                }
                else if (minZ1 > minZ2)
                {
                    //Second list is lower hull
                    split[0] = ptsList2;
                    split[1] = ptsList1;
                }
                else
                {
                    throw new Exception("Unknown center profile.");
                }
            }
            catch (Exception ex)
            {
                // Every failure, including the ones raised above, is rethrown with the original as
                // inner exception.
                throw new Exception("Unable to split centerline.", ex);
            }

            return split;
        }

        /// <summary>
        /// Creates a named curve on the part from the points in the given order, disables sorting
        /// and builds its segments. The curve plane follows the projection (XY to XYZ, YZ to YZX,
        /// ZX to ZXY, anything else ALL). A copy of the first point becomes the projection point,
        /// so points must not be empty.
        /// </summary>
        public static Curve CreateCurve(GeometryPart part, string curveName, List<CurvePoint> points, EnumProjection projection = EnumProjection.ALL,
            EnumSideCode sideCode = EnumSideCode.Default)
        {
            Curve curve = part.CreateCurve(curveName);
            curve.ProjectionPlane = projection;

            foreach (CurvePoint pt in points)
                curve.AddCurvePoint(pt);

            curve.DoSortCurvePoints = false;
            curve.SideCode = sideCode;
            curve.CreateCurveSegments();

            switch (projection)
            {
                case EnumProjection.XY:
                    curve.CurvePlane = EnumProjection.XYZ;
                    curve.AddProjectionPoint(new CurvePoint { X = points[0].X, Y = points[0].Y, Z = points[0].Z });
                    break;
                case EnumProjection.YZ:
                    curve.CurvePlane = EnumProjection.YZX;
                    curve.AddProjectionPoint(new CurvePoint { X = points[0].X, Y = points[0].Y, Z = points[0].Z });
                    break;
                case EnumProjection.ZX:
                    curve.CurvePlane = EnumProjection.ZXY;
                    curve.AddProjectionPoint(new CurvePoint { X = points[0].X, Y = points[0].Y, Z = points[0].Z });
                    break;
                default:
                    curve.CurvePlane = EnumProjection.ALL;
                    curve.AddProjectionPoint(new CurvePoint { X = points[0].X, Y = points[0].Y, Z = points[0].Z });
                    break;
            }

            return curve;
        }

        /// <summary>
        /// Removes duplicates from the given list in place, reduces it with DouglasPeuckerReduction
        /// at 0.01, then keeps knuckles and well-spaced points with angle codes. Optional from and
        /// to points stand in for the nearest reduced points within 0.1 m; they are mutated and
        /// added as end points. Returns null when from and to lie within 1 mm of each other.
        /// </summary>
        private static List<CurvePoint> MakeCurvePointsFiltered(List<Point3D> points, CurvePoint from = null, CurvePoint to = null)
        {
            if (from != null && to != null)
            {
                if (from.Point3D.DistanceTo(to.Point3D) < 0.001)
                    return null;
            }

            List<CurvePoint> curvePoints = new List<CurvePoint>();

            RemoveDuplicatedPoints(points);
            points = points.DouglasPeuckerReduction(0.01); //deck structures goes off metal of some cm, but metacentre & CSX lines can be wery complex for complicated designs 

            Point3D fromPoint = Point3D.Undefined;
            Point3D toPoint = Point3D.Undefined;
            if (from != null)
            {
                //Find exact start point
                double dist = points.Min(p => p.DistanceTo(from.Point3D));
                fromPoint = points.FirstOrDefault(p => p.DistanceTo(from.Point3D) <= dist + 0.0001);
                // A match counts only within 0.1 m, and a nearest point equal to Point3D.Origin is
                // rejected as well.
                if (fromPoint.Equals(Point3D.Origin) || dist > 0.1)
                {
                    fromPoint = Point3D.Undefined;
                }
            }
            if (to != null)
            {
                //Find exact end point
                double dist = points.Min(p => p.DistanceTo(to.Point3D));
                toPoint = points.FirstOrDefault(p => p.DistanceTo(to.Point3D) <= dist + 0.0001);
                if (toPoint.Equals(Point3D.Origin) || dist > 0.1)
                {
                    toPoint = Point3D.Undefined;
                }
            }

            int toIndex = Point3D.IsUndefined(toPoint) ? points.Count - 1 : points.IndexOf(toPoint);
            int startIndex;

            //Check start point
            if (!Point3D.IsUndefined(fromPoint))
            {
                //Set start point as knucle point
                from.AngleOutCode = EnumAngleCode.Angle90;
                from.AngleInCode = EnumAngleCode.Angle90;
                curvePoints.Add(from);

                //Set start index after start point
                startIndex = points.IndexOf(fromPoint) + 1;
                if (startIndex <= 0) // if nearest point is start point
                    startIndex = 1;
            }
            else
            {
                // Without a match, from is still kept, followed by the first reduced point.
                if (from != null)
                {
                    //Just to ensure the first point has 90 degrees angle
                    from.AngleOutCode = EnumAngleCode.Angle90;
                    from.AngleInCode = EnumAngleCode.Angle90;
                    curvePoints.Add(from);
                    curvePoints.Add(new CurvePoint(points[0]));
                    startIndex = 1; //skip points[0]
                }
                else
                {
                    //Just to ensure the first point has 90 degrees angle
                    curvePoints.Add(new CurvePoint() { X = points[0].X, Y = points[0].Y, Z = points[0].Z, AngleInCode = EnumAngleCode.Angle90, AngleOutCode = EnumAngleCode.Angle90 });
                    startIndex = 1;//skip points[0]
                }

            }

            // Index sets for the second pass: knuckles get 90° in and out, a point after a
            // straight run gets 90° in, and the kept point before it gets 90° out.
            List<int> curvePointAnglesOut90 = new List<int>();
            List<int> curvePointAnglesInOut90 = new List<int>();
            List<int> selectedPointIndexes = new List<int>();

            int lastAddedPointIndex = startIndex - 1;
            bool insertIfAngle90 = false;

            // Interior points only, from startIndex to just before toIndex. An angle under 0.1 or
            // over 179.9 drops the point as straight and flags the next kept point. Over 20 the
            // point is a knuckle. Otherwise it is dropped, clearing the flag, when both the last
            // kept point and the following point are under 1 m away, else kept as smooth. A 30°
            // turn is always kept; a 10° bend 0.5 m from both is dropped.
            for (int i = startIndex; i < toIndex; i++)
            {
                double angle = Vector3D.AngleBetween(
                    new Vector3D(points[i].X - points[i - 1].X, points[i].Y - points[i - 1].Y, points[i].Z - points[i - 1].Z),
                    new Vector3D(points[i + 1].X - points[i].X, points[i + 1].Y - points[i].Y, points[i + 1].Z - points[i].Z));

                // Despite the names, the first value is the distance back to the last kept point
                // and the second the distance to the following point.
                double distanceToNextPoint = points[i].DistanceTo(points[lastAddedPointIndex]);
                double distanceToPreviousPoint = i < points.Count - 1 ? points[i].DistanceTo(points[i + 1]) : 0; //cg in meters

                if (angle < 0.1 || angle > 179.9)
                {
                    //Colinear - parallel lines
                    insertIfAngle90 = true;
                }
                else if (angle > 20)
                {
                    //Add as knucle point
                    curvePointAnglesInOut90.Add(i);
                    selectedPointIndexes.Add(i);
                    if (insertIfAngle90)
                    {
                        curvePointAnglesOut90.Add(i);
                    }
                    insertIfAngle90 = false;
                    lastAddedPointIndex = i;
                }
                else
                {
                    //Eliminate points less than 1.0 m and add knucle point above 0...1m
                    if (distanceToNextPoint < 1 && distanceToPreviousPoint < 1)
                    {
                        insertIfAngle90 = false;
                        continue;
                    }
                    //Add as smooth point
                    if (insertIfAngle90)
                    {
                        curvePointAnglesOut90.Add(i);
                    }
                    insertIfAngle90 = false;
                    selectedPointIndexes.Add(i);
                    lastAddedPointIndex = i;
                }
            }

            // Turns the index sets into angle codes; points in neither set get Angle0 both ways.
            for (int i = 0; i < selectedPointIndexes.Count; i++)
            {
                int indexPoint = selectedPointIndexes[i];

                EnumAngleCode angleIn = EnumAngleCode.Angle0;
                EnumAngleCode angleOut = EnumAngleCode.Angle0;

                if (curvePointAnglesInOut90.Contains(indexPoint))
                {
                    angleIn = EnumAngleCode.Angle90;
                    angleOut = EnumAngleCode.Angle90;
                }
                else
                {
                    if (curvePointAnglesOut90.Contains(indexPoint))
                    {
                        angleIn = EnumAngleCode.Angle90;
                    }
                    if (i < selectedPointIndexes.Count - 1 && curvePointAnglesOut90.Contains(selectedPointIndexes[i + 1]))
                    {
                        angleOut = EnumAngleCode.Angle90;
                    }
                }
                curvePoints.Add(new CurvePoint { X = points[indexPoint].X, Y = points[indexPoint].Y, Z = points[indexPoint].Z, AngleInCode = (angleIn), AngleOutCode = (angleOut) });
            }
            // The end is the matched to point or the point at toIndex, always with 90° codes;
            // reduced points after toIndex are left out.
            if (!Point3D.IsUndefined(toPoint))
            {
                to.AngleOutCode = EnumAngleCode.Angle90;
                to.AngleInCode = EnumAngleCode.Angle90;
                curvePoints.Add(to);
            }
            else
            {
                curvePoints.Add(new CurvePoint { X = points[toIndex].X, Y = points[toIndex].Y, Z = points[toIndex].Z, AngleInCode = (EnumAngleCode.Angle90), AngleOutCode = (EnumAngleCode.Angle90) });
                if (to != null)
                    Console.WriteLine("Did't find end point for " + to.ToString());
            }
            //Mend error if line or increase line width
            curvePoints.MakeLongLinesStraight(lineMinimumLength: 4); //Meter in length. bulbs up to 4m
            curvePoints.MakeHorizontalLinesStraight(heel: 0.001);
            return curvePoints;
        }

        /// <summary>
        /// Sections given for the same x in mm accumulate under one key, and SplitInSides decides
        /// how the points divide into single sections.
        /// </summary>
        public void Add(int xmm, List<Point3D> points)
        {
            if (!_sections.ContainsKey(xmm))
            {
                _sections.Add(xmm, new XSection());
            }
            _sections[xmm].AddRange(XSingleSection.SplitInSides(points));
        }

        /// <summary>
        /// Null lines are ignored; others are stored by reference, so later edits change the
        /// caller's list.
        /// </summary>
        public void AddCL(List<Point3D> cl)
        {
            if (cl != null)
                _cl.Add(cl);
        }

        /// <summary>
        /// Span and middle of x over all sections and centre lines, recomputed by scanning every
        /// point on each use. Both throw when no section was added, as Max and Min do on an empty
        /// sequence.
        /// </summary>
        public double ModelLength => MaxX() - MinX();
        public double ModelMidX => MinX() + (ModelLength) / 2.0;

        /// <summary>
        /// The largest section x, widened by the centre lines when any exist; the other extent
        /// methods follow the same pattern.
        /// </summary>
        public double MaxX()
        {
            double x = _sections.Max(p => p.Value.Max(sec => sec.Max(pts => pts.X)));
            if (_cl.Count == 0)
                return x;

            double x1 = _cl.Max(p => p.Max(pts => pts.X));
            return Math.Max(x, x1);
        }

        public double MinX()
        {
            double x = _sections.Min(p => p.Value.Min(sec => sec.Min(pts => pts.X)));
            if (_cl.Count == 0)
                return x;

            double x1 = _cl.Min(p => p.Min(pts => pts.X));
            return Math.Min(x, x1);
        }

        public double MaxY()
        {
            double y = _sections.Max(p => p.Value.Max(sec => sec.Max(pts => pts.Y)));
            if (_cl.Count == 0)
                return y;

            double y1 = _cl.Max(p => p.Max(pts => pts.Y));
            return Math.Max(y, y1);
        }

        public double MinY()
        {
            double y = _sections.Min(p => p.Value.Min(sec => sec.Min(pts => pts.Y)));
            if (_cl.Count == 0)
                return y;

            double y1 = _cl.Min(p => p.Min(pts => pts.Y));
            return Math.Min(y, y1);
        }

        /// <summary>
        /// MaxZ sets the 70% deck-corner threshold and the waterline step in CreateSurface, and
        /// each call rescans all points.
        /// </summary>
        public double MaxZ()
        {
            double z = _sections.Max(p => p.Value.Max(sec => sec.Max(pts => pts.Z)));
            if (_cl.Count == 0)
                return z;

            double z1 = _cl.Max(p => p.Max(pts => pts.Z));
            return Math.Max(z, z1);
        }

        public double MinZ()
        {
            double z = _sections.Min(p => p.Value.Min(sec => sec.Min(pts => pts.Z)));
            if (_cl.Count == 0)
                return z;

            double z1 = _cl.Min(p => p.Min(pts => pts.Z));
            return Math.Min(z, z1);
        }
    }
}
