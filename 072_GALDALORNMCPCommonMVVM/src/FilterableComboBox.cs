/*
 * Extends an editable combo box of strings. Typing opens the drop-down, and leaving the box with
 * text that no item contains resets the text to "All". On load, when IncludeAll is set, an "All"
 * entry is put first unless an item already contains that word. The template's text box is then
 * hooked so that its changes open the list. Choosing an item copies the string into the text, and
 * the drop-down's close is passed on through FilterableDropDownClosed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GALDALOR.NMCP.Common.MVVM
{
    public class FilterableComboBox : ComboBox
    {
        /// <summary>
        /// Defaults to true, so the "All" entry and the fallback to it apply unless turned off.
        /// </summary>
        private static DependencyProperty IncludeAllProperty = DependencyProperty.Register("IncludeAll", typeof(bool),
                                                                                       typeof(FilterableComboBox),
                                                                                       new PropertyMetadata(true));


        // Declare the event
        public event EventHandler FilterableDropDownClosed;

        private CollectionView _filteredView;
        private TextBoxBase _textbox;

        public FilterableComboBox()
        {
            IsEditable = true;
            this.IsTextSearchEnabled = true;
            this.IsTextSearchCaseSensitive = false;
            this.Loaded += new RoutedEventHandler(FilterableComboBox_Loaded);

            this.LostFocus += new RoutedEventHandler(FilterableComboBox_LostFocus);


            this.SelectionChanged += FilterableComboBox_SelectionChanged;

            this.DropDownClosed += (s, e) => FilterableDropDownClosed?.Invoke(this, e);

        }


        public bool IncludeAll
        {
            set { SetValue(IncludeAllProperty, value); }
            get { return (bool)GetValue(IncludeAllProperty); }
        }

        private void FilterableComboBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (!this.IsEditable)
                return;
            if (this.IncludeAll == true)
            {
                // Items match by case-insensitive substring, so "ap" keeps "Apple". With no
                // ItemsSource the result is null rather than false, so the text stays.
                if (!string.IsNullOrEmpty(this.Text) && ItemsSource?.Cast<string>()?.Any(MatchesText) == false)
                {
                    this.Text = "All";
                }
            }
        }
        private void FilterableComboBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // A cleared selection, or one that is not a string, sets Text to null.
            this.Text = this.SelectedItem as string;
        }
        private void FilterableComboBox_Loaded(object sender, RoutedEventArgs e)
        {

            if (IncludeAll && this.ItemsSource != null)
            {
                // This check is a case-sensitive substring test, so an item such as "All items"
                // also prevents the insert.
                if (this.ItemsSource?.Cast<string>()?.Any(t => t?.Contains("All") == true) == false)
                {
                    // The items are replaced by a new list, which leaves the original collection
                    // unchanged. Every item must be a string, or Cast throws.
                    this.ItemsSource = new List<string>(new string[] { "All" }.Concat(this.ItemsSource.Cast<string>()));
                }
            }

            if (_filteredView == null)
            {
                _filteredView = CollectionViewSource.GetDefaultView(this.ItemsSource) as CollectionView;
            }

            if (IsEditable)
            {
                _textbox = Template.FindName("PART_EditableTextBox", this) as TextBoxBase;
                if (_textbox != null)
                {
                    _textbox.TextChanged += new TextChangedEventHandler(textbox_TextChanged);
                }
            }
        }

        private bool MatchesText(string t)
        {
            if (t == null)
                return false;
            var b = t.ToUpper();
            return b?.Contains(Text?.ToUpper()) == true;
        }
        private void textbox_TextChanged(object sender, TextChangedEventArgs e)
        {
            IsDropDownOpen = true;
        }
    }
}
