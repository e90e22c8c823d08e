/*
 * Builds PropertyTools property grid models from view descriptions supplied by the localization
 * service. CreateModel picks a properties or results view for the instance's type, or for an
 * ItemsBag's BiggestType. It then walks the view's tabs, groups and properties and resolves each
 * property by name against the instance's TypeDescriptor properties. Table entries become data
 * grid items whose columns are derived from the list element type, and reference and
 * multiple-selection properties get their own item types. Other items come from the base operator,
 * with extra attributes mapped in SetAttribute; settings from the view description are applied
 * last and override them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ConceptCore.Localization;
using GALDALOR.Sesam.Commons.Quantities;
using PropertyTools.Wpf;
using QuantityTypes;
using Group = PropertyTools.Wpf.Group;
using Position3D = GALDALOR.Sesam.Commons.Quantities.Position3D;
using Tab = PropertyTools.Wpf.Tab;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class LocalPropertyGridOperator : PropertyGridOperator
    {
        /// <summary>
        /// May be null. In that case CreateCore does not fill unit lists.
        /// </summary>
        protected readonly IWorkspaceService WorkspaceService;

        /// <summary>
        /// Properties whose declared type implements this interface become ReferencePropertyItem
        /// instances.
        /// </summary>
        protected readonly Type ReferenceInterface = typeof(IReference);

        /// <summary>
        /// Static and shared by all operators; it is handed out as the converter for every Vector3D
        /// column.
        /// </summary>
        private static readonly OneVector3DConverter OneVector3DConverter = new OneVector3DConverter();

        /// <summary>
        /// Parses column width strings from table descriptions.
        /// </summary>
        private static readonly System.Windows.GridLengthConverter GridLengthConverter = new System.Windows.GridLengthConverter();

        /// <summary>
        /// Selects which provider interface CreateModel looks for on the localization service.
        /// </summary>
        private readonly PropertyViewType _viewType;

        /// <summary>
        /// Supplies view descriptions only if it also implements IPropertiesViewProvider or
        /// IResultsViewProvider; otherwise CreateModel returns null.
        /// </summary>
        private readonly ILocalizationService _localizationService;

        public LocalPropertyGridOperator(
            ILocalizationService localizationService,
            IWorkspaceService workspaceService = null,
            PropertyViewType viewType = PropertyViewType.PropertiesView)
        {
            _viewType = viewType;
            _localizationService = localizationService;
            WorkspaceService = workspaceService;
        }

        public override IEnumerable<Tab> CreateModel(object instance, bool isEnumerable, IPropertyGridOptions options)
        {
            if (instance == null)
            {
                return null;
            }

            ItemsBag itemsBag = instance as ItemsBag;
            // For an ItemsBag the view is looked up by its BiggestType, while the property
            // descriptors are still read from the bag instance itself.
            Type viewType = itemsBag != null ? itemsBag.BiggestType : instance.GetType();

            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(instance);

            Reset();

            switch (_viewType)
            {
                case PropertyViewType.PropertiesView:
                    IPropertiesViewProvider propertyViewProvider = _localizationService as IPropertiesViewProvider;
                    if (propertyViewProvider != null)
                    {
                        PropertiesView propertiesView = propertyViewProvider.GetPropertiesView(viewType);
                        return CreateModel(propertiesView.Tabs, properties, instance);
                    }
                    break;

                case PropertyViewType.ResultsView:
                    IResultsViewProvider resultsViewProvider = _localizationService as IResultsViewProvider;
                    if (resultsViewProvider != null)
                    {
                        ResultsView propertyView = resultsViewProvider.GetResultsView(viewType);
                        return CreateModel(propertyView.Tabs, properties, instance);
                    }
                    break;
            }

            // Reached when the service lacks the provider for the selected view type.
            return null;
        }

        protected override PropertyItem CreateCore(PropertyDescriptor pd, PropertyDescriptorCollection properties)
        {
            // Checked first, so a reference-typed property becomes a reference item even when it
            // also carries MultipleSelectionAttribute.
            if (ReferenceInterface.IsAssignableFrom(pd.PropertyType))
            {
                return new ReferencePropertyItem(pd, properties, WorkspaceService);
            }

            if (pd.Attributes.OfType<MultipleSelectionAttribute>().Any())
            {
                return new MultipleSelectionPropertyItem(pd, properties);
            }

            PropertyItem result = base.CreateCore(pd, properties);

            var unitListAttribute = result.GetAttribute<UnitListAttribute>();
            // Unit choices come from the current workspace. This only happens when a workspace
            // service exists and the attribute is present, and the cast requires the current
            // workspace to be a WorkspaceBase.
            if (unitListAttribute != null && WorkspaceService != null)
            {
                var obbebexWorkspace = (WorkspaceBase)WorkspaceService.GetCurrentWorkspace();
                if (obbebexWorkspace != null)
                {
                    result.ItemsSource = obbebexWorkspace.GetUnits(unitListAttribute.UnitType);
                }
            }

            return result;
        }

        protected override void SetProperties(PropertyItem pi, object instance)
        {
            // Table items call this before their own settings; a null item is ignored rather than
            // passed to the base.
            if (pi == null)
            {
                return;
            }

            base.SetProperties(pi, instance);
        }

        protected override void SetAttribute(Attribute attribute, PropertyItem pi, object instance)
        {
            // The base applies the attributes it knows first; the checks below handle the local
            // attribute types. Each call sees one attribute, so when an item has both input and
            // output file path attributes, whichever is applied last decides IsFileOpenDialog, the
            // filter and the extension.
            base.SetAttribute(attribute, pi, instance);

            var slidableAttribute = attribute as SlidableAttribute;
            if (slidableAttribute != null)
            {
                pi.SliderMinimum = slidableAttribute.Minimum;
                pi.SliderMaximum = slidableAttribute.Maximum;
                pi.IsSlidable = true;
                // The slider bounds come from the attribute, and the converter is told the
                // property's actual type so slider values map to that quantity type.
                pi.Converter = new QuantityConverter()
                {
                    SourceType = pi.ActualPropertyType
                };
            }

            var itemsSourceAttribute = attribute as ItemsSourcePropertyAttribute;
            if (itemsSourceAttribute != null)
            {
                // Attributes of this kind name a sibling property; GetDescriptor resolves that
                // name so the item reads its items, path, filter or state from another property of
                // the same instance.
                pi.ItemsSourceDescriptor = pi.GetDescriptor(itemsSourceAttribute.PropertyName);
            }

            var inputFilePathAttribute = attribute as InputFilePathAttribute;
            if (inputFilePathAttribute != null)
            {
                pi.IsFilePath = true;
                pi.IsFileOpenDialog = true;
                pi.FilePathFilter = inputFilePathAttribute.Filter;
                pi.FilePathDefaultExtension = inputFilePathAttribute.DefaultExtension;
            }

            var outputFilePathAttribute = attribute as OutputFilePathAttribute;
            if (outputFilePathAttribute != null)
            {
                pi.IsFilePath = true;
                pi.IsFileOpenDialog = false;
                pi.FilePathFilter = outputFilePathAttribute.Filter;
                pi.FilePathDefaultExtension = outputFilePathAttribute.DefaultExtension;
            }

            var directoryPathAttribute = attribute as DirectoryPathAttribute;
            if (directoryPathAttribute != null)
            {
                pi.IsDirectoryPath = true;
            }

            var pathPropertyAttribute = attribute as BasePathPropertyAttribute;
            if (pathPropertyAttribute != null)
            {
                pi.RelativePathDescriptor = pi.GetDescriptor(pathPropertyAttribute.BasePathPropertyName);
            }

            var filterPropertyAttribute = attribute as FilterPropertyAttribute;
            if (filterPropertyAttribute != null)
            {
                pi.FilterDescriptor = pi.GetDescriptor(filterPropertyAttribute.PropertyName);
            }

            var defaultExtensionPropertyAttribute = attribute as DefaultExtensionPropertyAttribute;
            if (defaultExtensionPropertyAttribute != null)
            {
                pi.DefaultExtensionDescriptor = pi.GetDescriptor(defaultExtensionPropertyAttribute.PropertyName);
            }

            var selectedValuePathAttribute = attribute as SelectedValuePathAttribute;
            if (selectedValuePathAttribute != null)
            {
                pi.SelectedValuePath = selectedValuePathAttribute.Path;
            }

            var enableByAttribute = attribute as EnableByAttribute;
            if (enableByAttribute != null)
            {
                pi.IsEnabledDescriptor = pi.GetDescriptor(enableByAttribute.PropertyName);
                pi.IsEnabledValue = enableByAttribute.PropertyValue;
            }

            var visibileByAttribute = attribute as VisibleByAttribute;
            if (visibileByAttribute != null)
            {
                pi.IsVisibleDescriptor = pi.GetDescriptor(visibileByAttribute.PropertyName);
                pi.IsVisibleValue = visibileByAttribute.PropertyValue;
            }

            var optionalAttribute = attribute as OptionalAttribute;
            if (optionalAttribute != null)
            {
                pi.IsOptional = true;
                // Without a property name the item is marked optional but gets no linked
                // descriptor.
                if (optionalAttribute.PropertyName != null)
                {
                    pi.OptionalDescriptor = pi.GetDescriptor(optionalAttribute.PropertyName);
                }
            }
        }

        /// <summary>
        /// Adds columns derived from the runtime value's list element type, not the declared
        /// property type. Nothing is added when the table has no columns, the value is null, or the
        /// value's type has no list element type. A column name that is not a property of the
        /// element type throws.
        /// </summary>
        private static void AddTableColumns(TableProperty property, DataGridPropertyItem pi, object instance)
        {
            IList<TableColumn> tableColumns = property.TableColumns;

            if (tableColumns.Count == 0)
            {
                return;
            }

            var propertyValue = pi.Descriptor.GetValue(instance);
            if (propertyValue == null)
            {
                return;
            }

            var elementType = propertyValue.GetType().GetListElementType();
            if (elementType == null)
            {
                return;
            }

            foreach (TableColumn tc in tableColumns)
            {
                // A column with an empty name takes the element type itself, for example a list of
                // doubles, and has no descriptor.
                Type propertyType = GetColumnPropertyType(elementType, tc.Name);
                PropertyDescriptor propertyDescriptor = string.IsNullOrEmpty(tc.Name)
                  ? null : GetPropertyDescriptor(elementType, tc.Name);

                pi.Columns.Add(CreateColumnDefinition(tc, propertyType, propertyDescriptor));
            }
        }

        private static LocalColumnDefinition CreateColumnDefinition(
            TableColumn tc,
            Type propertyType,
            PropertyDescriptor propertyDescriptor)
        {
            return new LocalColumnDefinition()
            {
                PropertyName = tc.Name,
                Header = GetColumnHeader(tc, propertyType),
                FormatString = tc.FormatString,
                Width = ConvertStringToGridLength(tc.Width),
                HorizontalAlignment = ToHorizontalAlignment(tc.Alignment),
                IsReadOnly = tc.IsReadOnly,
                IsMultiEditable = tc.IsMultiEditable,
                PropertyType = propertyType,
                Converter = GetTableContentConverter(propertyType),
                ItemsSourceProperty = GetItemsSourceProperty(propertyDescriptor),
                IsEnabledByProperty = GetEnableByProperty(propertyDescriptor)
            };
        }

        /// <summary>
        /// Matching is case-sensitive. "Left" and "Right" map directly, while "Center", null and
        /// anything else, for example "left", give Center.
        /// </summary>
        private static System.Windows.HorizontalAlignment ToHorizontalAlignment(string alignment)
        {
            switch (alignment)
            {
                case "Left":
                    return System.Windows.HorizontalAlignment.Left;
                case "Right":
                    return System.Windows.HorizontalAlignment.Right;
                case "Center":
                case null:
                    return System.Windows.HorizontalAlignment.Center;
                default:
                    return System.Windows.HorizontalAlignment.Center;
            }
        }

        private static string GetItemsSourceProperty(PropertyDescriptor pd)
        {
            // A nameless column has no descriptor, so it has no items-source property.
            var attribute = pd == null ? null : pd.GetFirstAttributeOrDefault<ItemsSourcePropertyAttribute>();
            return attribute == null ? null : attribute.PropertyName;
        }

        private static string GetEnableByProperty(PropertyDescriptor pd)
        {
            if (pd == null)
            {
                return null;
            }

            return pd.GetFirstAttributeOrDefault<EnableByAttribute>()?.PropertyName;
        }

        /// <summary>
        /// Units are appended only when the format string ends with "[]". For example, header
        /// "Depth", format "F2[]" and a Length column whose display unit is "m" give "Depth [m]"; a
        /// Position3D column gives "Depth [m, m, m]" using the Length unit. A blank unit name
        /// leaves the header as it is.
        /// </summary>
        private static string GetColumnHeader(TableColumn tc, Type propertyType)
        {
            var header = tc.Header;

            if (tc.FormatString == null || !tc.FormatString.EndsWith("[]"))
            {
                return header;
            }

            if (typeof(QuantityTypes.IQuantity).IsAssignableFrom(propertyType))
            {
                var unitName = UnitProvider.Default.GetDisplayUnit(propertyType);
                if (!string.IsNullOrWhiteSpace(unitName))
                {
                    header += " [" + unitName + "]";
                }
            }

            if (typeof(Position3D).IsAssignableFrom(propertyType))
            {
                var unitName = UnitProvider.Default.GetDisplayUnit(typeof(QuantityTypes.Length));
                if (!string.IsNullOrWhiteSpace(unitName))
                {
                    header += " [" + unitName + ", " + unitName + ", " + unitName + "]";
                }
            }

            return header;
        }

        private static PropertyDescriptor GetPropertyDescriptor(Type elementType, string name)
        {
            return TypeDescriptor.GetProperties(elementType).Find(name, false);
        }

        /// <summary>
        /// Without a name the element type itself is the column type. An unknown name throws with
        /// the property and type in the message. Nullable is stripped, so a double? column reports
        /// double to the header and converter checks.
        /// </summary>
        private static Type GetColumnPropertyType(Type elementType, string name)
        {
            Type propertyType = elementType;

            if (!string.IsNullOrEmpty(name))
            {
                PropertyDescriptor propertyDescriptor = GetPropertyDescriptor(elementType, name);
                if (propertyDescriptor != null)
                {
                    propertyType = propertyDescriptor.PropertyType;
                }
                else
                {
                    throw new InvalidOperationException("Property " + name + " not found in " + elementType);
                }
            }

            // convert Nullable<T> to T
            propertyType = Nullable.GetUnderlyingType(propertyType) ?? propertyType;
            return propertyType;
        }

        private static IValueConverter GetTableContentConverter(Type propertyType)
        {
            // Only Vector3D columns get a converter; null leaves the default binding conversion.
            if (propertyType == typeof(Vector3D))
            {
                return OneVector3DConverter;
            }

            return null;
        }

        private static System.Windows.GridLength ConvertStringToGridLength(string width)
        {
            // A null width means "Auto". The converter also accepts values such as "120", "*" or
            // "2*", and a null result falls back to Auto.
            return (System.Windows.GridLength)(GridLengthConverter.ConvertFromInvariantString(width ?? "Auto")
                    ?? System.Windows.GridLength.Auto);
        }

        /// <summary>
        /// Creates one Tab for each source tab, one Group for each group and one item for each
        /// property, in description order. A property name missing from the descriptors throws,
        /// naming the instance type and the property. Items that come back null are left out of
        /// their group.
        /// </summary>
        private IEnumerable<Tab> CreateModel(IEnumerable<GALDALOR.Sesam.Commons.ConceptCore.Localization.Tab> sourceTabs, PropertyDescriptorCollection properties, object instance)
        {
            var tabs = new List<Tab>();

            foreach (var t in sourceTabs)
            {
                var tab = new Tab
                {
                    Header = XmlLocalizationService.Trim(t.Header),
                    Description = XmlLocalizationService.Trim(t.Description),
                    Id = XmlLocalizationService.Trim(t.Id)
                };
                tabs.Add(tab);

                foreach (var g in t.Groups)
                {
                    var group = new Group
                    {
                        Header = XmlLocalizationService.Trim(g.Header),
                        Description = XmlLocalizationService.Trim(g.Description)
                    };
                    tab.Groups.Add(group);

                    foreach (var p in g.Properties)
                    {
                        PropertyDescriptor pd = properties[p.Name];
                        if (pd == null)
                        {
                            throw new InvalidOperationException(string.Format("Invalid property name {0}.{1}", instance.GetType(), p.Name));
                        }

                        PropertyItem pi;

                        var tableProperty = p as TableProperty;
                        if (tableProperty != null)
                        {
                            var dataGridPropertyItem = CreateDataGridPropertyItem(instance, tableProperty, pd, properties);

                            if (!string.IsNullOrEmpty(tableProperty.ItemHeaderProperty))
                            {
                                // When set, ItemHeaderProperty replaces the row header path that
                                // CreateDataGridPropertyItem took from RowHeaderSource.
                                dataGridPropertyItem.RowHeaderPath = tableProperty.ItemHeaderProperty;
                            }

                            pi = dataGridPropertyItem;
                        }
                        else
                        {
                            var conceptTableProperty = p as ConceptTableProperty;
                            pi = conceptTableProperty != null ? CreateConceptTablePropertyItem(instance, conceptTableProperty, pd, properties) : CreatePropertyItem(pd, properties, instance);
                        }

                        if (pi != null)
                        {
                            pi.DisplayName = XmlLocalizationService.Trim(p.Header);
                            pi.Description = XmlLocalizationService.Trim(p.Description);
                            // The item is read-only if either the view description or the property
                            // descriptor says so.
                            pi.IsReadOnly = p.IsReadOnly || pd.IsReadOnly;
                            pi.IndentationLevel = p.IndentationLevel;
                            pi.Height = p.Height;
                            pi.FillTab = p.FillTab;
                            pi.FormatString = p.FormatString;
                            pi.IsComment = p.IsComment;

                            if (!string.IsNullOrEmpty(p.Font))
                            {
                                pi.FontFamily = p.Font;
                            }

                            // An empty header hides the item's label.
                            if (string.IsNullOrEmpty(p.Header))
                            {
                                pi.HeaderPlacement = PropertyTools.DataAnnotations.HeaderPlacement.Collapsed;
                            }

                            // The local names do not match the library names: List gives
                            // RadioButtons, Browse gives ComboBox, Text gives ListBox and None
                            // gives Auto. Any other value leaves the item's style unchanged.
                            switch (p.SelectorStyle)
                            {
                                case SelectorStyle.None:
                                    pi.SelectorStyle = PropertyTools.DataAnnotations.SelectorStyle.Auto;
                                    break;
                                case SelectorStyle.List:
                                    pi.SelectorStyle = PropertyTools.DataAnnotations.SelectorStyle.RadioButtons;
                                    break;
                                case SelectorStyle.Browse:
                                    pi.SelectorStyle = PropertyTools.DataAnnotations.SelectorStyle.ComboBox;
                                    break;
                                case SelectorStyle.Text:
                                    pi.SelectorStyle = PropertyTools.DataAnnotations.SelectorStyle.ListBox;
                                    break;
                            }

                            // Matched as the exact string "MultilineText". That value also enables
                            // Return in the editor.
                            if (p.DataType == "MultilineText")
                            {
                                pi.DataTypes.Add(System.ComponentModel.DataAnnotations.DataType.MultilineText);
                                pi.AcceptsReturn = true;
                            }

                            group.Properties.Add(pi);
                        }
                    }
                }
            }
            return tabs;
        }

        /// <summary>
        /// The element type comes from the declared property type, not from the runtime value. Each
        /// column is built with that element type as its type, and with the descriptor found on the
        /// element type by the column's name.
        /// </summary>
        private ConceptTablePropertyItem CreateConceptTablePropertyItem(
            object instance,
            ConceptTableProperty property,
            PropertyDescriptor descriptor,
            PropertyDescriptorCollection descriptors)
        {
            var pi = new ConceptTablePropertyItem(descriptor, descriptors);

            // Attributes are applied first, so the table settings set below take precedence over
            // them.
            SetProperties(pi, instance);

            pi.RowHeaderPath = XmlLocalizationService.Trim(property.RowHeaderSource);
            pi.ColumnHeaderPath = XmlLocalizationService.Trim(property.ColumnHeaderSource);
            pi.RowHeaderFormatString = property.RowHeaderFormatString;
            pi.ColumnHeaderFormatString = property.ColumnHeaderFormatString;
            pi.InputDirection = PropertyTools.DataAnnotations.InputDirection.Horizontal;

            Type elementType = pi.Descriptor.PropertyType.GetListElementType();

            IEnumerable<LocalColumnDefinition> columnDefinitions = from c in property.TableColumns
                                                                   select CreateColumnDefinition(c, elementType, GetPropertyDescriptor(elementType, c.Name));
            pi.Columns.AddRange(columnDefinitions);

            return pi;
        }

        private DataGridPropertyItem CreateDataGridPropertyItem(
            object instance,
            TableProperty tableProperty,
            PropertyDescriptor descriptor,
            PropertyDescriptorCollection descriptors)
        {
            var pi = new DataGridPropertyItem(descriptor, descriptors);

            // Attributes are applied before the table settings, so HeaderPlacement.Above and the
            // values below override anything the attributes set.
            SetProperties(pi, instance);

            pi.HeaderPlacement = PropertyTools.DataAnnotations.HeaderPlacement.Above;
            pi.RowHeaderPath = XmlLocalizationService.Trim(tableProperty.RowHeaderSource);
            pi.ColumnHeaderPath = XmlLocalizationService.Trim(tableProperty.ColumnHeaderSource);
            pi.RowHeaderFormatString = tableProperty.RowHeaderFormatString;
            pi.ColumnHeaderFormatString = tableProperty.ColumnHeaderFormatString;
            pi.ListCanAdd = tableProperty.CanInsert;
            pi.ListCanRemove = tableProperty.CanDelete;
            pi.CanMultipleEdit = tableProperty.CanMultipleEdit;
            pi.CanEditByGroup = tableProperty.CanEditByGroup;
            pi.InputDirection = tableProperty.InputDirection == TableInputDirection.Horizontal
                                      ? PropertyTools.DataAnnotations.InputDirection.Horizontal
                                      : PropertyTools.DataAnnotations.InputDirection.Vertical;
            // True when every column is nameless, and also when there are no columns, since All on
            // an empty list is true. Such a table shows the list elements themselves.
            pi.WrapItems = tableProperty.TableColumns.All(tc => string.IsNullOrEmpty(tc.Name));

            // Columns are added last, after the item has its descriptor and settings.
            AddTableColumns(tableProperty, pi, instance);

            return pi;
        }
    }
}
