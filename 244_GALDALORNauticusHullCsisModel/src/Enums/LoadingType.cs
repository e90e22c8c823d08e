/*
 * Turns loading condition types into text and into lists for selection controls. LoadingTypeEntry
 * pairs an int code with a display string, and LoadingType translates between LoadingTypeEnum
 * members and a fixed 0 to 20 list position. TypeFromIndex, IndexFromType and ShortText all follow
 * that same 21-row table, so a type added there must be added to each switch and to Count. Each
 * DataSource property builds a new list on every read, in the order the user will see. Most lists
 * store the enum cast to int as the code, while lists built through GetArrayList store the table
 * position from IndexFromType instead.
 */
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;

namespace GALDALOR.Nauticus.Hull.CsisModel.Enums
{
    /// <summary>
    /// Entry for enum LoadingTypeEnum
    /// </summary>
    public class LoadingTypeEntry
    {
        /// <summary>
        /// Construct from enum
        /// </summary>
        /// <param name="condition"></param>
        /// <param name="displayString"></param>
        public LoadingTypeEntry(int condition, string displayString)
        {
            // Both values are stored exactly as passed, with no check. The condition may be an
            // enum value cast to int or, for lists built by GetArrayList, a list position, so a
            // reader of Condition must know which list the entry came from.
            this._condition = condition;
            this._displayString = displayString;
        }

        /// <summary>
        /// Condition value
        /// </summary>
        public int Condition
        {
            // Read back unchanged. The entry does not check that the value names a LoadingTypeEnum
            // member.
            get
            {
                return _condition;
            }
            // Setting the value does not update DisplayString, so changing one without the other
            // leaves an entry whose text names a different type.
            set
            {
                _condition = value;
            }
        }
        /// <summary>
        /// Any int is accepted here, including values that match no enum member.
        /// </summary>
        private int _condition;

        /// <summary>
        /// Display string
        /// </summary>
        public string DisplayString
        {
            // Returns the text given to the constructor or set later. It is normally the result of
            // LoadingType.ShortText.
            get
            {
                return _displayString;
            }
            // The property is writable, so a bound control can replace the text without going
            // through ShortText.
            set 
            {
                _displayString = value;
            }
        }
        /// <summary>
        /// Can hold null if the caller passes null; nothing here substitutes a default.
        /// </summary>
        private string _displayString;
    }

    /// <summary>
    /// Provide names and recommended data source for loading condition types
    /// </summary>
    public class LoadingType
    {
        // Loading type codes as stored in mLoadingType, for code that switches on the int.
        public const int FULL_LOAD = (int)LoadingTypeEnum.Full;
        /// <summary>
        /// These are const, so the enum value is copied into each assembly that uses them at
        /// compile time. Renumbering LoadingTypeEnum means code using these names must be rebuilt
        /// to see the new values. Only six types have a constant here; Inter, BallastHarbour and
        /// the rest are reached through the enum.
        /// </summary>
        public const int BALLAST = (int)LoadingTypeEnum.Ballast;
        public const int HOMOGENEOUS = (int)LoadingTypeEnum.Homogenous;
        public const int ALTERNATE = (int)LoadingTypeEnum.Alternate;
        public const int HEAVY_BALLAST = (int)LoadingTypeEnum.HeavyBallast;
        public const int MFULL = (int)LoadingTypeEnum.MFull;

        /// <summary>
        /// Number of loading condition types
        /// </summary>
        public static int Count
        {
            // Fixed at 21 to match the cases 0 to 20 in TypeFromIndex and IndexFromType. It is not
            // read from the enum, so adding a member to LoadingTypeEnum does not change it.
            get { return 21; }
        }

