/*
 * Sorts a structural member's position, given as a level-one location and a level-two
 * sub-location, into named hull zones through static predicates that read only their arguments.
 * Most predicates match a single level-one value and require level two to be Undefined, so they
 * pick out plating of the zone itself rather than members attached to it. IsDeck combines five
 * deck predicates, and the girder and web frame checks pair a level-two member type with deck
 * level-one values. The predicates have no call order and no shared state between them.
 */
using System;
using GALDALOR.Nauticus.Hull.Model;
using log4net;
using System.Reflection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using System.Windows.Media.TextFormatting;
using GALDALOR.Nauticus.Hull.HullGirderCalcComponent;


namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CommonRuleCalc
    {
        /// <summary>
        /// Static logger named after the declaring type found by reflection; it belongs to the
        /// class as a whole, so every part of the partial class uses the same instance.
        /// </summary>
        protected static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


        #region common rule calculation
        #region zone check
        /// <summary>
        /// Matches a stringer on either a transverse bulkhead or a transverse wash bulkhead. For
        /// example, (TWASHBHD, STRINGER) gives true, while (TWASHBHD, Undefined) gives false here
        /// and is matched by IsTransverseWashBulkhead instead.
        /// </summary>
        public static bool IsStringerOnTransverseBulkhead(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            return (level1Position == MEnumLevel1.TRANSVBHD
                || level1Position == MEnumLevel1.TWASHBHD) &&
                level2Position == MEnumLevel2.STRINGER;
        }

        /// <summary>
        /// Level two must be Undefined, so a stringer on a wash bulkhead is not matched here.
        /// </summary>
        public static bool IsTransverseWashBulkhead(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            return level1Position == MEnumLevel1.TWASHBHD && level2Position == MEnumLevel2.Undefined;
        }

        /// <summary>
        /// Like the other stool, bilge, side, tank and single-deck predicates below, this matches
        /// exactly one level-one value with no level-two member.
        /// </summary>
        public static bool IsLowerStoolTransverseBhd (MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            return level1Position == MEnumLevel1.LSTOOL_TBHD && level2Position == MEnumLevel2.Undefined;
        }

        public static bool IsUpperStoolTransverseBhd(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            return level1Position == MEnumLevel1.USTOOL_TBHD && level2Position == MEnumLevel2.Undefined;
        }

        public static bool IsLowerStoolLongitudinalBhd(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            return level1Position == MEnumLevel1.LSTOOL_LBHD && level2Position == MEnumLevel2.Undefined;
        }

        public static bool IsUpperStoolLongitudinalBhd(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            return level1Position == MEnumLevel1.USTOOL_LBHD && level2Position == MEnumLevel2.Undefined;
        }

        public static bool IsBilge(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            return level1Position == MEnumLevel1.BILGE && level2Position == MEnumLevel2.Undefined;
        }

        public static bool IsSide(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            return level1Position == MEnumLevel1.SIDE && level2Position == MEnumLevel2.Undefined;
        }

        public static bool IsSheerStrake(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            return level1Position == MEnumLevel1.SHEER && level2Position == MEnumLevel2.Undefined;
        }

        public static bool IsTopSideTankBottom(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            return level1Position == MEnumLevel1.TOPSIDE && level2Position == MEnumLevel2.Undefined;
        }

        public static bool IsHopperTankTop(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            return level1Position == MEnumLevel1.HOPPERTANKTOP && level2Position == MEnumLevel2.Undefined;
        }

        public static bool IsInnerSide(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            return level1Position == MEnumLevel1.INNERSIDE && level2Position == MEnumLevel2.Undefined;
        }

        public static bool IsStrengthDeck(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            return level1Position == MEnumLevel1.STRDECK && level2Position == MEnumLevel2.Undefined;
        }

        public static bool IsWeatherDeck(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            return level1Position == MEnumLevel1.WEATHERDECK && level2Position == MEnumLevel2.Undefined;
        }

        public static bool IsDeckBetweenHatches(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            return level1Position == MEnumLevel1.DECKHATCH && level2Position == MEnumLevel2.Undefined;
        }

        public static bool IsForcastleDeck(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            return level1Position == MEnumLevel1.FCLE_DECK && level2Position == MEnumLevel2.Undefined;

        }

        public static bool IsPoopDeck(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            return level1Position == MEnumLevel1.POOP_DECK && level2Position == MEnumLevel2.Undefined;

        }

        /// <summary>
        /// Each deck predicate it combines requires level two to be Undefined, so a girder or web
        /// frame on a deck returns false here. Those cases are handled by IsLongitudinalDeckGirder
        /// and IsTransverseWebFrameInDeck. The five deck kinds here match the switch lists in those
        /// two methods, so the three lists should be kept in step.
        /// </summary>
        public static bool IsDeck(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            return IsStrengthDeck(level1Position, level2Position)
                || IsWeatherDeck(level1Position, level2Position)
                || IsPoopDeck(level1Position, level2Position)
                || IsForcastleDeck(level1Position, level2Position)
                || IsDeckBetweenHatches(level1Position, level2Position);
        }

        /// <summary>
        /// Level two must be LGIRDER and level one must be one of the five deck kinds used by
        /// IsDeck. For example, (SIDE, LGIRDER) falls through the switch and returns false.
        /// </summary>
        public static bool IsLongitudinalDeckGirder(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            if (level2Position == MEnumLevel2.LGIRDER)
            {
                switch (level1Position)
                {
                    case MEnumLevel1.STRDECK:
                    case MEnumLevel1.WEATHERDECK:
                    case MEnumLevel1.POOP_DECK:
                    case MEnumLevel1.FCLE_DECK:
                    case MEnumLevel1.DECKHATCH:
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ignores level one, so a web frame in any zone returns true, deck web frames included. A
        /// TWEBFRAME value is not matched here.
        /// </summary>
        public static bool IsTransverseWebFrame(MEnumLevel1 level1Position, MEnumLevel2 level2Position) {
            return level2Position == MEnumLevel2.WEBFRAME;
        }

        /// <summary>
        /// Accepts both WEBFRAME and TWEBFRAME, but only on the five deck kinds. For example,
        /// (STRDECK, TWEBFRAME) is true here but false in IsTransverseWebFrame, and (SIDE,
        /// WEBFRAME) is false here but true there.
        /// </summary>
        public static bool IsTransverseWebFrameInDeck(MEnumLevel1 level1Position, MEnumLevel2 level2Position)
        {
            if (level2Position == MEnumLevel2.WEBFRAME
                || level2Position == MEnumLevel2.TWEBFRAME)
            {
                switch (level1Position)
                {
                    case MEnumLevel1.STRDECK:
                    case MEnumLevel1.WEATHERDECK:
                    case MEnumLevel1.POOP_DECK:
                    case MEnumLevel1.FCLE_DECK:
                    case MEnumLevel1.DECKHATCH:
                        return true;
                }
            }
            return false;
        }
        #endregion

        #endregion
    }
}
