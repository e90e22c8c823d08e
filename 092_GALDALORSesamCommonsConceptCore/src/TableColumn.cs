/*
 * Represents a table column that binds to one of its parent table's data fields by that field's
 * Title, and derives the column's header and unit from the chosen field. Setting DataField inside
 * an undo scope runs OnDataFieldChanged. That handler finds the matching DataField again, rebuilds
 * the unit list, sets Header and Unit, and then raises change notifications. The resolved field
 * and the unit list are cached in fields, which are filled on first read and replaced only in
 * OnDataFieldChanged. Header, Format, Unit and Width are plain serialized, scriptable values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;
using PropertyTools.DataAnnotations;
using BrowsableAttribute = System.ComponentModel.BrowsableAttribute;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class TableColumn : WorkspaceObject, IChangeable, ITableColumn
    {
        #region fields

        /// <summary>
        /// Stored Title of the chosen data field, matched against ParentTable.DataFields by Title.
        /// </summary>
        private string dataField;
        /// <summary>
        /// Cache of the field whose Title equals dataField, filled on first read by
        /// SelectedDataField and replaced in OnDataFieldChanged.
        /// </summary>
        private DataField selectedDataField;
        /// <summary>
        /// Cached unit names; stays null when there is no workspace or the field is not an
        /// IQuantity type.
        /// </summary>
        private IEnumerable<string> units;
        private string header;
        private string format;
        private string unit;
        private double? width;

        #endregion fields

        [XmlIgnore]
        [Browsable(false)]
        ITable ITableColumn.ParentTable
        {
            get { return ParentTable; }
        }

        // ParentTable is useful because GetParent() returns IRelationalObject type instead of Table type.
        [XmlIgnore]
        [Browsable(false)]
        public Table ParentTable
        {
            get { return this.GetParent() as Table; }
        }

        [Browsable(false)]
        [XmlIgnore]
        public IList<DataField> DataFields
        {
            get
            {
                // Without a parent an empty list is returned, so title lookups yield null instead
                // of needing a null check.
                return ParentTable == null ? new List<DataField>() : ParentTable.DataFields;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public IEnumerable<string> Units
        {
            // GetUnits may return null, and a null result is not cached, so the lookup repeats on
            // every read until it yields a list.
            get { return units ?? (units = GetUnits()); }
        }

        [XmlIgnore]
        [Browsable(false)]
        public IQuantity SelectedUnit
        {
            get { return GetSelectedUnit(); }
        }

        [XmlIgnore]
        [Browsable(false)]
        public string PropertyName
        {
            get
            {
                // Falls back to the stored title when no data field with that title is found.
                if (SelectedDataField == null)
                    return DataField;

                return SelectedDataField.Name;
            }
        }

        [ItemsSourceProperty("DataFields")]
        [SelectedValuePath("Title")]
        [DataMember]
        [Scriptable(true, true)]
        public string DataField
        {
            get
            {
                return dataField;
            }
            set
            {
                // The value change and the Header and Unit writes made by OnDataFieldChanged share
                // one undo scope, which is completed only after both.
                using (new BatchRequestUpdateScope(this))
                using (var transaction = BeginUndoScope())
                {
                    var oldValue = dataField;
                    // OnDataFieldChanged runs only when SetValue reports a change, so assigning
                    // the same title again leaves Header and Unit as they are.
                    if (SetValue(ref dataField, value, () => DataField, PropertyChangedFlags.Recursive))
                    {
                        OnDataFieldChanged(oldValue, value);
                    }
                    transaction.Complete();
                }
            }
        }

        private DataField SelectedDataField
        {
            get
            {
                // A null lookup result is not stored, so the search over DataFields reruns on each
                // read until a match exists.
                return selectedDataField ?? (selectedDataField = DataFields.FirstOrDefault(f => f.Title == DataField));
            }
        }

        private Type DataFieldType
        {
            get
            {
                if (SelectedDataField == null)
                    return null;

                return SelectedDataField.Type;
            }
        }

        public string GetFormattedHeader()
        {
            // Requires a parent table; with ShowUnit on, Header "Force" and Unit "kN" give "Force
            // [kN]", while a blank unit gives the bare header.
            if (ParentTable.ShowUnit && !string.IsNullOrWhiteSpace(Unit))
                return string.Format("{0}{1}{2}{3}", Header, " [", Unit, "]");

            return Header;
        }

        IEnumerable<IUpdatable> IChangeable.GetDependents()
        {
            // The parent is appended to the column's own dependents so that updates also reach the
            // owning table.
            var result = GetDependents().ToList();
            var parent = this.GetParent() as IUpdatable;
            if (parent != null)
                result.Add(parent);
            return result;
        }

        #region On value changed

        private void OnDataFieldChanged(string oldValue, string value)
        {
            // If services, the parent or the workspace are missing, the new title is kept but the
            // caches, Header and Unit stay unchanged.
            if (!AreServicesInitialized())
                return;

            if (ParentTable == null)
                return;

            var workspace = GetWorkspace();
            if (workspace == null)
                return;

            // The cache is overwritten rather than cleared, so the SelectedDataField reads below
            // see the new field.
            selectedDataField = DataFields.FirstOrDefault(f => f.Title == value);
            // Rebuilt before the Units notification so the unit choices match the new field's
            // type.
            units = GetUnits();
            if (SelectedDataField != null)
            {
                // The description is preferred; a blank or whitespace description falls back to
                // the field's name.
                Header = string.IsNullOrWhiteSpace(SelectedDataField.Description) ? SelectedDataField.Name : SelectedDataField.Description;
                // Only IQuantity types get the workspace's display unit; any other type leaves the
                // column without a unit.
                Unit = typeof(IQuantity).IsAssignableFrom(DataFieldType) ? workspace.GetUnitProvider().GetDisplayUnit(DataFieldType) : null;
            }
            else
            {
                // A title with no matching field clears the header and the unit.
                Header = string.Empty;
                Unit = null;
            }
            RaisePropertyChanged(() => Units);
            RaisePropertyChanged(() => Unit);
            RaisePropertyChanged(() => Header);
        }

        #endregion on value changed

        #region private method

        private IEnumerable<string> GetUnits()
        {
            var workspace = GetWorkspace();
            if (workspace == null)
                return null;

            if (DataFieldType == null)
                return null;

            // Unit lists exist only for quantity types; any other type returns null.
            if (typeof(IQuantity).IsAssignableFrom(DataFieldType))
            {
                return workspace.GetUnits(DataFieldType);
            }
            return null;
        }

        private IQuantity GetSelectedUnit()
        {
            var workspace = GetWorkspace();
            if (workspace == null)
                return null;

            if (ParentTable == null)
                return null;

            if (DataFieldType != null)
            {
                IQuantity quantity;
                // quantity is returned as TryGetUnit sets it, whether or not the lookup succeeded.
                workspace.GetUnitProvider().TryGetUnit(DataFieldType, Unit, out quantity);
                return quantity;
            }

            return null;
        }

        #endregion private method

        #region properties

        [DataMember]
        [Scriptable(true, true)]
        public string Header
        {
            get
            {
                return header;
            }
            set
            {
                SetValue(ref header, value, "Header", PropertyChangedFlags.Recursive);
            }
        }

        [NumberFormat]
        [DataMember]
        [Scriptable(true, true)]
        public string Format
        {
            get
            {
                return format;
            }
            set
            {
                SetValue(ref format, value, "Format", PropertyChangedFlags.Recursive);
            }
        }

        /// <summary>
        /// The unit choices come from Units, which is null for fields that are not quantities.
        /// </summary>
        [ItemsSourceProperty("Units")]
        [DataMember]
        [Scriptable(true, true)]
        public string Unit
        {
            get
            {
                return unit;
            }
            set
            {
                SetValue(ref unit, value, "Unit", PropertyChangedFlags.Recursive);
            }
        }

        [DataMember]
        [Scriptable(true, true)]
        public double? Width
        {
            get
            {
                return width;
            }
            set
            {
                SetValue(ref width, value, "Width", PropertyChangedFlags.Recursive);
            }
        }

        #endregion propreties

    }
}