        /// <summary>
        /// Provide loading condition type from list index
        /// </summary>
        /// <param name="index">zero based list index</param>
        public static LoadingTypeEnum TypeFromIndex(int index)
        {
            // Starts as Undefined, but every branch below assigns a value, including the default
            // branch.
            LoadingTypeEnum type = LoadingTypeEnum.Undefined;
            // Position to type, for example index 5 gives Alternate and index 16 gives IGC.
            // Positions 0 to 20 follow the order of ShortText's cases.
            switch (index)
            {
                case 0:
                    type = LoadingTypeEnum.Undefined;
                    break;
                case 1:
                    type = LoadingTypeEnum.Full;
                    break;
                case 2:
                    type = LoadingTypeEnum.Ballast;
                    break;
                case 3:
                    type = LoadingTypeEnum.Inter;
                    break;
                case 4:
                    type = LoadingTypeEnum.Homogenous;
                    break;
                case 5:
                    type = LoadingTypeEnum.Alternate;
                    break;
                case 6:
                    type = LoadingTypeEnum.HeavyBallast;
                    break;
                case 7:
                    type = LoadingTypeEnum.BallastHarbour;
                    break;
                case 8:
                    type = LoadingTypeEnum.MFull;
                    break;
                case 9:
                    type = LoadingTypeEnum.UserDefined;
                    break;
                case 10:
                    type = LoadingTypeEnum.Partial;
                    break;
                case 11:
                    type = LoadingTypeEnum.SteelCoil;
                    break;
                case 12:
                    type = LoadingTypeEnum.MaximumFilled;
                    break;
                case 13:
                    type = LoadingTypeEnum.MaximumEmpty;
                    break;
                case 14:
                    type = LoadingTypeEnum.MinimumFilled;
                    break;
                case 15:
                    type = LoadingTypeEnum.MinimumEmpty;
                    break;
                case 16:
                    type = LoadingTypeEnum.IGC;
                    break;
                case 17:
                    type = LoadingTypeEnum.Transit;
                    break;
                case 18:
                    type = LoadingTypeEnum.Operating;
                    break;
                case 19:
                    type = LoadingTypeEnum.SpecialOperationSandSD;
                    break;
                case 20:
                    type = LoadingTypeEnum.SpecialOperationS;
                    break;
                default:
                    // An index outside 0 to 20, such as 25 or -1, is not rejected. It is cast
                    // straight to the enum, which can yield a value with no named member.
                    type = (LoadingTypeEnum)index;
                    break;
            }
            return type;
        }

        /// <summary>
        /// Provide list index from loading condition type
        /// </summary>
        /// <param name="type">loading condition type</param>
        public static int IndexFromType(LoadingTypeEnum type)
        {
            // Starts at 0 (the Undefined row), but every branch below overwrites it.
            int index = 0;
            // Inverse of TypeFromIndex for the 21 listed members, for example Alternate gives 5
            // and TypeFromIndex(5) gives Alternate back.
            switch (type)
            {
                case LoadingTypeEnum.Undefined:
                    index = 0;
                    break;
                case LoadingTypeEnum.Full:
                    index = 1;
                    break;
                case LoadingTypeEnum.Ballast:
                    index = 2;
                    break;
                case LoadingTypeEnum.Inter:
                    index = 3;
                    break;
                case LoadingTypeEnum.Homogenous:
                    index = 4;
                    break;
                case LoadingTypeEnum.Alternate:
                    index = 5;
                    break;
                case LoadingTypeEnum.HeavyBallast:
                    index = 6;
                    break;
                case LoadingTypeEnum.BallastHarbour:
                    index = 7;
                    break;
                case LoadingTypeEnum.MFull:
                    index = 8;
                    break;
                case LoadingTypeEnum.UserDefined:
                    index = 9;
                    break;
                case LoadingTypeEnum.Partial:
                    index = 10;
                    break;
                case LoadingTypeEnum.SteelCoil:
                    index = 11;
                    break;
                case LoadingTypeEnum.MaximumFilled:
                    index = 12;
                    break;
                case LoadingTypeEnum.MaximumEmpty:
                    index = 13;
                    break;
                case LoadingTypeEnum.MinimumFilled:
                    index = 14;
                    break;
                case LoadingTypeEnum.MinimumEmpty:
                    index = 15;
                    break;
                case LoadingTypeEnum.IGC:
                    index = 16;
                    break;
                case LoadingTypeEnum.Transit:
                    index = 17;
                    break;
                case LoadingTypeEnum.Operating:
                    index = 18;
                    break;
                case LoadingTypeEnum.SpecialOperationSandSD:
                    index = 19;
                    break;
                case LoadingTypeEnum.SpecialOperationS:
                    index = 20;
                    break;
                default:
                    // A value not in the table comes back as its own int, mirroring the default of
                    // TypeFromIndex. Such a result is a raw enum value, not a position below
                    // Count.
                    index = (int)type;
                    break;
            }
            return index;
        }

