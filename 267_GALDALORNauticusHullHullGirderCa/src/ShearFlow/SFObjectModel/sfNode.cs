/*
 * Represents a point of the section in Y and Z, with the segments meeting there and its warping
 * values. The counting properties and SumShearFlow walk the same Segments list. Each skips
 * segments whose panel shear efficiency is 1e-6 or less, treating them as carrying no shear flow.
 * SumShearFlow also skips segments slit at this node, balances the flows of the rest, and hands
 * back the one segment still without a result.
 */
using System;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfNode
    {
    	public bool IsFreeEnd;
        public double UnitWarping;
        public SfLengthValue GetY = (SfLengthValue)(0.0);
        public SfLengthValue GetZ = (SfLengthValue)(0.0);
        public SfInertiaValue OpenSwi = (SfInertiaValue)(0.0);
        public SfAreaValue OpenOmega = (SfAreaValue)(0.0);
        public SfSegments Segments = new SfSegments();
        public string ScriptId = "";

        public SfNode()
        {
        }
        public SfNode(SfLengthValue posY, SfLengthValue posZ, SfSegment firstSegm)
        {
            GetY = posY;
            GetZ = posZ;
            if (firstSegm != null)
            {
                Segments.AddAtTail(firstSegm);
            }
        }
        /// <summary>
        /// Duplicates are found by reference and null is ignored; the constructor's first segment
        /// goes in without this check.
        /// </summary>
        public void AddSegment(SfSegment aSegm)
        {
            if (aSegm == null)
            {
                return;
            }
            foreach (Object obj in Segments)
            {
                if ((SfSegment)obj == aSegm)
                {
                    return;
                }
            }
            Segments.AddAtTail(aSegm);
        }

        /// <summary>
        /// Counts segments that carry shear flow, leaving out those with a slit at the end that
        /// touches this node; a slit at the segment's far end does not exclude it.
        /// </summary>
        public long NumberOfUnslittSegments
        {
            get
            {
                long lNSegs = 0;
                foreach (SfSegment aSegm in Segments)
                {
                    if (aSegm.Panel.ShearEfficiency <= 1.0e-6)
                    {
                        continue;
                    }
                    if (aSegm.HasSlitAtStartNode && aSegm.StartNode == this)
                    {
                        continue;
                    }
                    if (aSegm.HasSlitAtEndNode && aSegm.EndNode == this)
                    {
                        continue;
                    }
                    lNSegs += 1;
                }

                return lNSegs;
            }
        }
        public long NumberOfEfficientShearflowSegments
        {
            get
            {
                long lNSegs = 0;
                foreach (SfSegment aSegm in Segments)
                {
                    if (aSegm.Panel.ShearEfficiency <= 1.0e-6)
                    {
                        continue;
                    }
                    lNSegs += 1;
                }
                return lNSegs;
            }
        }
        /// <summary>
        /// Leaves out segments with a free end at either node. It also leaves out those whose left
        /// and right slitted cells are the same reference, including both being null.
        /// </summary>
        public long NumberOfCellBoundaryShearflowSegments
        {
            get
            {
                long lNSegs = 0;
                foreach (SfSegment aSegm in Segments)
                {
                    if (aSegm.Panel.ShearEfficiency <= 1.0e-6)
                    {
                        continue;
                    }
                    if (aSegm.EndNode.IsFreeEnd || aSegm.StartNode.IsFreeEnd)
                    {
                        continue;
                    }
                    if (aSegm.LeftSlittedCell == aSegm.RightSlittedCell)
                    {
                        continue;
                    }
                    lNSegs += 1;
                }
                return lNSegs;
            }
        }
        public override string ToString()
        {
            return "SfNode, Y = " + (string)GetY + ", Z = " + (string)GetZ + ", segment count = " + Segments.Count().ToString();
        }

        /// <summary>
        /// For each segment already calculated, adds at this node the last shear flow point of a
        /// segment ending here and subtracts the first point of one starting here. Example: an
        /// incoming QoFy1 of 3 and an outgoing one of 1 give sumQoFy1 = 2. Returns the single
        /// uncalculated segment joined here, or null when there are none or more than one.
        /// </summary>
        public SfSegment SumShearFlow(bool isSymmetricHalfHullModel, bool isUpperClNode,
          out SfShearFlowValue sumQoFy1, out SfShearFlowValue sumQoFz1, out SfInertiaValue sumOpenSwi)
        {
            SfSegment aSegm = null;
            sumQoFy1 = (SfShearFlowValue)(0.0);
            sumQoFz1 = (SfShearFlowValue)(0.0);
            sumOpenSwi = (SfInertiaValue)(0.0);
            foreach (SfSegment seg in Segments)
            {
                if (seg.Panel.ShearEfficiency <= 1.0e-6)
                {
                    continue;
                }
                if (seg.HasSlitAtStartNode && (seg.StartNode == this))
                {
                    continue;
                }
                if (seg.HasSlitAtEndNode && (seg.EndNode == this))
                {
                    continue;
                }
                if (seg.ShearFlowIsCalculated)
                {
                    if (seg.StartNode == this)
                    {
                        sumQoFy1 -= seg.ShearFlowPoints.Item(0).QoFy1;
                        sumQoFz1 -= seg.ShearFlowPoints.Item(0).QoFz1;
                        sumOpenSwi -= seg.ShearFlowPoints.Item(0).OpenSwi.ValueInQuadroMeter;
                    }
                    else if (seg.EndNode == this)
                    {
                        sumQoFy1 += seg.ShearFlowPoints.Item(seg.ShearFlowPoints.Count() - 1).QoFy1;
                        sumQoFz1 += seg.ShearFlowPoints.Item(seg.ShearFlowPoints.Count() - 1).QoFz1;
                        sumOpenSwi += seg.ShearFlowPoints.Item(seg.ShearFlowPoints.Count() - 1).OpenSwi.ValueInQuadroMeter;
                    }
                }
                else
                {
                    // At the upper centre-line node of a half-hull model, an uncalculated segment
                    // is accepted only if both of its nodes lie on the centre line (|Y| within
                    // 1e-6). Any other returns null at once, and the out sums then cover only the
                    // segments seen so far.
                    if (isUpperClNode && isSymmetricHalfHullModel)
                    {
                        if (Math.Abs(seg.StartNode.GetY) > 1.0e-6 || Math.Abs(seg.EndNode.GetY) > 1.0e-6)
                        {
                            return null;
                        }
                        if (aSegm == null)
                        {
                            aSegm = seg;
                            continue;
                        }
                        return null;
                    }
                    if (aSegm == null)
                    {
                        aSegm = seg;
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            return aSegm;
        }
    }
}
