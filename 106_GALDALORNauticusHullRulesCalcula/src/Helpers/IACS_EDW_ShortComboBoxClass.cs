/*
 * Provides twenty-two short codes as combo-box items, built once into a shared static list and
 * named through the static GetName. The enum starts at 1, not 0, so
 * default(eIACS_EDW_ShortComboBoxType) is an unnamed value. GetName maps that value, like any
 * other unnamed one, to "HSM-1", so Name never returns null. Enum.GetValues yields the members in
 * ascending numeric order, so the list runs from HSM_1 (1) first to OSA_2S (22) last.
 */
using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class IACS_EDW_ShortComboBoxClass
    {
        /// <summary>
        /// Null until the list property is first read; after that it holds the same item instances
        /// for every caller.
        /// </summary>
        private static ObservableCollection<IACS_EDW_ShortComboBoxClass> _IACS_EDW_ShortComboBoxList;

        #region Enums
        /// <summary>
        /// Values are explicit and consecutive from 1 to 22, so an item's value is its list index
        /// plus one; for example, FSM_1 (5) sits at index 4.
        /// </summary>
        public enum eIACS_EDW_ShortComboBoxType
        {
            HSM_1 = 1,
            HSM_2 = 2,
            HSA_1 = 3,
            HSA_2 = 4,
            FSM_1 = 5,
            FSM_2 = 6,
            BSR_1P = 7,
            BSR_2P = 8,
            BSR_1S = 9,
            BSR_2S = 10,
            BSP_1P = 11,
            BSP_2P = 12,
            BSP_1S = 13,
            BSP_2S = 14,
            OST_1P = 15,
            OST_2P = 16,
            OST_1S = 17,
            OST_2S = 18,
            OSA_1P = 19,
            OSA_2P = 20,
            OSA_1S = 21,
            OSA_2S = 22
        };
        #endregion

        #region Init
        public IACS_EDW_ShortComboBoxClass(eIACS_EDW_ShortComboBoxType iIACS_EDW_ShortComboBoxType)
        {
            this.IACS_EDW_ShortComboBoxType = iIACS_EDW_ShortComboBoxType;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Setting this after construction also changes the text returned by Name, since Name is
        /// recomputed on each read.
        /// </summary>
        public eIACS_EDW_ShortComboBoxType IACS_EDW_ShortComboBoxType { get; set; }

        public static ObservableCollection<IACS_EDW_ShortComboBoxClass> IACS_EDW_ShortComboBoxList
        {
            get
            {
                if (_IACS_EDW_ShortComboBoxList == null)
                {                    
                    _IACS_EDW_ShortComboBoxList = new ObservableCollection<IACS_EDW_ShortComboBoxClass>();

                    foreach (var IACS_EDW_ShortComboBoxType in Enum.GetValues(typeof(eIACS_EDW_ShortComboBoxType)))
                    {
                        _IACS_EDW_ShortComboBoxList.Add(new IACS_EDW_ShortComboBoxClass((eIACS_EDW_ShortComboBoxType)IACS_EDW_ShortComboBoxType));
                    }
                }
                return _IACS_EDW_ShortComboBoxList;
            }
        }

        public string Name
        {
            get { return GetName(IACS_EDW_ShortComboBoxType); }
        }
        #endregion

        #region Functions
        /// <summary>
        /// The display text follows the member name, but only the first six codes, HSM_1 to FSM_2,
        /// have their underscore replaced by a hyphen. So HSM_2 gives "HSM-2", while BSR_1P stays
        /// "BSR_1P".
        /// </summary>
        public static string GetName(eIACS_EDW_ShortComboBoxType iIACS_EDW_ShortComboBoxType)
        {
            switch (iIACS_EDW_ShortComboBoxType)
            {
                case eIACS_EDW_ShortComboBoxType.HSM_1:
                    return "HSM-1";
                case eIACS_EDW_ShortComboBoxType.HSM_2:
                    return "HSM-2";
                case eIACS_EDW_ShortComboBoxType.HSA_1:
                    return "HSA-1";
                case eIACS_EDW_ShortComboBoxType.HSA_2:
                    return "HSA-2";
                case eIACS_EDW_ShortComboBoxType.FSM_1:
                    return "FSM-1";
                case eIACS_EDW_ShortComboBoxType.FSM_2:
                    return "FSM-2";
                case eIACS_EDW_ShortComboBoxType.BSR_1P:
                    return "BSR_1P";
                case eIACS_EDW_ShortComboBoxType.BSR_2P:
                    return "BSR_2P";
                case eIACS_EDW_ShortComboBoxType.BSR_1S:
                    return "BSR_1S";
                case eIACS_EDW_ShortComboBoxType.BSR_2S:
                    return "BSR_2S";
                case eIACS_EDW_ShortComboBoxType.BSP_1P:
                    return "BSP_1P";
                case eIACS_EDW_ShortComboBoxType.BSP_2P:
                    return "BSP_2P";
                case eIACS_EDW_ShortComboBoxType.BSP_1S:
                    return "BSP_1S";
                case eIACS_EDW_ShortComboBoxType.BSP_2S:
                    return "BSP_2S";
                case eIACS_EDW_ShortComboBoxType.OST_1P:
                    return "OST_1P";
                case eIACS_EDW_ShortComboBoxType.OST_2P:
                    return "OST_2P";
                case eIACS_EDW_ShortComboBoxType.OST_1S:
                    return "OST_1S";
                case eIACS_EDW_ShortComboBoxType.OST_2S:
                    return "OST_2S";
                case eIACS_EDW_ShortComboBoxType.OSA_1P:
                    return "OSA_1P";
                case eIACS_EDW_ShortComboBoxType.OSA_2P:
                    return "OSA_2P";
                case eIACS_EDW_ShortComboBoxType.OSA_1S:
                    return "OSA_1S";
                case eIACS_EDW_ShortComboBoxType.OSA_2S:
                    return "OSA_2S";
                // Reached for 0 or any value above 22, such as (eIACS_EDW_ShortComboBoxType)23,
                // and answers with the first code's text rather than null.
                default:
                    return "HSM-1";
            }
        }
        #endregion
    }
}
