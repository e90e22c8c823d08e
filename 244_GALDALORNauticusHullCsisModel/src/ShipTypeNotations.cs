/*
 * Maps RV5 ship type notations to their groups and back, lists the additional notations each type
 * allows, and converts RV5 values to and from the dry cargo, dry cargo strength and tanker enums.
 * Every member is static and keeps no state, and each list or array result is built new on every
 * call. GetGroupRV5 and GetShipTypeNotationsInGroup are two hand-kept switches that mirror each
 * other, so a type added to one must be added to the other. The KeyValuePair methods wrap the list
 * methods and pair each enum's short text with its integer value, in list order. Unmatched input
 * does not raise an error in these switches and if-chains; it falls to a default such as
 * NoShipTypeNotation, Undefined, None or 0.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.CsisModel;
public class ShipTypeNotations
{
    /// <summary>
    /// Casts the raw integer straight to Types without checking that the value is defined. Any
    /// integer that matches no case label reaches the default branch of the overload below and
    /// yields NoShipTypeNotation.
    /// </summary>
    public static ShipTypeNotationsRV5.Groups GetGroupRV5(int shipTypeNotation)
    {
        return (GetGroupRV5((ShipTypeNotationsRV5.Types)shipTypeNotation));
    }
    public static ShipTypeNotationsRV5.Groups GetGroupRV5(ShipTypeNotationsRV5.Types shipTypeNotation)
    {
        // Several case labels fall through to one return, which is how a group gathers its
        // members. GetShipTypeNotationsInGroup lists the same members per group, so changing
        // membership here without changing that switch makes the two disagree.
        switch (shipTypeNotation)
        {
            case ShipTypeNotationsRV5.Types.DryCargoShip:
            case ShipTypeNotationsRV5.Types.MPVShip:
            case ShipTypeNotationsRV5.Types.BulkCarrier:
            case ShipTypeNotationsRV5.Types.OreCarrier:
            case ShipTypeNotationsRV5.Types.Xcarrier:
            case ShipTypeNotationsRV5.Types.GreatLakesBulk:
                return ShipTypeNotationsRV5.Groups.BulkCarriersAndDryCargoShips;
            case ShipTypeNotationsRV5.Types.ContainerShip:
            case ShipTypeNotationsRV5.Types.ContainerShipWithoutS11A:
                return ShipTypeNotationsRV5.Groups.ContainerShips;
            case ShipTypeNotationsRV5.Types.ROROShip:
            case ShipTypeNotationsRV5.Types.CarCarrier:
                return ShipTypeNotationsRV5.Groups.ROROShips;
            case ShipTypeNotationsRV5.Types.PassengerShip:
            case ShipTypeNotationsRV5.Types.Ferry:
                return ShipTypeNotationsRV5.Groups.PassengerShips;
            case ShipTypeNotationsRV5.Types.TankerForOil:
            case ShipTypeNotationsRV5.Types.TankerForOilProducts:
                return ShipTypeNotationsRV5.Groups.OilTankers;
            // TankerForc and TankerForC differ only in letter case but are distinct members:
            // TankerForc belongs with the chemical tankers and TankerForC with the liquefied gas
            // tankers. They must not be swapped.
            case ShipTypeNotationsRV5.Types.TankerForc:
            case ShipTypeNotationsRV5.Types.TankerForChemicals:
                return ShipTypeNotationsRV5.Groups.ChemicalTankers;
            case ShipTypeNotationsRV5.Types.TankerForLiquefiedGas:
            case ShipTypeNotationsRV5.Types.TankerForC:
                return ShipTypeNotationsRV5.Groups.LiquefiedGasTankers;
            // CompressedGasTanker is the only member of its group, so that group's list below has
            // exactly one entry.
            case ShipTypeNotationsRV5.Types.CompressedGasTanker:
                return ShipTypeNotationsRV5.Groups.CompressedGasTankers;
            case ShipTypeNotationsRV5.Types.OffshoreServiceVessel:
            case ShipTypeNotationsRV5.Types.StandbyVessel:
            case ShipTypeNotationsRV5.Types.OffshoreService_Standby:
                return ShipTypeNotationsRV5.Groups.OffshoreServiceVessels;
            case ShipTypeNotationsRV5.Types.CraneVessel:
            case ShipTypeNotationsRV5.Types.CableLayingVessel:
            case ShipTypeNotationsRV5.Types.PipeLayingVessel:
            case ShipTypeNotationsRV5.Types.SemiSubmersibleHeavyTransportVessel:
            case ShipTypeNotationsRV5.Types.DivingSupportVessel:
            case ShipTypeNotationsRV5.Types.SeismicVessel:
            case ShipTypeNotationsRV5.Types.WellStimulationVessel:
            case ShipTypeNotationsRV5.Types.FireFighter:
            case ShipTypeNotationsRV5.Types.IceBreaker:
            case ShipTypeNotationsRV5.Types.Tug:
            case ShipTypeNotationsRV5.Types.Dredger:
            case ShipTypeNotationsRV5.Types.Pusher:
                return ShipTypeNotationsRV5.Groups.SpecialOperationsVessels;
            case ShipTypeNotationsRV5.Types.Barge:
            case ShipTypeNotationsRV5.Types.Pontoon:
                return ShipTypeNotationsRV5.Groups.NonSelfPropelledVessels;
            case ShipTypeNotationsRV5.Types.FishingVessel:
            case ShipTypeNotationsRV5.Types.SternTrawler:
                return ShipTypeNotationsRV5.Groups.FishingVessels;
            case ShipTypeNotationsRV5.Types.Naval:
            case ShipTypeNotationsRV5.Types.NavalSupport:
            case ShipTypeNotationsRV5.Types.LandingCraft:
                return ShipTypeNotationsRV5.Groups.NavalAndNavalSupportVessels;
            case ShipTypeNotationsRV5.Types.Yacht:
            case ShipTypeNotationsRV5.Types.MotorYacht:
            case ShipTypeNotationsRV5.Types.SailingYacht:
                return ShipTypeNotationsRV5.Groups.Yachts;
            // Reached by Undefined, by any other Types member not listed above, and by integers
            // cast in from the first overload that are not named members.
            default:
                return ShipTypeNotationsRV5.Groups.NoShipTypeNotation;
        }
    }

    /// <summary>
    /// Returns the members in the same order as the case labels of GetGroupRV5.
    /// GetShipTypeInGroupKeyValuePair copies that order straight into its array.
    /// </summary>
    public static List<ShipTypeNotationsRV5.Types> GetShipTypeNotationsInGroup(ShipTypeNotationsRV5.Groups shipTypeGroup)
    {
        var groupTypes = new List<ShipTypeNotationsRV5.Types>();
        switch (shipTypeGroup)
        {
            case ShipTypeNotationsRV5.Groups.BulkCarriersAndDryCargoShips:
                groupTypes.Add(ShipTypeNotationsRV5.Types.DryCargoShip);
                groupTypes.Add(ShipTypeNotationsRV5.Types.MPVShip);
                groupTypes.Add(ShipTypeNotationsRV5.Types.BulkCarrier);
                groupTypes.Add(ShipTypeNotationsRV5.Types.OreCarrier);
                groupTypes.Add(ShipTypeNotationsRV5.Types.Xcarrier);
                groupTypes.Add(ShipTypeNotationsRV5.Types.GreatLakesBulk);
                return groupTypes;
            case ShipTypeNotationsRV5.Groups.ContainerShips:
                groupTypes.Add(ShipTypeNotationsRV5.Types.ContainerShip);
                groupTypes.Add(ShipTypeNotationsRV5.Types.ContainerShipWithoutS11A);
                return groupTypes;
            case ShipTypeNotationsRV5.Groups.ROROShips:
                groupTypes.Add(ShipTypeNotationsRV5.Types.ROROShip);
                groupTypes.Add(ShipTypeNotationsRV5.Types.CarCarrier);
                return groupTypes;
            case ShipTypeNotationsRV5.Groups.PassengerShips:
                groupTypes.Add(ShipTypeNotationsRV5.Types.PassengerShip);
                groupTypes.Add(ShipTypeNotationsRV5.Types.Ferry);
                return groupTypes;
            case ShipTypeNotationsRV5.Groups.OilTankers:
                groupTypes.Add(ShipTypeNotationsRV5.Types.TankerForOil);
                groupTypes.Add(ShipTypeNotationsRV5.Types.TankerForOilProducts);
                return groupTypes;
            case ShipTypeNotationsRV5.Groups.ChemicalTankers:
                groupTypes.Add(ShipTypeNotationsRV5.Types.TankerForc);
                groupTypes.Add(ShipTypeNotationsRV5.Types.TankerForChemicals);
                return groupTypes;
            case ShipTypeNotationsRV5.Groups.LiquefiedGasTankers:
                groupTypes.Add(ShipTypeNotationsRV5.Types.TankerForLiquefiedGas);
                groupTypes.Add(ShipTypeNotationsRV5.Types.TankerForC);
                return groupTypes;
            case ShipTypeNotationsRV5.Groups.CompressedGasTankers:
                groupTypes.Add(ShipTypeNotationsRV5.Types.CompressedGasTanker);
                return groupTypes;
            case ShipTypeNotationsRV5.Groups.OffshoreServiceVessels:
                groupTypes.Add(ShipTypeNotationsRV5.Types.OffshoreServiceVessel);
                groupTypes.Add(ShipTypeNotationsRV5.Types.StandbyVessel);
                groupTypes.Add(ShipTypeNotationsRV5.Types.OffshoreService_Standby);
                return groupTypes;
            case ShipTypeNotationsRV5.Groups.SpecialOperationsVessels:
                groupTypes.Add(ShipTypeNotationsRV5.Types.CraneVessel);
                groupTypes.Add(ShipTypeNotationsRV5.Types.CableLayingVessel);
                groupTypes.Add(ShipTypeNotationsRV5.Types.PipeLayingVessel);
                groupTypes.Add(ShipTypeNotationsRV5.Types.SemiSubmersibleHeavyTransportVessel);
                groupTypes.Add(ShipTypeNotationsRV5.Types.DivingSupportVessel);
                groupTypes.Add(ShipTypeNotationsRV5.Types.SeismicVessel);
                groupTypes.Add(ShipTypeNotationsRV5.Types.WellStimulationVessel);
                groupTypes.Add(ShipTypeNotationsRV5.Types.FireFighter);
                groupTypes.Add(ShipTypeNotationsRV5.Types.IceBreaker);
                groupTypes.Add(ShipTypeNotationsRV5.Types.Tug);
                groupTypes.Add(ShipTypeNotationsRV5.Types.Dredger);
                groupTypes.Add(ShipTypeNotationsRV5.Types.Pusher);
                return groupTypes;
            case ShipTypeNotationsRV5.Groups.NonSelfPropelledVessels:
                groupTypes.Add(ShipTypeNotationsRV5.Types.Barge);
                groupTypes.Add(ShipTypeNotationsRV5.Types.Pontoon);
                return groupTypes;
            case ShipTypeNotationsRV5.Groups.FishingVessels:
                groupTypes.Add(ShipTypeNotationsRV5.Types.FishingVessel);
                groupTypes.Add(ShipTypeNotationsRV5.Types.SternTrawler);
                return groupTypes;
            case ShipTypeNotationsRV5.Groups.NavalAndNavalSupportVessels:
                groupTypes.Add(ShipTypeNotationsRV5.Types.Naval);
                groupTypes.Add(ShipTypeNotationsRV5.Types.NavalSupport);
                groupTypes.Add(ShipTypeNotationsRV5.Types.LandingCraft);
                return groupTypes;
            case ShipTypeNotationsRV5.Groups.Yachts:
                groupTypes.Add(ShipTypeNotationsRV5.Types.Yacht);
                groupTypes.Add(ShipTypeNotationsRV5.Types.MotorYacht);
                groupTypes.Add(ShipTypeNotationsRV5.Types.SailingYacht);
                return groupTypes;
            default:
                // Every group without a case, including NoShipTypeNotation, gets a one-element
                // list holding Undefined, so the result is never empty. For example, Undefined
                // goes to NoShipTypeNotation in GetGroupRV5, and that group comes back here as
                // [Undefined].
                groupTypes.Add(ShipTypeNotationsRV5.Types.Undefined);
                return groupTypes;
        }
    }

    /// <summary>
    /// Lists the additional notations a ship type may carry. Every branch adds None first, so the
    /// list is never empty and always starts with None.
    /// </summary>
    public static List<ShipTypeNotationsRV5.AdditionalNotations> GetAdditionalNotationsInShipType(ShipTypeNotationsRV5.Types shipType)
    {
        var additionalNotationsForShiptypes = new List<ShipTypeNotationsRV5.AdditionalNotations>();
        switch (shipType)
        {
            // DryCargoShip, MPVShip and BulkCarrier share the same five HC options after None, in
            // the order HC_A, HC_B, HC_BE, HC_C, HC_M.
            case ShipTypeNotationsRV5.Types.DryCargoShip:
            case ShipTypeNotationsRV5.Types.MPVShip:
            case ShipTypeNotationsRV5.Types.BulkCarrier:
                additionalNotationsForShiptypes.Add(ShipTypeNotationsRV5.AdditionalNotations.None);
                additionalNotationsForShiptypes.Add(ShipTypeNotationsRV5.AdditionalNotations.HC_A);
                additionalNotationsForShiptypes.Add(ShipTypeNotationsRV5.AdditionalNotations.HC_B);
                additionalNotationsForShiptypes.Add(ShipTypeNotationsRV5.AdditionalNotations.HC_BE);
                additionalNotationsForShiptypes.Add(ShipTypeNotationsRV5.AdditionalNotations.HC_C);
                additionalNotationsForShiptypes.Add(ShipTypeNotationsRV5.AdditionalNotations.HC_M);
                return additionalNotationsForShiptypes;
            // OreCarrier lists OC_M before OC_H. GetDryCargoStrengthFromAdditionalNotations later
            // maps these two to OC_MULT and OC_HOM.
            case ShipTypeNotationsRV5.Types.OreCarrier:
                additionalNotationsForShiptypes.Add(ShipTypeNotationsRV5.AdditionalNotations.None);
                additionalNotationsForShiptypes.Add(ShipTypeNotationsRV5.AdditionalNotations.OC_M);
                additionalNotationsForShiptypes.Add(ShipTypeNotationsRV5.AdditionalNotations.OC_H);
                return additionalNotationsForShiptypes;
            // Xcarrier and GreatLakesBulk allow only None, although they share a group with the HC
            // types above.
            case ShipTypeNotationsRV5.Types.Xcarrier:
            case ShipTypeNotationsRV5.Types.GreatLakesBulk:
                additionalNotationsForShiptypes.Add(ShipTypeNotationsRV5.AdditionalNotations.None);
                return additionalNotationsForShiptypes;
            // OffshoreServiceVessel offers Plus and StandbyVessel offers S.
            // OffshoreService_Standby is not listed and falls to the default, which gives only
            // None. Combined values such as Plus_S are produced by GetOSVAdditionalNotation
            // instead.
            case ShipTypeNotationsRV5.Types.OffshoreServiceVessel:
                additionalNotationsForShiptypes.Add(ShipTypeNotationsRV5.AdditionalNotations.None);
                additionalNotationsForShiptypes.Add(ShipTypeNotationsRV5.AdditionalNotations.Plus);
                return additionalNotationsForShiptypes;
            case ShipTypeNotationsRV5.Types.StandbyVessel:
                additionalNotationsForShiptypes.Add(ShipTypeNotationsRV5.AdditionalNotations.None);
                additionalNotationsForShiptypes.Add(ShipTypeNotationsRV5.AdditionalNotations.S);
                return additionalNotationsForShiptypes;
            default:
                additionalNotationsForShiptypes.Add(ShipTypeNotationsRV5.AdditionalNotations.None);
                return additionalNotationsForShiptypes;
        }
    }

    /// <summary>
    /// Turns the type's notation list into pairs, with the key from
    /// DescriptionProviderAdditionalNotations.ShortText and the value the enum as an integer. The
    /// array is sized to the list count, so every slot is filled. For example, OreCarrier gives
    /// three pairs, for None, OC_M and OC_H, in that order.
    /// </summary>
    public static KeyValuePair<string, int>[] GetAdditionalNotationsInShipTypeKeyValuePair(ShipTypeNotationsRV5.Types shipType)
    {
        var shipTypeNotations = GetAdditionalNotationsInShipType(shipType);
        var dataSource = new KeyValuePair<string, int>[shipTypeNotations.Count];

        // foreach gives no position, so i is kept by hand to place each pair at the same index as
        // its notation in the list.
        var i = 0;
        foreach (var notation in shipTypeNotations)
        {
            // The integer value is the form taken by the int-based conversion methods further
            // down, such as GetDryCargoStrengthFromAdditionalNotations.
            dataSource[i] = new KeyValuePair<string, int>(ShipTypeNotationsRV5.DescriptionProviderAdditionalNotations.ShortText(notation), (int)notation);
            i++;
        }

        return dataSource;
    }

    /// <summary>
    /// Same pattern as the method above, but for the member types of a group, with keys from
    /// DescriptionProviderTypes.ShortText. A group without a case still yields one pair, the one
    /// for Undefined.
    /// </summary>
    public static KeyValuePair<string, int>[] GetShipTypeInGroupKeyValuePair(ShipTypeNotationsRV5.Groups group)
    {
        var shipTypeNotations = GetShipTypeNotationsInGroup(group);
        var dataSource = new KeyValuePair<string, int>[shipTypeNotations.Count];

        var i = 0;
        foreach (var notation in shipTypeNotations)
        {
            dataSource[i] = new KeyValuePair<string, int>(ShipTypeNotationsRV5.DescriptionProviderTypes.ShortText(notation), (int)notation);
            i++;
        }

        return dataSource;

    }
    /// <summary>
    /// Chooses the offshore type from two flags: offshore only gives OffshoreServiceVessel, standby
    /// only gives StandbyVessel, and both give OffshoreService_Standby.
    /// </summary>
    public static ShipTypeNotationsRV5.Types GetOSVtype(bool isOffshoreService, bool isStandby)
    {
        if (isOffshoreService && !isStandby)
        {
            return ShipTypeNotationsRV5.Types.OffshoreServiceVessel;
        }
        else if (!isOffshoreService && isStandby)
        {
            return  ShipTypeNotationsRV5.Types.StandbyVessel;
        }
        else if (isOffshoreService && isStandby)
        {
            return ShipTypeNotationsRV5.Types.OffshoreService_Standby;
        }
        // Reached only when both flags are false. The result then matches the offshore-only case,
        // so this method never returns Undefined.
        return ShipTypeNotationsRV5.Types.OffshoreServiceVessel;
    }
    /// <summary>
    /// The flags decide which integers are read. Each integer read is passed through
    /// DescriptionProviderAdditionalNotations.EnumFromIndex and then cast, rather than cast
    /// directly. Any integer whose flag is false is ignored.
    /// </summary>
    public static ShipTypeNotationsRV5.AdditionalNotations GetOSVAdditionalNotation(bool isOffshoreService, bool isStandby, int OSVAdditional, int standbyAdditional)
    {
        if (isOffshoreService && !isStandby)
        {
            // Offshore only: just OSVAdditional is converted, and standbyAdditional has no effect.
            return (ShipTypeNotationsRV5.AdditionalNotations)ShipTypeNotationsRV5.DescriptionProviderAdditionalNotations.EnumFromIndex(OSVAdditional);

        }
        else if (!isOffshoreService && isStandby)
        {
            // Standby only: just standbyAdditional is converted, and OSVAdditional has no effect.
            return (ShipTypeNotationsRV5.AdditionalNotations)ShipTypeNotationsRV5.DescriptionProviderAdditionalNotations.EnumFromIndex(standbyAdditional);
        }
        else if (isOffshoreService && isStandby)
        {
            // Both flags set: both integers are converted, and the pair is folded into a single
            // combined notation below.
            var osvAdditional = (ShipTypeNotationsRV5.AdditionalNotations)ShipTypeNotationsRV5.DescriptionProviderAdditionalNotations.EnumFromIndex(OSVAdditional);
            var standbyAdd = (ShipTypeNotationsRV5.AdditionalNotations)ShipTypeNotationsRV5.DescriptionProviderAdditionalNotations.EnumFromIndex(standbyAdditional);
            // The comparisons with 0 test for the zero-valued AdditionalNotations member. Plus
            // with zero gives Plus_None, Plus with S gives Plus_S, and zero with S gives None_S.
            // Any other pair, such as zero with zero or HC_A with S, ends in None.
            if (osvAdditional == ShipTypeNotationsRV5.AdditionalNotations.Plus && standbyAdd == 0)
            {
                return ShipTypeNotationsRV5.AdditionalNotations.Plus_None;
            }
            else if (osvAdditional == ShipTypeNotationsRV5.AdditionalNotations.Plus && standbyAdd == ShipTypeNotationsRV5.AdditionalNotations.S)
            {
                return ShipTypeNotationsRV5.AdditionalNotations.Plus_S;
            }
            else if (osvAdditional == 0 && standbyAdd == ShipTypeNotationsRV5.AdditionalNotations.S)
            {
                return ShipTypeNotationsRV5.AdditionalNotations.None_S;
            }
			else
			{
				return ShipTypeNotationsRV5.AdditionalNotations.None;
			}
		}
		// Neither flag set: both integers are ignored and None is returned.
		return ShipTypeNotationsRV5.AdditionalNotations.None;
	}

    #region "Mapping to RV3 Outdated. Used for integration compatibility over classification"
    /// <summary>
    /// Converts an integer RV5 ship type to an integer DryCargoNotationsEnum value. DryCargoShip
    /// and MPVShip both map to DC_GeneralCargoShip_MPV. Any type that is not dry cargo, for example
    /// Ferry, gives none.
    /// </summary>
    public static int GetDryCargoFromShipType(int shipType)
    {
        ShipTypeNotationsRV5.Types dryCargoType = (ShipTypeNotationsRV5.Types)shipType;
        if (dryCargoType == ShipTypeNotationsRV5.Types.DryCargoShip
            || dryCargoType == ShipTypeNotationsRV5.Types.MPVShip)
        {
            return (int)DryCargoNotationsEnum.DC_GeneralCargoShip_MPV; ;
        }
        if (dryCargoType == ShipTypeNotationsRV5.Types.BulkCarrier)
        {
            return (int)DryCargoNotationsEnum.DC_BulkCarrier_noCSR; ;
        }
        if (dryCargoType == ShipTypeNotationsRV5.Types.OreCarrier)
        {
            return (int)DryCargoNotationsEnum.DC_OreCarrier;
        }
        if (dryCargoType == ShipTypeNotationsRV5.Types.Xcarrier)
        {
            return (int)DryCargoNotationsEnum.DC_XCarrier;
        }
        if (dryCargoType == ShipTypeNotationsRV5.Types.GreatLakesBulk)
        {
            return (int)DryCargoNotationsEnum.DC_GreatLakesBulkCarrier;
        }
        return (int)DryCargoNotationsEnum.none;
    }
    /// <summary>
    /// Reverse of the method above. DC_GeneralCargoShip_MPV comes back only as DryCargoShip, so
    /// MPVShip becomes DryCargoShip after a round trip. Unmatched values give Undefined.
    /// </summary>
    public static int GetShipTypeFromDryCargo(int dryCargo)
    {
        var dc = (DryCargoNotationsEnum)dryCargo;
        if (dc == DryCargoNotationsEnum.DC_GeneralCargoShip_MPV)
        {
            return (int)ShipTypeNotationsRV5.Types.DryCargoShip;
        }
        if (dc == DryCargoNotationsEnum.DC_BulkCarrier_noCSR)
        {
            return (int)ShipTypeNotationsRV5.Types.BulkCarrier;
        }
        if (dc == DryCargoNotationsEnum.DC_OreCarrier)
        {
            return (int)ShipTypeNotationsRV5.Types.OreCarrier;
        }
        if (dc == DryCargoNotationsEnum.DC_XCarrier)
        {
            return (int)ShipTypeNotationsRV5.Types.Xcarrier;
        }
        if (dc == DryCargoNotationsEnum.DC_GreatLakesBulkCarrier)
        {
            return (int)ShipTypeNotationsRV5.Types.GreatLakesBulk;
        }
        return (int)ShipTypeNotationsRV5.Types.Undefined;
    }
    /// <summary>
    /// Converts an integer additional notation to an integer DryCargoStrengthNotations.Types value.
    /// The five HC values keep their names, OC_H becomes OC_HOM and OC_M becomes OC_MULT.
    /// Everything else, including None, Plus, S and the combined offshore values, gives none.
    /// </summary>
    public static int GetDryCargoStrengthFromAdditionalNotations(int additionalNotations)
    {
        ShipTypeNotationsRV5.AdditionalNotations additional = (ShipTypeNotationsRV5.AdditionalNotations)additionalNotations;
        if (additional == ShipTypeNotationsRV5.AdditionalNotations.HC_A)
        {
            return (int)DryCargoStrengthNotations.Types.HC_A;
        }
        if (additional == ShipTypeNotationsRV5.AdditionalNotations.HC_B)
        {
            return (int)DryCargoStrengthNotations.Types.HC_B;
        }
        if (additional == ShipTypeNotationsRV5.AdditionalNotations.HC_BE)
        {
            return (int)DryCargoStrengthNotations.Types.HC_BE;
        }
        if (additional == ShipTypeNotationsRV5.AdditionalNotations.HC_C)
        {
            return (int)DryCargoStrengthNotations.Types.HC_C;
        }
        if (additional == ShipTypeNotationsRV5.AdditionalNotations.HC_M)
        {
            return (int)DryCargoStrengthNotations.Types.HC_M;
        }

        if (additional == ShipTypeNotationsRV5.AdditionalNotations.OC_H)
        {
            return (int)DryCargoStrengthNotations.Types.OC_HOM;
        }
        if (additional == ShipTypeNotationsRV5.AdditionalNotations.OC_M)
        {
            return (int)DryCargoStrengthNotations.Types.OC_MULT;
        }
        return (int)DryCargoStrengthNotations.Types.none;
    }
    /// <summary>
    /// Exact reverse of the method above over the same seven values, so a round trip of HC_A or
    /// OC_H returns the starting value. Any other strength gives None.
    /// </summary>
    public static int GetAdditionalNotationsFromDryCargoStrength(int dryCargoStrength)
    {
        DryCargoStrengthNotations.Types dcStrength = (DryCargoStrengthNotations.Types)dryCargoStrength;
        if (dcStrength == DryCargoStrengthNotations.Types.HC_A)
        {
            return (int)ShipTypeNotationsRV5.AdditionalNotations.HC_A;
        }
        if (dcStrength == DryCargoStrengthNotations.Types.HC_B)
        {
            return (int)ShipTypeNotationsRV5.AdditionalNotations.HC_B;
        }
        if (dcStrength == DryCargoStrengthNotations.Types.HC_BE)
        {
            return (int)ShipTypeNotationsRV5.AdditionalNotations.HC_BE;
        }
        if (dcStrength == DryCargoStrengthNotations.Types.HC_C)
        {
            return (int)ShipTypeNotationsRV5.AdditionalNotations.HC_C;
        }
        if (dcStrength == DryCargoStrengthNotations.Types.HC_M)
        {
            return (int)ShipTypeNotationsRV5.AdditionalNotations.HC_M;
        }

        if (dcStrength == DryCargoStrengthNotations.Types.OC_HOM)
        {
            return (int)ShipTypeNotationsRV5.AdditionalNotations.OC_H;
        }
        if (dcStrength == DryCargoStrengthNotations.Types.OC_MULT)
        {
            return (int)ShipTypeNotationsRV5.AdditionalNotations.OC_M;
        }
        return (int)ShipTypeNotationsRV5.AdditionalNotations.None;
    }

    /// <summary>
    /// Converts an integer RV5 tanker type to an integer Tankers.Types value. TankerForc becomes
    /// TankerForC_Chemicals and TankerForC becomes TankerForC_Liquid.
    /// </summary>
    public static int GetTankerFromShipType(int shipType)
    {
        ShipTypeNotationsRV5.Types tankerType = (ShipTypeNotationsRV5.Types)shipType;
        if (tankerType == ShipTypeNotationsRV5.Types.TankerForOil)
        {
            return (int)Tankers.Types.Oil;
        }
        if (tankerType == ShipTypeNotationsRV5.Types.TankerForOilProducts)
        {
            return (int)Tankers.Types.OilProducts;
        }
        if (tankerType == ShipTypeNotationsRV5.Types.TankerForChemicals)
        {
            return (int)Tankers.Types.Chemicals;
        }
        if (tankerType == ShipTypeNotationsRV5.Types.TankerForLiquefiedGas)
        {
            return (int)Tankers.Types.LiquefiedGas; ;
        }
        if (tankerType == ShipTypeNotationsRV5.Types.TankerForc)
        {
            return (int)Tankers.Types.TankerForC_Chemicals;
        }
        if (tankerType == ShipTypeNotationsRV5.Types.TankerForC)
        {
            return (int)Tankers.Types.TankerForC_Liquid;
        }
        // Every other type, including CompressedGasTanker and all types that are not tankers,
        // returns the literal 0 rather than a named Tankers.Types member.
        return 0;
    }
    /// <summary>
    /// Reverse of GetTankerFromShipType, with one extra input, ChemicalsAndOil, that has no tanker
    /// type of its own. Unmatched values give Undefined.
    /// </summary>
    public static int GetShipTypeFromTanker(int tanker)
    {
        var ot = (Tankers.Types)tanker;
        if (ot == Tankers.Types.Oil)
        {
            return (int)ShipTypeNotationsRV5.Types.TankerForOil;
        }
        if (ot == Tankers.Types.OilProducts)
        {
            return (int)ShipTypeNotationsRV5.Types.TankerForOilProducts;
        }
        // ChemicalsAndOil maps to TankerForOil, and TankerForOil converts back to Oil. A round
        // trip therefore turns ChemicalsAndOil into Oil.
        if (ot == Tankers.Types.ChemicalsAndOil)
        {
            return (int)ShipTypeNotationsRV5.Types.TankerForOil;
        }
        if (ot == Tankers.Types.Chemicals)
        {
            return (int)ShipTypeNotationsRV5.Types.TankerForChemicals; ;
        }
        if (ot == Tankers.Types.TankerForC_Chemicals)
        {
            return (int)ShipTypeNotationsRV5.Types.TankerForc;
        }
        if (ot == Tankers.Types.LiquefiedGas)
        {
            return (int)ShipTypeNotationsRV5.Types.TankerForLiquefiedGas;
        }
        if (ot == Tankers.Types.TankerForC_Liquid)
        {
            return (int)ShipTypeNotationsRV5.Types.TankerForC;
        }
        return (int)ShipTypeNotationsRV5.Types.Undefined;
    }
    #endregion
}
