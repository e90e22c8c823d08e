/*
 * Declares the applicable-rule settings of a ship's data as a single contract. It covers class
 * notations and their enums, a set of boolean ship-kind flags, the rule version, the grab value,
 * the torsional moment input and the steel coil load switch. Every member from AdditionalNotation
 * through SteelCoilLoadActive can be both read and set. Code holding only the interface can
 * therefore change any of them without knowing the implementing class.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    /// <summary>
    /// The applicable rules as the rule tabs, their commands and the vessel lists read and set them.
    /// </summary>
    public interface IApplicableRules
    {
        AdditionalNotation AdditionalNotation { get; set; }
        BulkClassNotation BulkCarrier { get; set; }
        DryCargoNotation DryCargo { get; set; }
        DryCargoStrengthNotation DryCargoStrength { get; set; }
        double Grab { get; set; }
        bool HasEmptyHolds { get; set; }
        bool HasLargeDeckOpenings { get; set; }
        bool IsCargoCraft { get; set; }
        bool IsChemicals { get; set; }
        bool IsCompressed { get; set; }
        bool IsContainerCarrier { get; set; }
        bool IsCrew { get; set; }
        bool IsDryCargo { get; set; }
        bool IsFishingVessels { get; set; }
        bool IsLiquefieds { get; set; }
        bool IsMotorYacht { get; set; }
        bool IsNavals { get; set; }
        bool IsNoNotation { get; set; }
        bool IsNonselfPropelled { get; set; }
        bool IsOffshoreShip { get; set; }
        bool IsOil { get; set; }
        bool IsOsv { get; set; }
        bool IsOsvStandby { get; set; }
        bool IsPassengerOrFerry { get; set; }
        bool IsPassengerOrFerryCraft { get; set; }
        bool IsPatrolCraft { get; set; }
        bool IsRoRos { get; set; }
        bool IsSailingYacht { get; set; }
        bool IsService { get; set; }
        bool IsSpecialVessels { get; set; }
        bool IsStandby { get; set; }
        bool IsUsingGasFuel { get; set; }
        bool IsYachts { get; set; }
        MaxStaticTorsionalMomentInputType MaxStaticTorsionalMomentInput { get; set; }
        NotationHSLC NotationHSLC { get; set; }
        NotationRUNAV NotationRUNAV { get; set; }
        NotationRUYACHT NotationRUYACHT { get; set; }
        int RuleVersion { get; set; }
        ShipTypeRv5 ShipTypeRv5 { get; set; }
        bool SteelCoilLoadActive { get; set; }
        /// <summary>
        /// CsisShipData, IsGalreTo, IsObbeBexOffshore, RuleCategory and Tanker have getters only.
        /// Code holding this interface can read them but cannot set them through it.
        /// </summary>
        CsisShipData CsisShipData { get; }
        bool IsGalreTo { get; }
        bool IsObbeBexOffshore { get; }
        RuleCategory RuleCategory { get; }
        TankerType Tanker { get; }
    }
}
