/*
 * Declares the fixed choice lists the controllable pitch mechanism model works with, covering
 * components, crank pin position, ice class, materials, loading, notch kinds and propeller
 * arrangement. Most members carry a ParameterDescription attribute whose DisplayName holds the
 * text shown for them, while some members have none. In the solvers shown, IceClassEnum decides
 * whether the ice servo pressure is computed and committed. CrankPinPositionEnum decides which
 * servo side drops its rod bore from the piston area. PropellerTypeEnum selects the arrangement
 * string passed to the B-series thrust calculation.
 */
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    /// <summary>
    /// Members have no explicit values, so each gets its position from 0 in declared order.
    /// Inserting or reordering members changes which member a cast or stored integer maps to. The
    /// same holds for every enum in this file.
    /// </summary>
    public enum ComponentTypeEnum
    {
        [ParameterDescription(DisplayName = "Blade carrier bearing")] BladeCarrierBearing,
        [ParameterDescription(DisplayName = "Crank pin")] CrankPin,
        [ParameterDescription(DisplayName = "Retaining wall")] RetainingWall,
        [ParameterDescription(DisplayName = "Push-pull rod,notch")] PushPullRodNotch,
        [ParameterDescription(DisplayName = "Push-pull rod,weld")] PushPullRodWeld,
    }

    /// <summary>
    /// EstimateServoPressure reads this value. With NearLeadingEdge the forward rod bore is taken
    /// as zero in the forward piston area. With NearTrailingEdge the aft rod bore is taken as zero
    /// in the aft area instead.
    /// </summary>
    public enum CrankPinPositionEnum
    {
        [ParameterDescription(DisplayName = "Near leading edge")] NearLeadingEdge,
        [ParameterDescription(DisplayName = "Near trailing edge")] NearTrailingEdge    
    }

    /// <summary>
    /// EstimateServoPressure computes, commits and notifies the ice servo pressure for every member
    /// except NoIceClass and IceC. A member added here is therefore treated as an ice class there
    /// unless those checks are changed too.
    /// </summary>
    public enum IceClassEnum
    {
        [ParameterDescription(DisplayName = "No ice class")] NoIceClass,
        [ParameterDescription(DisplayName = "Ice C")] IceC,
        [ParameterDescription(DisplayName = "Ice 1C")] Ice1C,
        [ParameterDescription(DisplayName = "Ice 1B")] Ice1B,
        [ParameterDescription(DisplayName = "Ice 1A")] Ice1A,
        [ParameterDescription(DisplayName = "Ice 1A super")] Ice1ASuper,
        /// <summary>
        /// The PC members carry no ParameterDescription, unlike the members above them.
        /// </summary>
        PC7,
        PC6,
        PC5,
        PC4,
        PC3,
        PC2,
        PC1
    }

    /// <summary>
    /// The member names are words, while the display texts are the numbers 0.2, 0.5 and -0.2. The
    /// display text, not the name, carries the value that is shown.
    /// </summary>
    public enum IceLengthEnum
    {
        [ParameterDescription(DisplayName = "0.2")] Twenty,
        [ParameterDescription(DisplayName = "0.5")] Fifty,
        [ParameterDescription(DisplayName = "-0.2")] TwentyNegative
    }

    /// <summary>
    /// OtherMaterial here shares its name with members of the other material enums, but it is a
    /// distinct value of a distinct type.
    /// </summary>
    public enum MaterialOfBladeHubCylinderEnum
    {
        [ParameterDescription(DisplayName = "Mn-Bronze,CU1")] MnBronzeCu1,
        [ParameterDescription(DisplayName = "Mn-Ni-Bronze,CU2")] MnNiBronzeCu2,
        [ParameterDescription(DisplayName = "Ni-Al-Bronze,CU3")] NiAlBronzeCu3,
        [ParameterDescription(DisplayName = "Mn-Al-Bronze,Cu4")] MnAlBronzeCu4,
        [ParameterDescription(DisplayName = "12Cr1Ni Stainless steel")] StainlessSteel12Cr1Ni,
        [ParameterDescription(DisplayName = "13Cr4Ni Stainless steel")] StainlessSteel13Cr4Ni,
        [ParameterDescription(DisplayName = "13Cr6Ni Stainless steel")] StainlessSteel13Cr6Ni,
        [ParameterDescription(DisplayName = "16Cr5Ni Stainless steel")] StainlessSteel16Cr5Ni,
        [ParameterDescription(DisplayName = "19Cr11Ni Stainless steel")] StainlessSteel19Cr10Ni,
        [ParameterDescription(DisplayName = "Other material")] OtherMaterial
    }

    public enum MaterialOfPushPullRodEnum
    {
        [ParameterDescription(DisplayName = "Rolled steel")] RolledSteel,
        [ParameterDescription(DisplayName = "Forged steel")] ForgedSteel,
        [ParameterDescription(DisplayName = "Cast steel")] CastSteel,
        [ParameterDescription(DisplayName = "Bronze alloy")] BronzeAlloy,
        [ParameterDescription(DisplayName = "Nodular cast iron")] NodularCastIron,
        [ParameterDescription(DisplayName = "Other material")] OtherMaterial
    }
    /// <summary>
    /// This list matches MaterialOfPushPullRodEnum without RolledSteel, so equal names hold
    /// different integers in the two enums. For example, ForgedSteel is 1 there and 0 here.
    /// </summary>
    public enum MaterialOfRetainingWallCrankPinEnum
    {
        [ParameterDescription(DisplayName = "Forged steel")] ForgedSteel,
        [ParameterDescription(DisplayName = "Cast steel")] CastSteel,
        [ParameterDescription(DisplayName = "Bronze alloy")] BronzeAlloy,
        [ParameterDescription(DisplayName = "Nodular cast iron")] NodularCastIron,
        [ParameterDescription(DisplayName = "Other material")] OtherMaterial
    }

    /// <summary>
    /// Members are grouped by exposure. The first seven are not exposed to sea water and the last
    /// ten are, and each group ends with its own other-material member.
    /// </summary>
    public enum MaterialTypeFatigueEnum
    {
        [ParameterDescription(DisplayName = "Bronze alloy – not exposed to sea water")] BronzeAlloyNotExposedToSeaWater,
        [ParameterDescription(DisplayName = "Cast steel – not exposed to sea water")] CastSteelNotExposedToSeaWater,
        [ParameterDescription(DisplayName = "Forged steel – not exposed to sea water")] ForgedSteelNotExposedToSeaWater,
        [ParameterDescription(DisplayName = "Rolled steel – not exposed to sea water")] RolledSteelNotExposedToSeaWaterl,
        [ParameterDescription(DisplayName = "Noduler cast iron – not exposed to sea water")] NodularCastIronNotExposedToSeaWater,
        [ParameterDescription(DisplayName = "StainlessSteel – not exposed to sea water")] StainlessSteelNotExposedToSeaWater,
        [ParameterDescription(DisplayName = "Other material – not exposed to sea water")] OtherMaterialNotExposedToSeaWater,
        [ParameterDescription(DisplayName = "Mn-Bronze, CU1 – exposed to sea water")] MnBronzeCu1ExposedToSeaWater,
        [ParameterDescription(DisplayName = "Mn-Ni-Bronze, CU2 – exposed to sea water")] MnNiBronzeCu2ExposedToSeaWater,
        [ParameterDescription(DisplayName = "Ni-Al-Bronze, CU3 – exposed to sea water")] NiAlBronzeCu3ExposedToSeaWater,
        [ParameterDescription(DisplayName = "Mn-Al-Bronze, CU4 – exposed to sea water")] MnAlBronzeCu4ExposedToSeaWater,
        [ParameterDescription(DisplayName = "12Cr1Ni Stainless Steel – exposed to sea water")] StainlessSteel12Cr1NiExposedToSeaWater,
        [ParameterDescription(DisplayName = "13Cr4Ni Stainless Steel – exposed to sea water")] StainlessSteel13Cr4NiExposedToSeaWater,
        [ParameterDescription(DisplayName = "13Cr6Ni Stainless Steel – exposed to sea water")] StainlessSteel13Cr6NiExposedToSeaWater,
        [ParameterDescription(DisplayName = "16Cr5Ni Stainless Steel – exposed to sea water")] StainlessSteel16Cr5NiExposedToSeaWater,
        [ParameterDescription(DisplayName = "19Cr10Ni Stainless Steel – exposed to sea water")] StainlessSteel19Cr10NiExposedToSeaWater,
        [ParameterDescription(DisplayName = "Other material – exposed to sea water")] OtherMaterialExposedToSeaWater,
    }

    /// <summary>
    /// Three loading cases for the push-pull rod, valued 0 to 2 in declared order, so NeverTension
    /// is 2.
    /// </summary>
    public enum NormalLoadingOfPushPullRodEnum
    {
        [ParameterDescription(DisplayName = "Tension force in ahead")] TensionForceInAheadCondition,
        [ParameterDescription(DisplayName = "Compression force in ahead")] CompressionForceInAheadCondition,
        [ParameterDescription(DisplayName = "Never tension")] NeverTension,
    }

    public enum NotchLocationBladeCarrierEnum
    {
        [ParameterDescription(DisplayName = "Inside sealing")] InsideSealing,
        [ParameterDescription(DisplayName = "Outside sealing")] OutsideSealing
    }

    /// <summary>
    /// Rod and Sleeve have no ParameterDescription, as is also the case for NotchTypeForFatigueEnum
    /// below.
    /// </summary>
    public enum NotchLocationPushPullRodEnum
    {
        Rod,
        Sleeve
    }

    public enum NotchTypeForFatigueEnum
    {
        Fillet,
        OringGroove
    }

    public enum NotchTypeForGeometricalStressEnum
    {
        [ParameterDescription(DisplayName = "U-shaped notch")] UshapedNotch,
        [ParameterDescription(DisplayName = "Shoulder fillet")] ShoulderFillet,
        [ParameterDescription(DisplayName = "Other")] Other
    }

    /// <summary>
    /// Propulsion has no ParameterDescription, while the two thruster members do.
    /// </summary>
    public enum PropellerApplicationEnum
    {
        Propulsion,
        [ParameterDescription(DisplayName = "Auxiliary thruster")] AuxiliaryThruster,
        [ParameterDescription(DisplayName = "Other thruster")] OtherThruster
    }
    public enum PropellerLocationEnum
    {
        [ParameterDescription(DisplayName = "Centre")] Centre,
        [ParameterDescription(DisplayName = "Wing")] Wing,
        [ParameterDescription(DisplayName = "Pulling propeller")] Pulling,
        [ParameterDescription(DisplayName = "Bow mounted propeller")] BowMounted,
        [ParameterDescription(DisplayName = "Stern first operation (DAV)")] SternFirstOperationDAV,
    }
    /// <summary>
    /// Normal has no ParameterDescription, while the other operation modes do.
    /// </summary>
    public enum PropellerOperationEnum
    {
        Normal,
        [ParameterDescription(DisplayName = "Frequent start ups")] FrequentStartUps,
        [ParameterDescription(DisplayName = "Long voyages")] LongVoyages,
        [ParameterDescription(DisplayName = "DYNPOS")] Dynpos,
        [ParameterDescription(DisplayName = "Used as load control system of prime mover")] UsedAsLoadControlSystemOfPrimemover
    }

    /// <summary>
    /// EstimateTho maps Open to the string "open" and any other member, here Ducted, to "ducted"
    /// for the B-series calculation.
    /// </summary>
    public enum PropellerTypeEnum
    {
        Ducted,
        Open
    }
    /// <summary>
    /// Neither member carries a ParameterDescription.
    /// </summary>
    public enum PropulsionTypeEnum
    {
        Fixed,
        Azimuthing
    }
}