        /// <summary>
        /// Provide enum name for loading condition type
        /// </summary>
        /// <param name="type">loading condition type</param>
        /// <returns>string</returns>
        public static string ShortText(LoadingTypeEnum type)
        {
            // "Other" is both the text for Undefined and the fallback for any value the switch
            // does not name, so the two cannot be told apart from the text.
            string strShortText = "Other";
            switch (type)
            {
                case LoadingTypeEnum.Undefined:
                    strShortText = "Other";
                    break;
                case LoadingTypeEnum.Full:
                    strShortText = "Full load";
                    break;
                case LoadingTypeEnum.Ballast:
                    strShortText = "Ballast";
                    break;
                case LoadingTypeEnum.Inter:
                    strShortText = "Intermediate";
                    break;
                case LoadingTypeEnum.Homogenous:
                    strShortText = "Homogeneous";
                    break;
                case LoadingTypeEnum.Alternate:
                    strShortText = "Alternate";
                    break;
                case LoadingTypeEnum.HeavyBallast:
                    strShortText = "Heavy ballast";
                    break;
                case LoadingTypeEnum.BallastHarbour:
                    strShortText = "Ballast harbour";
                    break;
                case LoadingTypeEnum.MFull:
                    strShortText = "MFull";
                    break;
                case LoadingTypeEnum.UserDefined:
                    strShortText = "User defined";
                    break;
                case LoadingTypeEnum.Partial:
                    strShortText = "Partial load";
                    break;
                case LoadingTypeEnum.SteelCoil:
                    strShortText = "Steel coil";
                    break;
                case LoadingTypeEnum.MaximumFilled:
                    strShortText = "Maximum - Filled";
                    break;
                case LoadingTypeEnum.MaximumEmpty:
                    strShortText = "Maximum - Empty";
                    break;
                case LoadingTypeEnum.MinimumFilled:
                    strShortText = "Minimum - Filled";
                    break;
                case LoadingTypeEnum.MinimumEmpty:
                    strShortText = "Minimum - Empty";
                    break;
                case LoadingTypeEnum.IGC:
                    strShortText = "IGC load";
                    break;
                case LoadingTypeEnum.Transit:
                    strShortText = "Transit";
                    break;
                case LoadingTypeEnum.Operating:
                    strShortText = "Operating";
                    break;
                case LoadingTypeEnum.SpecialOperationSandSD:
                    strShortText = "S and S+D";
                    break;
                case LoadingTypeEnum.SpecialOperationS:
                    strShortText = "S";
                    break;
                default:
                    break;
            }
            return strShortText;
        }

        /// <summary>
        /// Provide enum name for loading condition type
        /// </summary>
        /// <param name="index">zero based list index</param>
        /// <returns>string</returns>
        public static string ShortText(int index)
        {
            // Takes a list position, not an enum value. For example ShortText(3) goes through
            // TypeFromIndex(3), which gives Inter, so it returns "Intermediate". An int holding a
            // cast enum value only gives the right text where that value equals its position.
            return ShortText(TypeFromIndex(index));
        }

        /// <summary>
        /// Recommended profile loading data source
        /// </summary>
        public static List<LoadingTypeEntry> DataSource
        {
            get
            {
                // A new list is built on each read, so callers can add, remove or reorder entries
                // without affecting other users. The order here is the order shown.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Full, ShortText(LoadingTypeEnum.Full)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Ballast, ShortText(LoadingTypeEnum.Ballast)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Homogenous, ShortText(LoadingTypeEnum.Homogenous)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Alternate, ShortText(LoadingTypeEnum.Alternate)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.HeavyBallast, ShortText(LoadingTypeEnum.HeavyBallast)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.BallastHarbour, ShortText(LoadingTypeEnum.BallastHarbour)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.MFull, ShortText(LoadingTypeEnum.MFull))
                };
            }
        }
        
