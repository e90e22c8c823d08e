/*
 * Turns menu and toolbar view models into WPF command bindings, so an item's keyboard gesture runs
 * the item's own ICommand. Each binding wraps a new RoutedUICommand carrying the gesture, with
 * execute and can-execute handlers that pass the routed parameter on to the view model command.
 * Menus are walked recursively through their child items, while toolbars are handled item by item.
 */
using System.Windows.Input;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>
    /// Helper methods for turning the MenuItemViewModel commands into event triggers.
    /// The primary use for this is to be able to put up a menu for our users that says
    /// "Edit / Undo      CTRL-z   "
    /// and have it actually fire the Undo event when the user presses CTRL-z.
    /// </summary>
    public static class CommandHelper
    {
        public static void AddCommandBindings(CommandBindingCollection commands, MenuItemViewModel item)
        {
            var name = item.Header;
            var execute = item.Command; // an ICommand

            // Items without a non-blank header, a command or a gesture get no binding, but their
            // children are still visited below.
            if (!string.IsNullOrWhiteSpace(name) && execute != null && item.InputGesture != null)
            {
                // The header serves as both the text and the name, and the item's runtime type
                // serves as the owner.
                var cmd = new RoutedUICommand(name, name, item.GetType()) { InputGestures = { item.InputGesture } };
                var command = new CommandBinding(cmd,
                    (sender, args) => { execute.Execute(args.Parameter); },
                    (sender, args) => { args.CanExecute = execute.CanExecute(args.Parameter); }
                    );
                commands.Add(command);
            }
            foreach (MenuItemViewModel childItem in item.Items)
            {
                AddCommandBindings(commands, childItem);
            }
        }


        /// <summary>
        /// A null toolbar adds nothing.
        /// </summary>
        public static void AddCommandBindings(CommandBindingCollection commands, ToolBarViewModel toolbar)
        {
            if (toolbar != null)
            {
                foreach (ToolBarItemViewModel item in toolbar.Items)
                {
                    AddCommandBindings(commands, item);
                }
            }
        }

        /// <summary>
        /// Only the three button view model types are recognised, and any other item gets no
        /// binding; the checks run in order, so if an item matched several types the last
        /// assignment would win.
        /// </summary>
        static void AddCommandBindings(CommandBindingCollection commands, ToolBarItemViewModel item)
        {
            System.Windows.Input.ICommand execute = null;
            System.Windows.Input.InputGesture inputGesture = null;
            ToolBarButtonViewModel bb = item as ToolBarButtonViewModel;
            ToolBarToggleButtonViewModel tb = item as ToolBarToggleButtonViewModel;
            ToolBarRadioButtonViewModel rb = item as ToolBarRadioButtonViewModel;
            if (bb != null)
            {
                execute = bb.Command;
                inputGesture = bb.InputGesture;
            }
            if (tb != null)
            {
                execute = tb.Command;
                inputGesture = tb.InputGesture;
            }
            if (rb != null)
            {
                execute = rb.Command;
                inputGesture = rb.InputGesture;
            }

            if (execute != null && inputGesture != null)
            {
                // Unlike the menu commands, this routed command has no name or text; only its
                // gesture matters.
                var cmd = new RoutedUICommand() { InputGestures = { inputGesture } };
                var command = new CommandBinding(cmd,
                                                 (sender, args) => { execute.Execute(args.Parameter); },
                                                 (sender, args) => { args.CanExecute = execute.CanExecute(args.Parameter); }
                                );
                commands.Add(command);
            }
        }
    }
}
