/*
 * Models a table that picks a data source provider, then one of its named data sources, then
 * optionally a group item inside that source, and turns the item properties into data fields from
 * which columns are built. Source, ItemsSource and SubItemsSource form a chain: when a level
 * changes, its setter raises notifications for the lists that depend on it and, while
 * AutoUpdateFieldsOnSourceChanged is on, may clear Columns through the matching change handler.
 * GetActualDataSource resolves the chain to the DataSource whose Items feed DataFields, and
 * GenerateAllColumns or GenerateColumns rebuild Columns from those fields inside one undo
 * transaction. Columns whose DataField is "Splitter" divide the list into blocks. Property changes
 * that affect display are routed to RefreshTableView, which publishes a refresh message.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Collections.Specialized;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ConceptCore.Results;
using GALDALOR.Sesam.Commons.ConceptCore.ConceptModel;
using QuantityTypes;
using System.Xml.Serialization;

namespace GALDALOR.Sesam.Commons.ConceptCore {
    /// <summary>
    /// Table
    /// </summary>
    [RequiredParent(typeof(TablesFolder)), ExportAsTemplate, ReferencableConcept]
    public class Table : Concept, IContainsResults, IOpenable, IUpdatable, ITable, IDataSourceReferencer, IDataSourceInfo {
        /// <summary>
        /// Created lazily by the Columns getter, which also subscribes the removal handler once at
        /// creation.
        /// </summary>
        private RelationalList<TableColumn> columns;
        private Reference<IDataSourceProvider> source;
        private string itemsSource;
        private string subItemsSource;
        /// <summary>
        /// Both constructors set this to true, so column clearing on source changes is on unless a
        /// caller turns it off.
        /// </summary>
        private bool autoUpdateFieldsOnSourceChanged;
        private string title;
        private bool showUnit;
        private bool isFlipped;
        private bool duplicateFirstColumn;

        /// <summary>
        /// Registers the table's two actions; in each call the first lambda runs the action and the
        /// second decides whether it is available.
        /// </summary>
        static Table() {
            ConceptAction.Register<Table>(LocalizationKeys.GenerateAllColumns,
                table => table.GenerateAllColumns(),
                table => table.CanGenerateAllColumns(),
                true, null, true);

            ConceptAction.Register<Table>(LocalizationKeys.OpenTableView,
                table => table.Open(),
                table => table.CanOpen(),
                true, null, true);
        }

        public Table() {
            this.autoUpdateFieldsOnSourceChanged = true;
        }

        public Table(CompositeConcept parent, string name) :
            base(parent, name) {
            this.autoUpdateFieldsOnSourceChanged = true;
        }

        /// <summary>
        /// This is the maximum column number for which a table can be converted to a Word-Table
        /// </summary>
        public static int MaxColumnNumberForWordTable {
            get { return 63; }
        }

        #region Sources

        /// <summary>
        /// Lists every data source provider in the workspace. When SourcePropertyType is set, only
        /// providers whose full runtime type name equals it are kept; a null or whitespace value
        /// turns the filter off. The workspace is queried again on every read.
        /// </summary>
        public IEnumerable<IDataSourceProvider> DataSources {
            get {
                return GetWorkspace()
                       .FindAll<IDataSourceProvider>()
                       .Where(s => (string.IsNullOrWhiteSpace(SourcePropertyType)) || s.GetType().FullName == SourcePropertyType)
                       .ConcatNull()
                       .ToList();
            }
        }

        [Scriptable(true, true)]
        [DataMember]
        [ItemsSourceProperty("DataSources")]
        [RequiredReference]
        public Reference<IDataSourceProvider> Source {
            // The reference is resolved before it is returned, so the backing field may be updated
            // on read.
            get {
                this.ResolveReference(ref this.source);
                return this.source;
            }
            set {
                // OnSourceChanged is passed as the change callback. The dependent notifications
                // below are raised only when the setter reports a change, which makes bound lists
                // and flags re-evaluate against the new provider.
                if (this.SetReferenceWithDependencies(ref this.source, value, "Source", PropertyChangedFlags.Notify, this.OnSourceChanged)) {
                    RaisePropertyChanged("IsFlipped");
                    RaisePropertyChanged("ItemsSources");
                    RaisePropertyChanged("ItemsSource");
                    RaisePropertyChanged("DataFields");
                    RaisePropertyChanged("SubItemsSourceKeys");
                    RaisePropertyChanged("SubItemsSource");
                    RaisePropertyChanged("HasSubItems");
                    RaisePropertyChanged("AreResultsUpToDate");
                }
            }
        }

        [ItemsSourceProperty("ItemsSources")]
        [SelectedValuePath("Name")]
        [Scriptable(true, true)]
        [DependsOn("Source")]
        [DataMember]
        [Required]
        public string ItemsSource {
            get {
                return this.itemsSource;
            }
            set {
                // OnItemsSourceChanged may clear the columns. The notifications then cover
                // everything derived from the selected data source.
                if (this.SetValueWithDependencies(ref this.itemsSource, value, "ItemsSource", PropertyChangedFlags.None, this.OnItemsSourceChanged)) {
                    RaisePropertyChanged("DataFields");
                    RaisePropertyChanged("SubItemsSourceKeys");
                    RaisePropertyChanged("SubItemsSource");
                    RaisePropertyChanged("HasSubItems");
                    RaisePropertyChanged("IsFlipped");
                    RaisePropertyChanged("AreResultsUpToDate");
                }
            }
        }

        [Scriptable(true, true)]
        [DependsOn("ItemsSource")]
        [DataMember]
        [ItemsSourceProperty("SubItemsSourceKeys")]
        [VisibleBy("HasSubItems")]
        public string SubItemsSource {
            get {
                return this.subItemsSource;
            }
            set {
                // The previous value is captured before SetValue overwrites the field so the
                // handler can compare old and new.
                var oldValue = this.subItemsSource;
                if (this.SetValue(ref this.subItemsSource, value, PropertyChangedFlags.Notify, "SubItemsSource")) {
                    RaisePropertyChanged("DataFields");
                    RaisePropertyChanged("IsFlipped");
                    // Unlike the Source and ItemsSource handlers, the
                    // AutoUpdateFieldsOnSourceChanged check is made here in the setter.
                    // OnSubItemsSourceChanged itself only checks that a Source is set.
                    if (this.AutoUpdateFieldsOnSourceChanged) {
                        this.OnSubItemsSourceChanged(oldValue, value);
                    }
                }
            }
        }
        #endregion

        [Scriptable(true, true)]
        [DependsOn("ItemsSource")]
        public RelationalList<TableColumn> Columns {
            get {
                if (this.columns == null) {
                    this.columns = new RelationalList<TableColumn>(this, "Columns", true);
                    this.columns.CollectionChanged += (sender, args) => {
                        // Only Remove actions refresh the view from here. Other collection
                        // actions, such as Add, do not trigger a refresh through this handler.
                        if (args.Action == NotifyCollectionChangedAction.Remove)
                            this.RefreshTableView();
                    };
                }
                return this.columns;
            }
        }

        [XmlIgnore]
        public IList<DataSource> ItemsSources {
            get {
                // Returns an empty array when no provider is set. Otherwise it returns the
                // provider's data sources, filtered by ItemsSourceType against each source's
                // ItemTypeName when that filter is non-blank.
                return this.Source.HasValue
                           ? this.Source.Value.GetDataSources().Where(d => (string.IsNullOrWhiteSpace(this.ItemsSourceType))|| d.ItemTypeName == this.ItemsSourceType).ToReadOnlyCollection()
                           : new DataSource[0];
            }
        }
        [Scriptable(false, true)]
        [XmlIgnore]
        [Browsable(false)]
        [DataMember]
        public bool AutoUpdateFieldsOnSourceChanged {
            get {
                return this.autoUpdateFieldsOnSourceChanged;
            }
            set {
                this.SetValue(ref this.autoUpdateFieldsOnSourceChanged, value, PropertyChangedFlags.None, "AutoUpdateFieldsOnSourceChanged");
            }
        }
        [XmlIgnore]
        [Browsable(false)]
        public IList<string> SubItemsSourceKeys {
            get {
                // Returns an empty array when the selected items source cannot be found or has no
                // group items. Otherwise it returns the names of the group items, filtered by
                // SubItemsSourceType when that is non-blank.
                DataSource itemsSource = this.GetItemsSource();
                if (itemsSource == null || itemsSource.GroupItems == null) {
                    return new string[0];
                }
                return itemsSource.GroupItems.Where(s => (string.IsNullOrWhiteSpace(this.SubItemsSourceType)) || s.ItemTypeName == this.SubItemsSourceType).Select(g => g.Name).ToList();
            }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool HasSubItems {
            get {
                // Has three conditions: a provider must be set, some data source of that provider
                // must have group items, and the currently selected ItemsSource must have group
                // items. Note that the selected source is looked up among the type-filtered
                // ItemsSources here, while GetItemsSource searches the unfiltered list.
                return this.Source.HasValue && this.Source.Value.GetDataSources().Any(s => s.GroupItems != null) && this.ItemsSources.Any(c => c.Name == this.ItemsSource && c.GroupItems != null);
            }
        }
        [XmlIgnore]
        [Browsable(false)]
        public IList<DataField> DataFields {
            // Builds one field per property descriptor of the actual items list. The display name
            // starts as the descriptor's Description and is replaced by a DescriptionAttribute
            // when one is present. A nullable type is unwrapped, so a double? property yields
            // double. A SplitterDataField is appended and the whole list is sorted by Name. When
            // there are no actual items, an empty list without the splitter is returned.
            get {
                List<DataField> dataFields = new List<DataField>();
                var actualItems = GetActualItems();
                if (actualItems == null) {
                    return dataFields;
                }
                var dataSourcePropertyDescriptors = actualItems.GetDataSourcePropertyDescriptors().ToArray();
                var propertyDescriptors = dataSourcePropertyDescriptors;
                foreach (var property in propertyDescriptors) {
                    string propertyName = property.Name;
                    string displayName = property.Description;

                    var displayAttribute = property.Attributes.OfType<DescriptionAttribute>().FirstOrDefault();
                    if (displayAttribute != null) {
                        displayName = displayAttribute.Description;
                    }

                    var unit = Nullable.GetUnderlyingType(property.PropertyType) ??
                                      property.PropertyType;
                    dataFields.Add(new DataField(propertyName, displayName, unit));
                }
                dataFields.Add(new SplitterDataField());

                return dataFields.OrderBy(x => x.Name).ToReadOnlyCollection();
            }
        }
        [XmlIgnore]
        [Browsable(false)]
        public bool AreAllItemsSet {
            get {
                // A sub items source is required only when HasSubItems is true. Otherwise the
                // provider and a non-blank ItemsSource are enough.
                return this.Source.Value != null && !string.IsNullOrWhiteSpace(this.ItemsSource) && (!this.HasSubItems || !string.IsNullOrWhiteSpace(this.SubItemsSource));
            }
        }
        /// <summary>
        /// Optional filter on the provider's full type name, used by DataSources. Because of
        /// XmlIgnore it is not saved with the table.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string SourcePropertyType { get; set; }
        /// <summary>
        /// Optional filter on a data source's ItemTypeName, used by ItemsSources.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string ItemsSourceType { get; set; }
        /// <summary>
        /// Optional filter on a group item's ItemTypeName, used by SubItemsSourceKeys.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string SubItemsSourceType { get; set; }

        #region Table GUI

        [Scriptable(true, true)]
        [DataMember]
        public string Title {
            get {
                return this.title;
            }
            set {
                this.SetValue(ref this.title, value, PropertyChangedFlags.None, "Title");
            }
        }

        [Scriptable(true, true)]
        [DataMember]
        public bool ShowUnit {
            get {
                return this.showUnit;
            }
            set {
                // Raising "Columns" lets OnPropertyChangedOverride refresh the view so column
                // headers are rebuilt with or without units.
                if (this.SetValue(ref this.showUnit, value, PropertyChangedFlags.None, "ShowUnit")) {
                    RaisePropertyChanged("Columns");
                }
            }
        }

        [Scriptable(true, true)]
        [DataMember]
        [TableFlipValidation]
        public bool IsFlipped {
            get {
                return this.isFlipped;
            }
            set {
                // CanDuplicateFirstColumn depends on IsFlipped, so its notification follows.
                if (this.SetValue(ref this.isFlipped, value, PropertyChangedFlags.None, "IsFlipped")) {
                    RaisePropertyChanged("CanDuplicateFirstColumn");
                }
            }
        }

        [Scriptable(true, true)]
        [DataMember]
        [EnableBy("CanDuplicateFirstColumn")]
        public bool DuplicateFirstColumn {
            get {
                return this.duplicateFirstColumn;
            }
            set {
                this.SetValue(ref this.duplicateFirstColumn, value, PropertyChangedFlags.None, "DuplicateFirstColumn");
            }
        }

        public bool CanDuplicateFirstColumn {
            get {
                // For example, the columns A, Splitter, B give two blocks, so this is true unless
                // the table is flipped. The columns A, B without a splitter give one block, so it
                // is false.
                return this.GetColumnBlocks().Count > 1 && !this.IsFlipped;
            }
        }

        public void Open() {
            // Show the view for table
            // ReSharper disable once SuspiciousTypeConversion.Global
            this.EventAggregator.Publish(new OpenDocumentViewMessage(this));
        }

        public bool CanOpen() {
            return true;
        }
        #endregion

        public void Save() {

        }


        /// <summary>
        /// When a referenced data source provider changes state, Source is assigned a reference
        /// parsed from that provider's Id. This goes through the Source setter, with its
        /// notifications and OnSourceChanged.
        /// </summary>
        public override void OnReferenceStateChanged(WorkspaceObject sourceConcept) {
            base.OnReferenceStateChanged(sourceConcept);

            if(sourceConcept is IDataSourceProvider) {
                this.Source = Reference<IDataSourceProvider>.Parse(((RelationalObject)sourceConcept).Id);
            }
        }

        /// <summary>
        /// Returns null when no provider is set or the provider returns no data sources. Otherwise
        /// it returns the first source whose Name equals ItemsSource, ignoring ItemsSourceType.
        /// </summary>
        public DataSource GetItemsSource() {
            if(!this.Source.HasValue) {
                return null;
            }

            var dataSources = this.Source.Value.GetDataSources();
            if(dataSources == null) {
                return null;
            }

            return dataSources.FirstOrDefault(s => s.Name == this.ItemsSource);
        }

        /// <summary>
        /// Falls back to the items source itself when there are no sub items, SubItemsSource is
        /// null, or the source has no group items. Otherwise it returns the group item named by
        /// SubItemsSource, or null if none matches; an empty SubItemsSource therefore usually
        /// yields null.
        /// </summary>
        public DataSource GetActualDataSource() {
            DataSource itemsSource = this.GetItemsSource();
            if(itemsSource == null) {
                return null;
            }
            if (!this.HasSubItems || this.SubItemsSource == null || itemsSource.GroupItems == null) {
                return itemsSource;
            }

            return itemsSource.GroupItems.FirstOrDefault(g => g.Name == this.SubItemsSource);
        }

        public IList<ITableColumn> GetColumns() {
            return this.Columns.Cast<ITableColumn>().ToArray();
        }

        /// <summary>
        /// Splits Columns at each column whose DataField is ordinally equal to "Splitter"; the
        /// splitter columns themselves are dropped. Empty blocks are never added. For example, the
        /// columns Splitter, A, Splitter, Splitter, B, C, Splitter give the blocks [A] and [B, C].
        /// </summary>
        public IList<IList<TableColumn>> GetColumnBlocks() {
            var retVal = new List<IList<TableColumn>>();
            var block = new List<TableColumn>();
            foreach (var column in this.Columns) {
                if (string.CompareOrdinal(column.DataField, "Splitter") == 0) {
                    if (block.Count > 0) {
                        retVal.Add(block);
                    }

                    block = new List<TableColumn>();
                }
                else {
                    block.Add(column);
                }
            }

            if (block.Count > 0) {
                retVal.Add(block);
            }
            return retVal;
        }

        /// <summary>
        /// Null here makes DataFields return an empty list.
        /// </summary>
        public IList GetActualItems() {
            var itemsSource = this.GetActualDataSource();
            if (itemsSource != null) {
                return itemsSource.Items;
            }
            return null;
        }

        #region Column management

        /// <summary>
        /// All column changes happen inside one undo transaction. Each column is added to Columns
        /// before DataField is set, because TableColumn's change handler returns early when
        /// ParentTable is null. Header and Unit are then assigned explicitly, so they replace
        /// whatever that handler set. Fields named "Splitter" are skipped. Complete is reached only
        /// if the loop finishes, and the notifications are raised after the scope is disposed.
        /// </summary>
        public void GenerateAllColumns() {
            using (var scope = new UndoTransactionScope(this.GetUndoRedoService())) {
                this.Columns.Clear();
                foreach(var field in this.DataFields.Where(d => d.Name != "Splitter")) {
                    var column = new TableColumn();
                    this.Columns.Add(column);

                    column.DataField = field.Title;
                    column.Header = string.IsNullOrWhiteSpace(field.Description) ? field.Name : field.Description;

                    column.Unit = this.GetDisplayUnit(field.Type);
                }
                scope.Complete();
            }
            RaisePropertyChanged("Columns");
            RaisePropertyChanged("CanDuplicateFirstColumn");
        }

        /// <summary>
        /// A null list returns without touching Columns, while an empty list clears every column.
        /// Fields are matched by Name, and the new columns follow the sorted order of DataFields
        /// rather than the order of columnList; names with no matching field are ignored.
        /// </summary>
        public void GenerateColumns(IEnumerable<string> columnList) {
            if (columnList == null) {
                return;
            }

            using (var scope = new UndoTransactionScope(this.GetUndoRedoService())) {
                this.Columns.Clear();
                foreach (var field in this.DataFields.Where(f => columnList.Contains(f.Name) && f.Name != "Splitter")) {
                    var column = new TableColumn();
                    this.Columns.Add(column);

                    column.DataField = field.Title;
                    column.Header = string.IsNullOrWhiteSpace(field.Description) ? field.Name : field.Description;

                    column.Unit = this.GetDisplayUnit(field.Type);
                }
                scope.Complete();
            }
            RaisePropertyChanged("Columns");
            RaisePropertyChanged("CanDuplicateFirstColumn");
        }

        #endregion

        #region IUpdatable

        void IUpdatable.Invalidate() {
        }

        /// <summary>
        /// After the update runs, AreResultsUpToDate is re-announced and the open view is
        /// refreshed.
        /// </summary>
        void IUpdatable.Update(System.Threading.CancellationToken cancellationToken) {
            this.Update(cancellationToken);
            this.RaisePropertyChanged("AreResultsUpToDate");
            this.RefreshTableView();
        }

        #endregion

        /// <summary>
        /// Nothing happens when no event aggregator is available or the table has errors.
        /// CanDuplicateFirstColumn is re-raised only when the refresh message is published.
        /// </summary>
        internal void RefreshTableView() {
            var eventAggregator = this.GetEventAggregator();
            if (eventAggregator != null && !HasErrors()) {
                eventAggregator.Publish(new RefreshTableViewMessage(this));
                RaisePropertyChanged("CanDuplicateFirstColumn");
            }
        }

        protected override void OnPropertyChangedOverride(PropertyChangedEventArgsEx e) {
            base.OnPropertyChangedOverride(e);

            // Every property in this list changes how the table renders. "Columns" is included so
            // that GenerateAllColumns, GenerateColumns and ShowUnit, which raise it, lead to a
            // refresh.
            if (e.PropertyName.Equals(() => this.ShowUnit)
                || e.PropertyName.Equals(()=>this.IsFlipped)
                || e.PropertyName.Equals(() => this.ItemsSource)
                || e.PropertyName.Equals(() => this.SubItemsSource)
                || e.PropertyName.Equals(() => this.DuplicateFirstColumn)
                || e.PropertyName.Equals(() => this.Columns)) {
                this.RefreshTableView();
            }
        }

        #region Helper methods
        private string GetDisplayUnit(Type fieldType) {
            // Returns null when the table is not in a workspace.
            return this.GetWorkspace() == null ? null : this.GetWorkspace().GetDisplayUnit(fieldType);
        }

        /// <summary>
        /// Does nothing while auto update is off. If a provider is set for the first time and
        /// columns already exist, the columns are kept. Any other change to a set provider clears
        /// the columns, and so does removing the provider. Going from no provider to no provider
        /// does nothing.
        /// </summary>
        private void OnSourceChanged(Reference<IDataSourceProvider> oldValue, Reference<IDataSourceProvider> value) {
            if (!this.AutoUpdateFieldsOnSourceChanged) {
                return;
            }

            if (!oldValue.HasValue && value.HasValue && this.Columns.Count > 0) {
                return;
            }

            if (value.HasValue) {
                this.Columns.Clear();
            }

            if (oldValue.HasValue && !value.HasValue) {
                this.Columns.Clear();
            }
        }

        /// <summary>
        /// If ItemsSource goes from null to a value while columns exist, the columns are kept. Only
        /// null counts as unset here, so changing from "" to "Nodes" still clears. Any other change
        /// clears the columns and refreshes the view.
        /// </summary>
        private void OnItemsSourceChanged(string oldValue, string value) {
            if (!this.AutoUpdateFieldsOnSourceChanged) {
                return;
            }

            if (oldValue == null && value != null && this.Columns.Count > 0) {
                return;
            }

            if (oldValue != value) {
                this.Columns.Clear();
                RefreshTableView();
            }
        }

        /// <summary>
        /// Reached only when the setter saw a change with auto update on. It clears and refreshes
        /// only when a provider is set and the values differ.
        /// </summary>
        private void OnSubItemsSourceChanged(string oldValue, string value) {
            if (!this.Source.HasValue) {
                return;
            }

            if (oldValue != value) {
                this.Columns.Clear();
                RefreshTableView();
            }
        }

        private bool CanGenerateAllColumns() {
            // Checks only that ItemsSource is non-blank; it does not check whether a provider is
            // set.
            return !string.IsNullOrWhiteSpace(this.ItemsSource);
        }

        #endregion

        /// <summary>
        /// The provider is yielded first, then every column.
        /// </summary>
        protected override IEnumerable<object> GetDependencies() {
            yield return this.Source.Value;
            foreach (var dependency in this.Columns) {
                yield return dependency;
            }
        }

        public bool AreResultsUpToDate {
            get {
                // Delegates to the provider when it implements IContainsResults. With no provider,
                // a blank ItemsSource, or a provider that does not track results, the table
                // reports up to date.
                if (this.Source.HasValue && !string.IsNullOrWhiteSpace(this.ItemsSource)) {
                    return ((this.Source.Value) as IContainsResults)?.AreResultsUpToDate ?? true;
                }
                return true;
            }
        }

        #region LocalizationKeys
        /// <summary>
        /// Used as the keys of the actions registered in the static constructor.
        /// </summary>
        private enum LocalizationKeys {
            GenerateAllColumns,
            OpenTableView
        }
        #endregion
    }
}
