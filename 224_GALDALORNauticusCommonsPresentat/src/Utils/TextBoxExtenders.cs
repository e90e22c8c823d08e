/*
 * Defines two attached bool properties for TextBox. AutoScrollToEnd hooks TextChanged and Loaded,
 * so the box scrolls to its end when it loads and after every text change. SelectAllOnFocus hooks
 * GotKeyboardFocus and PreviewMouseLeftButtonDown, so the whole text is selected when the box
 * gains focus, including by a click. Each change callback subscribes when the value becomes true
 * and unsubscribes when it becomes false. On targets that are not a TextBox, the values are stored
 * but have no effect.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils
{
    public class TextBoxExtenders
    {
        /// <summary>
        /// The default is false, and the changed callback fires only on a real change. Setting true
        /// twice therefore does not subscribe the handlers twice.
        /// </summary>
        public static readonly DependencyProperty AutoScrollToEndProperty = DependencyProperty.RegisterAttached("AutoScrollToEnd", typeof(bool), typeof(TextBoxExtenders), new UIPropertyMetadata(false, OnAutoScrollToEndChanged));
        public static bool GetAutoScrollToEnd(DependencyObject obj)
        {
            return (bool)obj.GetValue(AutoScrollToEndProperty);
        }

        public static void SetAutoScrollToEnd(DependencyObject obj, bool value)
        {
            obj.SetValue(AutoScrollToEndProperty, value);
        }

        public static readonly DependencyProperty SelectAllOnFocusProperty = DependencyProperty.RegisterAttached("SelectAllOnFocus", typeof(bool), typeof(TextBoxExtenders), new UIPropertyMetadata(false, OnSelectAllOnFocusChanged));
        public static bool GetSelectAllOnFocus(DependencyObject obj)
        {
            return (bool)obj.GetValue(SelectAllOnFocusProperty);
        }

        public static void SetSelectAllOnFocus(DependencyObject obj, bool value)
        {
            obj.SetValue(SelectAllOnFocusProperty, value);
        }

        private static void OnAutoScrollToEndChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast is checked because attached properties can be set on any DependencyObject.
            if (d is TextBox textBox)
            {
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
            if (d is TextBox textBox)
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

        private static void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var textBox = sender as TextBox;
            
            if (textBox == null)
            {
                return;
            }
            // This acts only on a click into an unfocused box. Marking the preview event handled
            // stops the TextBox's own mouse-down handling from placing the caret and collapsing
            // the selection. Clicks in an already focused box pass through, so the caret can still
            // be positioned.
            if (!textBox.IsKeyboardFocusWithin)
            {
                textBox.SelectAll();
                textBox.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// This covers focus arriving from the keyboard, such as Tab. After a click, the Focus call
        /// in OnMouseLeftButtonDown also raises this event, so SelectAll runs twice.
        /// </summary>
        private static void OnGetKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var textBox = sender as TextBox;
            if (textBox == null)
            {
                return;
            }
            textBox.SelectAll();
        }

        /// <summary>
        /// Loaded also scrolls text that is already present when the box appears, not only text
        /// added later.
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
            if (sender is TextBox textBox)
            {
                textBox.ScrollToEnd();
            }
        }
    }
}
