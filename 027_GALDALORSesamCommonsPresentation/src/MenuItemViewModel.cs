/*
 * Builds menu trees. Each item holds a header, icon, command and a child Items collection. The Add
 * overloads create children that inherit this item's string provider, icon provider and
 * localisation context. Headers are resolved through the string provider unless localized is
 * false, and icons come through IconProvider. Commands are wrapped in DelegateCommand when
 * delegates are given, and each child gets an automation id from CreateAutomationId. Separators
 * are MenuSeparatorViewModel entries; TryAddSeparator avoids a leading one or two in a row.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    public class MenuItemViewModel : ObservableObject
    {
        private readonly object iconProvider;
        /// <summary>
        /// Type passed to the string provider as lookup context for every header.
        /// </summary>
        private readonly Type localizationContext;
        private readonly ILocalizable stringProvider;
        private string header;
        private bool isChecked;

        public MenuItemViewModel(ILocalizable stringProvider, object iconProvider, Type localizationContext = null)
        {
            Items = new ObservableCollection<MenuItemViewModel>();
            this.stringProvider = stringProvider;
            this.iconProvider = iconProvider;
            // Without an explicit context, the provider's own runtime type is used; with neither,
            // it stays null.
            this.localizationContext = localizationContext ?? this.stringProvider?.GetType();
        }

        public ICommand Command
        {
            get;
            private set;
        }

        public object CommandParameter
        {
            get;
            set;
        }

        public string Header
        {
            get
            {
                return header;
            }
            set
            {
                SetValue(ref header, value);
            }
        }

        public string AutomationId
        {
            get;
            set;
        }

        public ImageSource Icon
        {
            get;
            set;
        }

        public InputGesture InputGesture
        {
            get;
            set;
        }

        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                SetValue(ref isChecked, value);
            }
        }

        public ObservableCollection<MenuItemViewModel> Items
        {
            get;
            private set;
        }

        public object Tag
        {
            get;
            set;
        }

        /// <summary>
        /// Delegate overload: a command is created when at least one delegate is given; otherwise
        /// the item has no command.
        /// </summary>
        public MenuItemViewModel Add(object text, Action execute = null, Func<bool> canExecute = null, Key key = Key.None, ModifierKeys modifierKeys = ModifierKeys.None, bool localized = true, bool icon = true, bool check = false, object iconName = null)
        {
            // With icons on and no icon name, the text doubles as the icon name, so Add("Open")
            // looks up an icon called Open.
            if (icon && iconName == null)
            {
                iconName = text;
            }

            var item = new MenuItemViewModel(stringProvider, iconProvider, localizationContext)
            {
                Header = GetString(text, localized),
                Icon = GetIcon(iconName),
                Command = execute != null || canExecute != null ? new DelegateCommand(execute, canExecute, true) : null,
                IsChecked = check,
                InputGesture = new KeyGesture(key, modifierKeys),
                AutomationId = CreateAutomationId(localized, text)
            };

            Items.Add(item);
            return item;
        }

        /// <summary>
        /// Same as the delegate overload, but binds the given command as is.
        /// </summary>
        public MenuItemViewModel Add(object text, ICommand command, Key key = Key.None, ModifierKeys modifierKeys = ModifierKeys.None, bool localized = true, bool icon = true, bool check = false, object iconName = null)
        {
            if (icon && iconName == null)
            {
                iconName = text;
            }

            var item = new MenuItemViewModel(stringProvider, iconProvider, localizationContext)
            {
                Header = GetString(text, localized),
                Icon = GetIcon(iconName),
                Command = command,
                IsChecked = check,
                InputGesture = new KeyGesture(key, modifierKeys),
                AutomationId = CreateAutomationId(localized, text)
            };

            Items.Add(item);
            return item;
        }

        /// <summary>
        /// Generic overload: the header goes through the localized Add prefix pattern, the
        /// parameter is stored for the command, and iconPath, when set, overrides the icon name.
        /// </summary>
        public MenuItemViewModel Add<T>(object text, T commandParameter, Action<T> execute, Func<T, bool> canExecute = null, Key key = Key.None, ModifierKeys modifierKeys = ModifierKeys.None, bool localized = true, bool icon = true, bool check = false, object iconName = null, string iconPath = null, object automationId = null)
        {
            if (icon && iconName == null)
            {
                iconName = text;
            }

            var item = new MenuItemViewModel(stringProvider, iconProvider, localizationContext)
            {
                Header = string.Format(GetString(LocalizationKeys.MenuItemPrefixAdd), GetString(text, localized)),
                Icon = iconPath != null ? IconProvider.GetIcon(iconPath) : GetIcon(iconName),
                Command = execute != null || canExecute != null ? new DelegateCommand<T>(execute, canExecute, true) : null,
                CommandParameter = commandParameter,
                IsChecked = check,
                InputGesture = new KeyGesture(key, modifierKeys),
                AutomationId = CreateAutomationId(localized, text, null, automationId)
            };

            Items.Add(item);
            return item;
        }

        /// <summary>
        /// Like the previous overload, but the View prefix is applied only when viewFilePefix is
        /// true; otherwise the header is the plain resolved text.
        /// </summary>
        public MenuItemViewModel Add<T>(object text, T commandParameter, Action<T> execute, bool viewFilePefix, Func<T, bool> canExecute = null, Key key = Key.None, ModifierKeys modifierKeys = ModifierKeys.None, bool localized = true, bool icon = true, bool check = false, object iconName = null, string iconPath = null, object automationId = null)
        {
            if (icon && iconName == null)
            {
                iconName = text;
            }

            var item = new MenuItemViewModel(stringProvider, iconProvider, localizationContext)
            {
                Header = viewFilePefix ? string.Format(GetString(LocalizationKeys.MenuItemPrefixView), GetString(text, localized)) : GetString(text, localized),
                Icon = iconPath != null ? IconProvider.GetIcon(iconPath) : GetIcon(iconName),
                Command = execute != null || canExecute != null ? new DelegateCommand<T>(execute, canExecute, true) : null,
                CommandParameter = commandParameter,
                IsChecked = check,
                InputGesture = new KeyGesture(key, modifierKeys),
                AutomationId = CreateAutomationId(localized, text, null, automationId)
            };

            Items.Add(item);
            return item;
        }

        public void AddSeparator()
        {
            MenuSeparatorViewModel separator = new MenuSeparatorViewModel();
            Items.Add(separator);
        }

        public void Clear()
        {
            Items.Clear();
        }

        /// <summary>
        /// An empty menu counts as ending in a separator, so TryAddSeparator never adds a leading
        /// one.
        /// </summary>
        public bool IsLastItemSeparator()
        {
            if (Items.Count == 0)
            {
                return true;
            }

            return Items[Items.Count - 1] is MenuSeparatorViewModel;
        }

        public override string ToString()
        {
            return Header;
        }

        /// <summary>
        /// Example: after [Open, Save] a separator is added; after [Open, separator] or on an empty
        /// menu nothing is.
        /// </summary>
        public void TryAddSeparator()
        {
            if (IsLastItemSeparator())
            {
                return;
            }

            AddSeparator();
        }

        /// <summary>
        /// Priority is an explicit automationId, then name, then alternativeName. It throws only
        /// when all three are null.
        /// </summary>
        protected internal static string CreateAutomationId(bool localized, object name, object alternativeName = null, object automationId = null)
        {
            if (name == null && alternativeName == null && automationId == null)
            {
                throw new ArgumentNullException(nameof(alternativeName), "Either 'name' or 'alternativeName' identifier must be specified.");
            }
            if (automationId != null)
            {
                return automationId.ToString();
            }
            if (name != null)
            {
                // Localized names are prefixed with their type's full name. Example: enum value
                // Open of type My.Keys gives "My.Keys:Open" when localized and "Open" when not.
                return localized ? $"{name.GetType()}:{name}" : $"{name}";
            }
            return $"{alternativeName}";
        }

        /// <summary>
        /// A null icon name gives no icon; otherwise the name's text is looked up with this menu's
        /// icon provider.
        /// </summary>
        private ImageSource GetIcon(object iconName)
        {
            return iconName == null ? null : IconProvider.GetIcon(iconName.ToString(), iconProvider);
        }

        /// <summary>
        /// Unlocalized keys come back as their text. A localized lookup needs both a provider and a
        /// key, or the result is null, and it passes the stored context type.
        /// </summary>
        private string GetString(object key, bool localized = true)
        {
            if (!localized)
            {
                return key?.ToString();
            }
            return stringProvider == null || key == null ? null : stringProvider.GetLocalizedString(localizationContext, key.ToString());
        }

        /// <summary>
        /// Keys whose names serve as string keys for the header prefixes of the generic Add
        /// overloads.
        /// </summary>
        public enum LocalizationKeys
        {
            MenuItemPrefixAdd,
            MenuItemPrefixView,
        }
    }
}
