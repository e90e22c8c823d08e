/*
 * Classifies cross-section segments by their Level1 and Level2 position codes, and transverse
 * stiffeners by element type, into groups such as outer shell, bottom, deck, stool and transverse
 * bulkhead. GetTopWingAndHopperData scans a cross section for hopper and topside-wing nodes on
 * each side of the centreline. GetHopperData and GetTopWingData both call it and reduce its
 * per-side arrays to single coordinates. BreadthOfInnerBottom measures the Y span of inner-bottom
 * segments.
 */
using System;

namespace GALDALOR.Nauticus.Hull.CrossSection.OM
{
    public class MGeometryUtil
    {
        #region OM_Methods
        /// <summary>
        /// Only the Level1 position is tested, so segments with any Level2 position also count.
        /// </summary>
        public static bool IsOuterShell(MSegment segment)
        {
            switch (segment.Level1Position)
            {
                case MEnumLevel1.B1: return true;
                case MEnumLevel1.B2: return true;
                case MEnumLevel1.B3: return true;
                case MEnumLevel1.SIDE: return true;
                case MEnumLevel1.SHEER: return true;
                case MEnumLevel1.BILGE: return true;
                case MEnumLevel1.WEATHERDECK: return true;
                case MEnumLevel1.BOTTOND: return true;
                default: return false;
            }
        }


        /// <summary>
        /// A deck-type Level1 position counts only when the segment has no Level2 position and does
        /// not have cells on both sides; one adjacent cell or none passes.
        /// </summary>
        public static bool IsWeatherDeck(MSegment segment)
        {
            if (segment.Level2Position != MEnumLevel2.Undefined)
                return false;

            if (segment.LeftCell != null && segment.RightCell != null)
                return false;

            switch (segment.Level1Position)
            {
                case MEnumLevel1.WEATHERDECK: return true;
                case MEnumLevel1.CE: return true;
                case MEnumLevel1.D1: return true;
                case MEnumLevel1.D2: return true;
                case MEnumLevel1.D3: return true;
                case MEnumLevel1.D4: return true;
                case MEnumLevel1.PLATFORM: return true;
                default: return false;
            }
        }


        public static bool IsInnerBottom(MSegment segment)
        {
            if ((segment.Level1Position == MEnumLevel1.UPPERBOTTOM) && (segment.Level2Position == MEnumLevel2.Undefined))
                return true;
            else
                return false;
        }

        public static bool IsSide(MSegment segment)
        {
            if ((segment.Level1Position == MEnumLevel1.SIDE) && (segment.Level2Position == MEnumLevel2.Undefined))
                return true;
            else
                return false;
        }

        public static bool IsSheerStrake(MSegment segment)
        {
            if ((segment.Level1Position == MEnumLevel1.SHEER) && (segment.Level2Position == MEnumLevel2.Undefined))
                return true;
            else
                return false;
        }


        /// <summary>
        /// Unlike IsBottomOfTank, this ignores the Level2 position and does not include BOTTOND.
        /// </summary>
        public static bool IsBottom(MSegment segment)
        {
            switch (segment.Level1Position)
            {
                case MEnumLevel1.B1: return true;
                case MEnumLevel1.B2: return true;
                case MEnumLevel1.B3: return true;
                default: return false;
            }
        }


