using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// The floating dialog of a stiffener's PSM positions: the spans its data context works out (Span, Span2ndAft,
    /// Span2ndFwd) and a Close button that tells its owner through OnClose.
    /// </summary>
    public class StiffenerPSMPositions : UserControl
    {
        public event Action OnClose;

        public StiffenerPSMPositions()
        {
            var panel = new StackPanel { Margin = new Thickness(5) };
            foreach (var name in new[] { "Span", "Span2ndAft", "Span2ndFwd" })
            {
                var row = new TextBlock();
                row.SetBinding(TextBlock.TextProperty, new Binding(name) { StringFormat = name + ": {0:0} mm" });
                panel.Children.Add(row);
            }
            var close = new Button { Content = "Close", Margin = new Thickness(0, 5, 0, 0) };
            close.Click += (sender, e) => OnClose?.Invoke();
            panel.Children.Add(close);
            Content = panel;
        }
    }
}
