/*
 * Builds in code a dialog whose two text boxes are bound to its own StartID and Increment
 * properties, so a caller reads those properties after ShowDialog returns true.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GALDALOR.Nauticus.HullGeometry.UI
{
    /// <summary>
    /// Asks for the first ID and the increment with which selected stiffeners are renumbered; OK
    /// closes with a true dialog result, Cancel or closing with false.
    /// </summary>
    public class StiffenerIDsEditorView : Window
    {
        public int StartID { get; set; }

        /// <summary>
        /// Starts at 1, so a dialog accepted untouched steps by one; StartID starts at 0.
        /// </summary>
        public int Increment { get; set; } = 1;

        public StiffenerIDsEditorView()
        {
            Title = "Renumber stiffeners";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var panel = new StackPanel { Margin = new Thickness(8) };
            foreach (var name in new[] { nameof(StartID), nameof(Increment) })
            {
                panel.Children.Add(new TextBlock { Text = name == nameof(StartID) ? "Start ID" : "Increment" });
                var box = new TextBox { MinWidth = 120, Margin = new Thickness(0, 2, 0, 6) };
                // Source = this binds to the window's own properties rather than a DataContext;
                // TextBox.Text binds both ways by default, and text that is not an integer leaves
                // the property unchanged.
                box.SetBinding(TextBox.TextProperty, new Binding(name) { Source = this });
                panel.Children.Add(box);
            }
            var ok = new Button { Content = "OK", IsDefault = true, MinWidth = 60 };
            ok.Click += (s, e) => DialogResult = true;
            panel.Children.Add(ok);
            panel.Children.Add(new Button { Content = "Cancel", IsCancel = true, MinWidth = 60, Margin = new Thickness(0, 4, 0, 0) });
            Content = panel;
        }
    }
}
