/*
 * Represents one column of a Table. It stores the Title of a data field from the parent table's
 * DataFields and derives a header and a unit from that field. Setting DataField runs inside a
 * batch update scope and an undo scope and calls OnDataFieldChanged. That handler refreshes the
 * cached field and unit list and then overwrites Header and Unit. SelectedDataField and Units are
 * computed lazily and reset only by that handler. GetSelectedUnit turns the Unit text into a
 * quantity through the workspace's unit provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using QuantityTypes;
using GALDALOR.Sesam.Commons.ConceptCore.Application;
using System.Runtime.Serialization;

namespace GALDALOR.Sesam.Commons.ConceptCore {

    /// <summary>
    /// The column of a TableView
    /// </summary>
    public class TableColumn : WorkspaceObject, ITableColumn {
        private string dataField;
        /// <summary>
        /// Cache for the field whose Title matches DataField. It is reassigned only in
        /// OnDataFieldChanged.
        /// </summary>
        private DataField selectedDataField;
        /// <summary>
        /// Cached unit names. A null result is not kept, because the Units getter recomputes
        /// whenever this is null.
        /// </summary>
        private IEnumerable<string> units;
        private string header;
        private string format;
        private string unit;
        private double? width;

        [XmlIgnore]
        [Browsable(false)]
        ITable ITableColumn.ParentTable { get { return this.ParentTable; } }
        [XmlIgnore]
        [Browsable(false)]
        public Table ParentTable { get { return this.GetParent() as Table; } }
        [XmlIgnore]
        [Browsable(false)]
        public IList<DataField> DataFields { get { return this.ParentTable == null ? new List<DataField>() : this.ParentTable.DataFields; } }
        [XmlIgnore]
        [Browsable(false)]
        public IEnumerable<string> Units { get { return this.units ?? (this.units = this.GetUnits()); } }
        [XmlIgnore]
        [Browsable(false)]
        public IQuantity SelectedUnit { get { return this.GetSelectedUnit(); } }
        [XmlIgnore]
        [Browsable(false)]
        public string PropertyName { get { return this.SelectedDataField == null ? this.DataField : this.SelectedDataField.Name; } }

        [ItemsSourceProperty("DataFields")]
        [SelectedValuePath("Title")]
        [Scriptable(true, true)]
        [DataMember]
        public string DataField {
            get {
                return this.dataField;
            }
            set {
                // OnDataFieldChanged runs inside both scopes, so the Header and Unit changes it
                // makes fall within the same undo scope as the DataField change. Complete is
                // reached only if setting the value does not throw.
                using (new BatchRequestUpdateScope(this)) {
                    using (var scope = this.BeginUndoScope()) {
                        var oldValue = this.dataField;
                        if (this.SetValue(ref this.dataField, value, PropertyChangedFlags.Notify, "DataField")) {
                            this.OnDataFieldChanged(oldValue, value);
                        }
                        scope.Complete();
                    }
                }
            }
        }

        private DataField SelectedDataField {
            // A failed lookup leaves the cache null, so the search is repeated on every access
            // until a match exists.
            get { return this.selectedDataField ?? (this.selectedDataField = this.DataFields.FirstOrDefault(f => f.Title == this.DataField)); }
        }
        private Type DataFieldType {
            get {
                return this.SelectedDataField == null ? null : this.SelectedDataField.Type;
            }
        }

        public string GetFormattedHeader() {
            // Requires a parent table. For example, with Header "Force", Unit "kN" and ShowUnit
            // on, it returns "Force [kN]". With ShowUnit off or a blank Unit, it returns Header
            // alone.
            return this.ParentTable.ShowUnit && !String.IsNullOrWhiteSpace(this.Unit) ? string.Format("{0}{1}{2}{3}", this.Header, " [", this.Unit, "]") : this.Header;
        }

        #region Column data field handling

        /// <summary>
        /// Returns without changing anything when services are not initialized, there is no parent
        /// table, or there is no workspace. Unit is filled only for IQuantity types, using the unit
        /// provider's display unit. A title that matches no field sets Header to empty and Unit to
        /// null.
        /// </summary>
        private void OnDataFieldChanged(string oldValue, string value) {
            if (!this.AreServicesInitialized()) {
                return;
            }

            if (this.ParentTable == null) {
                return;
            }

            var workspace = this.GetWorkspace();
            if (workspace == null) {
                return;
            }

            this.selectedDataField = this.DataFields.FirstOrDefault(f => f.Title == value);
            this.units = this.GetUnits();
            if (this.SelectedDataField != null) {
                this.Header = string.IsNullOrWhiteSpace(this.SelectedDataField.Description) ? this.SelectedDataField.Name : this.SelectedDataField.Description;
                this.Unit = typeof(IQuantity).IsAssignableFrom(this.DataFieldType) ? workspace.GetUnitProvider().GetDisplayUnit(this.DataFieldType) : null;
            }
            else {
                this.Header = string.Empty;
                this.Unit = null;
            }

            this.RaisePropertyChanged("Units");
            this.RaisePropertyChanged("Unit");
            this.RaisePropertyChanged("Header");
        }

        /// <summary>
        /// Returns null when there is no workspace, no resolved field type, or a field type that is
        /// not an IQuantity.
        /// </summary>
        private IEnumerable<string> GetUnits() {
            var workspace = this.GetWorkspace();
            if (workspace == null) {
                return null;
            }

            if (this.DataFieldType == null) {
                return null;
            }

            return typeof(IQuantity).IsAssignableFrom(this.DataFieldType) ? workspace.GetUnits(this.DataFieldType) : null;
        }

        private IQuantity GetSelectedUnit() {
            var workspace = this.GetWorkspace();
            if (workspace == null) {
                return null;
            }

            if (this.ParentTable == null) {
                return null;
            }

            if (this.DataFieldType != null) {
                IQuantity value;
                // The out value is returned whatever TryGetUnit itself returns.
                workspace.GetUnitProvider().TryGetUnit(this.DataFieldType, this.Unit, out value);
                return value;
            }

            return null;
        }

        #endregion

        [Scriptable(true, true)]
        [DataMember]
        public string Header {
            get {
                return this.header;
            }
            set {
                this.SetValue(ref this.header, value, PropertyChangedFlags.Notify, "Header");
            }
        }

        [Scriptable(true, true)]
        [DataMember]
        [NumberFormatAttribute]
        public string Format {
            get {
                return this.format;
            }
            set {
                this.SetValue(ref this.format, value, PropertyChangedFlags.Notify, "Format");
            }
        }

        [Scriptable(true, true)]
        [ItemsSourceProperty("Units")]
        [DataMember]
        public string Unit {
            get {
                return this.unit;
            }
            set {
                this.SetValue(ref this.unit, value, PropertyChangedFlags.Notify, "Unit");
            }
        }

        [Scriptable(true, true)]
        [DataMember]
        public double? Width {
            get {
                return this.width;
            }
            set {
                this.SetValue(ref this.width, value, PropertyChangedFlags.Notify, "Width");
            }
        }
    }
}
