/*
 * Supplies the thirteen codes CWV through CZP as combo-box items. The static list is filled on
 * first read from Enum.GetValues, which returns the members in ascending numeric order from 0 to
 * 12, so the list order matches the enum. Later reads return the same instances. Each item's Name
 * is produced by the static GetName, which can also be called without an item.
 */
using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class IACS_CWVetcComboBoxClass
    {
        /// <summary>
        /// Backing store for the shared list; it stays null until the list property is first read.
        /// </summary>
        private static ObservableCollection<IACS_CWVetcComboBoxClass> _IACS_CWVetcComboBoxList;

        #region Enums
        /// <summary>
        /// Values 0 to 12 are fixed explicitly, so an item's position in the shared list equals its
        /// numeric value, for example CXS (4) at index 4.
        /// </summary>
        public enum eIACS_CWVetcComboBoxType
        {
            CWV = 0,
            CWH = 1,
            CWT = 2,
            CQW = 3,
            CXS = 4,
            CXP = 5,
            CXG = 6,
            CYS = 7,
            CYR = 8,
            CYG = 9,
            CZH = 10,
            CZR = 11,
            CZP = 12
        };
        #endregion

        #region Init
        public IACS_CWVetcComboBoxClass(eIACS_CWVetcComboBoxType iIACS_CWVetcComboBoxType)
        {
            this.IACS_CWVetcComboBoxType = iIACS_CWVetcComboBoxType;
        }
        #endregion

        #region Properties
        public eIACS_CWVetcComboBoxType IACS_CWVetcComboBoxType { get; set; }

        public static ObservableCollection<IACS_CWVetcComboBoxClass> IACS_CWVetcComboBoxList
        {
            get
            {
                if (_IACS_CWVetcComboBoxList == null)
                {
                    _IACS_CWVetcComboBoxList = new ObservableCollection<IACS_CWVetcComboBoxClass>();

                    foreach (var IACS_CWVetcComboBoxType in Enum.GetValues(typeof(eIACS_CWVetcComboBoxType)))
                    {
                        _IACS_CWVetcComboBoxList.Add(new IACS_CWVetcComboBoxClass((eIACS_CWVetcComboBoxType)IACS_CWVetcComboBoxType));
                    }
                }
                return _IACS_CWVetcComboBoxList;
            }
        }

        /// <summary>
        /// Computed on every read rather than stored, so changing the item's type also changes its
        /// displayed name.
        /// </summary>
        public string Name
        {
            get { return GetName(IACS_CWVetcComboBoxType); }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Maps each member to text identical to its member name, for example CZR to "CZR". A value
        /// cast from an int outside 0 to 12, such as 13, reaches the default branch and returns
        /// null.
        /// </summary>
        public static string GetName(eIACS_CWVetcComboBoxType iIACS_CWVetcComboBoxType)
        {
            switch (iIACS_CWVetcComboBoxType)
            {
                case eIACS_CWVetcComboBoxType.CWV: 
                    return "CWV";
                case eIACS_CWVetcComboBoxType.CWH: 
                    return "CWH";
                case eIACS_CWVetcComboBoxType.CWT: 
                    return "CWT";
                case eIACS_CWVetcComboBoxType.CQW:
                    return "CQW";
                case eIACS_CWVetcComboBoxType.CXS:
                    return "CXS";
                case eIACS_CWVetcComboBoxType.CXP:
                    return "CXP";
                case eIACS_CWVetcComboBoxType.CXG:
                    return "CXG";
                case eIACS_CWVetcComboBoxType.CYS:
                    return "CYS";
                case eIACS_CWVetcComboBoxType.CYR:
                    return "CYR";
                case eIACS_CWVetcComboBoxType.CYG:
                    return "CYG";
                case eIACS_CWVetcComboBoxType.CZH:
                    return "CZH";
                case eIACS_CWVetcComboBoxType.CZR:
                    return "CZR";
                case eIACS_CWVetcComboBoxType.CZP:
                    return "CZP";
                default:
                    return null;
            }
        }
        #endregion
    }
}
