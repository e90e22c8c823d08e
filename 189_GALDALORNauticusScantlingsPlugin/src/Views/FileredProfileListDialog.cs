/*
 * A dialog for picking a profile name from a list, filtered as the user types. The filter text is
 * kept in a static property, so the next dialog opens with the last filter already applied. The
 * dialog is its own DataContext and raises change notices for the filter, the filtered list and
 * the selection. OK, a double-click or the "more" button set DialogResult to true, which closes
 * the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views {
    public partial class FileredProfileListDialog : Window, INotifyPropertyChanged {
        string _selected;
        public string SelectedItem {
            get {
                return _selected;
            }
            set {
                _selected = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Shared by every instance of the dialog; each change to Filter writes it here.
        /// </summary>
        public static string LastFilter { get; set; }

        string _filter;
        public string Filter {
            get { return _filter; }
            set {
                _filter = value;
                // FilteredList is computed, not stored, so its change is raised by hand to make
                // the list re-read it.
                RaisePropertyChanged(); RaisePropertyChanged("FilteredList");
                LastFilter = _filter;
            }
        }

        public IEnumerable<string> List { get; set; }

        public IEnumerable<string> FilteredList {
            get {
                if (string.IsNullOrWhiteSpace(_filter))
                    return List;
                // Matches a substring anywhere, ignoring case under the current culture; for
                // example, a filter of "hp" keeps "HP200x10". A blank or whitespace filter returns
                // List unfiltered.
                return List.Where(p => p.IndexOf(_filter, StringComparison.CurrentCultureIgnoreCase) >= 0);
            }
        }

        public FileredProfileListDialog() {
            InitializeComponent();

            // Restores the previous filter before the DataContext is set, so the first binding
            // pass already sees it.
            Filter = LastFilter;

            DataContext = this;
        }
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = "") {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private void ClearButton_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e) => filterTxt.Text = string.Empty;
        #endregion

        private void ButtonMore_Click(object sender, RoutedEventArgs e) {
            // Returns a fixed text instead of a list entry, so the caller must check for this
            // value to tell the "more" request apart from a real profile.
            SelectedItem = "Get more profiles...";
            ButtonOK_Click(this, null);
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e) {
            DialogResult = true;
        }

        private void ListBox_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            ButtonOK_Click(this, null);
        }

        private void listbox_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            EnableDisableOK();
        }

        private void EnableDisableOK() {
            // OK is enabled only while a list entry is selected.
            okbutton.IsEnabled = listbox.SelectedIndex >= 0;
        }
    }
}
