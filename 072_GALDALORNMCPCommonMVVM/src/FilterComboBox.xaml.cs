using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace GALDALOR.NMCP.Common.MVVM
{
    /// <summary>
    /// An editable caller-style combo box with filtering behavior.
    ///
    /// Compared with a normal ComboBox:
    /// - The text box allows free typing.
    /// - The dropdown list is filtered by the current user-typed text.
    /// - When dropdown is closed, the original Text is restored if editing was not committed.
    /// - AutoComplete appends suggestion text and selects the appended suffix.
    /// - Delete/Backspace remove either current character or selected suffix depending on UserTypedText.
    /// </summary>
    public partial class FilterComboBox : UserControl
    {
        // Last accepted/committed text.
        // Used to restore Text after Escape/LostFocus.
        private string? _committedText;

        // Actual text typed by the user.
        // This is different from Text when AutoComplete appends a suffix.
        // Example: user typed "61", Text may become "61010001"; UserTypedText remains "61".
        private string? _userTypedPrefix;

        // Guard for setting Text programmatically.
        private bool _isUpdatingText;

        // Guard for setting SelectedItem programmatically.
        private bool _isUpdatingSelection;

        // Guard for setting Filter programmatically.
        private bool _isUpdatingFilter;

        // True when Filter was set programmatically rather than by user input.
        private bool _filterSetProgrammatically;

        // Guard used when clicking dropdown arrow to suppress filtering.
        private bool _isOpeningDropDown;

        // True if Popup.Closed should not auto-apply text.
        private bool _filterCommittedByUserAction;

        // True when the next Backspace should clear the whole search text.
        // Set on focus when the text equals the committed text or the filter.
        private bool _clearTextOnFirstBackspace;

        // Every AutoComplete request gets a new version.
        // Only latest/current version is allowed to select suffix text.
        // This avoids stale deferred selection code affecting later typing.
        private int _autoCompleteVersion;

        // Original item source supplied by the caller.
        private List<string> _allItems = new();

        // Items currently shown in the dropdown list.
        private readonly ObservableCollection<string> _filteredItems = new();

        public FilterComboBox()
        {
            InitializeComponent();
        }

        #region Dependency Properties

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register(
                "ItemsSource",
                typeof(IEnumerable<string>),
                typeof(FilterComboBox),
                new PropertyMetadata(null, OnItemsSourceChanged));

        /// <summary>
        /// Two-way by default. A change from outside sets Text and closes the popup through
        /// SyncSelectedItemToList.
        /// </summary>
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(
                "SelectedItem",
                typeof(string),
                typeof(FilterComboBox),
                new FrameworkPropertyMetadata(
                    null,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnSelectedItemChanged));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(
                "Text",
                typeof(string),
                typeof(FilterComboBox),
                new FrameworkPropertyMetadata(
                    string.Empty,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnTextChanged));

        public static readonly DependencyProperty WatermarkProperty =
            DependencyProperty.Register(
                "Watermark",
                typeof(string),
                typeof(FilterComboBox),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IsDropDownOpenProperty =
            DependencyProperty.Register(
                "IsDropDownOpen",
                typeof(bool),
                typeof(FilterComboBox),
                new FrameworkPropertyMetadata(
                    false,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register(
                "IsEditable",
                typeof(bool),
                typeof(FilterComboBox),
                new PropertyMetadata(true, OnIsEditableChanged));

        public static readonly DependencyProperty MaxDropDownHeightProperty =
            DependencyProperty.Register(
                "MaxDropDownHeight",
                typeof(double),
                typeof(FilterComboBox),
                new PropertyMetadata(300d));

        /// <summary>
        /// Zero, the default, means the popup follows the root border width.
        /// </summary>
        public static readonly DependencyProperty DropDownWidthProperty =
            DependencyProperty.Register(
                "DropDownWidth",
                typeof(double),
                typeof(FilterComboBox),
                new PropertyMetadata(0d, OnDropDownWidthChanged));

        /// <summary>
        /// Two-way by default. A value set from outside replaces Text and the typed prefix, and
        /// rebuilds the list without autocompletion.
        /// </summary>
        public static readonly DependencyProperty FilterProperty =
            DependencyProperty.Register(
                "Filter",
                typeof(string),
                typeof(FilterComboBox),
                new FrameworkPropertyMetadata(
                    string.Empty,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnFilterChanged));

        /// <summary>
        /// Has no change callback, so the "All" entry follows a new value only at the next list
        /// rebuild. Because the default is true, OnLoaded fills in "All" when Filter and Text are
        /// blank.
        /// </summary>
        public static readonly DependencyProperty IncludeAllProperty =
            DependencyProperty.Register(
                "IncludeAll",
                typeof(bool),
                typeof(FilterComboBox),
                new PropertyMetadata(true));

        public static readonly DependencyProperty ShowToolTipProperty =
            DependencyProperty.Register(
                "ShowToolTip",
                typeof(bool),
                typeof(FilterComboBox),
                new PropertyMetadata(false));

        /// <summary>
        /// Only the control can write it. UpdateUserTypedText and ApplyAutoComplete keep it equal
        /// to the typed prefix.
        /// </summary>
        private static readonly DependencyPropertyKey UserTypedTextPropertyKey =
            DependencyProperty.RegisterReadOnly(
                "UserTypedText",
                typeof(string),
                typeof(FilterComboBox),
                new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty UserTypedTextProperty =
            UserTypedTextPropertyKey.DependencyProperty;

        /// <summary>
        /// Original item source supplied by the caller.
        ///
        /// This ComboBox does not maintain two separate concepts like:
        /// AllItems + ItemsSource
        ///
        /// Instead:
        /// - ItemsSource is the original/master item list.
        /// - PART_ItemList.ItemsSource is the filtered dropdown display list.
        ///
        /// Example:
        /// ItemsSource = EI_Name list
        ///   [All, Classic, Dual, Gas, HFFDE, MEDIUM-SPEED-DF, SLOW-SPEED-DF]
        ///
        /// After user types "c", dropdown list may become:
        /// PART_ItemList.ItemsSource = [c..., contains items...]
        ///
        /// After user clears text, dropdown list is reset back to the full ItemsSource.
        /// </summary>
        public IEnumerable<string>? ItemsSource
        {
            get { return (IEnumerable<string>?)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Selected item value (EI_Name).
        /// </summary>
        public string? SelectedItem
        {
            get { return (string?)GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        /// Displayed combo text. 
        ///
        /// This is the actual text written to the editable TextBox.
        ///
        /// Example typing:
        /// User types "6" -> Text may be "61010001"
        ///
        /// Here:
        /// Text = "61010001"
        /// UserTypedText = "6"     // readonly dependency property
        /// </summary>
        public string Text
        {
            get { return (string?)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string? Watermark
        {
            get { return (string?)GetValue(WatermarkProperty); }
            set { SetValue(WatermarkProperty, value); }
        }

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        /// <summary>
        /// True: free text search ComboBox.
        /// False: display-only ComboBox.
        /// </summary>
        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        /// <summary>
        /// Popup max height hint from the standard ComboBox API.
        /// </summary>
        public double MaxDropDownHeight
        {
            get { return (double)GetValue(MaxDropDownHeightProperty); }
            set { SetValue(MaxDropDownHeightProperty, value); }
        }

        /// <summary>
        /// Popup width. When it is not a positive number, the width of the root border is used.
        /// </summary>
        public double DropDownWidth
        {
            get { return (double)GetValue(DropDownWidthProperty); }
            set { SetValue(DropDownWidthProperty, value); }
        }

        /// <summary>
        /// Committed filter string.
        ///
        /// Written back after the user commits a value or closes the dropdown.
        ///
        /// Example:
        /// User types "6"
        /// Text       = "61010001"
        /// UserTypedText = "6"     // readonly dependency property
        /// </summary>
        public string Filter
        {
            get { return (string)GetValue(FilterProperty); }
            set { SetValue(FilterProperty, value); }
        }

        public bool IncludeAll
        {
            get { return (bool)GetValue(IncludeAllProperty); }
            set { SetValue(IncludeAllProperty, value); }
        }

        /// <summary>
        /// Readonly text actually typed by the editable user.
        ///
        /// This is separate from Filter because AutoComplete can change:
        /// - UserTypedText: user-typed prefix
        /// - Text / Filter: can be AutoComplete suffix string
        /// </summary>
        public string UserTypedText
        {
            get { return (string)GetValue(UserTypedTextProperty); }
            private set { SetValue(UserTypedTextPropertyKey, value); }
        }

        public bool ShowToolTip
        {
            get { return (bool)GetValue(ShowToolTipProperty); }
            set { SetValue(ShowToolTipProperty, value); }
        }
        #endregion

        #region Load/Unload

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The items are copied, so later changes inside the caller's collection are not seen
            // until ItemsSource is assigned again. Null gives an empty list.
            FilterComboBox control = (FilterComboBox)d;

            // ItemsSource can be assigned after the first UserControl.Loaded.
            // When that happens, ListBox never receives another Loaded event,
            // so PART_ItemList.ItemsSource can still be null.
            // Re-run the filter here after the binding has actually provided data.
            control._allItems = e.NewValue is IEnumerable<string> items
                ? items.ToList()
                : new List<string>();

            if (control.IsLoaded)
            {
                // If the popup is open while editing, reopen it after filtered items
                // are rebuilt. Programmatic filter updates should not reopen it.
                bool shouldReopenDropDown = control.IsDropDownOpen
                    && !control._filterSetProgrammatically;

                // The argument enables autocompletion, which is what opens the popup again. With
                // it false, the list is rebuilt and the popup keeps its state.
                control.UpdateFilter(shouldReopenDropDown);
            }
        }

        /// <summary>
        /// Keep filtered item list and dropdown position in sync when editability
        /// is changed from non-editable to editable.
        ///
        /// This is important when the combo starts as display-only, opens the
        /// popup, and is then made editable by state transition.
        /// </summary>
        private static void OnIsEditableChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Before load nothing happens here, and OnLoaded applies the mode.
            FilterComboBox control = (FilterComboBox)d;

            if (control.IsLoaded)
            {
                control.UpdateFilter(false);
                control.UpdateInteractionMode();
            }
        }

        /// <summary>
        /// Keep ListBox selection in sync when the bound SelectedItem changes from the caller/ViewModel.
        /// </summary>
        private static void OnSelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FilterComboBox control = (FilterComboBox)d;
            control.SyncSelectedItemToList();
        }

        private static void OnFilterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FilterComboBox control = (FilterComboBox)d;
            string filterText = e.NewValue as string ?? string.Empty;

            // Filter written back by this control: only sync the typed prefix and the committed text.
            if (control._isUpdatingFilter)
            {
                control._userTypedPrefix = filterText;
                control._committedText = filterText;
                return;
            }

            // Programmatic filter updates should not reopen the dropdown.
            control._filterSetProgrammatically = true;
            // Text is written under this guard, so OnTextChanged does not filter with
            // autocompletion. The list is rebuilt below without it.
            control._isUpdatingText = true;
            try
            {
                control.Text = filterText;
                control._committedText = filterText;
                control._userTypedPrefix = filterText;

                if (control.PART_EditableTextBox != null)
                {
                    control.PART_EditableTextBox.Text = filterText;
                    control.PART_EditableTextBox.CaretIndex = filterText.Length;
                }
            }
            finally
            {
                control._isUpdatingText = false;
            }

            // Before load only the fields are set, and OnLoaded builds the list.
            if (control.IsLoaded)
            {
                control.UpdateFilter(false);
            }
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FilterComboBox control = (FilterComboBox)d;

            // TextBox.PreviewTextInput / PreviewKeyDown own normal typing.
            // This callback is retained for programmatic Text changes only.
            if (control._isUpdatingText || !control.IsLoaded)
            {
                return;
            }

            // A caller setting Text while loaded counts as typing the whole value. The popup may
            // open and the value may be completed to a longer item.
            control._filterSetProgrammatically = false;
            control._userTypedPrefix = e.NewValue as string;
            control.UpdateFilter();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            /*   when open EI_Name combobox, set "All" as filter and text and userTypeText of text box if empty */
            if (IncludeAll && string.IsNullOrWhiteSpace(Filter) && string.IsNullOrWhiteSpace(Text))
            {
                // Both guards keep the "All" default from running the change callbacks, so Filter
                // and Text are set without filtering or opening the popup.
                _isUpdatingFilter = true;
                _isUpdatingText = true;
                try
                {
                    Filter = "All";
                    Text = "All";
                    _committedText = "All";
                    _userTypedPrefix = "All";

                    if (PART_EditableTextBox != null)
                    {
                        PART_EditableTextBox.Text = "All";
                        PART_EditableTextBox.CaretIndex = PART_EditableTextBox.Text.Length;
                    }
                }
                finally
                {
                    _isUpdatingFilter = false;
                    _isUpdatingText = false;
                }
            }

            // Whatever Text holds at load, possibly the "All" default, becomes the value
            // RevertText returns to.
            _committedText = Text;
            UpdateFilter(false);
            UpdatePopupWidth();

            UpdateInteractionMode();
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            CloseDropDown();
        }

        private static void OnDropDownWidthChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            FilterComboBox control = (FilterComboBox)d;
            control.UpdatePopupWidth();
        }

        private void OnRootBorderSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdatePopupWidth();
        }

        /// <summary>
        /// Popup width follows DropDownWidth when it is a valid positive number,
        /// otherwise the actual width of the root border.
        /// </summary>
        private void UpdatePopupWidth()
        {
            if (PART_Popup == null || PART_RootBorder == null)
                return;

            double width = DropDownWidth;

            // Example: DropDownWidth 0 (the default) with a 120-wide border gives a 120-wide
            // popup. The border's SizeChanged keeps the width in step.
            if (width <= 0 || double.IsNaN(width) || double.IsInfinity(width))
                width = PART_RootBorder.ActualWidth;

            PART_Popup.Width = width;
        }
        #endregion

        #region Selection sync

        /// <summary>
        /// Returns while the control itself changes the selection, so list-driven and commit-driven
        /// writes do not loop back here. A null item clears the list selection but keeps Text.
        /// </summary>
        private void SyncSelectedItemToList()
        {
            if (_isUpdatingSelection)
                return;

            string? item = SelectedItem;
            if (PART_ItemList == null)
                return;

            _isUpdatingSelection = true;
            try
            {
                PART_ItemList.SelectedItem = item;

                if (item != null)
                {
                    PART_ItemList.ScrollIntoView(item);

                    _isUpdatingText = true;
                    try
                    {
                        Text = item;
                        _committedText = Text;
                        _userTypedPrefix = item;
                        UpdateUserTypedText();
                    }
                    finally
                    {
                        _isUpdatingText = false;
                    }
                }
            }
            finally
            {
                _isUpdatingSelection = false;
            }
            // The popup is closed even for a null item. If it was open, OnPopupClosed can then
            // queue the new Text as Filter.
            CloseDropDown();
        }
        #endregion

        #region TextBox input

        private void OnTextBoxPreviewKeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Down:
                    e.Handled = true;
                    OpenDropDown();
                    // With nothing highlighted (index -1), Down selects the first entry and Up the
                    // last.
                    MoveSelection(1);
                    break;

                case Key.Up:
                    e.Handled = true;
                    OpenDropDown();
                    MoveSelection(-1);
                    break;

                case Key.Enter:
                    e.Handled = true;
                    CommitSelection(true, true);
                    break;

                // Handled here so that Tab commits like Enter and the standard tab navigation does
                // not also run. MoveFocusToNextElement moves focus instead.
                case Key.Tab:
                    e.Handled = true;
                    CommitSelection(true, true);
                    break;

                case Key.Back:
                    /*
                    When IsEditable="False", nothing is done.

                    Backspace cases:

                    1. First Backspace after focus while the committed text is shown:
                       the whole text is cleared and the dropdown stays open.

                    2. Text="61010001", UserTypedText = "6"    // readonly dependency property
                       Backspace removes the AutoComplete suffix -> Text="6".

                    3. Otherwise the last character is removed.
                    */
                    e.Handled = true;
                    // Handled is set in every case, so the native Backspace never runs. In
                    // non-editable mode the key does nothing.
                    if (IsEditable)
                    {
                        if (_clearTextOnFirstBackspace)
                        {
                            ClearTextAndOpenDropDown();
                        }
                        else
                        {
                            RemoveAutoCompletionSuffixOrLastCharAndKeepDropDownOpened();
                        }
                    }
                    break;

                case Key.Delete:
                    e.Handled = true;
                    if (IsEditable)
                    {
                        RemoveAutoCompletionStringWhileKeepDropDownEnabled();
                    }
                    break;

                case Key.Escape:
                    e.Handled = true;
                    CloseDropDown();
                    // In editable mode Escape only closes the popup. If it was open, OnPopupClosed
                    // then writes the current Text to Filter.
                    if (!IsEditable)
                    {
                        // Closed dropdown should not change text.
                        RevertText();
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles real caller typing before the TextBox changes.
        /// This avoids rebuilding Text after every key and losing the native Back/Delete behavior.
        /// </summary>
        private void OnTextBoxPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Returning without setting Handled lets the TextBox apply the input itself. This
            // happens while the control is writing text or when it is not editable.
            if (PART_EditableTextBox == null || _isUpdatingText || !IsEditable)
                return;

            // Later programmatic changes are allowed to open/filter normally.
            _filterSetProgrammatically = false;
            // Any typed character cancels the clear-on-first-Backspace mode set on focus.
            _clearTextOnFirstBackspace = false;

            string prefix = _userTypedPrefix ?? string.Empty;
            string currentText = PART_EditableTextBox.Text ?? string.Empty;

            // When a previous AutoComplete suffix is selected, keep the original typed prefix.
            // Example: user typed "0113", displayed/selected text may be "0113000001".
            // Typing "0" should become "01130", not "0113[suffix]0".
            // When the user selects just part of the text and replaces it, TextBox knows
            // the selection range. Apply that same replacement to the editable TextBox,
            // then rebuild prefix/filter from the replacement result.
            string nextPrefix;

            // Case 1:
            // A previous AutoComplete suffix may still be selected.
            // Example before typing "6":
            // _userTypedPrefix        = "6"
            // PART_EditableTextBox.Text = "61010001"
            // SelectedText      = "1010001"
            // Since Text starts with UserTypedText,
            // pressing "6" should NOT delete selected suffix "1010001".
            // Expected next text/prefix = "66".
            if (currentText.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase) &&
                PART_EditableTextBox.SelectionStart >= prefix.Length)
            {
                // Everything after the typed prefix is dropped before appending, so a selected
                // suffix, or any text after the caret, is discarded. Example: prefix "6" with box
                // "61010001" and "6" typed gives "66".
                nextPrefix = prefix + e.Text;
            }
            else
            {
                // Case 2:
                // Normal replacement logic, usually after user selected text manually
                // or when there is no automatic suffix selection case above.
                // Example: Text="61010001", select "010001", press "2":
                // nextPrefix = "612"
                int selectionStart = PART_EditableTextBox.SelectionStart;
                int selectionLen = PART_EditableTextBox.SelectionLength;

                // Replaces the selected range, or inserts at the caret when nothing is selected.
                // Example: "61010001" with "010001" selected (start 2, length 6) and "2" typed
                // gives "612".
                nextPrefix = currentText.Substring(0, selectionStart) +
                                  e.Text +
                                  currentText.Substring(selectionStart + selectionLen);
            }

            // The whole result counts as typed, so no completed suffix is left to strip
            // afterwards.
            _userTypedPrefix = nextPrefix;

            _isUpdatingText = true;
            try 
            {
                Text = nextPrefix;
                PART_EditableTextBox.Text = nextPrefix;
                PART_EditableTextBox.CaretIndex = nextPrefix.Length;
                PART_EditableTextBox.SelectionStart = nextPrefix.Length;
                PART_EditableTextBox.SelectionLength = 0;
            }
            finally
            {
                _isUpdatingText = false;
            }

            // Filtering with autocompletion may replace Text again and select a new suffix.
            UpdateFilter();
            // The character has already been written above. Marking the event handled stops the
            // TextBox from inserting it a second time.
            e.Handled = true;
        }

        /// <summary>
        /// In non-editable mode the transparent hit area covers the text column and the text box
        /// ignores the mouse, so a click toggles the popup instead of placing a caret. In editable
        /// mode the hit area is collapsed.
        /// </summary>
        private void UpdateInteractionMode()
        {
            if (PART_DisplayHitArea != null)
            {
                PART_DisplayHitArea.Visibility = IsEditable
                    ? Visibility.Collapsed
                    : Visibility.Visible;
            }

            if (PART_EditableTextBox != null)
            {
                PART_EditableTextBox.IsHitTestVisible = IsEditable;
            }
        }

        /// <summary>
        /// Non-editable mode uses a hit area above the display text instead of a separate toggle button.
        /// </summary>
        private void OnDisplayHitAreaMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (IsEditable)
                return;

            if (IsDropDownOpen)
                CloseDropDown();
            else
                OpenDropdownFromUserClick();

            e.Handled = true;
        }

        /// <summary>
        /// Backspace behavior:
        ///
        /// 1. Text holds an AutoComplete suffix beyond the typed prefix: remove the suffix only.
        ///    Text="61010001"
        ///    UserTypedText = "6"    // readonly dependency property
        ///
        ///    Backspace -> Text="6"
        ///
        /// 2. Otherwise remove the last character.
        /// </summary>
        private void RemoveAutoCompletionSuffixOrLastCharAndKeepDropDownOpened()
        {
            if (PART_EditableTextBox == null)
                return;

            // User editing restarts filtering.
            _filterSetProgrammatically = false;

            string text = PART_EditableTextBox.Text ?? string.Empty;
            string baseText = _userTypedPrefix ?? string.Empty;

            // Nothing to remove.
            if (text.Length == 0)
                return;

            string newText;

            // True only when the box holds more than the typed prefix and starts with it, e.g.
            // "61010001" over "6". Then the whole suffix goes. Otherwise the last character goes,
            // wherever the caret is. Example: "612" becomes "61".
            bool removePostfixLetter = (text.Length > baseText.Length) && text.StartsWith(baseText, StringComparison.CurrentCultureIgnoreCase);

            // If editable text contains an appended suffix beyond UserTypedText,
            // remove that suffix only, not the character before it.
            /*
            UserTypedText = "6" and TextBox.Text = 6101000.
            When press Backspace, just restore UserTypedText to "6" and then TextBox.Text == "6",
            do not remove original UserTypedText.
            */
            if (removePostfixLetter)
            {
                newText = baseText;
            }
            else
            {
                // No appended suffix: remove one normal character.
                newText = text.Substring(0, text.Length - 1);
            }

            _isUpdatingText = true;
            try
            {
                _userTypedPrefix = newText;
                Text = newText;
                PART_EditableTextBox.Text = newText;
                PART_EditableTextBox.CaretIndex = newText.Length;
                PART_EditableTextBox.SelectionStart = newText.Length;
                PART_EditableTextBox.SelectionLength = 0;
            }
            finally
            {
                _isUpdatingText = false;
            }

            // Without autocompletion, so the suffix just removed is not appended again at once.
            UpdateFilter(false);
        }

        /// <summary>
        /// Empties Text, the typed prefix and the committed text. The version bump drops any
        /// pending suffix selection that would otherwise act on the empty box.
        /// </summary>
        private void ClearTextAndOpenDropDown()
        {
            _clearTextOnFirstBackspace = false;

            // User editing restarts filtering.
            _filterSetProgrammatically = false;
            _autoCompleteVersion++;

            string empty = string.Empty;

            _userTypedPrefix = empty;
            _isUpdatingText = true;
            try
            {
                Text = empty;

                if (PART_EditableTextBox != null)
                {
                    PART_EditableTextBox.Text = empty;
                    PART_EditableTextBox.CaretIndex = 0;
                    PART_EditableTextBox.SelectionStart = 0;
                    PART_EditableTextBox.SelectionLength = 0;
                }

                _committedText = empty;
                UpdateUserTypedText();
            }
            finally
            {
                _isUpdatingText = false;
            }

            /*
            1. Reset the dropdown item source to all original items.
            2. Keep the popup open.
            */
            UpdateFilter(false);
            // Must follow UpdateFilter. With an empty filter and no "All" entry, UpdateFilter
            // closes the popup.
            OpenDropDown();
        }

        /// <summary>
        /// Delete placement: if Text contains the previous AutoComplete suffix (UserTypedText is a prefix of Text, and UserTypedText.length < Text.length),
        ///             remove all the suffix, i.e. Text should be UserTypedText and caret at end. Otherwise remove a char at the caret position like native delete behavior.
        /// </summary>
        private void RemoveAutoCompletionStringWhileKeepDropDownEnabled()
        {
            if (PART_EditableTextBox == null)
                return;

            // User editing restarts filtering.
            _filterSetProgrammatically = false;

            string text = PART_EditableTextBox.Text ?? string.Empty;
            string baseText = _userTypedPrefix ?? string.Empty;

            /*
            Delete placement: 
            if Text contains the previous AutoComplete suffix (UserTypedText is a prefix of Text, and UserTypedText.length < Text.length),
            remove all the suffix, i.e. Text should be UserTypedText and caret at end. 
            Otherwise remove a char at the caret position like native delete behavior.
            */
            if (text.Length > baseText.Length && text.StartsWith(baseText, StringComparison.CurrentCultureIgnoreCase))
            {
                _isUpdatingText = true;
                try
                {
                    Text = baseText;
                    PART_EditableTextBox.Text = baseText;
                    PART_EditableTextBox.CaretIndex = baseText.Length;
                    PART_EditableTextBox.SelectionStart = baseText.Length;
                    PART_EditableTextBox.SelectionLength = 0;
                }
                finally
                {
                    _isUpdatingText = false;
                }

                // No autocompletion here either, so the suffix is not restored. The typed prefix
                // is unchanged.
                UpdateFilter(false);
                return;
            }

            // Deletes at the caret. At the end of the text nothing happens. Example: "6102" with
            // the caret at 1 becomes "602" and the caret stays at 1.
            int caret = PART_EditableTextBox.CaretIndex;
            if (caret >= text.Length)
                return;

            string newText = text.Substring(0, caret) + text.Substring(caret + 1);

            _isUpdatingText = true;
            try
            {
                _userTypedPrefix = newText;
                Text = newText;
                PART_EditableTextBox.Text = newText;
                PART_EditableTextBox.CaretIndex = caret;
                PART_EditableTextBox.SelectionStart = caret;
                PART_EditableTextBox.SelectionLength = 0;
            }
            finally
            {
                _isUpdatingText = false;
            }

            // Unlike the suffix branch, this rebuild may complete the shortened text again.
            UpdateFilter();
        }

        private void OnTextBoxGotFocus(object sender, RoutedEventArgs e)
        {
            if (!IsEditable || PART_EditableTextBox == null)
                return;

            /*
            When the shown text is still the committed text or the current filter,
            the next Backspace clears the whole text instead of removing one character.
            */
            string currentText = Text ?? string.Empty;
            string origionalSelectedText = _committedText ?? string.Empty;
            string filterText = Filter ?? string.Empty;

            // Only after load, and the comparison ignores case. Example: committed "Gas" with
            // "gas" shown sets the flag.
            _clearTextOnFirstBackspace = this.IsLoaded &&
                (string.Equals(currentText, origionalSelectedText, StringComparison.CurrentCultureIgnoreCase)
                || string.Equals(currentText, filterText, StringComparison.CurrentCultureIgnoreCase));
        }

        private void OnTextBoxLostFocus(object sender, RoutedEventArgs e)
        {
            string current = Text ?? string.Empty;

            // Non-editable ComboBox must not allow arbitrary text.
            if (!IsEditable)
            {
                // Only non-editable mode is checked here. With no committed text there is nothing
                // to return to, so any text stays. Otherwise, text that equals no item (ignoring
                // case) is replaced by the committed text.
                if (string.IsNullOrEmpty(_committedText))
                    return;

                bool noMatchingItem =
                    _allItems.All(x =>
                        !string.Equals(
                            GetItemText(x),
                            current,
                            StringComparison.CurrentCultureIgnoreCase));

                if (noMatchingItem)
                    RevertText();

                return;
            }
        }

        /// <summary>
        /// In editable mode, any close not marked by CommitSelection writes the current Text to
        /// Filter, including an autocompleted suffix. This covers Escape, a click outside, the
        /// toggle button and SyncSelectedItemToList. Example: "6" typed and shown as "61010001",
        /// then a click outside, sets Filter to "61010001".
        /// </summary>
        private void OnPopupClosed(object sender, EventArgs e)
        {
            if (!IsEditable)
                return;

            /*
            First, if a popup list item or Enter is clicked,
            CommitSelection() has already applied the item.
            The popup should NOT auto-apply Text/AutoComplete later.
            */
            if (_filterCommittedByUserAction)
            {
                // The flag covers one close only and is reset here.
                _filterCommittedByUserAction = false;
                return;
            }

            string currentText = Text ?? string.Empty;
            string currentFilter = Filter ?? string.Empty;

            if (!string.Equals(currentText, currentFilter, StringComparison.CurrentCultureIgnoreCase))
            {
                SetFilter(currentText);
            }
        }
        #endregion

        #region ListBox interaction

        private void OnItemListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            /*
            _isUpdatingSelection = true; blocks the change: 
            1. Internal code is selecting an item.
            2. User is clicking the dropdown arrow to show all values. (Because we don't want to change the SelectedItem)
            */
            if (_isUpdatingSelection || _isOpeningDropDown)
                return;

            // A selection the user makes in the list becomes SelectedItem at once. Because of this
            // guard, SyncSelectedItemToList returns early, so Text changes only at commit.
            _isUpdatingSelection = true;
            try
            {
                string? selected = PART_ItemList.SelectedItem as string;
                if (!Equals(SelectedItem, selected))
                {
                    SelectedItem = selected;
                }
            }
            finally
            {
                _isUpdatingSelection = false;
            }
        }

        private void OnItemListMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CommitSelection(true);
        }

        /// <summary>
        /// Hovering highlights the entry under the pointer without changing SelectedItem, so Enter
        /// or a click commits that entry.
        /// </summary>
        private void OnItemListMouseMove(object sender, MouseEventArgs e)
        {
            if (_isUpdatingSelection || PART_ItemList == null)
                return;

            if (e.OriginalSource is not DependencyObject source)
                return;

            ListBoxItem? item = FindVisualParent<ListBoxItem>(source);
            if (item == null)
                return;

            if (PART_ItemList.ItemContainerGenerator.ItemFromContainer(item) is not string value)
                return;

            if (!Equals(PART_ItemList.SelectedItem, value))
            {
                _isUpdatingSelection = true;
                try
                {
                    PART_ItemList.SelectedItem = value;
                }
                finally
                {
                    _isUpdatingSelection = false;
                }
            }
        }

        /// <summary>
        /// Stops at a non-visual element, such as text content, because VisualTreeHelper.GetParent
        /// accepts only Visual and Visual3D.
        /// </summary>
        private static T? FindVisualParent<T>(DependencyObject child) where T : DependencyObject
        {
            DependencyObject? current = child;

            while (current != null)
            {
                if (current is T result)
                    return result;

                if (current is not Visual && current is not Visual3D)
                    return null;

                current = VisualTreeHelper.GetParent(current);
            }

            return null;
        }

        /// <summary>
        /// Depth-first. Returns the first match in child order, or null.
        /// </summary>
        private static T? FindVisualChild<T>(DependencyObject? parent) where T : DependencyObject
        {
            if (parent == null)
                return null;

            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T result)
                    return result;

                T? nested = FindVisualChild<T>(child);
                if (nested != null)
                    return nested;
            }

            return null;
        }
        #endregion

        #region Filter/autocomplete logic

        /// <summary>
        /// The comparison ignores case, so a change in case alone is not written. It checks Filter
        /// as it is now, so two calls before the queued write runs both queue, and the later one
        /// wins.
        /// </summary>
        private void SetFilter(string? value)
        {
            // While the dropdown arrow opens the full list, Filter must not change.
            // The write is deferred so it runs after the current Text/selection update has finished.
            if (_isOpeningDropDown)
                return;

            string newValue = value ?? string.Empty;
            string currentFilter = Filter ?? string.Empty;

            if (string.Equals(newValue, currentFilter, StringComparison.CurrentCultureIgnoreCase))
                return;

            Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    // Makes OnFilterChanged take its sync-only branch instead of rewriting Text
                    // and the box.
                    _isUpdatingFilter = true;
                    try
                    {
                        Filter = newValue;
                    }
                    finally
                    {
                        _isUpdatingFilter = false;
                    }
                }),
                System.Windows.Threading.DispatcherPriority.Background);
        }

        /// <summary>
        /// Rebuilds the dropdown list from the snapshot and UserTypedText. UserTypedText is
        /// refreshed first because the filter reads it. The "All" entry, when offered, is always
        /// first. Example: items [Dual, Gas, Big] with "g" typed give [All, Gas, Big], since Gas
        /// starts with "g" and Big only contains it. An empty filter or a typed "All" lists every
        /// item. With allowAutoComplete false the list is rebuilt without opening the popup or
        /// changing Text.
        /// </summary>
        private void UpdateFilter(bool allowAutoComplete = true, bool showAllWhenNoMatch = false)
        {
            UpdateUserTypedText();

            // Rebuilding drops the list selection; the guard keeps that from clearing SelectedItem.
            bool wasUpdatingSelection = _isUpdatingSelection;
            _isUpdatingSelection = true;

            if (!IsEditable)
            {
                // Non-editable mode ignores the typed text and returns before any popup or
                // autocomplete handling.
                _filteredItems.Clear();

                // Non-editable dropdown shows the full ItemsSource.
                if (IncludeAll)
                {
                    _filteredItems.Add("All");
                }
                foreach (var item in _allItems)
                {
                    _filteredItems.Add(item);
                }

                PART_ItemList.ItemsSource = _filteredItems;
                _isUpdatingSelection = wasUpdatingSelection;
                return;
            }

            string filter = UserTypedText ?? string.Empty;
            bool filterIsAll = string.Equals(filter, "All", StringComparison.CurrentCultureIgnoreCase);

            // Items starting with the filter come first, then items containing it, both sorted case-insensitively.
            // Without a match, or when showAllWhenNoMatch is set, all items are shown without clearing the input.
            bool hasMatch = !showAllWhenNoMatch &&
                            (
                    string.IsNullOrWhiteSpace(filter) ||
                    filterIsAll ||
                    _allItems.Any(x => GetItemText(x).IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
                );

            _filteredItems.Clear();

            if (IncludeAll)
            {
                _filteredItems.Add("All");
            }

            if (!filterIsAll && !string.IsNullOrWhiteSpace(filter) && hasMatch)
            {
                var startMatches = _allItems
                    .Where(x => GetItemText(x).StartsWith(filter, StringComparison.CurrentCultureIgnoreCase))
                    .OrderBy(x => GetItemText(x), StringComparer.CurrentCultureIgnoreCase)
                    .ToList();

                var containsMatches = _allItems
                    .Where(x => !GetItemText(x).StartsWith(filter, StringComparison.CurrentCultureIgnoreCase) &&
                                GetItemText(x).IndexOf(filter, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    .OrderBy(x => GetItemText(x), StringComparer.CurrentCultureIgnoreCase)
                    .ToList();

                foreach (var item in startMatches)
                {
                    _filteredItems.Add(item);
                }

                foreach (var item in containsMatches)
                {
                    _filteredItems.Add(item);
                }
            }
            else
            {
                foreach (var item in _allItems)
                {
                    _filteredItems.Add(item);
                }
            }

            PART_ItemList.ItemsSource = _filteredItems;
            _isUpdatingSelection = wasUpdatingSelection;

            // Empty filter: close the dropdown unless "All" is offered.
            if (string.IsNullOrWhiteSpace(filter))
            {
                // With "All" offered, the popup keeps its state on an empty filter. Otherwise it
                // is closed, which is why callers that want it open must open it afterwards.
                if (IncludeAll == false)
                {
                    CloseDropDown();
                }
                return;
            }

            // Reached only with a non-blank filter. While IncludeAll is set the count is never
            // zero, because "All" is listed. When nothing matches, every item is listed, so the
            // popup still opens but TryAutoComplete finds no start match and leaves Text alone.
            if (_filteredItems.Count > 0 && allowAutoComplete)
            {
                OpenDropDown();
                TryAutoComplete(filter);
            }
        }

        /// <summary>
        /// Keep track of real caller input prefix.
        ///
        /// If AutoComplete appended a suffix like "6" -> "61010001",
        /// UserTypedText remains "6".
        ///
        /// This matters for:
        /// - displaying filtered items
        /// - Escape/LostFocus revert
        /// - Backspace/Delete suffix removal
        /// </summary>
        private void UpdateUserTypedText()
        {
            string text = Text ?? string.Empty;
            string previous = _userTypedPrefix ?? string.Empty;

            // If Text shrank or no longer starts with previous prefix,
            // assume user edited it directly.
            if (previous.Length > text.Length ||
                !text.StartsWith(previous, StringComparison.CurrentCultureIgnoreCase))
            {
                previous = text;
            }

            UserTypedText = previous;
        }

        /// <summary>
        /// Picks the text to complete. "All" wins whenever it is offered and the typed prefix
        /// starts it, so "a" or "al" completes to "All" even when a list item also starts with "a".
        /// Otherwise only the first non-"All" entry is tried. UpdateFilter puts start matches
        /// first, so when there are none, that entry only contains the prefix and no completion
        /// happens.
        /// </summary>
        private void TryAutoComplete(string prefix)
        {
            if (string.IsNullOrEmpty(prefix) || _filteredItems.Count == 0)
                return;

            string? allItem = IncludeAll
                ? _filteredItems.Cast<string>().FirstOrDefault(x =>
                    string.Equals(x, "All", StringComparison.CurrentCultureIgnoreCase))
                : null;

            string? bestMatch = _filteredItems.Cast<string>().FirstOrDefault(x =>
                    !string.Equals(x, "All", StringComparison.CurrentCultureIgnoreCase));

            if (allItem != null &&
                "All".StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase))
            {
                ApplyAutoComplete(prefix, allItem);
                return;
            }

            if (bestMatch == null)
                return;

            string completeText = GetItemText(bestMatch);
            if (!completeText.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase))
                return;

            ApplyAutoComplete(prefix, completeText);
        }

        /// <summary>
        /// Shows completeText in the box with the part after prefix selected, so the next typed
        /// character replaces that suffix. Example: prefix "6" and completeText "61010001" give a
        /// caret at 1 and a 7-character selection. Each call takes a new version. A later call, a
        /// commit, a revert or a clear bumps the version, so this call's deferred steps do nothing.
        /// </summary>
        private void ApplyAutoComplete(string prefix, string completeText)
        {
            int version = ++_autoCompleteVersion;

            _isUpdatingText = true;
            try
            {
                Text = completeText;
                PART_EditableTextBox.Text = completeText;

                // Put the caret right after the typed prefix.
                PART_EditableTextBox.CaretIndex = prefix.Length;

                // Select only the auto-completed suffix.
                // But do NOT set SelectionStart here immediately.
                UpdateUserTypedText();
            }
            finally
            {
                _isUpdatingText = false;

                // Set after UpdateUserTypedText so the field and UserTypedText both end as the
                // typed prefix, not the completed text. Backspace and Delete rely on this to strip
                // only the suffix.
                _userTypedPrefix = prefix;
                UserTypedText = prefix;
            }

            // The selection is applied at ContextIdle, after the Text and binding updates above
            // have been processed, so those updates cannot reset it. The version check drops it if
            // the user has typed or committed in the meantime.
            Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    if (PART_EditableTextBox == null || version != _autoCompleteVersion)
                        return;

                    PART_EditableTextBox.CaretIndex = prefix.Length;
                    PART_EditableTextBox.SelectionStart = prefix.Length;
                    // Covers only the appended part: 8 - 1 = 7 for "6" and "61010001".
                    PART_EditableTextBox.SelectionLength = completeText.Length - prefix.Length;

                    // Second deferred pass: ensure the visible selection starts
                    // at the beginning of the edit box after Text/filter work unwinds.
                    Dispatcher.BeginInvoke(
                        new Action(() =>
                        {
                            if (version != _autoCompleteVersion)
                                return;

                            // Returns null when the TextBox template has no ScrollViewer, and
                            // nothing scrolls then.
                            FindVisualChild<ScrollViewer>(PART_EditableTextBox)
                                ?.ScrollToHorizontalOffset(0);
                        }),
                        System.Windows.Threading.DispatcherPriority.ContextIdle);
                }),
                System.Windows.Threading.DispatcherPriority.ContextIdle);
        }

        /// <summary>
        /// Wraps around. Example with 4 entries: Down from index 3 goes to 0, and Up from 0 goes to
        /// 3. The guard keeps SelectedItem unchanged until a commit.
        /// </summary>
        private void MoveSelection(int direction)
        {
            if (PART_ItemList.Items.Count == 0)
                return;

            int index = PART_ItemList.SelectedIndex + direction;

            if (index < 0)
                index = PART_ItemList.Items.Count - 1;
            else if (index >= PART_ItemList.Items.Count)
                index = 0;

            _isUpdatingSelection = true;
            try
            {
                PART_ItemList.SelectedIndex = index;
            }
            finally
            {
                _isUpdatingSelection = false;
            }

            PART_ItemList.ScrollIntoView(PART_ItemList.SelectedItem);
        }

        private void CommitSelection(bool setFilterFromSelected = false, bool moveFocus = false)
        {
            _filterSetProgrammatically = false;
            // Drops any pending suffix selection from an earlier autocomplete, so it cannot
            // re-select text after the commit.
            _autoCompleteVersion++;

            // Hovering and arrow keys set this selection without changing SelectedItem, so a
            // commit applies whatever was last highlighted.
            string? selected = PART_ItemList.SelectedItem as string;

            // Keep typed text if no item is selected.
            // This makes Enter/Tab keep a typed value even when it is not in the list.
            string newText = selected is null
                ? PART_EditableTextBox?.Text ?? Text ?? string.Empty
                : GetItemText(selected);
            bool selectionChanged = selected != null && !Equals(SelectedItem, selected);
            bool shouldCommitFilter = selectionChanged || setFilterFromSelected || selected is null;

            /*
            When the user clicks a popup list item or presses Enter to apply the selected item,
            the filter is committed as well.

            Mark this popup close as user-committed.
            This prevents Popup.Closed from applying Text later and overwriting
            the selected item.
            */
            if (shouldCommitFilter && IsDropDownOpen)
            {
                _filterCommittedByUserAction = true;
            }

            // The flag must be set before the popup closes. Closing raises Popup.Closed, and
            // OnPopupClosed would otherwise write the current Text to Filter itself.
            CloseDropDown();
            _isUpdatingText = true;
            // With this guard, the SelectedItem write below returns early in
            // SyncSelectedItemToList instead of setting Text and closing the popup again. The text
            // guard keeps OnTextChanged from re-filtering with autocompletion.
            _isUpdatingSelection = true;
            _isUpdatingFilter = true;
            try
            {
                Text = newText;
                if (PART_EditableTextBox != null)
                {
                    PART_EditableTextBox.CaretIndex = newText.Length;
                    PART_EditableTextBox.SelectionStart = newText.Length;
                    PART_EditableTextBox.SelectionLength = 0;
                }

                if (selectionChanged)
                {
                    SelectedItem = selected;
                }

                _committedText = newText;
                _userTypedPrefix = newText;

                if (shouldCommitFilter)
                {
                    // SetFilter only queues the write. Filter changes after this method returns,
                    // under its own guard, so OnFilterChanged only syncs the prefix and the
                    // committed text.
                    SetFilter(newText);
                }

                UpdateUserTypedText();
            }
            finally
            {
                _isUpdatingText = false;
                _isUpdatingSelection = false;
                _isUpdatingFilter = false;
            }

            // Move focus on to the next element after Enter/Tab.
            if (moveFocus)
            {
                MoveFocusToNextElement();
            }
        }

        /// <summary>
        /// Moves from whatever has keyboard focus, normally the text box, to the next element in
        /// tab order.
        /// </summary>
        private void MoveFocusToNextElement()
        {
            if (System.Windows.Input.Keyboard.FocusedElement is UIElement element)
            {
                element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
            }
        }

        /// <summary>
        /// Restores the last committed text and cancels any pending suffix selection. The guard
        /// keeps OnTextChanged from filtering. Filter and the list are left as they are.
        /// </summary>
        private void RevertText()
        {
            _filterSetProgrammatically = false;
            _autoCompleteVersion++;

            _isUpdatingText = true;
            try
            {
                Text = _committedText;
                UpdateUserTypedText();
            }
            finally
            {
                _isUpdatingText = false;
            }
        }

        private void OpenDropDown()
        {
            IsDropDownOpen = true;
        }

        private void CloseDropDown()
        {
            IsDropDownOpen = false;
        }

        /// <summary>
        /// Null entries compare as empty text.
        /// </summary>
        private static string GetItemText(string item)
        {
            return item ?? string.Empty;
        }
        #endregion

        #region Dropdown button

        private void OnToggleButtonClick(object sender, RoutedEventArgs e)
        {
            if (IsDropDownOpen)
            {
                CloseDropDown();
                return;
            }

            // Rebuilding the list can raise SelectionChanged on the ListBox. This guard keeps that
            // from clearing SelectedItem and keeps SetFilter from writing Filter. The list is
            // filtered by the current typed prefix, without autocompletion.
            _isOpeningDropDown = true;

            try
            {
                // Show full list, but do NOT modify Text / Filter / TextBox.
                UpdateFilter(false);
            }
            finally
            {
                _isOpeningDropDown = false;
            }

            // Opened after the rebuild because UpdateFilter may close the popup on an empty
            // filter.
            OpenDropDown();
        }

        /// <summary>
        /// User explicitly opened the dropdown by clicking the display area.
        ///
        /// Show every '_allItems' item when the current text matches nothing, preserve current input,
        /// and keep focus in TextBox so the user can continue editing.
        /// </summary>
        private void OpenDropdownFromUserClick()
        {
            if (IsDropDownOpen)
                return;

            _isOpeningDropDown = true;
            try
            {
                string? selectedBeforeOpen = SelectedItem;
                string currentText = Text ?? string.Empty;
                // True only in editable mode with non-blank text that no item contains. Then every
                // item is listed.
                bool currentTextNotInItems =
                    IsEditable &&
                    !string.IsNullOrWhiteSpace(currentText) &&
                   _allItems.All(x =>
                    {
                        string item = GetItemText(x);
                        return !item.StartsWith(currentText, StringComparison.CurrentCultureIgnoreCase) &&
                               item.IndexOf(currentText, StringComparison.CurrentCultureIgnoreCase) < 0;
                    });

                UpdateFilter(false, currentTextNotInItems);

                // Rebuilding the list drops the ListBox selection, so the previous SelectedItem is
                // highlighted again when it is still listed.
                if (PART_ItemList != null && selectedBeforeOpen != null &&
                    PART_ItemList.Items.Contains(selectedBeforeOpen))
                {
                    PART_ItemList.SelectedItem = selectedBeforeOpen;
                    PART_ItemList.ScrollIntoView(selectedBeforeOpen);
                }

                OpenDropDown();
                PART_EditableTextBox?.Focus();
            }
            finally
            {
                _isOpeningDropDown = false;
            }
        }
        #endregion
    }
}
