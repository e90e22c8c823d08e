/*
 * Builds and reads curves of hull girder properties along the ship's length, stored in the ship's
 * dataset: neutral axis height, moments of inertia Iy and Iz, inner bottom height at centre line,
 * breadth at waterline, deck corner height and equivalent deck line. The curves can be filled from
 * scantlings or from one set of midship values. For scantlings, GetPropertiesFromScantlings runs a
 * hull girder calculation for each cross section, or falls back to cached section data, and
 * returns records sorted by position; MakeCurvesFromScantlingsReim then writes those records as
 * curve points and adds end points at AP and FP. For midship input, MakeCurvesFromMidshipInput
 * writes a single midship point per curve and spreads it towards both ends by fixed fractions of
 * the length. Both paths delete a curve's existing rows before writing it, and every extension
 * step throws on a curve with no points. Positions run from AP at x = 0 to FP at ship length ×
 * 1000, and the getters read a curve at such a position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using Weldetec.TaskExecution;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Tasks;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.RuleCalculator.View;
using GALDALOR.ShipRules.Common;
using log4net;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public static class HullGirderProperties
    {
        #region ice-breaker methods

        /// <summary>
        /// Reads Iz at position xmm on the AP = 0 to FP = L·1000 axis and returns it unscaled,
        /// because the scantling path stores Iz as the hull girder calculation gives it; returns 0
        /// when the accessor yields no curve.
        /// </summary>
        public static double Moment_of_inertia_Iz_n50(CsisShip ship, double xmm)
        {
            ShipDataDS.CMomentAndShearForceCurves curve;
            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iz_n50);
            if (null != curve)
            {
                return curve.GetValue(xmm);
            }

            return 0;
        }

        /// <summary>
        /// Same lookup as the Iz getter, for Iy: unscaled value at xmm, or 0 when no curve is
        /// returned.
        /// </summary>
        public static double Moment_of_inertia_Iy_n50(CsisShip ship, double xmm)
        {
            ShipDataDS.CMomentAndShearForceCurves curve;
            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iy_n50);
            if (null != curve)
            {
                return curve.GetValue(xmm);
            }

            return 0;
        }

        /// <summary>
        /// The scantling path stores the neutral axis as Centroid.Z / 1000 rounded to two decimals,
        /// so multiplying by 1000 returns it to the centroid's scale, e.g. a stored 9.87 reads back
        /// as 9870.
        /// </summary>
        public static double Neutral_axis_Z(CsisShip ship, double xmm)
        {
            ShipDataDS.CMomentAndShearForceCurves curve;
            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Neutral_axis_Z);
            if (null != curve)
            {
                return curve.GetValue(xmm) * 1000;
            }

            return 0;
        }

        /// <summary>
        /// Scaled by 1000 like the neutral axis; SetBxCurve stores fractions of the BxBallast
        /// attribute as they are, so this returns BxBallast·1000 at 20–70 % of the length.
        /// </summary>
        public static double Breadth_at_WL(CsisShip ship, double xmm)
        {
            ShipDataDS.CMomentAndShearForceCurves curve;
            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Breadth_at_WL);
            if (null != curve)
            {
                return curve.GetValue(xmm) * 1000;
            }

            return 0;
        }

        /// <summary>
        /// Inner bottom height, stored rounded to two decimals by the scantling path, is also
        /// returned multiplied by 1000.
        /// </summary>
        public static double ZInnerBottom_CL(CsisShip ship, double xmm)
        {
            ShipDataDS.CMomentAndShearForceCurves curve;
            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.InnerBottomHeight_CL);
            if (null != curve)
            {
                return curve.GetValue(xmm) * 1000;
            }

            return 0;
        }

        /// <summary>
        /// Uses the plain get accessor rather than get-or-make and returns false at the first of
        /// four curves (Iz, Iy, neutral axis, breadth) that is null or has no rows; the inner
        /// bottom, deck corner and VD curves are not checked.
        /// </summary>
        public static bool IsCurvesOK(CsisShip ship)
        {
            ShipDataDS.CMomentAndShearForceCurves curve;
            curve = BendingMomentSetDSF.GetHullGirderPropertiesCurve(
                ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iz_n50);
            if (null == curve || curve.GetCCurveValuesRows().Count() == 0) return false;

            curve = BendingMomentSetDSF.GetHullGirderPropertiesCurve(
                ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iy_n50);
            if (null == curve || curve.GetCCurveValuesRows().Count() == 0) return false;

            curve = BendingMomentSetDSF.GetHullGirderPropertiesCurve(
                ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Neutral_axis_Z);
            if (null == curve || curve.GetCCurveValuesRows().Count() == 0) return false;

            curve = BendingMomentSetDSF.GetHullGirderPropertiesCurve(
                ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Breadth_at_WL);
            if (null == curve || curve.GetCCurveValuesRows().Count() == 0) return false;

            return true;
        }
        
        #endregion

        #region neutral axis and I_n50

        /// <summary>
        /// Basic implementation, it omits supplentary rules for
        /// - navigation vessels which may not be classified for carrying of ballast or cargoes in water stores,
        ///   e.g. inlcuding foodstuff, in a cargo hold
        /// </summary>
        public static bool MakeCurvesFromScantlingsReim(List<csTmpPropData> CsPropInfo, CsisShip ship )
        {
            // Order matters: the six main curves and the breadth curve must be filled before the
            // end-point step, which reads their existing points and throws on an empty curve.
            try
            {
                ExtractCrossSectionDataToCurves( CsPropInfo, ship );

                ExtractCrossSectionDataToCurveBxReim( CsPropInfo, ship );

                // Adds only AP and FP points, each derived from the curve's value nearest midship.
                AddEstimatedCurvePointsAftAndFwdReim(ship);
            }
            catch (Exception exc)
            {
                // Any failure, including an empty record list, is logged at Info level and
                // reported as false; rows already deleted or added before the throw stay as they
                // are, since nothing here rolls them back.
                Log.Info( "Fail to make hull girder curves from scantlings.", exc );
                return false;
            }

            return true;
        }

        /// <summary>
        /// Basic implementation, it omits supplentary rules for
        /// - navigation vessels which may not be classified for carrying of ballast or cargoes in water stores,
        ///   e.g. inlcuding foodstuff, in a cargo hold
        /// </summary>
        internal static List<csTmpPropData>? GetPropertiesFromScantlings(RuleInprocClient ruleClient, CsisShip ship)
        {
            try
            {
                // Wraps the CsisShip in the model Ship and initialises it so frame table, main
                // dimensions and cross section components are available to the extraction.
                GALDALOR.Nauticus.Hull.Model.Ship myShip = new GALDALOR.Nauticus.Hull.Model.Ship { CsisShip = ship };
                myShip.Init();

                List<csTmpPropData> CsPropInfo = ExtractCrossSectionData(ruleClient, myShip);
                
                myShip = null;

                return CsPropInfo;
            }
            catch (Exception exc)
            {
                Log.Info("Fail to make hull girder curves from scantlings.", exc);
                // Returns null instead of an empty list on any exception, so callers must test for
                // null before passing the result on.
                return null;
            }
        }

        public static void MakeCurvesFromMidshipInput(
            CsisShip ship,
            double Z_n,
            double I_yn50, double I_zn50,
            double Z_D, double Z_VD,
            double bh)
        {
            // AP is always 0 and FP is the ship length × 1000 rounded, so for L = 200 the single
            // point sits at xpos = 100000.
            double posAP = HullGirderProperties.posAP(ship);
            double posFP = HullGirderProperties.posFP(ship, posAP);
            double xpos = HullGirderProperties.posOfFraction(posAP, posFP, 0.5);

            // frameOfPos throws when no frame exists at xpos; because this runs before any curve
            // is cleared, such a failure leaves all curves untouched.
            string frame = frameOfPos(ship, xpos);

            ShipDataDS.CMomentAndShearForceCurves curve;

            // neutral axis
            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Neutral_axis_Z);
            // Clearing first makes the midship value the only point, which the extension step
            // below then spreads over the length.
            foreach (ShipDataDS.CCurveValues r in curve.GetCCurveValuesRows())
            {
                r.Delete();
            }

            // Values are stored as passed, while the getters above multiply neutral axis and inner
            // bottom by 1000 when reading.
            BendingMomentSetDSF.AddCurveValue(ship.ShipData.DataSet, curve, frame, xpos, Z_n, true);

            // ZInnerBottom
            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.InnerBottomHeight_CL);
            foreach (ShipDataDS.CCurveValues r in curve.GetCCurveValuesRows())
            {
                r.Delete();
            }

            BendingMomentSetDSF.AddCurveValue(ship.ShipData.DataSet, curve, frame, xpos, bh, true);

            // moment of inertia Iz
            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iz_n50);
            foreach (ShipDataDS.CCurveValues r in curve.GetCCurveValuesRows())
            {
                r.Delete();
            }

            BendingMomentSetDSF.AddCurveValue(ship.ShipData.DataSet, curve, frame, xpos, I_zn50, true);

            // moment of inertia Iy
            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iy_n50);
            foreach (ShipDataDS.CCurveValues r in curve.GetCCurveValuesRows())
            {
                r.Delete();
            }

            BendingMomentSetDSF.AddCurveValue(ship.ShipData.DataSet, curve, frame, xpos, I_yn50, true);

            // Z-coordinate for Deck Corner
            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.ZDeckCorner);
            foreach (ShipDataDS.CCurveValues r in curve.GetCCurveValuesRows())
            {
                r.Delete();
            }

            BendingMomentSetDSF.AddCurveValue(ship.ShipData.DataSet, curve, frame, xpos, Z_D, true);

            // Z-coordinate for VD
            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.EquivalentDeckLineVD);
            foreach (ShipDataDS.CCurveValues r in curve.GetCCurveValuesRows())
            {
                r.Delete();
            }

            BendingMomentSetDSF.AddCurveValue(ship.ShipData.DataSet, curve, frame, xpos, Z_VD, true);

            // distribute 
            AddEstimatedCurvePointsAftAndFwd(ship);

            // The breadth curve ignores the midship input and is rebuilt from the BxBallast
            // attribute alone.
            SetBxCurve(ship);
        }

        public static bool CalculateMinimumMidship(
            RuleInprocClient ruleClient, 
            CsisShip ship,
            out double I_yR, out double Z_R,
            double k = 1.0)
        {
            // Out values start at 0 so they are defined even when a rule fails.
            I_yR = 0;
            Z_R = 0;
            bool ok = true;

            GALDALOR.Nauticus.Hull.Model.Ship myShip = new GALDALOR.Nauticus.Hull.Model.Ship { CsisShip = ship };
            myShip.Init();
            // Both rules are always invoked; a failure of the first does not skip the second, and
            // ok is false if either fails.
            if (!LsmReqCalc.InvokeRule_I_yR_OK(ruleClient, myShip, out I_yR))
            {
                ok = false;
            }

            // k is passed only to the Z_R rule; I_yR does not depend on it.
            if (!LsmReqCalc.InvokeRule_Z_R_OK(ruleClient, myShip, k, out Z_R))
            {
                ok = false;
            }

            return ok;
        }

        #endregion

        #region curve calculations private code
        private static List<csTmpPropData> ExtractCrossSectionData(RuleInprocClient ruleClient, GALDALOR.Nauticus.Hull.Model.Ship theShip)
        {
            // One record per cross section that yields a hull girder result; sections that fail
            // are logged and left out.
            List<csTmpPropData> CsPropInfo = new List<csTmpPropData>();

            double xfrom = double.MaxValue;
            double xto = double.MinValue;

            foreach (MCrossSectionExtent extent in theShip.CrossSectionComponent.CrossSectionExtents)
            {
                foreach (MCrossSection crossSection in extent.CrossSections)
                {
                    try
                    {
                        if (crossSection.Extents.Count == 0) continue; // empty container - nothing to do

                        // middle position of cs
                        double posFrom = theShip.FrameTable.GetPosOfFrameNo(crossSection.Extents[0].FromFrameNo);
                        double posTo = theShip.FrameTable.GetPosOfFrameNo(crossSection.Extents[0].ToFrameNo);
                        double posMid = posFrom + (posTo - posFrom) / 2;
                        string frameMid = theShip.FrameTable.GetFrameAtXpos(posMid);

                        csTmpPropData rec = new csTmpPropData
                        {
                            Name = crossSection.Name,
                            Pos = crossSection.Extents[0].FromFrameNo + " - " + crossSection.Extents[0].ToFrameNo,
                            XFrom = theShip.FrameTable.GetPosOfFrameNo(crossSection.Extents[0].FromFrameNo), // sictly a bit wrong!! Because x-coordinate of frame number is not the middle of the frame
                            XTo = theShip.FrameTable.GetPosOfFrameNo(crossSection.Extents[0].ToFrameNo),
                            XMid = posMid,
                            XPosMid = theShip.FrameTable.GetFrameAtXpos(posMid)
                        };

                        // prepare hg-calculation
                        new GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Tasks.CreateHgObjects_Generator().RunCreateHgObjects(crossSection, null, theShip );
                        // The hull girder objects are created above before any calculation; this
                        // list collects messages from the corrosion addition task and the property
                        // calculation alike.
                        RuleErrorList ragMessages = new RuleErrorList();
                        // Set before the corrosion addition task so the task and the following
                        // calculation work at the midpoint of the span.
                        crossSection.XPos = posMid;
                        LsmReqCalc.Invoke_CorrosionAdditionTaskModel(ruleClient, theShip, crossSection, ragMessages, "DoNotWrite!");
                        // Logs only what the list holds at this point, that is the corrosion
                        // addition messages; the list is not reported again after the property
                        // calculation.
                        ReportErrors(ragMessages, "");

                        // make hg-calculation for middle frame
                        new GALDALOR.Nauticus.Hull.HullGirderCalcComponent.Tasks.CalculateNeutralAxisAndMomentOfInertia_Generator().RunCalculateHullGirderProperties(theShip, crossSection, MEnumEfficiencyType.Bending, true, 50, ragMessages);

                        // get results back to curve records and return to cross sections
                        HgCrossSection resultingCS = crossSection.GetAnalysisObject(MEnumAnalysisObjectType.HullGirderCalc) as HgCrossSection;

                        // A section without a hull girder analysis object is skipped without
                        // logging and produces no record.
                        if (resultingCS == null) continue;

                        // Centroid Z is divided by 1000 and rounded to two decimals, e.g. 9874.6
                        // becomes 9.87; the inertia values are only rounded.
                        rec.Zn = Math.Round(resultingCS.Centroid.Z / 1000, 2);
                        rec.Iy = Math.Round(resultingCS.Iy, 2);
                        rec.Iz = Math.Round(resultingCS.Iz, 2);
                        rec.Iyz = Math.Round(resultingCS.Iyz, 2);
                        rec.IBh = Math.Round(CrossSectionUtils.GetCrossSectionInnerBottomHeight(crossSection, 0), 2); // use zero instead of Zn because z-coordinate of inner bottom may be below base line
                        // Breadth is taken at the ship's draught T from main dimensions, rounded
                        // to two decimals.
                        rec.Bx = Math.Round(CrossSectionUtils.GetCrossSectionBreadthAtZ(crossSection, theShip.MainDimensions.T), 2);
                        double z_deckCorner, z_VD;
                        // When the deck line rule fails, Z_DeckCorner and Z_VD keep whatever the
                        // new record held, and those values are still written to the curves later.
                        if (EquivalentDeckLine(ruleClient, theShip, crossSection, resultingCS.Centroid.Z / 1000, out z_deckCorner, out z_VD))
                        {
                            rec.Z_DeckCorner = z_deckCorner;
                            rec.Z_VD = z_VD;
                        }
                        if (posMid > xto) xto = posMid;
                        if (posMid < xfrom) xfrom = posMid;
                        CsPropInfo.Add(rec);

                    }
                    catch (Exception exc)
                    {
                        // A failing section is logged at Info and the loop goes on with the next
                        // one.
                        Log.Info("Fail to ExtractCrossSectionData for " + crossSection.Name.ToString(), exc);
                    }
                }
            }
            // Cached section data is used only when no cross section produced a record and the
            // cache has rows.
            if (CsPropInfo.Count == 0 && theShip.CsisShip.ShipData.DataSet.CCrossSectDataCache.Count > 0)
            {
                foreach (System.Data.DataRow r in theShip.CsisShip.ShipData.DataSet.CCrossSectDataCache.Select())
                {
                    ShipDataDS.CCrossSectDataCacheRow rc = (ShipDataDS.CCrossSectDataCacheRow)r;
                    try
                    {
                        // Rows missing any of these fields are skipped; mBx is read without such a
                        // check, and the deck corner and VD fields are not filled from the cache.
                        if (rc.IsmNameNull() || rc.IsmPosNull() || rc.IsmPosMNull() || rc.IsmZnNull()
                            || rc.IsmIyNull() || rc.IsmIzNull() || rc.IsmIyzNull() || rc.IsmIBhNull()
                            ) continue;

                        // The cache holds the mid position in metres: mPosM = 85.2 gives XMid =
                        // 85200 with XFrom 84700 and XTo 85700, a fixed 1000 wide span.
                        csTmpPropData rec = new csTmpPropData
                        {
                            Name = rc.mName,
                            Pos = rc.mPos,
                            XFrom = rc.mPosM * 1000 - 500,
                            XTo = rc.mPosM * 1000 + 500,
                            XMid = rc.mPosM * 1000,
                            XPosMid = theShip.FrameTable.GetFrameAtXpos(rc.mPosM * 1000),
                            Zn = rc.mZn,
                            Iy = rc.mIy,
                            Iz = rc.mIz,
                            Iyz = rc.mIyz,
                            IBh = rc.mIBh,
                            Bx = rc.mBx
                        };


                        CsPropInfo.Add(rec);

                    }
                    catch (Exception exc)
                    {
                        Log.Info("Fail to ExtractCrossSectionData from csis.", exc);
                    }
                }
            }
            
            // Sorted ascending by XMid, aft to forward, whichever source filled the list.
            return CsPropInfo.OrderBy( p => p.XMid ).ToList();
        }

        private static void ExtractCrossSectionDataToCurves( List<csTmpPropData> CsPropInfo, CsisShip csisShip )
        {
            // Gets or creates all six curves written from the records; the breadth curve is
            // handled separately by ExtractCrossSectionDataToCurveBxReim.
            ShipDataDS.CMomentAndShearForceCurves znCurve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(csisShip.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Neutral_axis_Z);
            ShipDataDS.CMomentAndShearForceCurves iyCurve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(csisShip.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iy_n50);
            ShipDataDS.CMomentAndShearForceCurves izCurve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(csisShip.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iz_n50);
            ShipDataDS.CMomentAndShearForceCurves bhCurve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(csisShip.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.InnerBottomHeight_CL);
            ShipDataDS.CMomentAndShearForceCurves vdCurve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(csisShip.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.EquivalentDeckLineVD);
            ShipDataDS.CMomentAndShearForceCurves dkCurve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(csisShip.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.ZDeckCorner);

            // delete current records at a beginning
            foreach (ShipDataDS.CCurveValues r in znCurve.GetCCurveValuesRows()) r.Delete();
            // All six curves are emptied before any point is added, so points from an earlier run
            // do not mix with the new ones.
            foreach (ShipDataDS.CCurveValues r in iyCurve.GetCCurveValuesRows()) r.Delete();
            foreach (ShipDataDS.CCurveValues r in izCurve.GetCCurveValuesRows()) r.Delete();
            foreach (ShipDataDS.CCurveValues r in bhCurve.GetCCurveValuesRows()) r.Delete();
            foreach (ShipDataDS.CCurveValues r in vdCurve.GetCCurveValuesRows()) r.Delete();
            foreach (ShipDataDS.CCurveValues r in dkCurve.GetCCurveValuesRows()) r.Delete();

            // Each record adds one point per curve at its mid position, labelled with the "from -
            // to" frame text instead of a single frame number.
            foreach (csTmpPropData rec in CsPropInfo)
            {
                double xFwd = rec.XFrom;
                double xAft = rec.XTo;
                double xMiddle = rec.XMid;
                string frame = rec.Pos;

                // neutral axis
                BendingMomentSetDSF.AddCurveValue(csisShip.ShipData.DataSet, znCurve, frame, xMiddle, rec.Zn, true);

                // moment of inertia Iy
                BendingMomentSetDSF.AddCurveValue(csisShip.ShipData.DataSet, iyCurve, frame, xMiddle, rec.Iy, true);

                // moment of inertia Iz
                BendingMomentSetDSF.AddCurveValue(csisShip.ShipData.DataSet, izCurve, frame, xMiddle, rec.Iz, true);

                // inner bottom height at centre line
                BendingMomentSetDSF.AddCurveValue(csisShip.ShipData.DataSet, bhCurve, frame, xMiddle, rec.IBh, true);

                // Z-coordinate of deck corner
                BendingMomentSetDSF.AddCurveValue(csisShip.ShipData.DataSet, dkCurve, frame, xMiddle, rec.Z_DeckCorner, true);

                // Z-coordinate of VD
                BendingMomentSetDSF.AddCurveValue(csisShip.ShipData.DataSet, vdCurve, frame, xMiddle, rec.Z_VD, true);
            }

        }

        private static void ExtractCrossSectionDataToCurveBxReim(List<csTmpPropData> CsPropInfo, CsisShip csisShip)
        {
            // Breadth is written in a separate step so it can be filled on its own, using the same
            // clear-then-add pattern.
            ShipDataDS.CMomentAndShearForceCurves BxCurve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(csisShip.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Breadth_at_WL);

            // delete current records at a beginning
            foreach (ShipDataDS.CCurveValues r in BxCurve.GetCCurveValuesRows()) r.Delete();

            // One breadth point per record at XMid, carrying the breadth at draught T.
            foreach (csTmpPropData rec in CsPropInfo)
            {
                double xFwd = rec.XFrom;
                double xAft = rec.XTo;
                double xMiddle = rec.XMid;
                string frame = rec.Pos;

                // Breadth at ballast wl
                BendingMomentSetDSF.AddCurveValue(csisShip.ShipData.DataSet, BxCurve, frame, xMiddle, rec.Bx, true);
            }

        }

        /// <summary>
        /// Finds the deck corner of a section and asks the rules for the equivalent deck line;
        /// returns true only when the rule succeeds, and on false the outputs are not meant to be
        /// used.
        /// </summary>
        static bool EquivalentDeckLine(
            RuleInprocClient ruleClient,
            GALDALOR.Nauticus.Hull.Model.Ship theShip, MCrossSection crossSection, double Zn,
            out double z_deckCorner, out double z_VD)
        {
            z_VD = 0;
            z_deckCorner = 0;
            try
            {
                // find the deck - first approximation - with help of ship data
                double y_deckCorner = 0;
                z_deckCorner = 0;
                string deckType = null;
                // The deck corner search gets depth D and breadth B as inputs and, when it
                // succeeds, sets y and z through the ref arguments.
                if (!CrossSectionUtils.GetCrossSectionDeckCorner(
                    crossSection, theShip.MainDimensions.D, theShip.MainDimensions.B,
                    ref y_deckCorner, ref z_deckCorner, out deckType))
                {
                    // use estimation instead
                    y_deckCorner = theShip.MainDimensions.B / 2;
                    // Fallback corner at half breadth on the side and at depth D.
                    z_deckCorner = theShip.MainDimensions.D;
                }
                double Z_VD;
                // The continuous member coordinates are divided by 1000 to match the scale of Zn,
                // which the caller passes as Centroid.Z / 1000.
                if (!LsmReqCalc.InvokeRule_EquivalentDeckLine(ruleClient,
                    theShip.MainDimensions.B,
                    crossSection.Ya_contmemb / 1000, crossSection.Za_contmemb / 1000,
                    y_deckCorner, z_deckCorner, Zn,
                    out Z_VD))
                {
                    // On rule failure z_deckCorner may already hold the found or estimated corner,
                    // but the caller ignores both outputs.
                    return false;
                }

                // The stored VD height is the rule result offset by Zn, e.g. a rule value of 4.10
                // with Zn 9.87 gives 13.97.
                z_VD = Z_VD + Zn;

                return true;
            }
            catch (Exception exc)
            {
                // Exceptions, including those from the deck corner search, are logged at Info and
                // turned into false.
                Log.Info("Fail to call rules to compute equivalent deck line.", exc);
                return false;
            }

        }

        /// <summary>
        /// Add estimated points to the hull girder property curves in the undefined sections
        /// towards aft and fwd perpendicular.
        /// </summary>
        /// <param name="ship"></param>
        /// 
        private static void AddEstimatedCurvePointsAftAndFwd(CsisShip ship)
        {
            // Factors are applied to the largest existing value of each curve: 1.0 keeps neutral
            // axis, deck corner and VD flat towards the ends, 0.5 halves Iy and Iz at 10 %, 90 %
            // and the perpendiculars.
            ShipDataDS.CMomentAndShearForceCurves curve;

            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Neutral_axis_Z);
            AddEstimatedCurvePointsAftAndFwd(ship, curve, 1.0);

            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iy_n50);
            AddEstimatedCurvePointsAftAndFwd(ship, curve, 0.5);

            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iz_n50);
            AddEstimatedCurvePointsAftAndFwd(ship, curve, 0.5);

            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.InnerBottomHeight_CL);
            // Inner bottom uses its end values instead of a maximum, because its end points follow
            // the nearest defined section.
            ExtendInnerBottomCurveInBothEnds(ship, curve);

            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.ZDeckCorner);
            AddEstimatedCurvePointsAftAndFwd(ship, curve, 1.0);

            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.EquivalentDeckLineVD);
            AddEstimatedCurvePointsAftAndFwd(ship, curve, 1.0);
        }

        /// <summary>
        /// Adds up to three points on each side (30 %, 10 % and AP aft; 70 %, 90 % and FP forward);
        /// the 30 % and 70 % points get the largest value, the others minFactor times it.
        /// </summary>
        private static void AddEstimatedCurvePointsAftAndFwd(CsisShip ship, ShipDataDS.CMomentAndShearForceCurves curve, double minFactor)
        {
            SortedList<double, double> points = curve.Points();
            if (points.Count == 0) throw new Exception("At least one curve point must be defined.");
            // Largest value and x range come from the points before any are added, so added points
            // do not change the values used for later ones.
            double maxVal = points.Max(p => p.Value);
            double xminVal = points.Min(p => p.Key);
            double xmaxVal = points.Max(p => p.Key);

            double posAP = HullGirderProperties.posAP(ship);
            double posFP = HullGirderProperties.posFP(ship, posAP);

            // first Section
            double xpos30 = HullGirderProperties.posOfFraction(posAP, posFP, 0.3);
            double xpos10 = HullGirderProperties.posOfFraction(posAP, posFP, 0.1);
            // A point is added unless an existing point lies at least 10 aft of it; with L = 200
            // and the first point at 100000, 60000 − 10 < 100000, so the 30 % point is added.
            if (xminVal > xpos30 - 10)
            {
                // set maximum value at 30% to Ap.
                BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, xpos30), xpos30, maxVal, true );
            }

            if (xminVal > xpos10 - 10)
            {
                // set minimum value at 10% to Ap.
                BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, xpos10), xpos10, minFactor * maxVal, true );
            }

            if (xminVal > posAP - 10)
            {
                // set minimum value at Ap.
                BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, posAP), posAP, minFactor * maxVal, true);
            }

            // second section
            double xpos70 = HullGirderProperties.posOfFraction(posAP, posFP, 0.7);
            double xpos90 = HullGirderProperties.posOfFraction(posAP, posFP, 0.9);
            // Forward side mirrors the aft side: a point is added unless an existing point lies at
            // least 10 forward of it.
            if (xmaxVal < xpos70 + 10)
            {
                // set maximum value at 70% to Ap.
                BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, xpos70), xpos70, maxVal, true );
            }

            if (xmaxVal < xpos90 + 10)
            {
                // set minimum value at 90% to Ap.
                BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, xpos90), xpos90, minFactor * maxVal, true );
            }

            if (xmaxVal < posFP + 10)
            {
                // set minimum value at Fp.
                BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, posFP), posFP, minFactor * maxVal, true);
            }

        }

        /// <summary>
        /// Extend the inner bottom curve in the undefined sections: the first value is used
        /// towards aft perpendicular, the last value towards fwd perpendicular.
        /// </summary>
        /// <param name="ship"></param>
        private static void ExtendInnerBottomCurveInBothEnds(CsisShip ship, ShipDataDS.CMomentAndShearForceCurves curve)
        {
            // Despite the names, maxVal is the aftmost value and minVal the forwardmost, since the
            // sorted points are ordered by x.
            SortedList<double, double> points = curve.Points();
            if (points.Count == 0) throw new Exception("At least one curve point must be defined.");
            double maxVal = points.First().Value;
            double minVal = points.Last().Value;
            double xminVal = points.Min(p => p.Key);
            double xmaxVal = points.Max(p => p.Key);

            double posAP = HullGirderProperties.posAP(ship);
            double posFP = HullGirderProperties.posFP(ship, posAP);

            // first Section
            double xpos30 = posOfFraction(posAP, posFP, 0.3);
            double xpos10 = posOfFraction(posAP, posFP, 0.1);
            // Aft points at 30 %, 10 % and AP all take the aftmost value, so the curve stays flat
            // towards AP.
            if (xminVal > xpos30 - 10)
            {
                // set maximum value at 30% to Ap.
                BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, xpos30), xpos30, maxVal, true);
            }

            if (xminVal > xpos10 - 10)
            {
                // set minimum value at 10% to Ap.
                BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, xpos10), xpos10, maxVal, true);
            }

            if (xminVal > posAP - 10)
            {
                // set minimum value at Ap.
                BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, posAP), posAP, maxVal, true);
            }

            // second section
            double xpos70 = posOfFraction(posAP, posFP, 0.7);
            double xpos90 = posOfFraction(posAP, posFP, 0.9);
            // Forward points at 70 %, 90 % and FP all take the forwardmost value.
            if (xmaxVal < xpos70 + 10)
            {
                // set maximum value at 70% to Ap.
                BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, xpos70), xpos70, minVal, true);
            }

            if (xmaxVal < xpos90 + 10)
            {
                // set minimum value at 90% to Ap.
                BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, xpos90), xpos90, minVal, true);
            }

            if (xmaxVal < posFP + 10)
            {
                // set minimum value at Fp.
                BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, posFP), posFP, minVal, true);
            }
        }

        /// <summary>
        /// Rebuilds the breadth curve from the BxBallast attribute as seven fixed fractions; with
        /// BxBallast 32 the values are 16, 28.8, 32, 32, 28.8, 16 and 3.2 at AP, 10, 20, 70, 80, 90
        /// % and FP.
        /// </summary>
        private static void SetBxCurve(CsisShip ship)
        {
            ShipDataDS.CMomentAndShearForceCurves curve;

            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Breadth_at_WL);
            foreach (ShipDataDS.CCurveValues r in curve.GetCCurveValuesRows())
            {
                r.Delete();
            }

            // The attribute is read as given, so a BxBallast of 0 yields an all-zero breadth
            // curve.
            double dBxBallast = ship.GetDouble(AttrShip.BxBallast);

            double posAP = HullGirderProperties.posAP(ship);
            double posFP = HullGirderProperties.posFP(ship, posAP);

            // aft perpendicular
            BendingMomentSetDSF.AddCurveValue(
                ship.ShipData.DataSet, curve, frameOfPos(ship, posAP), posAP, 0.5 * dBxBallast, true);

            double posbx10 = posOfFraction(posAP, posFP, 0.1);
            string frame = frameOfPos(ship, posbx10);
            BendingMomentSetDSF.AddCurveValue(
                ship.ShipData.DataSet, curve, frame, posbx10, 0.9 * dBxBallast, true);

            double posbx20 = posOfFraction(posAP, posFP, 0.2);
            frame = frameOfPos(ship, posbx20);
            BendingMomentSetDSF.AddCurveValue(
                ship.ShipData.DataSet, curve, frame, posbx20, dBxBallast, true);

            double posbx70 = posOfFraction(posAP, posFP, 0.7);
            frame = frameOfPos(ship, posbx70);
            BendingMomentSetDSF.AddCurveValue(
                ship.ShipData.DataSet, curve, frame, posbx70, dBxBallast, true);

            double posbx80 = posOfFraction(posAP, posFP, 0.8);
            frame = frameOfPos(ship, posbx80);
            BendingMomentSetDSF.AddCurveValue(
                ship.ShipData.DataSet, curve, frame, posbx80, 0.9 * dBxBallast, true);

            double posbx90 = posOfFraction(posAP, posFP, 0.9);
            frame = frameOfPos(ship, posbx90);
            BendingMomentSetDSF.AddCurveValue(
                ship.ShipData.DataSet, curve, frame, posbx90, 0.5 * dBxBallast, true);

            // fwd perpendicular
            double posbxFP = posFP;
            frame = frameOfPos(ship, posbxFP);
            BendingMomentSetDSF.AddCurveValue(
                ship.ShipData.DataSet, curve, frame, posbxFP, 0.1 * dBxBallast, true);
        }


        private static void AddEstimatedCurvePointsAftAndFwdReim(CsisShip ship)
        {
            ShipDataDS.CMomentAndShearForceCurves curve;

            // double.MaxValue as a cap means Math.Min always picks the factor times the midship
            // value.
            double maxAft = double.MaxValue;
            double maxFwd = double.MaxValue;

            // Z_n
            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Neutral_axis_Z);
            AddEstimatedCurvePointsAftAndFwdReim(ship, curve, 1.0, 1.0, maxAft, maxFwd);

            // I_y
            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iy_n50);
            // Iy and Iz are capped by their aftmost and forwardmost values, so an end value never
            // exceeds what the sections give there; First() throws on an empty curve, which the
            // caller catches.
            AddEstimatedCurvePointsAftAndFwdReim(ship, curve, 0.5, 0.5, curve.Points().First().Value, curve.Points().Last().Value);

            // I_z
            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Moment_of_inertia_Iz_n50);
            AddEstimatedCurvePointsAftAndFwdReim(ship, curve, 0.5, 0.5, curve.Points().First().Value, curve.Points().Last().Value);

            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.InnerBottomHeight_CL);
            AddEstimatedCurvePointsAftAndFwdReim(ship, curve, 1.0, 1.0, maxAft, maxFwd);

            // BxBallast
            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.Breadth_at_WL);
            // minVal is the forwardmost breadth and maxVal the aftmost, as the points are sorted
            // by x.
            double minVal = curve.Points().Last().Value;
            double maxVal = curve.Points().First().Value;

            // E.g. aftmost 30, nearest-midship 32 and forwardmost 28 give min(30, 0.9·32) = 28.8
            // at AP and min(28, 0.1·32) = 3.2 at FP.
            AddEstimatedCurvePointsAftAndFwdReim(ship, curve, 0.9, 0.1, maxVal, minVal);
            // Applied after the end points are added, so it acts on them as well.
            curve.SetMininimum(1.0);

            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.ZDeckCorner);
            AddEstimatedCurvePointsAftAndFwdReim(ship, curve, 1.0, 1.0, maxAft, maxFwd);

            curve = BendingMomentSetDSF.GetOrMakeHullGirderPropertiesCurve(ship.ShipData.DataSet, BendingMomentSetDSF.HullGirderPropertyCurves.EquivalentDeckLineVD);
            AddEstimatedCurvePointsAftAndFwdReim(ship, curve, 1.0, 1.0, maxAft, maxFwd);
        }

        /// <summary>
        /// Adds at most two points, at AP and FP, each the smaller of its cap and factor times the
        /// value nearest midship; a side is skipped when an existing point already lies at least 10
        /// beyond that perpendicular.
        /// </summary>
        private static void AddEstimatedCurvePointsAftAndFwdReim(CsisShip ship, ShipDataDS.CMomentAndShearForceCurves curve, double factorAft, double factorFwd, double maxAft = double.MaxValue, double maxFwd = double.MaxValue)
        {
            SortedList<double, double> points = curve.Points();
            if (points.Count == 0) throw new Exception("At least one curve point must be defined.");
            double maxVal = points.Max(p => p.Value);
            double xminVal = points.Min(p => p.Key);
            double xmaxVal = points.Max(p => p.Key);


            double posAP = HullGirderProperties.posAP(ship);
            double posFP = HullGirderProperties.posFP(ship, posAP);

            double mid = 0.5 * (posAP + posFP);
            // Picks the point nearest to half the length; on a tie OrderBy keeps the sorted order,
            // so the aft one wins.
            double middleValue = curve.Points().OrderBy(p => Math.Abs(mid - p.Key)).Select(v => v.Value).First();

            if (xminVal > posAP - 10)
            {
                // E.g. Iy points 40, 50, 45 at 60000, 100000, 140000 on L = 200: middleValue 50,
                // so AP gets min(40, 25) = 25.
                double valAft = Math.Min(maxAft, factorAft * middleValue);
                BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, posAP), posAP, valAft, true);
            }

            if (xmaxVal < posFP + 10)
            {
                double valFwd = Math.Min(maxFwd, factorFwd * middleValue);
                BendingMomentSetDSF.AddCurveValue((ShipDataDS)curve.Table.DataSet, curve, frameOfPos(ship, posFP), posFP, valFwd, true);
            }
        }
        #endregion

        #region ship dimensions helpers
        /// <summary>
        /// Rounded to a whole unit with the default round-half-to-even of Math.Round, e.g. ap 0, fp
        /// 200000, fraction 0.3 gives 60000.
        /// </summary>
        private static double posOfFraction(double ap, double fp, double fraction)
        {
            return Math.Round(ap + fraction * (fp - ap));
        }

        /// <summary>
        /// Inverse of posOfFraction without rounding; when fp equals ap the double division yields
        /// infinity or NaN instead of throwing.
        /// </summary>
        private static double fractionOfPos(double ap, double fp, double pos)
        {
            return (pos - ap) / (fp - ap);
        }

        /// <summary>
        /// AP is placed at x = 0 for every ship.
        /// </summary>
        private static double posAP(CsisShip ship)
        {
            return 0;
        }

        /// <summary>
        /// FP is the ship length attribute × 1000, rounded; the ap argument is not used, e.g. L =
        /// 180.5 gives 180500.
        /// </summary>
        private static double posFP(CsisShip ship, double ap)
        {
            double len = ship.GetDouble(AttrShip.IDAD_SHIP_L);
            return Math.Round(len * 1000);
        }


        /// <summary>
        /// Throws a plain Exception with the frame table's message when no frame is found; in the
        /// scantling path this is caught and logged, in the midship path it reaches the caller.
        /// </summary>
        private static string frameOfPos(CsisShip ship, double xpos )
        {
            string result, msg;
            if (ship.FrameTable.GetFrameNoAtPos(xpos, out result, out msg))
            {
                return result;
            }
            else
            {
                throw new Exception(msg);
            }
        }
        #endregion

        #region report errors - make debugging easier
        /// <summary>
        /// Walks the inner exception chain and logs each message with the same indent; a null
        /// exception logs nothing.
        /// </summary>
        private static void ReportErrors(Exception exc, string indent = "")
        {
            Exception current = exc;
            while (current != null)
            {
                Log.Error(indent + current.Message);
                current = current.InnerException;
            }
        }

        /// <summary>
        /// The pre-text line is logged even when empty, then for each message its type, text and
        /// description, followed by its related exception chain indented by a tab.
        /// </summary>
        private static void ReportErrors(IEnumerable<Message> messages, string preText = "")
        {
            Log.Error(preText);
            foreach (var msg in messages)
			{
                Log.Error(msg.Type.ToString());
                Log.Error("\t" + msg.Text);
                Log.Error("\t" + msg.Description);
                ReportErrors(msg.RelatedException, "\t");
            }
        }
        #endregion

        /// <summary> Logger instance </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
