/*
 * Gives each of the nineteen ERuNavalStructureType values a localized display name from Resources,
 * and keeps one static list holding a wrapper for every value, created on its first read. Name is
 * worked out on each read, so it tracks the property if the property is reassigned. The enum, the
 * list and Name have to stay in step: a member added to the enum joins the list at once but shows
 * a null Name until a case is added.
 */
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;
using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuNavalStructureTypeClass
    {
        /// <summary>
        /// Numbers run without gaps from Hull = 0 to Docking = 18; the trailing comma after Docking
        /// adds no member.
        /// </summary>
        public enum ERuNavalStructureType
        {
            Hull = 0,
            WeatherExposedStructure = 1,
            WatertightBulkhead = 2,
            TankBoundariesPT1 = 3,
            TankBoundariesPT2 = 4,
            ChainLocker = 5,
            Pool = 6,
            AccomodationDeck = 7,
            MooringDeck = 8,
            MachineryDeck = 9,
            CargoDeck = 10,
            HeliDeck = 11,
            HeliDeckCrash = 12,
            NonWatertightWall = 13,
            BilgeKeel = 14,
            SeaChest = 15,
            BulbousBow = 16,
            PlateStem = 17,
            Docking = 18,
        }

        /// <summary>
        /// Stores the given value only; no check is made, so an undefined number such as 19 is
        /// accepted and later gives a null Name.
        /// </summary>
        public RuNavalStructureTypeClass(ERuNavalStructureType _RuNavalStructureType)
        {
            RuNavalStructureType = _RuNavalStructureType;
        }

        public ERuNavalStructureType RuNavalStructureType { get; set; }

        /// <summary>
        /// Backing store for the shared list; it stays null until RuNavalStructureTypeList is first
        /// read.
        /// </summary>
        private static ObservableCollection<RuNavalStructureTypeClass> _RuNavalStructureTypeList;
        public static ObservableCollection<RuNavalStructureTypeClass> RuNavalStructureTypeList
        {
            get
            {
                // Runs the fill only while the field is null; every later read returns the same
                // collection, so an entry a caller removes stays removed for all readers.
                if (_RuNavalStructureTypeList == null)
                {
                    _RuNavalStructureTypeList = new ObservableCollection<RuNavalStructureTypeClass>();
                    // GetValues lists members by ascending value, so wrappers go in from Hull to
                    // Docking, nineteen in all.
                    foreach (ERuNavalStructureType EnumValue in Enum.GetValues(typeof(ERuNavalStructureType)))
                    {
                        _RuNavalStructureTypeList.Add(new RuNavalStructureTypeClass(EnumValue));
                    }
                }
                return _RuNavalStructureTypeList;
            }

        }

        public string Name
        {
            get
            {
                // Each member maps to its own StructureType_ resource key, and TankBoundariesPT1
                // and PT2 get separate strings. A value not declared in the enum matches no case.
                switch (RuNavalStructureType)
                {
                    case ERuNavalStructureType.Hull:
                        return Resources.StructureType_Hull;
                    case ERuNavalStructureType.WeatherExposedStructure:
                        return Resources.StructureType_WeatherExposedStructure;
                    case ERuNavalStructureType.WatertightBulkhead:
                        return Resources.StructureType_WatertightBulkhead;
                    case ERuNavalStructureType.TankBoundariesPT1:
                        return Resources.StructureType_TankBoundariesPT1;
                    case ERuNavalStructureType.TankBoundariesPT2:
                        return Resources.StructureType_TankBoundariesPT2;
                    case ERuNavalStructureType.ChainLocker:
                        return Resources.StructureType_ChainLocker;
                    case ERuNavalStructureType.Pool:
                        return Resources.StructureType_Pool;
                    case ERuNavalStructureType.AccomodationDeck:
                        return Resources.StructureType_AccomodationDeck;
                    case ERuNavalStructureType.MooringDeck:
                        return Resources.StructureType_MooringDeck;
                    case ERuNavalStructureType.MachineryDeck:
                        return Resources.StructureType_MachineryDeck;
                    case ERuNavalStructureType.CargoDeck:
                        return Resources.StructureType_CargoDeck;
                    case ERuNavalStructureType.HeliDeck:
                        return Resources.StructureType_HeliDeck;
                    case ERuNavalStructureType.HeliDeckCrash:
                        return Resources.StructureType_HeliDeckCrash;
                    case ERuNavalStructureType.NonWatertightWall:
                        return Resources.StructureType_NonWatertightWall;
                    case ERuNavalStructureType.BilgeKeel:
                        return Resources.StructureType_BilgeKeel;
                    case ERuNavalStructureType.SeaChest:
                        return Resources.StructureType_SeaChest;
                    case ERuNavalStructureType.BulbousBow:
                        return Resources.StructureType_BulbousBow;
                    case ERuNavalStructureType.PlateStem:
                        return Resources.StructureType_PlateStem;
                    case ERuNavalStructureType.Docking:
                        return Resources.StructureType_Docking;
                }
                // Reached only for values outside 0 to 18, such as (ERuNavalStructureType)25.
                return null;
            }
        }
    }
}
