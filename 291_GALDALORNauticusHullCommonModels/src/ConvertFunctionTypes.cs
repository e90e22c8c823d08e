/*
 * Converts between two ways of labelling hull plate segments: cross-section position codes
 * (MEnumLevel1/MEnumLevel2) and surface function types
 * (EnumSurfaceFunctionType/EnumSurfaceFunctionTypeLevel2). FuctionType goes from position codes to
 * function types through two independent switches. SetEstimatePositionCodes goes the other way and
 * writes Level1Position and Level2Position onto an MSegment. It first reuses the integer value of
 * the segment's function type when that value is also a defined position code, then falls back to
 * an explicit switch for anything still Undefined. Side shell segments are instead classified by
 * geometry in EstimatePositionCodeOuterShell, which compares the segment's Y/Z endpoints with
 * fixed limits and with fractions of the deck height.
 */
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using System;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
    public static class ConvertFunctionTypes
    {
        /// <summary>
        /// Many-to-one mapping, so it is not an exact inverse of SetEstimatePositionCodes. For
        /// example, Plale_in_topsidetank_G gives Horizontal_TopSide_Max here, while the reverse
        /// switch turns MainHullOuterBottom into Plale_in_topsidetank_G. The two outputs are
        /// computed separately, and the level1/level2 pair is never checked for consistency.
        /// </summary>
        public static void FuctionType(MEnumLevel1 level1, MEnumLevel2 level2, out EnumSurfaceFunctionType functionType1, out EnumSurfaceFunctionTypeLevel2 functionType2)
        {


            // Both out parameters are set before the switches so that every path assigns them. Any
            // code without a case keeps UNDEFINED.
            functionType1 = EnumSurfaceFunctionType.UNDEFINED;
            functionType2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED;

            // Several position codes share one function type below, so the original level1 code
            // cannot be recovered from functionType1.
            switch (level1)
            {
                // The three tank boundary wall codes all become OUTERSHELL. The reverse switch has
                // no OUTERSHELL case, so that value only maps back if its integer also names a
                // defined MEnumLevel1 member.
                case MEnumLevel1.B_side_cargo_tank_boundary_wall_Bxxx:
                case MEnumLevel1.B_side_ballast_tank_boundary_wall_Byxx:
                case MEnumLevel1.B_side_independent_tank_boundary_wall_Bzxx:

                    functionType1 = EnumSurfaceFunctionType.OUTERSHELL;
                    break;

                case MEnumLevel1.Innerbottom_plating_Cx_Lx:
                    functionType1 = EnumSurfaceFunctionType.MainHullBottomInner;
                    break;

                case MEnumLevel1.Longitudinal_BHD_C:
                    functionType1 = EnumSurfaceFunctionType.MainHullInnerLongBhd;
                    break;

                case MEnumLevel1.Transverse_BHD_D:
                    functionType1 = EnumSurfaceFunctionType.CompartmentBottomTransverseRake;
                    break;

                case MEnumLevel1.Stool_E:
                    functionType1 = EnumSurfaceFunctionType.Stool1;
                    break;

                case MEnumLevel1.Side_Longitudinal_wash_l_H:
                case MEnumLevel1.Ends_Longitudinal_wash_l_h:
                case MEnumLevel1.Bottom_Longitudinal_wash_l_h:
                    functionType1 = EnumSurfaceFunctionType.MainHullInnerWashBhd;
                    break;

                case MEnumLevel1.Plale_in_topsidetank_G:
                    functionType1 = EnumSurfaceFunctionType.Horizontal_TopSide_Max;
                    break;

                // Plated and orthopedic decks both give MainHullDeckOuter. Going back, the
                // fallback switch always yields Plated_Deck_R.
                case MEnumLevel1.Plated_Deck_R:
                case MEnumLevel1.Orthopedic_Deck_R:
                    functionType1 = EnumSurfaceFunctionType.MainHullDeckOuter;
                    break;

                case MEnumLevel1.Horizontal_Side_Transverse_N1:
                    functionType1 = EnumSurfaceFunctionType.Deck_Transverse_HoriStiffend;
                    break;

                case MEnumLevel1.Bottom_Transverse_O:
                    functionType1 = EnumSurfaceFunctionType.Buttom_Transverse_Stiffend;
                    break;

                case MEnumLevel1.Side_Transverse_N2:
                    functionType1 = EnumSurfaceFunctionType.Deck_Transverse_Vertical_Side_Stiffend;
                    break;

                // All three single-bottom and ends codes give MainHullOuterBottom, which the
                // fallback switch turns into Plale_in_topsidetank_G rather than any of these
                // three.
                case MEnumLevel1.Oil_tank_single_bottom_J:
                case MEnumLevel1.Oil_tank_ends_L:
                case MEnumLevel1.Plane_longitudinal_single_bottom_Q:
                    functionType1 = EnumSurfaceFunctionType.MainHullOuterBottom;
                    break;

                case MEnumLevel1.Cylindrical_Shell:
                    functionType1 = EnumSurfaceFunctionType.Cylinder;
                    break;

                case MEnumLevel1.Sloped_Topside_BHD_T1:
                    functionType1 = EnumSurfaceFunctionType.MainHullDeckInnerObw;
                    break;

                case MEnumLevel1.Hopper_Tank_W:
                    functionType1 = EnumSurfaceFunctionType.MainHullBottomOuter;
                    break;

                case MEnumLevel1.FlatBottomOuter:
                    functionType1 = EnumSurfaceFunctionType.FlatBottomOuter;
                    break;
                case MEnumLevel1.FlatBottomInnerLongBhd:
                    functionType1 = EnumSurfaceFunctionType.FlatBottomInnerLongBhd;
                    break;
                case MEnumLevel1.FlatBottomInnerWashBhd:
                    functionType1 = EnumSurfaceFunctionType.FlatBottomInnerWashBhd;
                    break;
                case MEnumLevel1.FlatBottomInnerBhdStools:
                    functionType1 = EnumSurfaceFunctionType.FlatBottomInnerBhdStools;
                    break;
                case MEnumLevel1.FlatBottomInner:
                    functionType1 = EnumSurfaceFunctionType.FlatBottomInner;
                    break;
                case MEnumLevel1.DockStrip:
                    functionType1 = EnumSurfaceFunctionType.DockStrip;
                    break;
                case MEnumLevel1.MooringCrossingPlate:
                    functionType1 = EnumSurfaceFunctionType.MooringCrossingPlate;
                    break;
                case MEnumLevel1.Align_Bracket:
                    functionType1 = EnumSurfaceFunctionType.Align_Bracket;
                    break;
                case MEnumLevel1.Berting_Pad:
                    functionType1 = EnumSurfaceFunctionType.Berting_Pad;
                    break;
                case MEnumLevel1.CallTtube:
                    functionType1 = EnumSurfaceFunctionType.CallTtube;
                    break;
                case MEnumLevel1.Chain_Locker:
                    functionType1 = EnumSurfaceFunctionType.Chainlocker;
                    break;
                case MEnumLevel1.Centipede:
                    functionType1 = EnumSurfaceFunctionType.Centipede;
                    break;
                case MEnumLevel1.Coamings:
                    functionType1 = EnumSurfaceFunctionType.Coamings;
                    break;
                case MEnumLevel1.MooringBraket:
                    functionType1 = EnumSurfaceFunctionType.MooringBraket;
                    break;
                case MEnumLevel1.ShellIB:
                    functionType1 = EnumSurfaceFunctionType.ShellIB;
                    break;
                case MEnumLevel1.Workdeck:
                    functionType1 = EnumSurfaceFunctionType.Workdeck;
                    break;

                case MEnumLevel1.LBP_Cover_Plates_AP:
                    functionType1 = EnumSurfaceFunctionType.CatwalkCover;
                    break;

                case MEnumLevel1.Vertical_Plane_Ci:
                    functionType1 = EnumSurfaceFunctionType.InnerShell;
                    break;

                case MEnumLevel1.LNG__BARRIERS:
                    functionType1 = EnumSurfaceFunctionType.CargoTankLongitudinalBulkheadandDeck;
                    break;

                case MEnumLevel1.LNG__INSULATION__CARGO__SPACES__B_Y_C:
                    functionType1 = EnumSurfaceFunctionType.CargoTankSideShellandPlainBulkhead;
                    break;
                case MEnumLevel1.StructureInjection:
                    functionType1 = EnumSurfaceFunctionType.StructureInjection;
                    break;

                case MEnumLevel1.Sloping_End_BHD_T2:
                    functionType1 = EnumSurfaceFunctionType.MainHullAftObw;
                    break;

                case MEnumLevel1.Frames:
                    functionType1 = EnumSurfaceFunctionType.MainHullFrameOuterObw;
                    break;

                case MEnumLevel1.Other:
                    functionType1 = EnumSurfaceFunctionType.Other;
                    break;
                // Reached by MEnumLevel1.Undefined and by codes with no case above, such as
                // Horizontal_TopSide_S, which the reverse switch can produce from
                // PlanarPlateHoriz.
                default:
                    functionType1 = EnumSurfaceFunctionType.UNDEFINED;
                    break;
                    
            }






            // The second level is mapped on its own, one case per numbered code 201 to 212.
            // Nothing here depends on the level1 result.
            switch (level2)
            {
                case MEnumLevel2.Undefined:
                    functionType2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED;
                    break;

                case MEnumLevel2.Side_for_oil_tank_side_201:
                    functionType2 = EnumSurfaceFunctionTypeLevel2.SofterKnuckle;
                    break;

                case MEnumLevel2.Stool_for_oil_tank_top_202:
                    functionType2 = EnumSurfaceFunctionTypeLevel2.SofterBot;
                    break;

                case MEnumLevel2.Floor_for_oil_tank_top_203:
                    functionType2 = EnumSurfaceFunctionTypeLevel2.BottomRibbedPanel;
                    break;

                case MEnumLevel2.BHD_T2_for_oil_tank_top_204:
                    functionType2 = EnumSurfaceFunctionTypeLevel2.FloorInclined;
                    break;

                case MEnumLevel2.Stool_for_oil_tank_hopper_205:
                    functionType2 = EnumSurfaceFunctionTypeLevel2.FloorInclinedWidget;
                    break;

                case MEnumLevel2.Inner_side_for_oil_tank_hopper_206:
                    functionType2 = EnumSurfaceFunctionTypeLevel2.FlatBotInnerLongBhd;
                    break;

                case MEnumLevel2.Stool_for_oil_tank_single_bottom_207:
                    functionType2 = EnumSurfaceFunctionTypeLevel2.FlatBotInnerWashBhd;
                    break;

                case MEnumLevel2.Inner_bottom_for_oil_tank_single_bottom_208:
                    functionType2 = EnumSurfaceFunctionTypeLevel2.FeedGussetPlate;
                    break;

                case MEnumLevel2.BHD_T2_for_oil_tank_single_bottom_209:
                    functionType2 = EnumSurfaceFunctionTypeLevel2.FlangedTransitionElements;
                    break;

                case MEnumLevel2.Stool_for_oil_tank_ends_210:
                    functionType2 = EnumSurfaceFunctionTypeLevel2.CircularFlatInclinedPanel;
                    break;

                case MEnumLevel2.Inner_bottom_for_oil_tank_ends_211:
                    functionType2 = EnumSurfaceFunctionTypeLevel2.ToppingLift;
                    break;

                case MEnumLevel2.BHD_T2_for_oil_tank_ends_212:
                    functionType2 = EnumSurfaceFunctionTypeLevel2.OpeningOuterObw;
                    break;
                
                // Unlisted MEnumLevel2 values fall back to UNDEFINED, the same result as
                // MEnumLevel2.Undefined.
                default:
                    functionType2 = EnumSurfaceFunctionTypeLevel2.UNDEFINED;
                    break;
            }



        }
        /// <summary>
        /// Fills mSeg's position codes from seg2D.SegmentInfo, using deckHeight only for side shell
        /// geometry. Fields are overwritten only on the paths that assign them. A function type
        /// that is neither MainHullSideShell nor a defined MEnumLevel1 integer leaves both
        /// Level1Position and Level2Position as they were before the call.
        /// </summary>
        public static void SetEstimatePositionCodes(MSegment mSeg, GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Segment2D seg2D, double deckHeight)
        {
            // Without SegmentInfo there is no function type to convert, so mSeg is left untouched.
            if (seg2D.SegmentInfo == null)
                return;

           


            // A deck height below 1, including zero and negative values, would make the 0.3 and
            // 0.7 fractions in the shell estimate meaningless. It is replaced by 11000, in the
            // same units as the point coordinates.
            if(deckHeight < 1)
            {
                deckHeight = 11000;
            }

            // Only the Y and Z coordinates are kept. X is dropped, so the classification works in
            // the cross-section plane.
            PointD sp = new PointD(mSeg.StartPoint.Y, mSeg.StartPoint.Z);
            PointD ep = new PointD(mSeg.EndPoint.Y, mSeg.EndPoint.Z);


            // Raw integer values are taken so they can be tested against the position enums with
            // Enum.IsDefined. The cast below relies purely on numeric equality between the two
            // enum types, not on member names.
            int i = (int)seg2D.SegmentInfo.FunctionType;
            int j = (int)seg2D.SegmentInfo.FunctionTypeLevel2;

            // Side shell segments are classified from their geometry instead of by a numeric cast.
            // Their second level is still copied by integer value.
            if (seg2D.SegmentInfo.FunctionType == EnumSurfaceFunctionType.MainHullSideShell)
            {
                mSeg.Level1Position = EstimatePositionCodeOuterShell(deckHeight, sp, ep);
                // A level2 function type whose integer is not a defined MEnumLevel2 member becomes
                // Undefined rather than an out-of-range enum value.
                if (Enum.IsDefined(typeof(MEnumLevel2), j))
                {
                    mSeg.Level2Position = (MEnumLevel2)j;
                }
                else
                {
                    mSeg.Level2Position = MEnumLevel2.Undefined;
                }
            }
            else
            {
                // When the integer is not a defined MEnumLevel1 value, this branch assigns
                // nothing. mSeg then keeps its previous Level1Position and Level2Position, and
                // only the fallback switch below can change Level1Position.
                if (Enum.IsDefined(typeof(MEnumLevel1), i))
                {
                    mSeg.Level1Position = (MEnumLevel1)i;
                    // MainHullDeckInnerObw is forced to Sloped_Topside_BHD_T1 whatever member its
                    // integer happened to cast to.
                    if (seg2D.SegmentInfo.FunctionType == EnumSurfaceFunctionType.MainHullDeckInnerObw)
                    {
                        mSeg.Level1Position = MEnumLevel1.Sloped_Topside_BHD_T1;
                    }

                    if (Enum.IsDefined(typeof(MEnumLevel2), j))
                    {
                        mSeg.Level2Position = (MEnumLevel2)j;
                    }
                    else
                    {
                        mSeg.Level2Position = MEnumLevel2.Undefined;
                    }
                }
            }

            // The fallback runs when the cast produced Undefined, or when mSeg already held
            // Undefined and the cast was skipped. It sets only Level1Position; Level2Position
            // keeps whatever the steps above left.
            if (mSeg.Level1Position == MEnumLevel1.Undefined)
            {
                switch (seg2D.SegmentInfo.FunctionType)
                {
                    // An undefined function type stays Undefined and, unlike unlisted types, is
                    // not logged.
                    case EnumSurfaceFunctionType.UNDEFINED:
                        break;
                    case EnumSurfaceFunctionType.StructureInjection:
                        mSeg.Level1Position = MEnumLevel1.StructureInjection;
                        break;
                    // This repeats the geometric estimate with the same inputs as the first
                    // branch, so it gives the same code.
                    case EnumSurfaceFunctionType.MainHullSideShell:
                        mSeg.Level1Position = EstimatePositionCodeOuterShell(deckHeight, sp, ep);

                        break;
                    // MainHullOuterBottom becomes Plale_in_topsidetank_G. FuctionType maps that
                    // code to Horizontal_TopSide_Max, so a round trip does not return here.
                    case EnumSurfaceFunctionType.MainHullOuterBottom:
                        mSeg.Level1Position = MEnumLevel1.Plale_in_topsidetank_G;
                        break;
                    case EnumSurfaceFunctionType.MainHullInnerWashBhd:
                        mSeg.Level1Position = MEnumLevel1.Side_Longitudinal_wash_l_H;
                        break;
                    case EnumSurfaceFunctionType.MainHullDeckInnerObw:
                        mSeg.Level1Position = MEnumLevel1.Sloped_Topside_BHD_T1;

                        break;
                    case EnumSurfaceFunctionType.MainHullAftObw:
                        mSeg.Level1Position = MEnumLevel1.Sloping_End_BHD_T2;

                        break;
                    case EnumSurfaceFunctionType.Stool1:
                        mSeg.Level1Position = MEnumLevel1.Stool_E;

                        break;
                    case EnumSurfaceFunctionType.MainHullBottomOuter:
                        mSeg.Level1Position = MEnumLevel1.Hopper_Tank_W;

                        break;
                    case EnumSurfaceFunctionType.MainHullDeckOuter:
                        mSeg.Level1Position = MEnumLevel1.Plated_Deck_R;
                        break;
                    case EnumSurfaceFunctionType.Deck_Transverse_HoriStiffend:
                        mSeg.Level1Position = MEnumLevel1.Horizontal_Side_Transverse_N1;
                        break;
                    case EnumSurfaceFunctionType.Deck_Transverse_Vertical_Side_Stiffend:
                        mSeg.Level1Position = MEnumLevel1.Side_Transverse_N2;
                        break;
                    case EnumSurfaceFunctionType.Buttom_Transverse_Stiffend:
                        mSeg.Level1Position = MEnumLevel1.Bottom_Transverse_O;
                        break;
                    case EnumSurfaceFunctionType.Workdeck:
                        mSeg.Level1Position = MEnumLevel1.Workdeck;
                        break;
                    case EnumSurfaceFunctionType.CatwalkCover:
                        mSeg.Level1Position = MEnumLevel1.LBP_Cover_Plates_AP;
                        break;
                    case EnumSurfaceFunctionType.MooringBraket:
                        mSeg.Level1Position = MEnumLevel1.MooringBraket;
                        break;
                    case EnumSurfaceFunctionType.ShellIB:
                        mSeg.Level1Position = MEnumLevel1.ShellIB;
                        break;
                    case EnumSurfaceFunctionType.InnerShell:
                        mSeg.Level1Position = MEnumLevel1.Vertical_Plane_Ci;
                        
                        break;
                    case EnumSurfaceFunctionType.CargoTankLongitudinalBulkheadandDeck:
                        mSeg.Level1Position = MEnumLevel1.LNG__BARRIERS;
                        break;
                    case EnumSurfaceFunctionType.CargoTankSideShellandPlainBulkhead:
                        mSeg.Level1Position = MEnumLevel1.LNG__INSULATION__CARGO__SPACES__B_Y_C;
                        break;
                    case EnumSurfaceFunctionType.Centipede:
                        mSeg.Level1Position = MEnumLevel1.Centipede;
                        break;
                    case EnumSurfaceFunctionType.Berting_Pad:
                        mSeg.Level1Position = MEnumLevel1.Berting_Pad;
                        break;
                    case EnumSurfaceFunctionType.Chainlocker:
                        mSeg.Level1Position = MEnumLevel1.Chain_Locker;
                        break;
                    case EnumSurfaceFunctionType.Coamings:
                        mSeg.Level1Position = MEnumLevel1.Coamings;
                        break;
                    case EnumSurfaceFunctionType.CallTtube:
                        mSeg.Level1Position = MEnumLevel1.CallTtube;
                        break;
                    // PlanarPlateHoriz becomes Horizontal_TopSide_S, a code that FuctionType
                    // itself has no case for.
                    case EnumSurfaceFunctionType.PlanarPlateHoriz:
                        mSeg.Level1Position = MEnumLevel1.Horizontal_TopSide_S;
                        break;
                    case EnumSurfaceFunctionType.FlatBottomOuter:
                        mSeg.Level1Position = MEnumLevel1.FlatBottomOuter;
                        break;
                    case EnumSurfaceFunctionType.FlatBottomInnerLongBhd:
                        mSeg.Level1Position = MEnumLevel1.FlatBottomInnerLongBhd;
                        break;
                    case EnumSurfaceFunctionType.FlatBottomInnerWashBhd:
                        mSeg.Level1Position = MEnumLevel1.FlatBottomInnerWashBhd;
                        break;
                    case EnumSurfaceFunctionType.FlatBottomInnerBhdStools:
                        mSeg.Level1Position = MEnumLevel1.FlatBottomInnerBhdStools;
                        break;
                    case EnumSurfaceFunctionType.FlatBottomInner:
                        mSeg.Level1Position = MEnumLevel1.FlatBottomInner;
                        break;
                    case EnumSurfaceFunctionType.DockStrip:
                        mSeg.Level1Position = MEnumLevel1.DockStrip;
                        break;
                    case EnumSurfaceFunctionType.MooringCrossingPlate:
                        mSeg.Level1Position = MEnumLevel1.MooringCrossingPlate;
                        break;
                    case EnumSurfaceFunctionType.Align_Bracket:
                        mSeg.Level1Position = MEnumLevel1.Align_Bracket;
                        break;
                    case EnumSurfaceFunctionType.Other:
                        mSeg.Level1Position = MEnumLevel1.Other;
                        break;


                    // Types with no case here, such as OUTERSHELL, MainHullInnerLongBhd,
                    // MainHullBottomInner or Cylinder, are logged and leave Level1Position
                    // Undefined. This happens only when the numeric cast above did not already
                    // give them a code.
                    default:
                        Utilities.Log.Error("Not implemented FunctionType " + seg2D.SegmentInfo.FunctionType.ToString());
                        break;
                }
            }
        }

        /// <summary>
        /// Ordered tests where the first match wins. With deckHeight 11000, the limits are end.Z
        /// 400, 0.3·11000 = 3300 and 0.7·11000 = 7700. Start (5000,100) and end (5000,300) give
        /// B_side_cargo_tank_boundary_wall_Bxxx, since 300 &lt; 400. A sloped segment ending at
        /// (4000,2000) gives Innerbottom_plating_Cx_Lx. A segment from (5000,8000) to (5200,9000)
        /// gives Side_Longitudinal_wash_l_H if LineD reports AngleX above 3.
        /// </summary>
        private static MEnumLevel1 EstimatePositionCodeOuterShell(double deckHeight, PointD start, PointD end)
        {
            // The line is built only to read IsVertical, MinZ and AngleX, as LineD reports them.
            // The point arguments are already in Y/Z form.
            LineD line = new LineD(start.Y, start.Z, end.Y, end.Z);

            MEnumLevel1 code;
            // Only the end point's Z is tested in the first two checks, so start and end order
            // matters. A segment from Z 300 to Z 500 does not match here, while the same segment
            // reversed does.
            if (end.Z < 400)
            {
                code = MEnumLevel1.B_side_cargo_tank_boundary_wall_Bxxx;
            }
            else if (end.Z < deckHeight * 0.3 && (!line.IsVertical))
            {
                code = MEnumLevel1.Innerbottom_plating_Cx_Lx;
            }
            else if (line.MinZ > deckHeight * 0.7 && line.AngleX > 3)
            {
                code = MEnumLevel1.Side_Longitudinal_wash_l_H;
            }
            else if (Math.Abs(end.Y) > 3000 && Math.Abs(start.Y) > 3000)
            {
                code = MEnumLevel1.Transverse_BHD_D;
            }
            else
            {
                code = MEnumLevel1.Transverse_BHD_D;
            }

            // Every branch assigns code, so the result is always one of the four codes set above
            // and never Undefined.
            return code;
        }
    }


}
