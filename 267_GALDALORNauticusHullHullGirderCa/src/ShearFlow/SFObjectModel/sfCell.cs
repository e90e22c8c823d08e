/*
 * Models one shear flow cell as a set of boundary segments and walks that boundary.
 * GetLowerLeftNode picks a start node, GetFirstSegment picks the segment leaving it in the cell's
 * walking direction, and GetNextSegment steps on through a shared node. The direction comes from
 * which side of each segment the cell sits on. That side is found by comparing the segment's
 * LeftCell, LeftSlittedCell, RightCell and RightSlittedCell against this very instance by
 * reference.
 */
using System;

namespace GALDALOR.Nauticus.Hull.HullGirderCalcComponent.ShearFlow.SFObjectModel
{
    public class SfCell
    {
        /// <summary>
        /// Chooses the rule in GetLowerLeftNode: when set, only nodes on the centre line (|Y|
        /// within 1e-6) are candidates.
        /// </summary>
        public bool IsSymmetricHalfHullCell;

        public SfNode LowerLeftNode { get { return GetLowerLeftNode(); } }
        public SfAreaValue Area = (SfAreaValue)(0.0);
        public SfSegments Segments = new SfSegments();

        public SfCell()
        {
        }
        public SfCell(SfAreaValue cellArea)
        {
            Area = cellArea;
        }

