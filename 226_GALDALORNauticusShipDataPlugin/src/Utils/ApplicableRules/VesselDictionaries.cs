/*
 * Builds filtered, key-sorted dictionaries that pair enum values with their display strings, each
 * for one group of ship types, notations or options. Every method starts from the full set of
 * pairs returned by EnumComboListHelper.GetValues<T>() and keeps only some of them. Some methods
 * use a fixed key set or numeric range. Others pick the subset from the ship type, rule version or
 * gas-fuel flag currently held by the injected IApplicableRules. The result is wrapped in a
 * SortedList, so entries come back ordered by the enum's underlying value. Any exception is
 * printed to the console and turned into a null return, which callers must tell apart from an
 * empty dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;

namespace GALDALOR.Nauticus.ShipData.Plugin.Utils.ApplicableRules;

public class VesselDictionaries
{
    /// <summary>
    /// The rules object is read anew on every call. The rule-dependent methods therefore reflect
    /// whatever ShipTypeRv5, RuleVersion and IsUsingGasFuel hold at that moment, and should be
    /// called again after those change. The fixed-range methods never read it.
    /// </summary>
    private readonly IApplicableRules _rv5Rules;

    /// <summary>
    /// Stores the reference without checking it. With a null argument the rule-dependent methods
    /// throw NullReferenceException inside their try block, so they return null instead of a
    /// dictionary.
    /// </summary>
    public VesselDictionaries(IApplicableRules rv5Rule)
    {
        _rv5Rules = rv5Rule;
    }

    /// <summary>
    /// Chooses the allowed additional notations from the current ship type. DryCargoShip, MPVShip
    /// and BulkCarrier get every key whose integer value is at most 5. OreCarrier gets the zero key
    /// plus OC_M and OC_H. Undefined, Xcarrier and GreatLakesBulk get only None. Any other ship
    /// type matches no case and keeps the empty starting value, so it returns an empty list rather
    /// than null.
    /// </summary>
    public IDictionary<AdditionalNotation, string> RefreshAdditional()
    {
        try
        {
            var valuesKeyPairs = EnumComboListHelper.GetValues<AdditionalNotation>().ToList();
            // This empty dictionary is the fallback result for every ship type that no case below
            // handles.
            IEnumerable<KeyValuePair<AdditionalNotation, string>> dummy = new Dictionary<AdditionalNotation, string>();
            switch (_rv5Rules.ShipTypeRv5)
            {
                case ShipTypeRv5.DryCargoShip:
                case ShipTypeRv5.MPVShip:
                case ShipTypeRv5.BulkCarrier:

                    // The test compares underlying integers, so it also admits any negative value,
                    // and renumbering the enum changes which notations appear. For example, keys 0
                    // to 5 pass and key 6 is dropped.
                    dummy = valuesKeyPairs.Where(x => (((int)x.Key) <= 5));
                    break;
                case ShipTypeRv5.OreCarrier:
                    // Comparing with the literal 0 matches the enum member whose underlying value
                    // is zero, whatever its name.
                    dummy = valuesKeyPairs.Where(x => (x.Key == 0 || x.Key == AdditionalNotation.OC_M || x.Key == AdditionalNotation.OC_H));
                    break;
                case ShipTypeRv5.Undefined:
                case ShipTypeRv5.Xcarrier:
                case ShipTypeRv5.GreatLakesBulk:

                    // Unlike unmatched ship types, these three types yield a one-entry list rather
                    // than an empty one.
                    dummy = valuesKeyPairs.Where(x => x.Key == AdditionalNotation.None);
                    break;
            }
            // ToDictionary throws ArgumentException if GetValues yields a key twice. The catch
            // then returns null. SortedList orders the surviving keys by their underlying numeric
            // value.
            return new SortedList<AdditionalNotation, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            // Only the message is written, without the stack trace, and null goes back to the
            // caller in place of a dictionary.
            Console.WriteLine(e.Message);
            return null;
        }
    }

    /// <summary>
    /// Both offshore cases apply the same filter: the zero key plus Plus. Every other ship type
    /// gets an empty dictionary.
    /// </summary>
    public IDictionary<AdditionalNotation, string> RefreshOffshore() // OffshoreVessel
    {
        try
        {
            var valuesKeyPairs = EnumComboListHelper.GetValues<AdditionalNotation>().ToList();
            IEnumerable<KeyValuePair<AdditionalNotation, string>> dummy = new Dictionary<AdditionalNotation, string>();
            switch (_rv5Rules.ShipTypeRv5)
            {
                case ShipTypeRv5.OffshoreServiceVessel:
                    dummy = valuesKeyPairs.Where(x => (x.Key == 0 || x.Key == AdditionalNotation.Plus));
                    break;
                case ShipTypeRv5.OffshoreService_Standby:
                    dummy = valuesKeyPairs.Where(x => (x.Key == 0 || x.Key == AdditionalNotation.Plus));
                    break;
            }
            return new SortedList<AdditionalNotation, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    /// <summary>
    /// StandbyVessel and OffshoreService_Standby both get the zero key plus S.
    /// OffshoreService_Standby therefore also gets Plus from RefreshOffshore, so it sees options
    /// from both methods.
    /// </summary>
    public IDictionary<AdditionalNotation, string> RefreshStandby() // OffshoreStandby
    {
        try
        {
            var valuesKeyPairs = EnumComboListHelper.GetValues<AdditionalNotation>().ToList();
            IEnumerable<KeyValuePair<AdditionalNotation, string>> dummy = new Dictionary<AdditionalNotation, string>();
            switch (_rv5Rules.ShipTypeRv5)
            {
                case ShipTypeRv5.StandbyVessel:
                    dummy = valuesKeyPairs.Where(x => (x.Key == 0 || x.Key == AdditionalNotation.S));
                    break;
                case ShipTypeRv5.OffshoreService_Standby:
                    dummy = valuesKeyPairs.Where(x => (x.Key == 0 || x.Key == AdditionalNotation.S));
                    break;
            }
            return new SortedList<AdditionalNotation, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    /// <summary>
    /// Keeps ship types whose underlying value is from 1 to 6 inclusive. The zero value is
    /// excluded, so with keys 0 to 7, only 1 through 6 survive. This does not depend on the current
    /// ship type.
    /// </summary>
    public IDictionary<ShipTypeRv5, string> RefreshDryCargo() // DryCargo
    {
        try
        {
            var dummy = EnumComboListHelper.GetValues<ShipTypeRv5>().ToList()
                .Where(x => ((int)x.Key) > 0 && ((int)x.Key) <= 6);
            return new SortedList<ShipTypeRv5, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    /// <summary>
    /// The "is A or B" pattern matches either constant, giving at most two entries. Like the other
    /// fixed two-type lists that follow, this method ignores the rules object.
    /// </summary>
    public IDictionary<ShipTypeRv5, string> RefreshRoRo() // RoRoShips
    {
        try
        {
            var dummy = EnumComboListHelper.GetValues<ShipTypeRv5>().ToList()
                .Where(x => x.Key is ShipTypeRv5.ROROShip or ShipTypeRv5.CarCarrier);
            return new SortedList<ShipTypeRv5, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    public IDictionary<ShipTypeRv5, string> RefreshPassenger() // PassengerShips 
    {
        try
        {
            var dummy = EnumComboListHelper.GetValues<ShipTypeRv5>().ToList()
                .Where(x => x.Key is ShipTypeRv5.PassengerShip or ShipTypeRv5.Ferry);
            return new SortedList<ShipTypeRv5, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    public IDictionary<ShipTypeRv5, string> RefreshContainer() // Container 
    {
        try
        {
            var dummy = EnumComboListHelper.GetValues<ShipTypeRv5>().ToList()
                .Where(x => x.Key is ShipTypeRv5.ContainerShip or ShipTypeRv5.ContainerShipWithoutS11A);
            return new SortedList<ShipTypeRv5, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    public IDictionary<ShipTypeRv5, string> RefreshChemical() // Chemical
    {
        try
        {
            var dummy = EnumComboListHelper.GetValues<ShipTypeRv5>().ToList()
                .Where(x => x.Key is ShipTypeRv5.TankerForChemicals or ShipTypeRv5.TankerForC_ChemicalTankers);
            return new SortedList<ShipTypeRv5, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    public IDictionary<ShipTypeRv5, string> RefreshLiquefied() // Liquefied
    {
        try
        {
            var dummy = EnumComboListHelper.GetValues<ShipTypeRv5>().ToList()
                .Where(x => x.Key is ShipTypeRv5.TankerForLiquefiedGas or ShipTypeRv5.TankerForC_GAS);
            return new SortedList<ShipTypeRv5, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    /// <summary>
    /// For TankerForLiquefiedGas it offers the four tank shapes and no zero entry. For
    /// TankerForC_GAS it offers only None. Any other ship type returns an empty dictionary.
    /// </summary>
    public IDictionary<AdditionalNotation, string> RefreshLiquefiedAdditional()
    {
        try
        {
            var valuesKeyPairs = EnumComboListHelper.GetValues<AdditionalNotation>().ToList();
            IEnumerable<KeyValuePair<AdditionalNotation, string>> dummy = new Dictionary<AdditionalNotation, string>();
            switch (_rv5Rules.ShipTypeRv5)
            {
                case ShipTypeRv5.TankerForLiquefiedGas:
                    dummy = valuesKeyPairs.Where(x => x.Key == AdditionalNotation.Membrane || x.Key == AdditionalNotation.PrismaticAB || x.Key == AdditionalNotation.Cylindrical || x.Key == AdditionalNotation.Spherical);
                    break;
                case ShipTypeRv5.TankerForC_GAS:
                    dummy = valuesKeyPairs.Where(x => x.Key == AdditionalNotation.None);
                    break;
            }
            return new SortedList<AdditionalNotation, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    public IDictionary<GasFuelTankType, string> RefreshGasFuelTankType()
    {
        try
        {
            var valueKeyPairs = EnumComboListHelper.GetValues<GasFuelTankType>().ToList();
            // Both conditions must hold. With RuleVersion 202506 and gas fuel in use, the list is
            // empty. With 202507 and gas fuel it holds every tank type. With 202507 and no gas
            // fuel it is again empty.
            IEnumerable<KeyValuePair<GasFuelTankType, string>> dummy = _rv5Rules.RuleVersion >= 202507 && _rv5Rules.IsUsingGasFuel
                ? valueKeyPairs
                : new Dictionary<GasFuelTankType, string>();
            return new SortedList<GasFuelTankType, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    public IDictionary<IceType, string> RefreshIceType()
    {
        try
        {
            var valuesKeyPairs = EnumComboListHelper.GetValues<IceType>().ToList();
            IEnumerable<KeyValuePair<IceType, string>> dummy = new Dictionary<IceType, string>();
            // The comparison is strict. RuleVersion 202107 keeps IceE in the list, while 202108
            // removes it and keeps every other ice type.
            if (_rv5Rules.RuleVersion > 202107)
            {
                dummy = valuesKeyPairs.Where(x => x.Key != IceType.IceE);
            }
            else
            {
                dummy = valuesKeyPairs;
            }
            return new SortedList<IceType, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    public IDictionary<CorrosionAdditionType, string> RefreshMELVENIXCorrosionAdditionType()
    {
        try
        {
            var dummy = EnumComboListHelper.GetValues<CorrosionAdditionType>().ToList()
                .Where(x => x.Key != CorrosionAdditionType.CSR); // MELVENIX option;
            return new SortedList<CorrosionAdditionType, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    public IDictionary<CorrosionAdditionType, string> RefreshCSRCorrosionAdditionType()
    {
        try
        {
            var dummy1 = EnumComboListHelper.GetValues<CorrosionAdditionType>().ToList()
                .Where(x => x.Key != 0);
            return new SortedList<CorrosionAdditionType, string>(dummy1.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    public IDictionary<ShipTypeRv5, string> RefreshCompressed()
    {
        try
        {
            var dummy = EnumComboListHelper.GetValues<ShipTypeRv5>().ToList()
                .Where(x => x.Key == ShipTypeRv5.CompressedGasTanker);
            return new SortedList<ShipTypeRv5, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    public IDictionary<ShipTypeRv5, string> RefreshNonSelfPropelled() // NonSelfPropelled
    {
        try
        {
            var dummy = EnumComboListHelper.GetValues<ShipTypeRv5>().ToList()
                .Where(x => x.Key is ShipTypeRv5.Barge or ShipTypeRv5.Pontoon);
            return new SortedList<ShipTypeRv5, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    public IDictionary<ShipTypeRv5, string> RefreshFish() // Fish
    {
        try
        {
            var dummy = EnumComboListHelper.GetValues<ShipTypeRv5>().ToList()
                .Where(x => x.Key is ShipTypeRv5.FishingVessel or ShipTypeRv5.SternTrawler);
            return new SortedList<ShipTypeRv5, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    public IDictionary<ShipTypeRv5, string> RefreshYacht() // Yacht
    {
        try
        {
            var dummy = EnumComboListHelper.GetValues<ShipTypeRv5>().ToList()
                .Where(x => (int)x.Key >= 43 && (int)x.Key <= 43);
            return new SortedList<ShipTypeRv5, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    public IDictionary<ShipTypeRv5, string> RefreshNaval() // Naval
    {
        try
        {
            var dummy = EnumComboListHelper.GetValues<ShipTypeRv5>().ToList()
                .Where(x => (int)x.Key >= 40 && (int)x.Key <= 42);
            return new SortedList<ShipTypeRv5, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    public IDictionary<ShipTypeRv5, string> RefreshSpecial() // Special
    {
        try
        {
            var dummy = EnumComboListHelper.GetValues<ShipTypeRv5>().ToList()
                .Where(x => (int)x.Key >= 24 && (int)x.Key <= 35);
            return new SortedList<ShipTypeRv5, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    } 

    public IDictionary<ShipTypeRv5, string> RefreshOil() // Oil tankers
    {
        try
        {
            var dummy = EnumComboListHelper.GetValues<ShipTypeRv5>().ToList()
                .Where(x => x.Key is ShipTypeRv5.TankerForOil or ShipTypeRv5.TankerForOilProducts);
            return new SortedList<ShipTypeRv5, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    /// <summary>
    /// A dictionary of HSLC/RU-HSNC Passenger Craft options.
    /// </summary>
    public IDictionary<NotationHSLC, string> RefreshPassengerCraft()
    {
        try
        {
            // Includes the zero member as well as FerryCraft, so the list offers two entries when
            // both are present.
            var dummy = EnumComboListHelper.GetValues<NotationHSLC>().ToList()
                .Where(x => x.Key == 0 || x.Key == NotationHSLC.FerryCraft);
            return new SortedList<NotationHSLC, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    /// <summary>
    /// A dictionary of HSLC/RU-HSNC Cargo Craft options.
    /// </summary>
    public IDictionary<NotationHSLC, string> RefreshCargoCraft()
    {
        try
        {
            // No zero entry is added, so the list holds only CargoCraft.
            var dummy = EnumComboListHelper.GetValues<NotationHSLC>().ToList()
                .Where(x => x.Key == NotationHSLC.CargoCraft);
            return new SortedList<NotationHSLC, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    /// <summary>
    /// A dictionary of HSLC/RU-HSNC Patrol Craft options.
    /// </summary>
    public IDictionary<NotationHSLC, string> RefreshPatrolCraft()
    {
        try
        {
            // Two patrol entries and no zero member, so nothing in this list represents an unset
            // choice.
            var dummy = EnumComboListHelper.GetValues<NotationHSLC>().ToList()
                .Where(x => x.Key == NotationHSLC.PatrolM || x.Key == NotationHSLC.PatrolS);
            return new SortedList<NotationHSLC, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    public IDictionary<NotationHSLC, string> RefreshService()
    {
        try
        {
            // Single-entry list of the Service member of NotationHSLC. RefreshServiceRUNAV and
            // RefreshServiceRUYACHT filter members with the same name, but from their own enums.
            var dummy = EnumComboListHelper.GetValues<NotationHSLC>().ToList()
                .Where(x => x.Key == NotationHSLC.Service);
            return new SortedList<NotationHSLC, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    /// <summary>
    /// A dictionary of RU-SH-NC Service Craft options.
    /// </summary>  
    public IDictionary<NotationRUNAV, string> RefreshServiceRUNAV()
    {
        try
        {
            // Filters NotationRUNAV, so the key type differs from the HSLC lists and the two
            // cannot be merged into one dictionary.
            var dummy = EnumComboListHelper.GetValues<NotationRUNAV>().ToList()
                .Where(x => x.Key == NotationRUNAV.Service);
            return new SortedList<NotationRUNAV, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    /// <summary>
    /// A dictionary of RU-SH-NC Service Yacht options.
    /// </summary>  
    public IDictionary<NotationRUYACHT, string> RefreshServiceRUYACHT()
    {
        try
        {
            var dummy = EnumComboListHelper.GetValues<NotationRUYACHT>().ToList()
                .Where(x => x.Key == NotationRUYACHT.Service);
            return new SortedList<NotationRUYACHT, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    public IDictionary<NotationHSLC, string> RefreshCrew()
    {
        try
        {
            // One-entry list holding the Crew member, with no zero entry.
            var dummy = EnumComboListHelper.GetValues<NotationHSLC>().ToList()
                .Where(x => x.Key == NotationHSLC.Crew);
            return new SortedList<NotationHSLC, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    public IDictionary<HSLCHullTypeEnum, string> RefreshHullType()
    {
        try
        {
            // Keeps the zero member plus five named hull types. Any other HSLCHullTypeEnum member
            // is left out even though GetValues returns it.
            var dummy = EnumComboListHelper.GetValues<HSLCHullTypeEnum>().ToList()
                .Where(x => x.Key == 0 || x.Key == HSLCHullTypeEnum.Catamaran || x.Key == HSLCHullTypeEnum.WavePiercer || x.Key == HSLCHullTypeEnum.ACV || x.Key == HSLCHullTypeEnum.SWATH || x.Key == HSLCHullTypeEnum.FoilAssistedHull);
            return new SortedList<HSLCHullTypeEnum, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }

    public IDictionary<HSLCShipTypeEnum, string> RefreshShipType()
    {
        try
        {
            // Two entries at most: the zero member and HSLC.
            var dummy = EnumComboListHelper.GetValues<HSLCShipTypeEnum>().ToList()
                .Where(x => x.Key == 0 || x.Key == HSLCShipTypeEnum.HSLC);
            return new SortedList<HSLCShipTypeEnum, string>(dummy.ToDictionary(x => x.Key, y => y.Value));
        }
        catch (Exception e)
        {
            Console.WriteLine(e.Message);
            return null;
        }
    }
}   
