/*
 * Splits every plate and transverse stiffener of a cross-section into hull girder parts. Each part
 * boundary falls where a damage span, a cutout, a segment end or the lower edge of a below-deck
 * corrosion zone meets the panel, measured as curve distance along it. RunCreateHgObjects first
 * builds the corrosion zone panels and keeps them in fields. It then attaches the hull girder
 * objects panel by panel and cuts the members into parts. Both cutting loops ask
 * GetNextIntersection for the nearest boundary ahead, which caches one candidate per boundary
 * kind. Each plate part is then typed and tied to the segment holding its midpoint.
 */
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CrossSection.OM;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Tasks
{
    /// <summary>
    /// Holds the two corrosion zone panels between RunCreateHgObjects and the boundary search, so
    /// an instance carries state from one run into the helpers it calls.
    /// </summary>
    public class CreateHgObjects_Generator
    {
        /// <summary>
        /// The tolerance for readius and length.
        /// </summary>
        private const double tolerance = 0.01;
        /// <summary>
        /// Built from weather deck and sheer segments whose start has Y &gt;= 0; filled at the
        /// start of RunCreateHgObjects and read by findIntersectionWeatherDeck, so the corrosion
        /// search depends on that order.
        /// </summary>
        private MPanel corrosionZonePanel;
        /// <summary>
        /// Built the same way from segments with Y &lt; 0, and only when the cross-section is not
        /// symmetric; findIntersectionWeatherDeck reads it only in that case.
        /// </summary>
        private MPanel corrosionZonePanelSB;


        /// <summary>
        /// Makes intersections of all plates, stiffeners and transverse stiffeners, with segments, compartments, cutouts, damage and corrosion zone Below deck
        /// and creates the parts of plate,stiffeners and transverse stiffeners
        /// Below deck: Node atDeck is derived by using MNode(model.Node.Y, model.Node.Z - corrositiyZoneBelowDeck), where model is Model.Node.
        /// </summary>
        /// <param name="mCrossSection">CrossSection for the HG calculation.</param>
        /// <param name="hgDamageList">The damages.</param>
        /// <param name="hullModelShip">The ship.</param>
        public void RunCreateHgObjects(MCrossSection mCrossSection, List<HgDamage> hgDamageList, Hull.Model.Ship hullModelShip)
        {
            // A null cross-section makes the call do nothing, and the zone fields keep whatever an
            // earlier run left in them.
            if (mCrossSection != null)
            {
                HgCrossSection hgCrossSection = new HgCrossSection(mCrossSection, hullModelShip);
                if (hgDamageList != null)
                {
                    // A null damage list leaves the new object's own list in place; the damage
                    // helpers read the list through the hull girder analysis object of the panel's
                    // cross-section, not through this local.
                    hgCrossSection.HgDamageList = hgDamageList;
                }
                // Depth of the corrosion zone below the weather deck: 1500 for Is1A1, 3000 for the
                // rule sets tested next, and 0 for any other, in which case the zone panel lies on
                // the deck itself.
                double corrZoneBelowDeck = 0;
                if (hullModelShip.ApplicableRules.Is1A1)
                    corrZoneBelowDeck = 1500;
                else if (hullModelShip.ApplicableRules.IsCSR || hullModelShip.ApplicableRules.IsGALRETO || hullModelShip.ApplicableRules.IsOBBEBEX_Offshore || hullModelShip.ApplicableRules.IsOBBEBEX_RUNAV || hullModelShip.ApplicableRules.IsCSRTank)
                    corrZoneBelowDeck = 3000;
                // The zone panels must exist before any panel is cut, because the corrosion
                // boundary search intersects panel segments with them.
                corrosionZonePanel = createDummyCorrosionZonePanel(mCrossSection, hullModelShip, corrZoneBelowDeck, true);
                if (!mCrossSection.IsSymmetric)
                {
                    corrosionZonePanelSB = createDummyCorrosionZonePanel(mCrossSection, hullModelShip, corrZoneBelowDeck, false);
                }

                // Wrapper objects are created before the parts, since the part builders fetch
                // HgPlate and HgTransverseStiffener through GetAnalysisObject and stop when none
                // is found.
                foreach (MPanel mPanel in mCrossSection.Panels)
                {
                    new HgPanel(mPanel);
                    // this method attaches HgPlate to MPlate and HgStiffener to MStiffener
                    CreateHgPlatesAndHgStiffeners(mPanel);
                    // this method will attach HgPlateParts to HgPlates
                    CreatePlatePartsForPanel(mPanel, hullModelShip, hgCrossSection);
                    // Transverse stiffeners are cut after the plates and use their own fresh set
                    // of cached boundary candidates.
                    CreateTransverseStiffenerPartsForPanel(hullModelShip, mPanel, hgCrossSection);
                }
            }
        }

        /// <summary>
        /// Creates the HG plates and HG stiffeners.
        /// </summary>
        /// <param name="mPanel">The m panel.</param>
        private void CreateHgPlatesAndHgStiffeners(MPanel mPanel)
        {
            // One wrapper per plate, stiffener and transverse stiffener; stiffeners are never
            // split into parts in this class.
            foreach (MPlate mPlate in mPanel.Plates)
            {
                new HgPlate(mPlate);
            }
            foreach (MStiffener mStiffener in mPanel.Stiffeners)
            {
                new HgStiffener(mStiffener);
            }
            foreach (MTransverseStiffener transverseStiffener in mPanel.TransverseStiffeners)
            {
                new HgTransverseStiffener(transverseStiffener);
            }
        }


        /// <summary>
        /// This method creates the HG parts of a plate.
        /// </summary>
        /// <param name="mPanel">The m panel for plate creation.</param>
        /// <param name="hullModelShip">ship object </param>
        private void CreatePlatePartsForPanel(MPanel mPanel, Hull.Model.Ship hullModelShip, HgCrossSection hgCrossSection)
        {
            // Get curvedistance of mPanel point to mPanel point
            double nextIntersection = MConst.TOLERANCE;
            // These candidate distances live outside the plate loop, so a boundary found while
            // cutting one plate is reused for the next plate of the same panel, as all plates
            // share one panel curve.
            double nextCorrosionIntersection = 0;
            // between two intersections is always only one material histoy
            double nextCutOutIntersection = 0;
            double nextSegmentIntersection = 0;
            double nextDamageIntersection = 0;
            foreach (MPlate mPlate in mPanel.Plates)
            {
                HgPlate hgPlate = mPlate.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgPlate;
                // A plate without an HgPlate wrapper ends the whole method, so the plates after it
                // in this panel receive no parts.
                if (hgPlate == null) return;

                // Parts are rebuilt on every run: an existing list is emptied rather than appended
                // to.
                if (hgPlate.HgPlateParts == null)
                {
                    hgPlate.HgPlateParts = new List<HgPlatePart>();
                }
                else
                {
                    hgPlate.HgPlateParts.Clear();
                }

                HgPlatePart newHgPlatePart = null;
                //set start point of the mPlate length
                // offset to be substracted 
                double currentCurveDistance = mPlate.CurveDistance;
                // Gap between the plate's start and the start of its actual segments; it is added
                // to the walking distance once, on the first part, and subtracted again whenever a
                // distance is mapped onto the actual segment's panel.
                double offset = mPlate.ActualStartPntCurveDistanceOffset;
                // for loop over all parts of a plate
                bool nextPart = true;
                int whileLoopCount = 0;
                while (nextPart)
                {
                    // Stops a walk that never reaches the plate end: after 10000 parts an
                    // exception names the plate.
                    if (++whileLoopCount > 10000)
                    {
                        throw new Exception("Fail to make HG parts. Please check plate '" + mPlate.GetLongScriptID() + "'");
                    }
                    MPoint newPoint = new MPoint(0, 0);
                    // Start point of the part on the molded panel curve at the current distance.
                    mPanel.curNewPoint(currentCurveDistance, ref newPoint);
                    // The eccentric point stays equal to the molded point unless the plate has
                    // actual segments.
                    MPoint eccentricPoint = new MPoint(newPoint);
                    newHgPlatePart = new HgPlatePart(hgPlate, currentCurveDistance, newPoint);
                    
                    if (mPlate.ActualSegments != null && mPlate.ActualSegments.Count > 0)
                    {
                        // First part: the eccentric start is the first actual segment's start
                        // node. The walk distance is shifted by the offset only after the part was
                        // created, so this part keeps the plate start as CurveDistance while its
                        // end is searched from the shifted distance.
                        if (whileLoopCount == 1)
                        {
                            eccentricPoint = new MPoint(mPlate.ActualSegments[0].StartNode);
                            currentCurveDistance += offset;
                        }
                        else
                        {
                            // Later parts: the distance relative to the plate start, less the
                            // offset, is located on the actual segment's panel; a plate at 1000
                            // with offset 20 and current distance 1500 gives 480 along that panel.
                            mPlate.ActualSegments[0].Panel.curNewPoint(currentCurveDistance - mPlate.CurveDistance - offset, ref eccentricPoint);
                        }
                    }
                    newHgPlatePart.MoldedEccentricStartPoint = eccentricPoint;
                    // Parts are added before their breadth and type are known; an empty one is
                    // taken out again at the end of the iteration.
                    hgPlate.HgPlateParts.Add(newHgPlatePart);

                    // The boundary is looked up again only once the cached one has been reached.
                    // The search starts one MConst.TOLERANCE past the current point so a boundary
                    // lying exactly here is not returned again. With no boundary at all the panel
                    // end is used.
                    if (nextIntersection <= currentCurveDistance + MConst.TOLERANCE)
                    {
                        if (GetNextIntersection(mPanel, hullModelShip, hgCrossSection, currentCurveDistance + MConst.TOLERANCE, out nextIntersection, ref nextCorrosionIntersection, ref nextCutOutIntersection, ref nextSegmentIntersection, ref nextDamageIntersection) == false)
                        {
                            nextIntersection = mPanel.curLen(mPanel.EndPoint);
                        }
                    }
                    double endCurveDistance = mPlate.getEndCurveDistance();
                    // With actual segments the usable end is shortened by the end offset, matching
                    // the start offset.
                    if (mPlate.ActualSegments != null && mPlate.ActualSegments.Count > 0)
                    {
                        endCurveDistance -= mPlate.ActualEndPointCurveDistanceOffset;
                    }
                    // A boundary more than tolerance before the end closes this part there. A
                    // plate from 0 to 3000 with no actual segments and one cutout from 1200 to
                    // 1500, and no other boundary before 3000, gives parts 0 to 1200, 1200 to 1500
                    // and 1500 to 3000.
                    if (nextIntersection < endCurveDistance - tolerance) // there is an intersection
                    {
                        // Breadth is measured from the part's CurveDistance, which for the first
                        // part is the unshifted plate start.
                        newHgPlatePart.Breadth = nextIntersection - newHgPlatePart.CurveDistance;
                        currentCurveDistance = nextIntersection;

                        MPoint endPoint = new MPoint(0, 0);
                        mPanel.curNewPoint(currentCurveDistance, ref endPoint);
                        newHgPlatePart.EndPoint = endPoint;

                        // Reaching the panel end within 0.009 stops the walk even if the plate
                        // continues on paper.
                        if (endPoint.Distance(mPanel.EndPoint) < 0.009)
                        {
                            nextPart = false;
                        }
                        MPoint endEccentricPoint = new MPoint(endPoint);
                        // next section starts with offset instead of notch cutout
                        if (mPlate.ActualSegments != null && mPlate.ActualSegments.Count > 0)
                        {
                            // Same mapping as a later part's start, so neighbouring parts share
                            // their eccentric boundary point.
                            mPlate.ActualSegments[0].Panel.curNewPoint(currentCurveDistance - mPlate.CurveDistance - offset, ref endEccentricPoint);
                        }
                        newHgPlatePart.MoldedEccentricEndPoint = endEccentricPoint;
                    }
                    else // no intersection on the end: this plate part is the last one
                    {
                        // Last part: the breadth runs to the possibly shortened plate end.
                        // EndPoint is the plate's own end point, and the eccentric end is the last
                        // actual segment's end node when one exists.
                        newHgPlatePart.Breadth = endCurveDistance - newHgPlatePart.CurveDistance;

                        newHgPlatePart.EndPoint = mPlate.EndPoint;
                        MPoint endEccentricPoint;
                        if (mPlate.ActualSegments != null && mPlate.ActualSegments.Count > 0)
                        {
                            endEccentricPoint = new MPoint(mPlate.ActualSegments[mPlate.ActualSegments.Count - 1].EndNode);
                        }
                        else
                        {
                            endEccentricPoint = new MPoint(mPlate.EndPoint);
                        }
                        newHgPlatePart.MoldedEccentricEndPoint = endEccentricPoint;
                        nextPart = false;
                    }

                    // create HG-CDamage (checks the MDamage)
                    bool isSmallOpeningToBeDeducted = true;

                    if (hullModelShip.ApplicableRules.IsGALRETO || hullModelShip.ApplicableRules.IsOBBEBEX_Offshore || hullModelShip.ApplicableRules.IsOBBEBEX_RUNAV)
                    {
                        isSmallOpeningToBeDeducted = true;
                    }
                    // Damage is set before the cutout check, so a part lying inside both a damage
                    // span and a cutout ends up typed CutOut.
                    setHgPlatePartIsDamageProperty(mPanel, newHgPlatePart);
                    setHgPlatePartIsCutOutProperty(mPanel, newHgPlatePart, isSmallOpeningToBeDeducted);
                    setHgPlatePartMSegmentProperty(mPanel, newHgPlatePart);

                    // find actual segment for HgPlatePart
                    if (mPlate.ActualSegments != null)
                    {
                        foreach (MSegment segment in mPlate.ActualSegments)
                        {
                            // The midpoint is compared with each actual segment's span, shifted by
                            // the plate start and offset. If the midpoint sits on a shared end of
                            // two spans, the later segment in the list wins because the loop does
                            // not break.
                            double pointCurveDistance = newHgPlatePart.CurveDistance + newHgPlatePart.Breadth / 2.0;
                            if (mPlate.CurveDistance + offset + segment.CurveDistance <= pointCurveDistance && mPlate.CurveDistance + offset + segment.getEndCurveDistance() >= pointCurveDistance)
                            {
                                newHgPlatePart.ActualMoldedSegment = segment;
                            }
                        }
                    }
                    // Parts whose start and end coincide within 0.009 in both Y and Z are removed
                    // again, so zero-length parts do not stay in the list.
                    if (Math.Abs(newHgPlatePart.StartPoint.Y - newHgPlatePart.EndPoint.Y) < 0.009 && Math.Abs(newHgPlatePart.StartPoint.Z - newHgPlatePart.EndPoint.Z) < 0.009)
                    {
                        hgPlate.HgPlateParts.Remove(newHgPlatePart);
                    }
                }
            }
        }

        /// <summary>
        /// Cuts each transverse stiffener of the panel with the same boundary search as the plates,
        /// but without eccentric points or actual segment offsets. Parts of breadth up to tolerance
        /// are discarded, and only the kept parts get a segment.
        /// </summary>
        private void CreateTransverseStiffenerPartsForPanel(Hull.Model.Ship hullModelShip, MPanel mPanel, HgCrossSection hgCrossSection)
        {
            // Get curvedistance of mPanel point to mPanel point
            double nextIntersection = 0.0;
            // between two intersections is always only one material histoy
            double nextCutOutIntersection = 0;
            // These candidates are shared across the panel's transverse stiffeners. Unlike the
            // plate walk, the search starts at the current distance itself, with no tolerance
            // added.
            double nextCorrosionIntersection = 0;
            double nextSegmentIntersection = 0;
            double nextDamageIntersection = 0;
            foreach (MTransverseStiffener mPlate in mPanel.TransverseStiffeners)
            {
                HgTransverseStiffener hgTransverseStiffener = mPlate.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgTransverseStiffener;
                // A missing wrapper ends the method, so later transverse stiffeners of this panel
                // get no parts.
                if (hgTransverseStiffener == null) return;

                if (hgTransverseStiffener.HgTransverseStiffenerParts == null)
                {
                    hgTransverseStiffener.HgTransverseStiffenerParts = new List<HgTransverseStiffenerPart>();
                }
                else
                {
                    hgTransverseStiffener.HgTransverseStiffenerParts.Clear();
                }

                HgTransverseStiffenerPart newHgTransverseStiffenerPart = null;
                //set start point of the mPlate length
                double currentCurveDistance = mPlate.CurveDistance;
                // for loop over all parts of a plate
                bool nextPart = true;
                // The walk ends only when no boundary lies more than tolerance before the
                // stiffener end.
                while (nextPart)
                {
                    MPoint newPoint = new MPoint(0, 0);
                    mPanel.curNewPoint(currentCurveDistance, ref newPoint);
                    
                    newHgTransverseStiffenerPart = new HgTransverseStiffenerPart(hgTransverseStiffener, currentCurveDistance, newPoint);

                    // Looked up only once the cached boundary has been reached; with no boundary
                    // the panel end is used, which the end test below then treats as the stiffener
                    // end.
                    if (nextIntersection <= currentCurveDistance)
                    {
                        if (GetNextIntersection(mPanel, hullModelShip, hgCrossSection, currentCurveDistance, out nextIntersection, ref nextCorrosionIntersection, ref nextCutOutIntersection, ref nextSegmentIntersection, ref nextDamageIntersection) == false)
                        {
                            nextIntersection = mPanel.curLen(mPanel.EndPoint);
                        }
                    }
                    // Compared against the stiffener's own end with no offset correction.
                    if (nextIntersection < mPlate.getEndCurveDistance()-tolerance)
                    // there is an intersection
                    {
                        newHgTransverseStiffenerPart.Breadth = nextIntersection - newHgTransverseStiffenerPart.CurveDistance;
                        currentCurveDistance = nextIntersection;

                        MPoint endPoint = new MPoint(0, 0);
                        mPanel.curNewPoint(currentCurveDistance, ref endPoint);
                        newHgTransverseStiffenerPart.EndPoint = endPoint;
                    }
                    else
                    // no intersection on the end: this plate part is the last one
                    {
                        newHgTransverseStiffenerPart.Breadth = mPlate.getEndCurveDistance() - newHgTransverseStiffenerPart.CurveDistance;

                        newHgTransverseStiffenerPart.EndPoint = mPlate.EndPoint;

                        nextPart = false;
                    }

                    // Parts of breadth at most tolerance are never added, such as one starting at
                    // a boundary that coincides with the stiffener end.
                    if (newHgTransverseStiffenerPart.Breadth > tolerance)
                    {
                        hgTransverseStiffener.HgTransverseStiffenerParts.Add(newHgTransverseStiffenerPart);
                        // Set segment property: defines the segment in which the corrosion bonus shall be added
                        setHgTransverseStiffenerPartMSegmentProperty( mPanel, newHgTransverseStiffenerPart);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the nearest boundary of any kind ahead of currentCurveDistance, keeping one
        /// cached candidate per kind in the ref arguments between calls.
        /// </summary>
        private bool GetNextIntersection(MPanel panel, Hull.Model.Ship ship, HgCrossSection hgCrossSection, double currentCurveDistance, out double intersection, ref double nextCorrosionIntersection, ref double nextCutOutIntersection, ref double nextSegmentIntersection, ref double nextDamageIntersection)
        {
            intersection = 0.0;
            bool haveIntersection = false;
            // Damage intersection
            if (nextDamageIntersection <= currentCurveDistance)
            {
                if (GetNextDamageIntersection(panel, currentCurveDistance, out nextDamageIntersection) == false)
                {
                    // A missing damage, cutout or segment boundary falls back to the panel end,
                    // taken as the last segment's start plus its breadth.
                    nextDamageIntersection = panel.EndSegment.CurveDistance + panel.EndSegment.Breadth;
                }
            }
            // Cutout intersection
            if (nextCutOutIntersection <= currentCurveDistance)
            {
                if (GetNextCutOutIntersection(panel, currentCurveDistance, out nextCutOutIntersection) == false)
                {
                    nextCutOutIntersection = panel.EndSegment.CurveDistance + panel.EndSegment.Breadth;
                }
            }
            // The corrosion candidate is recomputed with every segment refresh, searching from 0.1
            // past the current point. Without a corrosion boundary it takes the segment boundary,
            // so it adds no boundary of its own.
            if (nextSegmentIntersection <= currentCurveDistance)
            {
                if (GetNextSegmentIntersection(panel, currentCurveDistance, out nextSegmentIntersection) == false)
                {
                    nextSegmentIntersection = panel.EndSegment.CurveDistance + panel.EndSegment.Breadth;
                }

                // Corrosion
                if (GetNextCorrosionZoneIntersection(panel, hgCrossSection, currentCurveDistance + 0.1, out nextCorrosionIntersection) == false)
                {
                    nextCorrosionIntersection = nextSegmentIntersection;
                }
            }
            // The corrosion candidate is also recomputed on its own once the walk has reached it.
            if (nextCorrosionIntersection <= currentCurveDistance)
            {
                if (GetNextCorrosionZoneIntersection(panel, hgCrossSection, currentCurveDistance + 0.1, out nextCorrosionIntersection) == false)
                {
                    nextCorrosionIntersection = nextSegmentIntersection;
                }
            }

            // Merging: the damage candidate is taken first if it lies ahead. Each later candidate
            // replaces the result if smaller, or becomes the first result if none is set and it
            // lies ahead. At 1000, with damage at the panel end 5000, corrosion 2000, cutout 1200
            // and segment 2000, the result is 1200.
            if (nextDamageIntersection > currentCurveDistance)
            {
                intersection = nextDamageIntersection;
                haveIntersection = true;
            }

            if (haveIntersection)
            {
                if (nextCorrosionIntersection < intersection)
                {
                    intersection = nextCorrosionIntersection;
                }
            }
            else
            {
                if (nextCorrosionIntersection > currentCurveDistance)
                {
                    intersection = nextCorrosionIntersection;
                    haveIntersection = true;
                }
            }

            if (haveIntersection)
            {
                if (nextCutOutIntersection < intersection)
                {
                    intersection = nextCutOutIntersection;
                }
            }
            else
            {
                if (nextCutOutIntersection > currentCurveDistance)
                {
                    intersection = nextCutOutIntersection;
                    haveIntersection = true;
                }
            }

            if (haveIntersection)
            {
                if (nextSegmentIntersection < intersection)
                {
                    intersection = nextSegmentIntersection;
                }
            }
            else
            {
                if (nextSegmentIntersection > currentCurveDistance)
                {
                    intersection = nextSegmentIntersection;
                    haveIntersection = true;
                }
            }
            // False only when no candidate has been taken; callers then use the panel end.
            return haveIntersection;
        }

        /// <summary>
        /// Scans cutouts in list order and returns at the first one that contains the distance,
        /// yielding its end (start &lt;= d &lt; end), or that starts after it, yielding its start.
        /// This gives the nearest boundary only when cutouts are listed in order of curve distance.
        /// </summary>
        public static bool GetNextCutOutIntersection(MPanel mPanel, double curveDistance, out double intersection)
        {
            foreach (MCutOut cutOut in mPanel.Cutouts)
            {
                if (cutOut.getEndCurveDistance() > curveDistance && cutOut.CurveDistance <= curveDistance)
                {
                    intersection = cutOut.getEndCurveDistance();
                    return true;
                }
                else
                {
                    if (cutOut.CurveDistance > curveDistance)
                    {
                        intersection = cutOut.CurveDistance;
                        return true;
                    }
                }
            }
            intersection = 0.0;
            return false;
        }

        /// <summary>
        /// Same scan for segments; a straight segment containing the distance yields its end.
        /// </summary>
        public static bool GetNextSegmentIntersection(MPanel mPanel, double curveDistance, out double intersection)
        {
            foreach (MSegment segment in mPanel.Segments)
            {
                if (segment.getEndCurveDistance() > curveDistance && segment.CurveDistance <= curveDistance)
                {
                    // A curved segment is split about 10 degrees into its arc. The segment start
                    // is offset by R·sin10° horizontally and R·(1−cos10°) vertically, and that
                    // point is projected onto the panel with curLen. With R = 1000 the offsets are
                    // about 173.6 and 15.2. If the projected distance is not ahead, the segment
                    // end is used instead.
                    if (segment.Radius != 0)
                    {
                        double arcHorizontal = segment.Radius * Math.Sin(10 * Math.PI / 180);
                        double arcVertical = segment.Radius * (1 - Math.Cos(10 * Math.PI / 180));

                        double endPointCenterY = segment.StartPoint.Y + arcHorizontal;
                        double endPointCenterZ = segment.StartPoint.Z + arcVertical;
                        double endPointCenterCurveDistance = mPanel.curLen(new MPoint(endPointCenterY, endPointCenterZ));

                        if (endPointCenterCurveDistance > curveDistance)
                        {
                            intersection = endPointCenterCurveDistance;
                        }
                        else
                        {
                            intersection = segment.getEndCurveDistance();
                        }
                    }
                    else
                    {
                        intersection = segment.getEndCurveDistance();
                    }
                    return true;
                }
                else
                {
                    if (segment.CurveDistance > curveDistance)
                    {
                        intersection = segment.CurveDistance;
                        return true;
                    }
                }
            }
            intersection = 0.0;
            return false;
        }

        /// <summary>
        /// Reports a corrosion boundary only when the run is not from the rule calculator and the
        /// segment at the query point borders, on either side, a compartment in
        /// ComartmentsWithWeatherDeckAsTankTop. The boundary is then where the panel crosses a
        /// corrosion zone panel.
        /// </summary>
        private bool GetNextCorrosionZoneIntersection(MPanel mPanel, HgCrossSection hgCrossSection, double curveDistance, out double intersection)
        {
            intersection = 0.0;
            if (hgCrossSection.IsRunningFromRuleCalculator)
                return false;
            MPoint panelPoint = new MPoint();
            mPanel.curNewPoint(curveDistance, ref panelPoint);
            MSegment panelSegment = mPanel.GetSegment(panelPoint);
            bool isWeatherDeckCompartment = false;
            // Either neighbouring cell is enough; cells or compartments that are null are skipped.
            if (panelSegment.RightCell != null)
                if (panelSegment.RightCell.Compartment != null && hgCrossSection.ComartmentsWithWeatherDeckAsTankTop.Contains(panelSegment.RightCell.Compartment))
                    isWeatherDeckCompartment = true;
            if (panelSegment.LeftCell != null)
                if (panelSegment.LeftCell.Compartment != null && hgCrossSection.ComartmentsWithWeatherDeckAsTankTop.Contains(panelSegment.LeftCell.Compartment))
                    isWeatherDeckCompartment = true;
            if (isWeatherDeckCompartment == false)
                return false;
            return findIntersectionWeatherDeck(mPanel, curveDistance, out intersection);
        }

        /// <summary>
        /// Damage boundary for this panel only: a damage with start &lt;= d &lt; end yields its
        /// end, and a later one yields its start. Entries are scanned in list order, the first
        /// match wins, and a null damage list means no boundary.
        /// </summary>
        private bool GetNextDamageIntersection(MPanel mPanel, double curveDistance, out double intersection)
        {
            intersection = 0.0;
            HgCrossSection hgCrossSection = mPanel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
            if (hgCrossSection.HgDamageList == null)
                return false;
            foreach (HgDamage damage in hgCrossSection.HgDamageList)
            {
                if (mPanel.ScriptId == damage.PanelScriptID)
                {
                    if (damage.CurveDistanceEnd > curveDistance && damage.CurveDistanceStart <= curveDistance)
                    {
                        intersection = damage.CurveDistanceEnd;
                        return true;
                    }
                    else
                    {
                        if (damage.CurveDistanceStart > curveDistance)
                        {
                            intersection = damage.CurveDistanceStart;
                            return true;
                        }
                    }
                }
            }


            return false;
        }

        /// <summary>
        /// Finds the panel segment holding the distance and intersects it with each zone segment:
        /// first the Y &gt;= 0 panel, then the Y &lt; 0 panel for asymmetric cross-sections. The
        /// first zone segment in list order with a crossing ahead wins. On failure the out value
        /// stays -1, which callers replace.
        /// </summary>
        private bool findIntersectionWeatherDeck(MPanel mPanel, double curveDistance, out double intersection)
        {
            intersection = -1;
            foreach (MSegment segment in mPanel.Segments)
            {
                if (segment.CurveDistance <= curveDistance && segment.getEndCurveDistance() > curveDistance)
                {
                    // Panel segments
                    foreach (MSegment dummySegment in corrosionZonePanel.Segments)
                    {
                        if (findSegmentIntersection(mPanel, segment, dummySegment, curveDistance, out intersection))
                        {
                            return true;
                        }
                    }

                    if (!mPanel.CrossSection.IsSymmetric)
                    {
                        foreach (MSegment dummySegmentSB in corrosionZonePanelSB.Segments)
                        {
                            if (findSegmentIntersection(mPanel, segment, dummySegmentSB, curveDistance, out intersection))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// segIntersect returns how many crossing points the two segments share. With one point, it
        /// counts only if its curve distance lies ahead. With two, the nearer point ahead is taken:
        /// crossings at 2400 and 1800 give 2400 from distance 2000 and 1800 from distance 1500. Any
        /// other count gives false.
        /// </summary>
        private bool findSegmentIntersection(MPanel mPanel, MSegment segment, MSegment dummySegment, double curveDistance, out double intersection)
        {
            intersection = -1;
            MPoint interSectionPoint1 = new MPoint();
            MPoint interSectionPoint2 = new MPoint();
            int noOfIntersections = MCurLib.segIntersect(segment, dummySegment, ref interSectionPoint1, ref interSectionPoint2);
            if (noOfIntersections == 1)
            {
                double intersection1 = mPanel.curLen(interSectionPoint1);
                if (intersection1 > curveDistance)
                {
                    intersection = intersection1;
                    return true;
                }
                return false;
            }
            if (noOfIntersections == 2)
            {
                double intersection1 = mPanel.curLen(interSectionPoint1);
                double intersection2 = mPanel.curLen(interSectionPoint2);

                if (intersection1 <= intersection2)
                {
                    if (intersection1 > curveDistance)
                    {
                        intersection = intersection1;
                        return true;
                    }
                    else
                    {
                        if (intersection2 > curveDistance)
                        {
                            intersection = intersection2;
                            return true;
                        }
                        return false;
                    }
                }
                else
                {
                    if (intersection2 > curveDistance)
                    {
                        intersection = intersection2;
                        return true;
                    }
                    else
                    {
                        if (intersection1 > curveDistance)
                        {
                            intersection = intersection1;
                            return true;
                        }
                        return false;
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Builds a detached panel marking the lower edge of the corrosion zone on one side, chosen
        /// by the sign of each segment's start Y. Weather deck segments are copied, lowered by
        /// corrZoneBelowDeck and keeping their radius; a deck segment at Z 20000 with depth 3000
        /// becomes one at Z 17000.
        /// </summary>
        private MPanel createDummyCorrosionZonePanel(MCrossSection crossSection, Hull.Model.Ship hullModelShip, double corrZoneBelowDeck, bool positiveY)
        {
            MPanel corrosionZonePanelTmp = new MPanel();

            foreach (MPanel panel in crossSection.Panels)
            {
                foreach (MSegment segment in panel.Segments)
                {
                    if ((positiveY && segment.StartPoint.Y >= 0) || (!positiveY && segment.StartPoint.Y < 0))
                    {
                        if (MGeometryUtil.IsWeatherDeck(segment))
                        {
                            MSegment dummySegment = new MSegment();
                            dummySegment.Panel = corrosionZonePanelTmp;

                            MNode node = new MNode(new MPoint(segment.StartPoint.Y, segment.StartPoint.Z - corrZoneBelowDeck));
                            dummySegment.StartNode = node;

                            MNode endNode = new MNode(new MPoint(segment.EndPoint.Y, segment.EndPoint.Z - corrZoneBelowDeck));
                            dummySegment.EndNode = endNode;

                            dummySegment.Radius = segment.Radius;

                            corrosionZonePanelTmp.Segments.Add(dummySegment);
                        }
                        else if (segment.Level1Position == MEnumLevel1.SHEER && Math.Abs(segment.Radius) > MConst.TOLERANCE)
                        {
                            double deckPointY = 0;
                            double deckPointZ = 0;
                            // Get deck corner and use this and vertical line for find intersection
                            if (new FEMCommands_CrossSections(hullModelShip.CsisShip).GetCrossSectionDeckCorner(panel.CrossSection, ref deckPointY, ref deckPointZ) == false)
                            {
                                throw new Exception("No deck corner were found. Can not determine corrosion addition zone below deck.");
                            }
                            MNode node;
                            MNode endNode;
                            // The end with the larger Z keeps its Y and Z; the deck corner
                            // replaces the other end and is multiplied by 1000 before being
                            // lowered.
                            if (segment.StartNode.Z >= segment.EndNode.Z)
                            {
                                node = new MNode(segment.StartPoint.Y, segment.StartPoint.Z - corrZoneBelowDeck);
                                endNode = new MNode(deckPointY * 1000, deckPointZ * 1000 - corrZoneBelowDeck);
                            }
                            else
                            {
                                node = new MNode(deckPointY * 1000, deckPointZ * 1000 - corrZoneBelowDeck);
                                endNode = new MNode(segment.EndPoint.Y, segment.EndPoint.Z - corrZoneBelowDeck);
                            }
                            MSegment dummySegment = new MSegment()
                            {
                                Panel = corrosionZonePanelTmp,
                                StartNode = node,                                
                                EndNode = endNode,
                                Radius = 0.0
                            };

                            corrosionZonePanelTmp.Segments.Add(dummySegment);
                        }                        
                    }
                }
            }
            return corrosionZonePanelTmp;
        }

        /// <summary>
        /// Marks the part CutOut when it lies wholly inside a cutout span, with no tolerance. When
        /// isSmallOpeningToBeDeducted is false, only cutouts flagged IsLargeOpening count. The
        /// first enclosing cutout ends the search.
        /// </summary>
        private void setHgPlatePartIsCutOutProperty(MPanel mPanel, HgPlatePart hgPlatePart, bool isSmallOpeningToBeDeducted)
        {
            foreach (MCutOut cutOut in mPanel.Cutouts)
            {
                if (isSmallOpeningToBeDeducted || cutOut.IsLargeOpening)
                {
                    // Check is the part included in the cutout
                    if (hgPlatePart.CurveDistance >= cutOut.CurveDistance && hgPlatePart.GetEndCurveDistance() <= cutOut.getEndCurveDistance())
                    {
                        hgPlatePart.Type = HgPlatePartType.CutOut;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the damage on massive panels and set the part to damage state
        /// </summary>
        /// <param name="mPanel">The m panel.</param>
        /// <param name="hgPlatePart">The hg plate part.</param>
        private void setHgPlatePartIsDamageProperty(MPanel mPanel, HgPlatePart hgPlatePart)
        {
            HgCrossSection hgCrossSection = mPanel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;
            if (hgCrossSection.HgDamageList != null)
            {
                // The part must lie within the damage span widened by MConst.TOLERANCE at both
                // ends; the first such damage of this panel decides.
                foreach (HgDamage damage in hgCrossSection.HgDamageList)
                {
                    // Check for right panel
                    if (mPanel.ScriptId == damage.PanelScriptID)
                    {
                        // Check is the part included in the damage
                        if ((hgPlatePart.CurveDistance >= (damage.CurveDistanceStart - MConst.TOLERANCE)) && (hgPlatePart.GetEndCurveDistance() <= (damage.CurveDistanceEnd + MConst.TOLERANCE)))
                        {
                            // Factor 0 gives SymmetricDamage and 1 gives NonSymmetricDamage. Any
                            // other factor leaves the type as it is but still ends the search, so
                            // later damages are not checked.
                            if (damage.DamageFactor == 0)
                            {
                                hgPlatePart.Type = HgPlatePartType.SymmetricDamage;
                            }
                            else if (damage.DamageFactor == 1)
                            {
                                hgPlatePart.Type = HgPlatePartType.NonSymmetricDamage;
                            }
                            return;
                        }
                    }
                }
            }
        }

        // Set segment property: defines the segment in which the corrosion bonus shall be added
        private void setHgPlatePartMSegmentProperty(MPanel mPanel, HgPlatePart hgPlatePart)
        {
            // mid point of plate part
            double hgPlatePartMidPointCurveDistance = hgPlatePart.CurveDistance + hgPlatePart.Breadth / 2;

            // Picks the first segment whose start, together with the next segment's start,
            // brackets the part's midpoint, ends included. With segments starting at 0, 2000 and
            // 3500, a midpoint of 2600 picks the second and a midpoint of exactly 2000 the first.
            // If no pair brackets it, the last segment is taken.
            int idx = 0;
            foreach (MSegment segment in mPanel.Segments) // From real CSIS panel
            {
                MSegment segmentNext = null;
                if (mPanel.Segments.Count >= idx + 2) // check if a segment AFTER is existing
                {
                    segmentNext = mPanel.Segments[idx + 1];
                    // Segments are organized and we can assume curving distance are positive
                    if (hgPlatePartMidPointCurveDistance >= segment.CurveDistance && hgPlatePartMidPointCurveDistance <= segmentNext.CurveDistance)
                    {
                        hgPlatePart.MSegment = segment;
                        break;
                    }
                }
                else
                {
                    // If segment AFTER is not existing, for sure this segment is the one
                    hgPlatePart.MSegment = segment;
                    break;
                }

                idx++;
            }

            // If no segment was assigned, the part cannot be placed and the run aborts.
            if (hgPlatePart.MSegment == null)
            {
                throw new Exception("Segment for hgPlate not found.");
            }
        }

        // Set segment property
        private void setHgTransverseStiffenerPartMSegmentProperty(MPanel mPanel, HgTransverseStiffenerPart hgTransverseStiffenerPart)
        {
            // mid point of transverse stiffener part
            double hgTransverseStiffenerPartMidPointCurveDistance = hgTransverseStiffenerPart.CurveDistance + hgTransverseStiffenerPart.Breadth / 2;

            // Same bracketing by segment start distances as for plate parts, applied to the
            // transverse stiffener part's midpoint; the last segment is the fallback.
            int idx = 0;
            foreach (MSegment segment in mPanel.Segments) // From real CSIS panel
            {
                MSegment segmentNext = null;
                if (mPanel.Segments.Count >= idx + 2) // check if a segment AFTER is existing
                {
                    segmentNext = mPanel.Segments[idx + 1];
                    // Segments are organized and we can assume curving distance are positive
                    if (hgTransverseStiffenerPartMidPointCurveDistance >= segment.CurveDistance && hgTransverseStiffenerPartMidPointCurveDistance <= segmentNext.CurveDistance)
                    {
                        hgTransverseStiffenerPart.MSegment = segment;
                        break;
                    }
                }
                else
                {
                    // If segment AFTER is not existing, for sure this segment is the one
                    hgTransverseStiffenerPart.MSegment = segment;
                    break;
                }

                idx++;
            }

            // If no segment was assigned, the run aborts with an exception naming the transverse
            // stiffener case.
            if (hgTransverseStiffenerPart.MSegment == null)
            {
                throw new Exception("Segment for hgTransverseStiffener not found.");
            }
        }
    }
}
