/*
 * Maps compartment types to numeric rule codes and user-facing names, and builds the lists of
 * types offered in the various compartment pick lists. The index, the rule code and the enum's
 * integer value are treated as one number, so conversions in either direction are plain casts.
 * Every list property goes through GetArrayList, which pairs each type's code with its ShortText
 * in CSRCompartmentTypeEntry objects. Some lists then add an Other entry for Undefined or put an
 * <all> entry first. The DataSourceList properties turn those entries back into enum and text
 * pairs.
 */
using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.Basis {
    public class CSRCompartmentType {
        /// <summary>
        /// A fixed 27, not counted from the enum, so adding a type does not change it.
        /// </summary>
        public static int Count => 27;

        /// <summary>
        /// RuleCodeFromIndex returns its argument, so this is a cast of the index to the enum; an
        /// index with no member still yields an enum holding that number.
        /// </summary>
        public static CSRCompartmentTypeEnum TypeFromIndex(int iIndex) {
            return (CSRCompartmentTypeEnum)RuleCodeFromIndex(iIndex);
        }

        public static int RuleCodeFromIndex(int iIndex) {
            return iIndex;
        }

        /// <summary>
        /// Casting to the enum and back returns dRuleCode unchanged, e.g. 5 gives 5.
        /// </summary>
        public static int IndexFromType(int dRuleCode)
        {
            return IndexFromType((CSRCompartmentTypeEnum)dRuleCode);
        }

        /// <summary>
        /// Returns the enum's integer value, the same number RuleCodeFromIndex treats as the rule
        /// code, so TypeFromIndex(IndexFromType(t)) gives t back.
        /// </summary>
        public static int IndexFromType(CSRCompartmentTypeEnum type) {
            return (int)type;
        }

        // User visible names as shown in compartment sheet/dialog.
        public static string ShortText(CSRCompartmentTypeEnum type) {
            string strReval = "Undefined";

            switch (type) {
                case CSRCompartmentTypeEnum.BallastWaterTank:
                    strReval = "Ballast water tank";
                    break;
                case CSRCompartmentTypeEnum.DryBulkCargoHold:
                    strReval = "Bulk cargo hold";
                    break;
                case CSRCompartmentTypeEnum.OilCargoTank:
                    strReval = "Oil cargo tank/slop tank";
                    break;
                case CSRCompartmentTypeEnum.FuelOilTank:
                    strReval = "Fuel oil tank";
                    break;
                case CSRCompartmentTypeEnum.FreshWaterTank:
                    strReval = "Fresh water tank";
                    break;
                case CSRCompartmentTypeEnum.VoidSpace:
                    strReval = "Void space";
                    break;
                case CSRCompartmentTypeEnum.DrySpace:
                    strReval = "Dry space";
                    break;
                case CSRCompartmentTypeEnum.PipeTunnel:
                    strReval = "Pipe tunnel";
                    break;
                case CSRCompartmentTypeEnum.LubricationOilTank:
                    strReval = "Lubricating oil tank";
                    break;
                case CSRCompartmentTypeEnum.MachinerySpace:
                    strReval = "Machinery space";
                    break;
                case CSRCompartmentTypeEnum.External:
                    strReval = "External";
                    break;
                case CSRCompartmentTypeEnum.CellularContainerHold:
                    strReval = "Cellular container hold";
                    break;
                case CSRCompartmentTypeEnum.ChainLocker:
                    strReval = "Chain locker";
                    break;
                case CSRCompartmentTypeEnum.Accommodation:
                    strReval = "Accommodation";
                    break;
                case CSRCompartmentTypeEnum.LiquidChemicalsTank:
                    strReval = "Tank for liquid chemicals";
                    break;
                case CSRCompartmentTypeEnum.LiquefiedGasTank:
                    strReval = "Tank for liquefied gas";
                    break;
                case CSRCompartmentTypeEnum.BrineTank:
                    strReval = "Tank for brine";
                    break;
                case CSRCompartmentTypeEnum.UreaTank:
                    strReval = "Tank for urea";
                    break;
                case CSRCompartmentTypeEnum.RSWTank:
                    strReval = "Tank for RSW";
                    break;
                case CSRCompartmentTypeEnum.CargoHold:
                    strReval = "Cargo hold not intended for bulk";
                    break;
                case CSRCompartmentTypeEnum.SpaceContainingIdependentCargoTanks:
                    strReval = "Space containing independent cargo tanks";
                    break;
                case CSRCompartmentTypeEnum.BilgeTank:
                    strReval = "Bilge tank";
                    break;
                case CSRCompartmentTypeEnum.DrainStorageTank:
                    strReval = "Drain storage tank";
                    break;
                case CSRCompartmentTypeEnum.IndependentLiquefiedGasTank:
                    strReval = "Independent tank for liquefied gas";
                    break;
                case CSRCompartmentTypeEnum.MudTank:
                    strReval = "Mud tank";
                    break;
                case CSRCompartmentTypeEnum.Moonpool:
                    strReval = "Moonpool";
                    break;
                case CSRCompartmentTypeEnum.SeaChest:
                    strReval = "Sea chest";
                    break;
                // Reached by Undefined, which has no case of its own, and by any value not listed
                // above; both give the same text as the initial value.
                default:
                    strReval = "Undefined";
                    break;
            }

            return strReval;
        }
        

        /// <summary>
        /// Goes from index to type to text, e.g. the integer value of FuelOilTank gives Fuel oil
        /// tank.
        /// </summary>
        public static string ShortText(int iIndex) {
            return ShortText(TypeFromIndex(iIndex));
        }

        /// <summary>
        /// Each get builds a new ArrayList, so a caller may change the returned list without
        /// affecting later calls. This base list holds ten tank and space types followed by
        /// Undefined, shown with the text Undefined.
        /// </summary>
        public static  ArrayList DataSource 
        { 
            get {
                return GetArrayList(new List<CSRCompartmentTypeEnum>() {
                    CSRCompartmentTypeEnum.BallastWaterTank, CSRCompartmentTypeEnum.DryBulkCargoHold, CSRCompartmentTypeEnum.OilCargoTank,
                    CSRCompartmentTypeEnum.FuelOilTank, CSRCompartmentTypeEnum.FreshWaterTank, CSRCompartmentTypeEnum.VoidSpace,
                    CSRCompartmentTypeEnum.DrySpace, CSRCompartmentTypeEnum.PipeTunnel, CSRCompartmentTypeEnum.LubricationOilTank,
                    CSRCompartmentTypeEnum.MachinerySpace, CSRCompartmentTypeEnum.Undefined    
                });
            }
        }

        /// <summary>
        /// Same order as DataSource, with ChainLocker added just before Undefined.
        /// </summary>
        public static  ArrayList DataSourceCSRH
        { 
            get {
                return GetArrayList(new List<CSRCompartmentTypeEnum>() {
                    CSRCompartmentTypeEnum.BallastWaterTank, CSRCompartmentTypeEnum.DryBulkCargoHold, CSRCompartmentTypeEnum.OilCargoTank,
                    CSRCompartmentTypeEnum.FuelOilTank, CSRCompartmentTypeEnum.FreshWaterTank, CSRCompartmentTypeEnum.VoidSpace,
                    CSRCompartmentTypeEnum.DrySpace, CSRCompartmentTypeEnum.PipeTunnel, CSRCompartmentTypeEnum.LubricationOilTank,
                    CSRCompartmentTypeEnum.MachinerySpace, CSRCompartmentTypeEnum.ChainLocker, CSRCompartmentTypeEnum.Undefined    
                });
            }
        }
        
        /// <summary>
        /// Reads each entry's RuleCode back as the enum and pairs it with its DisplayString,
        /// keeping the order of DataSourceCSRH. For example, the chain locker entry becomes
        /// ChainLocker with Chain locker.
        /// </summary>
        public static List<KeyValuePair<CSRCompartmentTypeEnum, string>> DataSourceListCSRH
        { 
            get {
                List<KeyValuePair<CSRCompartmentTypeEnum, string>> result = new List<KeyValuePair<CSRCompartmentTypeEnum, string>>();
                foreach (var group in DataSourceCSRH) {
                    result.Add(new KeyValuePair<CSRCompartmentTypeEnum, string>((CSRCompartmentTypeEnum)((CSRCompartmentTypeEntry)group).RuleCode, ((CSRCompartmentTypeEntry)group).DisplayString));
                }
                return result;
            }
        }
        
        /// <summary>
        /// The widest list: every type ShortText names except External, 26 in all. Undefined is
        /// added by hand at the end with the text Other, instead of the Undefined that ShortText
        /// would give.
        /// </summary>
        public static ArrayList DataSourceGALRETO {
            get {
                ArrayList result = GetArrayList(new List<CSRCompartmentTypeEnum>() {
                    CSRCompartmentTypeEnum.BallastWaterTank, CSRCompartmentTypeEnum.DryBulkCargoHold,
                    CSRCompartmentTypeEnum.CargoHold, CSRCompartmentTypeEnum.CellularContainerHold,
                    CSRCompartmentTypeEnum.OilCargoTank, CSRCompartmentTypeEnum.LiquidChemicalsTank, CSRCompartmentTypeEnum.LiquefiedGasTank,
                    CSRCompartmentTypeEnum.BrineTank, CSRCompartmentTypeEnum.UreaTank, CSRCompartmentTypeEnum.RSWTank,
                    CSRCompartmentTypeEnum.FuelOilTank, CSRCompartmentTypeEnum.LubricationOilTank, CSRCompartmentTypeEnum.FreshWaterTank,
                    CSRCompartmentTypeEnum.VoidSpace, CSRCompartmentTypeEnum.DrySpace, CSRCompartmentTypeEnum.Accommodation,
                    CSRCompartmentTypeEnum.PipeTunnel, CSRCompartmentTypeEnum.MachinerySpace, CSRCompartmentTypeEnum.ChainLocker,
                    CSRCompartmentTypeEnum.SpaceContainingIdependentCargoTanks,
                    CSRCompartmentTypeEnum.BilgeTank, CSRCompartmentTypeEnum.DrainStorageTank,CSRCompartmentTypeEnum.IndependentLiquefiedGasTank,
                    CSRCompartmentTypeEnum.MudTank,
                    CSRCompartmentTypeEnum.Moonpool,CSRCompartmentTypeEnum.SeaChest
                });

                // IndexFromType gives Undefined's own integer value, so the Other entry still
                // carries Undefined's code.
                result.Add(new CSRCompartmentTypeEntry(IndexFromType(CSRCompartmentTypeEnum.Undefined), "Other"));
                return result;
            }
        }
        
        public static List<KeyValuePair<CSRCompartmentTypeEnum, string>> DataSourceListGALRETO
        { 
            get {
                List<KeyValuePair<CSRCompartmentTypeEnum, string>> result = new List<KeyValuePair<CSRCompartmentTypeEnum, string>>();
                // Because it reads DataSourceGALRETO, the last pair is Undefined with the text
                // Other.
                foreach (var group in DataSourceGALRETO) {
                    result.Add(new KeyValuePair<CSRCompartmentTypeEnum, string>((CSRCompartmentTypeEnum)((CSRCompartmentTypeEntry)group).RuleCode, ((CSRCompartmentTypeEntry)group).DisplayString));
                }
                return result;
            }
        }

        /// <summary>
        /// Like DataSource, but with LiquefiedGasTank after OilCargoTank and CellularContainerHold
        /// before Undefined.
        /// </summary>
        public static  ArrayList DataSourceMELVENIX {
            get {
                return GetArrayList(new List<CSRCompartmentTypeEnum>(){
                    CSRCompartmentTypeEnum.BallastWaterTank, CSRCompartmentTypeEnum.DryBulkCargoHold, CSRCompartmentTypeEnum.OilCargoTank,
                    CSRCompartmentTypeEnum.LiquefiedGasTank, CSRCompartmentTypeEnum.FuelOilTank, CSRCompartmentTypeEnum.FreshWaterTank, 
                    CSRCompartmentTypeEnum.VoidSpace, CSRCompartmentTypeEnum.DrySpace, CSRCompartmentTypeEnum.PipeTunnel, CSRCompartmentTypeEnum.LubricationOilTank,
                    CSRCompartmentTypeEnum.MachinerySpace, CSRCompartmentTypeEnum.CellularContainerHold, CSRCompartmentTypeEnum.Undefined
                });
            }
        }

        /// <summary>
        /// Starts with an extra entry whose code is -1 and whose text is &lt;all&gt;, followed by
        /// the same ten types as DataSource without Undefined.
        /// </summary>
        public static  ArrayList DataSourceFilter {
            get {
                List<CSRCompartmentTypeEnum> typesWithoutFilter = new List<CSRCompartmentTypeEnum>() {
                    CSRCompartmentTypeEnum.BallastWaterTank, CSRCompartmentTypeEnum.DryBulkCargoHold, CSRCompartmentTypeEnum.OilCargoTank,
                    CSRCompartmentTypeEnum.FuelOilTank, CSRCompartmentTypeEnum.FreshWaterTank, CSRCompartmentTypeEnum.VoidSpace,
                    CSRCompartmentTypeEnum.DrySpace, CSRCompartmentTypeEnum.PipeTunnel, CSRCompartmentTypeEnum.LubricationOilTank,
                    CSRCompartmentTypeEnum.MachinerySpace
                };
                ArrayList result = new ArrayList() {
                    new CSRCompartmentTypeEntry(-1, "<all>")
                };
                // AddRange copies the entries from a fresh list built by GetArrayList, so the
                // <all> entry stays at position 0.
                result.AddRange(GetArrayList(typesWithoutFilter));
                return result;
            }
        }


        /// <summary>
        /// Only these two OBBEBEX lists match; they are kept as separate properties, so changing
        /// one does not change the other.
        /// </summary>
        public static  ArrayList DataSourceOBBEBEX_HSLC {
            get {
                // Fourteen types that include none of DryBulkCargoHold, OilCargoTank or CargoHold,
                // followed by Undefined shown as Other.
                ArrayList result = GetArrayList(new List<CSRCompartmentTypeEnum>(){
                    CSRCompartmentTypeEnum.BallastWaterTank, CSRCompartmentTypeEnum.UreaTank, CSRCompartmentTypeEnum.RSWTank,
                    CSRCompartmentTypeEnum.FuelOilTank, CSRCompartmentTypeEnum.LubricationOilTank,
                    CSRCompartmentTypeEnum.FreshWaterTank, CSRCompartmentTypeEnum.VoidSpace, CSRCompartmentTypeEnum.DrySpace,
                    CSRCompartmentTypeEnum.Accommodation, CSRCompartmentTypeEnum.PipeTunnel, CSRCompartmentTypeEnum.MachinerySpace,
                    CSRCompartmentTypeEnum.ChainLocker, CSRCompartmentTypeEnum.BilgeTank, CSRCompartmentTypeEnum.DrainStorageTank
                });

                // Undefined is shown as "Other", as in DataSourceGALRETO.
                result.Add(new CSRCompartmentTypeEntry(IndexFromType(CSRCompartmentTypeEnum.Undefined), "Other"));
                return result;
            }
        }
        
        public static  ArrayList DataSourceOBBEBEX_RUNAV {
            get {
                ArrayList result = GetArrayList(new List<CSRCompartmentTypeEnum>(){
                    CSRCompartmentTypeEnum.BallastWaterTank, CSRCompartmentTypeEnum.UreaTank, CSRCompartmentTypeEnum.RSWTank,
                    CSRCompartmentTypeEnum.FuelOilTank, CSRCompartmentTypeEnum.LubricationOilTank,
                    CSRCompartmentTypeEnum.FreshWaterTank, CSRCompartmentTypeEnum.VoidSpace, CSRCompartmentTypeEnum.DrySpace,
                    CSRCompartmentTypeEnum.Accommodation, CSRCompartmentTypeEnum.PipeTunnel, CSRCompartmentTypeEnum.MachinerySpace,
                    CSRCompartmentTypeEnum.ChainLocker, CSRCompartmentTypeEnum.BilgeTank, CSRCompartmentTypeEnum.DrainStorageTank
                });

                result.Add(new CSRCompartmentTypeEntry(IndexFromType(CSRCompartmentTypeEnum.Undefined), "Other"));
                return result;
            }
        }

        /// <summary>
        /// Like DataSourceFilter, it puts the code -1 &lt;all&gt; entry first. Its types are those
        /// of DataSourceMELVENIX without LiquefiedGasTank, with Undefined kept at the end.
        /// </summary>
        public static  ArrayList DataSourceFilterMELVENIX {
            get {
                List<CSRCompartmentTypeEnum> typesWithoutFilter = new List<CSRCompartmentTypeEnum>(){
                    CSRCompartmentTypeEnum.BallastWaterTank, CSRCompartmentTypeEnum.DryBulkCargoHold, CSRCompartmentTypeEnum.OilCargoTank,
                    CSRCompartmentTypeEnum.FuelOilTank, CSRCompartmentTypeEnum.FreshWaterTank, CSRCompartmentTypeEnum.VoidSpace,
                    CSRCompartmentTypeEnum.DrySpace, CSRCompartmentTypeEnum.PipeTunnel, CSRCompartmentTypeEnum.LubricationOilTank,
                    CSRCompartmentTypeEnum.MachinerySpace, CSRCompartmentTypeEnum.CellularContainerHold, CSRCompartmentTypeEnum.Undefined
                };
                ArrayList result = new ArrayList() {
                    new CSRCompartmentTypeEntry(-1, "<all>")
                };
                result.AddRange(GetArrayList(typesWithoutFilter));
                return result;
            }
        }

        /// <summary>
        /// Get ArrayList of CSRCompartmentTypeEnum display strings and recalc codes
        /// </summary>
        /// <param name="types"></param>
        /// <returns></returns>
        private static  ArrayList GetArrayList(IEnumerable<CSRCompartmentTypeEnum> types) {
            // Entries keep the order of types, and each is built from IndexFromType and ShortText,
            // so an entry's code is the enum's integer value and its text the sheet name.
            // Duplicates in types give duplicate entries.
            ArrayList result = new ArrayList();
            foreach (CSRCompartmentTypeEnum type in types) {
                result.Add(new CSRCompartmentTypeEntry(IndexFromType(type), ShortText(type)));
            }
            return result;
        }

    }

    /// <summary>
    /// Adds no members to List of CSRCompartmentTypeEnum and only gives that list type a name of
    /// its own.
    /// </summary>
    public class ListCSRCompartmentTypeEnum : List<CSRCompartmentTypeEnum>
    {
    }
}
