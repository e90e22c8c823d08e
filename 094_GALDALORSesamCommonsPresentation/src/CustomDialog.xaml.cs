/*
 * Builds a settings dialog at runtime and reads the edited values back by key. Calls must come in
 * order: AddTab sets the current panel, AddGroup adds a two-column grid to that panel, and each
 * AddProperty adds one row to the latest grid. Calling AddGroup before any AddTab, or AddProperty
 * before any AddGroup, hits a null current panel or grid. Every editor is stored under its key,
 * and the indexer reads back its current contents. The OK and Cancel handlers set DialogResult and
 * close the window.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GALDALOR.Sesam.Commons.Presentation.Controls
{
    /// <summary>
    /// Interaction logic for CustomDialog.xaml
    /// </summary>
    public partial class UserDialog : Window
    {
        public UserDialog() { InitializeComponent(); }

        /// <summary>
        /// Throws InvalidOperationException for an unknown key. Returns a string for text editors
        /// and a nullable bool for checkboxes, never the original value's type.
        /// </summary>
        public object this[string key] { get { return GetValue(key); } }

        /// <summary>
        /// Column 0 sizes to the widest caption and column 1 takes the remaining width. Later
        /// properties go into this grid until the next AddGroup.
        /// </summary>
        public void AddGroup(string header)
        {
            GroupBox gb = new GroupBox { Header = header };
            this.CurrentPanel.Children.Add(gb);

            Grid grid = new Grid();
            ColumnDefinition colDef1 = new ColumnDefinition();
            ColumnDefinition colDef2 = new ColumnDefinition();
            colDef1.Width = GridLength.Auto;
            colDef2.Width = new GridLength(1, GridUnitType.Star);
            grid.ColumnDefinitions.Add(colDef1);
            grid.ColumnDefinitions.Add(colDef2);
            gb.Content = grid;
            gb.Padding = new Thickness(2);
            gb.Margin = new Thickness(4);

            this.CurrentGroupGrid = grid;
        }

        public void AddProperty(string key, object value)
        { AddProperty(key, value, key, null); }

        /// <summary>
        /// Each key can be added once, because Dictionary.Add throws ArgumentException on a
        /// repeated key.
        /// </summary>
        private readonly Dictionary<string, UIElement> editors = new Dictionary<string, UIElement>();
        private readonly Dictionary<string, bool> isString = new Dictionary<string, bool>();
        private readonly Dictionary<string, object> originalValues = new Dictionary<string, object>();

        /// <summary>
        /// A null caption falls back to the key. A bool value gets a CheckBox that carries its own
        /// caption. Any other value, including null, gets a caption label plus a TextBox holding
        /// value.ToString(); for example, 5 shows as "5" and is read back as the string "5".
        /// </summary>
        public void AddProperty(string key, object value, string caption, string tooltip)
        {
            if (caption == null) caption = key;

            Label label = null;
            UIElement editor = null;
            // Create editor with caption, as usable
            if (value is bool)
                editor = CreateEditor((bool) value, caption, tooltip);
            if (editor == null)
            {
                label = CreateCaption(caption, tooltip);
                editor = CreateEditor(value == null ? null : value.ToString());
            }

            RowDefinition rowDef = new RowDefinition();
            rowDef.Height = GridLength.Auto;
            CurrentGroupGrid.RowDefinitions.Add(rowDef);

            // The new row is the last one, so the third property in a group lands in row 2.
            int rowCnt = CurrentGroupGrid.RowDefinitions.Count - 1;
            if (label != null)
            {
                Grid.SetColumn(label, 0);
                Grid.SetRow(label, rowCnt);
                Grid.SetColumn(editor, 1);
                Grid.SetRow(editor, rowCnt);
            }
            else
            {
                // A checkbox shows its own caption, so it spans both columns instead of sitting
                // beside a label.
                Grid.SetColumn(editor, 0);
                Grid.SetColumnSpan(editor, 2);
                Grid.SetRow(editor, rowCnt);
            }

            if (label != null)
                CurrentGroupGrid.Children.Add(label);
            CurrentGroupGrid.Children.Add(editor);

            // A repeated key throws here, after the row and controls have already been added to
            // the grid.
            editors.Add(key, editor);
            originalValues.Add(key, value);
        }

        public void AddStringProperty(string key, object value)
        {
            AddProperty(key, value, key, null);
            // This flag is set only after AddProperty returns, so a key that throws as a duplicate
            // is not marked.
            isString[key] = true;
        }

        private Label CreateCaption(string caption, string tooltip)
        {
            return new Label { Content = caption, ToolTip = tooltip, VerticalAlignment = VerticalAlignment.Top }; ;
        }

        private UIElement CreateEditor(string value)
        {
            TextBox txt = new TextBox();
            if (value != null) txt.Text = value;
            txt.Margin = new Thickness(2);
            return txt;
        }

        private UIElement CreateEditor(bool value, string caption, string tooltip)
        {
            return new CheckBox
            {
                Content = caption,
                ToolTip =  tooltip,
                VerticalAlignment = VerticalAlignment.Top,
                IsChecked = value,
                Margin = new Thickness(8, 4, 4, 4),
                Focusable = false
            };
        }

        /// <summary>
        /// The tab content scrolls vertically only, so groups stack top to bottom and wrap to the
        /// tab's width. CurrentGroupGrid is not reset here, so AddProperty before the next AddGroup
        /// still writes into the previous tab's grid.
        /// </summary>
        public void AddTab(string header)
        {
            TabItem tab = new TabItem { Header = header };
            this.Tabs.Items.Add(tab);

            ScrollViewer viewer = new ScrollViewer();
            viewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            viewer.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            viewer.Focusable = false;

            StackPanel panel = new StackPanel();
            panel.Orientation = Orientation.Vertical;
            viewer.Content = panel;

            tab.Content = viewer;

            this.CurrentPanel = panel;
        }
        
        private Panel CurrentPanel = null;
        private Grid CurrentGroupGrid = null;

        #region GetValue

        private object GetValue(string key)
        {
            if (!this.editors.ContainsKey(key))
                throw new InvalidOperationException(
                    string.Format("Property {0} is unknown.", key));
            if (editors[key] is TextBox) {
                var ctl = (TextBox)this.editors[key];
                return ctl.Text;
            }
            if (editors[key] is CheckBox) {
                var ctl = (CheckBox)this.editors[key];
                return ctl.IsChecked;
            }
            // Only TextBox and CheckBox editors are ever created, so this branch returns null only
            // for other element types.
            return null;
        }

        #endregion
        #region Event handlers

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            this.Close();
        }

        #endregion
    }
}
