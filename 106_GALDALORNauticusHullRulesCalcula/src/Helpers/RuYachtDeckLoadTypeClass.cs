/*
 * Wraps each ERuYachtDeckLoadType value (Distributed, AxleLoad and HelicopterLoad) with a
 * localized Name read from Resources. RuYachtDeckLoadTypeList builds one wrapper per value the
 * first time it is read and hands out that same collection afterwards.
 */
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;
using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuYachtDeckLoadTypeClass
    {
        /// <summary>
        /// Explicit values 0 to 2 make a cast such as (ERuYachtDeckLoadType)1 give AxleLoad.
        /// </summary>
        public enum ERuYachtDeckLoadType
        {
            Distributed = 0,
            AxleLoad = 1,
            HelicopterLoad = 2
        }

        /// <summary>
        /// Stores the value as given, with no range check.
        /// </summary>
        public RuYachtDeckLoadTypeClass(ERuYachtDeckLoadType _RuYachtDeckLoadType)
        {
            RuYachtDeckLoadType = _RuYachtDeckLoadType;
        }

        public ERuYachtDeckLoadType RuYachtDeckLoadType { get; set; }

        /// <summary>
        /// Null until the list is first read; after that it holds the shared collection for all
        /// readers.
        /// </summary>
        private static ObservableCollection<RuYachtDeckLoadTypeClass> _RuYachtDeckLoadTypeList;
        public static ObservableCollection<RuYachtDeckLoadTypeClass> RuYachtDeckLoadTypeList
        {
            get
            {
                if (_RuYachtDeckLoadTypeList == null)
                {
                    _RuYachtDeckLoadTypeList = new ObservableCollection<RuYachtDeckLoadTypeClass>();
                    foreach (ERuYachtDeckLoadType EnumValue in Enum.GetValues(typeof(ERuYachtDeckLoadType)))
                    {
                        _RuYachtDeckLoadTypeList.Add(new RuYachtDeckLoadTypeClass(EnumValue));
                    }
                }
                return _RuYachtDeckLoadTypeList;
            }

        }

        public string Name
        {
            get
            {
                // Looked up on every read; a value outside 0 to 2 matches no case and the getter
                // returns null.
                switch (RuYachtDeckLoadType)
                {
                    case ERuYachtDeckLoadType.Distributed:
                        return Resources.RuYachtDeckLoadType_Distributed;
                    case ERuYachtDeckLoadType.AxleLoad:
                        return Resources.RuYachtDeckLoadType_AxleLoad;
                    case ERuYachtDeckLoadType.HelicopterLoad:
                        return Resources.RuYachtDeckLoadType_HelicopterLoad;
                }
                return null;
            }
        }

    }
}
