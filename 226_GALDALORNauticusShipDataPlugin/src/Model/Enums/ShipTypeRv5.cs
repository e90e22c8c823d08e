/*
 * Ship type choices, each with a human-readable Description attribute from System.ComponentModel.
 * Members without an explicit value take the previous value plus one. Because of this, the
 * explicit assignments below decide the integer behind every later member. Adding a member or
 * changing a value would renumber everything after it until the next explicit value.
 */
using System.ComponentModel;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model.Enums
{
  public enum ShipTypeRv5
  {
    [Description("No ship type notation")]Undefined,
    [Description("General dry cargo ship")]DryCargoShip,
    [Description("Multi-purpose dry cargo ship")]MPVShip,
    [Description("Bulk carrier")]BulkCarrier,
    [Description("Ore carrier")]OreCarrier,
    [Description("X carrier")]Xcarrier,
    [Description("Great lakes bulk carrier")]GreatLakesBulk,
    [Description("Container ship with IACS UR S11A")]ContainerShip,
    /// <summary>
    /// Set to 15, out of declaration order. It therefore shares no value with its neighbours,
    /// because the next line resets the counter.
    /// </summary>
    [Description("Container ship without IACS UR S11A")]ContainerShipWithoutS11A = 15,
    /// <summary>
    /// Resets the counter to 8, so ROROShip through TankerForOilProducts take 8 to 14 and fill the
    /// gap left after ContainerShip at 7.
    /// </summary>
    [Description("RO/RO ship")]ROROShip = 8,
    [Description("Car Carrier")]CarCarrier,
    [Description("Passenger ship")]PassengerShip,
    [Description("Ferry")]Ferry,
    [Description("Tanker for compressed natural gas")]CompressedGasTanker,
    [Description("Tanker for oil")]TankerForOil,
    [Description("Tanker for oil products")]TankerForOilProducts,
    /// <summary>
    /// Continues from 15 at 16, so TankerForChemicals becomes 17.
    /// </summary>
    [Description("Tanker for C")]TankerForC_ChemicalTankers = 16,
    [Description("Tanker for Chemicals")]TankerForChemicals,
    /// <summary>
    /// Jumps to 19, so no member has the value 18. TankerForC_GAS is 20, and the rest count up to
    /// Shuttletanker at 46.
    /// </summary>
    [Description("Tanker for liquefied gas")]TankerForLiquefiedGas = 19,
    [Description("Tanker for c")]TankerForC_GAS,
    [Description("Offshore service vessel")]OffshoreServiceVessel,
    [Description("Standby vessel")]StandbyVessel,
    [Description("Offshore service vessel & Standby vessel")]OffshoreService_Standby,
    [Description("Crane vessel")]CraneVessel,
    [Description("Cable laying vessel")]CableLayingVessel,
    [Description("Pipe laying vessel")]PipeLayingVessel,
    [Description("Semi-submersible heavy transport vessel")]SemiSubmersibleHeavyTransportVessel,
    [Description("Diving support vessel")]DivingSupportVessel,
    [Description("Seismic vessel")]SeismicVessel,
    [Description("Well stimulation vessel")]WellStimulationVessel,
    [Description("Fire Fighter")]FireFighter,
    [Description("Ice breaker")]IceBreaker,
    [Description("Tug")]Tug,
    [Description("Dredger")]Dredger,
    [Description("Pusher")]Pusher,
    [Description("Barge")]Barge,
    [Description("Pontoon")]Pontoon,
    [Description("Fishing vessel")]FishingVessel,
    [Description("Stern trawler")]SternTrawler,
    [Description("Naval")]Naval,
    [Description("Naval support")]NavalSupport,
    [Description("Landing craft")]LandingCraft,
    [Description("Yacht")]Yacht,
    [Description("Main production vessel")]MainProductionVessel,
    [Description("Other main production vessel")]OtherMainProductionVessel,
    [Description("Shuttle tanker")]Shuttletanker
  }
}
