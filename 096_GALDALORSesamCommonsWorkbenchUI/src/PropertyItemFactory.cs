/*
 * Builds the tabs, groups and property items of a PropertyTools property grid from a view
 * definition that the localization service supplies for the edited type. CreateModel looks the
 * view up by the instance's type, or by an ItemsBag's BiggestType. It then walks the view's tabs,
 * groups and properties, matching each one by name against the instance's property descriptors.
 * Table properties become data-grid or concept-table items whose columns come from the definition.
 * Other properties go through CreateCore, which substitutes reference and multiple-selection items
 * and fills unit lists from the current workspace.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using GALDALOR.Commons.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ConceptCore.Localization;
using GALDALOR.Sesam.Commons.Quantities;
using PropertyTools.Wpf;
using PropertyTools.DataAnnotations;
using QuantityTypes;
using WorkspaceBase = GALDALOR.Sesam.Commons.ConceptCore.WorkspaceBase;
using Tab = PropertyTools.Wpf.Tab;
using Group = PropertyTools.Wpf.Group;
using TableColumn = GALDALOR.Sesam.Commons.ApplicationCore.TableColumn;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class PropertyItemFactory : DefaultPropertyItemFactory
    {
        /// <summary>
        /// One shared converter for all factories, so every Vector3D table column gets the same
        /// converter instance.
        /// </summary>
        private static readonly Vector3DConverter Vector3DConverter = new Vector3DConverter();
        /// <summary>
        /// Shared WPF converter that turns column width strings such as "Auto", "*" or "120" into
        /// GridLength values.
        /// </summary>
        private static readonly GridLengthConverter GridLengthConverter = new GridLengthConverter();
        /// <summary>
        /// May be null. Reference items then receive null, and unit lists are left unfilled.
        /// </summary>
        protected readonly IWorkspaceService WorkspaceService;
        protected readonly Type ReferenceInterface = typeof(IReference);
        /// <summary>
        /// Chooses which provider interface CreateModel asks the localization service for.
        /// </summary>
        private readonly PropertyViewType viewType;
        private readonly ILocalizationService localizationService;

        /// <summary>
        /// Only the localization service is required. It must also implement
        /// IPropertiesViewProvider or IResultsViewProvider for the chosen view type, or CreateModel
        /// returns null.
        /// </summary>
        public PropertyItemFactory(
            ILocalizationService localizationService,
            IWorkspaceService workspaceService = null,
            PropertyViewType viewType = PropertyViewType.PropertiesView)
        {
            this.viewType = viewType;
            this.localizationService = localizationService;
            this.WorkspaceService = workspaceService;
        }

        public override IEnumerable<Tab> CreateModel(object instance, bool isEnumerable, IPropertyGridOptions options)
        {
            // A null instance gives no model at all rather than an empty tab list.
            if (instance == null)
            {
                return null;
            }

            var itemsBag = instance as ItemsBag;

            // For an ItemsBag the view is chosen by BiggestType, but the descriptors still come
            // from the bag itself, so every property named in that view must be exposed by the
            // bag.
            Type type = (itemsBag != null) ? itemsBag.BiggestType : instance.GetType();
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(instance);

            // Clears the base factory's state before a new model is built.
            this.Reset();
            switch (this.viewType)
            {
                case PropertyViewType.PropertiesView:
                    // If the localization service does not provide properties views, control falls
                    // through to the final return null.
                    var xmlSource = this.localizationService as IPropertiesViewProvider;
                    if (xmlSource != null)
                    {
                        PropertiesView view = xmlSource.GetPropertiesView(type);
                        return CreateModel(view.Tabs, properties, instance);
                    }
                    break;
                case PropertyViewType.ResultsView:
                    var resultsVeiwProvider = this.localizationService as IResultsViewProvider;
                    if (resultsVeiwProvider != null)
                    {
                        ResultsView view = resultsVeiwProvider.GetResultsView(type);
                        return CreateModel(view.Tabs, properties, instance);
                    }
                    break;
            }

            // Reached when the service lacks the provider interface that the view type needs.
            return null;
        }
        /// <summary>
        /// Called by the base factory for properties that are not tables. The checks run in order:
        /// reference-typed properties first, then properties marked with
        /// MultipleSelectionAttribute, then the base item.
        /// </summary>
        protected override PropertyItem CreateCore(System.ComponentModel.PropertyDescriptor pd, PropertyDescriptorCollection properties)
        {
            // Handles property item for reference type
            if (ReferenceInterface.IsAssignableFrom(pd.PropertyType))
            {
                return new ReferencePropertyItem(pd, properties, WorkspaceService);
            }

            if (pd.Attributes.OfType<MultipleSelectionAttribute>().Any())
            {
                return new MultipleSelectionPropertyItem(pd, properties);
            }

            // Create default property item and update some properties
            PropertyItem pi = base.CreateCore(pd, properties);

            // Unit choices are filled only when a workspace service exists and it has a current
            // workspace. That workspace must be a WorkspaceBase, because the cast below requires
            // it.
            var unitListAttribute = pi.GetAttribute<UnitListAttribute>();
            if (unitListAttribute != null)
            {
                var ws = WorkspaceService != null ? (WorkspaceBase)WorkspaceService.GetCurrentWorkspace() : null;
                if (ws != null)
                {
                    // The attribute's UnitType selects which unit list the workspace returns for
                    // the item's drop-down.
                    pi.ItemsSource = ws.GetUnits(unitListAttribute.UnitType);
                }
            }

            return pi;
        }

        /// <summary>
        /// Guards against a null item before delegating, so callers may pass null without a check.
        /// </summary>
        protected override void SetProperties(PropertyItem pi, object instance)
        {
            if (pi == null)
            {
                return;
            }

            base.SetProperties(pi, instance);
        }

        /// <summary>
        /// Column definitions are built from the view definition, enriched with the element type's
        /// property types to get unit-aware headers and converters.
        /// </summary>
        private static void AddTableColumns(TableProperty property, DataGridPropertyItem pi)
        {
            // With no columns defined, pi.Columns is left as the base item built it.
            if (property.TableColumns.Count == 0)
            {
                return;
            }

            // If the property type yields no list element type, no columns are added.
            Type elementType = TypeHelper.GetListElementType(pi.Descriptor.PropertyType);
            if (elementType == null)
            {
                return;
            }

            foreach (TableColumn tc in property.TableColumns)
            {
                // Throws InvalidOperationException if a column names a property that the element
                // type lacks.
                Type columnType = GetColumnPropertyType(elementType, tc.Name);
                pi.Columns.Add(new ColumnDefinition
                               {
                                   PropertyName = tc.Name,
                                   Header = GetColumnHeader(tc, columnType),
                                   FormatString = tc.FormatString,
                                   Width = ConvertStringToGridLength(tc.Width),
                                   HorizontalAlignment = tc.Alignment.ToHorizontalAlignment(),
                                   IsReadOnly = tc.IsReadOnly,
                                   Converter = GetTableContentConverter(columnType),
                               });
            }
        }

        /// <summary>
        /// The FormatString acts as a marker: only formats ending in "[]" get a unit appended.
        /// </summary>
        private static string GetColumnHeader(TableColumn tc, Type propertyType)
        {
            // Add unit to table column header if the property is an IQuantity or Position3D type
            string header = tc.Header;
            // Example: Header "Length" with FormatString "0.00" is returned unchanged.
            if (tc.FormatString == null || !tc.FormatString.EndsWith("[]"))
            {
                return header;
            }

            // Example: FormatString "0.00 []" with display unit "m" gives "Length [m]".
            if (typeof(IQuantity).IsAssignableFrom(propertyType))
            {
                string unit = UnitProvider.Default.GetDisplayUnit(propertyType);
                if (!string.IsNullOrWhiteSpace(unit))
                {
                    header = header + " [" + unit + "]";
                }
            }

            // Positions show the length unit three times, once per coordinate. Example: "Position
            // [m, m, m]".
            if (typeof(Position3D).IsAssignableFrom(propertyType))
            {
                string unit = UnitProvider.Default.GetDisplayUnit(typeof(Length));
                if (!string.IsNullOrWhiteSpace(unit))
                {
                    header = header + " [" + unit + ", " + unit + ", " + unit + "]";
                }
            }

            return header;
        }

        /// <summary>
        /// An empty or null name means the column shows the whole element, so the element type
        /// itself is used.
        /// </summary>
        private static Type GetColumnPropertyType(Type elementType, string name)
        {
            var columnType = elementType;
            PropertyDescriptorCollection propertyDescriptors = TypeDescriptor.GetProperties(elementType);
            if (!string.IsNullOrEmpty(name))
            {
                PropertyDescriptor columnDescriptor = propertyDescriptors[name];
                if (columnDescriptor != null)
                {
                    columnType = columnDescriptor.PropertyType;
                }
                else
                {
                    throw new InvalidOperationException("Property " + name + " not found in " + elementType);
                }
            }

            // Nullable types are unwrapped so that header and converter checks see the base type.
            // Example: double? becomes double.
            columnType = Nullable.GetUnderlyingType(columnType) ?? columnType;

            return columnType;
        }

        /// <summary>
        /// Only Vector3D columns get a converter. Every other column type is shown with null,
        /// meaning the grid's default display.
        /// </summary>
        private static IValueConverter GetTableContentConverter(Type propertyType)
        {
            if (propertyType == typeof(Vector3D))
            {
                return Vector3DConverter;
            }

            return null;
        }

        private static GridLength ConvertStringToGridLength(string width)
        {
            // A null width is treated as "Auto". A conversion result of null also falls back to
            // GridLength.Auto.
            return (GridLength)(GridLengthConverter.ConvertFromInvariantString(width ?? "Auto") ?? GridLength.Auto);
        }

        /// <summary>
        /// Builds the grid model in the same order as the view definition, so tabs, groups and
        /// properties appear as listed there.
        /// </summary>
        private IEnumerable<Tab> CreateModel(IEnumerable<ApplicationCore.Tab> sourceTabs,
            PropertyDescriptorCollection properties, object instance)
        {
            var tabs = new List<Tab>();

            foreach (ApplicationCore.Tab sourceTab in sourceTabs)
            {
                var tab = new Tab
                          {
                              Header = XmlLocalizationService.Trim(sourceTab.Header),
                              Description = XmlLocalizationService.Trim(sourceTab.Description),
                              Id = XmlLocalizationService.Trim(sourceTab.Id)
                          };
                tabs.Add(tab);

                foreach (ApplicationCore.Group sourceGroup in sourceTab.Groups)
                {
                    var group = new Group
                                {
                                    Header = XmlLocalizationService.Trim(sourceGroup.Header),
                                    Description = XmlLocalizationService.Trim(sourceGroup.Description)
                                };
                    tab.Groups.Add(group);

                    foreach (ApplicationCore.Property sourceProperty in sourceGroup.Properties)
                    {
                        // Every property named in the view must exist on the instance; a
                        // misspelled name throws instead of being skipped.
                        PropertyDescriptor descriptor = properties[sourceProperty.Name];
                        if (descriptor == null)
                        {
                            throw new InvalidOperationException(string.Format("Invalid property name {0}.{1}",
                                instance.GetType(), sourceProperty.Name));
                        }

                        PropertyItem item;
                        // TableProperty is tested before ConceptTableProperty. Anything else goes
                        // through the base CreatePropertyItem, which ends in CreateCore.
                        var tableProperty = sourceProperty as TableProperty;
                        if (tableProperty != null)
                        {
                            item = CreateDataGridPropertyItem(instance, tableProperty, descriptor, properties);
                        }
                        else
                        {
                            var conceptTableProperty = sourceProperty as ConceptTableProperty;
                            item = conceptTableProperty != null
                                ? CreateConceptTablePropertyItem(instance, conceptTableProperty, descriptor, properties)
                                : CreatePropertyItem(descriptor, properties, instance);
                        }

                        // A null item from the base factory is skipped, and its group simply holds
                        // fewer properties.
                        if (item != null)
                        {
                            // Set after creation, so the view definition's labels replace any
                            // display name or description that the descriptor or its attributes
                            // supplied.
                            item.DisplayName = XmlLocalizationService.Trim(sourceProperty.Header);
                            item.Description = XmlLocalizationService.Trim(sourceProperty.Description);
                            group.Properties.Add(item);
                        }
                    }
                }
            }

            return tabs;
        }

        /// <summary>
        /// Unlike data-grid items, these columns get no unit suffix in the header and no converter.
        /// </summary>
        private ConceptTablePropertyItem CreateConceptTablePropertyItem(object instance,
            ConceptTableProperty property, PropertyDescriptor descriptor, PropertyDescriptorCollection descriptors)
        {
            var pi = new ConceptTablePropertyItem(descriptor, descriptors);

            // Applied first, so the view definition's settings below overwrite anything
            // SetProperties assigns to the same properties.
            SetProperties(pi, instance);
            pi.RowHeaderPath = XmlLocalizationService.Trim(property.RowHeaderSource);
            pi.ColumnHeaderPath = XmlLocalizationService.Trim(property.ColumnHeaderSource);
            pi.RowHeaderFormatString = property.RowHeaderFormatString;
            pi.ColumnHeaderFormatString = property.ColumnHeaderFormatString;
            pi.AutoResizeColumns = property.AutoResizeColumns;

            // The input direction is fixed, so the grid's entry direction cannot be switched.
            pi.InputDirection = InputDirection.Locked;

            IEnumerable<ColumnDefinition> columns = property.TableColumns.Select(c =>
                new ColumnDefinition
                {
                    PropertyName = c.Name,
                    Header = c.Header,
                    FormatString = c.FormatString,
                    Width = ConvertStringToGridLength(c.Width),
                    HorizontalAlignment = c.Alignment.ToHorizontalAlignment(),
                    IsReadOnly = c.IsReadOnly,
                });

            pi.Columns.AddRange(columns);
            return pi;
        }

        private DataGridPropertyItem CreateDataGridPropertyItem(object instance, TableProperty tableProperty,
            PropertyDescriptor descriptor, PropertyDescriptorCollection descriptors)
        {
            var pi = new DataGridPropertyItem(descriptor, descriptors);

            // Same order as the concept-table item: base settings first, then the definition's
            // overrides.
            SetProperties(pi, instance);
            pi.RowHeaderPath = XmlLocalizationService.Trim(tableProperty.RowHeaderSource);
            pi.ColumnHeaderPath = XmlLocalizationService.Trim(tableProperty.ColumnHeaderSource);
            pi.RowHeaderFormatString = tableProperty.RowHeaderFormatString;
            pi.ColumnHeaderFormatString = tableProperty.ColumnHeaderFormatString;
            // The definition's CanInsert and CanDelete flags control whether rows can be added or
            // removed.
            pi.ListCanAdd = tableProperty.CanInsert;
            pi.ListCanRemove = tableProperty.CanDelete;
            pi.CanMultipleEdit = tableProperty.CanMultipleEdit;
            pi.CanEditByGroup = tableProperty.CanEditByGroup;
            pi.AutoResizeColumns = tableProperty.AutoResizeColumns;

            pi.InputDirection = InputDirection.Locked;

            // Columns are added last, after the item's descriptor is known, because
            // AddTableColumns reads the list element type from it.
            AddTableColumns(tableProperty, pi);
            return pi;
        }
    }
}
