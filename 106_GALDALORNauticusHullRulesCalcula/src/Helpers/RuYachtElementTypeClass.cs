/*
 * Pairs each of the nine ERuYachtElementType values with a localized display name from Resources,
 * and keeps one static list holding a wrapper per value. The list is made on the first read of
 * RuYachtElementTypeList and the same instance is returned after that, so changes one caller makes
 * to it are seen by all. Name is evaluated on each read from the current RuYachtElementType.
 */
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;
using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuYachtElementTypeClass
    {
        /// <summary>
        /// Values run 0 to 8 without gaps, so GetValues yields GeneralShell first and AftEndWall
        /// last.
        /// </summary>
        public enum ERuYachtElementType
        {
            GeneralShell = 0,
            BowDoor = 1,
            StemStructure = 2,
            WeatherDeck = 3,
            ObservationDeck = 4,
            UnprotectedFrontWall = 5,
            ProtectedFrontWall = 6,
            SideWall = 7,
            AftEndWall = 8
        }

        /// <summary>
        /// Accepts any value, including an undefined number such as 9, whose Name is then null.
        /// </summary>
        public RuYachtElementTypeClass(ERuYachtElementType _RuYachtElementType)
        {
            RuYachtElementType = _RuYachtElementType;
        }

        public ERuYachtElementType RuYachtElementType { get; set; }

        private static ObservableCollection<RuYachtElementTypeClass> _RuYachtElementTypeList;
        public static ObservableCollection<RuYachtElementTypeClass> RuYachtElementTypeList
        {
            get
            {
                if (_RuYachtElementTypeList == null)
                {
                    // Filled once with nine wrappers in value order.
                    _RuYachtElementTypeList = new ObservableCollection<RuYachtElementTypeClass>();
                    foreach (ERuYachtElementType EnumValue in Enum.GetValues(typeof(ERuYachtElementType)))
                    {
                        _RuYachtElementTypeList.Add(new RuYachtElementTypeClass(EnumValue));
                    }
                }
                return _RuYachtElementTypeList;
            }

        }

        public string Name
        {
            get
            {
                // Each member reads its own RuYachtElementType_ resource key, with
                // UnprotectedFrontWall and ProtectedFrontWall kept as separate strings.
                switch (RuYachtElementType)
                {
                    case ERuYachtElementType.GeneralShell:
                        return Resources.RuYachtElementType_GeneralShell;
                    case ERuYachtElementType.BowDoor:
                        return Resources.RuYachtElementType_BowDoor;
                    case ERuYachtElementType.StemStructure:
                        return Resources.RuYachtElementType_StemStructure;
                    case ERuYachtElementType.WeatherDeck:
                        return Resources.RuYachtElementType_WeatherDeck;
                    case ERuYachtElementType.ObservationDeck:
                        return Resources.RuYachtElementType_ObservationDeck;
                    case ERuYachtElementType.UnprotectedFrontWall:
                        return Resources.RuYachtElementType_UnprotectedFrontWall;
                    case ERuYachtElementType.ProtectedFrontWall:
                        return Resources.RuYachtElementType_ProtectedFrontWall;
                    case ERuYachtElementType.SideWall:
                        return Resources.RuYachtElementType_SideWall;
                    case ERuYachtElementType.AftEndWall:
                        return Resources.RuYachtElementType_AftEndWall;
                }
                // Reached only for a value outside 0 to 8.
                return null;
            }
        }

    }
}
