/*
 * Defines two attached bool properties for WPF text boxes. AutoScrollToEnd set to true hooks
 * TextChanged and Loaded so the box scrolls to its end when loaded and after each text change;
 * SelectAllOnFocus set to true hooks keyboard focus and preview mouse-down so the whole text is
 * selected when the box is entered. The change callbacks attach the handlers when the value
 * becomes true and detach them when it becomes false, and on an object that is not a TextBox the
 * properties have no effect.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GALDALOR.Commons.Plugin.Container
{
    public class TextBoxExtenders
    {
        /// <summary>
        /// Both properties default to false, and WPF runs the change callback only when the value
        /// actually changes, so the handlers are attached once per box.
        /// </summary>
        public static readonly DependencyProperty AutoScrollToEndProperty =
            DependencyProperty.RegisterAttached("AutoScrollToEnd", typeof(bool), typeof(TextBoxExtenders), new UIPropertyMetadata(false, OnAutoScrollToEndChanged));

        public static readonly DependencyProperty SelectAllOnFocusProperty =
            DependencyProperty.RegisterAttached("SelectAllOnFocus", typeof(bool), typeof(TextBoxExtenders), new UIPropertyMetadata(false, OnSelectAllOnFocusChanged));

        public static bool GetAutoScrollToEnd(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoScrollToEndProperty);
        }

        public static bool GetSelectAllOnFocus(DependencyObject obj)
        {
            return (bool)obj.GetValue(SelectAllOnFocusProperty);
        }

        public static void SetAutoScrollToEnd(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoScrollToEndProperty, value);
        }

        public static void SetSelectAllOnFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(SelectAllOnFocusProperty, value);
        }

        private static void OnAutoScrollToEndChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBox = d as TextBox;
            if (textBox != null)
            {
                // The handlers are static methods, so -= removes exactly the delegate that +=
                // added.
                if ((bool)e.NewValue)
                {
                    textBox.TextChanged += OnTextChanged;
                    textBox.Loaded += OnLoaded;
                }
                else
                {
                    textBox.TextChanged -= OnTextChanged;
                    textBox.Loaded -= OnLoaded;
                }
            }
        }

        private static void OnSelectAllOnFocusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBox = d as TextBox;
            if (textBox != null)
            {
                if ((bool)e.NewValue)
                {
                    textBox.GotKeyboardFocus += OnGetKeyboardFocus;
                    textBox.PreviewMouseLeftButtonDown += OnMouseLeftButtonDown;
                }
                else
                {
                    textBox.GotKeyboardFocus -= OnGetKeyboardFocus;
                    textBox.PreviewMouseLeftButtonDown -= OnMouseLeftButtonDown;
                }
            }
        }

        /// <summary>
        /// A click on an unfocused box selects all and focuses it, and marking the event handled
        /// stops the click from placing the caret and clearing that selection; once focus is
        /// inside, clicks behave normally.
        /// </summary>
        private static void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
                return;
            if (!textBox.IsKeyboardFocusWithin)
            {
                textBox.SelectAll();
                textBox.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Covers focus arriving by keyboard, such as with Tab, as well as the Focus call in the
        /// mouse handler.
        /// </summary>
        private static void OnGetKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
                return;
            textBox.SelectAll();
        }

        /// <summary>
        /// Scrolls text that was already set before the box was loaded.
        /// </summary>
        private static void OnLoaded(object sender, RoutedEventArgs e)
        {
            ScrollToEnd(sender);
        }

        private static void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            ScrollToEnd(sender);
        }

        private static void ScrollToEnd(object sender)
        {
            var textBox = sender as TextBox;
            if (textBox != null)
            {
                textBox.ScrollToEnd();
            }
        }
    }
}
