/*
 * Gives each ERuYachtCPType value a localized Name from Resources, and keeps one shared list of
 * wrappers that is built on its first read and returned unchanged after that.
 */
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;
using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuYachtCPTypeClass
    {
        /// <summary>
        /// Values 0 to 2 fix the list order: PlatePillar, Stiffener, Girder.
        /// </summary>
        public enum ERuYachtCPType
        {
            PlatePillar = 0,
            Stiffener = 1,
            Girder = 2
        }

        public RuYachtCPTypeClass(ERuYachtCPType _RuYachtCPType)
        {
            RuYachtCPType = _RuYachtCPType;
        }

        /// <summary>
        /// Settable after construction; Name reads it each time, so reassigning it changes the
        /// displayed text.
        /// </summary>
        public ERuYachtCPType RuYachtCPType { get; set; }

        private static ObservableCollection<RuYachtCPTypeClass> _RuYachtCPTypeList;
        public static ObservableCollection<RuYachtCPTypeClass> RuYachtCPTypeList
        {
            get
            {
                // The check keeps the three wrappers from being added again on later reads.
                if (_RuYachtCPTypeList == null)
                {
                    _RuYachtCPTypeList = new ObservableCollection<RuYachtCPTypeClass>();
                    foreach (ERuYachtCPType EnumValue in Enum.GetValues(typeof(ERuYachtCPType)))
                    {
                        _RuYachtCPTypeList.Add(new RuYachtCPTypeClass(EnumValue));
                    }
                }
                return _RuYachtCPTypeList;
            }

        }

        public string Name
        {
            get
            {
                // Each case reads its RuYachtCPType_ resource; a value with no member, such as 3,
                // falls through to null.
                switch (RuYachtCPType)
                {
                    case ERuYachtCPType.PlatePillar:
                        return Resources.RuYachtCPType_PlatePillar;
                    case ERuYachtCPType.Stiffener:
                        return Resources.RuYachtCPType_Stiffener;
                    case ERuYachtCPType.Girder:
                        return Resources.RuYachtCPType_Girder;
                }
                return null;
            }
        }
    }
}
