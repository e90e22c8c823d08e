/*
 * Resets an ApplicableRules object to default selections taken from option lists the caller passes
 * in, with one block per vessel category flag. Each block reads the object's current ShipTypeRv5
 * or notation and replaces it with an entry picked by position from the matching list, so each
 * list must arrive in the order its switch cases assume. The blocks run in a fixed sequence and do
 * not exclude each other. When several category flags are true, later blocks overwrite the
 * ShipTypeRv5 or AdditionalNotation that earlier ones set. An exception stops the remaining blocks
 * and is written to the console and swallowed, so any changes already made stay in place.
 */
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules
{
    /// <summary>
    /// Holds only the static Handle method and has no fields, so all state lives in the rule object
    /// passed in.
    /// </summary>
    public class HandleVesselSelection
    {
        /// <summary>
        /// 处理RV5 新增类型选择的默认显示
        /// </summary>
        public static void Handle(Model.ApplicableRules rv5Rule, IEnumerable<KeyValuePair<AdditionalNotation, string>> additionalNotationList, IEnumerable<KeyValuePair<ShipTypeRv5, string>> roRoList, IEnumerable<KeyValuePair<ShipTypeRv5, string>> containerList, IEnumerable<KeyValuePair<ShipTypeRv5, string>> chemicalList, IEnumerable<KeyValuePair<ShipTypeRv5, string>> liquefiedList, IEnumerable<KeyValuePair<ShipTypeRv5, string>> compressedList, IEnumerable<KeyValuePair<ShipTypeRv5, string>> passengerList, IEnumerable<KeyValuePair<ShipTypeRv5, string>> nonSelfList, IEnumerable<KeyValuePair<ShipTypeRv5, string>> fishList, IEnumerable<KeyValuePair<ShipTypeRv5, string>> yachtList, IEnumerable<KeyValuePair<ShipTypeRv5, string>> navalList, IEnumerable<KeyValuePair<ShipTypeRv5, string>> specialList, IEnumerable<KeyValuePair<ShipTypeRv5, string>> oilList, IEnumerable<KeyValuePair<AdditionalNotation, string>> offshoreList, IEnumerable<KeyValuePair<AdditionalNotation, string>> standbyList, IEnumerable<KeyValuePair<AdditionalNotation, string>> liquefiedAdditionalList)
        {
            // One try covers every block. A short list, an empty compressedList or a null argument
            // therefore stops all later categories, not just the one that failed.
            try
            {
                #region Dry Cargo
                if (rv5Rule.IsDryCargo)
                {
                    // If a notation is already set, the offshore and standby notations are cleared
                    // along with it. If it is None, those two keep their current values.
                    if (rv5Rule.AdditionalNotation != AdditionalNotation.None)
                    {
                        rv5Rule.AdditionalNotation = rv5Rule.OffshoreNotation = rv5Rule.StandbyNotation = AdditionalNotation.None;
                    }
                    // AdditionalNotation is then replaced by the first key of
                    // additionalNotationList in every case, so the clearing above only lasts for
                    // OffshoreNotation and StandbyNotation. FirstOrDefault gives the enum's
                    // default value for an empty list instead of throwing. This runs before the
                    // offshore and standby blocks, which test AdditionalNotation, so the value
                    // chosen here feeds their conditions.
                    rv5Rule.AdditionalNotation = additionalNotationList.Select(x => x.Key).FirstOrDefault();
                }
                #endregion

                #region Container Carrier
                if (rv5Rule.IsContainerCarrier)
                {
                    // ContainerShipWithoutS11A maps to the second list entry. ContainerShip and
                    // any other current type map to the first.
                    switch (rv5Rule.ShipTypeRv5)
                    {
                        case ShipTypeRv5.ContainerShip:
                            rv5Rule.ShipTypeRv5 = containerList.ElementAt(0).Key;
                            break;

                        case ShipTypeRv5.ContainerShipWithoutS11A:
                            rv5Rule.ShipTypeRv5 = containerList.ElementAt(1).Key;
                            break;

                        default:
                            rv5Rule.ShipTypeRv5 = containerList.ElementAt(0).Key;
                            break;
                    }
                }
                #endregion

                #region Pressurised tanks for compressed gas
                if (rv5Rule.IsCompressed)
                {
                    // First throws on an empty compressedList, unlike the FirstOrDefault used for
                    // notations. That exception goes to the catch and skips every block after this
                    // one.
                    rv5Rule.ShipTypeRv5 = compressedList.Select(x => x.Key).First();
                }
                #endregion

                #region OffShore Support
                // For an offshore support vessel, the offshore notation gets the default unless
                // AdditionalNotation already holds Plus, Plus_S or Plus_None.
                if (rv5Rule.IsOsv && rv5Rule.AdditionalNotation != AdditionalNotation.Plus && rv5Rule.AdditionalNotation != AdditionalNotation.Plus_S && rv5Rule.AdditionalNotation != AdditionalNotation.Plus_None)
                {
                    rv5Rule.OffshoreNotation = offshoreList.Select(x => x.Key).FirstOrDefault();
                }

                if (rv5Rule.IsOsv == false)
                {
                    // For a vessel not flagged as offshore, the same default is applied when
                    // AdditionalNotation is Plus, Plus_S, Plus_None or None_S, or when
                    // OffshoreNotation is already Plus. Otherwise OffshoreNotation keeps its
                    // value.
                    if (rv5Rule.AdditionalNotation == AdditionalNotation.Plus || rv5Rule.AdditionalNotation == AdditionalNotation.Plus_S
                        || rv5Rule.AdditionalNotation == AdditionalNotation.Plus_None || rv5Rule.AdditionalNotation == AdditionalNotation.None_S || rv5Rule.OffshoreNotation == AdditionalNotation.Plus)
                    {
                        rv5Rule.OffshoreNotation = offshoreList.Select(x => x.Key).FirstOrDefault();
                    }
                }
                #endregion

                #region Standby vessels
                // Follows the offshore logic with the S values. A standby vessel gets the default
                // standby notation unless AdditionalNotation is S, Plus_S or None_S.
                if (rv5Rule.IsStandby && rv5Rule.AdditionalNotation != AdditionalNotation.S && rv5Rule.AdditionalNotation != AdditionalNotation.Plus_S && rv5Rule.AdditionalNotation != AdditionalNotation.None_S)
                {
                    rv5Rule.StandbyNotation = standbyList.Select(x => x.Key).FirstOrDefault();
                }

                if (rv5Rule.IsStandby == false)
                {
                    // For a vessel not flagged as standby, the default is applied when
                    // AdditionalNotation is S, Plus_S, None_S or Plus_None, or when
                    // StandbyNotation is already S.
                    if (rv5Rule.AdditionalNotation == AdditionalNotation.S || rv5Rule.AdditionalNotation == AdditionalNotation.Plus_S
                        || rv5Rule.AdditionalNotation == AdditionalNotation.None_S || rv5Rule.AdditionalNotation == AdditionalNotation.Plus_None || rv5Rule.StandbyNotation == AdditionalNotation.S)
                    {
                        rv5Rule.StandbyNotation = standbyList.Select(x => x.Key).FirstOrDefault();
                    }
                }
                #endregion

                #region Oil
                if (rv5Rule.IsOil)
                {
                    // TankerForOilProducts maps to index 1. TankerForOil and every other type map
                    // to index 0. This block runs after the container and compressed blocks, so
                    // with combined flags it replaces the type they chose.
                    switch (rv5Rule.ShipTypeRv5)
                    {
                        case ShipTypeRv5.TankerForOil:
                            rv5Rule.ShipTypeRv5 = oilList.ElementAt(0).Key;
                            break;
                        case ShipTypeRv5.TankerForOilProducts:
                            rv5Rule.ShipTypeRv5 = oilList.ElementAt(1).Key;
                            break;
                        default:
                            rv5Rule.ShipTypeRv5 = oilList.ElementAt(0).Key;
                            break;
                    }
                }
                #endregion

                #region Ro Ro
                if (rv5Rule.IsRoRos)
                {
                    // CarCarrier maps to the second roRo entry. ROROShip and any other type map to
                    // the first.
                    switch (rv5Rule.ShipTypeRv5)
                    {
                        case ShipTypeRv5.ROROShip:
                            rv5Rule.ShipTypeRv5 = roRoList.ElementAt(0).Key;
                            break;
                        case ShipTypeRv5.CarCarrier:
                            rv5Rule.ShipTypeRv5 = roRoList.ElementAt(1).Key;
                            break;
                        default:
                            rv5Rule.ShipTypeRv5 = roRoList.ElementAt(0).Key;
                            break;
                    }
                }
                #endregion

                #region  Non-self-propelled
                if (rv5Rule.IsNonselfPropelled)
                {
                    // Pontoon maps to the second entry. Barge and anything else map to the first.
                    switch (rv5Rule.ShipTypeRv5)
                    {
                        case ShipTypeRv5.Barge:
                            rv5Rule.ShipTypeRv5 = nonSelfList.ElementAt(0).Key;
                            break;

                        case ShipTypeRv5.Pontoon:
                            rv5Rule.ShipTypeRv5 = nonSelfList.ElementAt(1).Key;
                            break;

                        default:
                            rv5Rule.ShipTypeRv5 = nonSelfList.ElementAt(0).Key;
                            break;
                    }
                }
                #endregion

                #region Passenger ship and ferries
                if (rv5Rule.IsPassengerOrFerry)
                {
                    // Ferry maps to the second entry. PassengerShip and any other type map to the
                    // first.
                    switch (rv5Rule.ShipTypeRv5)
                    {
                        case ShipTypeRv5.PassengerShip:
                            rv5Rule.ShipTypeRv5 = passengerList.ElementAt(0).Key;
                            break;

                        case ShipTypeRv5.Ferry:
                            rv5Rule.ShipTypeRv5 = passengerList.ElementAt(1).Key;
                            break;

                        default:
                            rv5Rule.ShipTypeRv5 = passengerList.ElementAt(0).Key;
                            break;
                    }
                }
                #endregion

                #region Chemicals
                if (rv5Rule.IsChemicals)
                {
                    // TankerForChemicals maps to the second entry. TankerForC_ChemicalTankers and
                    // other types map to the first.
                    switch (rv5Rule.ShipTypeRv5)
                    {
                        case ShipTypeRv5.TankerForC_ChemicalTankers:
                            rv5Rule.ShipTypeRv5 = chemicalList.ElementAt(0).Key;
                            break;

                        case ShipTypeRv5.TankerForChemicals:
                            rv5Rule.ShipTypeRv5 = chemicalList.ElementAt(1).Key;
                            break;

                        default:
                            rv5Rule.ShipTypeRv5 = chemicalList.ElementAt(0).Key;
                            break;
                    }
                }
                #endregion

                #region Liquefieds
                if (rv5Rule.IsLiquefieds)
                {
                    // TankerForC_GAS maps to the second entry. TankerForLiquefiedGas and other
                    // types map to the first.
                    switch (rv5Rule.ShipTypeRv5)
                    {
                        case ShipTypeRv5.TankerForLiquefiedGas:
                            rv5Rule.ShipTypeRv5 = liquefiedList.ElementAt(0).Key;
                            break;

                        case ShipTypeRv5.TankerForC_GAS:
                            rv5Rule.ShipTypeRv5 = liquefiedList.ElementAt(1).Key;
                            break;

                        default:
                            rv5Rule.ShipTypeRv5 = liquefiedList.ElementAt(0).Key;
                            break;
                    }
                    // This overwrites AdditionalNotation after the offshore and standby blocks
                    // have already tested it. Those blocks saw the earlier value, not the one set
                    // here.
                    rv5Rule.AdditionalNotation = liquefiedAdditionalList.Select(x => x.Key).FirstOrDefault();
                }

                #endregion

                #region Fishing Vessels
                if (rv5Rule.IsFishingVessels)
                {
                    // SternTrawler maps to the second entry. FishingVessel and other types map to
                    // the first.
                    switch (rv5Rule.ShipTypeRv5)
                    {
                        case ShipTypeRv5.FishingVessel:
                            rv5Rule.ShipTypeRv5 = fishList.ElementAt(0).Key;
                            break;

                        case ShipTypeRv5.SternTrawler:
                            rv5Rule.ShipTypeRv5 = fishList.ElementAt(1).Key;
                            break;

                        default:
                            rv5Rule.ShipTypeRv5 = fishList.ElementAt(0).Key;
                            break;
                    }
                }
                #endregion

                #region Navals
                if (rv5Rule.IsNavals)
                {
                    // Three positions are used: Naval or an unknown type gives 0, NavalSupport
                    // gives 1, LandingCraft gives 2.
                    switch (rv5Rule.ShipTypeRv5)
                    {
                        case ShipTypeRv5.Naval:
                            rv5Rule.ShipTypeRv5 = navalList.ElementAt(0).Key;
                            break;

                        case ShipTypeRv5.NavalSupport:
                            rv5Rule.ShipTypeRv5 = navalList.ElementAt(1).Key;
                            break;

                        case ShipTypeRv5.LandingCraft:
                            rv5Rule.ShipTypeRv5 = navalList.ElementAt(2).Key;
                            break;
                        default:
                            rv5Rule.ShipTypeRv5 = navalList.ElementAt(0).Key;
                            break;
                    }
                }
                #endregion

                #region Yachts
                if (rv5Rule.IsYachts)
                {
                    // Both branches assign yachtList's first entry, so the result does not depend
                    // on the current type.
                    if (ShipTypeRv5.Yacht == rv5Rule.ShipTypeRv5)
                    {
                        rv5Rule.ShipTypeRv5 = yachtList.ElementAt(0).Key;
                    }
                    else
                    {
                        rv5Rule.ShipTypeRv5 = yachtList.ElementAt(0).Key;
                    }
                }
                #endregion

                #region Special Vessels
                if (rv5Rule.IsSpecialVessels)
                {
                    // Each listed type maps to its own position from 0 to 11. For example, Tug
                    // gives 9 and Pusher gives 11, while CraneVessel and any unlisted type give 0.
                    // This is the last block, so with combined flags its choice of ShipTypeRv5 is
                    // the one that remains.
                    switch (rv5Rule.ShipTypeRv5)
                    {
                        case ShipTypeRv5.CraneVessel:
                            rv5Rule.ShipTypeRv5 = specialList.ElementAt(0).Key;
                            break;

                        case ShipTypeRv5.CableLayingVessel:
                            rv5Rule.ShipTypeRv5 = specialList.ElementAt(1).Key;
                            break;

                        case ShipTypeRv5.PipeLayingVessel:
                            rv5Rule.ShipTypeRv5 = specialList.ElementAt(2).Key;
                            break;

                        case ShipTypeRv5.SemiSubmersibleHeavyTransportVessel:
                            rv5Rule.ShipTypeRv5 = specialList.ElementAt(3).Key;
                            break;

                        case ShipTypeRv5.DivingSupportVessel:
                            rv5Rule.ShipTypeRv5 = specialList.ElementAt(4).Key;
                            break;

                        case ShipTypeRv5.SeismicVessel:
                            rv5Rule.ShipTypeRv5 = specialList.ElementAt(5).Key;
                            break;

                        case ShipTypeRv5.WellStimulationVessel:
                            rv5Rule.ShipTypeRv5 = specialList.ElementAt(6).Key;
                            break;

                        case ShipTypeRv5.FireFighter:
                            rv5Rule.ShipTypeRv5 = specialList.ElementAt(7).Key;
                            break;

                        case ShipTypeRv5.IceBreaker:
                            rv5Rule.ShipTypeRv5 = specialList.ElementAt(8).Key;
                            break;

                        case ShipTypeRv5.Tug:
                            rv5Rule.ShipTypeRv5 = specialList.ElementAt(9).Key;
                            break;

                        case ShipTypeRv5.Dredger:
                            rv5Rule.ShipTypeRv5 = specialList.ElementAt(10).Key;
                            break;

                        case ShipTypeRv5.Pusher:
                            rv5Rule.ShipTypeRv5 = specialList.ElementAt(11).Key;
                            break;

                        default:
                            rv5Rule.ShipTypeRv5 = specialList.ElementAt(0).Key;
                            break;
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Only the message is printed. The exception type and stack trace are lost, and
                // the caller gets no sign that the method stopped early.
                Console.WriteLine(ex.Message);
            }
        }
    }
}
