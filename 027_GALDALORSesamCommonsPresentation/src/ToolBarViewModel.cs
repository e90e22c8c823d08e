/*
 * Builds a toolbar as an observable list of item view models. Each Add method fills one item,
 * appends it to Items and returns it for further changes. Texts go through the string provider
 * unless localized is false, and icons through IconProvider. Member expressions become names via
 * ExpressionUtilities.GetName. Automation ids reuse MenuItemViewModel.CreateAutomationId, with
 * text or description as the name and the icon as the fallback. Unlike menu items, a command is
 * created only when execute is given.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using GALDALOR.Sesam.Commons.ApplicationCore;

using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class ToolBarViewModel
    {
        private readonly ILocalizable stringProvider;
        private readonly object iconProvider;

        public ToolBarViewModel(ILocalizable stringProvider, object iconProvider)
        {
            this.stringProvider = stringProvider;
            this.iconProvider = iconProvider;

            Items = new ObservableCollection<ToolBarItemViewModel>();
        }

        public ObservableCollection<ToolBarItemViewModel> Items
        {
            get;
            private set;
        }

        /// <summary>
        /// Delegate overload: without execute the button has no command, even if canExecute is
        /// given. DelegateCommand is built here without the third argument that menus pass.
        /// </summary>
        public ToolBarButtonViewModel AddButton(object icon, Action execute, Func<bool> canExecute = null, Key key = Key.None, ModifierKeys modifierKeys = ModifierKeys.None, object text = null, object description = null, bool localized = true, object automationId = null)
        {
            ToolBarButtonViewModel item = new ToolBarButtonViewModel
            {
                Text = GetString(text, localized),
                Description = GetString(description, localized),
                Icon = GetIcon(icon),
                Command = execute != null ? new DelegateCommand(execute, canExecute) : null,
                InputGesture = new KeyGesture(key, modifierKeys),
                AutomationId = MenuItemViewModel.CreateAutomationId(localized, text ?? description, icon, automationId)
            };

            Items.Add(item);
            return item;
        }

        /// <summary>
        /// Command overload: binds the given command unchanged.
        /// </summary>
        public ToolBarButtonViewModel AddButton(object icon, ICommand command, Key key = Key.None, ModifierKeys modifierKeys = ModifierKeys.None, object text = null, object description = null, bool localized = true, object automationId = null)
        {
            ToolBarButtonViewModel item = new ToolBarButtonViewModel
            {
                Text = GetString(text, localized),
                Description = GetString(description, localized),
                Icon = GetIcon(icon),
                Command = command,
                InputGesture = new KeyGesture(key, modifierKeys),
                AutomationId = MenuItemViewModel.CreateAutomationId(localized, text ?? description, icon, automationId)
            };

            Items.Add(item);
            return item;
        }

        /// <summary>
        /// Generic overload: the parameter is stored on the item for the command, and iconPath,
        /// when set, wins over icon. Note that localized comes last here.
        /// </summary>
        public ToolBarButtonViewModel AddButton<T>(object icon, T commandParameter, Action<T> execute, Func<T, bool> canExecute = null, Key key = Key.None, ModifierKeys modifierKeys = ModifierKeys.None, object text = null, object description = null, string automationId = null, string iconPath = null, bool localized = true)
        {
            ToolBarButtonViewModel item = new ToolBarButtonViewModel
            {
                Text = GetString(text, localized),
                Description = GetString(description, localized),
                Icon = GetIcon(icon, iconPath),
                Command = execute != null ? new DelegateCommand<T>(execute, canExecute) : null,
                CommandParameter = commandParameter,
                InputGesture = new KeyGesture(key, modifierKeys),
                AutomationId = MenuItemViewModel.CreateAutomationId(localized, text ?? description, icon, automationId)
            };

            Items.Add(item);
            return item;
        }

        /// <summary>
        /// Radio button over a member of instance: the member expression's name becomes
        /// IsCheckedPath, and checkedValue and groupName are stored beside it.
        /// </summary>
        public ToolBarRadioButtonViewModel AddRadioButton<T1, T2>(object icon, T1 instance, Expression<Func<T1, T2>> memberAccessExpression, T2 checkedValue, string groupName, Key key = Key.None, ModifierKeys modifierKeys = ModifierKeys.None, object text = null, object description = null, string iconPath = null, object automationId = null, bool localized = true)
        {
            ToolBarRadioButtonViewModel item = new ToolBarRadioButtonViewModel
            {
                Text = GetString(text, localized),
                Description = GetString(description, localized),
                Icon = GetIcon(icon, iconPath),
                DataContext = instance,
                IsCheckedPath = ExpressionUtilities.GetName(memberAccessExpression),
                CheckedValue = checkedValue,
                GroupName = groupName,
                InputGesture = new KeyGesture(key, modifierKeys),
                AutomationId = MenuItemViewModel.CreateAutomationId(localized, text ?? description, icon, automationId)
            };

            Items.Add(item);
            return item;
        }

        public ToolBarSeparatorViewModel AddSeparator()
        {
            ToolBarSeparatorViewModel item = new ToolBarSeparatorViewModel();

            Items.Add(item);
            return item;
        }

        public ToolBarToggleButtonViewModel AddToggleButton<T>(object icon, T instance, Expression<Func<T, bool>> memberAccessExpression, Key key = Key.None, ModifierKeys modifierKeys = ModifierKeys.None, object text = null, object description = null, bool localized = true, object automationId = null)
        {
            // The bool member expression is turned into a name string before the item is built;
            // the instance goes into DataContext.
            var isCheckedPath = ExpressionUtilities.GetName(memberAccessExpression);

            ToolBarToggleButtonViewModel item = new ToolBarToggleButtonViewModel
            {
                Text = GetString(text, localized),
                Description = GetString(description, localized),
                Icon = GetIcon(icon),
                DataContext = instance,
                IsCheckedPath = isCheckedPath,
                InputGesture = new KeyGesture(key, modifierKeys),
                AutomationId = MenuItemViewModel.CreateAutomationId(localized, text ?? description, icon, automationId)
            };

            Items.Add(item);
            return item;
        }

        /// <summary>
        /// Combo box: both expressions become path names. The description alone serves as the
        /// automation name, so with neither a description nor an automationId, CreateAutomationId
        /// throws.
        /// </summary>
        public ToolBarComboBoxViewModel AddComboBox<T, TI>(T instance, Expression<Func<T, TI>> selectedItemExpression, Expression<Func<T, IEnumerable<TI>>> itemsSourceExpression, object description = null, bool localized = true, object automationId = null)
        {
            var selectedItemPath = ExpressionUtilities.GetName(selectedItemExpression);
            var itemsSourcePath = ExpressionUtilities.GetName(itemsSourceExpression);

            ToolBarComboBoxViewModel item = new ToolBarComboBoxViewModel
            {
                Description = GetString(description, localized),
                DataContext = instance,
                SelectedItemPath = selectedItemPath,
                ItemsSourcePath = itemsSourcePath,
                AutomationId = MenuItemViewModel.CreateAutomationId(localized, description, null, automationId)
            };

            Items.Add(item);
            return item;
        }

        public void Clear()
        {
            Items.Clear();
        }

        /// <summary>
        /// An empty toolbar counts as ending in a separator, so none is ever added first.
        /// </summary>
        public bool IsLastItemSeparator()
        {
            if (Items.Count == 0)
            {
                return true;
            }

            return Items[Items.Count - 1] is ToolBarSeparatorViewModel;
        }

        /// <summary>
        /// Returns the new separator, or null when the bar is empty or already ends in one.
        /// </summary>
        public ToolBarSeparatorViewModel TryAddSeparator()
        {
            if (IsLastItemSeparator())
            {
                return null;
            }

            return AddSeparator();
        }

        /// <summary>
        /// Unlike the menu version, no context type is passed to the provider. Unlocalized keys
        /// come back as text, and a missing provider or key gives null.
        /// </summary>
        private string GetString(object key, bool localized = true)
        {
            if (!localized)
            {
                return key?.ToString();
            }
            return stringProvider == null || key == null ? null : stringProvider.GetLocalizedString(key.ToString());
        }

        /// <summary>
        /// Lookup order: an explicit path wins, then a null icon gives null. A name containing a
        /// backslash, or no icon provider, is looked up without the provider; otherwise the
        /// provider is used. Example: "Icons\Save.png" skips the provider, "Save" uses it.
        /// </summary>
        private ImageSource GetIcon(object icon, string iconPath = null)
        {
            if (iconPath != null)
            {
                return IconProvider.GetIcon(iconPath);
            }

            if (icon == null)
            {
                return null;
            }

            var ico = icon.ToString();

            if (iconProvider == null || ico.Contains("\\"))
            {
                return IconProvider.GetIcon(ico);
            }

            return IconProvider.GetIcon(ico, iconProvider);
        }
    }
}
