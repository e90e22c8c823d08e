/*
 * Splits each panel of the cross-section into stiffener groups. Hard point positions along the
 * panel cut it into intervals, and on a non-symmetric section the panel ends lying at Y = 0 are
 * added as extra bounds. Intervals that touch a cut-out, or that the panel's StiffenerGroupingOK
 * rejects, are skipped. In each remaining interval, stiffeners lying inside the bounds by a trim
 * margin are fed in list order to PrStiffenerGroup.CheckStiffenerAndAdd. Each unbroken run of at
 * least two accepted stiffeners is stored in the panel's StiffenerGroups.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.Hull.CrossSection;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    public partial class PrCrossSection : MAnalysisObject, IPcStructurePart
    {
        /// <summary>
        /// Each panel's group list is replaced rather than appended to, so a repeated call gives
        /// the same groups. The return value is always true.
        /// </summary>
        public bool CreateStiffenerGroups()
        {
            PrStiffenerGroup stiffenerGroup;
            foreach (PrPanel prPanel in prPanels)
            {
                prPanel.StiffenerGroups = new List<PrStiffenerGroup>();
                List<double> stiffPos = new List<double>();
                // The positions are distances along the panel and are compared below with
                // stiffener curve distances, so consecutive entries form the intervals.
                prPanel.GetHardPointPositions(stiffPos);

                // On a non-symmetric section, a panel end at Y = 0 that joins two segments becomes
                // a bound, so no interval spans across it.
                if (!IsSymmetric)
                {
                    if (
                        Math.Abs(prPanel.Panel.StartNode.Y) < MConst.TOLERANCE &&
                        prPanel.Panel.StartNode.Segments.Count == 2 &&
                        !PrUtils.DoubleListContains(stiffPos, 0, 5)        
                        )
                    {
                        // Inserting at the front here and appending below keep the panel's start
                        // and end as the outermost bounds.
                        stiffPos.Insert(0, 0);
                    }
                    if (
                        Math.Abs(prPanel.Panel.EndNode.Y) < MConst.TOLERANCE &&
                        prPanel.Panel.EndNode.Segments.Count == 2)
                    {
                        double endPos = prPanel.Panel.curLen(prPanel.Panel.EndNode);
                        if (!PrUtils.DoubleListContains(stiffPos, endPos, 5))
                        {
                            stiffPos.Add(endPos);
                        }
                    }
                }
                // A single position gives no interval, so such a panel keeps an empty group list.
                // For example, positions 0, 800 and 2000 give the intervals 0 to 800 and 800 to
                // 2000.
                if (stiffPos.Count > 1)
                {
                    for (int loop = 1; loop < stiffPos.Count; loop++)
                    {
                        double start = stiffPos[loop - 1];
                        double end = stiffPos[loop];

                        List<MCutOut> intersectingCutOuts = new List<MCutOut>();
                        prPanel.GetCutOuts(start, end, intersectingCutOuts);
                        if (!prPanel.StiffenerGroupingOK(start, end))
                            continue;
                        if (intersectingCutOuts.Count >= 1)
                            continue;
                        stiffenerGroup = new PrStiffenerGroup();
                        // A stiffener belongs to the interval only if it lies at least 10 inside
                        // each bound, so stiffeners sitting on a bound are left out. With start 0
                        // and end 800, a stiffener at 790 is taken and ones at 5 or 795 are not.
                        double trimBegin = 10;
                        double trimEnd = 10;
                        if (Math.Abs(start) < MConst.TOLERANCE && Math.Abs(prPanel.Panel.StartNode.Y) < MConst.TOLERANCE)
                        {
                            // The start node counts as a panel end when it has one segment on a
                            // symmetric section or two on a non-symmetric one.
                            if ((prPanel.Panel.StartNode.Segments.Count == 1 && IsSymmetric) ||
                                (prPanel.Panel.StartNode.Segments.Count == 2 && !IsSymmetric))
                            {
                                MSegment seg = prPanel.Panel.StartNode.Segments[0];
                                Vector segV = prPanel.GetSegmentDirectionVector(seg, prPanel.Panel.StartNode);
                                // A direction and its mirror in Y point opposite ways, within 1
                                // degree, only when the direction runs along Y. In that case the
                                // begin trim is dropped, so a stiffener at the start counts.
                                Vector otherSide = new Vector(segV.x, -segV.y, segV.z);
                                if (Math.Abs(segV.angle(otherSide) - 180) < 1) //If panel stops dead, meaning only stiffeners on one side
                                {
                                    trimBegin = 0;
                                }
                            }
                        }

                        // The same test at the end node, using the panel's curve distance to that
                        // node.
                        if (Math.Abs(end - prPanel.Panel.CurveDistanceForNode(prPanel.Panel.EndNode)) < MConst.TOLERANCE && Math.Abs(prPanel.Panel.EndNode.Y) < MConst.TOLERANCE)
                        {
                            if ((prPanel.Panel.EndNode.Segments.Count == 1 && IsSymmetric) ||
                                (prPanel.Panel.EndNode.Segments.Count == 2 && !IsSymmetric))
                            {
                                MSegment segment = prPanel.Panel.EndNode.Segments[0];
                                Vector aVector = prPanel.GetSegmentDirectionVector(segment, prPanel.Panel.EndNode);
                                Vector otherSide = new Vector(aVector.x, -aVector.y, aVector.z);
                                if (Math.Abs(aVector.angle(otherSide) - 180) < 1) //If panel stops dead, meaning only stiffeners on one side
                                {
                                    trimEnd = 0;
                                }
                            }
                        }

                        // The order of prStiffeners decides how runs form, because a rejected
                        // stiffener closes the current run.
                        foreach (PrStiffener stiffener in prPanel.prStiffeners)
                        { //Group must have at least two stiffeners
                            if (stiffener.Stiffener.CurveDistance - trimBegin >= start && stiffener.Stiffener.CurveDistance + trimEnd <= end)
                            {
                                // The rejected stiffener seeds the new group, so it is not lost.
                                // The closed group is kept only if it has two or more members.
                                if (!stiffenerGroup.CheckStiffenerAndAdd(stiffener))
                                { //adding stiffener not OK, evaluate existing group
                                    if (stiffenerGroup.Stiffeners.Count >= 2)
                                        prPanel.StiffenerGroups.Add(stiffenerGroup);
                                    stiffenerGroup = new PrStiffenerGroup();
                                    stiffenerGroup.CheckStiffenerAndAdd(stiffener);
                                }
                            }
                        }

                        // The last open run is never closed inside the loop, so it is stored here
                        // under the same two-member rule.
                        if (stiffenerGroup.Stiffeners.Count >= 2)
                            prPanel.StiffenerGroups.Add(stiffenerGroup);
                    }
                }
            }

            return true;
        }

        public bool GiveSternSlammingT_BAWarningMessage { get; set; }
    }
}
