/*
 * Exposes every member of CSRHSagHogEnum as a combo-box item. The items sit in a static list built
 * once on first read, in the order Enum.GetValues returns them, ascending by numeric value.
 */
using System;
using System.Collections.ObjectModel;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Helpers
{
    public class IACS_SagHogComboBoxClass
    {
        /// <summary>
        /// Null until the list is first read.
        /// </summary>
        private static ObservableCollection<IACS_SagHogComboBoxClass> _IACS_SagHogComboBoxList;
        
        #region Init
        public IACS_SagHogComboBoxClass(CSRHSagHogEnum eIACS_SagHogComboBoxType)
        {
            this.IACS_SagHogComboBoxType = eIACS_SagHogComboBoxType;
        }
        #endregion

        #region Properties
        public CSRHSagHogEnum IACS_SagHogComboBoxType { get; set; }

        public static ObservableCollection<IACS_SagHogComboBoxClass> IACS_SagHogComboBoxList
        {
            get
            {
                if (_IACS_SagHogComboBoxList == null)
                {
                    _IACS_SagHogComboBoxList = new ObservableCollection<IACS_SagHogComboBoxClass>();

                    foreach (var IACS_SagHogComboBoxType in Enum.GetValues(typeof(CSRHSagHogEnum)))
                    {
                        _IACS_SagHogComboBoxList.Add(new IACS_SagHogComboBoxClass((CSRHSagHogEnum)IACS_SagHogComboBoxType));
                    }
                }
                return _IACS_SagHogComboBoxList;
            }
        }

        /// <summary>
        /// Uses the enum's own ToString, so the shown text is exactly the member name; a value with
        /// no named member would show as its number in digits.
        /// </summary>
        public string Name
        {
            get { return IACS_SagHogComboBoxType.ToString(); }
        }
        #endregion
    }
}
