/*
 * Distributes wheel loads from a load condition onto the parts of each panel in the cross-section,
 * and supplies waterline angles and flags for the structure-part interface. Each load application
 * area that covers the section's x position selects the panel segments at its deck height and
 * inside its transverse limits, then clips them to those limits. The smallest and largest curLen
 * values of the clipped points form a band, and every plate EPP, stiffener, transverse stiffener
 * and stiffener span whose LCP falls in that band gets PrWheelLoad entries. The angle properties
 * read nullable backing fields, and the frame angle falls back to hull envelope geometry at the
 * waterline.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.ShipRules.Common;
using OBBEBEX.ShipRules.PanelCalcComponent;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.Model;
using Point = System.Drawing.Point;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    public partial class PrCrossSection : MAnalysisObject, IPcStructurePart
    {
        /// <summary>
        /// Builds the HSLC wheel loads for one load condition at one longitudinal position, given
        /// in millimetres. The loads are attached directly to the panel parts of this section;
        /// nothing is returned. A part that falls inside several application areas, or under
        /// several wheel loads, collects one entry (or two, for Drive) per match, because the lists
        /// are only appended to.
        /// </summary>
        public void UpdateWheelLoadsHSLC(CLoadCondition loadingCondition, double xPosInmm)
        {
            // Clearing comes before the null check, so a null condition leaves the section with no
            // wheel loads at all rather than keeping those from an earlier call.
            ClearWheelLoads();
            if (loadingCondition == null) return;
            List<WheelLoad> wheelLoads = HullModelShip.Loads.HSLCPrescriptive.GetWheelLoads(loadingCondition);
            foreach (var wl in wheelLoads)
            {
                foreach (var loadApplArea in wl.LoadApplicationAreas)
                {
                    double xAft;
                    double xFwd;
                    double ySb;
                    double yPo;
                    // Starts true and is only set false in the default branch, so the Y check
                    // below can tell user-given transverse limits from the placeholder ones.
                    bool isSpecifiedXAndY = true;
                    if (loadApplArea.IsHorizontalLoadAreaSpecifiedByUser)
                    {
                        xAft = loadApplArea.LoadAreaXAft;
                        xFwd = loadApplArea.LoadAreaXFwd;
                        ySb = loadApplArea.LoadAreaYSb;
                        yPo = loadApplArea.LoadAreaYPo;
                    }
                    else // Default to entire cross section
                    {
                        // Plus or minus 1E6 acts as an unbounded range in the same units as
                        // xPosInmm, so any realistic section position and any segment Y pass the
                        // checks that follow.
                        xAft = -1E6;
                        xFwd = 1E6;
                        ySb = -1E6;
                        yPo = 1E6;
                        isSpecifiedXAndY = false;
                    }
                    // Both ends are inclusive, so a section lying exactly on LoadAreaXAft or
                    // LoadAreaXFwd still receives the load.
                    if (xPosInmm >= xAft && xPosInmm <= xFwd)
                    {
                        foreach (var pp in prPanels)
                        {
                            // Collects, for this panel only, the clipped end points of every
                            // qualifying segment; the list starts empty for each panel so bands
                            // from different panels never mix.
                            List<MPoint> yzIntersections = new List<MPoint>();
                            foreach (MSegment segment in pp.Panel.Segments)
                            {
                                // A segment must match the deck height within its tolerance and
                                // also touch the transverse range; segments failing either test
                                // add no points.
                                if (IsSegmentInDeckLoadAreaZ(segment, loadApplArea.DeckHeight, loadApplArea.DeckHeightTolerance) && IsSegmentInDeckLoadAreaY(segment, ySb, yPo, isSpecifiedXAndY))
                                {
                                    MPoint q0 = segment.StartPoint;
                                    MPoint q1 = segment.EndPoint;
                                    // Orders the two ends so q0 is the lower-Y end and q1 the
                                    // higher-Y end, which lets q0 be clipped against ySb and q1
                                    // against yPo. Example: a segment from Y=3000 to Y=1000 gives
                                    // q0 at 1000 and q1 at 3000.
                                    if (segment.StartPoint.Y > segment.EndPoint.Y)
                                    {
                                        q1 = segment.StartPoint;
                                        q0 = segment.EndPoint;
                                    }
                                    // An end already inside the starboard limit is kept as it is;
                                    // otherwise the segment is cut at Y = ySb.
                                    if (q0.Y >= ySb) yzIntersections.Add(q0);
                                    else
                                    {
                                        // The limit is divided by 1000 before the call and the
                                        // result's Y and Z are multiplied by 1000 after it, so the
                                        // helper works on a scale 1000 times smaller than ySb and
                                        // the segment points. Example: ySb = 2500 is passed as
                                        // 2.5, and a returned Y of 2.5 becomes 2500 again. A null
                                        // result adds no point for this end.
                                        q0 = CrossSectionUtils.GetCrossSectionSegmentIntersectionY(segment, ySb / 1000d);
                                        if (q0 != null)
                                        {
                                            q0.Y = q0.Y * 1000;
                                            q0.Z = q0.Z * 1000;
                                            yzIntersections.Add(q0);
                                        }
                                    }
                                    // Mirrors the starboard clip: an end at or inside yPo is kept,
                                    // otherwise the segment is cut at Y = yPo using the same
                                    // scaling round trip.
                                    if (q1.Y <= yPo) yzIntersections.Add(q1);
                                    else
                                    {
                                        q1 = CrossSectionUtils.GetCrossSectionSegmentIntersectionY(segment, yPo / 1000d);
                                        if (q1 != null)
                                        {
                                            q1.Y = q1.Y * 1000; 
                                            q1.Z = q1.Z * 1000;
                                            yzIntersections.Add(q1);
                                        }
                                    }
                                }
                            }
                            // At least two points are needed to span a band. A single clipped
                            // point, or none, means this panel carries no share of the load.
                            if (yzIntersections.Count > 1)
                            {
                                MPoint sbEndWlPoint = null;
                                MPoint poEndWlPoint = null;
                                // The sentinels sit far outside any real curLen value, so the
                                // first point sets both the minimum and the maximum. Example:
                                // curLen values 400, 1200 and 800 give minLen 400 and maxLen 1200.
                                double minLen = 9.999e+100;
                                double maxLen = -9.999e+100;
                                foreach (var intSection in yzIntersections)
                                {
                                    double curdLen = pp.Panel.curLen(intSection);
                                    if (curdLen < minLen)
                                    {
                                        minLen = curdLen;
                                        sbEndWlPoint = intSection;
                                    }
                                    if (curdLen > maxLen)
                                    {
                                        maxLen = curdLen;
                                        poEndWlPoint = intSection;
                                    }
                                }
                                // Both points are set whenever the loop above saw a comparable
                                // curLen value. If every value were NaN, all comparisons would
                                // fail, both would stay null, and the panel would be skipped.
                                if (sbEndWlPoint != null && poEndWlPoint != null)
                                {
                                    foreach (var prPlate in pp.AllPrPlates)
                                    {
                                        foreach (var prEPP in prPlate.EPPs)
                                        {
                                            // Each effective plate panel is tested by the curLen
                                            // value of its LCP, inclusive at both ends of the
                                            // band. Only its load point decides membership, not
                                            // how far the plate panel reaches.
                                            double dLen = pp.Panel.curLen(prEPP.LCP.Position);
                                            if (dLen >= minLen && dLen <= maxLen)
                                            {
                                                // Drive adds two entries with the across and along
                                                // dimensions swapped, so both footprint orientations
                                                // are checked. Brake and BrakeAndDrive add one entry
                                                // whose order depends on IsTransverselyStiffened,
                                                // and the two directions pick opposite orders. Any
                                                // other MovingDirection value adds nothing.
                                                if (wl.MovingDirection == WheelLoadMovingDirectionEnum.Drive)
                                                {
                                                    prEPP.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAcrossVehicle, wl.LoadAreaAlongVehicle));
                                                    prEPP.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAlongVehicle, wl.LoadAreaAcrossVehicle));
                                                }
                                                else if (wl.MovingDirection == WheelLoadMovingDirectionEnum.Brake)
                                                {
                                                    if (prEPP.IsTransverselyStiffened)
                                                    {
                                                        prEPP.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAcrossVehicle, wl.LoadAreaAlongVehicle));
                                                    }
                                                    else
                                                    {
                                                        prEPP.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAlongVehicle, wl.LoadAreaAcrossVehicle));
                                                    }
                                                }
                                                else if (wl.MovingDirection == WheelLoadMovingDirectionEnum.BrakeAndDrive)
                                                {
                                                    if (prEPP.IsTransverselyStiffened)
                                                    {
                                                        prEPP.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAlongVehicle, wl.LoadAreaAcrossVehicle));
                                                    }
                                                    else
                                                    {
                                                        prEPP.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAcrossVehicle, wl.LoadAreaAlongVehicle));
                                                    }
                                                }                                                
                                            }
                                        }
                                    }

                                    // Stiffeners use the same band test but ignore stiffening
                                    // direction. Brake puts the along dimension first,
                                    // BrakeAndDrive puts the across dimension first, and Drive
                                    // again adds both orders.
                                    foreach (var prSti in pp.AllPrStiffeners)
                                    {
                                        double dLen = pp.Panel.curLen(prSti.LCP.Position);
                                        if (dLen >= minLen && dLen <= maxLen)
                                        {
                                            if (wl.MovingDirection == WheelLoadMovingDirectionEnum.Drive)
                                            {
                                                prSti.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAcrossVehicle, wl.LoadAreaAlongVehicle));
                                                prSti.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAlongVehicle, wl.LoadAreaAcrossVehicle));
                                            }
                                            else if (wl.MovingDirection == WheelLoadMovingDirectionEnum.Brake)
                                            {
                                                prSti.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAlongVehicle, wl.LoadAreaAcrossVehicle));
                                            }
                                            else if (wl.MovingDirection == WheelLoadMovingDirectionEnum.BrakeAndDrive)
                                            {
                                                prSti.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAcrossVehicle, wl.LoadAreaAlongVehicle));
                                            }                                                
                                        }
                                    }
                                    
                                        // Transverse stiffeners reverse the single-entry orders
                                        // used for stiffeners: Brake puts the across dimension
                                        // first and BrakeAndDrive the along dimension. The band
                                        // test uses the stiffener's own LCP.
                                        foreach (var prTrStiff in pp.AllPrTransverseStiffeners)
                                        {
                                            double dLen = pp.Panel.curLen(prTrStiff.LCP.Position);
                                            if (dLen >= minLen && dLen <= maxLen)
                                            {
                                                if (wl.MovingDirection == WheelLoadMovingDirectionEnum.Drive)
                                                {
                                                    prTrStiff.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAcrossVehicle, wl.LoadAreaAlongVehicle));
                                                    prTrStiff.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAlongVehicle, wl.LoadAreaAcrossVehicle));
                                                }
                                                else if (wl.MovingDirection == WheelLoadMovingDirectionEnum.Brake)
                                                {
                                                    prTrStiff.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAcrossVehicle, wl.LoadAreaAlongVehicle));
                                                }
                                                else if (wl.MovingDirection == WheelLoadMovingDirectionEnum.BrakeAndDrive)
                                                {
                                                    prTrStiff.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAlongVehicle, wl.LoadAreaAcrossVehicle));
                                                }                                                
                                            }

                                            // Each span of a transverse stiffener is tested on its
                                            // own LCP, independently of whether the parent
                                            // stiffener passed. A span can therefore receive loads
                                            // when its parent did not, and the reverse. The spans
                                            // use the same dimension orders as their parent.
                                            foreach (PrStiffenerSpan siSpan in prTrStiff.StiffenerSpans)
                                            {
                                                // Reuses the dLen variable from the parent test. The
                                                // parent's result has already been applied above, so
                                                // overwriting it here has no effect on the parent.
                                                dLen = pp.Panel.curLen(siSpan.LCP.Position);
                                                if (dLen >= minLen && dLen <= maxLen)
                                                {
                                                    if (wl.MovingDirection == WheelLoadMovingDirectionEnum.Drive)
                                                    {
                                                        siSpan.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAcrossVehicle, wl.LoadAreaAlongVehicle));
                                                        siSpan.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAlongVehicle, wl.LoadAreaAcrossVehicle));
                                                    }
                                                    else if (wl.MovingDirection == WheelLoadMovingDirectionEnum.Brake)
                                                    {
                                                        siSpan.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAcrossVehicle, wl.LoadAreaAlongVehicle));
                                                    }
                                                    else if (wl.MovingDirection == WheelLoadMovingDirectionEnum.BrakeAndDrive)
                                                    {
                                                        siSpan.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAlongVehicle, wl.LoadAreaAcrossVehicle));
                                                    }                                                
                                                }                                                
                                            }
                                        }
                                    
                                }
                            }
                        }
                    }
                } // END foreach (var loadApplArea in wl.LoadApplicationAreas)
            } // END foreach (var wl in wheelLoads)
        } // UpdateWheelLoadsHSLC

        /// <summary>
        /// Same placement procedure as the HSLC method, but the wheel loads come from the RUNAV
        /// prescriptive loads. Any change to clipping, band selection or dimension order has to be
        /// made in both methods, or the two rule sets will place loads differently.
        /// </summary>
        public void UpdateWheelLoadsRUNAV(CLoadCondition loadingCondition, double xPosInmm)
        {
            // As in the HSLC method, earlier wheel loads are removed before the null check, so
            // calling either method replaces whatever the other one left.
            ClearWheelLoads();
            if (loadingCondition == null) return;
            List<WheelLoad> wheelLoads = HullModelShip.Loads.RUNAVPrescriptive.GetWheelLoads(loadingCondition);
            foreach (var wl in wheelLoads)
            {
                foreach (var loadApplArea in wl.LoadApplicationAreas)
                {
                    double xAft;
                    double xFwd;
                    double ySb;
                    double yPo;
                    bool isSpecifiedXAndY = true;
                    if (loadApplArea.IsHorizontalLoadAreaSpecifiedByUser)
                    {
                        xAft = loadApplArea.LoadAreaXAft;
                        xFwd = loadApplArea.LoadAreaXFwd;
                        ySb = loadApplArea.LoadAreaYSb;
                        yPo = loadApplArea.LoadAreaYPo;
                    }
                    else // Default to entire cross section
                    {
                        xAft = -1E6;
                        xFwd = 1E6;
                        ySb = -1E6;
                        yPo = 1E6;
                        // With the placeholder limits the Y clipping below never cuts a segment,
                        // so every qualifying segment contributes both of its own end points.
                        isSpecifiedXAndY = false;
                    }
                    if (xPosInmm >= xAft && xPosInmm <= xFwd)
                    {
                        foreach (var pp in prPanels)
                        {
                            List<MPoint> yzIntersections = new List<MPoint>();
                            foreach (MSegment segment in pp.Panel.Segments)
                            {
                                if (IsSegmentInDeckLoadAreaZ(segment, loadApplArea.DeckHeight, loadApplArea.DeckHeightTolerance) && IsSegmentInDeckLoadAreaY(segment, ySb, yPo, isSpecifiedXAndY))
                                {
                                    MPoint q0 = segment.StartPoint;
                                    MPoint q1 = segment.EndPoint;
                                    // After this swap q0.Y is never greater than q1.Y, which the
                                    // separate ySb and yPo tests rely on.
                                    if (segment.StartPoint.Y > segment.EndPoint.Y)
                                    {
                                        q1 = segment.StartPoint;
                                        q0 = segment.EndPoint;
                                    }
                                    if (q0.Y >= ySb) yzIntersections.Add(q0);
                                    else
                                    {
                                        // The returned point has its coordinates scaled in place
                                        // before it is stored, so it is on the same scale as the
                                        // unclipped end points it will be compared with.
                                        q0 = CrossSectionUtils.GetCrossSectionSegmentIntersectionY(segment, ySb / 1000d);
                                        if (q0 != null)
                                        {
                                            q0.Y = q0.Y * 1000;
                                            q0.Z = q0.Z * 1000;
                                            yzIntersections.Add(q0);
                                        }
                                    }
                                    if (q1.Y <= yPo) yzIntersections.Add(q1);
                                    else
                                    {
                                        q1 = CrossSectionUtils.GetCrossSectionSegmentIntersectionY(segment, yPo / 1000d);
                                        if (q1 != null)
                                        {
                                            q1.Y = q1.Y * 1000; 
                                            q1.Z = q1.Z * 1000;
                                            yzIntersections.Add(q1);
                                        }
                                    }
                                }
                            }
                            // With fewer than two clipped points the loop over this panel's parts
                            // is skipped entirely.
                            if (yzIntersections.Count > 1)
                            {
                                MPoint sbEndWlPoint = null;
                                MPoint poEndWlPoint = null;
                                double minLen = 9.999e+100;
                                double maxLen = -9.999e+100;
                                // The two extremes are kept separately because one pass updates
                                // both. With a single distinct value, both point at the same
                                // intersection and the band has zero width.
                                foreach (var intSection in yzIntersections)
                                {
                                    double curdLen = pp.Panel.curLen(intSection);
                                    if (curdLen < minLen)
                                    {
                                        minLen = curdLen;
                                        sbEndWlPoint = intSection;
                                    }
                                    if (curdLen > maxLen)
                                    {
                                        maxLen = curdLen;
                                        poEndWlPoint = intSection;
                                    }
                                }
                                if (sbEndWlPoint != null && poEndWlPoint != null)
                                {
                                    foreach (var prPlate in pp.AllPrPlates)
                                    {
                                        foreach (var prEPP in prPlate.EPPs)
                                        {
                                            double dLen = pp.Panel.curLen(prEPP.LCP.Position);
                                            // A zero-width band still matches a part whose curLen
                                            // equals that value exactly, because both comparisons
                                            // are inclusive.
                                            if (dLen >= minLen && dLen <= maxLen)
                                            {
                                                if (wl.MovingDirection == WheelLoadMovingDirectionEnum.Drive)
                                                {
                                                    prEPP.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAcrossVehicle, wl.LoadAreaAlongVehicle));
                                                    prEPP.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAlongVehicle, wl.LoadAreaAcrossVehicle));
                                                }
                                                else if (wl.MovingDirection == WheelLoadMovingDirectionEnum.Brake)
                                                {
                                                    if (prEPP.IsTransverselyStiffened)
                                                    {
                                                        prEPP.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAcrossVehicle, wl.LoadAreaAlongVehicle));
                                                    }
                                                    else
                                                    {
                                                        prEPP.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAlongVehicle, wl.LoadAreaAcrossVehicle));
                                                    }
                                                }
                                                else if (wl.MovingDirection == WheelLoadMovingDirectionEnum.BrakeAndDrive)
                                                {
                                                    if (prEPP.IsTransverselyStiffened)
                                                    {
                                                        prEPP.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAlongVehicle, wl.LoadAreaAcrossVehicle));
                                                    }
                                                    else
                                                    {
                                                        prEPP.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAcrossVehicle, wl.LoadAreaAlongVehicle));
                                                    }
                                                }                                                
                                            }
                                        }
                                    }

                                    // Stiffener orders here are the same as in the HSLC method:
                                    // Brake gives along then across, and BrakeAndDrive gives
                                    // across then along.
                                    foreach (var prSti in pp.AllPrStiffeners)
                                    {
                                        double dLen = pp.Panel.curLen(prSti.LCP.Position);
                                        if (dLen >= minLen && dLen <= maxLen)
                                        {
                                            if (wl.MovingDirection == WheelLoadMovingDirectionEnum.Drive)
                                            {
                                                prSti.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAcrossVehicle, wl.LoadAreaAlongVehicle));
                                                prSti.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAlongVehicle, wl.LoadAreaAcrossVehicle));
                                            }
                                            else if (wl.MovingDirection == WheelLoadMovingDirectionEnum.Brake)
                                            {
                                                prSti.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAlongVehicle, wl.LoadAreaAcrossVehicle));
                                            }
                                            else if (wl.MovingDirection == WheelLoadMovingDirectionEnum.BrakeAndDrive)
                                            {
                                                prSti.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAcrossVehicle, wl.LoadAreaAlongVehicle));
                                            }                                                
                                        }
                                    }
                                    
                                        // Transverse stiffeners and their spans follow the same
                                        // dimension orders as in the HSLC method.
                                        foreach (var prTrStiff in pp.AllPrTransverseStiffeners)
                                        {
                                            double dLen = pp.Panel.curLen(prTrStiff.LCP.Position);
                                            if (dLen >= minLen && dLen <= maxLen)
                                            {
                                                if (wl.MovingDirection == WheelLoadMovingDirectionEnum.Drive)
                                                {
                                                    prTrStiff.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAcrossVehicle, wl.LoadAreaAlongVehicle));
                                                    prTrStiff.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAlongVehicle, wl.LoadAreaAcrossVehicle));
                                                }
                                                else if (wl.MovingDirection == WheelLoadMovingDirectionEnum.Brake)
                                                {
                                                    prTrStiff.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAcrossVehicle, wl.LoadAreaAlongVehicle));
                                                }
                                                else if (wl.MovingDirection == WheelLoadMovingDirectionEnum.BrakeAndDrive)
                                                {
                                                    prTrStiff.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAlongVehicle, wl.LoadAreaAcrossVehicle));
                                                }                                                
                                            }

                                            // Spans are tested even when their parent transverse
                                            // stiffener lies outside the band.
                                            foreach (PrStiffenerSpan siSpan in prTrStiff.StiffenerSpans)
                                            {
                                                dLen = pp.Panel.curLen(siSpan.LCP.Position);
                                                if (dLen >= minLen && dLen <= maxLen)
                                                {
                                                    if (wl.MovingDirection == WheelLoadMovingDirectionEnum.Drive)
                                                    {
                                                        siSpan.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAcrossVehicle, wl.LoadAreaAlongVehicle));
                                                        siSpan.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAlongVehicle, wl.LoadAreaAcrossVehicle));
                                                    }
                                                    else if (wl.MovingDirection == WheelLoadMovingDirectionEnum.Brake)
                                                    {
                                                        siSpan.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAcrossVehicle, wl.LoadAreaAlongVehicle));
                                                    }
                                                    else if (wl.MovingDirection == WheelLoadMovingDirectionEnum.BrakeAndDrive)
                                                    {
                                                        siSpan.WheelLoads.Add(new PrWheelLoad(wl, loadApplArea, wl.LoadAreaAlongVehicle, wl.LoadAreaAcrossVehicle));
                                                    }                                                
                                                }                                                
                                            }
                                        }
                                    
                                }
                            }
                        }
                    }
                } // END foreach (var loadApplArea in wl.LoadApplicationAreas)
            } // END foreach (var wl in wheelLoads)
        } // UpdateWheelLoadsRUNAV

        #region IPcStructurePart implementation

        /// <summary>
        /// Reads and writes the same backing field that the frame angle getter uses as the
        /// waterline height. An unset value reads as 0, but the frame angle getter checks the field
        /// itself, not this 0.
        /// </summary>
        public double DraftForUiwlInMeter
        {
            get => _zPosForUiwlInMeter ?? 0;
            set => _zPosForUiwlInMeter = value;
        }

        /// <summary>
        /// Unset reads as 0. The normal frame angle getter looks at whether the field has a value,
        /// not at this property.
        /// </summary>
        public double WlAngleAlfaAtUiwlInDegrees
        {
            get => _wlAngleAlfaAtUiwlInDegrees ?? 0;
            set => _wlAngleAlfaAtUiwlInDegrees = value;
        }

        /// <summary>
        /// An explicitly set value wins. Otherwise the angle is computed from hull envelope
        /// geometry at the stored waterline height, and it is 0 when no height was set. The
        /// computed value is not cached, so the geometry is scanned again on every read.
        /// </summary>
        public double FrameAngleBettaAtUiwlInDegrees
        {
            get => _frameAngleBettaAtUiwlInDegrees ?? ((_zPosForUiwlInMeter.HasValue)?GetOuterShellFrameAngleAtUiwlInDegrees(_zPosForUiwlInMeter.Value):0);
            set => _frameAngleBettaAtUiwlInDegrees = value;
        }

        public double NormalFrameAngleAtUiwlInDegrees
        {
            get
            {
                // The computed result is cached in the backing field. Later changes to alfa or
                // betta are not picked up until this property is set again, for example to a fresh
                // value.
                if (!_normalFrameAngleAtUiwlInDegrees.HasValue)
                {
                    double betta = FrameAngleBettaAtUiwlInDegrees;
                    // Without a waterline angle the frame angle is returned unchanged and nothing
                    // is cached, so a later alfa still takes effect.
                    if (_wlAngleAlfaAtUiwlInDegrees.HasValue)
                    {
                        double alfa = _wlAngleAlfaAtUiwlInDegrees.Value;
                        // Both angles must be positive to compute. If alfa or betta is 0 or
                        // negative the cache stays empty and the getter returns 0, not betta.
                        if (alfa > 0 && betta > 0)
                        {
                            double alfaInRadians = alfa * Math.PI / 180;
                            double bettaInRadians = betta * Math.PI / 180;
                            // Projects the frame angle onto the plane normal to the inclined
                            // waterline. Example: betta 45 and alfa 30 give atan(tan 45 × cos 30)
                            // = atan(0.866), about 40.9 degrees.
                            double frameAngleNormalToWL =
                                Math.Atan(Math.Tan(bettaInRadians) * Math.Cos(alfaInRadians));
                            _normalFrameAngleAtUiwlInDegrees = frameAngleNormalToWL * 180 / Math.PI;
                        }
                    }
                    else
                    {
                        return betta;
                    }

                }

                return _normalFrameAngleAtUiwlInDegrees ?? 0;
            }
            set => _normalFrameAngleAtUiwlInDegrees = value;
        }

        /// <summary>
        /// Explicit interface implementation, visible only through IPcStructurePart, that exposes
        /// the class's own ResultsContainer.
        /// </summary>
        IPcResultsContainer IPcStructurePart.ResultsContainer { get => ResultsContainer; }
        /// <summary>
        /// Reports whether the underlying cross-section came from NEO.
        /// </summary>
        public bool IsFromNEO {
            get 
            { 
                if (CrossSection == null) // This is during list update before model load
                {
                    // Reports true while no cross-section is attached yet.
                    return true;
                }
                return CrossSection.IsFromNEO; 
            }
        }
        
        /// <summary>
        /// Has no null guard, unlike IsFromNEO, so it needs CrossSection to be set before it is
        /// read.
        /// </summary>
        public bool IsSymmetric
        {
            get
            {
                return CrossSection.IsSymmetric;
            }
        }
        /// <summary>
        /// Explicit interface implementation that passes the class's RuleCalculatorSettings through
        /// to IPcStructurePart callers.
        /// </summary>
        IPcRuleCalculatorSettings IPcStructurePart.RuleCalculatorSettings => RuleCalculatorSettings;
        /// <summary>
        /// Fetch outer shell frame angle Beta at Waterline level above, at UIWL.
        /// Beta= Angle between vertical and frame direction in yz-plane 
        /// </summary>
        /// ///  +----------*   (max Z in panel)
        /// - +  \  alpha  |
        /// | | betta \     | 
        /// z |  +---+-----*   UIWL (zPosUiwl)
        /// | |    \    | Z Baseline
        /// - +-----*---*   (min Z in panel)
        private double GetOuterShellFrameAngleAtUiwlInDegrees(double zPosUiwlInMeter)
        {
            // Stays 0 when no hull envelope segment spans the waterline height, so that case
            // cannot be told apart from a vertical shell.
            double bettaInDegrees = 0;
            // Plates are searched in AllPrPlates order and segments in panel order. The first
            // segment whose height range contains the waterline decides the result.
            foreach (var pp in AllPrPlates)
            {
                if (pp.IsHullEnvelope &&  pp.Plate != null && pp.Plate.Panel != null)
                {
                    foreach (MSegment segment in pp.Plate.Panel.Segments)
                    {
                        // Node coordinates are scaled by 0.001 so the comparison is made in
                        // metres, like the zPosUiwlInMeter argument.
                        double z0 = segment.StartNode.Z * 0.001;
                        double z1 = segment.EndNode.Z * 0.001;
                        double minZ = Math.Min(z0, z1);
                        double maxZ = Math.Max(z0, z1);
                        // The lower bound is exclusive and the upper one inclusive. A waterline
                        // exactly at a node therefore matches the segment whose top is that node.
                        // A horizontal segment never matches, which also keeps maxZ minus minZ
                        // above zero in the division below.
                        if (zPosUiwlInMeter > minZ && zPosUiwlInMeter <= maxZ) 
                        // Match with the point at the higher z point 
                        {
                            // A radius within 1e-6 of zero is treated as a straight line; anything
                            // larger is handled as an arc around its centre.
                            if (Math.Abs(segment.Radius) <= 1e-6)
                            {

                                double yMoulded0 = (segment.EndNode.Y - segment.StartNode.Y) * 0.001;
                                if (Math.Abs(yMoulded0) <= 1e-6)
                                {
                                    bettaInDegrees = 0;
                                }
                                else
                                {
                                    // For a straight segment beta is atan of the absolute Y run
                                    // over the Z rise. Example: a Y change of 500 mm over Z from
                                    // 2.0 m to 3.0 m gives atan(0.5 / 1.0), about 26.6 degrees.
                                    bettaInDegrees = Math.Atan(Math.Abs(yMoulded0 / (maxZ - minZ))) * 180 / Math.PI;
                                }
                            }
                            else
                            {
                                double radius = segment.Radius * 0.001;
                                // Takes the arc centre's height relative to the waterline, in
                                // metres, so its ratio to the radius gives the slope angle at the
                                // waterline.
                                double centerZ = segment.Centre.Z * 0.001 - zPosUiwlInMeter;
                                if (Math.Abs(centerZ) <= 1e-6)
                                {
                                    bettaInDegrees = 0;
                                }
                                else
                                {
                                    // Example: radius 2 m with the centre 1 m above the waterline
                                    // gives asin(1 / 2) = 30 degrees. A centre below the waterline
                                    // gives a negative angle.
                                    bettaInDegrees = Math.Asin((centerZ) / radius) * 180 / Math.PI;
                                }
                            }
                            return bettaInDegrees;
                        }
                    }
                }
            }

            return bettaInDegrees;
        }
        /// <summary>
        /// Passes straight through to the attached cross-section, with no null guard, so
        /// CrossSection must already be set.
        /// </summary>
        public double FindBreadthAtHeight(double z)
        {
            return CrossSection.FindBreadthAtHeight(z);
        }

        #endregion
    }
}
