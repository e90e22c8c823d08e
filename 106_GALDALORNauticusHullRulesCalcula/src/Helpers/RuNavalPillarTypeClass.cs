/*
 * Pairs each pillar type value with a localized display name taken from Resources, and offers one
 * shared, lazily built list holding a wrapper for every value. The Name switch needs a case for
 * each enum member, or a newly added member shows a null name in the list.
 */
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Properties;
using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class RuNavalPillarTypeClass
    {
        /// <summary>
        /// Explicit numbers fix each member's underlying value, so a cast such as
        /// (ERuNavalPillarType)2 gives Alu5000.
        /// </summary>
        public enum ERuNavalPillarType
        {
            SteelOpen = 0,
            SteelTubes = 1,
            Alu5000 = 2,
            Alu6000 = 3
        }

        public RuNavalPillarTypeClass(ERuNavalPillarType _RuNavalPillarType)
        {
            RuNavalPillarType = _RuNavalPillarType;
        }

        public ERuNavalPillarType RuNavalPillarType { get; set; }

        private static ObservableCollection<RuNavalPillarTypeClass> _RuNavalPillarTypeList;
        public static ObservableCollection<RuNavalPillarTypeClass> RuNavalPillarTypeList
        {
            get
            {
                if (_RuNavalPillarTypeList == null)
                {
                    _RuNavalPillarTypeList = new ObservableCollection<RuNavalPillarTypeClass>();
                    // Enum.GetValues returns members in ascending value order, here 0 to 3, so the
                    // list keeps the declared order.
                    foreach (ERuNavalPillarType EnumValue in Enum.GetValues(typeof(ERuNavalPillarType)))
                    {
                        _RuNavalPillarTypeList.Add(new RuNavalPillarTypeClass(EnumValue));
                    }
                }
                return _RuNavalPillarTypeList;
            }

        }

        public string Name
        {
            get
            {
                // Three cases read shared PillarType_ resources and SteelTubes reads a
                // RuNavalPillarType_ one; any value outside 0 to 3 falls through to null.
                switch (RuNavalPillarType)
                {
                    case ERuNavalPillarType.SteelOpen:
                        return Resources.PillarType_SteelOpen;
                    case ERuNavalPillarType.SteelTubes:
                        return Resources.RuNavalPillarType_SteelTubes;
                    case ERuNavalPillarType.Alu5000:
                        return Resources.PillarType_Alu5000;
                    case ERuNavalPillarType.Alu6000:
                        return Resources.PillarType_Alu6000;
                }
                return null;
            }
        }
    }
}
