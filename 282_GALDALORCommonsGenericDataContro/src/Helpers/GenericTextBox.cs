/*
 * Provides a TextBox that takes its style from the library's shared resource dictionary and turns
 * Enter into a move to the next control. Each constructor looks up a style by key and subscribes
 * GenericKeyDown. On Enter, that handler injects a synthetic Tab key-down through the input
 * manager, so WPF's normal focus navigation runs, and it marks the original key event handled.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using KeyEventArgs = System.Windows.Input.KeyEventArgs;

namespace GALDALOR.Commons.GenericDataControl.Helpers
{
    /// <summary>
    /// Molded GenericTextbox.  It supplies ResourceDictionary information in the constructor, and pressing the enter
    /// key will also cause tabbing to the next control.
    /// </summary>
    public class GenericTextBox : TextBox
    {
        /// <summary>
        /// Loaded once per type and shared by all instances; both constructors read styles from it
        /// by key, and a key that is absent yields a null Style.
        /// </summary>
        private static readonly ResourceDictionary ResourceDictionary = new ResourceDictionary()
        {
            Source = new Uri("pack://application:,,,/GALDALOR.Commons.GenericDataControl;component/Resources/GenericDictionary.xaml")
        };

        /// <summary>
        /// default constructor
        /// </summary>
        public GenericTextBox()
        {
            Style = ResourceDictionary["FieldTextInput"] as Style;

            KeyDown += GenericKeyDown;
        }

        /// <summary>
        /// Constructor passing in a style.  If not specified, defaults to FieldTextInput
        /// </summary>
        /// <param name="style"></param>
        public GenericTextBox(string style = "FieldTextInput")
        {
            Style = ResourceDictionary[style] as Style;
            KeyDown += GenericKeyDown;
        }

        private void GenericKeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Enter)
            {
                // This send the tab key.  If I set KeyboardNavigation.TabNavigation to Cycle,
                // then the use will have to type ctrl-tab if they ever request a tab key in the box. 
                // Given a choice of emulating Enter and losing tab, or allowing tab but losing Enter, 
                // I'll go with this method as its the way people interact with the tool already
                Send(Key.Tab);
                // Marking Enter handled keeps later handlers on the route from also reacting to
                // it.
                e.Handled = true;
            }
        }
        private static void Send(Key key)
        {
            // With no primary keyboard or no active presentation source there is nothing to route
            // the event through, so the key is silently dropped.
            if (Keyboard.PrimaryDevice != null && Keyboard.PrimaryDevice.ActiveSource != null)
            {
                // Tagging the args with KeyDownEvent makes ProcessInput route them like a real key
                // press to the focused element, where Tab triggers focus navigation.
                var e = new KeyEventArgs(Keyboard.PrimaryDevice, Keyboard.PrimaryDevice.ActiveSource, 0, key)
                {
                    RoutedEvent = Keyboard.KeyDownEvent
                };
                InputManager.Current.ProcessInput(e);
            }
        }

    }

}