        /// <summary>
        /// Recommended CSR Tank data source
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceCSRTank
        {
            get
            {
                // Only Full and Ballast. DataSourceCSRHTankFatigue and DataSourceDNVRV5Other build
                // the same two entries in the same order.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Full,   ShortText(LoadingTypeEnum.Full)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Ballast,    ShortText(LoadingTypeEnum.Ballast))
                };
            }
        }

        /// <summary>
        /// Recommended CSR Bulk data source
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceCSRBulk
        {
            get
            {
                // Five types with MFull second. DataSourceCSRBulkFatigue below is the same set
                // without MFull.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Homogenous,   ShortText(LoadingTypeEnum.Homogenous)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.MFull,        ShortText(LoadingTypeEnum.MFull)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Alternate,    ShortText(LoadingTypeEnum.Alternate)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Ballast,      ShortText(LoadingTypeEnum.Ballast)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.HeavyBallast, ShortText(LoadingTypeEnum.HeavyBallast))
                };
            }
        }

        /// <summary>
        /// Recommended CSR Bulk Fatigue data source
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceCSRBulkFatigue
        {
            get
            {
                // Same order as DataSourceCSRBulk minus MFull: Homogenous, Alternate, Ballast,
                // HeavyBallast.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Homogenous,   ShortText(LoadingTypeEnum.Homogenous)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Alternate,    ShortText(LoadingTypeEnum.Alternate)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Ballast,      ShortText(LoadingTypeEnum.Ballast)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.HeavyBallast, ShortText(LoadingTypeEnum.HeavyBallast))
                };
            }
        }

        /// <summary>
        /// Recommended MELVENIX General data source
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceMELVENIXGeneral
        {
            get
            {
                // Includes UserDefined, which the CSR lists above do not offer.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Full,       ShortText(LoadingTypeEnum.Full)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Ballast,    ShortText(LoadingTypeEnum.Ballast)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.UserDefined,    ShortText(LoadingTypeEnum.UserDefined))
                };
            }
        }

        /// <summary>
        /// Recommended MELVENIX Bulk data source
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceMELVENIXBulk
        {
            get
            {
                // Ballast comes first here, unlike the CSR bulk lists, which begin with
                // Homogenous.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Ballast,      ShortText(LoadingTypeEnum.Ballast)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Homogenous,   ShortText(LoadingTypeEnum.Homogenous)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Alternate,    ShortText(LoadingTypeEnum.Alternate)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.UserDefined,    ShortText(LoadingTypeEnum.UserDefined))
                };
            }
        }
        
        /// <summary>
        /// Recommended CSRH BULK data source
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceCSRHBulk
        {
            get
            {
                // Same four types and order as DataSourceCSRHBulkFatigue. The two are built
                // separately, so editing one does not change the other.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Homogenous,   ShortText(LoadingTypeEnum.Homogenous)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Alternate,    ShortText(LoadingTypeEnum.Alternate)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Ballast,    ShortText(LoadingTypeEnum.Ballast)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.HeavyBallast,    ShortText(LoadingTypeEnum.HeavyBallast))
                };
            }
        }

        /// <summary>
        /// Recommended CSR BULK with steel coil data source
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceCSRHBulkWithSteelCoil
        {
            get
            {
                // The DataSourceCSRHBulk four, followed by SteelCoil, Full and Partial, in that
                // order.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Homogenous,   ShortText(LoadingTypeEnum.Homogenous)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Alternate,    ShortText(LoadingTypeEnum.Alternate)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Ballast,    ShortText(LoadingTypeEnum.Ballast)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.HeavyBallast,    ShortText(LoadingTypeEnum.HeavyBallast)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.SteelCoil,    ShortText(LoadingTypeEnum.SteelCoil)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Full,    ShortText(LoadingTypeEnum.Full)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Partial,    ShortText(LoadingTypeEnum.Partial))
                };
            }
        }
        
        /// <summary>
        /// Recommended CSRH BULK Combination Carrier Tank data source
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceCSRHBulkCombinationCarrier
        {
            get
            {
                // The steel coil list above without SteelCoil: Homogenous, Alternate, Ballast,
                // HeavyBallast, Full, Partial.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Homogenous,   ShortText(LoadingTypeEnum.Homogenous)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Alternate,    ShortText(LoadingTypeEnum.Alternate)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Ballast,    ShortText(LoadingTypeEnum.Ballast)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.HeavyBallast,    ShortText(LoadingTypeEnum.HeavyBallast)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Full,    ShortText(LoadingTypeEnum.Full)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Partial,    ShortText(LoadingTypeEnum.Partial))
                };
            }
        }
        
        /// <summary>
        /// Recommended CSR H Tank data source
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceCSRHTank
        {
            get
            {
                // Partial sits between Full and Ballast, so Ballast is the third item, not the
                // second as in the other tank lists.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Full,   ShortText(LoadingTypeEnum.Full)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Partial,   ShortText(LoadingTypeEnum.Partial)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Ballast,    ShortText(LoadingTypeEnum.Ballast))
                };
            }
        }
        
        /// <summary>
        /// Recommended CSRH Bulk Fatigue data source
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceCSRHBulkFatigue
        {
            get
            {
                // Homogenous, Alternate, Ballast, HeavyBallast.
                // DataSourceCSRHBulkCombinationCarrierFatigue builds on this property.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Homogenous,   ShortText(LoadingTypeEnum.Homogenous)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Alternate,    ShortText(LoadingTypeEnum.Alternate)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Ballast,    ShortText(LoadingTypeEnum.Ballast)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.HeavyBallast,    ShortText(LoadingTypeEnum.HeavyBallast))
                };
            }
        }

        /// <summary>
        /// Recommended CSRH BULK Combination Carrier Fatigue data source
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceCSRHBulkCombinationCarrierFatigue
        {
            get
            {
                // Relies on DataSourceCSRHBulkFatigue returning a new list on each read. Adding
                // Full here changes only this copy, so later reads of DataSourceCSRHBulkFatigue
                // still return four items.
                var dataSource = DataSourceCSRHBulkFatigue;
                // Full goes at the end, giving Homogenous, Alternate, Ballast, HeavyBallast, Full.
                dataSource.Add(new LoadingTypeEntry((int)LoadingTypeEnum.Full,    ShortText(LoadingTypeEnum.Full)));

                return dataSource;
            }
        }

        /// <summary>
        /// Recommended CSRH Tanker Tank data source
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceCSRHTankFatigue
        {
            get
            {
                // Built the same way as DataSourceCSRTank, with Full then Ballast.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Full,   ShortText(LoadingTypeEnum.Full)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Ballast,    ShortText(LoadingTypeEnum.Ballast))
                };
            }
        }
        
        /// <summary>
        /// Recommended CSRH Flooding data source
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceCSRHFlooding
        {
            get
            {
                // Full, Homogenous and Alternate. The General and TrvBhd lists below split this
                // set into Full alone and the other two.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Full,   ShortText(LoadingTypeEnum.Full)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Homogenous,   ShortText(LoadingTypeEnum.Homogenous)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Alternate,    ShortText(LoadingTypeEnum.Alternate))
                };
            }
        }

        /// <summary>
        /// Recommended CSRH FloodingGeneral data source
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceCSRHFloodingGeneral
        {
            get
            {
                // A one-item list, so a control bound to it offers only Full.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Full,   ShortText(LoadingTypeEnum.Full))
                };
            }
        }

        /// <summary>
        /// Recommended CSRH FloodingTrvBhd data source
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceCSRHFloodingTrvBhd
        {
            get
            {
                // The flooding list without Full.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Homogenous,   ShortText(LoadingTypeEnum.Homogenous)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Alternate,    ShortText(LoadingTypeEnum.Alternate))
                };
            }
        }

        /// <summary>
        /// Recommended MELVENIX RV5 Tank DataSource
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceDNVRV5Tank
        {
            get
            {
                // Unlike the lists around it, this one goes through GetArrayList, so each
                // Condition holds the IndexFromType position (Full 1, Ballast 2, IGC 16) rather
                // than the enum cast to int. Those match only if the enum's numbers equal the
                // table positions.
                return GetArrayList(new List<LoadingTypeEnum> 
                                    { 
                                        LoadingTypeEnum.Full,
                                        LoadingTypeEnum.Ballast,
                                        LoadingTypeEnum.IGC
                                    });
            }
        }

        /// <summary>
        /// Recommended MELVENIX RV5 Dry cargo DataSource
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceDNVRV5DryCargo
        {
            get
            {
                // Homogenous, Alternate and Ballast, with no Full entry.
                return new List<LoadingTypeEntry>()
                {
                   new LoadingTypeEntry((int)LoadingTypeEnum.Homogenous,   ShortText(LoadingTypeEnum.Homogenous)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Alternate,    ShortText(LoadingTypeEnum.Alternate)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Ballast,    ShortText(LoadingTypeEnum.Ballast))
                };
            }
        }

        /// <summary>
        /// Recommended MELVENIX RV5 Steel coil DataSource
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceDNVRV5DryCargoWithSteelCoil
        {
            get
            {
                // The dry cargo list above with SteelCoil added at the end.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Homogenous,   ShortText(LoadingTypeEnum.Homogenous)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Alternate,    ShortText(LoadingTypeEnum.Alternate)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Ballast,    ShortText(LoadingTypeEnum.Ballast)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.SteelCoil,    ShortText(LoadingTypeEnum.SteelCoil))
                };
            }
        }

        /// <summary>
        /// Recommended MELVENIX RV5 SpecialOperation DataSource
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceDNVRV5SpecialOperation
        {
            get
            {
                // Holds only the two special operation types. Their texts come from ShortText, "S
                // and S+D" and "S".
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.SpecialOperationSandSD,    ShortText(LoadingTypeEnum.SpecialOperationSandSD)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.SpecialOperationS,    ShortText(LoadingTypeEnum.SpecialOperationS))

                };
            }
        }

        /// <summary>
        /// Recommended MELVENIX RV5 Other DataSource
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceDNVRV5Other
        {
            get
            {
                // Full then Ballast, the same pair as the CSR tank lists.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Full,   ShortText(LoadingTypeEnum.Full)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Ballast,    ShortText(LoadingTypeEnum.Ballast))
                };
            }
        }
        
        /// <summary>
        /// Recommended MELVENIX RV5 Flooding DataSource
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceDNVRV5Flooding
        {
            get
            {
                // Same three types in the same order as DataSourceCSRHFlooding.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Full,   ShortText(LoadingTypeEnum.Full)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Homogenous,   ShortText(LoadingTypeEnum.Homogenous)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Alternate,    ShortText(LoadingTypeEnum.Alternate))
                };
            }
        }

        /// <summary>
        /// Recommended MELVENIX RV5 FloodingGeneral DataSource
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceDNVRV5FloodingGeneral
        {
            get
            {
                // Full alone, like DataSourceCSRHFloodingGeneral.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Full,   ShortText(LoadingTypeEnum.Full))
                };
            }
        }

        /// <summary>
        /// Recommended MELVENIX RV5 FloodingTrvBhd DataSource
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceDNVRV5FloodingTrvBhd
        {
            get
            {
                // Homogenous and Alternate, like DataSourceCSRHFloodingTrvBhd.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Homogenous,   ShortText(LoadingTypeEnum.Homogenous)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Alternate,    ShortText(LoadingTypeEnum.Alternate))
                };
            }
        }

        /// <summary>
        /// Recommended MELVENIX RV5 GeneralFatigue DataSource
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceDNVRV5GeneralFatigue
        {
            get
            {
                // Full, Ballast and UserDefined, the same set as DataSourceMELVENIXGeneral.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Full,   ShortText(LoadingTypeEnum.Full)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Ballast,    ShortText(LoadingTypeEnum.Ballast)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.UserDefined,    ShortText(LoadingTypeEnum.UserDefined))
                };
            }
        }

        /// <summary>
        /// Recommended MELVENIX RV5 ContainerFatigue DataSource
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceDNVRV5ContainerFatigue
        {
            get
            {
                // The only list with the four maximum and minimum filled and empty types, plus
                // UserDefined last.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.MaximumFilled,   ShortText(LoadingTypeEnum.MaximumFilled)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.MaximumEmpty,   ShortText(LoadingTypeEnum.MaximumEmpty)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.MinimumFilled,   ShortText(LoadingTypeEnum.MinimumFilled)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.MinimumEmpty,   ShortText(LoadingTypeEnum.MinimumEmpty)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.UserDefined,    ShortText(LoadingTypeEnum.UserDefined))
                };
            }
        }

        /// <summary>
        /// Recommended MELVENIX RV5 DryCargoFatigue DataSource
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceDNVRV5DryCargoFatigue
        {
            get
            {
                // The RV5 dry cargo list plus UserDefined at the end.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Homogenous,   ShortText(LoadingTypeEnum.Homogenous)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Alternate,    ShortText(LoadingTypeEnum.Alternate)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Ballast,    ShortText(LoadingTypeEnum.Ballast)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.UserDefined,    ShortText(LoadingTypeEnum.UserDefined))
                };
            }
        }
        
        /// <summary>
        /// Builds entries from a sequence of types, keeping the input order and any duplicates. The
        /// code stored is the table position from IndexFromType, not the enum value. For a type
        /// outside the table, IndexFromType falls back to the enum's own int. An empty sequence
        /// gives an empty list.
        /// </summary>
        private static List<LoadingTypeEntry> GetArrayList(IEnumerable<LoadingTypeEnum> types)
        {
            var list = new List<LoadingTypeEntry>();
            foreach (var loadingTypeEnum in types)
            {
                // Each type goes through both IndexFromType and ShortText. For example, IGC gives
                // an entry with code 16 and text "IGC load".
                list.Add(new LoadingTypeEntry(IndexFromType(loadingTypeEnum), ShortText(loadingTypeEnum)));
            }
            return list;
        }

        /// <summary>
        /// Recommended MELVENIX HSLC Other DataSource
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceHSLCOther
        {
            get
            {
                // A single Full entry. The HSLC flooding list and both RUNAV lists below are
                // identical to it.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Full,   ShortText(LoadingTypeEnum.Full))
                };
            }
        }

        /// <summary>
        /// Recommended MELVENIX HSLC Flooding DataSource
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceHSLCFlooding
        {
            get
            {
                // Same single Full entry as DataSourceHSLCOther, built as a separate list.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Full,   ShortText(LoadingTypeEnum.Full))
                };
            }
        }
        
        /// <summary>
        /// Recommended MELVENIX RUNAV Other DataSource
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceRUNAVOther
        {
            get
            {
                // Full only, the same as the HSLC lists.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Full,   ShortText(LoadingTypeEnum.Full))
                };
            }
        }

        /// <summary>
        /// Recommended MELVENIX RUNAV Flooding DataSource
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceRUNAVFlooding
        {
            get
            {
                // Full only. Each read returns a new one-item list.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Full,   ShortText(LoadingTypeEnum.Full))
                };
            }
        }

        /// <summary>
        /// Recommended OBBEBEX OIW Fatigue data source
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceOBBEBEXOffshoreDrillingOrWellInterventionUnitFatigue
        {
            get
            {
                // Operating comes before Transit, and this is the only list offering those two
                // types.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Operating,   ShortText(LoadingTypeEnum.Operating)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Transit,   ShortText(LoadingTypeEnum.Transit))
                };
            }
        }
        
        /// <summary>
        /// Recommended OBBEBEX OPSU Fatigue data source
        /// </summary>
        public static List<LoadingTypeEntry> DataSourceOBBEBEXOffshoreProductionAndStorageUnitFatigue
        {
            get
            {
                // Full, Ballast and UserDefined in the same order as DataSourceMELVENIXGeneral and
                // DataSourceDNVRV5GeneralFatigue.
                return new List<LoadingTypeEntry>()
                {
                    new LoadingTypeEntry((int)LoadingTypeEnum.Full,   ShortText(LoadingTypeEnum.Full)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.Ballast,    ShortText(LoadingTypeEnum.Ballast)),
                    new LoadingTypeEntry((int)LoadingTypeEnum.UserDefined,    ShortText(LoadingTypeEnum.UserDefined))
                };
            }
        }
    }
}
