/*
 * Describes one plotted line in a plot. It picks a data provider from the workspace, then one of
 * its named tables, then optionally a named sub-table, then two numeric columns with a display
 * unit for each, and from these builds an OxyPlot line series. The choices form a cascade: Source
 * feeds ItemsSources; ItemsSource picks a table and decides HasSubItems; SubItemsSource picks a
 * group; GetActualDataSource resolves the final table that DataFields, the unit lists and
 * CreateSeries read. Each setter raises change notifications for every property derived further
 * down the cascade, so option lists stay current. Changing the source can auto-pick its only
 * table, and changing a column to one of another type resets that column's unit.
 */
namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Threading;
    using System.Xml.Serialization;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.ConceptCore.ResultManagement;
    using global::QuantityTypes;
    using OxyPlot;
    using OxyPlot.Series;

    /// <summary>
    /// Only names and styling are stored here; the data is read from the provider each time. A
    /// stored table, group or column name that no longer exists on the provider makes
    /// GetActualDataSource or CreateSeries return null rather than fail.
    /// </summary>
    [RequiredParent(typeof(Plot))]
    public class LineSeries : Concept, IContainsResults, IPlottablePart, IPlottableDataSourceReferencer, IDataSourceInfo, IConceptFromTemplate
    {
        private Reference<IPlottableDataSourceProvider> source;
        private string itemsSource;
        private string subItemsSource;
        private string dataFieldX;
        private string dataFieldY;
        private bool autoUpdateFieldsOnSourceChanged;
        private string title;
        private bool isVisible;
        private string unitX;
        private string unitY;
        private LineStyle lineStyle;
        private Color color;
        private double thickness;

        /// <summary>
        /// Unlike the named constructor, this leaves thickness at 0, isVisible false and color at
        /// its default until those properties are set.
        /// </summary>
        public LineSeries()
        {
            this.autoUpdateFieldsOnSourceChanged = true;
        }

        public LineSeries(CompositeConcept parent, string name)
            : base(parent, name)
        {
            this.thickness = 2.0;
            // CreateSeries maps this value to OxyColors.Automatic, so OxyPlot picks the colour
            // unless the user sets one.
            this.color = (Color)OBBEBEX.One.Graphics.Colors.Automatic;
            this.isVisible = true;
            this.autoUpdateFieldsOnSourceChanged = true;
        }

        /// <summary>
        /// Queries the workspace on every read. When SourcePropertyType is blank, all providers are
        /// offered; otherwise only those whose runtime type's full name equals it exactly.
        /// </summary>
        public IEnumerable<IPlottableDataSourceProvider> DataSources => this.GetWorkspace().FindAll<IPlottableDataSourceProvider>().Where(
    s => string.IsNullOrWhiteSpace(this.SourcePropertyType) || s.GetType().FullName == this.SourcePropertyType).ConcatNull().ToList();

        [DataMember]
        [Scriptable(false, true)]
        [Browsable(false)]
        [XmlIgnore]
        public bool AutoUpdateFieldsOnSourceChanged
        {
            get
            {
                return this.autoUpdateFieldsOnSourceChanged;
            }

            set
            {
                this.SetValue(ref this.autoUpdateFieldsOnSourceChanged, value, PropertyChangedFlags.None);
            }
        }

        [DataMember]
        [Scriptable]
        [RequiredReference]
        [ItemsSourceProperty("DataSources")]
        public Reference<IPlottableDataSourceProvider> Source
        {
            get
            {
                // The reference is resolved in place on each read before it is returned, so
                // callers see the resolved state.
                this.ResolveReference(ref this.source);
                return this.source;
            }

            set
            {
                // OnSourceChanged receives the old and new reference and may set ItemsSource
                // itself. The notifications below cover every value derived from the source,
                // because tables, groups, columns and unit lists all change with it.
                if (this.SetReferenceWithDependencies(
                    ref this.source,
                    value,
                    nameof(this.Source),
                    PropertyChangedFlags.Invalidate,
                    this.OnSourceChanged))
                {
                    this.RaisePropertyChanged(nameof(this.ItemsSources));
                    this.RaisePropertyChanged(nameof(this.ItemsSource));
                    this.RaisePropertyChanged(nameof(this.DataFieldX));
                    this.RaisePropertyChanged(nameof(this.DataFieldY));
                    this.RaisePropertyChanged(nameof(this.DataFields));
                    this.RaisePropertyChanged(nameof(this.UnitX));
                    this.RaisePropertyChanged(nameof(this.UnitY));
                    this.RaisePropertyChanged(nameof(this.UnitsX));
                    this.RaisePropertyChanged(nameof(this.UnitsY));
                    this.RaisePropertyChanged(nameof(this.SubItemsSourceKeys));
                    this.RaisePropertyChanged(nameof(this.SubItemsSource));
                    this.RaisePropertyChanged(nameof(this.HasSubItems));
                    this.RaisePropertyChanged(nameof(this.AreResultsUpToDate));
                }
            }
        }

        [DataMember]
        [Scriptable]
        [DependsOn("Source")]
        [SelectedValuePath("Name")]
        [ItemsSourceProperty("ItemsSources")]
        public string ItemsSource
        {
            get
            {
                return this.itemsSource;
            }

            set
            {
                // Existing SubItemsSource and column names are kept when the table changes. If
                // they do not exist in the new table, the derived lists come back empty and
                // CreateSeries returns null.
                if (this.SetValue(ref this.itemsSource, value, PropertyChangedFlags.Invalidate))
                {
                    this.RaisePropertyChanged(nameof(this.SubItemsSourceKeys));
                    this.RaisePropertyChanged(nameof(this.SubItemsSource));
                    this.RaisePropertyChanged(nameof(this.HasSubItems));
                    this.RaisePropertyChanged(nameof(this.DataFieldX));
                    this.RaisePropertyChanged(nameof(this.DataFieldY));
                    this.RaisePropertyChanged(nameof(this.DataFields));
                    this.RaisePropertyChanged(nameof(this.UnitX));
                    this.RaisePropertyChanged(nameof(this.UnitY));
                    this.RaisePropertyChanged(nameof(this.UnitsX));
                    this.RaisePropertyChanged(nameof(this.UnitsY));
                    this.RaisePropertyChanged(nameof(this.AreResultsUpToDate));
                }
            }
        }

        [DataMember]
        [Scriptable]
        [DependsOn("ItemsSource")]
        [VisibleBy("HasSubItems")]
        [ItemsSourceProperty("SubItemsSourceKeys")]
        public string SubItemsSource
        {
            get
            {
                return this.subItemsSource;
            }

            set
            {
                // SubItemsSourceKeys is not raised here because it depends only on ItemsSource;
                // the columns and units depend on the group chosen here.
                if (this.SetValue(ref this.subItemsSource, value, PropertyChangedFlags.Invalidate))
                {
                    this.RaisePropertyChanged(nameof(this.DataFieldX));
                    this.RaisePropertyChanged(nameof(this.DataFieldY));
                    this.RaisePropertyChanged(nameof(this.DataFields));
                    this.RaisePropertyChanged(nameof(this.UnitX));
                    this.RaisePropertyChanged(nameof(this.UnitY));
                    this.RaisePropertyChanged(nameof(this.UnitsX));
                    this.RaisePropertyChanged(nameof(this.UnitsY));
                    this.RaisePropertyChanged(nameof(this.AreResultsUpToDate));
                }
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public IList<string> DataFields
        {
            get
            {
                // Column names come from the property descriptors of the resolved table's items,
                // keeping only numeric-valued types and sorting by name. For example, if only Time
                // and Depth pass the numeric check, the list is Depth, Time.
                var dataSource = this.GetActualDataSource();
                if (dataSource == null)
                {
                    return new string[0];
                }

                return dataSource.Items.GetDataSourcePropertyDescriptors()
                    .Where(pd => pd.PropertyType.TypeHasNumericValue()).Select(pd => pd.Name)
                    .OrderBy(x => x).ToReadOnlyCollection();
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public IList<DataSource> ItemsSources
        {
            get
            {
                // An unset source gives an empty list, so bound pickers show nothing rather than
                // failing.
                if (!this.Source.HasValue)
                {
                    return new DataSource[0];
                }

                return this.Source.Value.GetPlottableDataSources().ToReadOnlyCollection();
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public IList<string> SubItemsSourceKeys
        {
            get
            {
                // Keys come from the table picked by ItemsSource, not from the resolved group, so
                // the list of groups stays available after a group is chosen.
                var dataSource = this.GetItemsSource();
                if (dataSource == null || dataSource.GroupItems == null)
                {
                    return new string[0];
                }

                return dataSource.GroupItems.Select(g => g.Name).ToList();
            }
        }

        /// <summary>
        /// True only if the provider has at least one grouped table and the table named by
        /// ItemsSource is itself grouped. A grouped table elsewhere on the provider does not count.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool HasSubItems =>
            (this.Source.HasValue && this.Source.Value.GetPlottableDataSources().Any(s => s.GroupItems != null))
            && this.ItemsSources.Any(c => c.Name == this.ItemsSource && c.GroupItems != null);

        /// <summary>
        /// Yields null, not an empty list, when the column's type is unknown or not an IQuantity,
        /// so plain numeric columns offer no units.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<string> UnitsX => this.GetUnits(this.DataFieldX);

        [Browsable(false)]
        public IEnumerable<string> UnitsY => this.GetUnits(this.DataFieldY);

        [DataMember]
        [Scriptable]
        [DependsOn("ItemsSource")]
        [ItemsSourceProperty("DataFields")]
        public string DataFieldX
        {
            get
            {
                return this.dataFieldX;
            }

            set
            {
                // OnDataFieldXChanged gets the old and new names and may reset UnitX, which raises
                // its own notifications before the ones below.
                if (this.SetValueWithDependencies(
                    ref this.dataFieldX,
                    value,
                    nameof(this.DataFieldX),
                    PropertyChangedFlags.Invalidate,
                    this.OnDataFieldXChanged))
                {
                    this.RaisePropertyChanged(nameof(this.UnitsX));
                    this.RaisePropertyChanged(nameof(this.UnitX));
                    this.RaisePropertyChanged(nameof(this.AreResultsUpToDate));
                }
            }
        }

        [DataMember]
        [Scriptable]
        [DependsOn("ItemsSource")]
        [ItemsSourceProperty("DataFields")]
        public string DataFieldY
        {
            get
            {
                return this.dataFieldY;
            }

            set
            {
                if (this.SetValueWithDependencies(
                    ref this.dataFieldY,
                    value,
                    nameof(this.DataFieldY),
                    PropertyChangedFlags.Invalidate,
                    this.OnDataFieldYChanged))
                {
                    this.RaisePropertyChanged(nameof(this.UnitsY));
                    this.RaisePropertyChanged(nameof(this.UnitY));
                    this.RaisePropertyChanged(nameof(this.AreResultsUpToDate));
                }
            }
        }

        [DataMember]
        [Scriptable]
        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                // A blank title makes CreateSeries fall back to the concept's Name for the legend.
                this.SetValue(ref this.title, value);
            }
        }

        [DataMember]
        [Scriptable]
        [Browsable(false)]
        public bool IsVisible
        {
            get
            {
                return this.isVisible;
            }

            set
            {
                this.SetValue(ref this.isVisible, value);
            }
        }

        [DataMember]
        [Scriptable]
        [DependsOn("DataFieldX")]
        [ItemsSourceProperty("UnitsX")]
        public string UnitX
        {
            get
            {
                return this.unitX;
            }

            set
            {
                if (this.SetValue(ref this.unitX, value))
                {
                    this.RaisePropertyChanged(nameof(this.AreResultsUpToDate));
                }
            }
        }

        [DataMember]
        [Scriptable]
        [DependsOn("DataFieldY")]
        [ItemsSourceProperty("UnitsY")]
        public string UnitY
        {
            get
            {
                return this.unitY;
            }

            set
            {
                if (this.SetValue(ref this.unitY, value))
                {
                    this.RaisePropertyChanged(nameof(this.AreResultsUpToDate));
                }
            }
        }

        [DataMember]
        [Scriptable]
        public LineStyle LineStyle
        {
            get
            {
                return this.lineStyle;
            }

            set
            {
                this.SetValue(ref this.lineStyle, value);
            }
        }

        [DataMember]
        [Scriptable]
        public Color Color
        {
            get
            {
                return this.color;
            }

            set
            {
                this.SetValue(ref this.color, value);
            }
        }

        [DataMember]
        [Scriptable]
        [ValidNumber]
        public double Thickness
        {
            get
            {
                return this.thickness;
            }

            set
            {
                this.SetValue(ref this.thickness, value);
            }
        }

        /// <summary>
        /// Checks Source.Value for null instead of HasValue. Column and unit choices are not part
        /// of this check.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public bool AreAllItemsSet => this.Source.Value != null &&
            !string.IsNullOrWhiteSpace(this.ItemsSource) &&
            (!this.HasSubItems || !string.IsNullOrWhiteSpace(this.SubItemsSource));

        /// <summary>
        /// Read by DataSources as an exact full type name filter; blank means no filter.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public string SourcePropertyType { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        public string ItemsSourceType { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        public string SubItemsSourceType { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        public bool FromConceptTemplate { get; set; }

        /// <summary>
        /// Returns null, never a partial series, when any link is missing: no resolved table, null
        /// items, an unset column name, a column name absent from the items' properties, or no
        /// workspace. The series is styled before the column lookup, so on those later failures the
        /// styled object is discarded.
        /// </summary>
        public Series CreateSeries(string yaxisKey)
        {
            var dataSource = this.GetActualDataSource();
            if (dataSource == null)
            {
                return null;
            }

            IList items = dataSource.Items;
            if (items == null)
            {
                return null;
            }

            if (this.DataFieldX == null)
            {
                return null;
            }

            if (this.DataFieldY == null)
            {
                return null;
            }

            var series = new OxyPlot.Series.LineSeries { YAxisKey = yaxisKey };

            // Any colour equal to Automatic stays automatic; every other colour is copied channel
            // by channel as ARGB.
            if (this.Color != null)
            {
                series.Color = ((OBBEBEX.One.Graphics.Color)this.Color).Equals(OBBEBEX.One.Graphics.Colors.Automatic) ? OxyColors.Automatic : OxyColor.FromArgb(this.Color.A, this.Color.R, this.Color.G, this.Color.B);
            }

            // A style not listed here leaves the OxyPlot series at its own default line style.
            switch (this.LineStyle)
            {
                case LineStyle.Solid:
                    series.LineStyle = OxyPlot.LineStyle.Solid;
                    break;
                case LineStyle.Dash:
                    series.LineStyle = OxyPlot.LineStyle.Dash;
                    break;
                case LineStyle.Dot:
                    series.LineStyle = OxyPlot.LineStyle.Dot;
                    break;
                case LineStyle.DashDot:
                    series.LineStyle = OxyPlot.LineStyle.DashDot;
                    break;
                case LineStyle.DashDashDot:
                    series.LineStyle = OxyPlot.LineStyle.DashDashDot;
                    break;
                case LineStyle.DashDotDot:
                    series.LineStyle = OxyPlot.LineStyle.DashDotDot;
                    break;
            }

            series.StrokeThickness = this.Thickness;
            series.ItemsSource = items;

            series.Title = string.IsNullOrWhiteSpace(this.Title) ? this.Name : this.Title;
            // Descriptors are taken from the item list rather than the declared type, so
            // dynamically exposed columns can be matched by name.
            var props = items.GetPropertyDescriptors().ToArray();
            var px = props.FirstOrDefault(p => p.Name == this.DataFieldX);
            var py = props.FirstOrDefault(p => p.Name == this.DataFieldY);
            if (px == null || py == null)
            {
                return null;
            }

            var ws = this.GetWorkspace();
            if (ws == null)
            {
                return null;
            }

            IQuantity ux;
            IQuantity uy;

            // Nullable columns are unwrapped, so a double? column looks up units for double.
            var dataTypeX = System.Nullable.GetUnderlyingType(px.PropertyType) ?? px.PropertyType;
            var dataTypeY = System.Nullable.GetUnderlyingType(py.PropertyType) ?? py.PropertyType;
            // The success flags are ignored. A unit that cannot be found leaves ux or uy null, and
            // ConvertValue then plots the quantity's raw Value.
            ws.GetUnitProvider().TryGetUnit(dataTypeX, this.UnitX, out ux);
            ws.GetUnitProvider().TryGetUnit(dataTypeY, this.UnitY, out uy);

            // The mapping runs for each item when OxyPlot renders, but px, py, ux and uy are fixed
            // now. Later column or unit changes only take effect in a newly created series.
            series.Mapping = item =>
            {
                var vx = px.GetValue(item);
                var vy = py.GetValue(item);
                double x = this.ConvertValue(vx, ux);
                double y = this.ConvertValue(vy, uy);
                return new DataPoint(x, y);
            };

            return series;
        }

        /// <summary>
        /// When the referenced object is a provider, Source is reassigned from its Id. This runs
        /// the full setter path, including its notifications and OnSourceChanged, whenever the
        /// setter reports a change.
        /// </summary>
        public override void OnReferenceStateChanged(WorkspaceObject sourceConcept)
        {
            base.OnReferenceStateChanged(sourceConcept);
            if (sourceConcept is IPlottableDataSourceProvider)
            {
                this.Source = Reference<IPlottableDataSourceProvider>.Parse(sourceConcept.Id);
            }
        }

        /// <summary>
        /// Boxed double and int pass through; an IQuantity is converted to the chosen unit, or
        /// gives its raw Value when no unit was found. Anything else gives NaN, which OxyPlot
        /// treats as a gap. For example, int 3 gives 3.0, but a boxed float 1.5f or a long gives
        /// NaN, since neither is matched by these tests.
        /// </summary>
        private double ConvertValue(object value, IQuantity unit)
        {
            if (value is double)
            {
                return (double)value;
            }

            if (value is int)
            {
                return (int)value;
            }

            var quantity = value as IQuantity;
            if (quantity != null)
            {
                return unit != null ? quantity.ConvertTo(unit) : quantity.Value;
            }

            return double.NaN;
        }

        /// <summary>
        /// Returns the column's type with Nullable unwrapped, or null when the name is null, no
        /// table resolves, or the table has no such column. GetUnits and GetDisplayUnit both rely
        /// on that null to offer nothing.
        /// </summary>
        private System.Type GetFieldType(string property)
        {
            if (property == null)
            {
                return null;
            }

            var dataSource = this.GetActualDataSource();
            // GetActualDataSource may return null here, for example when the sub-table is not yet
            // chosen.
            var itemsType = dataSource?.GetItemsType();
            if (itemsType == null)
            {
                return null;
            }

            var descriptors = TypeDescriptor.GetProperties(itemsType);
            // Items that implement ICustomTypeDescriptor can expose properties their type does not
            // declare. So the first item's descriptors replace the type's, and all items are
            // assumed to share that set.
            if (dataSource?.Items != null && typeof(ICustomTypeDescriptor).IsAssignableFrom(itemsType) && dataSource.Items.Cast<ICustomTypeDescriptor>().Any())
            {
                descriptors = dataSource.Items.Cast<ICustomTypeDescriptor>().First().GetProperties();
            }

            var propertyDescriptor = descriptors[property];
            if (propertyDescriptor == null)
            {
                return null;
            }

            var propType = propertyDescriptor.PropertyType;
            return System.Nullable.GetUnderlyingType(propType) ?? propType;
        }

        /// <summary>
        /// Matches the table by exact Name and takes the first match. It returns null when no
        /// source is set, the provider returns a null list, or no name matches.
        /// </summary>
        private DataSource GetItemsSource()
        {
            if (!this.Source.HasValue)
            {
                return null;
            }

            var dataSources = this.Source.Value.GetPlottableDataSources();
            if (dataSources == null)
            {
                return null;
            }

            return dataSources.FirstOrDefault(ds => ds.Name == this.ItemsSource);
        }

        /// <summary>
        /// Only IQuantity column types have unit lists; other types, or no workspace, give null.
        /// </summary>
        private IEnumerable<string> GetUnits(string property)
        {
            var type = this.GetFieldType(property);
            if (type == null)
            {
                return null;
            }

            var ws = this.GetWorkspace();
            if (typeof(IQuantity).IsAssignableFrom(type) && ws != null)
            {
                return ws.GetUnits(type);
            }

            return null;
        }

        /// <summary>
        /// Nothing is reset before services are initialized. After that, the unit is replaced only
        /// when the column's type changes. Moving between two columns of the same quantity type
        /// keeps the chosen unit. Moving from a length column to a force column sets UnitX to the
        /// workspace display unit for force. If the new column's type is unknown, UnitX becomes
        /// null.
        /// </summary>
        private void OnDataFieldXChanged(string oldValue, string value)
        {
            if (!this.AreServicesInitialized())
            {
                return;
            }

            var oldType = this.GetFieldType(oldValue);
            var newType = this.GetFieldType(value);
            if (oldType != newType)
            {
                this.UnitX = this.GetDisplayUnit(value);
            }
        }

        /// <summary>
        /// Same rule as OnDataFieldXChanged, applied to the Y column and UnitY.
        /// </summary>
        private void OnDataFieldYChanged(string oldValue, string value)
        {
            if (!this.AreServicesInitialized())
            {
                return;
            }

            var oldType = this.GetFieldType(oldValue);
            var newType = this.GetFieldType(value);
            if (oldType != newType)
            {
                this.UnitY = this.GetDisplayUnit(value);
            }
        }

        /// <summary>
        /// With auto-update on, a provider that has exactly one table gets it chosen at once. With
        /// zero or several tables, ItemsSource keeps its previous value.
        /// </summary>
        private void OnSourceChanged(Reference<IPlottableDataSourceProvider> oldValue, Reference<IPlottableDataSourceProvider> value)
        {
            if (!this.AreServicesInitialized())
            {
                return;
            }

            if (this.AutoUpdateFieldsOnSourceChanged)
            {
                var sources = this.ItemsSources;
                if (sources.Count == 1)
                {
                    this.ItemsSource = sources[0].Name;
                }
            }
        }

        /// <summary>
        /// Ungrouped tables resolve to themselves; grouped ones need a chosen group. For example,
        /// with ItemsSource "Results" holding groups Case1 and Case2 and SubItemsSource "Case2",
        /// this returns the Case2 group. With SubItemsSource empty it returns null.
        /// </summary>
        private DataSource GetActualDataSource()
        {
            var dataSource = this.GetItemsSource();
            if (dataSource == null)
            {
                return null;
            }

            // HasSubItems queries the provider again, so this check reflects the provider's
            // current tables.
            if (!this.HasSubItems)
            {
                return dataSource;
            }

            if (string.IsNullOrEmpty(this.SubItemsSource))
            {
                return null;
            }

            if (dataSource.GroupItems == null)
            {
                // source does not have subitems
                return null;
            }

            return dataSource.GroupItems.FirstOrDefault(g => g.Name == this.SubItemsSource);
        }

        /// <summary>
        /// Returns null when the column type is unknown or there is no workspace, which clears the
        /// unit in the change handlers.
        /// </summary>
        private string GetDisplayUnit(string property)
        {
            var type = this.GetFieldType(property);
            if (type == null)
            {
                return null;
            }

            if (this.GetWorkspace() == null)
            {
                return null;
            }

            return this.GetWorkspace().GetDisplayUnit(type);
        }

        public bool AreResultsUpToDate
        {
            get
            {
                // An unfinished selection counts as up to date, so the series is not flagged
                // stale. Because plain numeric columns have no unit, a blank UnitX or UnitY also
                // lands here, and such series always report true.
                if (!this.Source.HasValue || string.IsNullOrWhiteSpace(this.ItemsSource) ||
                    (this.HasSubItems && string.IsNullOrWhiteSpace(this.SubItemsSource)) ||
                    string.IsNullOrWhiteSpace(this.DataFieldX) || string.IsNullOrWhiteSpace(this.UnitX) || string.IsNullOrWhiteSpace(this.DataFieldY) || string.IsNullOrWhiteSpace(this.UnitY))
                {
                    return true;
                }

                // A source that does not track results is treated as always current.
                var res = this.Source.Value as IContainsResults;
                return res == null || res.AreResultsUpToDate;
            }
        }

        /// <summary>
        /// Only the source provider is reported as a dependency; columns and units are local
        /// choices.
        /// </summary>
        protected override IEnumerable<object> GetDependencies()
        {
            yield return this.Source.Value;
        }

        protected override void Update(CancellationToken ct)
        {
            base.Update(ct);
            // Raised after the base update because the source's result state may have changed
            // during it.
            this.RaisePropertyChanged(nameof(this.AreResultsUpToDate));
        }
    }
}
