namespace GALDALOR.Sesam.Commons.ConceptCore {
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Collections.Specialized;
  using System.ComponentModel.DataAnnotations;
  using System.Linq;
  using System.Linq.Expressions;
  using System.Runtime.Serialization;
  using System.Threading;
  using System.Xml.Serialization;
  using GALDALOR.BRIX.Rules;
  using GALDALOR.Commons.ModelCore;
  using GALDALOR.Sesam.Commons.ApplicationCore;
  using GALDALOR.Sesam.Commons.Quantities;
  using DocumentFormat.OpenXml;
  using OxyPlot;
  using PropertyTools.DataAnnotations;
  using PropertyTools.Wpf;

  /// <summary>
  /// Represents a table.
  /// </summary>
  [ExportAsTemplate]
  [RequiredParent(typeof(TablesFolder))]
  [ReferencableConcept]
  public class Table : Concept, IOpenable, IUpdatable, ITable {
    private RelationalList<TableColumn> columns;

    private Reference<IDataSourceProvider> source;

    private string itemsSource;

    private string subItemsSource;

    private string title;

    private bool showUnit;

    private bool isFlipped;

    private bool duplicateFirstColumn;

    private bool autoUpdateFieldsOnSourceChanged;

    static Table() {
      ConceptAction.Register<Table>(
          LocalizationKeys.GenerateAllColumns, 
          x => x.GenerateAllColumns(),
          x => x.CanGenerateAllColumns());

      ConceptAction.Register<Table>(
        LocalizationKeys.OpenTableView,
        x => x.Open(),
        x => x.CanOpen());
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Table"/> class.
    /// </summary>
    public Table() {
      this.autoUpdateFieldsOnSourceChanged = true;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Table"/> class.
    /// </summary>
    /// <param name="parent">The parent concept.</param>
    /// <param name="name">The name.</param>
    public Table(CompositeConcept parent, string name)
      : base(parent, name) {
      this.autoUpdateFieldsOnSourceChanged = true;
    }

    /// <summary>
    /// Gets the maximum number of columns for tables in word.
    /// </summary>
    /// <value>The max column number for word table.</value>
    public static int MaxColumnNumberForWordTable {
      // Column limit for tables exported to Word.
      get { return 63; }
    }

    /// <summary>
    /// Gets the possible data sources for this table.
    /// </summary>
    /// <value>The possible data sources.</value>
    public IEnumerable<IDataSourceProvider> DataSources {
      get {
        return
          this.GetWorkspace()
            .FindAll<IDataSourceProvider>()
            .Where(s => string.IsNullOrWhiteSpace(this.SourcePropertyType) || s.GetType().FullName == this.SourcePropertyType)
            .ConcatNull()
            .ToList();
      }
    }

    /// <summary>
    /// Gets or sets the source.
    /// </summary>
    /// <value>The source.</value>
    [ItemsSourceProperty("DataSources")]
    [RequiredReference]
    [Scriptable(true, true)]
    [DataMember]
    public Reference<IDataSourceProvider> Source {
      get {
        this.ResolveReference(ref this.source);
        return this.source;
      }

      set {
        // A new source changes which item sets, sub-sets and fields exist, so every property
        // derived from it is re-announced for the property grid.
        if (this.SetReferenceWithDependencies(ref this.source, value, () => this.Source, PropertyChangedFlags.None, this.OnSourceChanged)) {
          this.RaisePropertyChanged(() => this.IsFlipped);
          this.RaisePropertyChanged(() => this.ItemsSources);
          this.RaisePropertyChanged(() => this.ItemsSource);
          this.RaisePropertyChanged(() => this.DataFields);
          this.RaisePropertyChanged(() => this.SubItemsSourceKeys);
          this.RaisePropertyChanged(() => this.SubItemsSource);
          this.RaisePropertyChanged(() => this.HasSubItems);
        }
      }
    }

    /// <summary>
    /// Gets or sets the items source name.
    /// </summary>
    /// <value>The items source.</value>
    [Required]
    [SelectedValuePath("Name")]
    [DependsOn("Source")]
    [DataMember]
    [Scriptable(true, true)]
    [ItemsSourceProperty("ItemsSources")]
    public string ItemsSource {
      get {
        return this.itemsSource;
      }

      set {
        // The dependent lists are re-announced only when the value actually changed;
        // OnItemsSourceChanged runs through the same call.
        if (this.SetValueWithDependencies(ref this.itemsSource, value, () => this.ItemsSource, PropertyChangedFlags.None, this.OnItemsSourceChanged)) {
          this.RaisePropertyChanged(() => this.DataFields);
          this.RaisePropertyChanged(() => this.SubItemsSourceKeys);
          this.RaisePropertyChanged(() => this.SubItemsSource);
          this.RaisePropertyChanged(() => this.HasSubItems);
          this.RaisePropertyChanged(() => this.IsFlipped);
        }
      }
    }

    /// <summary>
    /// Gets or sets the sub items source key to use as source.
    /// </summary>
    /// <value>The sub items source.</value>
    [Scriptable(true, true)]
    [DataMember]
    [ItemsSourceProperty("SubItemsSourceKeys")]
    [VisibleBy("HasSubItems")]
    [DependsOn("ItemsSource")]
    public string SubItemsSource {
      get {
        return this.subItemsSource;
      }

      set {
        // The old value is captured before SetValue overwrites the field, so the change handler
        // can compare old and new.
        var tmp = this.subItemsSource;
        if (this.SetValue(ref this.subItemsSource, value, () => this.SubItemsSource, PropertyChangedFlags.Info)) {
          this.RaisePropertyChanged(() => this.DataFields);
          this.RaisePropertyChanged(() => this.IsFlipped);
          // Unlike Source and ItemsSource, the auto-update flag is checked here before the handler
          // is called rather than inside it.
          if (this.AutoUpdateFieldsOnSourceChanged) {
            this.OnSubItemsSourceChanged(tmp, value);
          }
        }
      }
    }

    /// <summary>
    /// Gets the columns.
    /// </summary>
    /// <value>The columns.</value>
    [FillTab]
    [Scriptable(true, true)]
    [DependsOn("ItemsSource")]
    [HeaderPlacement(HeaderPlacement.Collapsed)]
    public RelationalList<TableColumn> Columns {
      get {
        if (this.columns == null) {
          // Created lazily on first access. Only removals refresh the view here; additions and
          // other edits reach the view through the Columns property change or IUpdatable.Update.
          this.columns = new RelationalList<TableColumn>(this, () => this.Columns, true);
          this.columns.CollectionChanged +=
            (sender, args) => {
              if (args.Action == NotifyCollectionChangedAction.Remove) {
                this.RefreshTableView();
              }
            };
        }

        return this.columns;
      }
    }

    /// <summary>
    /// Gets the possible items sources.
    /// </summary>
    /// <value>The items sources.</value>
    [XmlIgnore]
    [Browsable(false)]
    public IList<DataSource> ItemsSources {
      get {
        if (!this.Source.HasValue) {
          return new DataSource[0];
        }
        // An empty or whitespace ItemsSourceType means no filtering; otherwise only data sets
        // whose item type name matches exactly are offered.
        return this.Source.Value.GetDataSources().Where(d => string.IsNullOrWhiteSpace(this.ItemsSourceType) || d.ItemTypeName == this.ItemsSourceType).ToReadOnlyCollection();
      }
    }

    /// <summary>
    /// Gets the possible sub items source keys.
    /// </summary>
    /// <value>The items sources.</value>
    [XmlIgnore]
    [Browsable(false)]
    public IList<string> SubItemsSourceKeys {
      get {
        var dataSource = this.GetItemsSource();

        if ((dataSource == null) || (dataSource.GroupItems == null)) {
          return new string[0];
        }
        return dataSource.GroupItems.Where(s => string.IsNullOrWhiteSpace(this.SubItemsSourceType) || s.ItemTypeName == this.SubItemsSourceType).Select(g => g.Name).ToList();
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance has sub items.
    /// </summary>
    /// <value><c>true</c> if this instance has sub items; otherwise, <c>false</c>.</value>
    [XmlIgnore]
    [Browsable(false)]
    public bool HasSubItems {
      get {
        // True only when the provider has some grouped data set and the currently selected items
        // source is itself one of them.
        if (this.Source.HasValue && this.Source.Value.GetDataSources().Any(s => s.GroupItems != null)) {
          return this.ItemsSources.Any(c => c.Name == this.ItemsSource && c.GroupItems != null);
        }

        return false;
      }
    }

    /// <summary>
    /// Gets the data fields.
    /// </summary>
    /// <value>The data fields.</value>
    [XmlIgnore]
    [Browsable(false)]
    public IList<DataField> DataFields {
      get {
        var fields = new List<DataField>();
        var actualItems = this.GetActualItems();
        if (actualItems == null) {
          return fields;
        }

        var descriptors = actualItems.GetDataSourcePropertyDescriptors();
        foreach (var p in descriptors) {
          var name = p.Name;
          var description = p.GetDescription();
          // Nullable field types are reported by their underlying type, so an int? field appears
          // as int and gets the same display unit.
          var type = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
          fields.Add(new DataField(name, description, type));
        }

        // A splitter entry is always appended last, even when the items expose no properties, so
        // the user can insert block separators.
        fields.Add(new SplitterDataField());
        return fields.ToReadOnlyCollection();
      }
    }

    /// <summary>
    /// Gets a value indicating whether all items are set.
    /// </summary>
    /// <value><c>true</c> if all items are set; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    [XmlIgnore]
    public bool AreAllItemsSet {
      get {
        // A sub-set is required only when the selected items source has sub-items.
        return this.Source.Value != null && !string.IsNullOrWhiteSpace(this.ItemsSource) && (!this.HasSubItems || !string.IsNullOrWhiteSpace(this.SubItemsSource));
      }
    }

    /// <summary>
    /// Gets or sets a filter for source concept type.
    /// </summary>
    /// <value>The source type.</value>
    [XmlIgnore]
    [Browsable(false)]
    public string SourcePropertyType { get; set; }

    /// <summary>
    /// Gets or sets a filter for items source concept type.
    /// </summary>
    /// <value>The items source type.</value>
    [Browsable(false)]
    [XmlIgnore]
    public string ItemsSourceType { get; set; }

    /// <summary>
    /// Gets or sets a filter for sub item source concept type.
    /// </summary>
    /// <value>The sub items source type.</value>
    [Browsable(false)]
    [XmlIgnore]
    public string SubItemsSourceType { get; set; }

    /// <summary>
    /// Gets the can swap first element.
    /// </summary>
    /// <value>The can swap first element.</value>
    public bool CanDuplicateFirstColumn {
      get {
        var columns = this.GetColumnBlocks();
        // Duplicating the first column needs at least two column blocks and is not offered for a
        // flipped table.
        return (columns.Count > 1) && !this.IsFlipped;
      }
    }

    /// <summary>
    /// Gets or sets the title.
    /// </summary>
    /// <value>The title.</value>
    [DataMember]
    [Scriptable(true, true)]
    public string Title {
      get {
        return this.title;
      }

      set {
        this.SetValue(ref this.title, value);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to show unit.
    /// </summary>
    /// <value><c>true</c> if show unit; otherwise, <c>false</c>.</value>
    [Scriptable(true, true)]
    [DataMember]
    public bool ShowUnit {
      get {
        return this.showUnit;
      }

      set {
        if (this.SetValue(ref this.showUnit, value)) {
          this.RaisePropertyChanged(() => this.Columns);
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is flipped.
    /// </summary>
    /// <value><c>true</c> if this instance is flipped; otherwise, <c>false</c>.</value>
    [TableFlipValidation]
    [DataMember]
    [Scriptable(true, true)]
    public bool IsFlipped {
      get {
        return this.isFlipped;
      }

      set {
        if (this.SetValue(ref this.isFlipped, value)) {
          this.RaisePropertyChanged(() => this.CanDuplicateFirstColumn);
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether to swap the first element in word.
    /// </summary>
    /// <value><c>true</c> if swap first element in word; otherwise, <c>false</c>.</value>
    [Scriptable(true, true)]
    [EnableBy("CanDuplicateFirstColumn")]
    [DataMember]
    public bool DuplicateFirstColumn {
      get {
        return this.duplicateFirstColumn;
      }

      set {
        this.SetValue(ref this.duplicateFirstColumn, value);
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the fields shall automatically be 
    /// updated when source and/or item source is changed.
    /// </summary>
    /// <remarks>
    /// This is a hidden property used for tests, because the views use auto update.
    /// </remarks>
    /// <value><c>true</c> if the property are updated; otherwise, <c>false</c>.</value>
    [XmlIgnore]
    [DataMember]
    [Browsable(false)]
    [NotDocumented]
    public bool AutoUpdateFieldsOnSourceChanged {
      get {
        return this.autoUpdateFieldsOnSourceChanged;
      }

      set {
        this.SetValue(ref this.autoUpdateFieldsOnSourceChanged, value);
      }
    }
    /// <summary>
    /// Open the Table.
    /// </summary>
    public void Open()
    {
      this.EventAggregator.Publish(new OpenDocumentViewMessage(this)
      );
    }
    /// <summary>
    /// Determines whether this instance can open.
    /// </summary>
    /// <returns><c>true</c> if this instance can open; otherwise, <c>false</c>.</returns>
    public bool CanOpen()
    {
        return true;
    }
    /// <summary>
    /// Saves this instance.
    /// </summary>
    public void Save() {
    }

    /// <summary>
    /// Publish information about changes.
    /// </summary>
    /// <param name="sourceConcept">Source on changes.</param>
    public override void OnReferenceStateChanged(Concept sourceConcept) {
      base.OnReferenceStateChanged(sourceConcept);
      // When a data source provider this table depends on changes state, the reference is
      // re-parsed from its id and reassigned, which runs the same change path as a user edit.
      if (sourceConcept is IDataSourceProvider)
        this.Source = Reference<IDataSourceProvider>.Parse(sourceConcept.Id);
    }

    /// <summary>
    /// Gets the items source.
    /// </summary>
    /// <returns>The source items.</returns>
    public DataSource GetItemsSource() {
      if (!this.Source.HasValue)
        return null;
      var dataSources = this.Source.Value.GetDataSources();
      if (dataSources == null)
        return null;
      return dataSources.FirstOrDefault(s => s.Name == this.ItemsSource);
    }

    /// <summary>
    /// Gets the actual items.
    /// </summary>
    /// <returns>The actual items.</returns>
    public DataSource GetActualDataSource() {
      var itemsSource = this.GetItemsSource();
      if (itemsSource == null) {
        return null;
      }
      // Falls back to the whole items source when no sub-set applies or none is chosen. A chosen
      // sub-set name that no longer exists yields null.
      if (!this.HasSubItems || (this.SubItemsSource == null) || itemsSource.GroupItems == null) {
        return itemsSource;
      }
      return itemsSource.GroupItems.FirstOrDefault(g => g.Name == this.SubItemsSource);
    }

    /// <summary>
    /// Gets the columns.
    /// </summary>
    /// <returns>The columns.</returns>
    public IList<ITableColumn> GetColumns() {
      return this.Columns.Cast<ITableColumn>().ToArray();
    }

    /// <summary>
    /// Gets the column blocks.
    /// </summary>
    /// <returns>Blocks of columns.</returns>
    public IList<IList<TableColumn>> GetColumnBlocks() {
      var columnBlocks = new List<IList<TableColumn>>();
      var column = new List<TableColumn>();
      foreach (var col in this.Columns) {
        // A column whose DataField is "Splitter" separates blocks and never lands in one.
        // Consecutive, leading or trailing splitters yield no empty block, so
        // "A,Splitter,Splitter,B" gives two blocks of one column each.
        if (string.CompareOrdinal(col.DataField, "Splitter") == 0) {
          if (column.Count != 0) {
            columnBlocks.Add(column);
          }

          column = new List<TableColumn>();
        } else {
          column.Add(col);
        }
      }

      if (column.Count != 0) {
        columnBlocks.Add(column);
      }

      return columnBlocks;
    }

    /// <summary>
    /// Gets the actual items.
    /// </summary>
    /// <returns>The actual items.</returns>
    public IList GetActualItems() {
      var actualDataSource = this.GetActualDataSource();
      if (actualDataSource != null) {
        return actualDataSource.Items;
      }

      return null;
    }

    /// <summary>
    /// Generates all the columns.
    /// </summary>
    public void GenerateAllColumns() {
      // Existing columns are always replaced, and the splitter entry is skipped, so the result is
      // one block in field order.
      this.Columns.Clear();
      foreach (DataField dataField in this.DataFields.Where(d => d.Name != "Splitter")) {
        var column = new TableColumn();
        // The column is added to the list before its properties are set, so it already has its
        // parent when DataField, Header and Unit are assigned.
        this.Columns.Add(column);
        column.DataField = dataField.Title;
        // The description is used as header when present, otherwise the field name.
        column.Header = string.IsNullOrWhiteSpace(dataField.Description) ? dataField.Name : dataField.Description;
        column.Unit = GetDisplayUnit(dataField.Type);
      }

      this.RaisePropertyChanged(() => this.Columns);
      this.RaisePropertyChanged(() => this.CanDuplicateFirstColumn);
    }

    /// <summary>
    /// Generates the columns in the given order.
    /// </summary>
    /// <param name="columnList">The column list.</param>
    public void GenerateColumns(IEnumerable<string> columnList) {
      // A null list leaves the columns untouched, while an empty list clears them all.
      if (columnList == null) {
        return;
      }

      this.Columns.Clear();
      // Columns follow the order of DataFields, not the order of columnList; names in columnList
      // that match no field are ignored.
      foreach (DataField dataField in
        this.DataFields.Where(f => columnList.Contains(f.Name) && (f.Name != "Splitter"))) {
        var column = new TableColumn();
        this.Columns.Add(column);
        column.DataField = dataField.Title;
        column.Header = string.IsNullOrWhiteSpace(dataField.Description) ? dataField.Name : dataField.Description;
        column.Unit = GetDisplayUnit(dataField.Type);
      }

      this.RaisePropertyChanged(() => this.Columns);
      this.RaisePropertyChanged(() => this.CanDuplicateFirstColumn);
    }

    void IUpdatable.Invalidate() {
    }

    void IUpdatable.Update(IEnumerable<IChangeable> sources, CancellationToken cancellationToken) {
      // Refresh only when the change came from elsewhere; changes from this table already refresh
      // through OnPropertyChanged.
      if (sources.All(x => x != this)) {
        RefreshTableView();
      }
    }

    internal void RefreshTableView() {
      var eventAggregator = this.GetEventAggregator();

      // No view message is published while the table has validation errors or is not attached to
      // an event aggregator.
      if ((eventAggregator != null) && !this.HasErrors()) {
        eventAggregator.Publish(new ConceptModel.RefreshTableViewMessage(this));

        this.RaisePropertyChanged(() => this.CanDuplicateFirstColumn);
      }
    }
    
    /// <inheritdoc/>
    protected override void OnPropertyChanged(PropertyChangedEventArgsEx e) {
      base.OnPropertyChanged(e);
      // Only properties that change the rendered table trigger a view refresh; Title and Source
      // changes do not refresh here directly.
      if (ExpressionUtilities.Equals(e.PropertyName, () => this.ShowUnit)
          || ExpressionUtilities.Equals(e.PropertyName, () => this.IsFlipped)
          || ExpressionUtilities.Equals(e.PropertyName, () => this.ItemsSource)
          || ExpressionUtilities.Equals(e.PropertyName, () => this.SubItemsSource)
          || ExpressionUtilities.Equals(e.PropertyName, () => this.DuplicateFirstColumn)
          || ExpressionUtilities.Equals(e.PropertyName, () => this.Columns)) {
        this.RefreshTableView();
      }
    }

    private string GetDisplayUnit(Type fieldType) {
      // Without a workspace there is no unit system, so the column gets no unit.
      if (this.GetWorkspace() == null) {
        return null;
      }
      return this.GetWorkspace().GetDisplayUnit(fieldType);
    }

    private void OnSourceChanged(Reference<IDataSourceProvider> oldValue, Reference<IDataSourceProvider> value) {
      if (!AutoUpdateFieldsOnSourceChanged) {
        return;
      }
      // A first assignment of a source onto a table that already has columns keeps those columns.
      // This lets a loaded or scripted table set its columns before its source without losing
      // them.
      if (!oldValue.HasValue && value.HasValue && this.Columns.Count != 0) {
        return;
      }

      // Any other change to a non-empty source, including switching between two providers, drops
      // the columns, since their data fields belong to the previous source.
      if (value.HasValue) {
        this.Columns.Clear();
      }

      if (oldValue.HasValue && !value.HasValue) {
        this.Columns.Clear();
      }
    }

    private void OnItemsSourceChanged(string oldValue, string value) {
      if (!AutoUpdateFieldsOnSourceChanged) {
        return;
      }
      // Mirrors the source rule: the first items source assigned to a table with existing columns
      // keeps them; any later real change clears them.
      if ((oldValue == null) && (value != null) && (this.Columns.Count != 0)) {
        return;
      }

      if (oldValue != value) {
        this.Columns.Clear();
      }
    }

    private void OnSubItemsSourceChanged(string oldValue, string value) {
      // Without a source the columns cannot refer to any sub-set, so they are left alone.
      if (!this.Source.HasValue) {
        return;
      }

      if (oldValue != value) {
        this.Columns.Clear();
      }
    }

    private bool CanGenerateAllColumns() {
      return !string.IsNullOrWhiteSpace(this.ItemsSource);
    }

    private enum LocalizationKeys {
      GenerateAllColumns,
      OpenTableView
    }
  }
}
