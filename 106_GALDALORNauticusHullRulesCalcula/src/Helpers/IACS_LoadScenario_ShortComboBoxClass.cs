/*
 * Offers the two load scenarios, extreme sea and ballast water exchange, as combo-box items. A
 * static list is built on first read with one item per enum member in numeric order, ExtremeSea
 * (1) then BallastWaterExchange (2), and each item's Name comes from the static GetName.
 */
using System;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class IACS_LoadScenario_ShortComboBoxClass
    {
        private static ObservableCollection<IACS_LoadScenario_ShortComboBoxClass> _IACS_LoadScenario_ShortComboBoxList;

        #region Enums
        /// <summary>
        /// Numbering starts at 1, so the default value 0 is not a named member.
        /// </summary>
        public enum eIACS_LoadScenario_ShortComboBoxType
        {
            ExtremeSea = 1,
            BallastWaterExchange = 2
        };
        #endregion

        #region Init
        public IACS_LoadScenario_ShortComboBoxClass(eIACS_LoadScenario_ShortComboBoxType iIACS_LoadScenario_ShortComboBoxType)
        {
            this.IACS_LoadScenario_ShortComboBoxType = iIACS_LoadScenario_ShortComboBoxType;
        }
        #endregion

        #region Properties
        public eIACS_LoadScenario_ShortComboBoxType IACS_LoadScenario_ShortComboBoxType { get; set; }

        public static ObservableCollection<IACS_LoadScenario_ShortComboBoxClass> IACS_LoadScenario_ShortComboBoxList
        {
            get
            {
                if (_IACS_LoadScenario_ShortComboBoxList == null)   
                {
                    _IACS_LoadScenario_ShortComboBoxList = new ObservableCollection<IACS_LoadScenario_ShortComboBoxClass>();

                    foreach (var IACS_LoadScenario_ShortComboBoxType in Enum.GetValues(typeof(eIACS_LoadScenario_ShortComboBoxType)))
                    {
                        _IACS_LoadScenario_ShortComboBoxList.Add(new IACS_LoadScenario_ShortComboBoxClass((eIACS_LoadScenario_ShortComboBoxType)IACS_LoadScenario_ShortComboBoxType));
                    }
                }
                return _IACS_LoadScenario_ShortComboBoxList;
            }
        }

        public string Name
        {
            get { return GetName(IACS_LoadScenario_ShortComboBoxType); }
        }
        #endregion

        #region Functions
        /// <summary>
        /// Each named member maps to a fixed string. That string, not the enum's ToString, is what
        /// Name returns, so any code comparing display text must use exactly the strings below.
        /// </summary>
        public static string GetName(eIACS_LoadScenario_ShortComboBoxType iIACS_LoadScenario_ShortComboBoxType)
        {
            switch (iIACS_LoadScenario_ShortComboBoxType)
            {
                case eIACS_LoadScenario_ShortComboBoxType.ExtremeSea:
                    return "ExtremeSea";
                case eIACS_LoadScenario_ShortComboBoxType.BallastWaterExchange:
                    return "BallastWaterExhange";
                // Values other than 1 and 2, including the default 0, fall back to "ExtremeSea",
                // so the method never returns null.
                default:
                    return "ExtremeSea";
            }
        }
        #endregion
    }
}