        /// <summary>
        /// Area is copied by reference, so both cells share one SfAreaValue. Segments are appended
        /// without the duplicate check that AddSegment applies.
        /// </summary>
        public void CopyFrom(SfCell anotherCell)
        {
            Area = anotherCell.Area;
            IsSymmetricHalfHullCell = anotherCell.IsSymmetricHalfHullCell;
            foreach (SfSegment seg in anotherCell.Segments)
            {
                Segments.AddAtTail(seg);
            }
        }
        /// <summary>
        /// Duplicates are found by reference, so distinct segment objects with equal nodes are both
        /// kept; null is ignored.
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
        public override string ToString()
        {
            return "SfCell, area = " + Area?.ToString() + " , Segments count = " + Segments.Count().ToString();
        }
        /// <summary>
        /// Returns null for a cell with no segments; with the 1e9 starting minima, a node with Z at
        /// or above 1e9 is never chosen.
        /// </summary>
        private SfNode GetLowerLeftNode()
        {
            if (Segments.Count() < 1)
            {
                return null;
            }
            double minY = 1.0e9;
            double minZ = 1.0e9;
            SfNode returnNode = null;
            if (IsSymmetricHalfHullCell)
            {
                foreach (SfSegment seg in Segments)
                {
                    if (seg == null)
                    {
                        continue;
                    }
                    double startY = seg.StartNode.GetY;
                    double startZ = seg.StartNode.GetZ;
                    double endY = seg.EndNode.GetY;
                    double endZ = seg.EndNode.GetZ;
                    // Only a segment running from the centre line to off it counts, and only its
                    // centre-line end is a candidate; segments along the centre line or wholly off
                    // it are skipped.
                    if (Math.Abs(startY) <= 1.0e-6 && Math.Abs(endY) > 1.0e-6)
                    {
                        if (startZ < minZ)
                        {
                            minZ = startZ;
                            returnNode = seg.StartNode;
                        }
                    }
                    else if (Math.Abs(endY) <= 1.0e-6 && Math.Abs(startY) > 1.0e-6)
                    {
                        if (endZ < minZ)
                        {
                            minZ = endZ;
                            returnNode = seg.EndNode;
                        }
                    }
                }
                return returnNode;
            }
 
            foreach (SfSegment seg in Segments)
            {
                if (seg == null)
                {
                    continue;
                }
                double startY = seg.StartNode.GetY;
                double startZ = seg.StartNode.GetZ;
                double endY = seg.EndNode.GetY;
                double endZ = seg.EndNode.GetZ;
                // The lowest Z wins, and Z values within 1e-6 count as equal, so the smaller Y
                // then decides. For (Y,Z) nodes (0,0), (5,0) and (5,3), (0,0) is kept, since (5,0)
                // ties in Z but has the larger Y.
                if (startZ < minZ - 1.0e-6 || 
                       (Math.Abs(startZ - minZ) <= 1.0e-6 && startY < minY))
                {
                    minY = startY;
                    minZ = startZ;
                    returnNode = seg.StartNode;
                }
                if (endZ < minZ - 1.0e-6 || 
                       (Math.Abs(endZ - minZ) <= 1.0e-6 && endY < minY))
                {
                    minY = endY;
                    minZ = endZ;
                    returnNode = seg.EndNode;
                }
            }
            return returnNode;
        }
        /// <summary>
        /// Collects the segments touching the lower-left node, where a third or later one
        /// overwrites the second. A single touching segment is returned as it is, and none gives
        /// null.
        /// </summary>
        public SfSegment GetFirstSegment()
        {
            if (Segments.Count() < 1)
            {
                return null;
            }
            SfSegment retSegm = null;
            SfSegment firstSegm = null;
            SfSegment secondSegm = null;
            SfNode lowerLeftNode = GetLowerLeftNode();             

            bool connFound = false;
            foreach (SfSegment seg in Segments)
            {
                if (seg.StartNode == lowerLeftNode || seg.EndNode == lowerLeftNode)
                {
                    if (!connFound)
                    {
                        firstSegm = seg;
                    }
                    else
                    {
                        secondSegm = seg;
                    }
                    connFound = true;
                }
            }
            if (connFound && secondSegm == null)
            {
                retSegm = firstSegm;
            }
            else if (secondSegm != null)
            {
                // The chosen segment leaves the node in walking order: this cell is on its left
                // and it starts at the node, or on its right and it ends there. If both qualify
                // the second wins; if neither does the result is null.
                SfSegment currSegm = firstSegm;
                for(int i=0; i < 2; i++)
                {    
                    if (currSegm.LeftCell == this || currSegm.LeftSlittedCell == this)
                    {
                        if (currSegm.StartNode == lowerLeftNode)
                        {
                            retSegm = currSegm;
                        }
                    }
                    if (currSegm.RightCell == this || currSegm.RightSlittedCell == this)
                    {
                        if (currSegm.EndNode == lowerLeftNode)
                        {
                            retSegm = currSegm;
                        }
                    }
                    currSegm = secondSegm;
                }
            }
            return retSegm;
        }
        /// <summary>
        /// A null argument restarts at GetFirstSegment. For a cell on the segment's left the walk
        /// continues from its end node, and for one on its right from its start node. A segment not
        /// linked to this cell on either side gives null.
        /// </summary>
        public SfSegment GetNextSegment(SfSegment currSeg)
        {
            if (currSeg == null)
            {
                return GetFirstSegment();
            }
            SfNode currNode = null;
            if (currSeg.LeftCell == this || currSeg.LeftSlittedCell == this)
            {
                currNode = currSeg.EndNode;
            }
            else if (currSeg.RightCell == this || currSeg.RightSlittedCell == this)
            {
                currNode = currSeg.StartNode;
            }
            if (currNode == null)
            {
                return null;
            }
            return GetOtherSegment(currSeg, currNode);
        }
        /// <summary>
        /// Returns the first other segment in list order that touches the node, or null if no other
        /// segment of this cell meets it.
        /// </summary>
        private SfSegment GetOtherSegment(SfSegment currSeg, SfNode connNode)
        {
            SfSegment retSeg = null;
            foreach (SfSegment seg in Segments)
            {
                if (seg != currSeg)
                {
                    if (seg.StartNode == connNode || seg.EndNode == connNode)
                    {
                        retSeg = seg;
                        break;
                    }
                }
            }
            return retSeg;
        }
    }
}
