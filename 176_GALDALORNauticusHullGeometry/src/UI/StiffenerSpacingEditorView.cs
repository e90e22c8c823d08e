using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GALDALOR.Nauticus.HullGeometry.UI
{
    /// <summary>
    /// Asks, in mm, for the first stiffener's distance from the panel start and the spacing
    /// between the stiffeners (bound to the data context); OK closes with a true dialog result.
    /// </summary>
    public class StiffenerSpacingEditorView : Window
    {
        public StiffenerSpacingEditorView()
        {
            Title = "Modify spacings";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var panel = new StackPanel { Margin = new Thickness(8) };
            foreach (var name in new[] { "DistanceToPreviousNode", "SpacingBetween" })
            {
                panel.Children.Add(new TextBlock { Text = name == "SpacingBetween" ? "Spacing [mm]" : "Distance from panel start [mm]" });
                var box = new TextBox { MinWidth = 120, Margin = new Thickness(0, 2, 0, 6) };
                box.SetBinding(TextBox.TextProperty, new Binding(name + ".ValueInMillimeter"));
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
