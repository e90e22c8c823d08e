/*
 * Lays out a WPF window in code: a wrapped message at the top, an OK button docked at the bottom,
 * and a read-only, scrollable box holding the exception's full text that fills the rest.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.ApplicationMenuBase.UserControls
{
    /// <summary>
    /// A dialog showing a message over the details of an exception (its type, message and stack, with the inner ones).
    /// </summary>
    public class ExceptionViewer : Window
    {
        public ExceptionViewer(string message, Exception exception, Window owner)
        {
            Title = "Exception";
            Width = 700;
            Height = 450;
            // WPF throws when Owner is set to a window that was never shown, so a null or unloaded
            // owner leaves the dialog unowned at its default position.
            if (owner != null && owner.IsLoaded)
            {
                Owner = owner;
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }

            // IsDefault and IsCancel let both Enter and Escape close the dialog.
            var ok = new Button { Content = "OK", IsDefault = true, IsCancel = true, Width = 80, Margin = new Thickness(6), HorizontalAlignment = HorizontalAlignment.Right };
            ok.Click += (s, e) => Close();
            var panel = new DockPanel();
            DockPanel.SetDock(ok, Dock.Bottom);
            panel.Children.Add(ok);
            var text = new TextBlock { Text = message, Margin = new Thickness(6), TextWrapping = TextWrapping.Wrap };
            DockPanel.SetDock(text, Dock.Top);
            panel.Children.Add(text);
            panel.Children.Add(new TextBox
            {
                Text = exception?.ToString() ?? string.Empty,
                IsReadOnly = true,
                Margin = new Thickness(6),
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Auto
            });
            Content = panel;
        }
    }
}