        /// <summary>
        /// Covers the same bottom positions plus BOTTOND, but only for segments with no Level2
        /// position.
        /// </summary>
        public static bool IsBottomOfTank(MSegment segment)
        {
            if (segment.Level1Position == MEnumLevel1.B3 ||
                segment.Level1Position == MEnumLevel1.B1 ||
                segment.Level1Position == MEnumLevel1.B2 ||
                segment.Level1Position == MEnumLevel1.BOTTOND)
            {
                if (segment.Level2Position == MEnumLevel2.Undefined)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The Level2 position is not checked here.
        /// </summary>
        public static bool IsLowerStool(MSegment segment)
        {
            if (segment.Level1Position == MEnumLevel1.BLE ||
                segment.Level1Position == MEnumLevel1.ABLE ||
                segment.Level1Position == MEnumLevel1.LOWERBOTTOM ||
                segment.Level1Position == MEnumLevel1.LOWERSIDE)
                return true;

            return false;
        }

        /// <summary>
        /// This overload is true for the free flange and flange ring element types.
        /// </summary>
        public static bool IsFacePlateOfPSM(MTransverseStiffener trvStiffener)
        {
            if (trvStiffener.ElementType == MEnumLevel3Element.FREEFLANGE)
                return true;

            if (trvStiffener.ElementType == MEnumLevel3Element.FLANGERING)
                return true;

            return false;
        }

        /// <summary>
        /// This overload tests only the Level2 position OLDFLANGERING.
        /// </summary>
        public static bool IsFacePlateOfPSM(MSegment segment)
        {
            if (segment.Level2Position == MEnumLevel2.OLDFLANGERING)
                return true;

            return false;
        }

        // Test if the segment is on a transverse bulkhead, and the transverse bulkhead is built up by structures in this space.
        public static bool IsOnTransverseBHD(MSegment segment)
        {
            // BLE and ABLE also make IsLowerStool true, so one segment can satisfy both tests.
            switch (segment.Level1Position)
            {
                case MEnumLevel1.BL:
                case MEnumLevel1.ABL:
                case MEnumLevel1.LOWERBULKHEAD:
                case MEnumLevel1.BLE:
                case MEnumLevel1.ABLE:
                    return true;

                default:
                    return false;
            }
        }

        public static bool IsHopperTankTop(MSegment segment)
        {
            if (segment.Level1Position == MEnumLevel1.HOPPERTANKTOP)
                return true;

            return false;
        }

        /// <summary>
        /// Takes no input and always returns false.
        /// </summary>
        public static bool HasContinousWoodenCeiling()
        {
            return false;
        }

        public static bool IsUpperBracketOnSideFrame(MTransverseStiffener trvStiffener)
        {
            if (trvStiffener.ElementType == MEnumLevel3Element.UBRACKET_MFRAME)
                return true;

            return false;
        }

        public static bool IsLowerBracketOnSideFrame(MTransverseStiffener trvStiffener)
        {
            if (trvStiffener.ElementType == MEnumLevel3Element.LBRACKET_MFRAME)
                return true;

            return false;
        }

        /// <summary>
        /// Each output array has one slot per side, and a slot stays null, or a distance stays 0,
        /// when nothing is found for that side.
        /// </summary>
        public static void GetTopWingAndHopperData(MCrossSection cs, out MNode[] pNodeHopperBot,
            out MNode[] pNodeHopperTop, out MNode[] pNodeSideHopper, out MNode[] pNodeSideTopWing,
            out MNode[] pNodeTopWingBot, out MNode[] pNodeTopWingTop, out double[] distHopperTopWing)
        {
            pNodeHopperBot = new MNode[2];
            pNodeHopperTop = new MNode[2];
            pNodeSideHopper = new MNode[2];
            pNodeSideTopWing = new MNode[2];
            pNodeTopWingBot = new MNode[2];
            pNodeTopWingTop = new MNode[2];
            distHopperTopWing = new double[2];

            int dir;

            MNode node = null;
            MSegment segSideIndex, segHopperIndex;
            // The loop repeats while getSegmentsWithPos returns 0, with the previous node passed
            // back in by ref. The search walks SIDE/HOPPERTANKTOP junction nodes.
            while (cs.getSegmentsWithPos(MEnumLevel1.SIDE, MEnumLevel2.Undefined, MEnumLevel1.HOPPERTANKTOP, MEnumLevel2.Undefined, ref node, out segSideIndex, out segHopperIndex) == 0)
            {
                // A node with Y above TOLERANCE goes to slot 1; all others, including nodes on the
                // centreline, go to slot 0. A later node on the same side overwrites an earlier
                // one.
                if (node.Y > MConst.TOLERANCE)
                    pNodeSideHopper[1] = node;
                else
                    pNodeSideHopper[0] = node;
            }

            // The node is reset so the second search starts from the same null state as the first.
            node = null;
            MSegment segSide, segTopside;
            while (cs.getSegmentsWithPos(MEnumLevel1.SIDE, MEnumLevel2.Undefined, MEnumLevel1.TOPSIDE, MEnumLevel2.Undefined, ref node, out segSide, out segTopside) == 0)
            {
                if (node.Y > MConst.TOLERANCE)
                    pNodeSideTopWing[1] = node;
                else
                    pNodeSideTopWing[0] = node;
            }

            // The side-to-side distance is set only for a side where both the hopper junction and
            // the topside junction were found.
            for (dir = 0; dir <= 1; dir++)
            {
                if (pNodeSideHopper[dir] != null && pNodeSideTopWing[dir] != null)
                    distHopperTopWing[dir] = pNodeSideHopper[dir].Distance(pNodeSideTopWing[dir]);
            }

            double y1, z1, y2, z2, ang;
            foreach (MPanel panel in cs.Panels)
            {
                {
                    foreach (MSegment segment in panel.Segments)
                    {
                        y1 = segment.StartNode.Y;
                        z1 = segment.StartNode.Z;
                        y2 = segment.EndNode.Y;
                        z2 = segment.EndNode.Z;

                        // Hopper.
                        if ((segment.Level1Position == MEnumLevel1.HOPPERTANKTOP) && (segment.Level2Position == MEnumLevel2.Undefined))
                        {
                            // Each endpoint is placed by its own Y, so a segment that crosses the
                            // centreline can update both sides. Y = 0 goes to slot 1 here, unlike
                            // the junction nodes above.
                            if (y1 >= 0)
                                dir = 1;
                            else
                                dir = 0;

                            // Keeps the lowest-Z node in Bot and the highest-Z node in Top. For
                            // example, if the stored Bot has Z = 1500 and this start node has Z =
                            // 1200, the start node replaces it, while Top keeps 1500.
                            if (pNodeHopperBot[dir] == null)
                                pNodeHopperBot[dir] = segment.StartNode;
                            else if (z1 < pNodeHopperBot[dir].Z)
                                pNodeHopperBot[dir] = segment.StartNode;

                            if (pNodeHopperTop[dir] == null)
                                pNodeHopperTop[dir] = segment.StartNode;
                            else if (z1 > pNodeHopperTop[dir].Z)
                                pNodeHopperTop[dir] = segment.StartNode;

                            if (y2 >= 0)
                                dir = 1;
                            else
                                dir = 0;

                            if (pNodeHopperBot[dir] == null)
                                pNodeHopperBot[dir] = segment.EndNode;
                            else if (z2 < pNodeHopperBot[dir].Z)
                                pNodeHopperBot[dir] = segment.EndNode;

                            if (pNodeHopperTop[dir] == null)
                                pNodeHopperTop[dir] = segment.EndNode;
                            else if (z2 > pNodeHopperTop[dir].Z)
                                pNodeHopperTop[dir] = segment.EndNode;
                        }

                        // Topside Wing.
                        if ((segment.Level1Position == MEnumLevel1.TOPSIDE) && (segment.Level2Position == MEnumLevel2.Undefined))
                        {
                            // The orientation is converted to degrees, and a segment within 3
                            // degrees of 90 or 270 is treated as vertical and left out. For
                            // example, 88 is skipped and 85 is used.
                            ang = segment.OrientationAtStart() * MConst.DEGPERRAD;

                            // 1) Skip Vertical Segments.
                            if (!(ang > 87 && ang < 93) && !(ang > 267 && ang < 273))
                            {
                                // 2) Determine the End Points :
                                //    Top = Segment Node With Higher Z
                                //    Bot = Segment Node With Lower Z
                                if (y1 >= 0)
                                    dir = 1;
                                else
                                    dir = 0;

                                if (pNodeTopWingBot[dir] == null)
                                {
                                    pNodeTopWingBot[dir] = segment.StartNode;
                                }
                                else if (z1 < pNodeTopWingBot[dir].Z)
                                {
                                    pNodeTopWingBot[dir] = segment.StartNode;
                                }

                                if (pNodeTopWingTop[dir] == null)
                                    pNodeTopWingTop[dir] = segment.StartNode;
                                else if (z1 > pNodeTopWingTop[dir].Z)
                                    pNodeTopWingTop[dir] = segment.StartNode;

                                if (y2 >= 0)
                                    dir = 1;
                                else
                                    dir = 0;


                                if (pNodeTopWingBot[dir] == null)
                                {
                                    pNodeTopWingBot[dir] = segment.EndNode;
                                }
                                else if (z2 < pNodeTopWingBot[dir].Z)
                                {
                                    pNodeTopWingBot[dir] = segment.EndNode;
                                }
                                if (pNodeTopWingTop[dir] == null)
                                    pNodeTopWingTop[dir] = segment.EndNode;
                                else if (z2 > pNodeTopWingTop[dir].Z)
                                    pNodeTopWingTop[dir] = segment.EndNode;
                            }
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Returns true when either height is positive. Both heights stay 0 when no hopper node
        /// exists, so a hopper lying wholly at or below Z = 0 also gives false.
        /// </summary>
        public static bool GetHopperData(MCrossSection cs, out double zbot_hopper,
            out double ztop_hopper)
        {
            zbot_hopper = 0.0;
            ztop_hopper = 0.0;

            MNode[] pNodeHopperBot;
            MNode[] pNodeHopperTop;
            MNode[] pNodeSideHopper;
            MNode[] pNodeSideTopWing;
            MNode[] pNodeTopWingBot;
            MNode[] pNodeTopWingTop;
            double[] distHopperTopWing;

            GetTopWingAndHopperData(cs, out pNodeHopperBot, out pNodeHopperTop, out pNodeSideHopper, out pNodeSideTopWing, out pNodeTopWingBot, out pNodeTopWingTop, out distHopperTopWing);

            if (pNodeHopperBot[0] != null && pNodeHopperBot[1] != null)
            {
                zbot_hopper = (pNodeHopperBot[0].Z + pNodeHopperBot[0].Z) / 2.0;
            }
            else if (pNodeHopperBot[0] != null)
            {
                zbot_hopper = pNodeHopperBot[0].Z;
            }
            else if (pNodeHopperBot[1] != null)
            {
                zbot_hopper = pNodeHopperBot[1].Z;
            }
            else
            {
                zbot_hopper = 0.0;
            }

            if (pNodeHopperTop[0] != null && pNodeHopperTop[1] != null)
            {
                ztop_hopper = (pNodeHopperTop[0].Z + pNodeHopperTop[0].Z) / 2.0;
            }
            else if (pNodeHopperTop[0] != null)
            {
                ztop_hopper = pNodeHopperTop[0].Z;
            }
            else if (pNodeHopperTop[1] != null)
            {
                ztop_hopper = pNodeHopperTop[1].Z;
            }
            else
            {
                ztop_hopper = 0.0;
            }

            return (ztop_hopper > 0.0 || zbot_hopper > 0.0);
        }

        /// <summary>
        /// Gives the Y and Z of the topside wing's lowest and highest nodes. Returns true when
        /// either Z is positive, and gives all zeros when no topside segment qualified.
        /// </summary>
        public static bool GetTopWingData(MCrossSection cs, out double yTopsideTop, out double zTopsideTop,
            out double yTopsideBottom, out double zTopsideBottom)
        {
            MNode[] pNodeHopperBot;
            MNode[] pNodeHopperTop;
            MNode[] pNodeSideHopper;
            MNode[] pNodeSideTopWing;
            MNode[] pNodeTopWingBot;
            MNode[] pNodeTopWingTop;
            double[] distHopperTopWing;

            GetTopWingAndHopperData(cs, out pNodeHopperBot, out pNodeHopperTop, out pNodeSideHopper, out pNodeSideTopWing, out pNodeTopWingBot, out pNodeTopWingTop, out distHopperTopWing);

            if (pNodeTopWingBot[0] != null && pNodeTopWingBot[1] != null)
            {
                zTopsideBottom = (pNodeTopWingBot[0].Z + pNodeTopWingBot[0].Z) / 2.0;
                yTopsideBottom = (pNodeTopWingBot[0].Y + pNodeTopWingBot[0].Y) / 2.0;
            }
            else if (pNodeTopWingBot[0] != null)
            {
                zTopsideBottom = pNodeTopWingBot[0].Z;
                yTopsideBottom = pNodeTopWingBot[0].Y;
            }
            else if (pNodeTopWingBot[1] != null)
            {
                zTopsideBottom = pNodeTopWingBot[1].Z;
                yTopsideBottom = pNodeTopWingBot[1].Y;
            }
            else
            {
                zTopsideBottom = 0.0;
                yTopsideBottom = 0.0;
            }

            if (pNodeTopWingTop[0] != null && pNodeTopWingTop[1] != null)
            {
                zTopsideTop = (pNodeTopWingTop[0].Z + pNodeTopWingTop[0].Z) / 2.0;
                yTopsideTop = (pNodeTopWingTop[0].Y + pNodeTopWingTop[0].Y) / 2.0;
            }
            else if (pNodeTopWingTop[0] != null)
            {
                zTopsideTop = pNodeTopWingTop[0].Z;
                yTopsideTop = pNodeTopWingTop[0].Y;
            }
            else if (pNodeTopWingTop[1] != null)
            {
                zTopsideTop = pNodeTopWingTop[1].Z;
                yTopsideTop = pNodeTopWingTop[1].Y;
            }
            else
            {
                zTopsideTop = 0.0;
                yTopsideTop = 0.0;
            }

            return (zTopsideBottom > 0.0 || zTopsideTop > 0.0);
        }







        #endregion

        /// <summary>
        /// Returns the span in the model's units divided by 1000, or 0 when no UPPERBOTTOM segment
        /// without a Level2 position exists.
        /// </summary>
        public static double BreadthOfInnerBottom(MCrossSection cs)
        {
            double maxY = Double.MinValue;
            double minY = Double.MaxValue;
            // Find min and max of inner bottom
            foreach (MPanel p in cs.Panels)
            {
                foreach (MSegment s in p.Segments)
                {
                    if (s.Level1Position == MEnumLevel1.UPPERBOTTOM
                        && s.Level2Position == MEnumLevel2.Undefined)
                    {
                        maxY = Math.Max(maxY, s.StartNode.Y);
                        maxY = Math.Max(maxY, s.EndNode.Y);
                        minY = Math.Min(minY, s.StartNode.Y);
                        minY = Math.Min(minY, s.EndNode.Y);
                    }
                }
            }
            // return 0 if no inner bottom was found
            if ((maxY == Double.MinValue) && (minY == Double.MaxValue))
                return 0.0;
            // Check if ib is symmetric
            if (Math.Abs(minY) <= MConst.TOLERANCE)
                return (maxY * 2.0) / 1000.0;
            else
                return (maxY - minY) / 1000.0;
        }

    }
}
