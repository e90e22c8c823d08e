/*
 * Evaluates Part 3 Chapter 3 yacht rule values by passing fields of the partial RulesData model to
 * static OBBEBEXRuYachtRuleBase functions, then writing their out values back into fields and
 * graph collections. Each Refresh method sets RulesInfo, runs its rule calls in a fixed order
 * where later calls use earlier outputs, and returns true without inspecting res. The Section 2
 * hull girder method integrates slamming load over length strips into shear and bending curves and
 * combines them with rig loads. Slamming pressure calls also write mV0, which the Section 3
 * methods read as it stands.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using GALDALOR.Commons.GenericDataControl.GenericDataBaseModel;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.RuleInprocService.RuleBase;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model
{
    public partial class RulesData : GenericDataBaseModel
    {
        #region "CalcRuYachtSeaPressures"

        /// <summary>
        ///     Calculate ruleset RuYachtRuleset -> Ch.3.2: Hull Girder loads
        /// </summary>
        /// <param name="propertyName">Name of property which triggered recalculation</param>
        /// <returns>
        ///     <c>true</c> Calculation was successful or no calculation was needed
        ///     <c>false</c> Calculation was run, but not all values where calculated successfully
        /// </returns>
        private bool RefreshRuYachtPt3Ch3Sect2HullGirderLoads(string propertyName)
        {
            RulesInfo = "Hull girder loads";

            mRuYacht_SFRig = 0.0;

            int res;
            double mRuYacht_APmast;
            // Mast position derived from scantling length and stay geometry. The local copy feeds
            // the rig calls below, while the field copy is what the strip loop compares strip
            // bounds against.
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_1_APMast(1, mScantLen.ValueInMeter,
                mRuYacht_DistFPtoForestay.ValueInMeter, mRuYacht_DistMasttoForestay.ValueInMeter,
                out mRuYacht_APmast, out res, messageLog);
            mRuYacht_APMast.ValueInMeter = mRuYacht_APmast;


            double mRuYacht_LoadForestayTemp = 0;
            // Vertical forestay component from the stay load and its angle. The backstay and rig
            // moment calls below take it as input, so this call must come first.
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_1_FzForestay(1, mRuYacht_LoadForestay,
                mRuYacht_AngleForestay, out mRuYacht_LoadForestayTemp, out res, messageLog);
            mRuYacht_FzForestay = mRuYacht_LoadForestayTemp;


            double mRuYacht_LoadBackstay = 0;
            // The backstay vertical component follows from the forestay component, the mast
            // position and the mast-to-forestay distance.
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_1_FzBackstay(1, mRuYacht_LoadForestayTemp,
                mRuYacht_APmast, mRuYacht_DistMasttoForestay.ValueInMeter, out mRuYacht_LoadBackstay, out res,
                messageLog);
            mRuYacht_FzBackstay = mRuYacht_LoadBackstay;

            double mRuYacht_SFRigFwd = 0;
            double mRuYacht_SFRigAft = 0;
            double mRuYacht_tmpBMRig = 0.0;

            // Gives rig shear on the aft and forward side of mXPos plus the rig bending moment
            // there.
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_1_BMRig(1, mXPos.ValueInMeter, mRuYacht_APmast,
                mRuYacht_DistFPtoForestay.ValueInMeter, mRuYacht_LoadBackstay, mRuYacht_LoadForestayTemp,
                mScantLen.ValueInMeter, out mRuYacht_SFRigAft, out mRuYacht_SFRigFwd, out mRuYacht_tmpBMRig,
                out res, messageLog);
            // Keeps whichever side has the larger magnitude, sign included: aft -3 and fwd 2 give
            // -3. On a tie the forward value wins.
            mRuYacht_SFRig = Math.Abs(mRuYacht_SFRigAft) > Math.Abs(mRuYacht_SFRigFwd)
                ? mRuYacht_SFRigAft
                : mRuYacht_SFRigFwd;
            mRuYacht_BMRig = mRuYacht_tmpBMRig;

            mRuYacht_SFSlam = 0.0;

            double sfComb = 0;

            double x = 0;

            // Strip widths are stored as fractions of the scantling length. The four slots beyond
            // SLSteps leave room for strips added when a strip is cut at the mast and at mXPos.
            // Index i also names the node at the start of strip i.
            double[] mRuYacht_PointsSFSlam = new double[mRuYacht_SLSteps + 4];
            double[] mRuYacht_PointsBMSlam = new double[mRuYacht_SLSteps + 4];
            double[] mRuYacht_SLArea = new double[mRuYacht_SLSteps + 4];
            x = 0.0;
            int i = 0;

            int pos1Idx;

            double areaAtMast;
            double areaAtStart;

            // First pass builds the strip widths. Each strip starts at 1/SLSteps, but one that
            // strictly contains the mast or mXPos is cut so a node falls exactly on that position.
            // Example: SLSteps 10, length 20 m, mast at 5 m: the strip from 4 m becomes 0.05 (1
            // m), the next entry gets 0.1 - 0.05 = 0.05, and x resumes at 5 m.
            while (i < mRuYacht_SLSteps + 4 && x <= mScantLen.ValueInMeter)
            {
                mRuYacht_PointsSFSlam[i] = 0.0;
                mRuYacht_PointsBMSlam[i] = 0.0;
                // The first width is set only once. Each pass pre-sets the following entry to
                // 1/SLSteps, which a cut below may then reduce.
                if (i == 0)
                {
                    mRuYacht_SLArea[i] = 1.0 / mRuYacht_SLSteps;
                }

                if (i < mRuYacht_SLSteps + 4 - 1)
                {
                    mRuYacht_SLArea[i + 1] = 1.0 / mRuYacht_SLSteps;
                }

                areaAtMast = 0.0;
                areaAtStart = 0.0;
                //Is Mast within this Area?
                if (x < mRuYacht_APMast.ValueInMeter &&
                    (x + mScantLen.ValueInMeter / mRuYacht_SLSteps) > mRuYacht_APMast.ValueInMeter)
                {
                    areaAtMast = mRuYacht_APMast.ValueInMeter;
                }

                //Is XPos within this Area?
                if (x < mXPos.ValueInMeter && (x + mScantLen.ValueInMeter / mRuYacht_SLSteps) > mXPos.ValueInMeter)
                {
                    // When both positions fall in one strip, areaAtMast is reassigned the lower
                    // and areaAtStart the higher of the two, so the strip is cut twice in
                    // ascending order. Example: strip 4–6 m, mast 5 m, mXPos 4.5 m gives cuts at
                    // 4.5 and 5.
                    if (areaAtMast != 0.0)
                    {
                        areaAtStart = Math.Max(areaAtMast, mXPos.ValueInMeter);
                        areaAtMast = Math.Min(areaAtMast, mXPos.ValueInMeter);
                    }
                    else
                    {
                        areaAtMast = mXPos.ValueInMeter;
                    }
                }

                // A cut sets the current width to the distance from x to the cut and hands the
                // rest of the original width to the next entry, then moves i past the new node.
                if (areaAtMast > 0 || areaAtStart > 0)
                {
                    if (areaAtMast > 0)
                    {
                        // An untouched strip still holds exactly 1/SLSteps. Both sides come from
                        // the same 1.0 / SLSteps expression, so exact equality identifies it.
                        if (mRuYacht_SLArea[i] == 1.0 / mRuYacht_SLSteps)
                        {
                            mRuYacht_SLArea[i] = (areaAtMast - x) / mScantLen.ValueInMeter;
                            if (i < mRuYacht_SLSteps + 4 - 1)
                            {
                                mRuYacht_SLArea[i + 1] = mRuYacht_SLArea[i + 1] - mRuYacht_SLArea[i];
                            }
                        }
                        else
                        {
                            // The strip was already shortened by an earlier split, so the offset
                            // replaces it and the next entry absorbs the difference to its old width.
                            if (i < mRuYacht_SLSteps + 4 - 1)
                            {
                                mRuYacht_SLArea[i + 1] = mRuYacht_SLArea[i + 1] + mRuYacht_SLArea[i] - (areaAtMast - x) / mScantLen.ValueInMeter;
                            }
                            mRuYacht_SLArea[i] = (areaAtMast - x) / mScantLen.ValueInMeter;
                        }

                        i = i + 1;
                        if (i < mRuYacht_SLSteps + 4 - 1)
                        {
                            mRuYacht_SLArea[i + 1] = 1.0 / mRuYacht_SLSteps;
                        }
                    }

                    // Second cut of the same strip: the width between the two positions. The next
                    // entry keeps the original width minus everything from x to the second cut.
                    // Continuing the example: 0.025 and 0.025 here, then 0.1 - 0.05 = 0.05 for the
                    // remainder from 5 m to 6 m.
                    if (areaAtStart > 0)
                    {
                        mRuYacht_SLArea[i] = (areaAtStart - areaAtMast) / mScantLen.ValueInMeter;
                        if (i < mRuYacht_SLSteps + 4 - 1)
                        {
                            mRuYacht_SLArea[i + 1] = mRuYacht_SLArea[i + 1] - (areaAtStart - x) / mScantLen.ValueInMeter;
                        }

                        i = i + 1;
                        if (i < mRuYacht_SLSteps + 4 - 1)
                        {
                            mRuYacht_SLArea[i + 1] = 1.0 / mRuYacht_SLSteps;
                        }
                    }

                    // x jumps to the last cut, and the loop resumes with the remainder strip at
                    // index i.
                    x = Math.Max(areaAtMast, areaAtStart);
                }
                else
                {
                    // Advances by the strip width. The snap to the scantling length absorbs
                    // rounding from summing fractions, so the final node lands on the end and
                    // still passes the x <= length test.
                    x += mRuYacht_SLArea[i] * mScantLen.ValueInMeter;
                    if (Math.Abs(x - mScantLen.ValueInMeter) < 0.0001)
                    {
                        x = mScantLen.ValueInMeter;
                    }

                    i = i + 1;
                }
            }

            // The loop exits one step after the node at the end of the length, so i - 1 is that
            // end node. With 10 plain strips over 20 m this is 10, the node at 20 m.
            pos1Idx = i - 1;

            mRuYacht_BMSlam = 0.0;
            mRuYacht_SFSlam = 0.0;

            // Second pass walks the nodes backwards from the end of the length, where shear and
            // moment start at zero, and integrates the slamming load towards x = 0.
            x = mScantLen.ValueInMeter;
            i = pos1Idx;
            double previousArea = 0;
            double previousSF = 0;
            double previousBM = 0.0;
            double mRuYacht_PSltmp = 0, v0 = 0, vsl = 0, cv = 0, cc = 0;
            // Calc moment at XPos
            while (i >= 0 && x >= 0.0)
            {
                if (i == pos1Idx)
                {
                    mRuYacht_PointsSFSlam[i] = 0.0;
                    mRuYacht_PointsBMSlam[i] = 0.0;
                }
                else if (x - mXPosSLStart.ValueInMeter < -0.0001)
                {
                    // Forward of the slamming start (0.1 mm tolerance) no pressure is applied.
                    // Shear and moment are taken from the last node processed inside the slamming
                    // zone and scaled linearly to zero at x = 0, with the shear sign reversed.
                    mRuYacht_PointsSFSlam[i] = -x / mScantLen.ValueInMeter * previousSF;
                    mRuYacht_PointsBMSlam[i] = x / mXPosSLStart.ValueInMeter * previousBM;
                }
                else
                {
                    // Polyline ordinate times strip length. The table is sorted by X at every node
                    // because AreaAtXPos scans it assuming ascending X.
                    double areaAtXPos = AreaAtXPos(x, mRuYacht_SLArea[i], SlammingPolyLineTable.OrderBy(p => p.XValue).ToList());

                    double mScantLenDbl = mScantLen.ValueInMeter;
                    // Psl is evaluated per node with x as a fraction of length and a supporting
                    // area of 1.0. Its velocity and coefficient outputs overwrite mV0,
                    // mRuYacht_Vsl, mRuYacht_Cc and mCv on every pass, leaving the last node's
                    // values.
                    int slTriggerLevel = 4;
                    OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_2_2_Psl(1, mScantLenDbl, x / mScantLenDbl,
                        1.0, mDelta, mRuYacht_TH.ValueInMeter, slTriggerLevel, mSLAlpha, mGZ.ValueInMeter,
                        mXPosSLStart.ValueInMeter / mScantLenDbl, mXPosFullSLStart.ValueInMeter / mScantLenDbl,
                        out mRuYacht_PSltmp, out v0,
                        out vsl, out cv, out cc, out res, messageLog);
                    mV0 = v0;
                    mRuYacht_Vsl = vsl;
                    mRuYacht_Cc = cc;
                    mCv = cv;

                    double slArea = areaAtXPos * mRuYacht_PSltmp;
                    // Trapezoidal shear integration: the first loaded strip adds its full load,
                    // and later strips add the mean of this and the previous strip load. Example:
                    // loads 4 then 6 give shear 4, then 4 + 5 = 9.
                    if (previousArea == 0)
                    {
                        mRuYacht_PointsSFSlam[i] = mRuYacht_PointsSFSlam[i + 1] + slArea;
                    }
                    else
                    {
                        mRuYacht_PointsSFSlam[i] = mRuYacht_PointsSFSlam[i + 1] + slArea / 2.0 + previousArea / 2.0;
                    }

                    previousSF = mRuYacht_PointsSFSlam[i];

                    // The moment grows by the mean shear at both ends of the strip times its width
                    // in metres. Example: width 0.1 of 20 m with shears 0 and 4 adds 4.
                    mRuYacht_PointsBMSlam[i] = mRuYacht_PointsBMSlam[i + 1] +
                                               mRuYacht_SLArea[i] *
                                               (mRuYacht_PointsSFSlam[i + 1] + mRuYacht_PointsSFSlam[i]) / 2.0 *
                                               mScantLen.ValueInMeter;

                    previousBM = mRuYacht_PointsBMSlam[i];

                    previousArea = slArea;
                }

                // mXPos is a node because the first pass cut a strip there, so this tolerance
                // match picks up its shear and moment. If no node matches, both stay zero.
                if (Math.Abs(x - mXPos.ValueInMeter) < 0.0001)
                {
                    mRuYacht_SFSlam = mRuYacht_PointsSFSlam[i];
                    mRuYacht_BMSlam = mRuYacht_PointsBMSlam[i];
                }

                i -= 1;
                // Math.Max keeps the index valid on the last step, where i reaches -1 and the loop
                // then stops.
                x -= mRuYacht_SLArea[Math.Max(i, 0)] * mScantLen.ValueInMeter;
            }

            // The rule functions combine rig and slamming values at mXPos into the design shear
            // and moment.
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_2_SFComb(1, mRuYacht_SFRig, mRuYacht_SFSlam,
                out sfComb, out res, messageLog);
            mRuYacht_SFComb = sfComb;

            double bmComb = 0;
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_2_BMComb(1, mRuYacht_BMRig, mRuYacht_BMSlam,
                out bmComb, out res, messageLog);
            mRuYacht_BMComb = bmComb;

            RuYacht_ShearForceGraph.Clear();
            RuYacht_BendingGraph.Clear();
            // Graph rows start at the first strip with a non-zero width.
            i = 0;
            while (i < mRuYacht_SLSteps + 4 && mRuYacht_SLArea[i] == 0.0)
            {
                i += 1;
            }

            x = 0.0;
            // Third pass writes one bending row and one or two shear rows per node. Because x is
            // clamped to the length, the index bound is what ends the loop once the end is
            // reached.
            while (x - mScantLen.ValueInMeter < 0.0001 && i < (mRuYacht_SLSteps + 4 - 1))
            {
                double sfRig = 0.0;
                OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_1_SFRigAft(1, mScantLen.ValueInMeter, x,
                    mRuYacht_APmast, mRuYacht_LoadBackstay, out mRuYacht_SFRigAft, out res, messageLog);
                OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_1_SFRigFwd(1, mScantLen.ValueInMeter, x,
                    mRuYacht_APmast, mRuYacht_DistFPtoForestay.ValueInMeter, mRuYacht_LoadForestayTemp,
                    out mRuYacht_SFRigFwd, out res, messageLog);
                // Where aft and forward rig shear are both non-zero, two shear rows are written at
                // the same x: the smaller-magnitude side first, then the larger-magnitude side
                // below.
                if (mRuYacht_SFRigAft != 0.0 && mRuYacht_SFRigFwd != 0.0)
                {
                    sfRig = Math.Abs(mRuYacht_SFRigAft) > Math.Abs(mRuYacht_SFRigFwd)
                        ? mRuYacht_SFRigFwd
                        : mRuYacht_SFRigAft;
                    double sfSlam = mRuYacht_PointsSFSlam[i];
                    OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_2_SFComb(1, sfRig, sfSlam,
                        out sfComb, out res, messageLog);
                    RuYacht_ShearForceGraph.Add(new RuYacht_ShearForceGraphEntry("", x, sfSlam, sfRig,
                        sfComb));
                }

                sfRig = Math.Abs(mRuYacht_SFRigAft) > Math.Abs(mRuYacht_SFRigFwd)
                    ? mRuYacht_SFRigAft
                    : mRuYacht_SFRigFwd;
                {
                    double sfSlam = mRuYacht_PointsSFSlam[i];
                    OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_2_SFComb(1, sfRig, sfSlam,
                        out sfComb, out res, messageLog);
                    RuYacht_ShearForceGraph.Add(new RuYacht_ShearForceGraphEntry("", x, sfSlam, sfRig,
                        sfComb));
                }
                mRuYacht_tmpBMRig = 0.0;
                // Rig bending moment at this node. The call also overwrites the aft and forward
                // rig shear locals, which the next pass recomputes before using them.
                OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_1_BMRig(1, x, mRuYacht_APmast,
                    mRuYacht_DistFPtoForestay.ValueInMeter, mRuYacht_LoadBackstay, mRuYacht_LoadForestayTemp,
                    mScantLen.ValueInMeter, out mRuYacht_SFRigAft, out mRuYacht_SFRigFwd, out mRuYacht_tmpBMRig, out res,
                    messageLog);
                double bmSlam = mRuYacht_PointsBMSlam[i];
                OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_3_2_2_BMComb(1, mRuYacht_tmpBMRig, bmSlam,
                    out bmComb, out res, messageLog);
                RuYacht_BendingGraph.Add(new RuYacht_BendingGraphEntry("", x, bmSlam, mRuYacht_tmpBMRig,
                    bmComb));
                // Advances to the next node by the strip width, never past the scantling length.
                x = Math.Min(x + mRuYacht_SLArea[i] * mScantLen.ValueInMeter, mScantLen.ValueInMeter);
                i += 1;
            }

            return true;
        }

        /// <summary>
        /// Interpolates the polyline ordinate at Xpos and multiplies it by the strip width, where
        /// deltax is a fraction of the scantling length. AreaPolyLine must be sorted by ascending
        /// X. Returns 0 at or forward of the slamming start, with fewer than two points, before the
        /// first point, or at or after the last point. Example: points (2,1) and (6,3), Xpos 4,
        /// deltax 0.1, length 20 m give slope 0.5, ordinate 2 and result 4.
        /// </summary>
        private double AreaAtXPos(double Xpos, double deltax, List<PointDefinition> AreaPolyLine)
        {
            if (AreaPolyLine.Count < 2 || Xpos <= mXPosSLStart.ValueInMeter)
            {
                return 0.0;
            }

            int negX = AreaPolyLine.Count - 1;

            // Scans back to the last point whose X exceeds Xpos by no more than 0.1 mm.
            while (negX >= 0 && AreaPolyLine[negX].XValue - Xpos > 0.0001)
            {
                negX -= 1;
            }

            if (negX < 0 || negX == AreaPolyLine.Count - 1)
            {
                return 0.0;
            }

            double tanAlpha = (AreaPolyLine[negX + 1].YValue - AreaPolyLine[negX].YValue) /
                              (AreaPolyLine[negX + 1].XValue - AreaPolyLine[negX].XValue);
            return (AreaPolyLine[negX].YValue - tanAlpha * (AreaPolyLine[negX].XValue - Xpos)) * deltax *
                   mScantLen.ValueInMeter;
        }

        /// <summary>
        ///     Calculate ruleset RuYachtRuleset -> Ch.3.2: Sea pressures
        /// </summary>
        /// <param name="propertyName">Name of property which triggered recalculation</param>
        /// <returns>
        ///     <c>true</c> Calculation was successful or no calculation was needed
        ///     <c>false</c> Calculation was run, but not all values where calculated successfully
        /// </returns>
        private bool RefreshRuYachtPt3Ch3Sect2SeaPressures(string propertyName)
        {
            RulesInfo = "Sea pressures";

            int res;
            int loadcase;
            double mRuYacht_PH1, mRuYacht_PH2, mRuYacht_PH4, mRuYacht_PH5;
            // Called twice with different mode strings and spans: first "a" with the plate
            // spacing, then "l" with the length. PH1 from each call goes to the plate and the
            // stiffener pressure respectively.
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_1_1_PH(1, mScantLen.ValueInMeter, mDepth.ValueInMeter,
                mDelta,
                mXdL, mRuYacht_TH.ValueInMeter, mZPos.ValueInMeter, mGZ.ValueInMeter, mRuYacht_Beta, "a",
                mSpacingA.ValueInMeter, out mRuYacht_PH1,
                out mRuYacht_PH2, out mRuYacht_PH4, out mRuYacht_PH5, out res, messageLog);

            mRuYacht_PHplate =
                mRuYacht_PH1; // returned values in kPa, In the existent tools this was multiplied by 1000 to use Pa
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_1_1_PH(1, mScantLen.ValueInMeter, mDepth.ValueInMeter,
                mDelta,
                mXdL, mRuYacht_TH.ValueInMeter, mZPos.ValueInMeter, mGZ.ValueInMeter, mRuYacht_Beta, "l",
                mLength.ValueInMeter, out mRuYacht_PH1,
                out mRuYacht_PH2, out mRuYacht_PH4, out mRuYacht_PH5, out res, messageLog);
            
            mRuYacht_PHstiff =
                mRuYacht_PH1; // returned values in kPa, In the existent tools this was multiplied by 1000 to use Pa
            // The minimum value comes from PH2 of the second call.
            mRuYacht_PHmin = mRuYacht_PH2;

            double suppAreaPlate = 0;
            // The plate supporting area from length and spacing is the area argument of slamming
            // load case 0 below.
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_2_2_S_Plate(1, mLength.ValueInMeter,
                mSpacingA.ValueInMeter, out suppAreaPlate, out res, messageLog);
            mRuYacht_s_SuppAreaPlate = suppAreaPlate;

            double PNO = 0;
            double V = 0, CV = 0, Cc = 0;
            double psl = 0;
            loadcase = 0;
            // Load case 0 uses the plate supporting area, while cases 1 and 2 both pass
            // mRuYacht_s_SuppAreaStiff, which this method reads but does not compute. Only case
            // 0's outputs feed mV0 (second out) and mRuYacht_Vsl (third out).
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_2_2_Psl(1, mScantLen.ValueInMeter, mXdL,
                mRuYacht_s_SuppAreaPlate, mDelta,
                mRuYacht_TH.ValueInMeter, loadcase, mSLAlpha, mGZ.ValueInMeter,
                mXPosSLStart.ValueInMeter / mScantLen.ValueInMeter,
                mXPosFullSLStart.ValueInMeter / mScantLen.ValueInMeter, out psl, out V, out PNO, out CV,
                out Cc, out res, messageLog);
            // returned values in kPa, in the Validation Document the values are given in kPa but fine

            mRuYacht_PslPlate = psl;
            mV0 = V;
            mRuYacht_Vsl = PNO;

            loadcase = 1;
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_2_2_Psl(1, mScantLen.ValueInMeter, mXdL,
                mRuYacht_s_SuppAreaStiff,
                mDelta, mRuYacht_TH.ValueInMeter, loadcase, mSLAlpha, mGZ.ValueInMeter,
                mXPosSLStart.ValueInMeter / mScantLen.ValueInMeter,
                mXPosFullSLStart.ValueInMeter / mScantLen.ValueInMeter, out psl, out V, out PNO, out CV,
                out Cc, out res, messageLog);
            // returned values in kPa, in the Validation Document the values are given in kPa but fine
            mRuYacht_PslStiff = psl;

            // Differs from case 1 only in the load case number. Its pressure is stored in
            // mRuYacht_PslGirder.
            loadcase = 2;
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_2_2_Psl(1, mScantLen.ValueInMeter, mXdL,
                mRuYacht_s_SuppAreaStiff,
                mDelta, mRuYacht_TH.ValueInMeter, loadcase, mSLAlpha, mGZ.ValueInMeter,
                mXPosSLStart.ValueInMeter / mScantLen.ValueInMeter,
                mXPosFullSLStart.ValueInMeter / mScantLen.ValueInMeter, out psl, out V, out PNO, out CV,
                out Cc, out res, messageLog);
            // returned values in kPa, in the Validation Document the values are given in kPa but fine

            mRuYacht_PslGirder = psl;

            return true;
        }

        /// <summary>
        ///     Calculate ruleset RuYachtRuleset -> Ch.3.2: Deck loads
        /// </summary>
        /// <param name="propertyName">Name of property which triggered recalculation</param>
        /// <returns>
        ///     <c>true</c> Calculation was successful or no calculation was needed
        ///     <c>false</c> Calculation was run, but not all values where calculated successfully
        /// </returns>
        private bool RefreshRuYachtPt3Ch3Sect2DeckLoads(string propertyName)
        {
            RulesInfo = "Deck loads";

            int res;
            double mRuYacht_PD;
            double mRuYacht_V1;
            // PD also yields V1, which the PAxW call needs, so this call must come first.
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_3_PD(1, mScantLen.ValueInMeter, mXdL,
                mRuYacht_TH.ValueInMeter, mZPos.ValueInMeter, out mRuYacht_PD, out mRuYacht_V1, out res, messageLog);
            mPD = mRuYacht_PD;


            double mRuYacht_PAfw = 0, mRuYacht_PAsw = 0, mRuYacht_PAaw = 0;
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_4_PAxW(1, mRuYacht_PD, mRuYacht_V1, out mRuYacht_PAfw,
                out mRuYacht_PAsw,
                out mRuYacht_PAaw, out res, messageLog);

            mPAfw = mRuYacht_PAfw;
            mPAsw = mRuYacht_PAsw;
            mPAaw = mRuYacht_PAaw;

            double mRuYacht_PDa = 0, mRuYacht_PDa1 = 0;
            // Reads the mPD field assigned just above, so that assignment must precede this call.
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_5_PDA(1, mDepth.ValueInMeter, mRuYacht_TH.ValueInMeter,
                mZPos.ValueInMeter, mPD, out mRuYacht_PDa, out mRuYacht_PDa1, out res, messageLog);

            mPDa = mRuYacht_PDa;

            double mRuYacht_PL = 0;
            // mPC is read as currently held on the model.
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_5_PL(1, mXdL, mPC, out mRuYacht_PL, out res,
                messageLog);

            mPL = mRuYacht_PL;

            return true;
        }


        private bool RefreshRuYachtPt3Ch3Sect2TankPressures(string propertyName)
        {
            RulesInfo = "Bulkhead and Tank pressures";

            int res;
            double mRuYacht_PBH;
            // Both bulkhead-type pressures depend only on mZT.
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_8_PBH(1, mZT.ValueInMeter, out mRuYacht_PBH, out res,
                messageLog);
            mPBH = mRuYacht_PBH;


            double mRuYacht_PWT = 0;
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_9_PBH(1, mZT.ValueInMeter, out mRuYacht_PWT, out res,
                messageLog);
            mPWT = mRuYacht_PWT;

            double mRuYacht_PT = 0;
            // Tank pressure uses the sum of the two tank heights together with mZPos.
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec2_2_10_PT(1,
                mH1SlashTank.ValueInMeter + mH2SlashTank.ValueInMeter, mZPos.ValueInMeter,
                out mRuYacht_PT, out res,
                messageLog);
            mPT = mRuYacht_PT;

            return true;
        }

        private bool RefreshRuYachtPt3Ch3Sect3GeneralData(string propertyName)
        {
            RulesInfo = "General yacht Design values";

            int res;
            double mRuYacht_C0;
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_c0(1, mScantLen.ValueInMeter, mRSA,
                out mRuYacht_C0, out res, messageLog);
            mC0 = mRuYacht_C0;

            double mRuYacht_CV_temp = 0;
            // Cv and the high-speed coefficient read mV0 as currently held, which the slamming
            // pressure calls in the Section 2 methods overwrite.
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_Cv(1, mScantLen.ValueInMeter, mV0,
                out mRuYacht_CV_temp, out res, messageLog);
            mCv = mRuYacht_CV_temp;


            double mRuYacht_C = 0;
            // mRuYacht_C is reused for both coefficients, so each value is copied to its field
            // before the next call.
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_HighSpeedCoefficient(1, mV0, mDelta,
                out mRuYacht_C, out res, messageLog);
            mCHS = mRuYacht_C;

            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_LightCraftCoefficient(1, mScantLen.ValueInMeter,
                mBreadth.ValueInMeter,
                mDelta, out mRuYacht_C, out res, messageLog);
            mCLC = mRuYacht_C;

            return true;
        }

        private bool RefreshRuYachtPt3Ch3Sect3Acceleration(string propertyName)
        {
            RulesInfo = "Design values of acceleration components";

            int res;
            double mRuYacht_ax, mRuYacht_ay, mRuYacht_az;
            // Values at mXdL go to the fields. The graph below samples the same function
            // separately.
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_ax_ay_az(1, mXdL, mScantLen.ValueInMeter, mCB,
                mBreadth.ValueInMeter, mV0, mN_years, mRSA,
                mRuYacht_fQ,
                mZPos.ValueInMeter, out mRuYacht_ax, out mRuYacht_ay, out mRuYacht_az, out res, messageLog);

            mAx = mRuYacht_ax;
            mAy = mRuYacht_ay;
            mAz = mRuYacht_az;

            AccelerationGraph.Clear();
            int intervalSteps = 20;
            // 21 samples at fractions s/20 from 0 to 1 (s = 5 gives 0.25), called with first
            // argument 0 instead of 1. Only the locals are overwritten, not the fields.
            for (int s = 0; s <= intervalSteps; s++)
            {
                OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_1_ax_ay_az(0, s / (1.0 * intervalSteps),
                    mScantLen.ValueInMeter, mCB,
                    mBreadth.ValueInMeter, mV0, mN_years, mRSA,
                    mRuYacht_fQ,
                    mZPos.ValueInMeter, out mRuYacht_ax, out mRuYacht_ay, out mRuYacht_az, out res, messageLog);
                AccelerationGraph.Add(new AccelerationGraphEntry("", s / (1.0 * intervalSteps), mRuYacht_ax,
                    mRuYacht_ay,
                    mRuYacht_az));
            }

            return true;
        }

        private bool RefreshRuYachtPt3Ch3Sect3HullGirderLoads(string propertyName)
        {
            RulesInfo = "Hull girder loads";

            int res;
            double mRuYacht_MW_V_hog, mRuYacht_MW_V_sag;
            // The boolean selects the MWV variant: false results go to hog/sag and true results to
            // fhog/fsag. The QWV calls below work the same way.
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_2_3_1_MWV(1, mScantLen.ValueInMeter,
                mBreadth.ValueInMeter,
                mCB, mV0, mXdL, mRSA, false,
                out mRuYacht_MW_V_hog, out mRuYacht_MW_V_sag, out res, messageLog);

            double mRuYacht_MW_V_fhog, mRuYacht_MW_V_fsag;
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_2_3_1_MWV(1, mScantLen.ValueInMeter,
                mBreadth.ValueInMeter,
                mCB, mV0, mXdL, mRSA, true,
                out mRuYacht_MW_V_fhog, out mRuYacht_MW_V_fsag, out res, messageLog);

            double mRuYacht_MW_H = 0;
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_2_3_3_MWH(1, mScantLen.ValueInMeter, mBreadth.ValueInMeter,
                mRuYacht_T.ValueInMeter, mCB, mRSA, mXdL,
                out mRuYacht_MW_H, out res, messageLog);

            double mRuYacht_QW_V_pos = 0, mRuYacht_QW_V_neg = 0;
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_2_3_2_QWV(1, mScantLen.ValueInMeter, mBreadth.ValueInMeter,
                mCB, mV0,
                mXdL, mRSA, false, out mRuYacht_QW_V_pos, out mRuYacht_QW_V_neg, out res, messageLog);

            double mRuYacht_QW_V_fpos = 0, mRuYacht_QW_V_fneg = 0;
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_2_3_2_QWV(1, mScantLen.ValueInMeter, mBreadth.ValueInMeter,
                mCB, mV0,
                mXdL, mRSA, true, out mRuYacht_QW_V_fpos, out mRuYacht_QW_V_fneg, out res, messageLog);

            double mRuYacht_QW_H = 0;
            OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_2_3_4_QWH(1, mScantLen.ValueInMeter, mBreadth.ValueInMeter,
                mRuYacht_T.ValueInMeter,
                mRSA, mXdL, out mRuYacht_QW_H, out res, messageLog);

            // Save the computed values back into the Properties of this class
            mMWVhog = mRuYacht_MW_V_hog;
            mMWVsag = mRuYacht_MW_V_sag;
            mMWVfhog = mRuYacht_MW_V_fhog;
            mMWVfsag = mRuYacht_MW_V_fsag;
            mMWH = mRuYacht_MW_H;

            mQWVpos = mRuYacht_QW_V_pos;
            mQWVneg = mRuYacht_QW_V_neg;
            mQWVfpos = mRuYacht_QW_V_fpos;
            mQWVfneg = mRuYacht_QW_V_fneg;
            mQWH = mRuYacht_QW_H;

            // The loop reuses the same locals, so the fields must be assigned first, as done
            // above. The graphs sample SLSteps + 1 positions i/SLSteps and use only the false
            // variants.
            RuYacht_MomentsGraph.Clear();
            RuYacht_VerticalMomentsGraph.Clear();
            for (int i = 0; i <= mRuYacht_SLSteps; i++)
            {
                OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_2_3_1_MWV(1, mScantLen.ValueInMeter,
                    mBreadth.ValueInMeter, mCB,
                    mV0, i / (1.0 * mRuYacht_SLSteps), mRSA, false, out mRuYacht_MW_V_hog, out mRuYacht_MW_V_sag, out res,
                    messageLog);
                OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_2_3_3_MWH(1, mScantLen.ValueInMeter,
                    mBreadth.ValueInMeter,
                    mRuYacht_T.ValueInMeter, mCB, mRSA, i / (1.0 * mRuYacht_SLSteps),
                    out mRuYacht_MW_H, out res, messageLog);

                OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_2_3_2_QWV(1, mScantLen.ValueInMeter,
                    mBreadth.ValueInMeter, mCB, mV0, i / (1.0 * mRuYacht_SLSteps), mRSA, false,
                    out mRuYacht_QW_V_pos,
                    out mRuYacht_QW_V_neg, out res, messageLog);
                OBBEBEXRuYachtRuleBase.OBBEBEX_RUYACHT_Pt3_Ch3_Sec3_2_3_4_QWH(1, mScantLen.ValueInMeter,
                    mBreadth.ValueInMeter,
                    mRuYacht_T.ValueInMeter,
                    mRSA, i / (1.0 * mRuYacht_SLSteps), out mRuYacht_QW_H, out res, messageLog);
                RuYacht_MomentsGraph.Add(new RuYacht_MomentsGraphEntry("", i / (1.0 * mRuYacht_SLSteps),
                    mRuYacht_MW_V_hog,
                    mRuYacht_MW_V_sag,
                    mRuYacht_MW_H));
                RuYacht_VerticalMomentsGraph.Add(new RuYacht_VerticalMomentsGraphEntry("",
                    i / (1.0 * mRuYacht_SLSteps),
                    mRuYacht_QW_V_pos, mRuYacht_QW_V_neg, mRuYacht_QW_H));
            }

            return true;
        }

        #endregion "Slamming"
    }
}
