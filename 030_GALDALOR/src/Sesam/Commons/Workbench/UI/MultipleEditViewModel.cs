/*
 * Dialog view model that sets one property to a single value on many objects at once. Before
 * showing the dialog, the caller fills ItemType, Columns and InstancesToEdit, then calls
 * Initialize. When the user picks a column, a new scratch instance of ItemType is created, and an
 * edit control matching the property's type is bound to that instance. Validation errors on the
 * scratch instance are reported through IDataErrorInfo, and those errors enable or disable Save.
 * Save copies the scratch value onto every instance inside a model transaction, a rendering
 * suspension and an undo scope, then requests one redraw.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using PropertyTools.Wpf;
using System.Windows.Interactivity;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows.Media;
using QuantityTypes;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.PresentationCore;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    /// <summary>
    /// DialogViewModelBase used for viewing and modifying properties of multiple objects
    /// </summary>
    public class MultipleEditViewModel : DialogViewModel, IDataErrorInfo
    {
        #region enums

        private enum LocalizationKeys
        {
            MultipleEditInfoLabel,
            EditByGroupInfoLabel,
            Save,
            SaveAndClose,
            SelectColumnHeader,
            SetValueHeader,
            MultipleEditTitle,
            EditByGroupTitle
        }
        #endregion

        /// <summary>
        /// One converter instance is shared by every quantity column whose edit control is built
        /// here.
        /// </summary>
        private readonly QuantityConverter quantityConverter;
        private readonly IWorkspaceService workspaceService;
        private readonly IRenderingService renderingService;
        private readonly IChangeNotificationService changeNotificationService;

        private LocalColumnDefinition selectedColumn;

        /// <summary>
        /// Save returns nothing, so it records its outcome here for SaveAndClose to read.
        /// </summary>
        private bool saveSucceeded;

        #region Constructors / Destructor

        /// <summary>
        /// Initialises a new instance of MultipleEditViewModel.
        /// </summary>
        /// <param name="localizationService">The localization service.</param>
        /// <param name="presentationPreferences">The presentation preferences.</param>
        /// <param name="workspaceService">The workspace service.</param>
        /// <param name="includeCancelCommand">False, if dialog should be initialized without cancel command.</param>
        public MultipleEditViewModel(ILocalizationService localizationService,
                                     IPresentationPreferences presentationPreferences,
                                     IWorkspaceService workspaceService,
                                     IRenderingService renderingService,
                                     IChangeNotificationService changeNotificationService,
                                     bool includeCancelCommand = true)
            : base(localizationService, presentationPreferences, includeCancelCommand)
        {
            this.quantityConverter = new QuantityConverter();
            this.workspaceService = workspaceService;
            this.renderingService = renderingService;
            this.changeNotificationService = changeNotificationService;
            // Stays EditBySelected until Initialize is called with another type.
            MultipleEditType = MultipleEditType.EditBySelected;

            Width = 400;
            MinWidth = 300;
            MinHeight = 200;
            SizeToContent = SizeToContent.Height;

            // Clears the command list, so that the dialog holds only the three commands added
            // below, in this order: Save and Close, Save, Cancel.
            DialogCommands.Clear();
            string saveAndClose = this.GetLocalizedString(LocalizationKeys.SaveAndClose);
            AddDialogCommand(LocalizationKeys.SaveAndClose, new DialogCommand(saveAndClose, SaveAndClose, CanSaveAndClose, true, false)
            );

            AddDialogCommand(LocalizationKeys.Save, Save, CanSave);

            AddCancelCommand(Cancel, CanCancel);
        }

        #endregion

        #region Properties        
        
        /// <summary>
        /// The columns of the MultipleEditView DataGrid.
        /// </summary>
        public ObservableCollection<LocalColumnDefinition> Columns { get; set; }

        /// <summary>
        /// Gets or sets the type of the item.
        /// </summary>
        /// <value>
        /// The type of the item.
        /// </value>
        public Type ItemType { get; set; }

        public GALDALOR.Sesam.Commons.Workbench.UI.MultipleEditType MultipleEditType { get; set; }
        public string Group { get; set; }
        #endregion

        #region Public Properties for View

        /// <summary>
        /// Gets error of view
        /// </summary>
        public string Error
        {
            // Forwards to the indexer for "EditControl". A null result becomes an empty string,
            // which CanSave treats as "no error".
            get { return ((IDataErrorInfo)this)["EditControl"] ?? string.Empty; }
        }

        /// <summary>
        /// Gets or sets the selected ColumnDefinition from the list of ColumnDefinitions
        /// </summary>
        public LocalColumnDefinition SelectedColumn
        {
            get { return this.selectedColumn; }
            set
            {
                // SetValue returns true only when the value changed, so picking the same column
                // again keeps the current control and its typed value.
                if (SetValue(ref this.selectedColumn, value, "SelectedColumn"))
                {
                    // A fresh instance is made on every column change, so any value typed for the
                    // previous column is dropped. ItemType must be set and must have a public
                    // parameterless constructor.
                    this.DummyInstance = Activator.CreateInstance(this.ItemType);

                    var propertyPath = this.selectedColumn.PropertyName;

                    var control = CreateEditControl(selectedColumn, propertyPath);
                    // The control edits the scratch object and not the real instances, which stay
                    // untouched until Save.
                    control.DataContext = DummyInstance;
                    this.EditControl = control;

                    // EditControl has a private setter that raises no notification, so the change
                    // is announced here by hand.
                    RaisePropertyChanged(@"EditControl");
                }
            }
        }

        /// <summary>
        /// Gets or sets the edit control for the selected ColumnDefinition
        /// </summary>
        public FrameworkElement EditControl { get; private set; }

        /// <summary>
        /// Gets or sets the dummy instance of the type used to create edit control
        /// </summary>
        public object DummyInstance { get; set; }

        /// <summary>
        /// Gets or sets the instanced to edit
        /// </summary>
        public IEnumerable<object> InstancesToEdit { get; set; }

        /// <summary>
        /// Gets the localized header string that should be displayed over the column selector.
        /// </summary>
        public string SelectColumnHeader
        {
            get { return this.GetLocalizedString(LocalizationKeys.SelectColumnHeader); }
        }

        public string InfoLabel
        {
            get
            {
                switch (MultipleEditType)
                {
                    case MultipleEditType.EditBySelected:
                        // Counts InstancesToEdit on every read, so that sequence must be set
                        // before the label is shown.
                        return this.FormatLocalizedString(LocalizationKeys.MultipleEditInfoLabel, InstancesToEdit.Count());
                    case MultipleEditType.EditByGroup:
                        return this.FormatLocalizedString(LocalizationKeys.EditByGroupInfoLabel, InstancesToEdit.Count(), Group);
                }
                
                // For any other edit type, no label is shown.
                return null;
            }
        }

        public string SetValueHeader
        {
            get { return this.GetLocalizedString(LocalizationKeys.SetValueHeader); }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Only the "EditControl" key is answered. It returns the first error message for the
        /// selected property when the scratch object is a ValidatableObject. Every other case
        /// returns null, meaning no error.
        /// </summary>
        string IDataErrorInfo.this[string name]
        {
            get
            {
                if (name == @"EditControl")
                {
                    var v = DummyInstance as ValidatableObject;
                    if (v != null && this.SelectedColumn != null)
                        return v.GetFirstErrorMessage(SelectedColumn.PropertyName);
                }

                return null;
            }
        }

        /// <summary>
        /// Sets the title for the two known edit types. Any other type leaves the title unchanged.
        /// </summary>
        public void Initialize(MultipleEditType multipleEditType, string group)
        {
            MultipleEditType = multipleEditType;
            Group = group;
            if (MultipleEditType == MultipleEditType.EditBySelected)
            {
                Title = this.GetLocalizedString(LocalizationKeys.MultipleEditTitle);
            }
            
            if (MultipleEditType == MultipleEditType.EditByGroup)
            {
                Title = this.FormatLocalizedString(LocalizationKeys.EditByGroupTitle, Group);
            }
        }

        #endregion Public methods

        #region Private Methods

        /// <summary>
        /// Creates a check box edit control for the specified ColumnDefinition.
        /// </summary>
        /// <param name="propertyDefinition">The ColumnDefinition.</param>
        /// <param name="bindingPath">The binding path.</param>
        /// <returns>The check box edit control.</returns>
        private static FrameworkElement CreateCheckBoxControl(PropertyDefinition propertyDefinition, string bindingPath)
        {
            var checkBox = new CheckBox
            {
                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Left
            };
            // A check box binds directly to IsChecked, without a converter or string format.
            checkBox.SetBinding(ToggleButton.IsCheckedProperty, new Binding(bindingPath));
            return checkBox;
        }

        private static FrameworkElement CreateTextBox(PropertyDefinition propertyDefinition, string bindingPath)
        {
            var textBox = new TextBox
            {
                HorizontalAlignment = HorizontalAlignment.Stretch, 
                HorizontalContentAlignment = HorizontalAlignment.Left,
                MaxLength = propertyDefinition.MaxLength,
                BorderThickness = new Thickness(1d),
                Margin = new Thickness(1d, 1d, 0d, 0d)
            };

            // Converter, culture, parameter and format come from the column definition. For
            // quantity columns, that includes the converter set in CreateEditControl.
            var binding = new Binding(bindingPath)
            {
                Converter = propertyDefinition.Converter,
                ConverterCulture = propertyDefinition.ConverterCulture,
                ConverterParameter = propertyDefinition.ConverterParameter,
                StringFormat = propertyDefinition.FormatString,
            };

            textBox.SetBinding(TextBox.TextProperty, binding);

            Interaction.GetBehaviors(textBox).Add(new TextBoxEnterBehavior());

            return textBox;
        }

        /// <summary>
        /// Creates the edit control for the specified ColumnDefinition.
        /// </summary>
        /// <param name="propertyDefinition">The ColumnDefinition.</param>
        /// <param name="bindingPath">The binding path.</param>
        /// <returns>The edit control for the specified ColumnDefinition.</returns>
        private FrameworkElement CreateEditControl(LocalColumnDefinition propertyDefinition, string bindingPath)
        {
            // The checks run in this order: a bool always gets a check box, even when the column
            // has an items source. Any other type gets a combo box when an items source is
            // defined, and otherwise a text box.
            var type = propertyDefinition.PropertyType;

            if (type.Is(typeof(bool)))
            {
                return CreateCheckBoxControl(propertyDefinition, bindingPath);
            }

            if (type.Is(typeof(IQuantity)))
            {
                // This writes into the column definition itself, so the converter stays on that
                // column after this call.
                propertyDefinition.Converter = this.quantityConverter;
            }

            if (propertyDefinition.ItemsSourceProperty != null || propertyDefinition.ItemsSource != null)
            {
                return CreateComboBox(propertyDefinition, bindingPath);
            }
            else
            {
                return CreateTextBox(propertyDefinition, bindingPath);
            }
        }

        private FrameworkElement CreateComboBox(LocalColumnDefinition propertyDefinition, string bindingPath)
        {
            var comboBox = new ComboBox
            {
                IsEditable = propertyDefinition.IsEditable,
                Focusable = false,
                Margin = new Thickness(0d, 0d, -1d, -1d),
            };

            // A fixed ItemsSource takes precedence over ItemsSourceProperty when both are set.
            if (propertyDefinition.ItemsSource != null)
            {
                comboBox.ItemsSource = propertyDefinition.ItemsSource;
            } 
            else if (propertyDefinition.ItemsSourceProperty != null)
            {
                // The choices are read by reflection from the first instance only, so
                // InstancesToEdit must not be empty here. If the property is not found, the combo
                // box gets no items.
                var first = this.InstancesToEdit.First();
                var itemsSourcePropertyInfo = first.GetType()
                    .GetProperty(propertyDefinition.ItemsSourceProperty);

                comboBox.ItemsSource = itemsSourcePropertyInfo?.GetValue(first, null) as IEnumerable;
            }

            var binding = new Binding(bindingPath)
            {
                NotifyOnSourceUpdated = true
            };

            // An editable combo box binds its typed Text. A non-editable one binds SelectedValue.
            comboBox.SetBinding(propertyDefinition.IsEditable ? ComboBox.TextProperty : Selector.SelectedValueProperty, binding);

            return comboBox;
        }
        #endregion

        #region SaveAndClose Command

        /// <summary>
        /// Raising Error first refreshes the view's error display whenever the command state is
        /// queried. Save is allowed only when there is no error.
        /// </summary>
        private bool CanSave()
        {
            RaisePropertyChanged(@"Error");
            return string.IsNullOrEmpty(Error);
        }

        /// <summary>
        /// Copies the scratch instance's property value onto every instance as one undoable change.
        /// Any exception is reported to the user, and the dialog stays open on Save and Close.
        /// </summary>
        private void Save()
        {
            // Reset first, so a failure leaves the flag false for SaveAndClose.
            this.saveSucceeded = false;
            try
            {
                var propertyName = SelectedColumn.PropertyName;
                var property = DummyInstance.GetType().GetProperty(propertyName);
                // The value is read once from the scratch object. It is null if that type has no
                // such property.
                var setValue = property?.GetValue(DummyInstance, null);
                IUndoRedoService undoRedoService = workspaceService.GetCurrentWorkspace().GetUndoRedoService();
                // The undo scope is completed inside the rendering suspension and the model
                // transaction, and the transaction is completed after it. An exception skips both
                // Complete calls.
                using (var transaction = new ModelTransaction(undoRedoService, (IChangeNotificationServiceControl)changeNotificationService, renderingService, null))
                {
                    using (new RenderingSuspensionScope(renderingService))
                    {
                        using (var scope = new UndoTransactionScope(undoRedoService))
                        {
                            foreach (var instance in InstancesToEdit)
                            {
                                // The property is looked up on each instance's own runtime type.
                                // Instances that lack it are skipped without an error.
                                instance.GetType().GetProperty(propertyName)?.SetValue(instance, setValue);
                            }
                            scope.Complete();
                        }
                        transaction.Complete();
                    }
                }
                // Only the first instance that has a renderable Concept ancestor is used, so one
                // render request covers the whole edit.
                var renderable = InstancesToEdit.OfType<WorkspaceObject>().Select(x => x.GetAncestor<IRenderable>()).OfType<Concept>().FirstOrDefault();
                if (renderable != null)
                {
                    renderingService.RequestRendering(new RenderRequestMessage(renderable).WithPreviousSelectionReserved());
                }
                this.saveSucceeded = true;
            }
            catch (Exception ex)
            {
                // Shows the exception text in a WPF message box titled with the dialog title, then
                // returns with saveSucceeded still false.
                MessageBox.Show(ex.Message, Title, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private bool CanSaveAndClose()
        {
            return CanSave();
        }

        /// <summary>
        /// Uses the same enabling rule as Save, through CanSaveAndClose.
        /// </summary>
        private void SaveAndClose()
        {
            // Submit runs only if Save succeeded.
            Save();
            if (this.saveSucceeded)
            {
                Submit();
            }
        }
        #endregion
    }
}
