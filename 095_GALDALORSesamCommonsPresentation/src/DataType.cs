namespace GALDALOR.Sesam.Commons.PresentationCore
{
    using System.Collections.ObjectModel;
    using System.Linq.Expressions;
    using System.Windows.Input;
    using System.Windows.Media;

    using ApplicationCore;

    using GALDALOR.Commons.ModelCore;
 using System;
    /// <summary>
    /// Container class for defining and configuring hierarchical toolbar items for a <see cref="ToolBarViewModel"/> instance.
    /// </summary>
    public class ToolBarViewModel
    {
        /// <summary>
        /// Any object can serve as the icon provider; only its runtime type's assembly is used, to
        /// find icon resources. When it is null, icons come from this library's assembly.
        /// </summary>
        private readonly object iconProvider;
        /// <summary>
        /// May be null. Localized texts then come out null, even when a key is passed.
        /// </summary>
        private readonly ILocalizable stringProvider;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToolBarViewModel"/> class.
        /// </summary>
        /// <param name="stringProvider">
        /// The <see cref="ILocalizable"/> instance.
        /// </param>
        /// <param name="iconProvider">
        /// The icon provider instance.
        /// </param>
        public ToolBarViewModel(ILocalizable stringProvider, object iconProvider)
        {
            this.stringProvider = stringProvider;
            this.iconProvider = iconProvider;
            // Created once and never replaced (private setter), so views bound to Items keep
            // working; Clear empties it in place.
            this.Items = new ObservableCollection<ToolBarItemViewModel>();
        }

        /// <summary>
        /// Gets the collection of menu items for this toolbar.
        /// </summary>
        public ObservableCollection<ToolBarItemViewModel> Items { get; private set; }

        /// <summary>
        /// Adds a command that is bound to the given instance, via a delegate which is expected to look a certain way. 
        /// </summary>
        /// <param name="icon">The icon. Optional.</param> 
        /// <param name="execute">The executing delegate. Required</param>
        /// <param name="canExecute">The delegate determining whether the command is executable. Optional</param>
        /// <param name="key">The hot key that activates the command. Optional, by default none.</param>
        /// <param name="modifierKeys">Modifier keys (ctrl, alt,...) to be combined with <see cref="key"/>. Optional, by default none.</param>
        /// <param name="text">The text shown in the command. Optional</param>
        /// <param name="description">The text shown as tool tip. Optional</param>
        /// <param name="localized">Specifies if string keys should be localized.</param>
        /// <param name="automationId">Automation ID. Optional</param>
        /// <returns>
        /// A <see cref="ToolBarButtonViewModel"/> that implements this command.
        /// </returns>
        public ToolBarButtonViewModel AddButton(object icon, Action execute, Func<bool> canExecute = null, Key key = Key.None, ModifierKeys modifierKeys = ModifierKeys.None, object text = null, object description = null, bool localized = true, object automationId = null)
        {
            // Without an execute delegate the button gets no command. WPF's KeyGesture rejects a
            // letter or digit key unless Ctrl, Alt or Windows is held, so such a hot key throws
            // here. The default Key.None with no modifiers is accepted.
            var result = new ToolBarButtonViewModel
            {
                Text = this.GetString(text, localized),
                Description = this.GetString(description, localized),
                Icon = this.GetIcon(icon),
                Command = execute != null ? new DelegateCommand(execute, canExecute) : null,
                InputGesture = new KeyGesture(key, modifierKeys),
                AutomationId = MenuItemViewModel.CreateAutomationId(localized, text ?? description, icon, automationId)
            };

            // Items appear in the order the Add calls are made, so call order is display order.
            this.Items.Add(result);

            return result;
        }

        /// <summary>
        /// Adds a command that is using a generic <see cref="ICommand"/> given as argument.
        /// </summary>
        /// <param name="icon">The icon. Optional.</param> 
        /// <param name="command">Generic command that should be used.</param>
        /// <param name="key">The hot key that activates the command. Optional, by default none.</param>
        /// <param name="modifierKeys">Modifier keys (ctrl, alt,...) to be combined with <see cref="key"/>. Optional, by default none.</param>
        /// <param name="text">The text shown in the command. Optional</param>
        /// <param name="description">The text shown as tool tip. Optional</param>
        /// <param name="localized">Specifies if string keys should be localized.</param>
        /// <param name="automationId">Automation ID. Optional</param>
        /// <returns>
        /// A <see cref="ToolBarButtonViewModel"/> that implements this command.
        /// </returns>
        public ToolBarButtonViewModel AddButton(object icon, ICommand command, Key key = Key.None, ModifierKeys modifierKeys = ModifierKeys.None, object text = null, object description = null, bool localized = true, object automationId = null)
        {
            // The command is stored exactly as passed; a null command gives a button with no
            // action.
            var result = new ToolBarButtonViewModel
            {
                Text = this.GetString(text, localized),
                Description = this.GetString(description, localized),
                Icon = this.GetIcon(icon),
                Command = command,
                InputGesture = new KeyGesture(key, modifierKeys),
                AutomationId = MenuItemViewModel.CreateAutomationId(localized, text ?? description, icon, automationId)
            };

            this.Items.Add(result);

            return result;
        }

        /// <summary>
        /// Adds a command that is bound to the given instance, via a delegate which is expected to look a certain way. 
        /// </summary>
        /// <param name="icon">
        /// The icon to be shown over the button.
        /// </param> 
        /// <param name="commandParameter">
        /// The command parameter.
        /// </param>
        /// <param name="execute">The executing delegate. Required</param>
        /// <param name="canExecute">The delegate determining whether the command is executable. Optional</param>
        /// <param name="key">The hot key that activates the command. Optional, by default none.</param>
        /// <param name="modifierKeys">Modifier keys (ctrl, alt,...) to be combined with <see cref="key"/>. Optional, by default none.</param>
        /// <param name="text">The text shown in the command. Optional</param>
        /// <param name="description">The text shown as tool tip. Optional</param>
        /// <param name="automationId">Automation ID. Optional</param>
        /// <param name="iconPath">Icon path. Optional</param>
        /// <param name="localized">Specifies if string keys should be localized.</param>
        /// <typeparam name="T">
        /// Parameter type.
        /// </typeparam>
        /// <returns>
        /// A <see cref="ToolBarButtonViewModel"/> that implements this command.
        /// </returns>
        public ToolBarButtonViewModel AddButton<T>(object icon, T commandParameter, Action<T> execute, Func<T, bool> canExecute = null, Key key = Key.None, ModifierKeys modifierKeys = ModifierKeys.None, object text = null, object description = null, string automationId = null, string iconPath = null, bool localized = true)
        {
            // An iconPath, when given, takes precedence over icon (see GetIcon).
            var result = new ToolBarButtonViewModel
            {
                Text = this.GetString(text, localized),
                Description = this.GetString(description, localized),
                Icon = this.GetIcon(icon, iconPath),
                Command = execute != null ? new DelegateCommand<T>(execute, canExecute) : null,
                CommandParameter = commandParameter,
                InputGesture = new KeyGesture(key, modifierKeys),
                AutomationId = MenuItemViewModel.CreateAutomationId(localized, text ?? description, icon, automationId)
            };

            this.Items.Add(result);

            return result;
        }

        /// <summary>
        /// Add button that should be part as a group where only one radio button is selected at the time.
        /// </summary>
        /// <param name="icon">
        /// The icon to be shown over the button.
        /// </param> 
        /// <param name="instance">The instance having the expression.</param>
        /// <param name="memberAccessExpression">The expression of form 'it => di.BoundProperty'.</param>
        /// <param name="checkedValue">The checked value to be set if the radio button is pressed.</param>
        /// <param name="key">The hot key that activates the command. Optional, by default none.</param>
        /// <param name="modifierKeys">Modifier keys (ctrl, alt,...) to be combined with <see cref="key"/>. Optional, by default none.</param>
        /// <param name="text">The text shown in the command. Optional</param>
        /// <param name="description">The text shown as tool tip. Optional</param>
        /// <param name="iconPath">
        /// The icon Path.
        /// </param>
        /// <param name="automationId">Automation ID. Optional</param>
        /// <param name="localized">Specifies if string keys should be localized.</param>
        /// <typeparam name="T1">
        /// Type of the view model instance.
        /// </typeparam>
        /// <typeparam name="T2">
        /// Type of the model instance.
        /// </typeparam>
        /// <returns>
        /// A <see cref="ToolBarRadioButtonViewModel"/> that corresponds to the created command.
        /// </returns>
        public ToolBarRadioButtonViewModel AddRadioButton<T1, T2>(object icon, T1 instance, Expression<Func<T1, T2>> memberAccessExpression, T2 checkedValue, string groupName, Key key = Key.None, ModifierKeys modifierKeys = ModifierKeys.None, object text = null, object description = null, string iconPath = null, object automationId = null, bool localized = true)
        {
            // The button is bound by path: DataContext is the instance and IsCheckedPath is the
            // member name taken from the expression. A button counts as checked when that member
            // equals CheckedValue. Only one button per GroupName is checked at a time.
            var result = new ToolBarRadioButtonViewModel
            {
                Text = this.GetString(text, localized),
                Description = this.GetString(description, localized),
                Icon = this.GetIcon(icon, iconPath),
                DataContext = instance,
                IsCheckedPath = ExpressionUtilities.GetName(memberAccessExpression),
                CheckedValue = checkedValue,
                GroupName = groupName,
                InputGesture = new KeyGesture(key, modifierKeys),
                AutomationId = MenuItemViewModel.CreateAutomationId(localized, text ?? description, icon, automationId)
            };

            this.Items.Add(result);

            return result;
        }

        /// <summary>
        /// Adds a separator to this toolbar.
        /// </summary>
        /// <returns>
        /// A <see cref="ToolBarSeparatorViewModel"/> that was created.
        /// </returns>
        public ToolBarSeparatorViewModel AddSeparator()
        {
            var result = new ToolBarSeparatorViewModel();

            this.Items.Add(result);

            return result;
        }

        /// <summary>
        /// Add toggle button that allows the user to turn something on or off,.
        /// </summary>
        /// <returns>
        /// A <see cref="ToolBarToggleButtonViewModel"/> containing the result of the command.
        /// </returns>
        /// <param name="icon">
        /// The icon to be shown over the button.
        /// </param> 
        /// <param name="instance">The instance having the expression.</param>
        /// <param name="memberAccessExpression">The expression of form 'it => di.BoundProperty'.</param>
        /// <param name="key">The hot key that activates the command. Optional, by default none.</param>
        /// <param name="modifierKeys">Modifier keys (ctrl, alt,...) to be combined with <see cref="key"/>. Optional, by default none.</param>
        /// <param name="text">The text shown in the command. Optional</param>
        /// <param name="description">The text shown as tool tip. Optional</param>
        /// <param name="localized">Specifies if string keys should be localized.</param>
        /// <param name="automationId">Automation ID. Optional</param>
        /// <typeparam name="T">
        /// Type of the instance.
        /// </typeparam>
        public ToolBarToggleButtonViewModel AddToggleButton<T>(object icon, T instance, Expression<Func<T, bool>> memberAccessExpression, Key key = Key.None, ModifierKeys modifierKeys = ModifierKeys.None, object text = null, object description = null, bool localized = true, object automationId = null)
        {
            // This holds the bound member's name, not its current value. The toggle reads and
            // writes that bool property on the instance through binding.
            var isChecked = ExpressionUtilities.GetName(memberAccessExpression);

            var result = new ToolBarToggleButtonViewModel
            {
                Text = this.GetString(text, localized),
                Description = this.GetString(description, localized),
                Icon = this.GetIcon(icon),
                DataContext = instance,
                IsCheckedPath = isChecked,
                InputGesture = new KeyGesture(key, modifierKeys),
                AutomationId = MenuItemViewModel.CreateAutomationId(localized, text ?? description, icon, automationId)
            };

            this.Items.Add(result);

            return result;
        }

        /// <summary>
        /// Initializes the toolbar with a combo box.
        /// </summary>
        /// <param name="instance">The instance having the expression.</param>
        /// <param name="selectedItemExpression">The expression of form 'it => di.ComboProperty'.</param>
        /// <param name="itemsSourceExpression">The expression of form 'it => di.ComboItems'.</param>
        /// <param name="description">The tooltip for the combobox.</param>
        /// <param name="localized">Specifies if string keys should be localized.</param>
        /// <param name="automationId">Automation ID. Optional</param>
        /// <typeparam name="T">
        /// Type of the view model.
        /// </typeparam>
        /// <typeparam name="TI">
        /// Type of the combo box items.
        /// </typeparam>
        public ToolBarComboBoxViewModel AddComboBox<T, TI>(T instance, Expression<Func<T, TI>> selectedItemExpression, Expression<Func<T, System.Collections.Generic.IEnumerable<TI>>> itemsSourceExpression, object description = null, bool localized = true, object automationId = null)
        {
            // Both expressions are reduced to member names and bound against DataContext. The
            // combo box therefore follows later changes to either property.
            var isChecked = ExpressionUtilities.GetName(selectedItemExpression);
            var itemsSource = ExpressionUtilities.GetName(itemsSourceExpression);

            var result = new ToolBarComboBoxViewModel
            {
                Description = this.GetString(description, localized),
                DataContext = instance,
                SelectedItemPath = isChecked,
                ItemsSourcePath = itemsSource,
                AutomationId = MenuItemViewModel.CreateAutomationId(localized, description, null, automationId)
            };

            this.Items.Add(result);

            return result;
        }

        /// <summary>
        /// Removes all items from this toolbar.
        /// </summary>
        public void Clear()
        {
            this.Items.Clear();
        }

        /// <summary>
        /// Is the last element of the toolbar a separator.
        /// </summary>
        public bool IsLastItemSeparator()
        {
            // An empty toolbar counts as ending in a separator, so TryAddSeparator never puts a
            // separator first.
            if (this.Items.Count == 0)
            {
                return true;
            }

            return this.Items[this.Items.Count - 1] is ToolBarSeparatorViewModel;
        }

        /// <summary>
        /// Add a separator to the toolBar if the last item isn't a separator already.
        /// </summary>
        /// <returns>
        /// The newly added toolbar seperator.
        /// </returns>
        public ToolBarSeparatorViewModel TryAddSeparator()
        {
            if (this.IsLastItemSeparator())
            {
                // Returns null when nothing was added, so callers must check for null before using
                // the result.
                return null;
            }

            // Example: button, separator, then TryAddSeparator adds nothing; button, then
            // TryAddSeparator adds one.
            return this.AddSeparator();
        }

        /// <summary>
        /// The key is used as the literal text when localized is false. When localized is true, the
        /// key is looked up and the result is null if there is no key or no string provider.
        /// </summary>
        private string GetString(object key, bool localized = true)
        {
            if (!localized)
            {
                return key == null ? null : key.ToString();
            }

            if (this.stringProvider == null || key == null)
            {
                return null;
            }

            return this.stringProvider.GetLocalizedString(key.ToString());
        }

        private ImageSource GetIcon(object icon, string iconPath = null)
        {
            // An explicit path wins over the icon name and the provider's assembly.
            if (iconPath != null)
            {
                return IconProvider.GetIcon(iconPath);
            }

            if (icon == null)
            {
                return null;
            }

            var iconName = icon.ToString();

            // A backslash marks the name as a file path, which GetIcon loads from disk. Without a
            // provider, the name is looked up in this library's resources.
            if (this.iconProvider == null || iconName.Contains("\\"))
            {
                return IconProvider.GetIcon(iconName);
            }

            // The provider's assembly decides where the resource is looked up. The cache in
            // IconProvider is keyed by name only, though.
            return IconProvider.GetIcon(iconName, this.iconProvider);
        }
    }
}
namespace GALDALOR.Sesam.Commons.PresentationCore.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    // This class was auto-generated by the StronglyTypedResourceBuilder
    // class via a tool like ResGen or Visual Studio.
    // To add or remove a member, edit your .ResX file then rerun ResGen
    // with the /str option, or rebuild your VS project.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Created on first access and kept for the life of the process.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource name of the .resx, or lookups
                    // fail at run time.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("GALDALOR.Sesam.Commons.PresentationCore.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                // Null means lookups use the current thread's CurrentUICulture.
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
    }
}
