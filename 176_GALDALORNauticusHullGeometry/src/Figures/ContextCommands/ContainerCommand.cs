/*
 * Groups a fixed, non-empty set of sub-commands under one titled submenu. It is visible when at
 * least one sub-command is visible. BuildMenu adds a menu item for every sub-command, whatever its
 * own IsVisible returns, and the parent item performs no action.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class ContainerCommand : ContextCommandBase
    {
        private readonly string commandHeader;
        private readonly ContextCommandBase[] subCommands;

        /// <summary>
        /// Throws for a null header, a null array or an empty array, so the submenu always has at
        /// least one child.
        /// </summary>
        public ContainerCommand(string commandHeader, params ContextCommandBase[] subCommands)
        {
            if (commandHeader == null)
            {
                throw new ArgumentNullException("commandHeader");
            }

            if (subCommands == null)
            {
                throw new ArgumentNullException("subCommands");
            }
            if (subCommands.Length == 0)
            {
                throw new ArgumentException("Value cannot be an empty collection.", "subCommands");
            }

            this.commandHeader = commandHeader;
            this.subCommands = subCommands;
        }

        public override string DisplayTitle => commandHeader;

        public override bool IsVisible(ContextMenuContext context)
        {
            return subCommands.Any(cmd => cmd.IsVisible(context));
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            return true;
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
        }

        public override object BuildMenu(ContextMenuContext context)
        {
            var menu = base.BuildMenu(context) as MenuItem;
            foreach (var subCommand in subCommands)
            {
                // Each child's title and enabled state are read by its own BuildMenu at this
                // moment.
                menu.Items.Add(subCommand.BuildMenu(context));
            }
            return menu;
        }
    }
}
