/*
 * Builds the WPF editor controls a property grid shows for each property item, adding
 * concept-reference selectors, concept tables, angle pick lists, custom data grids and text boxes
 * to those of the base factory. CreateControl picks a control by item kind and assigns a value
 * converter by property type when none is set. It falls back to the base factory for all other
 * items, then records each control as it gains focus. That recorded control and property item are
 * the state read by the point- and part-selection handlers, which write the picked value into it
 * and move focus on. Constructor subscriptions keep the shared quantity converter's number format
 * in line with workspace settings, and the validation overrides derive each tab's error and
 * warning flags from the edited instance.
 */
namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Interactivity;
    using System.Windows.Media;

    using OBBEBEX.One.Geometry;
    using OBBEBEX.Sigma.ModelCore;

    using GALDALOR.Sesam.Commons.ApplicationCore;
    using GALDALOR.Sesam.Commons.ConceptCore;
    using GALDALOR.Sesam.Commons.Presentation.Controls;
    using GALDALOR.Sesam.Commons.PresentationCore;
    using GALDALOR.Sesam.Commons.Quantities;
    using GALDALOR.Sesam.Commons.Workbench.UI.Properties;

    using PropertyTools.Wpf;

    using QuantityTypes;

    /// <summary>
    ///     Factory for creation of PropertyGrid controls with automatic binding.
    /// </summary>
    public class LocalPropertyGridControlFactory : PropertyGridControlFactory, ILocalizable
    {
        /// <summary>
        ///     The possible keys for localization.
        /// </summary>
        private enum LocalizationKeys
        {
            /// <summary>
            ///     A key identifying the tool tip for navigation to a concept.
            /// </summary>
            GoToConcept, 

            /// <summary>
            ///     A key identifying the tool tip for adding a new concept.
            /// </summary>
            AddNewConcept
        }

        /// <summary>
        ///     The reference to view model converter.
        /// </summary>
        private static readonly ReferenceToViewModelConverter ReferenceToViewModelConverter =
            new ReferenceToViewModelConverter();

        /// <summary>
        ///     The angle to view model converter.
        /// </summary>
        private static readonly AngleToViewModelConverter AngleToViewModelConverter = new AngleToViewModelConverter();

        /// <summary>
        /// The data grid control factory.
        /// </summary>
        private readonly LocalDataGridControlFactory dataGridControlFactory;

        /// <summary>
        /// The localized enum description converter.
        /// </summary>
        private readonly LocalizedEnumDescriptionConverter localizedEnumDescriptionConverter;

        /// <summary>
        /// The data grid cell definition factory.
        /// </summary>
        private readonly LocalDataGridCellDefinitionFactory dataGridCellDefinitionFactory;

        /// <summary>
        /// The color converter.
        /// </summary>
        private readonly ColorToMediaColorConverter colorConverter = new ColorToMediaColorConverter();

        /// <summary>
        /// The quantity converter.
        /// </summary>
        private readonly QuantityConverter quantityConverter = new QuantityConverter();

        /// <summary>
        /// The position 3D converter.
        /// </summary>
        private readonly Position3DConverter position3DConverter = new Position3DConverter();

        /// <summary>
        /// The direction 3D converter.
        /// </summary>
        private readonly Direction3DConverter direction3DConverter = new Direction3DConverter();

        /// <summary>
        /// The rectangle 3D converter.
        /// </summary>
        private readonly Rectangle3DConverter rectangle3DConverter = new Rectangle3DConverter();

        /// <summary>
        /// The One.NET Vector3D converter.
        /// </summary>
        private readonly IValueConverter oneVector3DConverter = new OneVector3DConverter();

        /// <summary>
        /// The One.NET Vector converter.
        /// </summary>
        private readonly IValueConverter oneVectorConverter = new OneVectorConverter();

        /// <summary>
        /// The Vector converter.
        /// </summary>
        private readonly IValueConverter vectorConverter = new VectorConverter();

        /// <summary>
        /// The focused control.
        /// </summary>
        private FrameworkElement focusedControl;

        /// <summary>
        /// The focused property item.
        /// </summary>
        private PropertyItem focusedPropertyItem;

        /// <summary>
        ///     Initializes a new instance of the <see cref="LocalPropertyGridControlFactory" /> class.
        /// </summary>
        /// <param name="localizationService">
        ///     The localization service. If supplied, the control factory will be able to localize
        ///     the created controls; refer to <see cref="ILocalizable">ILocalizable</see> for details.
        /// </param>
        /// <param name="dialogService">
        /// The dialog service. 
        /// </param>
        /// <param name="workspaceService">
        /// The workspace service. 
        /// </param>
        /// <param name="eventAggregator">
        ///     An event aggregator for subscribing to eventual number format change and workspace changed events
        ///     from the <see cref="IEventAggregator">IEventAggregator</see>.
        /// </param>
        /// <param name="messageBoxService">
        /// The message box service. 
        /// </param>
        public LocalPropertyGridControlFactory(
            ILocalizationService localizationService, 
            IDialogService dialogService, 
            IWorkspaceService workspaceService, 
            IEventAggregator eventAggregator, 
            IMessageBoxService messageBoxService)
        {
            // The service arguments are stored as given, with no null checks. The enum description
            // converter and both data grid factories receive the same instances, so controls built
            // inside grids share localization, dialogs and workspace with the grids that contain
            // them.
            this.DialogService = dialogService;
            this.WorkspaceService = workspaceService;
            this.MessageBoxService = messageBoxService;
            this.localizedEnumDescriptionConverter = new LocalizedEnumDescriptionConverter(localizationService);
            this.LocalizationService = localizationService;
            // One data grid control factory and one cell definition factory are created per
            // property grid factory and reused by every LocalDataGrid and ConceptTable it builds.
            this.dataGridControlFactory = new LocalDataGridControlFactory(dialogService, localizationService);
            this.dataGridCellDefinitionFactory = new LocalDataGridCellDefinitionFactory(workspaceService);
            // Subscriptions are made only when an aggregator is supplied. Without one, the
            // quantity converter keeps its initial formatter, and viewport point or part picks
            // never reach the focused control.
            if (eventAggregator != null)
            {
                eventAggregator.Subscribe<WorkspaceChangedMessage>(this.HandleWorkspaceChanged);
                eventAggregator.Subscribe<NumberFormatChangedMessage>(this.HandleNumberFormatChanged);
                eventAggregator.Subscribe<PointSelected>(this.HandlePointSelected);
                eventAggregator.Subscribe<PartSelected>(this.HandlePartSelected);
            }

            // False selects the custom LocalDataGrid and ConceptTable controls. The flag is read
            // each time a grid or concept table is created, so changing it affects only controls
            // created afterwards.
            this.UseWpfDataGrid = false;
        }

        /// <summary>
        /// Gets the localization service.
        /// </summary>
        public ILocalizationService LocalizationService { get; }

        /// <summary>
        /// Gets the dialog service.
        /// </summary>
        public IDialogService DialogService { get; }

        /// <summary>
        /// Gets the workspace service.
        /// </summary>
        public IWorkspaceService WorkspaceService { get; }

        /// <summary>
        /// Gets the message box service.
        /// </summary>
        public IMessageBoxService MessageBoxService { get; }

        /// <summary>
        /// Gets or sets a value indicating whether to use the WPF data grid control.
        /// </summary>
        public bool UseWpfDataGrid { get; set; } /* True to use WPF data grid control */

        /// <summary>
        /// The create control.
        /// </summary>
        /// <param name="property">
        /// The property. 
        /// </param>
        /// <param name="options">
        /// The options. 
        /// </param>
        /// <returns>
        /// The <see cref="FrameworkElement"/>. 
        /// </returns>
        public override FrameworkElement CreateControl(PropertyItem property, PropertyControlFactoryOptions options)
        {
            // The special cases are tried in order: references, then concept tables, then angle
            // lists. Each later check requires control to still be null, so the first case that
            // produces a control wins.
            FrameworkElement control = null;
            var p1 = property as ReferencePropertyItem;
            if (p1 != null)
            {
                control = this.CreateConceptSelector(p1);
            }

            if (control == null)
            {
                var p2 = property as ConceptTablePropertyItem;
                if (p2 != null)
                {
                    // The same UseWpfDataGrid flag that CreateGridControl reads also chooses
                    // between a plain WPF DataGrid and a ConceptTable for concept tables.
                    control = this.UseWpfDataGrid ? this.CreateWpfConceptTable(p2) : this.CreateConceptTable(p2);
                }
            }

            // An Angle property gets the angle combo box only when it also names an items source.
            // A plain Angle property falls through to the converter block and the base factory.
            if (control == null && property.ActualPropertyType.Is(typeof(Angle))
                && property.ItemsSourceDescriptor != null)
            {
                control = CreateNullableAngleComboBox(property);
            }

            // The reference selector and the angle combo box assign property.Converter themselves,
            // so this block is skipped for them. The type checks are separate ifs rather than
            // else-ifs, so if a type matched more than one check, the later assignment would
            // overwrite the earlier one.
            if (property.Converter == null)
            {
                // Apply any needed converters at this point
                if (property.ActualPropertyType.Is(typeof(GALDALOR.Sesam.Commons.ConceptCore.Color)))
                {
                    // The concept-core Color is written with its full name because
                    // System.Windows.Media, which is imported, also defines a Color. No converter
                    // parameter is set for it.
                    property.Converter = this.colorConverter;
                }

                if (property.ActualPropertyType.Is(typeof(IQuantity)))
                {
                    // The property's FormatString becomes the converter parameter, so the shared
                    // converter instance can format each property its own way while keeping one
                    // formatter for the number style.
                    property.Converter = this.quantityConverter;
                    property.ConverterParameter = property.FormatString;
                }

                if (property.ActualPropertyType.Is(typeof(Direction3D)))
                {
                    property.Converter = this.direction3DConverter;
                    property.ConverterParameter = property.FormatString;
                }

                if (property.ActualPropertyType.Is(typeof(Position3D)))
                {
                    property.Converter = this.position3DConverter;
                    property.ConverterParameter = property.FormatString;
                }

                if (property.ActualPropertyType.Is(typeof(Rectangle3D)))
                {
                    property.Converter = this.rectangle3DConverter;
                    property.ConverterParameter = property.FormatString;
                }

                // There are two Vector types here: the geometry-library one and the concept-core
                // one. Each has its own converter. Full names are needed because System.Windows,
                // which is imported, also defines a Vector.
                if (property.ActualPropertyType.Is(typeof(OBBEBEX.One.Geometry.Vector)))
                {
                    property.Converter = this.oneVectorConverter;
                    property.ConverterParameter = property.FormatString;
                }

                if (property.ActualPropertyType.Is(typeof(OBBEBEX.One.Geometry.Vector3D)))
                {
                    property.Converter = this.oneVector3DConverter;
                    property.ConverterParameter = property.FormatString;
                }

                if (property.ActualPropertyType.Is(typeof(GALDALOR.Sesam.Commons.ConceptCore.Vector)))
                {
                    property.Converter = this.vectorConverter;
                    property.ConverterParameter = property.FormatString;
                }
            }

            if (control == null)
            {
                // All other items go to the base factory. The protected overrides below (combo
                // box, enum, grid and default text box) run when the base factory dispatches to
                // them.
                control = base.CreateControl(property, options);
            }

            // Every text-box-derived control gets this setting, whether it was created here or by
            // the base factory, so it keeps no text undo stack of its own.
            var control2 = control as TextBoxBase;
            if (control2 != null)
            {
                control2.IsUndoEnabled = false;
            }

            // add control hooks
            control.GotFocus += (s, e) =>
                {
                    this.focusedControl = control;
                    this.focusedPropertyItem = property;
                };

            // The default adorner error template is removed from the outer control. Error display
            // is left to the separate control that CreateErrorControl builds.
            Validation.SetErrorTemplate(control, null);

            return control;
        }

        /// <summary>
        /// The create combo box control.
        /// </summary>
        /// <param name="property">
        /// The property. 
        /// </param>
        /// <returns>
        /// The <see cref="FrameworkElement"/>. 
        /// </returns>
        protected override FrameworkElement CreateComboBoxControl(PropertyItem property)
        {
            // A multiple-selection item gets a MultiSelectComboBox whose SelectedItems is bound
            // two-way to the property name. The binding has no Source, so it resolves against the
            // DataContext of the grid row.
            var multipleSelectionProperty = property as MultipleSelectionPropertyItem;
            if (multipleSelectionProperty != null)
            {
                var multiSelect = new MultiSelectComboBox
                              {
                                  ItemsSource = multipleSelectionProperty.ItemsSource
                              };

                // When an items-source property is named, this binding replaces the ItemsSource
                // that was assigned directly in the initializer.
                if (property.ItemsSourceDescriptor != null)
                {
                    multiSelect.SetBinding(MultiSelectComboBox.ItemsSourceProperty, new Binding { Path = new PropertyPath(property.ItemsSourceDescriptor.Name) });
                }
                multiSelect.SetBinding(MultiSelectComboBox.SelectedItemsProperty, new Binding { Path = new PropertyPath(property.Descriptor.Name), Mode = BindingMode.TwoWay });

                return multiSelect;
            }

            // Single selection uses a standard ComboBox. The items are set directly and, as with
            // the multi-select case, are overridden by a binding when a descriptor exists.
            var c = new ComboBox
                            {
                                IsEditable = property.IsEditable,
                                ItemsSource = property.ItemsSource,
                                VerticalContentAlignment = VerticalAlignment.Center
                            };

            if (property.ItemsSourceDescriptor != null)
            {
                c.SetBinding(ItemsControl.ItemsSourceProperty, new Binding { Path = new PropertyPath(property.ItemsSourceDescriptor.Name) });
            }

            c.SelectedValuePath = property.SelectedValuePath;

            // An editable combo box binds Text, so free typed text reaches the source. A
            // non-editable one binds SelectedValue, which goes through SelectedValuePath. For
            // example, with the path "Id", the source receives the chosen item's Id rather than
            // the item itself.
            var dp = property.IsEditable
                         ? ComboBox.TextProperty
                         : Selector.SelectedValueProperty;

            c.SetBinding(dp, property.CreateBinding(UpdateSourceTrigger.Default, true));
            return c;
        }

        /// <summary>
        /// The create enum control.
        /// </summary>
        /// <param name="property">
        /// The property. 
        /// </param>
        /// <param name="options">
        /// The options. 
        /// </param>
        /// <returns>
        /// The <see cref="FrameworkElement"/>. 
        /// </returns>
        protected override FrameworkElement CreateEnumControl(PropertyItem property, PropertyControlFactoryOptions options)
        {
            // Only a RadioButtonList returned by the base factory gets the localized description
            // converter. Any other enum control is returned unchanged.
            var c = base.CreateEnumControl(property, options);
            var c2 = c as RadioButtonList;
            if (c2 != null)
            {
                c2.DescriptionConverter = this.localizedEnumDescriptionConverter;
            }

            return c;
        }

        /// <summary>
        ///     Creates the error control.
        /// </summary>
        /// <param name="pi">The property item.</param>
        /// <param name="instance">The instance.</param>
        /// <param name="tab">The tab.</param>
        /// <param name="options">The options.</param>
        /// <returns>A <see cref="ContentControl" />.</returns>
        public override ContentControl CreateErrorControl(PropertyItem pi, object instance, Tab tab, PropertyControlFactoryOptions options)
        {
            // Either cast can yield null. The branch below prefers INotifyDataErrorInfo when the
            // instance implements both interfaces.
            var dataErrorInfoInstance = instance as IDataErrorInfo;
            var notifyDataErrorInfoInstance = instance as INotifyDataErrorInfo;

            // When the application defines a ValidationErrorTemplateEx resource, it replaces
            // options.ValidationErrorTemplate. The options object is changed in place, so later
            // controls created with the same options also see the replacement.
            if (Application.Current.TryFindResource("ValidationErrorTemplateEx") != null)
            {
                options.ValidationErrorTemplate =
                    (DataTemplate)Application.Current.TryFindResource("ValidationErrorTemplateEx");
            }

            var control = new ContentControl { ContentTemplate = options.ValidationErrorTemplate, Focusable = false };

            object model = null;
            var propertyName = string.Empty;
            if (notifyDataErrorInfoInstance != null)
            {
                // The view model is built from the property name captured here. The same name is
                // passed back on each refresh, so it always reports this property's errors.
                var localModel = new ErrorViewModel(notifyDataErrorInfoInstance, pi.PropertyName);
                propertyName = pi.PropertyName;
                model = localModel;
                // A new ErrorsChanged handler is added for each error control. Any property's
                // error change therefore recomputes the whole tab's flags once per handler: a tab
                // with five properties does five recomputations, and each handler also refreshes
                // only its own property's view model.
                notifyDataErrorInfoInstance.ErrorsChanged += (s, e) =>
                    {
                        this.UpdateTabForValidationResults(tab, notifyDataErrorInfoInstance);
                        localModel.UpdateValues(notifyDataErrorInfoInstance, propertyName);
                    };
            }
            else
            {
                // In the IDataErrorInfo branch there is no change event, so the tab's error flag
                // is refreshed from the instance when the content control raises TargetUpdated.
                var localModel = new ErrorViewModel(dataErrorInfoInstance, pi.PropertyName);
                propertyName = pi.PropertyName;
                model = localModel;

                control.TargetUpdated += (s, e) =>
                    {
                        if (dataErrorInfoInstance != null)
                        {
                            tab.UpdateHasErrors(dataErrorInfoInstance);
                        }
                    };
            }

            // The binding has no Path, so Content is the ErrorViewModel itself, rendered by the
            // chosen template. Turning off ValidatesOnNotifyDataErrors keeps this display-only
            // binding from raising validation errors on the error control itself.
            var binding = new Binding
                              {
                                  ValidatesOnNotifyDataErrors = false,
                                  Source = model,
                                  NotifyOnSourceUpdated = true,
                              };

            control.SetBinding(ContentControl.ContentProperty, binding);

            return control;
        }

        /// <summary>
        /// The set validation error style.
        /// </summary>
        /// <param name="control">
        /// The control. 
        /// </param>
        /// <param name="options">
        /// The options. 
        /// </param>
        public override void SetValidationErrorStyle(FrameworkElement control, PropertyControlFactoryOptions options)
        {
            // The ErrorInToolTipStyleEx resource is applied only when the application defines it.
            // In that case it is also stored in the shared options. Otherwise the control's style
            // and the options are left as they were.
            if (Application.Current.TryFindResource("ErrorInToolTipStyleEx") != null)
            {
                options.ValidationErrorStyle = (Style)Application.Current.TryFindResource("ErrorInToolTipStyleEx");
                control.Style = options.ValidationErrorStyle;
            }
        }

        /// <summary>
        ///     The update tab for validation results.
        /// </summary>
        /// <param name="tab">
        ///     The tab.
        /// </param>
        /// <param name="instance">
        ///     The instance.
        /// </param>
        public override void UpdateTabForValidationResults(Tab tab, object instance)
        {
            var ndei = instance as INotifyDataErrorInfo;

            if (ndei != null)
            {
                // A tab has errors when any property in any group reports an error object that is
                // exactly a ValidationResultEx with Severity.Error, or exactly a DataAnnotations
                // ValidationResult. GetType().Equals tests for the exact type, so subclasses and
                // plain string messages are not counted. For example, a property whose errors are
                // {"bad value"} leaves HasErrors false.
                tab.HasErrors = tab.Groups.Any(g => g.Properties.Any(p => ndei.GetErrors(p.PropertyName).Cast<object>().Any(a =>
                {
                    if ((a != null) && (a.GetType().Equals(typeof(ValidationResultEx))))
                    {
                        return ((ValidationResultEx)a).Severity == Severity.Error;
                    }

                    if ((a != null) && (a.GetType().Equals(typeof(System.ComponentModel.DataAnnotations.ValidationResult))))
                    {
                        return true;
                    }

                    return false;
                })));

                // Warnings are counted only from exact ValidationResultEx objects with
                // Severity.Warning. A property holding only a warning result sets HasWarnings and
                // leaves HasErrors false.
                tab.HasWarnings = tab.Groups.Any(
                        g => g.Properties.Any(
                            p => ndei.GetErrors(p.PropertyName).Cast<object>().Any(
                                a => (a != null) && (a.GetType().Equals(typeof(ValidationResultEx))) && (((ValidationResultEx)a).Severity == Severity.Warning))));
            }
            else
            {
                // The IDataErrorInfo fallback treats any non-empty indexer string as an error.
                // HasWarnings is not touched in this branch, so it keeps its previous value.
                var dei = instance as IDataErrorInfo;
                if (dei != null)
                {
                    tab.HasErrors = tab.Groups.Any(g => g.Properties.Any(p => !string.IsNullOrEmpty(dei[p.PropertyName])));
                }
            }
        }

        /// <summary>
        /// The create grid control.
        /// </summary>
        /// <param name="property">
        /// The property. 
        /// </param>
        /// <returns>
        /// The <see cref="FrameworkElement"/>. 
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// An invalid operation was attempted. 
        /// </exception>
        protected override FrameworkElement CreateGridControl(PropertyItem property)
        {
            // Grid properties are expected to be DataGridPropertyItem. The flag then picks the
            // custom LocalDataGrid or a plain WPF DataGrid.
            var tp = (DataGridPropertyItem)property;
            if (tp == null)
            {
                throw new InvalidOperationException();
            }

            if (!this.UseWpfDataGrid)
            {
                return this.CreateLocalDataGrid(property, tp);
            }

            return this.CreateWpfDataGrid(property, tp);
        }

        /// <summary>
        /// The create default control.
        /// </summary>
        /// <param name="property">
        /// The property. 
        /// </param>
        /// <returns>
        /// The <see cref="FrameworkElement"/>. 
        /// </returns>
        protected override FrameworkElement CreateDefaultControl(PropertyItem property)
        {
            // With AutoUpdateText, the source is updated on every keystroke. Otherwise the default
            // trigger for TextBox.Text applies, which updates the source on focus loss.
            var ust = property.AutoUpdateText ? UpdateSourceTrigger.PropertyChanged : UpdateSourceTrigger.Default;
            var t = new TextBoxExtn
                        {
                            AcceptsReturn = property.AcceptsReturn,
                            MaxLength = property.MaxLength,
                            IsReadOnly = property.IsReadOnly,
                            TextWrapping = property.TextWrapping,
                            VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                            VerticalContentAlignment = property.AcceptsReturn ? VerticalAlignment.Top : VerticalAlignment.Center
                        };

            if (property.FontFamily != null)
            {
                t.FontFamily = new FontFamily(property.FontFamily);
            }

            // A NaN FontSize means none was given, and the text box keeps its inherited font size.
            if (!double.IsNaN(property.FontSize))
            {
                t.FontSize = property.FontSize;
            }

            if (property.IsReadOnly)
            {
                // Read-only values are drawn in royal blue to set them apart from editable text.
                t.Foreground = Brushes.RoyalBlue;
            }

            var binding = property.CreateBinding(ust, true);
            // For nullable non-string types, a null source value is shown as empty text. For
            // example, a double? holding null shows "", while a plain double is never null and is
            // skipped. Strings are excluded from this rule.
            if (property.ActualPropertyType != typeof(string) && IsNullable(property.ActualPropertyType))
            {
                binding.TargetNullValue = string.Empty;
            }

            t.SetBinding(TextBox.TextProperty, binding);

            // Add behaviours
            var tb = t as TextBox;

            if (tb != null)
            {
                // Multi-line boxes also accept Tab as text, so Tab inserts a tab character instead
                // of moving focus.
                if (tb.AcceptsReturn)
                {
                    tb.AcceptsTab = true;
                }

                // The key-down and quantity-focus behaviours are attached through
                // System.Windows.Interactivity to every default text box this factory creates.
                Interaction.GetBehaviors(tb).Add(new TextBoxKeyDownBehavior());
                Interaction.GetBehaviors(tb).Add(new TextBoxQuantityFocusBehavior());
            }

            return t;
        }

        /// <summary>
        /// The is nullable.
        /// </summary>
        /// <param name="type">
        /// The type. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        private static bool IsNullable(Type type)
        {
            // Returns true when the type can hold null. For example, string and double? give true,
            // and double gives false.
            if (!type.IsValueType)
            {
                return true; // ref-type
            }

            if (Nullable.GetUnderlyingType(type) != null)
            {
                return true; // Nullable<T>
            }

            return false; // value-type
        }

        /// <summary>
        /// The create rows context menu.
        /// </summary>
        /// <param name="propertyItem">
        /// The property item. 
        /// </param>
        /// <returns>
        /// The <see cref="ContextMenu"/>. 
        /// </returns>
        private static ContextMenu CreateRowsContextMenu(PropertyItem propertyItem)
        {
            // Insert and Delete are always present. The edit-selected and edit-by-group entries
            // are added, each after a separator, only for a DataGridPropertyItem whose matching
            // flag is set. The headers are fixed English text and are not localized.
            var rowsMenu = new ContextMenu();
            rowsMenu.Items.Add(new MenuItem { Command = DataGridCommands.InsertRows, Header = "Insert" });
            rowsMenu.Items.Add(new MenuItem { Command = DataGridCommands.DeleteRows, Header = "Delete" });
            var pi = propertyItem as DataGridPropertyItem;
            if (pi != null && pi.CanMultipleEdit)
            {
                rowsMenu.Items.Add(new Separator());
                rowsMenu.Items.Add(new MenuItem { Command = LocalDataGrid.MultipleEditCommand, Header = "Edit selected..." });
            }

            if (pi != null && pi.CanEditByGroup)
            {
                rowsMenu.Items.Add(new Separator());
                rowsMenu.Items.Add(new MenuItem { Command = LocalDataGrid.EditByGroupCommand, Header = "Edit by group..." });
            }

            return rowsMenu;
        }

        /// <summary>
        /// The create columns context menu.
        /// </summary>
        /// <param name="propertyItem">
        /// The property item. 
        /// </param>
        /// <returns>
        /// The <see cref="ContextMenu"/>. 
        /// </returns>
        private static ContextMenu CreateColumnsContextMenu(PropertyItem propertyItem)
        {
            // The column menu reuses the row insert and delete commands, and adds ascending,
            // descending and clear sort commands.
            var colsMenu = new ContextMenu
                              {
                                  Items =
                                      {
                                          new MenuItem
                                              {
                                                  Command =
                                                      DataGridCommands.InsertRows,
                                                  Header =
                                                      "Insert"
                                              }, 
                                          new MenuItem
                                              {
                                                  Command =
                                                      DataGridCommands.DeleteRows,
                                                  Header =
                                                      "Delete"
                                              }, 
                                          new MenuItem
                                              {
                                                  Command = DataGridCommands.SortAscending, 
                                                  Header =
                                                      "Sort ascending"
                                              }, 
                                          new MenuItem
                                              {
                                                  Command =
                                                      DataGridCommands.SortDescending, 
                                                  Header =
                                                      "Sort descending"
                                              }, 
                                          new MenuItem
                                              {
                                                  Command = DataGridCommands.ClearSort, 
                                                  Header = "Clear sort"
                                              }
                                      }
                              };
            return colsMenu;
        }

        /// <summary>
        /// The create nullable angle combo box.
        /// </summary>
        /// <param name="property">
        /// The property. 
        /// </param>
        /// <returns>
        /// The <see cref="FrameworkElement"/>. 
        /// </returns>
        private static FrameworkElement CreateNullableAngleComboBox(PropertyItem property)
        {
            var c = new ComboBox
                        {
                            IsEditable = property.IsEditable,
                            VerticalContentAlignment = VerticalAlignment.Center
                        };

            // The converter must be on the property before CreateBinding is called below, so the
            // selected-item binding converts between Angle and AngleViewModel. ListConverter
            // applies the same converter to each element of the source list. The items and the
            // selected value are then the same kind of object, which lets SelectedItem find its
            // match.
            property.Converter = AngleToViewModelConverter;
            var toViewModelConverter = new ListConverter<AngleViewModel>(AngleToViewModelConverter);

            // The ItemsSource is set only through the descriptor binding. CreateControl calls this
            // method only when the descriptor is present.
            if (property.ItemsSourceDescriptor != null)
            {
                c.SetBinding(
                    ItemsControl.ItemsSourceProperty, 
                    new Binding { Path = new PropertyPath(property.ItemsSourceDescriptor.Name), Converter = toViewModelConverter });
            }

            // Each AngleViewModel is shown by its Name. An editable box binds Text instead of
            // SelectedItem, so typed text goes to the source through the same converter.
            c.DisplayMemberPath = "Name";
            var dp = property.IsEditable
                         ? ComboBox.TextProperty
                         : Selector.SelectedItemProperty;
            c.SetBinding(dp, property.CreateBinding(UpdateSourceTrigger.Default, true));
            return c;
        }

        /// <summary>
        ///     Move focus to next control.
        /// </summary>
        /// <param name="current">The current control to traverse from.</param>
        /// <returns>True if succesful.</returns>
        private static bool FocusNext(UIElement current = null)
        {
            // With no argument, the element that currently has keyboard focus is used. The method
            // returns false when there is no such element or when WPF cannot move focus to a next
            // element in tab order.
            if (current == null)
            {
                current = Keyboard.FocusedElement as UIElement;
            }

            if (current == null)
            {
                return false;
            }

            var request = new TraversalRequest(FocusNavigationDirection.Next);
            return current.MoveFocus(request);
        }

        /// <summary>
        /// This parameterless overload serves ConceptTable: its two entries use the table's add and
        /// delete concept commands rather than the generic data grid commands.
        /// </summary>
        private static ContextMenu CreateRowsContextMenu()
        {
            var rowsMenu = new ContextMenu
                               {
                                   Items =
                                       {
                                           new MenuItem
                                               {
                                                   Command = ConceptTable.InsertConceptCommand,
                                                   Header = "Add"
                                               },
                                           new MenuItem
                                               {
                                                   Command = ConceptTable.DeleteConceptCommand,
                                                   Header = "Delete"
                                               }
                                       }
                               };

            return rowsMenu;
        }

        /// <summary>
        /// The create wpf data grid.
        /// </summary>
        /// <param name="property">
        /// The property. 
        /// </param>
        /// <param name="datagridItem">
        /// The tp. 
        /// </param>
        /// <returns>
        /// The <see cref="FrameworkElement"/>. 
        /// </returns>
        private FrameworkElement CreateWpfDataGrid(PropertyItem property, DataGridPropertyItem datagridItem)
        {
            // Columns are generated automatically only when the property defines none. Otherwise
            // each definition becomes a DataGridTextColumn bound by its PropertyName, so cells are
            // shown and edited as text.
            var dataGrid = new System.Windows.Controls.DataGrid
                           {
                               AutoGenerateColumns = property.Columns.Count == 0,
                               Background = Brushes.White,
                               HorizontalAlignment =
                                   property.FillTab ? HorizontalAlignment.Stretch : HorizontalAlignment.Left,
                               VerticalAlignment =
                                   property.FillTab ? VerticalAlignment.Stretch : VerticalAlignment.Top,
                               VerticalContentAlignment = VerticalAlignment.Stretch,
                           };

            foreach (var c in property.Columns)
            {
                // automatically set itemssource to allow item bound comboboxes
                if (c.PropertyName == string.Empty && property.ListItemItemsSource != null)
                {
                    c.ItemsSource = property.ListItemItemsSource;
                }

                var col = new DataGridTextColumn { Header = c.Header, Binding = new Binding(c.PropertyName) };
                dataGrid.Columns.Add(col);
            }

            dataGrid.SetBinding(
                ItemsControl.ItemsSourceProperty, property.CreateBinding(UpdateSourceTrigger.Default, true));

            return dataGrid;
        }

        /// <summary>
        /// The create local data grid.
        /// </summary>
        /// <param name="property">
        /// The property. 
        /// </param>
        /// <param name="tp">
        /// The tp. 
        /// </param>
        /// <returns>
        /// The <see cref="FrameworkElement"/>. 
        /// </returns>
        private FrameworkElement CreateLocalDataGrid(PropertyItem property, DataGridPropertyItem tp)
        {
            // The undo/redo service comes from the current workspace and is null when there is no
            // workspace service or no current workspace. Insert and auto-insert both follow
            // ListCanAdd, and delete follows ListCanRemove. Easy insertion is enabled for the
            // keyboard but not for the mouse.
            var dataGrid = new LocalDataGrid(this.DialogService, this.MessageBoxService, this.LocalizationService, this.WorkspaceService?.GetCurrentWorkspace()?.GetUndoRedoService())
                               {
                                   AutoGenerateColumns = property.Columns.Count == 0,
                                   AutoInsert = property.ListCanAdd,
                                   Background = Brushes.White,
                                   CanDelete = property.ListCanRemove,
                                   CanInsert = property.ListCanAdd,
                                   ColumnsContextMenu = CreateColumnsContextMenu(property),
                                   ControlFactory = this.dataGridControlFactory,
                                   CellDefinitionFactory = this.dataGridCellDefinitionFactory,
                                   IsEasyInsertByKeyboardEnabled = true,
                                   IsEasyInsertByMouseEnabled = false,
                                   HorizontalAlignment =
                                       property.FillTab ? HorizontalAlignment.Stretch : HorizontalAlignment.Left,
                                   InputDirection = property.InputDirection,
                                   RowHeaderWidth = GridLength.Auto,
                                   RowsContextMenu = CreateRowsContextMenu(property),
                                   VerticalAlignment =
                                       property.FillTab ? VerticalAlignment.Stretch : VerticalAlignment.Top,
                                   VerticalContentAlignment = VerticalAlignment.Stretch
                               };

            foreach (var c in property.Columns)
            {
                // automatically set itemssource to allow item bound comboboxes
                if (c.PropertyName == string.Empty && property.ListItemItemsSource != null)
                {
                    c.ItemsSource = property.ListItemItemsSource;
                }

                // Unlike the plain WPF grid, the column definitions are handed over whole, so
                // settings such as the item source assigned above reach the grid's cells.
                dataGrid.ColumnDefinitions.Add(c);
            }

            dataGrid.SetBinding(LocalDataGrid.ItemsSourceProperty, property.CreateBinding(UpdateSourceTrigger.Default, true));

            // update header bindings                    
            if (!string.IsNullOrWhiteSpace(tp.RowHeaderPath))
            {
                dataGrid.SetBinding(
                    LocalDataGrid.RowHeadersSourceProperty, new Binding(tp.RowHeaderPath) { Mode = BindingMode.OneWay });
            }

            if (!string.IsNullOrWhiteSpace(tp.ColumnHeaderPath))
            {
                dataGrid.SetBinding(
                    LocalDataGrid.ColumnHeadersSourceProperty, new Binding(tp.ColumnHeaderPath) { Mode = BindingMode.OneWay });
            }

            dataGrid.RowHeadersFormatString = tp.RowHeaderFormatString;
            dataGrid.ColumnHeadersFormatString = tp.ColumnHeaderFormatString;
            dataGrid.WrapItems = tp.WrapItems;
            return dataGrid;
        }

        /// <summary>
        /// The can go to reference.
        /// </summary>
        /// <param name="c">
        /// The c. 
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>. 
        /// </returns>
        private bool CanGoToReference(ComboBox c)
        {
            // Navigation needs a selected ReferenceViewModel that wraps a concept. An empty or
            // unset reference disables the go-to button through the command's can-execute check.
            var cvm = c.SelectedItem as ReferenceViewModel;
            return cvm != null && cvm.Concept != null;
        }

        /// <summary>
        /// The create concept.
        /// </summary>
        /// <param name="c">
        /// The c. 
        /// </param>
        /// <param name="rpi">
        /// The rpi. 
        /// </param>
        private void CreateConcept(ComboBox c, ReferencePropertyItem rpi)
        {
            // Without a reference item or a dialog service, nothing is created.
            if (rpi == null || this.DialogService == null)
            {
                return;
            }

            Concept parentConcept = null;
            // When the reference declares a valid parent, the property named by ParentReference is
            // read from the edited concept. If that value is a reference, it is unwrapped to the
            // parent concept. If any step yields null, the dialog gets a null parent.
            var validParentAttribute = rpi.GetAttribute<ValidParentAttribute>();
            if (validParentAttribute != null)
            {
                var dataContext = c.DataContext as Concept;
                if (dataContext != null)
                {
                    var property = rpi.GetDescriptor(validParentAttribute.ParentReference)?.GetValue(dataContext);
                    var propertyCast = property as GALDALOR.Commons.ModelCore.IReference;
                    if (propertyCast != null)
                    {
                        parentConcept = propertyCast.Value as Concept;
                    }
                }
            }

            var workspace = this.WorkspaceService.GetCurrentWorkspace();
            var createViewModel = this.DialogService.ShowDialog<CreateConceptViewModel>(vm => vm.Initialize(workspace, rpi.GetConceptType(), parentConcept), true);

            // Only a dialog result of Ok creates a value. Any other result leaves the property
            // unchanged.
            if (createViewModel.DialogResult == DialogResult.Ok)
            {
                // The new value is built through a constructor of the property's declared
                // reference type that takes the created concept. Activator throws if no such
                // constructor exists. The items binding is refreshed before the value is set, so
                // the new concept is already in the list when the selected-item binding looks for
                // it.
                var newReference = Activator.CreateInstance(rpi.Descriptor.PropertyType, new object[] { createViewModel.CreatedConcept });
                BindingExpression expr = c.GetBindingExpression(ItemsControl.ItemsSourceProperty);
                if (expr != null)
                {
                    expr.UpdateTarget();
                }

                rpi.SetValue(c.DataContext, newReference);
            }
        }

        private FrameworkElement CreateConceptSelector(ReferencePropertyItem rpi)
        {
            // The first column uses the default star width and holds the combo box. The two
            // auto-width columns hold the buttons, which keep their natural size while the combo
            // box stretches.
            var grid = new Grid { ColumnDefinitions = { new System.Windows.Controls.ColumnDefinition() } };
            grid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = GridLength.Auto });
            var comboBox = new ComboBox();

            // This is the REAL converter
            rpi.Converter = ReferenceToViewModelConverter;

            // but the binding must point to the viewmodels, before applying the converter
            var toViewModelConverter = new ListConverter<ReferenceViewModel>(rpi.Converter);

            // Without an items-source descriptor, the list comes from the reference item's own
            // AllConcepts property. With one, the named property is read from the DataContext.
            // Both lists pass through ListConverter, so they hold ReferenceViewModels of the same
            // kind that the SelectedItem binding produces through rpi.Converter.
            var itemsSourceBinding = rpi.ItemsSourceDescriptor == null
                                         ? new Binding("AllConcepts") { Source = rpi, Converter = toViewModelConverter }
                                         : new Binding(rpi.ItemsSourceDescriptor.Name) { Converter = toViewModelConverter };

            comboBox.SetBinding(ItemsControl.ItemsSourceProperty, itemsSourceBinding);
            // The selected item is bound through the reference item's own binding, which carries
            // the reference converter assigned above. The item template comes from the
            // ConceptSelectorTemplate application resource and is null when that resource is
            // missing.
            comboBox.SetBinding(Selector.SelectedItemProperty, rpi.CreateBinding(UpdateSourceTrigger.Default, true));
            comboBox.ItemTemplate =
                Application.Current.TryFindResource("ConceptSelectorTemplate") as DataTemplate;

            // A concept selector must be visible even if erroneous
            Validation.SetErrorTemplate(comboBox, null);

            // The go-to button's command uses CanGoToReference as its can-execute check. Its style
            // and localized tool tip are looked up when the control is created.
            var goToConceptButton = new Button
                                        {
                                            Command =
                                                new DelegateCommand(() => this.GoToReference(comboBox), () => this.CanGoToReference(comboBox)),
                                            Style =
                                                Application.Current.TryFindResource(
                                                    "NavigationWindowForwardButtonStyle") as Style,
                                            Margin = new Thickness(4, 0, 0, 0),
                                            ToolTip = this.GetLocalizedString(LocalizationKeys.GoToConcept)
                                        };

            // The add button always has its command enabled. CreateConcept itself returns early
            // when there is no reference item or no dialog service.
            var addNewConceptButton = new Button
                                          {
                                              Command = new DelegateCommand(() => this.CreateConcept(comboBox, rpi)),
                                              Style =
                                                  Application.Current.TryFindResource("CreateConceptButtonStyle") as
                                                  Style,
                                              Margin = new Thickness(4, 0, 0, 0),
                                              ToolTip = this.GetLocalizedString(LocalizationKeys.AddNewConcept)
                                          };

            // The combo box stays in column 0 by default. The two buttons are placed in the
            // auto-width columns 1 and 2.
            Grid.SetColumn(goToConceptButton, 1);
            grid.Children.Add(comboBox);
            grid.Children.Add(goToConceptButton);
            Grid.SetColumn(addNewConceptButton, 2);
            grid.Children.Add(addNewConceptButton);

            return grid;
        }

        /// <summary>
        /// The create wpf concept table.
        /// </summary>
        /// <param name="propertyItem">
        /// The property item. 
        /// </param>
        /// <returns>
        /// The <see cref="FrameworkElement"/>. 
        /// </returns>
        private FrameworkElement CreateWpfConceptTable(ConceptTablePropertyItem propertyItem)
        {
            // This builds the same text-column grid as CreateWpfDataGrid, but from a concept table
            // item, and without the header or wrap settings.
            var dataGrid = new System.Windows.Controls.DataGrid
                           {
                               AutoGenerateColumns = propertyItem.Columns.Count == 0,
                               Background = Brushes.White,
                               HorizontalAlignment =
                                   propertyItem.FillTab
                                       ? HorizontalAlignment.Stretch
                                       : HorizontalAlignment.Left,
                               VerticalAlignment =
                                   propertyItem.FillTab ? VerticalAlignment.Stretch : VerticalAlignment.Top,
                               VerticalContentAlignment = VerticalAlignment.Stretch,
                           };

            foreach (var c in propertyItem.Columns)
            {
                // automatically set itemssource to allow item bound comboboxes
                if (c.PropertyName == string.Empty && propertyItem.ListItemItemsSource != null)
                {
                    c.ItemsSource = propertyItem.ListItemItemsSource;
                }

                var col = new DataGridTextColumn { Header = c.Header, Binding = new Binding(c.PropertyName) };
                dataGrid.Columns.Add(col);
            }

            dataGrid.SetBinding(
                ItemsControl.ItemsSourceProperty, propertyItem.CreateBinding(UpdateSourceTrigger.Default, true));

            // These lines assign the same background and alignment values again that the
            // initializer already set, so the result is unchanged.
            dataGrid.Background = Brushes.White;
            dataGrid.VerticalAlignment =
                propertyItem.FillTab ? VerticalAlignment.Stretch : VerticalAlignment.Top;
            dataGrid.VerticalContentAlignment = VerticalAlignment.Stretch;
            dataGrid.HorizontalAlignment =
                propertyItem.FillTab
                    ? HorizontalAlignment.Stretch
                    : HorizontalAlignment.Left;
            return dataGrid;
        }

        /// <summary>
        /// The create concept table.
        /// </summary>
        /// <param name="propertyItem">
        /// The property item. 
        /// </param>
        /// <returns>
        /// The <see cref="FrameworkElement"/>. 
        /// </returns>
        private FrameworkElement CreateConceptTable(ConceptTablePropertyItem propertyItem)
        {
            // The concept table has no column context menu. Its rows menu offers concept add and
            // delete, and it gets the workspace service directly, along with the shared control
            // and cell definition factories.
            var dataGrid = new ConceptTable
                           {
                               AutoGenerateColumns = propertyItem.Columns.Count == 0,
                               AutoInsert = propertyItem.ListCanAdd,
                               Background = Brushes.White,
                               CanDelete = propertyItem.ListCanRemove,
                               CanInsert = propertyItem.ListCanAdd,
                               ColumnsContextMenu = null,
                               ControlFactory = this.dataGridControlFactory,
                               CellDefinitionFactory = this.dataGridCellDefinitionFactory,
                               IsEasyInsertByKeyboardEnabled = true,
                               IsEasyInsertByMouseEnabled = false,
                               HorizontalAlignment =
                                   propertyItem.FillTab
                                       ? HorizontalAlignment.Stretch
                                       : HorizontalAlignment.Left,
                               InputDirection = propertyItem.InputDirection,
                               RowHeaderWidth = GridLength.Auto,
                               RowsContextMenu = CreateRowsContextMenu(),
                               VerticalAlignment =
                                   propertyItem.FillTab ? VerticalAlignment.Stretch : VerticalAlignment.Top,
                               VerticalContentAlignment = VerticalAlignment.Stretch,
                               WorkspaceService = this.WorkspaceService
                           };

            foreach (var c in propertyItem.Columns)
            {
                // automatically set itemssource to allow item bound comboboxes
                if (c.PropertyName == string.Empty && propertyItem.ListItemItemsSource != null)
                {
                    c.ItemsSource = propertyItem.ListItemItemsSource;
                }

                dataGrid.ColumnDefinitions.Add(c);
            }

            dataGrid.SetBinding(
                LocalDataGrid.ItemsSourceProperty, propertyItem.CreateBinding(UpdateSourceTrigger.Default, true));

            // The control factory and layout values are assigned again with the same values as in
            // the initializer.
            dataGrid.ControlFactory = this.dataGridControlFactory;

            dataGrid.Background = Brushes.White;
            dataGrid.VerticalAlignment =
                propertyItem.FillTab ? VerticalAlignment.Stretch : VerticalAlignment.Top;
            dataGrid.VerticalContentAlignment = VerticalAlignment.Stretch;
            dataGrid.HorizontalAlignment =
                propertyItem.FillTab
                    ? HorizontalAlignment.Stretch
                    : HorizontalAlignment.Left;
            return dataGrid;
        }

        /// <summary>
        /// The go to reference.
        /// </summary>
        /// <param name="c">
        /// The c. 
        /// </param>
        private void GoToReference(ComboBox c)
        {
            // The concept is selected in the workspace with this factory as the sender. Nothing
            // happens when there is no workspace service or no concept is selected.
            if (this.CanGoToReference(c))
            {
                var cvm = c.SelectedItem as ReferenceViewModel;

                if (cvm != null && cvm.Concept != null)
                {
                    this.WorkspaceService?.SetSelectedConcepts(this, new[] { cvm.Concept });
                }
            }
        }

        /// <summary>
        /// The handle workspace changed.
        /// </summary>
        /// <param name="message">
        /// The message. 
        /// </param>
        private void HandleWorkspaceChanged(WorkspaceChangedMessage message)
        {
            // Only opening a workspace updates the formatter. The workspace must be a
            // WorkspaceBase for its number settings to be read.
            if (message.Action != WorkspaceChangeAction.Open)
            {
                return;
            }

            var settings = message.Workspace as WorkspaceBase;
            if (settings != null)
            {
                // A new formatter replaces the old one on the single quantity converter. Every
                // quantity control built by this factory then formats with it from its next
                // conversion on.
                this.quantityConverter.DoubleFormatter = new DoubleFormatter(
                    settings.ShowScientificNotationGreaterThanOrEqualTo,
                    settings.ShowScientificNotationLessThan,
                    settings.NumberOfDigits);
            }
        }

        /// <summary>
        /// The handle number format changed.
        /// </summary>
        /// <param name="message">
        /// The message. 
        /// </param>
        private void HandleNumberFormatChanged(NumberFormatChangedMessage message)
        {
            // Number format messages apply directly, whether or not a workspace was opened, and
            // the latest message or workspace open wins.
            this.quantityConverter.DoubleFormatter = new DoubleFormatter(
                message.ShowScientificNotationGreaterThanOrEqualTo,
                message.ShowScientificNotationLessThan,
                message.NumberOfDigits);
        }

        /// <summary>
        /// The handle point selected.
        /// </summary>
        /// <param name="evt">
        /// The evt. 
        /// </param>
        private void HandlePointSelected(PointSelected evt)
        {
            // The pick goes to the last-focused control. A text box receives text; a Position3D
            // property gets the position formatted with the current culture, and any other
            // property gets the pick's tag, or empty text when the tag is null.
            var tb = this.focusedControl as TextBox;
            if (tb != null)
            {
                // If the focusedPropertyItem binding source expects a Position3D,
                // the position is written using its own formatting with the current culture.
                if (this.focusedPropertyItem.ActualPropertyType == typeof(Position3D))
                {
                    tb.Text = evt.Position.ToString(null, CultureInfo.CurrentCulture);
                }
                else
                {
                    // Use tag of pointselected point
                    tb.Text = evt.Tag?.ToString() ?? string.Empty;
                }

                // The text is pushed to the source at once rather than waiting for the binding's
                // trigger. Focus then moves to the next control, so repeated picks fill successive
                // fields.
                tb.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
                FocusNext(tb);
            }

            // For a custom data grid, a Position3D cell is given the position itself, to be
            // converted to the property value, and any other cell gets the tag. The grid then
            // moves to its next cell.
            var dg = this.focusedControl as CustomDataGrid;
            if (dg != null)
            {
                var cell = dg.CurrentCell;
                if (dg.Operator.GetPropertyType(cell) == typeof(Position3D))
                {
                    // The display value (here the position) is sent, to be transformed to the property value.
                    dg.TrySetCellValue(cell, evt.Position);
                }
                else
                {
                    // Use tag of pointselected point
                    dg.TrySetCellValue(cell, evt.Tag);
                }

                dg.MoveNext();
            }
        }

        /// <summary>
        /// The handle part selected.
        /// </summary>
        /// <param name="evt">
        /// The evt. 
        /// </param>
        private void HandlePartSelected(PartSelected evt)
        {
            // A null part list is treated as empty. In a text box, the parts are joined with
            // commas: {3, 7, 12} becomes "3, 7, 12", and an empty list becomes "".
            var parts = evt.SelectedParts ?? new int[] { };
            var tb = this.focusedControl as TextBox;
            if (tb != null)
            {
                tb.Text = string.Join(", ", parts);
                tb.GetBindingExpression(TextBox.TextProperty)?.UpdateSource();
                FocusNext(tb);
            }

            var dg = this.focusedControl as CustomDataGrid;
            if (dg != null)
            {
                var cell = dg.CurrentCell;
                // An int cell takes the first part, or 0 when the list is empty, because
                // FirstOrDefault on an int array returns 0.
                if (dg.Operator.GetPropertyType(cell) == typeof(int))
                {
                    dg.TrySetCellValue(cell, parts.FirstOrDefault());
                }
                else
                {
                    // Other cell types receive a joined string when there are several parts. For
                    // one part, they receive that int; for none, they receive 0. For example, {4,
                    // 9} gives "4, 9" and {4} gives 4.
                    if (parts.Length > 1)
                    {
                        dg.TrySetCellValue(cell, string.Join(", ", parts));
                    }
                    else
                    {
                        dg.TrySetCellValue(cell, parts.FirstOrDefault());
                    }
                }

                dg.MoveNext();
            }
        }
    }
}
