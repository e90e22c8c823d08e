// Stand-in for OBBEBEX.ShipRules.PanelCalcComponent (the maker's panel calculation rule library, which no
// part holds): the classification of structure positions the prescriptive model asks it, by the level 1
// (structure) and level 2 (member) positions of the hull cross-section.
using System;
using System.Linq;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;

namespace OBBEBEX.ShipRules.PanelCalcComponent
{
    public static class PcUtils
    {
        private static bool In(MEnumLevel1 level1, params MEnumLevel1[] positions) => positions.Contains(level1);

        private static bool In(MEnumLevel2 level2, params MEnumLevel2[] positions) => positions.Contains(level2);

        /// <summary>Plating of a structure: no member position below it.</summary>
        private static bool IsPlating(MEnumLevel2 level2) => level2 == MEnumLevel2.Undefined;

        private static readonly MEnumLevel1[] BottomPositions = { MEnumLevel1.GBOTTOM, MEnumLevel1.SBOTTOM, MEnumLevel1.DBOTTOM };

        private static readonly MEnumLevel1[] TransversePositions =
        {
            MEnumLevel1.TRANSVBHD, MEnumLevel1.TWASHBHD, MEnumLevel1.LSTOOL_TBHD, MEnumLevel1.USTOOL_TBHD, MEnumLevel1.LSTOOLTOP_TBHD,
            MEnumLevel1.USTOOLBOT_TBHD, MEnumLevel1.HOUSE_FRONT, MEnumLevel1.HOUSE_AFT, MEnumLevel1.SUPER_FRONT, MEnumLevel1.SUPER_AFT,
            MEnumLevel1.HENDCOAMING, MEnumLevel1.TRANSOM
        };

        private static readonly MEnumLevel2[] TransverseMembers =
            { MEnumLevel2.TGIRDER, MEnumLevel2.WEBFRAME, MEnumLevel2.TWEBFRAME, MEnumLevel2.FLOOR, MEnumLevel2.CROSSTIE };

        private static readonly MEnumLevel1[] ExposedDecks =
        {
            MEnumLevel1.STRDECK, MEnumLevel1.WEATHERDECK, MEnumLevel1.DECKHATCH, MEnumLevel1.FCLE_DECK, MEnumLevel1.POOP_DECK,
            MEnumLevel1.SUPER_TOP, MEnumLevel1.HOUSE_TOP, MEnumLevel1.TRUNKDECK
        };

        private static readonly MEnumLevel1[] InternalDecks =
        {
            MEnumLevel1.TWEENDECK, MEnumLevel1.CARGODECK, MEnumLevel1.INNERDECK, MEnumLevel1.ACCOM_DECK, MEnumLevel1.PLATFORM_ENG,
            MEnumLevel1.PLATFORM, MEnumLevel1.STRINGER_DECK, MEnumLevel1.SUPER_DECK, MEnumLevel1.HOUSE_DECK
        };

        /// <summary>
        /// A member running along the ship: neither on a transverse structure (bulkheads, stools,
        /// superstructure and deckhouse ends, transom) nor a transverse member (transverse girders,
        /// web frames, floors, cross ties).
        /// </summary>
        public static bool IsLongitudinalMember(MEnumLevel1 level1, MEnumLevel2 level2) =>
            !In(level1, TransversePositions) && !In(level2, TransverseMembers);

        public static bool IsPrimarySupportMember(MEnumLevel1 level1, MEnumLevel2 level2) =>
            In(level2, MEnumLevel2.LGIRDER, MEnumLevel2.TGIRDER, MEnumLevel2.VGIRDER, MEnumLevel2.WEBFRAME, MEnumLevel2.TWEBFRAME,
                MEnumLevel2.LWEBFRAME, MEnumLevel2.STRINGER, MEnumLevel2.FLOOR, MEnumLevel2.CROSSTIE, MEnumLevel2.GIRDERFLG);

        public static bool IsGirderFlange(MEnumLevel2 level2) => level2 == MEnumLevel2.GIRDERFLG;

