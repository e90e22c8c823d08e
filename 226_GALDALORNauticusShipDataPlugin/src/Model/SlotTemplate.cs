/*
 * Wraps one row of the ship dataset's CSlotTemplates table as an editable, change-notifying
 * object, so that the UI and the dataset stay in step. A template either adds a fresh row to the
 * current ship data or adopts a row that already exists. Init then copies the row's columns into
 * backing fields. Each property setter updates its field and writes the new value back into the
 * same row. BeginEdit, CancelEdit and EndEdit keep a snapshot so an edit can be rolled back
 * through those setters. Read-only properties turn the slot family code and the criteria text into
 * display text, a SlotTypes value and a number.
 */
using System;
using System.Linq;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.ModelCore;
using System.ComponentModel;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Commons.Plugin.Service;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons;
using System.Data;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    /// <summary>
    /// Every persisted property reads from its backing field and writes through to dataRow, so
    /// dataRow must be set before any setter runs. Both constructors set it before calling Init.
    /// </summary>
    public class SlotTemplate : Concept, IEditableObject
    {
        // local copies of member variables to handle cancelEdits
        private SlotTemplate temp_Task;
        /// <summary>
        /// True between BeginEdit and EndEdit or CancelEdit. While it is set, a further BeginEdit
        /// keeps the first snapshot.
        /// </summary>
        private bool m_Editing = false;

        /// <summary>
        /// Construct a new instance.
        /// </summary>
        public SlotTemplate()
        {
            _registerInDataFlow = false;

            // A new row is only created when a workspace service can be resolved. Without one, the
            // constructor throws and no row is added.
            if(ServiceContainer.Current.Resolve<IWorkspaceService>() != null)
            {
                var shipData = ShipData.CurrentInstance();
                // The row is added to the table straight away rather than on EndEdit, so a new
                // template is already part of the dataset, with empty columns, before any property
                // is set.
                dataRow = shipData.CsisShipData.DataSet.CSlotTemplates.NewCSlotTemplatesRow();
                shipData.CsisShipData.DataSet.CSlotTemplates.AddCSlotTemplatesRow(dataRow);
            }
            else
                throw new Exception("Fail to get ShipData");

            Init();
        }

        /// <summary>
        /// Construct a new instance.
        /// </summary>
        public SlotTemplate(ShipDataDS.CSlotTemplatesRow row)
        {
            // Adopts a row that is already in the dataset, without adding it to the table again.
            dataRow = row;
            _registerInDataFlow = false;

            Init();
        }

        /// <summary>
        /// Deletes the backing row from its table. The object itself keeps its field values.
        /// </summary>
        internal void OnRemove()
        {
            if (dataRow != null)
            {
                dataRow.Delete();
            }
        }

        public ShipDataDS.CSlotTemplatesRow dataRow { get; set; }

        public void Init()
        {
            // Null columns become an empty string for the text fields and null for the numbers.
            // This lets SymetryText and SlotFamilyText work on a row that has no family set.
            _mSlotFamily = dataRow.IsmSlotFamilyNull() ? "" : dataRow.mSlotFamily;
            _mCriteria = dataRow.IsmCriteriaNull() ? "" : dataRow.mCriteria; 
            _mD1 = dataRow.IsmD1Null() ? null : dataRow.mD1; 
            _mD2 = dataRow.IsmD2Null() ? null : dataRow.mD2; 
            _mD3 = dataRow.IsmD3Null() ? null : dataRow.mD3; 
            _mD4 = dataRow.IsmD4Null() ? null : dataRow.mD4; 
            _mD5 = dataRow.IsmD5Null() ? null : dataRow.mD5;

            RaisePropertyChanged("mSlotFamily");
            RaisePropertyChanged("mCriteria");
            RaisePropertyChanged("mD1");
            RaisePropertyChanged("mD2");
            RaisePropertyChanged("mD3");
            RaisePropertyChanged("mD4");
            RaisePropertyChanged("mD5");
        }

        #region IEditaleObject


        /// <summary>
        /// Begin an edit on an object .
        /// </summary>
        public void BeginEdit()
        {
            if (m_Editing == false)
            {
                // MemberwiseClone copies the backing fields, so temp_Task holds the values as they
                // were when the edit began.
                temp_Task = MemberwiseClone() as SlotTemplate;
                m_Editing = true;
            }
        }

        /// <summary>
        /// Discard changes since the last checkpoint.
        /// </summary>
        public void CancelEdit()
        {
            if (m_Editing == true)
            {
                // The rollback assigns through the public setters, so the old values are written
                // back into dataRow as well as into the fields.
                this.mSlotFamily = temp_Task.mSlotFamily;
                this.mCriteria = temp_Task.mCriteria;
                this.mD1 = temp_Task.mD1;
                this.mD2 = temp_Task.mD2;
                this.mD3 = temp_Task.mD3;
                this.mD4 = temp_Task.mD4;
                this.mD5 = temp_Task.mD5;

                m_Editing = false;
            }
        }

        /// <summary>
        /// Push changes to the underlying object.
        /// </summary>
        public void EndEdit()
        {
            if (m_Editing == true)
            {
                temp_Task = null;
                m_Editing = false;
            }
        }
        #endregion


        private string _mSlotFamily;
        private string _mCriteria;
        private double? _mD1;
        private double? _mD2;
        private double? _mD3;
        private double? _mD4;
        private double? _mD5;

        public string mSlotFamily
        {
            get { return _mSlotFamily; }
            set
            {
                SetValue(ref _mSlotFamily, value, "mSlotFamily");
                // The row is only written when its column is null or holds a different value.
                // Setting the same value again leaves the row untouched.
                if (dataRow.IsmSlotFamilyNull() || dataRow.mSlotFamily != value)
                {
                    dataRow.mSlotFamily = value;
                }
            }
        }

        public string mCriteria
        {
            get { return _mCriteria; }
            set
            {
                SetValue(ref _mCriteria, value, "mCriteria");
                if (dataRow.IsmCriteriaNull() || dataRow.mCriteria != value)
                {
                    dataRow.mCriteria = value;
                }
            }
        }

        public double mCriteriaAsDouble
        {
            get
            {
                // Turns the criteria into a number. "*" gives 9999999.0, and "12.5" gives 12.5
                // using the invariant culture. Text that is zero, negative, unparsable or null
                // gives double.MaxValue.
                if(_mCriteria == "*")
                {
                    return 9999999.0;
                }
                double res;
                if (double.TryParse(_mCriteria, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out res) && res > 0)
                    return res;
                else
                    return double.MaxValue;
            }
        }

        public double? mD1
        {
            get { return _mD1; }
            set
            {
                SetValue(ref _mD1, value, "mD1");
                if (dataRow.IsmD1Null() || dataRow.mD1 != value)
                {
                    // A null value clears the column with SetmD1Null instead of storing a number.
                    // The same pattern is used for mD2 to mD5.
                    if(value.HasValue)
                        dataRow.mD1 = value.Value;
                    else
                        dataRow.SetmD1Null();
                }
            }
        }

        public double? mD2
        {
            get { return _mD2; }
            set
            {
                SetValue(ref _mD2, value, "mD2");
                if (dataRow.IsmD2Null() || dataRow.mD2 != value)
                {
                    if (value.HasValue)
                        dataRow.mD2 = value.Value;
                    else
                        dataRow.SetmD2Null();
                }
            }
        }

        public double? mD3
        {
            get { return _mD3; }
            set
            {
                SetValue(ref _mD3, value, "mD3");
                if (dataRow.IsmD3Null() || dataRow.mD3 != value)
                {
                    if (value.HasValue)
                        dataRow.mD3 = value.Value;
                    else
                        dataRow.SetmD3Null();
                }
                RaisePropertyChanged("mD3");
            }
        }

        public double? mD4
        {
            get { return _mD4; }
            set
            {
                SetValue(ref _mD4, value, "mD4");
                if (dataRow.IsmD4Null() || dataRow.mD4 != value)
                {
                    if (value.HasValue)
                        dataRow.mD4 = value.Value;
                    else
                        dataRow.SetmD4Null();
                }
            }
        }

        public double? mD5
        {
            get { return _mD5; }
            set
            {
                SetValue(ref _mD5, value, "mD5");
                if (dataRow.IsmD5Null() || dataRow.mD5 != value)
                {
                    if (value.HasValue)
                        dataRow.mD5 = value.Value;
                    else
                        dataRow.SetmD5Null();
                }
            }
        }

        public string SymetryText
        {
            get
            {
                // A family code ending in "a" counts as asymmetric. For example, "DLa" gives
                // Asymmetric, while "DL" and an empty code give Symmetric.
                return this.mSlotFamily.EndsWith("a") ? "Asymmetric" : "Symmetric";
            }
        }

        public string SlotFamilyText
        {
            get
            {
                // The symmetric and asymmetric variants of a family share one label, for example
                // "S" and "Sa" both give Slit. Any code not listed, including an empty one, gives
                // "None".
                switch (this.mSlotFamily)
                {
                    case "WT": return "Watertight";
                    case "Da":
                    case "D": return "Direct without lug";
                    case "Sa":
                    case "S": return "Slit";
                    case "DL":
                    case "DLa": return "Direct with lug";
                    case "LL":
                    case "LLa": return "Double lug";
                    default: return "None";
                }
            }
        }

        public SlotTypes SlotType
        {
            get
            {
                // Unlike SlotFamilyText, each of the nine listed codes maps to its own SlotTypes
                // member, so the variants ending in "a" stay distinct. Any other code gives
                // SlotTypes.Unknown.
                switch (this.mSlotFamily)
                {
                    case "WT": return SlotTypes.ID1;
                    case "D": return SlotTypes.ID2;
                    case "Da": return SlotTypes.ID6;
                    case "S": return SlotTypes.ID5;
                    case "Sa": return SlotTypes.ID9;
                    case "DL": return SlotTypes.ID3;
                    case "DLa": return SlotTypes.ID7;
                    case "LL": return SlotTypes.ID4;
                    case "LLa": return SlotTypes.ID8;
                    default: return SlotTypes.Unknown;
                }
            }
        }
    }
}
