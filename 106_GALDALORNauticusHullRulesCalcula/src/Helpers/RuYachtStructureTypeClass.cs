/*
 * Offers the structure types as one shared, observable list of wrapper objects, each pairing an
 * ERuYachtStructureType value with a display name from resources. The static list getter fills the
 * collection once from the enum's values and returns the same instances afterwards, so every
 * caller works on the same entries. Name maps the wrapped value to its resource text each time it
 * is read.
 */
using System;
using System.Resources;
using System.Collections.ObjectModel;


namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuYachtStructureTypeClass
    {
        /// <summary>
        /// Nineteen members with explicit values 0 to 18; the list shows them in value order
        /// because Enum.GetValues sorts by value, so giving a member a different number moves it in
        /// the list. A new member needs its own case in Name, or its name comes out null.
        /// </summary>
        public enum ERuYachtStructureType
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
            Docking = 18
        }

        /// <summary>
        /// Created on the first read of RuYachtStructureTypeList and never cleared or rebuilt, so
        /// entries added to the enum later only appear in a list built after they exist.
        /// </summary>
        static ObservableCollection<RuYachtStructureTypeClass> _RuYachtStructureTypeList = null;

        /// <summary>
        /// The value is stored without a range check; a number outside 0 to 18 is accepted here and
        /// only shows up as a null Name.
        /// </summary>
        public RuYachtStructureTypeClass(ERuYachtStructureType _RuYachtStructureType)
        {
            RuYachtStructureType = _RuYachtStructureType;
        }

        #region Public Properties
        /// <summary>
        /// Settable, so changing an entry taken from the shared list changes it for every holder of
        /// that list.
        /// </summary>
        public ERuYachtStructureType RuYachtStructureType
        {
            get;
            set;
        }

        public static ObservableCollection<RuYachtStructureTypeClass> RuYachtStructureTypeList
        {
            get
            {
                // The null check is the only guard: the first read builds nineteen entries, one
                // per member, and every later read returns the same collection.
                if (_RuYachtStructureTypeList == null)
                {
                    _RuYachtStructureTypeList = new ObservableCollection<RuYachtStructureTypeClass>();

                    foreach (ERuYachtStructureType ruYachtStructureType in Enum.GetValues(typeof(RuYachtStructureTypeClass.ERuYachtStructureType)))
                    {
                        _RuYachtStructureTypeList.Add(new RuYachtStructureTypeClass(ruYachtStructureType));
                    }
                }

                return _RuYachtStructureTypeList;
            }
        }

        public string Name
        {
            get
            {
                // Each case returns the resource text for its member, looked up on every access,
                // so the text follows the resource culture active at the time of reading rather
                // than when the list was built.
                switch (this.RuYachtStructureType)
                {
                    case ERuYachtStructureType.Hull:
                        return Properties.Resources.StructureType_Hull;

                    case ERuYachtStructureType.WeatherExposedStructure:
                        return Properties.Resources.StructureType_WeatherExposedStructure;

                    case ERuYachtStructureType.WatertightBulkhead:
                        return Properties.Resources.StructureType_WatertightBulkhead;

                    case ERuYachtStructureType.TankBoundariesPT1:
                        return Properties.Resources.StructureType_TankBoundariesPT1;

                    case ERuYachtStructureType.TankBoundariesPT2:
                        return Properties.Resources.StructureType_TankBoundariesPT2;

                    case ERuYachtStructureType.ChainLocker:
                        return Properties.Resources.StructureType_ChainLocker;

                    case ERuYachtStructureType.Pool:
                        return Properties.Resources.StructureType_Pool;

                    case ERuYachtStructureType.AccomodationDeck:
                        return Properties.Resources.StructureType_AccomodationDeck;

                    case ERuYachtStructureType.MooringDeck:
                        return Properties.Resources.StructureType_MooringDeck;

                    case ERuYachtStructureType.MachineryDeck:
                        return Properties.Resources.StructureType_MachineryDeck;

                    case ERuYachtStructureType.CargoDeck:
                        return Properties.Resources.StructureType_CargoDeck;

                    case ERuYachtStructureType.HeliDeck:
                        return Properties.Resources.StructureType_HeliDeck;

                    case ERuYachtStructureType.HeliDeckCrash:
                        return Properties.Resources.StructureType_HeliDeckCrash;

                    case ERuYachtStructureType.NonWatertightWall:
                        return Properties.Resources.StructureType_NonWatertightWall;

                    case ERuYachtStructureType.BilgeKeel:
                        return Properties.Resources.StructureType_BilgeKeel;

                    case ERuYachtStructureType.SeaChest:
                        return Properties.Resources.StructureType_SeaChest;

                    case ERuYachtStructureType.BulbousBow:
                        return Properties.Resources.StructureType_BulbousBow;

                    case ERuYachtStructureType.PlateStem:
                        return Properties.Resources.StructureType_PlateStem;

                    case ERuYachtStructureType.Docking:
                        return Properties.Resources.StructureType_Docking;

                    // Reached only by a value outside the nineteen declared members, e.g.
                    // (ERuYachtStructureType)19, which gives null.
                    default:
                        return null;
                }
            }
        }
        #endregion
    }
}