        public static bool IsTransverseWebFrame(MEnumLevel2 level2) => In(level2, MEnumLevel2.WEBFRAME, MEnumLevel2.TWEBFRAME);

        public static bool IsBottomFloor(MEnumLevel2 level2) => level2 == MEnumLevel2.FLOOR;

        public static bool IsDoubleBottomGirder(MEnumLevel1 level1, MEnumLevel2 level2) =>
            level1 == MEnumLevel1.DBOTTOM && level2 == MEnumLevel2.LGIRDER;

        /// <summary>A longitudinal girder of any bottom (the centreline girder of a double bottom is told apart by its callers).</summary>
        public static bool IsOtherBottomGirder(MEnumLevel1 level1, MEnumLevel2 level2) =>
            In(level1, BottomPositions) && level2 == MEnumLevel2.LGIRDER;

        public static bool IsSideStringer(MEnumLevel1 level1, MEnumLevel2 level2) =>
            In(level1, MEnumLevel1.SIDE, MEnumLevel1.INNERSIDE) && level2 == MEnumLevel2.STRINGER;

        public static bool IsStringerOnTransverseBulkhead(MEnumLevel1 level1, MEnumLevel2 level2) =>
            In(level1, MEnumLevel1.TRANSVBHD, MEnumLevel1.TWASHBHD) && level2 == MEnumLevel2.STRINGER;

