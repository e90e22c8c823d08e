namespace GALDALOR.Sesam.Commons.ConceptCore
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;
    using GALDALOR.Commons.ComponentModel;
    using GALDALOR.Commons.Graphics;
    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Sesam.Commons.ApplicationCore;
    using global::OxyPlot;
    using global::OxyPlot.Series;
    using PropertyTools.DataAnnotations;
    using QuantityTypes;
    using BrowsableAttribute = PropertyTools.DataAnnotations.BrowsableAttribute;

    /// <summary>
    /// Defines a series of 2-dimensional points displayed by a line in a plot.
    /// </summary>
    /// <remarks>
    /// <para>
    /// A line series is defined by a <see cref="IPlottableDataSourceProvider">data source</see> and by naming two
    /// <see cref="DataSource.Properties">data fields</see> of the data source that determine
    /// the coordinates of the x- and y-axis, respectively.
    /// </para>
    /// </remarks>
    [RequiredParent(typeof(Plot))]
    public class LineSeries: Concept, IPlottablePart, IChangeable, IPlottableDataSourceReferencer, IReferencer, IDataSourceInfo, IConceptFromTemplate
    {
        /// <summary>
        /// Data source referenced by this concept.
        /// </summary>
        private Reference<IPlottableDataSourceProvider> source;
        private string itemsSource;
        private string subItemsSource;
        private string dataFieldX;
        private string dataFieldY;
        private string title;
        private bool isVisible;
        private string unitX;
        private string unitY;
        private LineStyle lineStyle;
        private Color? color;
        private double thickness;
        private bool autoUpdateFieldsOnSourceChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="LineSeries"/> class.
        /// </summary>
        public LineSeries()
        {
            // Only the auto-update flag is set here. Thickness, colour and visibility keep their
            // type defaults (0, no colour, not visible) until they are assigned.
            this.autoUpdateFieldsOnSourceChanged = true;
        }

        /// <summary>
        /// Initializes an instance of the <see cref="LineSeries"/> class within the specified parent.
        /// </summary>
        /// <param name="parent">The parent concept.</param>
        /// <param name="name">The name of the concept.</param>
        public LineSeries(CompositeConcept parent, string name)
            : base(parent, name)
        {
            // The parent constructor gives a visible series 2 units thick with automatic colour.
            // Auto-update starts on, so choosing a source can fill ItemsSource.
            this.thickness = 2;
            this.color = Colors.Automatic;
            this.isVisible = true;
            this.autoUpdateFieldsOnSourceChanged = true;
        }

        /// <summary>
        /// Gets the available data sources of the line series. Item type is determined by
        /// <see cref="SourcePropertyType"/>.
        /// </summary>
        public IEnumerable<IPlottableDataSourceProvider> DataSources
        {
            get
            {
                // An empty or whitespace SourcePropertyType means no filter, so every plottable
                // provider in the workspace is offered. Otherwise the provider's runtime type full
                // name must match exactly.
                return this.GetWorkspace().FindAll<IPlottableDataSourceProvider>().Where(s =>
                    String.IsNullOrWhiteSpace(this.SourcePropertyType) || s.GetType().FullName == this.SourcePropertyType).ConcatNull().ToList();
            }
        }

        /// <summary>
        /// Gets or sets a reference to the data source of this series. Usually identified by its unique identifier (GUID).
        /// </summary>
        /// <seealso cref="Reference&lt;T&gt;"/>
        [RequiredReference]
        [ItemsSourceProperty("DataSources")]
        [DataMember]
        [Scriptable]
        public Reference<IPlottableDataSourceProvider> Source
        {
            get
            {
                this.ResolveReference(ref this.source);
                return this.source;
            }

            set
            {
                // OnSourceChanged runs as part of setting the reference, so ItemsSource may
                // already be filled in when the notifications below go out. Every list and value
                // that is worked out from the source is raised so that editors rebuild their
                // choices.
                if (this.SetReferenceWithDependencies(ref this.source, value, "Source", PropertyChangedFlags.Diagram | PropertyChangedFlags.Docs, this.OnSourceChanged))
                {
                    this.RaisePropertyChanged(() => ItemsSources);
                    this.RaisePropertyChanged(() => ItemsSource);
                    this.RaisePropertyChanged(() => DataFieldX);
                    this.RaisePropertyChanged(() => DataFieldY);
                    this.RaisePropertyChanged(() => DataFields);
                    this.RaisePropertyChanged(() => UnitX);
                    this.RaisePropertyChanged(() => UnitY);
                    this.RaisePropertyChanged(() => UnitsX);
                    this.RaisePropertyChanged(() => UnitsY);
                    this.RaisePropertyChanged(() => SubItemsSourceKeys);
                    this.RaisePropertyChanged(() => SubItemsSource);
                    this.RaisePropertyChanged(() => HasSubItems);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the collection to be used as data source.
        /// </summary>
        /// <seealso cref="DataSource.Name"/>
        [DataMember]
        [ItemsSourceProperty("ItemsSources")]
        [SelectedValuePath(nameof(DataSource.Name))]
        [Scriptable]
        [DependsOn("Source")]
        public string ItemsSource
        {
            get
            {
                return this.itemsSource;
            }

            set
            {
                // A new collection changes the sub-table keys, the numeric columns and the unit
                // lists. All of them are raised so that bound editors do not show choices from the
                // previous table.
                if (this.SetValue(ref this.itemsSource, value, "ItemsSource", PropertyChangedFlags.Diagram | PropertyChangedFlags.Docs))
                {
                    this.RaisePropertyChanged(() => SubItemsSourceKeys);
                    this.RaisePropertyChanged(() => SubItemsSource);
                    this.RaisePropertyChanged(() => HasSubItems);
                    this.RaisePropertyChanged(() => DataFieldX);
                    this.RaisePropertyChanged(() => DataFieldY);
                    this.RaisePropertyChanged(() => DataFields);
                    this.RaisePropertyChanged(() => UnitX);
                    this.RaisePropertyChanged(() => UnitY);
                    this.RaisePropertyChanged(() => UnitsX);
                    this.RaisePropertyChanged(() => UnitsY);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the collection to be used as sub items source.
        /// </summary>
        /// <seealso cref="DataSource.GroupItems"/>
        [Scriptable]
        [DataMember]
        [ItemsSourceProperty("SubItemsSourceKeys")]
        [DependsOn("ItemsSource")]
        [VisibleBy("HasSubItems")]
        public string SubItemsSource
        {
            get
            {
                return this.subItemsSource;
            }

            set
            {
                // The sub-table decides which table GetActualDataSource returns, so the column and
                // unit choices are raised again.
                if (this.SetValue(ref this.subItemsSource, value, "SubItemsSource", PropertyChangedFlags.Diagram | PropertyChangedFlags.Docs))
                {
                    this.RaisePropertyChanged(() => DataFieldX);
                    this.RaisePropertyChanged(() => DataFieldY);
                    this.RaisePropertyChanged(() => DataFields);
                    this.RaisePropertyChanged(() => UnitX);
                    this.RaisePropertyChanged(() => UnitY);
                    this.RaisePropertyChanged(() => UnitsX);
                    this.RaisePropertyChanged(() => UnitsY);
                }
            }
        }

        /// <summary>
        /// Gets a list of all property names of the current source collection that qualify to be used as axis
        /// coordinates.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public IList<string> DataFields
        {
            get
            {
                var source = this.GetActualDataSource();
                if (source == null)
                {
                    // An empty array rather than null lets editors bind without null checks.
                    return new string[0];
                }

                var list = source.Items;
                var properties = list.GetDataSourcePropertyDescriptors();
                // Only properties whose type holds a numeric value can become axis coordinates.
                // Text or other columns are never offered.
                return properties.Where(pd => pd.PropertyType.TypeHasNumericValue()).Select(pd => pd.Name).ToReadOnlyCollection();
            }
        }

        /// <summary>
        /// Gets a list of all plottable data sources of the current source.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public IList<DataSource> ItemsSources
        {
            get
            {
                var source = this.Source;
                if (!source.HasValue)
                {
                    // Without a resolved source there is nothing to pick from, so an empty list is
                    // returned.
                    return new DataSource[0];
                }

                return source.Value.GetPlottableDataSources().ToReadOnlyCollection();
            }
        }

        /// <summary>
        /// Gets the list of all item-names in <see cref="SubItemsSource"/>.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public IList<string> SubItemsSourceKeys
        {
            get
            {
                var ds = this.GetItemsSource();
                if (ds == null || ds.GroupItems == null)
                {
                    return new string[0];
                }

                return ds.GroupItems.Select(g => g.Name).ToList();
            }
        }

        /// <summary>
        /// Gets a value indicating whether current data source has sub items.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool HasSubItems
        {
            get
            {
                var source = this.Source;
                // Both conditions must hold. The provider must have at least one grouped table,
                // and the currently selected ItemsSource must itself have group items. A grouped
                // table elsewhere in the provider does not make this series show a sub-table
                // choice.
                return source.HasValue && source.Value.GetPlottableDataSources().Any(s => s.GroupItems != null)
                       && this.ItemsSources.Any(c => c.Name == this.ItemsSource && c.GroupItems != null);
            }
        }

        /// <summary>
        /// Gets the units or string representations available for <see cref="DataFieldX"/>.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<string> UnitsX
        {
            get { return this.GetUnits(this.DataFieldX); }
        }

        /// <summary>
        /// Gets the units or string representations available for <see cref="DataFieldY"/>.
        /// </summary>
        [Browsable(false)]
        public IEnumerable<string> UnitsY
        {
            get { return this.GetUnits(this.DataFieldY); }
        }

        /// <summary>
        /// Gets or sets the axis used for the x-coordinate of the items represented as quantities.
        /// </summary>
        [Scriptable]
        [DataMember]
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
                if (this.SetValueWithDependencies(ref this.dataFieldX, value, "DataFieldX", PropertyChangedFlags.Diagram | PropertyChangedFlags.Docs, this.OnDataFieldXChanged))
                {
                    this.RaisePropertyChanged(() => UnitsX);
                    this.RaisePropertyChanged(() => UnitX);
                }
            }
        }

        /// <summary>
        /// Gets or sets the axis used for the y-coordinate versus the <see cref="DataFieldX">x-coordinate</see> of the
        /// items represented as quantities.
        /// </summary>
        [ItemsSourceProperty("DataFields")]
        [DependsOn("ItemsSource")]
        [Scriptable]
        [DataMember]
        public string DataFieldY
        {
            get
            {
                return this.dataFieldY;
            }

            set
            {
                if (this.SetValueWithDependencies(ref this.dataFieldY, value, "DataFieldY", PropertyChangedFlags.Diagram | PropertyChangedFlags.Docs, this.OnDataFieldYChanged))
                {
                    this.RaisePropertyChanged(() => UnitsY);
                    this.RaisePropertyChanged(() => UnitY);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether all properties for this concept are set.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool AreAllItemsSet
        {
            get
            {
                // A sub-table is required only while HasSubItems is true. Without group items,
                // Source and ItemsSource are enough.
                return this.Source.Value != null && !String.IsNullOrWhiteSpace(this.ItemsSource)
                    && (!this.HasSubItems || !String.IsNullOrWhiteSpace(this.SubItemsSource));
            }
        }

        /// <summary>
        /// Gets or sets the type of plottable data source.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string SourcePropertyType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of item source. Can be an array of concrete type.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public string ItemsSourceType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the type of sub item.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public string SubItemsSourceType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this concept has been instantiated from a concept template.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public bool FromConceptTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// Creates an OxyPlot representation of this series.
        /// </summary>
        /// <param name="yaxisKey">The key for the y-axis (multiple axes).</param>
        /// <returns>An OxyPlot representation of this series.</returns>
        public Series CreateSeries(string yaxisKey)
        {
            IQuantity ux, uy;

            // Each early return yields null when the series is not fully configured, so callers
            // must accept a null series.
            var actualDataSource = this.GetActualDataSource();
            if (actualDataSource == null)
            {
                return null;
            }

            var items = actualDataSource.Items;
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

            var series = new global::OxyPlot.Series.LineSeries { YAxisKey = yaxisKey };
            // With no colour, the OxyPlot default is left in place. Colors.Automatic maps to
            // OxyColors.Automatic so that the library picks the colour; any other value is copied
            // channel by channel.
            if (this.Color != null)
            {
                series.Color = this.Color.Equals(Colors.Automatic)
                                   ? OxyColors.Automatic
                                   : OxyColor.FromArgb(this.Color.Value.A, this.Color.Value.R, this.Color.Value.G, this.Color.Value.B);
            }

            // A LineStyle value that is not listed leaves the OxyPlot default style on the series.
            switch (this.LineStyle)
            {
                case LineStyle.Solid:
                    series.LineStyle = global::OxyPlot.LineStyle.Solid;
                    break;
                case LineStyle.Dash:
                    series.LineStyle = global::OxyPlot.LineStyle.Dash;
                    break;
                case LineStyle.Dot:
                    series.LineStyle = global::OxyPlot.LineStyle.Dot;
                    break;
                case LineStyle.DashDot:
                    series.LineStyle = global::OxyPlot.LineStyle.DashDot;
                    break;
                case LineStyle.DashDashDot:
                    series.LineStyle = global::OxyPlot.LineStyle.DashDashDot;
                    break;
                case LineStyle.DashDotDot:
                    series.LineStyle = global::OxyPlot.LineStyle.DashDotDot;
                    break;
            }

            series.StrokeThickness = this.Thickness;
            series.ItemsSource = items;
            // An empty or whitespace title falls back to the concept name, so the legend never
            // shows a blank entry for this series.
            series.Title = string.IsNullOrWhiteSpace(this.Title) ? this.Name : this.Title;

            // Columns are looked up by exact name on the current items. If a stored field name no
            // longer exists in the table, no series is produced.
            var properties = items.GetPropertyDescriptors().ToArray();
            var propX = properties.FirstOrDefault(p => p.Name == this.DataFieldX);
            var propY =  properties.FirstOrDefault(p => p.Name == this.DataFieldY);
            if (propX == null || propY == null)
            {
                return null;
            }

            var ws = this.GetWorkspace();
            if (ws == null)
            {
                return null;
            }

            // Nullable wrappers are removed so that the unit lookup sees the quantity type itself,
            // for example double rather than double?.
            var typeX = Nullable.GetUnderlyingType(propX.PropertyType) ?? propX.PropertyType;
            var typeY = Nullable.GetUnderlyingType(propY.PropertyType) ?? propY.PropertyType;
            // The TryGetUnit results are not checked. When no unit is found, ux or uy stays null
            // and ConvertValue then uses the quantity's own value unconverted.
            ws.GetUnitProvider().TryGetUnit(typeX, this.UnitX, out ux);
            ws.GetUnitProvider().TryGetUnit(typeY, this.UnitY, out uy);

            // The mapping runs for every item each time OxyPlot reads the points. It captures
            // propX, propY, ux and uy as they were when the series was created, so later unit
            // changes need a new series.
            series.Mapping = item =>
            {
                var valueX = propX.GetValue(item);
                var valueY = propY.GetValue(item);

                // Values that cannot be converted become NaN rather than throwing.
                double x = this.ConvertValue(valueX, ux);
                double y = this.ConvertValue(valueY, uy);

                var dataPoint = new DataPoint(x, y);

                return dataPoint;
            };

            return series;
        }

        /// <summary>
        /// Called when the state of a reference in this or a contained <see cref="Reference&lt;T&gt;"/>
        /// object sourceConcept to some other concept has changed.
        /// </summary>
        /// <param name="sourceConcept">The concept that was being referenced by a reference this object or any contained
        /// <see cref="Reference&lt;T&gt;"/> object (perhaps through other contained objects), but which <see cref="Reference&lt;T&gt;">reference</see>
        /// has changed.</param>
        public override void OnReferenceStateChanged(Concept sourceConcept)
        {
            base.OnReferenceStateChanged(sourceConcept);
            if (sourceConcept is IPlottableDataSourceProvider)
            {
                // Parsing the reference again from the concept Id goes through the Source setter.
                // This repeats the change notifications and, if services are initialised, the
                // ItemsSource auto-selection.
                this.Source = Reference<IPlottableDataSourceProvider>.Parse(sourceConcept.Id);
            }
        }

        IEnumerable<IUpdatable> IChangeable.GetDependents()
        {
            // The nearest IUpdatable parent is added to the dependents so that a change to this
            // series also updates the containing concept.
            var list = this.GetDependents().ToList();
            var parentConcept = this.FindParent(typeof(IUpdatable), false);
            if (parentConcept != null)
            {
                list.Add(parentConcept);
            }

            return list;
        }

        /// <summary>
        /// Converts a value, which is quantity, to the given unit.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="unit">The unit, which must be convertible to.</param>
        /// <returns>A value in the given unit.</returns>
        private double ConvertValue(object value, IQuantity unit)
        {
            // Only boxed double and int are read directly. Other numeric boxes such as float, long
            // or decimal are not matched here and give NaN.
            if (value is double)
            {
                return (double)value;
            }

            if (value is int)
            {
                return (int)value;
            }

            var q = value as IQuantity;
            if (q != null)
            {
                if (unit != null)
                {
                    // With a unit, the quantity is expressed in that unit. Without one, its stored
                    // Value is used as is.
                    return q.ConvertTo(unit);
                }

                return q.Value;
            }

            // return something which a legend would most likely render as empty string
            return Double.NaN;
        }

        private Type GetFieldType(string property)
        {
            if (property == null)
            {
                return null;
            }

            var itemsSrc = this.GetActualDataSource();
            var type = itemsSrc.GetItemsType();
            if (type == null)
            {
                return null;
            }

            var props = System.ComponentModel.TypeDescriptor.GetProperties(type);

            // for grpup items belonging to grouping item sources, we need to use runtype type to get the right columns
            if (itemsSrc != null && itemsSrc.Items != null && typeof(ICustomTypeDescriptor).IsAssignableFrom(type)
                && itemsSrc.Items.Cast<ICustomTypeDescriptor>().Any())
            {
                props = itemsSrc.Items.Cast<ICustomTypeDescriptor>().First().GetProperties();
            }

            // The descriptor collection indexer returns null for an unknown name, so a stale field
            // name gives a null type.
            var prop = props[property];
            if (prop == null)
            {
                return null;
            }

            var actualType = prop.PropertyType;
            // The Nullable wrapper is removed so that type comparisons and unit lookups treat
            // double? like double.
            return Nullable.GetUnderlyingType(actualType) ?? actualType;
        }

        private DataSource GetItemsSource()
        {
            var source = this.Source;
            if (!source.HasValue)
            {
                return null;
            }

            var dataSources = source.Value.GetPlottableDataSources();
            if (dataSources == null)
            {
                return null;
            }

            // The first table whose name equals ItemsSource is used. A null or unknown name gives
            // null.
            return dataSources.FirstOrDefault(ds => ds.Name == this.ItemsSource);
        }

        private IEnumerable<string> GetUnits(string property)
        {
            var rtype = this.GetFieldType(property);
            if (rtype == null)
            {
                return null;
            }

            var ws = GetWorkspace();
            if (typeof(IQuantity).IsAssignableFrom(rtype) && ws != null)
            {
                // Only quantity types have a unit list. Plain numeric fields return null, so no
                // unit can be chosen for them.
                return ws.GetUnits(rtype);
            }

            return null;
        }

        private void OnDataFieldXChanged(string oldValue, string value)
        {
            // Nothing is done until services are initialised, so the stored unit is left
            // untouched.
            if (!this.AreServicesInitialized())
            {
                return;
            }

            var t1 = this.GetFieldType(oldValue);
            var t2 = this.GetFieldType(value);

            // The unit is reset only when the field type changes. For example, switching between
            // two length fields keeps a chosen "mm", while switching from a length field to a
            // force field replaces it with the workspace display unit for force.
            if (t1 != t2)
            {
                this.UnitX = this.GetDisplayUnit(value);
            }
        }

        private void OnDataFieldYChanged(string oldValue, string value)
        {
            if (!this.AreServicesInitialized())
            {
                return;
            }

            var t1 = this.GetFieldType(oldValue);
            var t2 = this.GetFieldType(value);

            // As for X, the display unit is replaced only when the new field has a different type
            // from the old one.
            if (t1 != t2)
            {
                this.UnitY = this.GetDisplayUnit(value);
            }
        }

        private void OnSourceChanged(Reference<IPlottableDataSourceProvider> oldValue, Reference<IPlottableDataSourceProvider> value)
        {
            // Auto-selection is skipped before services are ready or when it has been switched
            // off, so a stored ItemsSource is not overwritten.
            if (!this.AreServicesInitialized() || !this.AutoUpdateFieldsOnSourceChanged)
            {
                return;
            }

            var dataSources = this.ItemsSources;
            // A table is picked automatically only when exactly one exists. With none, or with
            // several, the user's choice is left as it is.
            if (dataSources.Count == 1)
            {
                this.ItemsSource = dataSources[0].Name;
            }
        }

        private DataSource GetActualDataSource()
        {
            var dataSource = this.GetItemsSource();
            if (dataSource == null)
            {
                return null;
            }

            // When a sub-table is named but not found among the group items, null is returned
            // rather than the parent table.
            if (this.HasSubItems && this.SubItemsSource != null && dataSource.GroupItems != null)
            {
                return dataSource.GroupItems.FirstOrDefault(g => g.Name == this.SubItemsSource);
            }

            return dataSource;
        }

        private string GetDisplayUnit(string property)
        {
            var rtype = this.GetFieldType(property);
            // A null field, an unknown field or a missing workspace gives no display unit, so the
            // unit is cleared.
            if (rtype == null || this.GetWorkspace() == null)
            {
                return null;
            }

            return this.GetWorkspace().GetDisplayUnit(rtype);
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
                this.SetValue(ref this.title, value, "Title", PropertyChangedFlags.Diagram | PropertyChangedFlags.Docs);
            }
        }

        [Browsable(false)]
        [DataMember]
        [Scriptable]
        public bool IsVisible
        {
            get
            {
                return this.isVisible;
            }

            set
            {
                this.SetValue(ref this.isVisible, value, "IsVisible", PropertyChangedFlags.Diagram | PropertyChangedFlags.Docs);
            }
        }

        /// <summary>
        /// Gets or sets a user defined unit or string representation for values controlled by this concept.
        /// </summary>
        [DependsOn("DataFieldX")]
        [Scriptable]
        [DataMember]
        [ItemsSourceProperty("UnitsX")]
        public string UnitX
        {
            get
            {
                return this.unitX;
            }

            set
            {
                this.SetValue(ref this.unitX, value, "UnitX", PropertyChangedFlags.Diagram | PropertyChangedFlags.Docs);
            }
        }

        /// <summary>
        /// Gets or sets a user defined unit or string representation for values controlled by this concept.
        /// </summary>
        [DependsOn("DataFieldY")]
        [DataMember]
        [ItemsSourceProperty("UnitsY")]
        [Scriptable]
        public string UnitY
        {
            get
            {
                return this.unitY;
            }

            set
            {
                this.SetValue(ref this.unitY, value, "UnitY", PropertyChangedFlags.Diagram | PropertyChangedFlags.Docs);
            }
        }

        /// <summary>
        /// Gets or sets the line style.
        /// </summary>
        [Scriptable]
        [DataMember]
        public LineStyle LineStyle
        {
            get
            {
                return this.lineStyle;
            }

            set
            {
                this.SetValue(ref this.lineStyle, value, "LineStyle", PropertyChangedFlags.Diagram | PropertyChangedFlags.Docs);
            }
        }

        /// <summary>
        /// Gets or sets the color for the series.
        /// </summary>
        [Scriptable]
        [DataMember]
        public Color? Color
        {
            get
            {
                return this.color;
            }

            set
            {
                this.SetValue(ref this.color, value, "Color", PropertyChangedFlags.Diagram | PropertyChangedFlags.Docs);
            }
        }

        /// <summary>
        /// Gets or sets the line thickness.
        /// </summary>
        [ValidNumber]
        [Scriptable]
        [DataMember]
        public double Thickness
        {
            get
            {
                return this.thickness;
            }

            set
            {
                this.SetValue(ref this.thickness, value, "Thickness", PropertyChangedFlags.Diagram | PropertyChangedFlags.Docs);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether fields should be updated automatically on sources changed event.
        /// </summary>
        [DataMember]
        [XmlIgnore]
        [NotDocumented]
        [Browsable(false)]
        public bool AutoUpdateFieldsOnSourceChanged
        {
            get
            {
                return this.autoUpdateFieldsOnSourceChanged;
            }

            set
            {
                // The None flag means toggling this setting does not mark the diagram or docs as
                // changed.
                this.SetValue(ref this.autoUpdateFieldsOnSourceChanged, value, "AutoUpdateFieldsOnSourceChanged", PropertyChangedFlags.None);
            }
        }
    }
}
