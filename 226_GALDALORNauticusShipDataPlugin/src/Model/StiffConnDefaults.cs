/*
 * Keeps a list of stiffener connection defaults, each mirroring one row of the ship dataset's
 * CStiffConnDefaults table, with edits written straight back to that row. StiffConnDefault wraps a
 * single row in the same way as the slot templates: Init loads the fields, setters write through
 * to the row, and IEditableObject supports rollback. StiffConnDefaults builds the list from the
 * table whenever CsisShipData is assigned, then watches the list. Items removed from the list have
 * their rows deleted. Items added back whose rows are detached or deleted get a new row built from
 * their current values by RestoreCsis.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service;
using System.Collections.Specialized;
using System.Data;
using System.Xml.Serialization;
using System.ComponentModel;

namespace GALDALOR.Nauticus.ShipData.Plugin.Model
{
    public class StiffConnDefault : Concept, IEditableObject
    {
        // local copies of member variables to handle cancelEdits
        private StiffConnDefault temp_Task;
        private bool m_Editing = false;

        /// <summary>
        /// Unlike SlotTemplate, this checks the ship data instance itself rather than the workspace
        /// service. It throws when there is none, and otherwise adds a new empty row at once.
        /// </summary>
        public StiffConnDefault()
        {
            _registerInDataFlow = false;
            var shipData = ShipData.CurrentInstance();
            if(shipData != null)
            {
                dataRow = shipData.CsisShipData.DataSet.CStiffConnDefaults.NewCStiffConnDefaultsRow();
                shipData.CsisShipData.DataSet.CStiffConnDefaults.AddCStiffConnDefaultsRow(dataRow);
            }
            else
                throw new Exception("Fail to get ShipData");

            Init();
        }

        public StiffConnDefault(ShipDataDS.CStiffConnDefaultsRow row)
        {
            dataRow = row;
            _registerInDataFlow = false;

            Init();
        }

        internal void OnRemove()
        {
            if (dataRow != null)
            {
                dataRow.Delete();
            }
        }

        public ShipDataDS.CStiffConnDefaultsRow dataRow { get; set; }

        public void Init()
        {
            // Only non-null columns are copied. For a null column the field keeps its current
            // value, which is null for a freshly constructed object.
            if (!dataRow.IsmCriteriaNull())
                _mCriteria = dataRow.mCriteria;
            PrimarySlotTypes st;
            // The slot type is stored in the row as text and parsed into PrimarySlotTypes. Text
            // that does not parse leaves the field null.
            if(!dataRow.IsmSlotTypeNull() && Enum.TryParse<PrimarySlotTypes>(dataRow.mSlotType, out st))
                _mSlotType = st;
            if(!dataRow.IsmTrBracketNull())
                _mTrBracket = dataRow.mTrBracket;
            if (!dataRow.IsmToeBracketNull())
                _mToeBracket = dataRow.mToeBracket;
            if (!dataRow.IsmBackingBracketNull())
                _mBackingBracket = dataRow.mBackingBracket;

            RaisePropertyChanged("mCriteria");
            RaisePropertyChanged("mSlotType");
            RaisePropertyChanged("mTrBracket");
            RaisePropertyChanged("mToeBracket");
            RaisePropertyChanged("mBackingBracket");
        }

        internal void RestoreCsis(ShipDataDS shipdata)
        {
            // Does nothing while the current row is still live in its table. A row left detached
            // or deleted, for example after OnRemove, is replaced by a new row in the given
            // dataset.
            if (this.dataRow.RowState == DataRowState.Detached || this.dataRow.RowState == DataRowState.Deleted)
            {
                //recreate
                ShipDataDS.CStiffConnDefaultsRow row = shipdata.CStiffConnDefaults.NewCStiffConnDefaultsRow();

                // The new row is filled from the object's current property values. Only slot type
                // and brackets that have a value are set, so the others stay null in the row.
                row.mCriteria = this.mCriteria;
                if(this.mSlotType.HasValue)
                    row.mSlotType = this.mSlotType.Value.ToString();
                if (this.mTrBracket.HasValue)
                    row.mTrBracket = this.mTrBracket.Value;
                if (this.mToeBracket.HasValue)
                    row.mToeBracket = this.mToeBracket.Value;
                if (this.mBackingBracket.HasValue)
                    row.mBackingBracket = this.mBackingBracket.Value;

                shipdata.CStiffConnDefaults.AddCStiffConnDefaultsRow(row);
                // Rebinding dataRow makes later setter calls write to the new row rather than the
                // deleted one.
                this.dataRow = row;
            }
        }

        #region IEditaleObject

        /// <summary>
        /// Begin an edit on an object .
        /// </summary>
        public void BeginEdit()
        {
            if (m_Editing == false)
            {
                // The shallow clone captures the five backing fields as the snapshot that
                // CancelEdit restores.
                temp_Task = this.MemberwiseClone() as StiffConnDefault;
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
                // The restore goes through the setters, so each reverted value is also written
                // back into dataRow.
                this.mCriteria = temp_Task.mCriteria;
                this.mSlotType = temp_Task.mSlotType;
                this.mTrBracket = temp_Task.mTrBracket;
                this.mToeBracket = temp_Task.mToeBracket;
                this.mBackingBracket = temp_Task.mBackingBracket;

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

        private string _mCriteria;
        private PrimarySlotTypes? _mSlotType;
        private int? _mTrBracket;
        private int? _mToeBracket;
        private int? _mBackingBracket;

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

        /// <summary>
        /// Works the same way as in SlotTemplate: "*" gives 9999999.0, a positive number parses to
        /// itself, and anything else gives double.MaxValue.
        /// </summary>
        public double mCriteriaAsDouble
        {
            get
            {
                if (_mCriteria == "*")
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

        public PrimarySlotTypes? mSlotType
        {
            get { return _mSlotType; }
            set
            {
                SetValue(ref _mSlotType, value, "mSlotType");
                // The row is compared and written using the enum's name as text, which is the same
                // form Init parses back.
                if (dataRow.IsmSlotTypeNull() || dataRow.mSlotType != value.ToString())
                {
                    if(value.HasValue)
                        dataRow.mSlotType = value.Value.ToString();
                    else
                        dataRow.SetmSlotTypeNull();
                }
            }
        }

        public int? mTrBracket
        {
            get { return _mTrBracket; }
            set
            {
                SetValue(ref _mTrBracket, value, "mTrBracket");
                if (dataRow.IsmTrBracketNull() || dataRow.mTrBracket != value)
                {
                    if (value.HasValue)
                        dataRow.mTrBracket = value.Value;
                    else
                        dataRow.SetmTrBracketNull();
                }
            }
        }

        public int? mToeBracket
        {
            get { return _mToeBracket; }
            set
            {
                SetValue(ref _mToeBracket, value, "mToeBracket");
                if (dataRow.IsmToeBracketNull() || dataRow.mToeBracket != value)
                {
                    if (value.HasValue)
                        dataRow.mToeBracket = value.Value;
                    else
                        dataRow.SetmToeBracketNull();
                }
            }
        }

        public int? mBackingBracket
        {
            get { return _mBackingBracket; }
            set
            {
                SetValue(ref _mBackingBracket, value, "mBackingBracket");
                if (dataRow.IsmBackingBracketNull() || dataRow.mBackingBracket != value)
                {
                    if (value.HasValue)
                        dataRow.mBackingBracket = value.Value;
                    else
                        dataRow.SetmBackingBracketNull();
                }
            }
        }
    }

    /// <summary>
    /// Holds the connection defaults list for the workspace. The list stays empty and unobserved
    /// until CsisShipData is assigned.
    /// </summary>
    public class StiffConnDefaults : WorkspaceObject
    {
        public StiffConnDefaults()
        {
            _registerInDataFlow = false;
        }

        private RelationalList<StiffConnDefault> _defaultList;
        private CsisShipData csisShipData;

        [XmlIgnore]
        public CsisShipData CsisShipData
        {
            get { return csisShipData; }
            set
            {
                #region Prepare terminal and end connection copying
                // The handler is detached before the list is rebuilt, so clearing and refilling
                // the list does not delete or recreate rows in the dataset.
                if (_defaultList != null)
                {
                    _defaultList.CollectionChanged -= EndConnectionListOnCollectionChanged;
                }

                csisShipData = value;

                if (csisShipData != null)
                {
                    // The list object is reused when it already exists, so anything holding
                    // DefaultList sees the new contents.
                    if (_defaultList != null)
                        _defaultList.Clear();
                    else
                        _defaultList = new RelationalList<StiffConnDefault>(this, "DefaultList", true);

                    // Select with no filter wraps the table's rows in a new StiffConnDefault each.
                    // The list is rebuilt from the dataset, and any earlier wrapper objects are
                    // dropped.
                    foreach (ShipDataDS.CStiffConnDefaultsRow terminalRow in csisShipData.DataSet.CStiffConnDefaults.Select())
                    {
                        _defaultList.Add(new StiffConnDefault(terminalRow));
                    }

                    // The handler is reattached only when ship data is set. Assigning null leaves
                    // the list unobserved.
                    if (_defaultList != null)
                        _defaultList.CollectionChanged += EndConnectionListOnCollectionChanged;
                }
                #endregion
            }
        }

        public RelationalList<StiffConnDefault> DefaultList
        {
            get { return _defaultList; }
        }

        /// <summary>
        /// Keeps the dataset in step with changes made to the list after it was built. Only remove
        /// and add actions are handled.
        /// </summary>
        private void EndConnectionListOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                // Each removed item deletes its own row through OnRemove. The wrapper keeps its
                // values, so adding it back later can restore the row.
                foreach (var element in e.OldItems)
                {
                    if (element is StiffConnDefault)
                        (element as StiffConnDefault).OnRemove();
                }
            }
            else if (e.Action == NotifyCollectionChangedAction.Add)
            {
                //check if a relation was restored and must be copied to csisshipdata
                foreach (var element in e.NewItems.OfType<StiffConnDefault>())
                {
                    // An added item whose row is still live in the table is left alone. Only a
                    // detached or deleted row is recreated in the current ship data.
                    if (element.dataRow.RowState == DataRowState.Detached || element.dataRow.RowState == DataRowState.Deleted)
                    {
                        //recreate
                        element.RestoreCsis(this.csisShipData.DataSet);
                    }
                }
            }
        }

        #region inherited IDataFlowSource
        protected override void OnAttached()
        {
            base.OnAttached();
            UpdateDataFlowRelations();

        }

        protected override void OnDetached()
        {
            base.OnDetached();
            UpdateDataFlowRelations();
        }

        /// <summary>
        /// OnAttached and OnDetached both call this after the base call. Each child is passed to
        /// AddReference cast as IDataFlowSource, which gives null for a child that does not
        /// implement it.
        /// </summary>
        public override void UpdateDataFlowRelations()
        {
            foreach (IRelationalObject child in GetChildren())
            {
                AddReference(child as IDataFlowSource);
            }
        }
        #endregion
    }
}
