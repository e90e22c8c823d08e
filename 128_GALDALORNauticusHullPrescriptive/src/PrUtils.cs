/*
 * Classifies hull cross-section positions, turns them into text labels, and provides numeric and
 * segment helpers for prescriptive calculations. Every classifier takes a pair made of a
 * first-level position and a second-level member type. Most classifiers pass the pair on to
 * PcUtils. The rest compare it locally, usually requiring the second level to be Undefined, so
 * that a girder, floor or bracket on a panel is not counted as the panel itself. PositionAsString
 * builds a label from the first level and appends the second level when one is set. The other
 * helpers decide whether a segment is watertight, sort and filter lists of doubles with
 * tolerances, map steel grades and material factors, and open result files with error reporting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CrossSection;
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.Basis;
using Weldetec.TaskExecution;
using GALDALOR.Nauticus.Hull.Model;
using GALDALOR.Sesam.Commons.SifTool;
using GALDALOR.Common;
using MEnumLevel1 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel1;
using MEnumLevel2 = GALDALOR.Nauticus.Hull.CrossSection.MEnumLevel2;
using MEnumSteelType = GALDALOR.Nauticus.Hull.CrossSection.MEnumSteelType;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    /// <summary>
    /// Only static members and no fields, so the class keeps no state and its methods can be called
    /// in any order.
    /// </summary>
    public class PrUtils
    {
        #region Position identification functions

        /// <summary>
        /// Delegating classifiers like this one return exactly what PcUtils decides for the same
        /// pair, so a rule changed there changes the answer here too.
        /// </summary>
        public static bool IsBottom(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsBottom(_level1Pos, _level2Pos);
        }

        /// <summary>
        /// True only for a DBOTTOM first level with no second-level member. A girder inside the
        /// double bottom gives false here and true in IsLongitudinalBottomGirder.
        /// </summary>
        public static bool IsBottomLongitudinal(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return (_level1Pos == MEnumLevel1.DBOTTOM || _level1Pos == MEnumLevel1.DBOTTOM) && _level2Pos == MEnumLevel2.Undefined;
        }

        /// <summary>
        /// Passes the pair unchanged to PcUtils, like most classifiers in this region.
        /// </summary>
        public static bool IsWetDeck(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsWetDeck(_level1Pos, _level2Pos);
        }

        /// <summary> Returns true if _level1Pos is Bilge. </summary>
        public static bool IsBilge(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsBilge(_level1Pos, _level2Pos);
        }

        public static bool IsSide(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsSide(_level1Pos, _level2Pos);
        }

        public static bool IsSuperstructureSide(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsSuperstructureSide(_level1Pos, _level2Pos);
        }

        /// <summary>
        /// Forwards to IsSuperstructureSide, so both names give the same result for every pair.
        /// </summary>
        public static bool IsSuperstructureSide_(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return IsSuperstructureSide(_level1Pos, _level2Pos);
        }

        public static bool IsSuperstructureDeck(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsSuperstructureDeck(_level1Pos, _level2Pos);
        }

        public static bool IsSuperstructureTop(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsSuperstructureTop(_level1Pos, _level2Pos);
        }

        /// <summary> Returns true if _level1Pos is SuperStructureEndBulkhead. </summary>
        public static bool IsSuperstructureEndBulkhead(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsSuperstructureEndBulkhead(_level1Pos, _level2Pos);
        }

        /// <summary> Returns true if _level1Pos is SuperStructureFrontBulkhead. </summary>

        public static bool IsSuperstructureFrontBulkhead(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            // Local test rather than a PcUtils call. Only the SUPER_FRONT panel with no
            // second-level member counts, so a girder on that front gives false.
            return _level1Pos == MEnumLevel1.SUPER_FRONT && _level2Pos == MEnumLevel2.Undefined;
        }

        /// <summary> Returns true if _level1Pos is SuperStructureAftEndBulkhead. </summary>
        public static bool IsSuperstructureAftEndBulkhead(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            // Same pattern as the front bulkhead test, for SUPER_AFT. Both are separate from
            // IsSuperstructureEndBulkhead, which asks PcUtils.
            return _level1Pos == MEnumLevel1.SUPER_AFT && _level2Pos == MEnumLevel2.Undefined;
        }

        public static bool IsDeckhouseSide(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsDeckhouseSide(_level1Pos, _level2Pos);
        }

        /// <summary>
        /// Forwards to IsDeckhouseSide, so both names agree for every pair.
        /// </summary>
        public static bool IsDeckhouseSide_(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return IsDeckhouseSide(_level1Pos, _level2Pos);
        }

        public static bool IsDeckhouseDeck(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsDeckhouseDeck(_level1Pos, _level2Pos);
        }

        public static bool IsDeckhouseTop(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsDeckhouseTop(_level1Pos, _level2Pos);
        }

        public static bool IsDeckhouseEndBulkhead(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsDeckhouseEndBulkhead(_level1Pos, _level2Pos);
        }


        /// <summary>
        /// Matches HOUSE_FRONT only with an Undefined second level, in the same way as the
        /// superstructure front test.
        /// </summary>
        public static bool IsDeckhouseFrontBulkhead(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return _level1Pos == MEnumLevel1.HOUSE_FRONT && _level2Pos == MEnumLevel2.Undefined;
        }

        public static bool IsDeckhouseAftEndBulkhead(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            // HOUSE_AFT counterpart of the front test, also requiring no second-level member.
            return _level1Pos == MEnumLevel1.HOUSE_AFT && _level2Pos == MEnumLevel2.Undefined;
        }

        public static bool IsSheerStrake(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsSheerStrake(_level1Pos, _level2Pos);
        }

        public static bool IsStrengthDeck(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsStrengthDeck(_level1Pos, _level2Pos);
        }
  		public static bool IsWeatherDeck(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsWeatherDeck(_level1Pos, _level2Pos);
        }

        public static bool IsDeckBetweenHatches(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsDeckBetweenHatches(_level1Pos, _level2Pos);
        }

        public static bool IsForcastleDeck(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsForcastleDeck(_level1Pos, _level2Pos);
        }

        /// <summary>
        /// Looks only at the second level. A floor under any first-level position, for example a
        /// double bottom or a bilge, returns true.
        /// </summary>
        public static bool IsFloor(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return _level2Pos == MEnumLevel2.FLOOR;
        }

        public static bool IsPoopDeck(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsPoopDeck(_level1Pos, _level2Pos);
        }

        /// <summary> Returns true if the position is an exposed deck. </summary>
        public static bool IsExposedDeck(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsExposedDeck(_level1Pos, _level2Pos);
        }

        public static bool IsSuperstructureOrDeckhouse(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsSuperstructureOrDeckhouse(_level1Pos, _level2Pos);
        }
        public static bool IsSuperstructureOrDeckhouse(MEnumLevel1 _level1Pos)
        {
            return PcUtils.IsSuperstructureOrDeckhouse(_level1Pos);
        }


        /// <summary>
        /// Either kind of coaming counts, side (HSIDECOAMING) or end (HENDCOAMING), but each only
        /// without a second-level member.
        /// </summary>
        public static bool IsHatchCoaming(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return (_level1Pos == MEnumLevel1.HSIDECOAMING || _level1Pos == MEnumLevel1.HENDCOAMING) && _level2Pos == MEnumLevel2.Undefined;
        }

        public static bool IsLongitudinalBulkhead(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsLongitudinalBulkhead(_level1Pos, _level2Pos);
        }

        public static bool IsLongitudinalWashBulkhead(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            // Local test: LWASHBHD as the panel itself. A girder on a wash bulkhead returns false.
            return _level1Pos == MEnumLevel1.LWASHBHD && _level2Pos == MEnumLevel2.Undefined;
        }

        public static bool IsLongitudinalGirder(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            // Like IsFloor, ignores the first level, so a longitudinal girder anywhere returns
            // true.
            return _level2Pos == MEnumLevel2.LGIRDER;
        }

        /// <summary> Returns true if the given segment is a longitudinal girder in a bottom or inner bottom panel. </summary>
        public static bool IsLongitudinalBottomGirder(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            // Narrows the girder test to the double bottom: a DBOTTOM first level together with
            // LGIRDER. The expression is the same as in IsLongitudinalDoubleBottomGirder, so the
            // two methods agree for every pair.
            return (_level1Pos == MEnumLevel1.DBOTTOM || _level1Pos == MEnumLevel1.DBOTTOM) && _level2Pos == MEnumLevel2.LGIRDER;
        }

        public static bool IsLongitudinalDoubleBottomGirder(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return (_level1Pos == MEnumLevel1.DBOTTOM || _level1Pos == MEnumLevel1.DBOTTOM) && _level2Pos == MEnumLevel2.LGIRDER;
        }

        public static bool IsTopSideTankBottom(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsTopSideTankBottom(_level1Pos, _level2Pos);
        }

        public static bool IsTopOfDeckhouse(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            // Local HOUSE_TOP test that needs no second-level member. It does not go through the
            // PcUtils-based IsDeckhouseTop.
            return _level1Pos == MEnumLevel1.HOUSE_TOP && _level2Pos == MEnumLevel2.Undefined;
        }

        public static bool IsDeckHouseSideBhd(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            // Local HOUSE_SIDE test that needs no second-level member. It does not go through
            // PcUtils like IsDeckhouseSide does.
            return _level1Pos == MEnumLevel1.HOUSE_SIDE && _level2Pos == MEnumLevel2.Undefined;
        }

        public static bool IsHopperTankTop(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsHopperTankTop(_level1Pos, _level2Pos);
        }

        public static bool IsInnerBottom(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsInnerBottom(_level1Pos, _level2Pos);
        }

        public static bool IsInnerSide(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsInnerSide(_level1Pos, _level2Pos);
        }

        public static bool IsTransverseBulkhead(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsTransverseBulkhead(_level1Pos, _level2Pos);
        }

        public static bool IsTransverseWashBulkhead(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsTransverseWashBulkhead(_level1Pos, _level2Pos);
        }

        public static bool IsPlattformDeck(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsPlattformDeck(_level1Pos, _level2Pos);
        }

        public static bool IsPlattformDeckInMachinerySpaces(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsPlattformDeckInMachinerySpaces(_level1Pos, _level2Pos);
        }

        public static bool IsInnerDeck(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsInnerDeck(_level1Pos, _level2Pos);
        }

        public static bool IsStringerDeckHSLC(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsStringerDeckHSLC(_level1Pos, _level2Pos);
        }

        public static bool IsTrunkDeckHSLC(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsTrunkDeckHSLC(_level1Pos, _level2Pos);
        }

        public static bool IsStringerDeckRUNAV(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsStringerDeckRUNAV(_level1Pos, _level2Pos);
        }

        public static bool IsTrunkDeckRUNAV(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsTrunkDeckRUNAV(_level1Pos, _level2Pos);
        }

        public static bool IsTweenDeck(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsTweenDeck(_level1Pos, _level2Pos);
        }

        public static bool IsDeckForCargo(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsDeckForCargo(_level1Pos, _level2Pos);
        }

        public static bool IsAccommodationDeck(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsAccommodationDeck(_level1Pos, _level2Pos);
        }

        public static bool IsInternalDeck(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsInternalDeck(_level1Pos, _level2Pos);
        }

        public static bool IsDeck(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsDeck(_level1Pos, _level2Pos);
        }

        public static bool IsDeckHSLC(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            // True when any of five tests holds. The || chain stops at the first match, so the
            // order only changes how many calls are made, not the result.
            return IsExposedDeck(_level1Pos, _level2Pos) || IsInternalDeck(_level1Pos, _level2Pos) ||
                IsInnerBottom(_level1Pos, _level2Pos) || IsStringerDeckHSLC(_level1Pos, _level2Pos) || IsTrunkDeckHSLC(_level1Pos, _level2Pos);
        }

        public static bool IsDeckRUNAV(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            // Same shape as IsDeckHSLC and differs only in the stringer and trunk deck tests. Both
            // therefore return true for any exposed deck, internal deck or inner bottom.
            return IsExposedDeck(_level1Pos, _level2Pos) || IsInternalDeck(_level1Pos, _level2Pos) ||
                IsInnerBottom(_level1Pos, _level2Pos) || IsStringerDeckRUNAV(_level1Pos, _level2Pos) || IsTrunkDeckRUNAV(_level1Pos, _level2Pos);
        }

        public static bool IsLowerStoolTopLongitudinalBhd(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsLowerStoolTopLongitudinalBhd(_level1Pos, _level2Pos);
        }

        public static bool IsLowerStoolTransverseBhd(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsLowerStoolTransverseBhd(_level1Pos, _level2Pos);
        }

        public static bool IsLowerStoolTopTransverseBhd(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsLowerStoolTopTransverseBhd(_level1Pos, _level2Pos);
        }

        public static bool IsUpperStoolLongitudinalBhd(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            // Local check on USTOOL_LBHD with no second-level member. The transverse upper stool
            // test, by contrast, delegates to PcUtils.
            return _level1Pos == MEnumLevel1.USTOOL_LBHD && _level2Pos == MEnumLevel2.Undefined;
        }

        public static bool IsUpperStoolBottomLongitudinalBhd(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return _level1Pos == MEnumLevel1.USTOOLBOT_LBHD && _level2Pos == MEnumLevel2.Undefined;
        }

        public static bool IsUpperStoolTransverseBhd(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return PcUtils.IsUpperStoolTransverseBhd(_level1Pos, _level2Pos);
        }

        public static bool IsUpperStoolBottomTransverseBhd(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            // Bottom of the upper stool on a transverse bulkhead, again only as the panel itself.
            return _level1Pos == MEnumLevel1.USTOOLBOT_TBHD && _level2Pos == MEnumLevel2.Undefined;
        }

        public static bool IsCasing(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            return _level1Pos == MEnumLevel1.CASING && _level2Pos == MEnumLevel2.Undefined;
        }

        public static bool IsStringer(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            // Needs both SIDE and STRINGER. A stringer on any other first level, such as a
            // bulkhead, returns false.
            return _level1Pos == MEnumLevel1.SIDE && _level2Pos == MEnumLevel2.STRINGER;
        }

        #endregion

        #region Position Identification Functions

        /// <summary>
        /// Returns the long label by default and the short one when _short is true. For example,
        /// SIDE with STRINGER gives "Side - Stringer", or "Strng" in short form.
        /// </summary>
        public static string PositionAsString(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos, bool _short = false)
        {
            // These defaults stay when the first level has no case below. A second-level suffix is
            // still added to them, for example "Undefined - Floor".
            string posShort = "Undef";
            string posLong = "Undefined";
            switch (_level1Pos)
            {
                // GBOTTOM and DBOTTOM get identical labels, so the text alone does not tell them
                // apart. SBOTTOM has its own labels.
                case MEnumLevel1.GBOTTOM:
                    posShort = "Bottom";
                    posLong = "Bottom";
                    break;
                case MEnumLevel1.SBOTTOM:
                    posShort = "S.Bott";
                    posLong = "S.Bottom";
                    break;
                case MEnumLevel1.DBOTTOM:
                    posShort = "Bottom";
                    posLong = "Bottom";
                    break;
                case MEnumLevel1.BILGE:
                    posShort = "Bilge";
                    posLong = "Bilge";
                    break;
                case MEnumLevel1.SIDE:
                    posShort = "Side";
                    posLong = "Side";
                    break;
                case MEnumLevel1.SHEER:
                    posShort = "Sheer";
                    posLong = "Sheer strake";
                    break;
                case MEnumLevel1.STRDECK:
                    posShort = "Strdk";
                    posLong = "Strength deck";
                    break;
                case MEnumLevel1.LONGBHD:
                    posShort = "Lbhd";
                    posLong = "Longitudinal bulkhead";
                    break;
                case MEnumLevel1.LWASHBHD:
                    posShort = "Lwbhd";
                    posLong = "Long. wash bulkhead";
                    break;
                case MEnumLevel1.INNERBOTT:
                    posShort = "Inbot";
                    posLong = "Inner bottom";
                    break;
                case MEnumLevel1.HOPPERTANKTOP:
                    posShort = "Hoptk";
                    posLong = "Hopper tank top";
                    break;
                case MEnumLevel1.INNERSIDE:
                    posShort = "Insid";
                    posLong = "Inner side";
                    break;
                case MEnumLevel1.INNERDECK:
                    posShort = "Indk";
                    posLong = "Inner deck";
                    break;
                case MEnumLevel1.TOPSIDE:
                    posShort = "Topst";
                    posLong = "Top side tank bottom";
                    break;
                case MEnumLevel1.TRANSVBHD:
                    posShort = "Tbhd";
                    posLong = "Transverse bulkhead";
                    break;
                case MEnumLevel1.TWASHBHD:
                    posShort = "Twbhd";
                    posLong = "Transverse wash bulkhead";
                    break;
                case MEnumLevel1.TWEENDECK:
                    posShort = "'twdk";
                    posLong = "'tween deck";
                    break;
                case MEnumLevel1.CARGODECK:
                    posShort = "Cgodk";
                    posLong = "Deck for cargo";
                    break;
                case MEnumLevel1.WEATHERDECK:
                    posShort = "Wthdk";
                    posLong = "Weather deck";
                    break;
                case MEnumLevel1.DECKHATCH:
                    posShort = "Dkbtwh";
                    posLong = "Deck between hatches";
                    break;
                case MEnumLevel1.FCLE_DECK:
                    posShort = "Fcldk";
                    posLong = "Forecastle deck";
                    break;
                case MEnumLevel1.POOP_DECK:
                    posShort = "Poopdk";
                    posLong = "Poop deck";
                    break;
                case MEnumLevel1.HSIDECOAMING:
                    posShort = "Sid coam";
                    posLong = "Hatch side coaming";
                    break;
                case MEnumLevel1.HENDCOAMING:
                    posShort = "End coam";
                    posLong = "Hatch end coaming";
                    break;
                // The lower-stool short labels are the same for longitudinal and transverse
                // bulkheads. Only the long form names which one.
                case MEnumLevel1.LSTOOL_LBHD:
                    posShort = "Lowstool";
                    posLong = "Lower stool, Lbhd";
                    break;
                case MEnumLevel1.USTOOL_LBHD:
                    posShort = "Uppstool";
                    posLong = "Upper stool, Lbhd";
                    break;
                case MEnumLevel1.LSTOOL_TBHD:
                    posShort = "Lowstool";
                    posLong = "Lower stool, Tbhd";
                    break;
                case MEnumLevel1.USTOOL_TBHD:
                    posShort = "Uppstool";
                    posLong = "Upper stool, Tbhd";
                    break;
                case MEnumLevel1.LSTOOLTOP_LBHD:
                    posShort = "Stooltop";
                    posLong = "Stool top, Lbhd";
                    break;
                case MEnumLevel1.LSTOOLTOP_TBHD:
                    posShort = "Stooltop";
                    posLong = "Stool top, Tbhd";
                    break;
                case MEnumLevel1.USTOOLBOT_LBHD:
                    posShort = "Stoolbot";
                    posLong = "Stool bottom, Lbhd";
                    break;
                case MEnumLevel1.USTOOLBOT_TBHD:
                    posShort = "Stoolbot";
                    posLong = "Stool bottom, Tbhd";
                    break;
                case MEnumLevel1.HOUSE_FRONT:
                    posShort = "Dhfront";
                    posLong = "Deck house front bhd.";
                    break;
                case MEnumLevel1.HOUSE_SIDE:
                    posShort = "Dhside";
                    posLong = "Deck house side bhd.";
                    break;
                case MEnumLevel1.HOUSE_AFT:
                    posShort = "Dhaft";
                    posLong = "Deck house aft bhd.";
                    break;
                case MEnumLevel1.HOUSE_DECK:
                    posShort = "Dhdeck";
                    posLong = "Deck in deck house";
                    break;
                case MEnumLevel1.HOUSE_TOP:
                    posShort = "Dhtop";
                    posLong = "Deck house top";
                    break;
                case MEnumLevel1.SUPER_FRONT:
                    posShort = "Ssfrnt";
                    posLong = "Superstructure front bhd.";
                    break;
                case MEnumLevel1.SUPER_SIDE:
                    posShort = "Ssside";
                    posLong = "Superstructure side";
                    break;
                case MEnumLevel1.SUPER_AFT:
                    posShort = "Ssaft";
                    posLong = "Superstructure aft bhd.";
                    break;
                case MEnumLevel1.SUPER_DECK:
                    posShort = "Ssdeck";
                    posLong = "Deck in superstructure";
                    break;
                case MEnumLevel1.SUPER_TOP:
                    posShort = "Sstop";
                    posLong = "Superstructure top";
                    break;
                case MEnumLevel1.ACCOM_DECK:
                    posShort = "Accomdk";
                    posLong = "Accomodation deck";
                    break;
                case MEnumLevel1.PLATFORM_ENG:
                    posShort = "Pformdk";
                    posLong = "Platform deck in engine room";
                    break;
                case MEnumLevel1.CASING:
                    posShort = "Casing";
                    posLong = "Casing";
                    break;
                case MEnumLevel1.HATCHCOVER_WD:
                    posShort = "Hatchwd";
                    posLong = "Hatch cover on weather deck";
                    break;
                case MEnumLevel1.HATCHCOVER_SD:
                    posShort = "Hatchsd";
                    posLong = "Hatch cover on sheltered deck";
                    break;
                case MEnumLevel1.STRINGER_DECK:
                    posShort = "Strdeck";
                    posLong = "Stringer deck";
                    break;
                case MEnumLevel1.BORDER_LINE:
                    posShort = "Boundary";
                    posLong = "Boundary line";
                    break;
                case MEnumLevel1.PLATFORM:
                    posShort = "Platform";
                    posLong = "Platform";
                    break;
                case MEnumLevel1.WETDECK:
                    posShort = "Wet deck";
                    posLong = "Wet deck. Bottom between multihulls";
                    break;
                case MEnumLevel1.DUMMY_PANEL:
                    posShort = "Dummy";
                    posLong = "Dummy panel";
                    break;
                default:
                    break;

            }

            // Second-level text is appended only when a member is set. The long label is extended
            // as "<first level> - <member>". The short label is replaced by the member's short
            // name, not extended.
            if (_level2Pos != MEnumLevel2.Undefined)
            {
                posLong = posLong + " - ";
                switch (_level2Pos)
                {
                    // DBOTTOM with LGIRDER gives "DBgird" and "Bottom - Long. girder". LGIRDER on
                    // any other first level, for example SIDE, gives "Lgird" and "Side - Long.
                    // girder".
                    case MEnumLevel2.LGIRDER:
                        if (_level1Pos == MEnumLevel1.DBOTTOM || _level1Pos == MEnumLevel1.DBOTTOM)
                            posShort = "DBgird";
                        else
                            posShort = "Lgird";
                        posLong = posLong + "Long. girder";
                        break;
                    case MEnumLevel2.TGIRDER:
                        posShort = "Tgird";
                        posLong = posLong + "Trv. girder";
                        break;
                    case MEnumLevel2.VGIRDER:
                        posShort = "Vgird";
                        posLong = posLong + "Vert. girder";
                        break;
                    case MEnumLevel2.TWEBFRAME:
                        posShort = "Twebfr";
                        posLong = posLong + "Trv. web frame";
                        break;
                    case MEnumLevel2.LWEBFRAME:
                        posShort = "Lwebfr";
                        posLong = posLong + "Long. web frame";
                        break;
                    case MEnumLevel2.STRINGER:
                        posShort = "Strng";
                        posLong = posLong + "Stringer";
                        break;
                    case MEnumLevel2.FLOOR:
                        posShort = "Floor";
                        posLong = posLong + "Floor";
                        break;
                    case MEnumLevel2.CROSSTIE:
                        posShort = "Cr.tie";
                        posLong = posLong + "Cross tie";
                        break;
                    case MEnumLevel2.BRACKET:
                        posShort = "Brkt";
                        posLong = posLong + "Bracket";
                        break;
                    case MEnumLevel2.UBRACKET:
                        posShort = "Up.bkt";
                        posLong = posLong + "Upper bracket";
                        break;
                    case MEnumLevel2.LBRACKET:
                        posShort = "Lo.bkt";
                        posLong = posLong + "Lower bracket";
                        break;
                    case MEnumLevel2.GIRDERFLG:
                        posShort = "Flange";
                        posLong = posLong + "Girder flange";
                        break;

                    // A second-level value not listed here keeps the first-level short label and
                    // leaves the long label ending in " - ".
                    default:
                        break;
                }
            }

            // Both labels are built on every call. This step only chooses which one to return.
            if (!_short)
                return posLong;
            else
                return posShort;
        }

        public static bool IsPrimarySupportMember(MEnumLevel1 _level1Pos, MEnumLevel2 _level2Pos)
        {
            // Passes the pair to PcUtils unchanged.
            return PcUtils.IsPrimarySupportMember(_level1Pos, _level2Pos);
        }

        #endregion

        #region Other functions

        /// <summary>
        /// Decides watertightness from one of two sources of compartment data, chosen by
        /// IsCsisCompartmentsUsedForOverride. A null segment gives false.
        /// </summary>
        public static bool IsSegmentWatertight(CrossSection.MSegment segment)
        {
            if (segment == null)
                return false;

            bool ret;

            if (segment.IsCsisCompartmentsUsedForOverride)
            {
                // With the override, the segment is watertight when the left and right compartment
                // ids differ. Equal ids give false unless the centre-line case below changes it.
                ret = !(segment.GetLeftCsisCompartmentId() == segment.GetRightCsisCompartmentId());

                // Reached only when the ids are equal, the segment is on the centre line, and the
                // cross-section is symmetric. Off the centre line, equal ids always mean not
                // watertight.
                if (ret == false && segment.IsOnCL && segment.Panel.CrossSection.IsSymmetric)
                {
                    // Check if the ship is running from NEO and the watertight compartment for the segment has no mirrored compartment
                    // (Seakeeping requirement, using results on CL)
                    PrCrossSection prCS = segment.Panel.CrossSection.GetAnalysisObject(MEnumAnalysisObjectType.PrescriptiveCalc) as PrCrossSection;
                    // The cross-section's prescriptive analysis object may be missing or of
                    // another type, in which case the cast yields null and ret stays false.
                    if (prCS != null && prCS.IsRunningFromNEO)
                    {
                        // Looks the compartment up by the left id only. Here the two ids are
                        // equal, so the right id would name the same compartment.
                        CompAndLoadsDS.CCompartment comp = CompartmentsDSF.GetCompartmentByCCompartment_Id(prCS.CSISShip.CompAndLoads.DataSet, segment.GetLeftCsisCompartmentId());
                        // ret becomes true when the compartment is found and has a mirrored
                        // compartment. If there is no compartment or no mirror, ret stays false.
                        if (comp != null && CompartmentsDSF.GetMirroredCSISCompartment(prCS.CSISShip.CompAndLoads.DataSet, comp) != null)
                        {
                            ret = true;
                        }
                    }
                }
            }
            else
            {
                // Without the override, the segment is watertight when its two sides lie in
                // different compartments, or when either side has no cell. A segment with a cell
                // on one side only therefore counts as watertight.
                ret = segment.LeftCompartment != segment.RightCompartment || segment.LeftCell == null || segment.RightCell == null;
                // If the segment is a center line segment, and the segment is split in two midway from the start/end
                // the segment is in practice analysed as a non-watertight deck area... Which is incorrect. Meaning:
                // Volume from non-watertight considerations should not exist, but the positive distance from non-watertight 
                // considerations will appear, resulting in much higher pressures than what is in reality the case

                // To check this, we use the cutouts between the start / endpoints of the segment
                if (ret && segment.IsOnCL && segment.Panel != null)
                {
                    // The cut-out check is skipped, leaving ret true, when there is no
                    // prescriptive panel or either end point is null.
                    PrPanel pPrPanel = segment.Panel.GetAnalysisObject(MEnumAnalysisObjectType.PrescriptiveCalc) as PrPanel;
                    if (pPrPanel != null && segment.StartPoint != null && segment.EndPoint != null)
                    {
                        // Converts both end points to positions along the panel. GetCutOuts then
                        // fills the list with the cut-outs in that range.
                        double first = segment.Panel.curLen(segment.StartPoint);
                        double last = segment.Panel.curLen(segment.EndPoint);
                        // A fresh list for each call, so only this segment's range decides the
                        // result.
                        List<MCutOut> cutOuts = new List<MCutOut>();
                        pPrPanel.GetCutOuts(first, last, cutOuts);
                        // If there are cutouts, set ret = false;
                        if(cutOuts.Count > 0)
                            ret = false;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the length of the overlap between the intervals [s1, e1] and [s2, e2], or 0 if they don't overlap.
        /// </summary>
        public static double GetOverlapLength(double s1, double e1, double s2, double e2)
        {
            // Normalises each interval first, so reversed end points such as (5, 0) work like (0,
            // 5).
            double f1 = Math.Min(s1, e1);
            double l1 = Math.Max(s1, e1);
            double f2 = Math.Min(s2, e2);
            double l2 = Math.Max(s2, e2);
            // f and l span the union hull of both intervals. The overlap is the sum of the two
            // lengths minus that span.
            double f = Math.Min(f1, f2);
            double l = Math.Max(l1, l2);
            // Example: [0, 5] and [3, 10] give 5 + 7 - 10 = 2. The disjoint [0, 2] and [5, 6] give
            // 2 + 1 - 6 = -3, which is clamped to 0. Touching intervals give 0.
            return Math.Max(l1 - f1 + l2 - f2 - (l - f), 0.0);
        }

        /// <summary>
        /// Sorts a list of doubles, small numbers first.
        /// </summary>
        public static void DoubleListSort(List<double> list)
        {
            if (list == null)
                return;

            // Exchange sort in place that compares every pair once. After pass i, list[i] holds
            // the smallest remaining value. Example: [3, 1, 2] becomes [1, 3, 2] after pass 0 and
            // [1, 2, 3] after pass 1. Empty and single-item lists pass through unchanged.
            for (int i = 0; i < list.Count - 1; i++)
            {
                for (int j = i + 1; j < list.Count; j++)
                {
                    double d1 = list[i];
                    double d2 = list[j];
                    // Uses a strict > so equal values are never swapped.
                    if (d1 > d2)
                    {
                        list[i] = d2;
                        list[j] = d1;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true if any item of the list is within the given tolerance of the given value.
        /// </summary>
        public static bool DoubleListContains(List<double> list, double value, double tolerance)
        {
            // A null list reports no match instead of throwing.
            if (list == null)
                return false;
            // The matching window is (value - tolerance, value + tolerance]: the upper end is
            // included and the lower end excluded. With zero tolerance nothing matches, not even
            // an exact value, because x <= value and x > value cannot both hold.
            return list.FindIndex(x => x <= value + tolerance && x > value - tolerance) >= 0;
        }

        /// <summary>
        /// Removes items that are within the given tolerance of an earlier item in the list.
        /// </summary>
        public static void DoubleListDeleteIdentical(List<double> list, double tol)
        {
            if (list == null)
                return;

            // Keeps the earliest item of each close group and removes later items within tol of
            // it, using a strict <. No sorting is needed. Example with tol 0.1: [1.0, 1.05, 1.12,
            // 2.0] becomes [1.0, 1.12, 2.0]. The value 1.12 survives because it is only compared
            // with the remaining earlier items, 1.0 among them, not with the removed 1.05.
            for (int i = 0; i < list.Count - 1; i++)
            {
                for (int j = i + 1; j < list.Count; j++)
                {
                    double d1 = list[i];
                    double d2 = list[j];
                    if (Math.Abs(d1-d2)< tol )
                    {
                        list.RemoveAt(j);
                        // Stepping j back after RemoveAt makes the next iteration examine the item
                        // that shifted into position j. Without it that item would be skipped.
                        j--;
                    }
                }
            }

        }

        /// <summary>
        /// Gets the type as a StiffenerType enum value
        /// </summary>
        public static StiffenerTypeEnum GetStiffenerType(int type)
        {
            // The int is passed on to PcUtils unchanged.
            return PcUtils.GetStiffenerType(type);
        }

        public static string SteelGrade(MMaterial material)
        {
            // A null material gives an empty string instead of a grade.
            if (material == null)
                return String.Empty;

            // The grade depends on both the material type and its yield stress.
            return PcUtils.SteelGrade(material.MaterialTypeId, material.SigmaF);
        }

        public static string SteelGrade(double sigmaF)
        {
            // Treats the given yield stress as standard steel, so only sigmaF varies the result.
            return PcUtils.SteelGrade(MEnumSteelType.STDSTEEL, sigmaF);
        }

        /// <summary>
        /// Material factor for the given yield stress
        /// </summary>
        public static double MaterialFactor(double sigmaF)
        {
            // The value comes from Rule32Wrapper.r_f1 for the yield stress as given. No range
            // check is made here.
            return Rule32Wrapper.r_f1(sigmaF);
        }

        #region ResultDatabase functions
        /// <summary>
        /// Returns an open reader or null. There are three null cases. An empty path returns null
        /// with nothing recorded. An empty element list and a failing constructor each record an
        /// error in RuleErrorList for the given context, prefixed with errText. Callers must handle
        /// null.
        /// </summary>
        internal static GeneralResultFileReader CheckInputAndGetReader(IExecutionContext context, List<int> elemList,
            String pathFileName, string errText)
        {
            // Check that a file name is given
            if (string.IsNullOrEmpty(pathFileName))
                return null;

            // elemList is read directly, so it must not be null. Only its count is checked here,
            // not the element ids.
            if (elemList.Count < 1)
            {
                RuleErrorList.Add(context, errText + "No elements given.", "Error in reading result file: " + pathFileName, MessageType.Error);
                return null;
            }

            GeneralResultFileReader reader;

            // Any exception from the constructor is caught, written to the console and reported as
            // "not found", whatever its actual cause.
            try
            {
                reader = new GeneralResultFileReader(pathFileName);
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
                RuleErrorList.Add(context, errText + "Result file is not found.", "Error in opening result file: " + pathFileName, MessageType.Error);
                return null;
            }

            return reader;
        }
        #endregion
        
        public static Boolean isNaN(double number)
        {
            // Thin wrapper over double.IsNaN.
            return double.IsNaN(number);
        }

        /// <summary>
        /// Tank compartment types
        /// </summary>
        public static GALDALOR.Nauticus.Hull.Basis.CSRCompartmentTypeEnum[] GetTankCompartmentTypes()
        {
            // Returns the PcUtils array as is.
            return PcUtils.GetTankCompartmentTypes();
        }

        /// <summary>
        /// Check if the angle of the segment is less than the given limit (in degrees)
        /// </summary>
        public static bool IsHorizontalSegment(MSegment segment, double maxHorizontalAngle)
        {
            // A null segment counts as not horizontal.
            if (segment == null)
                return false;

            // Only Y and Z are used, so the angle is measured in the cross-section plane and X is
            // ignored.
            double horizontalDistance = Math.Abs(segment.EndPoint.Y - segment.StartPoint.Y);
            // The arctangent of |dZ| / |dY| is converted to degrees, so the angle lies between 0
            // and 90. Example: dY = 4 and dZ = 1 give about 14.04 degrees, which is horizontal for
            // a 15-degree limit. When dY is zero and dZ is not, the ratio is infinite and the
            // angle is 90. When both are zero, the ratio is NaN and the comparison below is false.
            double dAngle = Math.Atan(Math.Abs(segment.EndPoint.Z - segment.StartPoint.Z) / horizontalDistance) * 180 / Math.PI;
            
            return dAngle <= maxHorizontalAngle;
        }

        #endregion
    }
}
