/*
 * Lists the five ERuYachtDeckType values as wrappers with a localized Name from Resources,
 * building the static list once on first read and sharing it after that. Name is derived from the
 * current value each time it is read.
 */
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;
using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuYachtDeckTypeClass
    {
        /// <summary>
        /// Values 0 to 4 set the list order, so AccomodationDeck comes before HangarDeck in the
        /// list.
        /// </summary>
        public enum ERuYachtDeckType
        {
            General = 0,
            MachineryDeck = 1,
            MooringDeck = 2,
            AccomodationDeck = 3,
            HangarDeck = 4
        }

        public RuYachtDeckTypeClass(ERuYachtDeckType _RuYachtDeckType)
        {
            RuYachtDeckType = _RuYachtDeckType;
        }

        public ERuYachtDeckType RuYachtDeckType { get; set; }

        private static ObservableCollection<RuYachtDeckTypeClass> _RuYachtDeckTypeList;
        public static ObservableCollection<RuYachtDeckTypeClass> RuYachtDeckTypeList
        {
            get
            {
                if (_RuYachtDeckTypeList == null)
                {
                    // Created only while the field is null, so the five wrappers are added once.
                    _RuYachtDeckTypeList = new ObservableCollection<RuYachtDeckTypeClass>();
                    foreach (ERuYachtDeckType EnumValue in Enum.GetValues(typeof(ERuYachtDeckType)))
                    {
                        _RuYachtDeckTypeList.Add(new RuYachtDeckTypeClass(EnumValue));
                    }
                }
                return _RuYachtDeckTypeList;
            }

        }

        public string Name
        {
            get
            {
                // Case order does not affect the result: HangarDeck is tested before
                // AccomodationDeck, yet each maps only to its own key. Resource keys drop the Deck
                // suffix; for example, MachineryDeck reads RuYachtDeckType_Machinery.
                switch (RuYachtDeckType)
                {
                    case ERuYachtDeckType.General:
                        return Resources.RuYachtDeckType_General;
                    case ERuYachtDeckType.MachineryDeck:
                        return Resources.RuYachtDeckType_Machinery;
                    case ERuYachtDeckType.MooringDeck:
                        return Resources.RuYachtDeckType_Mooring;
                    case ERuYachtDeckType.HangarDeck:
                        return Resources.RuYachtDeckType_Hangar;
                    case ERuYachtDeckType.AccomodationDeck:
                        return Resources.RuYachtDeckType_Accomodation;
                }
                // Any value outside 0 to 4 ends here.
                return null;
            }
        }

    }
}
