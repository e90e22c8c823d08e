using System.Windows.Input;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>Command helper class</summary>
    public static class CommandHelper
    {
        #region Methods

        /// <summary>Adds the command bindings.</summary>
        /// <param name="commands">The commands.</param>
        /// <param name="item">The item.</param>
        public static void AddCommandBindings (CommandBindingCollection commands, MenuItemViewModel item)
        {
            // if item has a defined command and input gesture
            string name = item.Header;
            // Captured in a local so the bound handlers keep calling the command present when the
            // binding was made.
            ICommand command = item.Command;
            // Items lacking a header, a command or a gesture get no binding, but their children
            // are still walked below. Items created by MenuItemViewModel.Add always carry a
            // gesture, so for them only the header and command decide.
            if (!string.IsNullOrWhiteSpace (name) && command != null && item.InputGesture != null)
            {
                // create a new command and bind the shortcut
                var routedCmd = new RoutedUICommand (name, name, item.GetType ());
                routedCmd.InputGestures.Add (item.InputGesture);

                // create the command binding and add it to the collection
                var commandBinding = new CommandBinding (routedCmd, (sender, e) => command.Execute (e.Parameter), (sender, e) => e.CanExecute = command.CanExecute (e.Parameter));
                // Every call adds new bindings, so running this twice over the same tree registers
                // each shortcut twice.
                commands.Add (commandBinding);
            }

            // recursively iterate over all child items of the item
            foreach (MenuItemViewModel child in item.Items)
            {
                // Separators have no header and no children, so they add nothing here.
                AddCommandBindings (commands, child);
            }
        }

        /// <summary>Adds the command bindings of toolbar.</summary>
        /// <param name="commands">The properties.</param>
        /// <param name="toolbar">The tool bar.</param>
        public static void AddCommandBindings (CommandBindingCollection commands, ToolBarViewModel toolbar)
        {
            // A null toolbar adds no bindings.
            if (toolbar != null)
            {
                foreach (ToolBarItemViewModel item in toolbar.Items)
                {
                    AddCommandBindings (commands, item);
                }
            }
        }

        /// <summary>Adds the command bindings of toolbar item.</summary>
        /// <param name="commands">The properties.</param>
        /// <param name="item">The item.</param>
        private static void AddCommandBindings (CommandBindingCollection commands, ToolBarItemViewModel item)
        {
            // get command and associated input gesture
            ICommand command = null;
            InputGesture gesture = null;

            // get corresponding command and input gesture
            ToolBarButtonViewModel button = item as ToolBarButtonViewModel;
            // If an item matches more than one of these types, the later checks overwrite the
            // earlier ones: radio wins over toggle, toggle over button.
            ToolBarToggleButtonViewModel toggle = item as ToolBarToggleButtonViewModel;
            ToolBarRadioButtonViewModel radio = item as ToolBarRadioButtonViewModel;
            if (button != null)
            {
                command = button.Command;
                gesture = button.InputGesture;
            }

            if (toggle != null)
            {
                command = toggle.Command;
                gesture = toggle.InputGesture;
            }

            if (radio != null)
            {
                command = radio.Command;
                gesture = radio.InputGesture;
            }

            // if item has a defined command and input gesture
            if (command != null && gesture != null)
            {
                // create a new command and bind the shortcut
                RoutedCommand routedCmd = new RoutedUICommand ();
                routedCmd.InputGestures.Add (gesture);

                // create the command binding and add it to the collection
                var commandBinding = new CommandBinding (routedCmd, (sender, e) => command.Execute (e.Parameter), (sender, e) => e.CanExecute = command.CanExecute (e.Parameter));
                commands.Add (commandBinding);
            }
        }

        #endregion Methods
    }
}
