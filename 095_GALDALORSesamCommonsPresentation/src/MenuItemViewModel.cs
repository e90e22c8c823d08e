using GALDALOR.Sesam.Commons.ApplicationCore;
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Input;
using System.Windows.Media;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>ViewModel representing a dynamic menu item</summary>
    public class MenuItemViewModel : ObservableObject
    {
        #region Fields

        private readonly object iconProvider;
        private readonly Type localizationContext;
        private readonly ILocalizable stringProvider;
        private string header;
        private bool isChecked;

        #endregion Fields

        #region Constructors

        /// <summary>Initializes a new instance of the <see cref="MenuItemViewModel" /> class</summary>
        /// <param name="stringProvider">The string provider.</param>
        /// <param name="iconProvider">The icon provider.</param>
        /// <param name="localizationContext">The type providing the localization context.</param>
        public MenuItemViewModel (ILocalizable stringProvider, object iconProvider, Type localizationContext = null)
        {
            // Created first so that Add, Clear and IsLastItemSeparator never see a null
            // collection.
            Items = new ObservableCollection<MenuItemViewModel> ();
            this.stringProvider = stringProvider;
            this.iconProvider = iconProvider;
            // Without an explicit context, keys resolve against the runtime type of the string
            // provider. When both are null, as for separators, the context stays null.
            this.localizationContext = localizationContext ?? stringProvider?.GetType();
        }

        #endregion Constructors

        #region Properties

        /// <summary>Command of this menu item</summary>
        public ICommand Command { get; private set; }

        /// <summary>The parameter sent to the command.</summary>
        public object CommandParameter { get; set; }

        /// <summary>Header text of this menu item</summary>
        public string Header
        {
            get { return header; }
            set { SetValue (ref header, value, () => Header); }
        }

        /// <summary>Gets or sets the automation id.</summary>
        public string AutomationId { get; set; }

        /// <summary>Icon image</summary>
        public ImageSource Icon { get; set; }

        /// <summary>Gesture triggering this command</summary>
        public InputGesture InputGesture { get; set; }

        /// <summary>Value indicating if this item is having a check state</summary>
        public bool IsChecked
        {
            get { return isChecked; }
            set { SetValue (ref isChecked, value, () => IsChecked); }
        }

        /// <summary>Collection of sub menu items, for root menu items, first level submen, etc</summary>
        public ObservableCollection<MenuItemViewModel> Items { get; private set; }

        /// <summary>User tag</summary>
        public object Tag { get; set; }

        #endregion Properties

        #region Method

        /// <summary>Adds the specified menu item</summary>
        /// <param name="text">The text resource key.</param>
        /// <param name="execute">The execute delegate</param>
        /// <param name="canExecute">The can execute delegate</param>
        /// <param name="key">The virtual key</param>
        /// <param name="modifierKeys">The modifier keys</param>
        /// <param name="localized">true if text and icon are localized, false otherwise</param>
        /// <param name="icon">if set to <c>true</c> [icon].</param>
        /// <param name="check">if set to <c>true</c> [check].</param>
        /// <param name="iconName">The icon name.</param>
        /// <returns>Returns the created menu item</returns>
        public MenuItemViewModel Add (object text, Action execute = null, Func<bool> canExecute = null, Key key = Key.None, ModifierKeys modifierKeys = ModifierKeys.None, bool localized = true, bool icon = true, bool check = false, object iconName = null)
        {
            // With icon set and no explicit name, the text key doubles as the icon name. An
            // explicit iconName is used even when icon is false.
            if (icon && iconName == null)
            {
                iconName = text;
            }

            // Children share this item's providers and localization context, so the whole tree
            // localizes against the same type. A command is built only when execute or canExecute
            // is given; otherwise it stays null and CommandHelper binds no shortcut for it.
            var item = new MenuItemViewModel (stringProvider, iconProvider, localizationContext)
            {
                Header = GetString (text, localized),
                Icon = GetIcon (iconName),
                Command = execute != null || canExecute != null ? new DelegateCommand (execute, canExecute, true) : null,
                IsChecked = check,
                InputGesture = new KeyGesture (key, modifierKeys),
                AutomationId = CreateAutomationId (localized, text),
            };
            Items.Add (item);
            return item;
        }

        /// <summary>Adds the specified text.</summary>
        /// <param name="text">The text.</param>
        /// <param name="command">The command.</param>
        /// <param name="key">The key.</param>
        /// <param name="modifierKeys">The modifier keys.</param>
        /// <param name="localized">if set to <c>true</c> [localized].</param>
        /// <param name="icon">if set to <c>true</c> [icon].</param>
        /// <param name="check">if set to <c>true</c> [check].</param>
        /// <param name="iconName">Name of the icon.</param>
        /// <returns>Returns the created menu item</returns>
        public MenuItemViewModel Add (object text, ICommand command, Key key = Key.None, ModifierKeys modifierKeys = ModifierKeys.None, bool localized = true, bool icon = true, bool check = false, object iconName = null)
        {
            // Same as the delegate overload, but the caller's command is used as given, including
            // null.
            if (icon && iconName == null)
            {
                iconName = text;
            }

            var item = new MenuItemViewModel (stringProvider, iconProvider, localizationContext)
            {
                Header = GetString (text, localized),
                Icon = GetIcon (iconName),
                Command = command,
                IsChecked = check,
                InputGesture = new KeyGesture (key, modifierKeys),
                AutomationId = CreateAutomationId (localized, text),
            };
            Items.Add (item);
            return item;
        }

        /// <summary>Adds the specified menu item</summary>
        /// <typeparam name="T">The type of the argument.</typeparam>
        /// <param name="text">The text resource key.</param>
        /// <param name="commandParameter">The parameter sent to the command.</param>
        /// <param name="execute">The execute delegate</param>
        /// <param name="canExecute">The can execute delegate</param>
        /// <param name="key">The virtual key</param>
        /// <param name="modifierKeys">The modifier keys</param>
        /// <param name="localized">true if text and icon are localized, false otherwise</param>
        /// <param name="icon">The is icon.</param>
        /// <param name="check">if set to <c>true</c> [check].</param>
        /// <param name="iconName">The name of icon .in resource</param>
        /// <param name="iconPath">The icon path. Ignored if icon is set to true.</param>
        /// <param name="automationId">The automation id</param>
        /// <returns>Returns the created menu item</returns>
        public MenuItemViewModel Add<T> (object text, T commandParameter, Action<T> execute, Func<T, bool> canExecute = null, Key key = Key.None, ModifierKeys modifierKeys = ModifierKeys.None, bool localized = true, bool icon = true, bool check = false, object iconName = null, string iconPath = null, object automationId = null)
        {
            if (icon && iconName == null)
            {
                iconName = text;
            }

            // The localized text is placed into the MenuItemPrefixAdd format, so that resource
            // needs a {0} slot: a format of "Add {0}" with the text "Node" gives "Add Node". A
            // non-null iconPath takes precedence over iconName and the icon flag.
            var item = new MenuItemViewModel (stringProvider, iconProvider, localizationContext)
            {
                Header = string.Format (GetString (LocalizationKeys.MenuItemPrefixAdd), GetString (text, localized)),
                Icon = iconPath != null ? IconProvider.GetIcon (iconPath) : GetIcon (iconName),
                Command = execute != null || canExecute != null ? new DelegateCommand<T> (execute, canExecute, true) : null,
                CommandParameter = commandParameter,
                IsChecked = check,
                InputGesture = new KeyGesture (key, modifierKeys),
                AutomationId = CreateAutomationId (localized, text, null, automationId),
            };
            Items.Add (item);
            return item;
        }

        /// <summary>Adds the specified menu item</summary>
        /// <typeparam name="T">The type of the argument.</typeparam>
        /// <param name="text">The text resource key.</param>
        /// <param name="commandParameter">The parameter sent to the command.</param>
        /// <param name="execute">The execute delegate</param>
        /// <param name="viewFilePefix">If set to true, view file prefix is added into header text.</param>
        /// <param name="canExecute">The can execute delegate</param>
        /// <param name="key">The virtual key</param>
        /// <param name="modifierKeys">The modifier keys</param>
        /// <param name="localized">true if text and icon are localized, false otherwise</param>
        /// <param name="icon">The is icon.</param>
        /// <param name="check">if set to <c>true</c> [check].</param>
        /// <param name="iconName">The name of icon .in resource</param>
        /// <param name="iconPath">The icon path. Ignored if icon is set to true.</param>
        /// <param name="automationId">The automation id</param>
        /// <returns>Returns the created menu item</returns>
        public MenuItemViewModel Add<T> (object text, T commandParameter, Action<T> execute, bool viewFilePefix, Func<T, bool> canExecute = null, Key key = Key.None, ModifierKeys modifierKeys = ModifierKeys.None, bool localized = true, bool icon = true, bool check = false, object iconName = null, string iconPath = null, object automationId = null)
        {
            if (icon && iconName == null)
            {
                iconName = text;
            }

            // Only when viewFilePefix is true is the text wrapped in the MenuItemPrefixView
            // format; otherwise the header is the plain text. A non-null iconPath again takes
            // precedence.
            var item = new MenuItemViewModel (stringProvider, iconProvider, localizationContext)
            {
                Header = viewFilePefix ? string.Format (GetString (LocalizationKeys.MenuItemPrefixView), GetString (text, localized)) : GetString (text, localized),
                Icon = iconPath != null ? IconProvider.GetIcon (iconPath) : GetIcon (iconName),
                Command = execute != null || canExecute != null ? new DelegateCommand<T> (execute, canExecute, true) : null,
                CommandParameter = commandParameter,
                IsChecked = check,
                InputGesture = new KeyGesture (key, modifierKeys),
                AutomationId = CreateAutomationId (localized, text, null, automationId),
            };
            Items.Add (item);
            return item;
        }

        /// <summary>Adds the separator.</summary>
        public void AddSeparator ()
        {
            // Separators carry no providers, header or command.
            var item = new MenuSeparatorViewModel ();
            Items.Add (item);
        }

        /// <summary>Clears this instance.</summary>
        public void Clear ()
        {
            Items.Clear ();
        }

        /// <summary>Determines whether this item last item is a separtor.</summary>
        /// <returns>
        ///   <c>true</c> if [is last item separator]; otherwise, <c>false</c>.</returns>
        public bool IsLastItemSeparator ()
        {
            // An empty list counts as ending in a separator, so TryAddSeparator never puts a
            // separator first.
            if (Items.Count == 0)
            {
                return true;
            }
            return Items[Items.Count - 1] is MenuSeparatorViewModel;
        }

        /// <summary>Returns a <see cref="System.String" /> that represents this instance.</summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString ()
        {
            // May return null, for separators or when a localized lookup has no string provider.
            return Header;
        }

        /// <summary>Tries to add separator.</summary>
        public void TryAddSeparator ()
        {
            // Skipping here prevents two separators in a row.
            if (IsLastItemSeparator ())
            {
                return;
            }
            AddSeparator ();
        }

        /// <summary>Creates identifier for item automation purpose.</summary>
        /// <param name="localized">if set to <c>true</c> [localized].</param>
        /// <param name="name">Name of the .</param>
        /// <param name="alternativeName">Alternative name (alternativeName), used when the main name (name) is null or empty.</param>
        /// <param name="automationId">The automation id</param>
        /// <returns>Returns the item automation id as a string</returns>
        /// <exception cref="System.ArgumentNullException">Either 'name' or 'alternativeName' identifier must be specified.</exception>
        protected internal static string CreateAutomationId (bool localized, object name, object alternativeName = null, object automationId = null)
        {
            // Throws only when all three are null; any one of them is enough to build an id.
            if (name == null && alternativeName == null && automationId == null)
            {
                throw new ArgumentNullException (nameof (alternativeName), "Either 'name' or 'alternativeName' identifier must be specified.");
            }

            // if automation id defined, then it take precedence
            if (automationId != null)
            {
                // An explicit automation id takes precedence over both names.
                return automationId.ToString ();
            }

            // take name into account and see if it is localized or not
            if (name != null)
            {
                // Localized ids are prefixed with the key's runtime type, so equal member names
                // from different enums stay distinct: MenuItemPrefixAdd gives
                // "GALDALOR.Sesam.Commons.PresentationCore.MenuItemViewModel+LocalizationKeys:MenuItemPrefixAdd".
                return localized ? $"{name.GetType ()}:{name}" : name.ToString ();
            }

            // alternative given, just replace name by the alternative name
            return alternativeName.ToString ();
        }

        private ImageSource GetIcon (object iconName)
        {
            // The name is passed as a string together with this item's icon provider object; a
            // null name gives no icon.
            return iconName != null ? IconProvider.GetIcon (iconName.ToString (), iconProvider) : null;
        }

        /// <summary>
        /// An unlocalized key returns its own text. A localized key with no provider returns null
        /// rather than the key text.
        /// </summary>
        private string GetString (object key, bool localized = true)
        {
            if (!localized)
            {
                return key?.ToString ();
            }

            if (stringProvider == null || key == null)
            {
                return null;
            }

            return stringProvider.GetLocalizedString (localizationContext, key.ToString ());
        }

        /// <summary>
        /// Defines localized string resource keys.
        /// </summary>
        public enum LocalizationKeys
        {
            /// <summary>
            /// Format strings that wrap the localized item text in Add and Add&lt;T&gt;.
            /// </summary>
            MenuItemPrefixAdd,
            MenuItemPrefixView,
        }

        #endregion Method
    }
}
