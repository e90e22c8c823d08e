/*
 * Supplies the stiffener profile choices, built once from the tab-separated text of
 * Helper.GetItemSource(1, "StiffenerType"). It also converts between profile names and
 * EnumStiffenerTypeConst. GetEnum and GetString are static and match fixed strings, not the list's
 * contents.
 */
using GALDALOR.ShipRules.Common.Puls;
using PULS.DataStructures;
using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Helpers
{
    public class PULSStiffenerTypeClass
    {
        private static ObservableCollection<PULSStiffenerTypeClass> _StiffenerTypeList = null;

        public PULSStiffenerTypeClass(string _type)
        {
            PULSStiffenerType = _type;
        }

        public string? PULSStiffenerType { get; set; }

        public static ObservableCollection<PULSStiffenerTypeClass> StiffenerTypeList
        {
            get
            {
                if (_StiffenerTypeList == null)
                {
                    _StiffenerTypeList = new ObservableCollection<PULSStiffenerTypeClass>();

                    // Split keeps empty pieces, so stray tabs give entries with an empty name.
                    string[] stiffenerTypes = Helper.GetItemSource(1, "StiffenerType").Split(new char[] { '\t' });

                    foreach (string stringType in stiffenerTypes)
                    {
                        _StiffenerTypeList.Add(new PULSStiffenerTypeClass(stringType));
                    }
                }
                return _StiffenerTypeList;
            }
        }

        public string Name
        {
            get
            {
                return PULSStiffenerType;
            }
        }

        /// <summary>
        /// Matches exactly and is case-sensitive. "T-profile" and "T-bar" both give stT, and null
        /// or unrecognised names such as "angle" fall back to stFlatbar.
        /// </summary>
        public static EnumStiffenerTypeConst GetEnum(string? profileName)
        {
            switch (profileName)
            {
                case "Flatbar":
                    return EnumStiffenerTypeConst.stFlatbar;

                case "Angle":
                    return EnumStiffenerTypeConst.stAngle;

                case "T-profile":
                    return EnumStiffenerTypeConst.stT;

                case "T-bar":
                    return EnumStiffenerTypeConst.stT;

                case "User defined":
                    return EnumStiffenerTypeConst.stUser;

                default:
                    return EnumStiffenerTypeConst.stFlatbar;
            }
        }

        /// <summary>
        /// The inverse of GetEnum, except that stT always yields "T-profile", so "T-bar"
        /// round-trips as "T-profile". Unknown values give "Flatbar".
        /// </summary>
        public static string GetString(EnumStiffenerTypeConst profileEnum)
        {
            switch (profileEnum)
            {
                case EnumStiffenerTypeConst.stFlatbar:
                    return "Flatbar";

                case EnumStiffenerTypeConst.stAngle:
                    return "Angle";

                case EnumStiffenerTypeConst.stT:
                    return "T-profile";

                case EnumStiffenerTypeConst.stUser:
                    return "User defined";

                default:
                    return "Flatbar";
            }
        }
    }
}