        public static bool IsBottom(MEnumLevel1 level1, MEnumLevel2 level2) => In(level1, BottomPositions) && IsPlating(level2);
        public static bool IsBilge(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.BILGE && IsPlating(level2);
        public static bool IsSide(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.SIDE && IsPlating(level2);
        public static bool IsSheerStrake(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.SHEER && IsPlating(level2);
        public static bool IsInnerBottom(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.INNERBOTT && IsPlating(level2);
        public static bool IsHopperTankTop(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.HOPPERTANKTOP && IsPlating(level2);
        public static bool IsInnerSide(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.INNERSIDE && IsPlating(level2);
        public static bool IsTopSideTankBottom(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.TOPSIDE && IsPlating(level2);
        public static bool IsTransom(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.TRANSOM && IsPlating(level2);

        public static bool IsLongitudinalBulkhead(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.LONGBHD && IsPlating(level2);
        public static bool IsLongitudinalWashBulkhead(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.LWASHBHD && IsPlating(level2);
        public static bool IsTransverseBulkhead(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.TRANSVBHD && IsPlating(level2);
        public static bool IsTransverseWashBulkhead(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.TWASHBHD && IsPlating(level2);
        public static bool IsLowerStoolTransverseBhd(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.LSTOOL_TBHD && IsPlating(level2);
        public static bool IsUpperStoolTransverseBhd(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.USTOOL_TBHD && IsPlating(level2);
        public static bool IsLowerStoolLongitudinalBhd(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.LSTOOL_LBHD && IsPlating(level2);
        public static bool IsUpperStoolLongitudinalBhd(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.USTOOL_LBHD && IsPlating(level2);
        public static bool IsLowerStoolTopTransverseBhd(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.LSTOOLTOP_TBHD && IsPlating(level2);
        public static bool IsLowerStoolTopLongitudinalBhd(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.LSTOOLTOP_LBHD && IsPlating(level2);
        public static bool IsUpperStoolBottomTransverseBhd(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.USTOOLBOT_TBHD && IsPlating(level2);
        public static bool IsUpperStoolBottomLongitudinalBhd(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.USTOOLBOT_LBHD && IsPlating(level2);

        public static bool IsSuperstructureSide(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.SUPER_SIDE && IsPlating(level2);
        public static bool IsSuperstructureDeck(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.SUPER_DECK && IsPlating(level2);
        public static bool IsSuperstructureTop(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.SUPER_TOP && IsPlating(level2);
        public static bool IsSuperstructureEndBulkhead(MEnumLevel1 level1, MEnumLevel2 level2) => In(level1, MEnumLevel1.SUPER_FRONT, MEnumLevel1.SUPER_AFT) && IsPlating(level2);
        public static bool IsDeckhouseSide(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.HOUSE_SIDE && IsPlating(level2);
        public static bool IsDeckhouseDeck(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.HOUSE_DECK && IsPlating(level2);
        public static bool IsDeckhouseTop(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.HOUSE_TOP && IsPlating(level2);
        public static bool IsDeckhouseEndBulkhead(MEnumLevel1 level1, MEnumLevel2 level2) => In(level1, MEnumLevel1.HOUSE_FRONT, MEnumLevel1.HOUSE_AFT) && IsPlating(level2);

        public static bool IsSuperstructureOrDeckhouse(MEnumLevel1 level1, MEnumLevel2 level2 = MEnumLevel2.Undefined) =>
            In(level1, MEnumLevel1.SUPER_FRONT, MEnumLevel1.SUPER_SIDE, MEnumLevel1.SUPER_AFT, MEnumLevel1.SUPER_DECK, MEnumLevel1.SUPER_TOP,
                MEnumLevel1.HOUSE_FRONT, MEnumLevel1.HOUSE_SIDE, MEnumLevel1.HOUSE_AFT, MEnumLevel1.HOUSE_DECK, MEnumLevel1.HOUSE_TOP);

        public static bool IsStrengthDeck(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.STRDECK && IsPlating(level2);
        public static bool IsWeatherDeck(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.WEATHERDECK && IsPlating(level2);
        public static bool IsDeckBetweenHatches(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.DECKHATCH && IsPlating(level2);
        public static bool IsForcastleDeck(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.FCLE_DECK && IsPlating(level2);
        public static bool IsPoopDeck(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.POOP_DECK && IsPlating(level2);
        public static bool IsTweenDeck(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.TWEENDECK && IsPlating(level2);
        public static bool IsInnerDeck(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.INNERDECK && IsPlating(level2);
        public static bool IsAccommodationDeck(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.ACCOM_DECK && IsPlating(level2);
        public static bool IsDeckForCargo(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.CARGODECK && IsPlating(level2);
        public static bool IsPlattformDeck(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.PLATFORM && IsPlating(level2);
        public static bool IsPlattformDeckInEngineRoom(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.PLATFORM_ENG && IsPlating(level2);
        public static bool IsPlattformDeckInMachinerySpaces(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.PLATFORM_ENG && IsPlating(level2);
        public static bool IsWetDeck(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.WETDECK && IsPlating(level2);
        public static bool IsTrunkDeckHSLC(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.TRUNKDECK && IsPlating(level2);
        public static bool IsTrunkDeckRUNAV(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.TRUNKDECK && IsPlating(level2);
        public static bool IsStringerDeckHSLC(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.STRINGER_DECK && IsPlating(level2);
        public static bool IsStringerDeckRUNAV(MEnumLevel1 level1, MEnumLevel2 level2) => level1 == MEnumLevel1.STRINGER_DECK && IsPlating(level2);

        /// <summary>Decks open to the weather: strength and weather decks, decks between hatches, forecastle, poop, trunk, superstructure and deckhouse tops.</summary>
        public static bool IsExposedDeck(MEnumLevel1 level1, MEnumLevel2 level2 = MEnumLevel2.Undefined) => In(level1, ExposedDecks) && IsPlating(level2);

        /// <summary>Decks inside the hull or superstructure: tween, cargo, inner, accommodation, platform, stringer, superstructure and deckhouse decks.</summary>
        public static bool IsInternalDeck(MEnumLevel1 level1, MEnumLevel2 level2) => In(level1, InternalDecks) && IsPlating(level2);

        /// <summary>The upper surface of a watertight internal deck: an internal deck plating, or any member lying flat (isHorizontal).</summary>
        public static bool IsUpperSurfaceOfInternalDeck(bool isWatertight, MEnumLevel1 level1, MEnumLevel2 level2, bool isHorizontal) =>
            isWatertight && (isHorizontal || IsInternalDeck(level1, level2));

        public static bool IsDeck(MEnumLevel1 level1, MEnumLevel2 level2) =>
            (In(level1, ExposedDecks) || In(level1, InternalDecks) || level1 == MEnumLevel1.WETDECK) && IsPlating(level2);

        /// <summary>A transverse boundary (bulkhead, web frame or floor on a compartment boundary) of a water ballast tank.</summary>
        public static bool IsTransverseBoundaryOfWBTank(bool isTransverseBulkhead, bool isTransverseWebFrame, bool isBottomFloor,
            bool isCompartmentBoundary, CompAndLoadsDS.CCompartment current, CompAndLoadsDS.CCompartment adjacent) =>
            isCompartmentBoundary && (isTransverseBulkhead || isTransverseWebFrame || isBottomFloor) &&
            (PcCompartmentHelper.IsBallastTank(current) || PcCompartmentHelper.IsBallastTank(adjacent));

        /// <summary>The stiffener geometry of a profile library profile type code.</summary>
        public static StiffenerTypeEnum GetStiffenerType(int profileType)
        {
            if (profileType == 10)
                return StiffenerTypeEnum.FlatBar;
            if ((profileType >= 20 && profileType < 30) || profileType == 121 || profileType == 122)
                return StiffenerTypeEnum.Bulb;
            if ((profileType >= 30 && profileType < 40) || profileType == 134 || profileType == 137 || profileType == 231)
                return StiffenerTypeEnum.RolledAngles;
            if ((profileType >= 40 && profileType < 50) || profileType == 143 || (profileType >= 241 && profileType <= 248) || profileType == 1001)
                return StiffenerTypeEnum.TBar;
            if (profileType == 1022 || profileType == 1023 || profileType == 1024 || profileType == 1080)
                return StiffenerTypeEnum.UProfile;
            return StiffenerTypeEnum.Undefined;
        }

        /// <summary>
        /// The steel grade name of a material: mild steel up to a yield stress of 235 N/mm2, else
        /// high tensile steel named by its yield stress (AH32 for 315, AH36 for 355, AH40 for 390,
        /// AH47 for 460); stainless and clad steel keep their name.
        /// </summary>
        public static string SteelGrade(MEnumSteelType steelType, double sigmaF)
        {
            if (steelType == MEnumSteelType.STAINLESS)
                return "Stainless";
            if (steelType == MEnumSteelType.CLADSTEEL)
                return "Clad steel";
            if (sigmaF <= 235.0 + 1e-6)
                return "NV-NS";
            if (sigmaF <= 315.0 + 1e-6)
                return "NV-32";
            if (sigmaF <= 355.0 + 1e-6)
                return "NV-36";
            if (sigmaF <= 390.0 + 1e-6)
                return "NV-40";
            return "NV-47";
        }

        /// <summary>The compartment kinds that hold liquid (tanks).</summary>
        public static CSRCompartmentTypeEnum[] GetTankCompartmentTypes() => PcCompartmentHelper.TankTypes.ToArray();

        /// <summary>
        /// Whether x (m from the aft perpendicular) lies between the aft end of the aftmost and the
        /// forward end of the foremost cargo hold or tank of the ship.
        /// </summary>
        public static bool IsInCargoRegion(Ship ship, double xPos)
        {
            var compartments = ship?.CsisShip?.CompAndLoads?.DataSet?.CCompartmentTable;
            if (compartments == null)
                return false;
            double aft = double.MaxValue, fwd = double.MinValue;
            foreach (CompAndLoadsDS.CCompartment comp in compartments)
            {
                if (comp.RowState == System.Data.DataRowState.Deleted || !PcCompartmentHelper.IsCargoSpace(comp))
                    continue;
                double xmin = 0, ymin = 0, zmin = 0, xmax = 0, ymax = 0, zmax = 0;
                CompartmentsDSF.GetCSISCompartmentBoundingBox(comp, ref xmin, ref ymin, ref zmin, ref xmax, ref ymax, ref zmax);
                aft = Math.Min(aft, xmin);
                fwd = Math.Max(fwd, xmax);
            }
            return xPos >= aft && xPos <= fwd;
        }
    }
}
