/*
 * Builds the WPF editing controls for property items in a PropertyTools property grid, layering
 * custom controls over the default factory. CreateControl sends reference items to a combo box
 * with go-to and create buttons, concept table items to a table creator, and angle items with an
 * items source to a combo box of angle view models. Colors, quantities, 2D and 3D vectors with no
 * converter get one, then the base factory builds the control. Overrides customize grid, combo
 * box, enum and text controls. Workspace and number-format messages keep the shared quantity
 * converter's number formatting up to date.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Interactivity;
using System.Windows.Media;
using System.Windows.Threading;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.Graphics.Wpf;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Presentation.Controls;
using GALDALOR.Sesam.Commons.PresentationCore;
using PropertyTools.Wpf;
using Application = System.Windows.Application;
using ColumnDefinition = PropertyTools.Wpf.ColumnDefinition;
using Vector = OBBEBEX.One.Geometry.Vector;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;
using HorizontalAlignment = System.Windows.HorizontalAlignment;
using VerticalAlignment = System.Windows.VerticalAlignment;
namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class PropertyControlFactory : DefaultPropertyControlFactory, ILocalizable
    {
        /// <summary>
        /// One instance serves every grid this factory creates and every concept table, so their
        /// cell editors come from the same factory.
        /// </summary>
        private readonly LocalDataGridControlFactory dataGridControlFactory;
        /// <summary>
        /// Set on enum radio button lists so their item descriptions come from the localization
        /// service.
        /// </summary>
        private readonly LocalizedEnumDescriptionConverter localizedEnumDescriptionConverter;
        /// <summary>
        /// Static converters are shared by all factory instances; each is set as an item's
        /// converter and also wrapped by a list converter for that item's items source.
        /// </summary>
        private static readonly ReferenceToViewModelConverter ReferenceToViewModelConverter = new ReferenceToViewModelConverter();
        private static readonly AngleToViewModelConverter AngleToViewModelConverter = new AngleToViewModelConverter();
        /// <summary>
        /// Instance converters are given only to property items that have no converter. The
        /// quantity converter keeps its concrete type so its number formatter can be replaced when
        /// messages arrive.
        /// </summary>
        private readonly IValueConverter colorConverter = new ColorToMediaColorConverter();
        private readonly QuantityConverter quantityConverter = new QuantityConverter();
        private readonly IValueConverter vector3DConverter = new Vector3DConverter();
        private readonly IValueConverter vectorConverter = new VectorConverter();

        public PropertyControlFactory(ILocalizationService localizationService, 
                                    IDialogService dialogService, IWorkspaceService workspaceService, 
                                    IEventAggregator eventAggregator, IMessageBoxService messageBoxService)
        {
            this.DialogService = dialogService;
            this.WorkspaceService = workspaceService;
            this.MessageBoxService = messageBoxService;
            this.localizedEnumDescriptionConverter = new LocalizedEnumDescriptionConverter(localizationService);
            this.LocalizationService = localizationService;
            this.dataGridControlFactory = new LocalDataGridControlFactory(eventAggregator, dialogService, localizationService);
            // Without an event aggregator no subscriptions are made, so the quantity converter
            // keeps its starting formatter.
            if (eventAggregator != null)
            {
                eventAggregator.Subscribe<WorkspaceChangedMessage>(this.HandleWorkspaceChanged);
                eventAggregator.Subscribe<NumberFormatChangedMessage>(this.HandleNumberFormatChanged);
            }
        }

        public ILocalizationService LocalizationService { get; private set; }

        public IDialogService DialogService { get; set; }

        public IWorkspaceService WorkspaceService { get; set;  }

        public IMessageBoxService MessageBoxService { get; set; }

        /// <summary>
        /// The checks run in order and the first match wins: reference items, then concept tables,
        /// then angles with an items source. Converters are set only when the item has none, and
        /// the type checks are independent, so a type that matches several ends with the last
        /// converter set.
        /// </summary>
        public override FrameworkElement CreateControl(PropertyItem property, PropertyControlFactoryOptions options)
        {
            if (property is ReferencePropertyItem)
            {
                return this.CreateConceptSelector((ReferencePropertyItem)property);
            }
            if (property is ConceptTablePropertyItem)
            {
                return this.CreateConceptTable(property as ConceptTablePropertyItem);
            }
            // An angle without an items source falls through to the converter and default control
            // path.
            if (property.ActualPropertyType.Is(typeof(QuantityTypes.Angle)) && property.ItemsSourceDescriptor != null)
            {
                return CreateNullableAngleComboBox(property);
            }
            if (property.Converter == null)
            {
                if (property.ActualPropertyType.Is(typeof(GALDALOR.Commons.Graphics.Color)))
                {
                    property.Converter = this.colorConverter;
                }
                if (property.ActualPropertyType.Is(typeof(QuantityTypes.IQuantity)))
                {
                    property.Converter = this.quantityConverter;
                    // The item's format string becomes the converter parameter, so formatting
                    // reaches the quantity, vector or 3D vector converter.
                    property.ConverterParameter = property.FormatString;
                }
                if (property.ActualPropertyType.Is(typeof(Vector)))
                {
                    property.Converter = this.vectorConverter;
                    property.ConverterParameter = property.FormatString;
                }
                if (property.ActualPropertyType.Is(typeof(Vector3D)))
                {
                    property.Converter = this.vector3DConverter;
                    property.ConverterParameter = property.FormatString;
                }
            }
            // The base factory picks the control kind and may call the overrides below for combo
            // box, enum, grid and default controls.
            return base.CreateControl(property, options);
        }

        /// <summary>
        /// Multiple-selection items get a multi-select combo box whose SelectedItems binds two-way
        /// to the property; other items get a standard combo box.
        /// </summary>
        protected override FrameworkElement CreateComboBoxControl(PropertyItem property)
        {
            var mspi = property as MultipleSelectionPropertyItem;
            if (mspi != null)
            {
                var multipleSelectComboBox = new MultiSelectComboBox
                {
                    ItemsSource = mspi.ItemsSource,
                };
                // A binding to the items source descriptor replaces the ItemsSource taken from the
                // item, so the list follows that property on the data context.
                if (property.ItemsSourceDescriptor != null)
                {
                    multipleSelectComboBox.SetBinding(MultiSelectComboBox.ItemsSourceProperty, new Binding(property.ItemsSourceDescriptor.Name));
                }
                multipleSelectComboBox.SetBinding(MultiSelectComboBox.SelectedItemsProperty, new Binding(property.Descriptor.Name) { Mode = BindingMode.TwoWay});
                return multipleSelectComboBox;
            }
            var comboBox = new ComboBox
            {
                IsEditable = property.IsEditable,
                ItemsSource = property.ItemsSource,
                VerticalContentAlignment = VerticalAlignment.Center
            };
            if (property.ItemsSourceDescriptor != null)
            {
                comboBox.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(property.ItemsSourceDescriptor.Name));
            }
            comboBox.SelectedValuePath = property.SelectedValuePath;
            // Editable combo boxes bind Text, so typed values that are not in the list can reach
            // the property. Non-editable combo boxes bind SelectedValue, which is resolved through
            // SelectedValuePath.
            comboBox.SetBinding(
                property.IsEditable ? ComboBox.TextProperty : Selector.SelectedValueProperty, 
                property.CreateBinding());
            return comboBox;
        }

        /// <summary>
        /// Only radio button lists get the localized description converter; any other enum control
        /// from the base is returned unchanged.
        /// </summary>
        protected override FrameworkElement CreateEnumControl(PropertyItem property, PropertyControlFactoryOptions options)
        {
            FrameworkElement control = base.CreateEnumControl(property, options);
            var radioButtonList = control as RadioButtonList;
            if (radioButtonList != null)
            {
                radioButtonList.DescriptionConverter = this.localizedEnumDescriptionConverter;
            }
            return control;
        }

        protected override FrameworkElement CreateGridControl(PropertyItem property)
        {
            // The item must be a DataGridPropertyItem, since the direct cast supplies the header
            // and resize settings used below.
            var gridProperty = (DataGridPropertyItem)property;
            if (gridProperty == null)
            {
                throw new InvalidOperationException();
            }
            var dataGrid = new LocalDataGrid
            {
                AutoGenerateColumns = property.Columns.Count == 0,
                AutoInsert = property.ListCanAdd,
                Background = Brushes.White,
                CanDelete = property.ListCanRemove,
                CanInsert = property.ListCanAdd,
                ColumnsContextMenu = CreateColumnsContextMenu(property),
                ControlFactory = this.dataGridControlFactory,
                DialogService = this.DialogService,
                MessageBoxService = this.MessageBoxService,
                LocalizationService = this.LocalizationService,
                EasyInsert = false,
                HorizontalAlignment = property.FillTab? HorizontalAlignment.Stretch : HorizontalAlignment.Left,
                InputDirection = property.InputDirection,
                RowHeaderWidth = GridLength.Auto,
                RowsContextMenu = CreateRowsContextMenu(property),
                VerticalAlignment = property.FillTab ? VerticalAlignment.Stretch : VerticalAlignment.Top,
                VerticalContentAlignment = VerticalAlignment.Stretch
            };
            foreach (ColumnDefinition columnDefinition in property.Columns)
            {
                // A column with an empty property name takes the item's list-item items source
                // when one is set.
                if (columnDefinition.PropertyName == string.Empty && property.ListItemItemsSource != null)
                {
                    columnDefinition.ItemsSource = property.ListItemItemsSource;
                }
                dataGrid.ColumnDefinitions.Add(columnDefinition);
            }
            // The grid's rows come from the property value itself, through the item's own binding.
            dataGrid.SetBinding(PropertyTools.Wpf.DataGrid.ItemsSourceProperty, property.CreateBinding());
            // Header bindings are one-way and resolve against the grid's data context; blank or
            // whitespace paths leave the headers unbound.
            if (!String.IsNullOrWhiteSpace(gridProperty.RowHeaderPath))
            {
                dataGrid.SetBinding(PropertyTools.Wpf.DataGrid.RowHeadersSourceProperty, new Binding(gridProperty.RowHeaderPath) { Mode = BindingMode.OneWay });
            }
            if (!String.IsNullOrWhiteSpace(gridProperty.ColumnHeaderPath))
            {
                dataGrid.SetBinding(PropertyTools.Wpf.DataGrid.ColumnHeadersSourceProperty, new Binding(gridProperty.ColumnHeaderPath) { Mode = BindingMode.OneWay });
            }
            dataGrid.RowHeadersFormatString = gridProperty.RowHeaderFormatString;
            dataGrid.ColumnHeadersFormatString = gridProperty.ColumnHeaderFormatString;
            dataGrid.AutoSizeColumns = gridProperty.AutoResizeColumns;
            return dataGrid;
        }

        /// <summary>
        /// Text boxes from the base factory get key-down and got-focus behaviors. Multi-line boxes
        /// that accept Return also accept Tab.
        /// </summary>
        protected override FrameworkElement CreateDefaultControl(PropertyItem property)
        {
            FrameworkElement control = base.CreateDefaultControl(property);
            var textBox = control as TextBox;
            if (textBox != null)
            {
                if (textBox.AcceptsReturn)
                {
                    textBox.AcceptsTab = true;
                }
                Interaction.GetBehaviors(textBox).Add(new TextBoxKeyDownBehavior());
                Interaction.GetBehaviors(textBox).Add(new TextBoxGotFocusBehavior());
            }
            return control;
        }

        /// <summary>
        /// Insert and Delete always appear. Multiple-edit and edit-by-group entries, each after its
        /// own separator, appear only for a DataGridPropertyItem with the matching flag set.
        /// </summary>
        private static ContextMenu CreateRowsContextMenu(PropertyItem propertyItem)
        {
            var contextMenu = new System.Windows.Controls.ContextMenu();
            contextMenu.Items.Add(new MenuItem { Command = PropertyTools.Wpf.DataGrid.InsertRowsCommand, Header = "Insert" });
            contextMenu.Items.Add(new MenuItem { Command = PropertyTools.Wpf.DataGrid.DeleteRowsCommand, Header = "Delete" });
            var dgpi = propertyItem as DataGridPropertyItem;
            if (dgpi != null && dgpi.CanMultipleEdit)
            {
                contextMenu.Items.Add(new Separator());
                contextMenu.Items.Add(new MenuItem { Command = LocalDataGrid.MultipleEditCommand, Header = "Edit selected..." });
            }
            if (dgpi != null && dgpi.CanEditByGroup)
            {
                contextMenu.Items.Add(new Separator());
                contextMenu.Items.Add(new MenuItem { Command = LocalDataGrid.EditByGroupCommand, Header = "Edit by group..." });
            }
            return contextMenu;
        }

        /// <summary>
        /// Offers the same insert and delete row commands as the rows menu.
        /// </summary>
        private static ContextMenu CreateColumnsContextMenu(PropertyItem propertyItem)
        {
            var contextMenu = new System.Windows.Controls.ContextMenu
            {
                Items =
                {
                    new MenuItem { Command = PropertyTools.Wpf.DataGrid.InsertRowsCommand, Header = "Insert" },
                    new MenuItem { Command = PropertyTools.Wpf.DataGrid.DeleteRowsCommand, Header = "Delete" }
                }
            };
            return contextMenu;
        }

        /// <summary>
        /// The shared angle converter replaces the item's converter before the binding is created.
        /// The items source is wrapped in a list converter over that same converter, so listed
        /// entries and the selected item go through one conversion. Entries display their Name.
        /// </summary>
        private static FrameworkElement CreateNullableAngleComboBox(PropertyItem property)
        {
            var comboBox = new ComboBox
            {
                IsEditable = property.IsEditable,
                VerticalContentAlignment = VerticalAlignment.Center
            };
            property.Converter = AngleToViewModelConverter;
            
            var converter = new ListConverter<AngleViewModel>(AngleToViewModelConverter);
            if (property.ItemsSourceDescriptor != null)
            {
                comboBox.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(property.ItemsSourceDescriptor.Name) { Converter = converter });
            }
            comboBox.DisplayMemberPath = "Name";
            comboBox.SetBinding(
                property.IsEditable ? ComboBox.TextProperty : Selector.SelectedItemProperty, 
                property.CreateBinding());
            return comboBox;
        }

        /// <summary>
        /// True only when the selection is a ReferenceViewModel that holds a concept; GoToReference
        /// checks this again before acting.
        /// </summary>
        private bool CanGoToReference(ComboBox c)
        {
            var vm = c.SelectedItem as ReferenceViewModel;
            return vm != null && vm.Concept != null;
        }

        /// <summary>
        /// Opens the create-concept dialog and, on OK, stores a reference to the new concept in the
        /// property. Returns early when there is no reference item or no dialog service.
        /// </summary>
        private void CreateConcept(ComboBox c, ReferencePropertyItem rpi)
        {
            if (rpi == null || this.DialogService == null)
            {
                return;
            }
            Concept parent = null;
            var validParentAttribute = rpi.GetAttribute<ValidParentAttribute>();
            // When the item has a ValidParentAttribute, that attribute names another property of
            // the combo box's data-context concept. That property's IReference Value becomes the
            // parent; a missing link at any step leaves the parent null.
            if (validParentAttribute != null)
            {
                var parentConcept = c.DataContext as Concept;
                if (parentConcept != null)
                {
                    var descriptor = rpi.GetDescriptor(validParentAttribute.ParentReference);
                    if (descriptor != null)
                    {
                        var reference = descriptor.GetValue(parentConcept) as IReference;
                        if (reference != null)
                        {
                            parent = reference.Value as Concept;
                        }
                    }
                }
            }

            var workspace = this.WorkspaceService.GetCurrentWorkspace();
            // The dialog is initialized with the current workspace, the item's concept type and
            // the resolved parent.
            var dialog = this.DialogService.ShowDialog<CreateConceptViewModel>(
                (CreateConceptViewModel v) => v.Initialize(workspace, rpi.GetConceptType(), parent), true);
            if (dialog.DialogResult == DialogResult.OK)
            {
                // The property type is built with the created concept as its single constructor
                // argument, so that type needs such a constructor.
                var newRef = Activator.CreateInstance(rpi.Descriptor.PropertyType, dialog.CreatedConcept);
                // The items source target is refreshed before the value is set, so the new concept
                // is already listed when the selection moves to it.
                var be = c.GetBindingExpression(ItemsControl.ItemsSourceProperty);
                if (be != null)
                {
                    be.UpdateTarget();
                }
                rpi.SetValue(c.DataContext, newRef);
            }
        }

        /// <summary>
        /// Keys passed to GetLocalizedString for the tooltips of the concept selector buttons.
        /// </summary>
        private enum LocalizationKeys
        {
            GoToConcept,
            AddNewConcept,
        }
        /// <summary>
        /// Lays out a three-column grid. The combo box sits in the star-sized column 0, and the
        /// go-to and create buttons sit in auto-sized columns 1 and 2.
        /// </summary>
        private FrameworkElement CreateConceptSelector(ReferencePropertyItem rpi)
        {
            var grid = new Grid
            {
            };
            grid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());
            grid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = GridLength.Auto });

            var c = new ComboBox();

            // Listed and selected values both become ReferenceViewModels through the same
            // converter; these compare by concept instance, so the selection can match a list
            // entry.
            rpi.Converter = ReferenceToViewModelConverter;
            var converter = new ListConverter<ReferenceViewModel>(rpi.Converter);
            if (rpi.ItemsSourceDescriptor != null)
            {
                c.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(rpi.ItemsSourceDescriptor.Name) { Converter = converter });
            }
            else
            {
                // Without an items source descriptor, the list binds to the item's own AllConcepts
                // property.
                c.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("AllConcepts") { Source = rpi, Converter = converter });
            }
            c.SetBinding(Selector.SelectedItemProperty, rpi.CreateBinding());

            // Templates and styles come from application resources; a missing key yields null,
            // which leaves the default template or style.
            var dt = Application.Current.TryFindResource("ConceptSelectorTemplate") as DataTemplate;

            c.ItemTemplate = dt;

            var goToReference = new Button
            {
                Command = new PropertyTools.Wpf.DelegateCommand(() => this.GoToReference(c), () => this.CanGoToReference(c)),
                Style = Application.Current.TryFindResource("NavigationWindowForwardButtonStyle") as Style,
                Margin = new Thickness(4,0,0,0),
                ToolTip = this.GetLocalizedString(LocalizationKeys.GoToConcept)
            };
            Grid.SetColumn(goToReference, 1);
            grid.Children.Add(c);
            grid.Children.Add(goToReference);

            var createNew = new Button
            {
                Command = new PropertyTools.Wpf.DelegateCommand(() => this.CreateConcept(c, rpi)),
                Style = Application.Current.TryFindResource("CreateConceptButtonStyle") as Style,
                Margin = new Thickness(4, 0, 0, 0),
                ToolTip = this.GetLocalizedString(LocalizationKeys.AddNewConcept)
            };
            Grid.SetColumn(createNew, 2);

            grid.Children.Add(createNew);

            return grid;
        }

        private FrameworkElement CreateConceptTable(ConceptTablePropertyItem propertyItem)
        {
            // A new creator is built for each table, sharing the workspace service and the grid
            // cell control factory.
            var conceptTableCreator = new ConceptTableCreator(WorkspaceService, dataGridControlFactory);
            var result = conceptTableCreator.CreateConceptTable(propertyItem);
            return result;
        }

        private void GoToReference(ComboBox c)
        {
            if (!CanGoToReference(c))
            {
                return;
            }
            var vm = c.SelectedItem as ReferenceViewModel;
            // Navigation makes the referenced concept the workspace's selection, with this factory
            // as the sender; nothing happens without a workspace service.
            if (vm != null && vm.Concept != null && this.WorkspaceService != null)
            {
                this.WorkspaceService.SetSelectedConcepts(this, new[] { vm.Concept });
            }
        }

        private void HandleWorkspaceChanged(WorkspaceChangedMessage message)
        {
            // Only Opened changes are handled, and only for WorkspaceBase workspaces. The
            // formatter is rebuilt from the workspace's scientific-notation thresholds and digit
            // count.
            if (message.Action != WorkspaceChangeAction.Opened)
            {
                return;
            }
            var workspace = message.Workspace as WorkspaceBase;
            if (workspace != null)
            {
                quantityConverter.DoubleFormatter = new DoubleFormatter(
                    workspace.ShowScientificNotationGreaterThanOrEqualTo,
                    workspace.ShowScientificNotationLessThan,
                    workspace.NumberOfDigits);
            }
        }

        private void HandleNumberFormatChanged(NumberFormatChangedMessage message)
        {
            // Replaces the formatter from the message values without any check, so later
            // conversions through the shared quantity converter use the new settings.
            quantityConverter.DoubleFormatter = new DoubleFormatter(
                message.ShowScientificNotationGreaterThanOrEqualTo,
                message.ShowScientificNotationLessThan,
                message.NumberOfDigits);
        }
    }
}
