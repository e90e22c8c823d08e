/*
 * Deletes several selected UV nodes, grouped by parent panel, as one undoable step when the
 * current workspace is a PluginWorkspace. Nodes that refuse deletion cause a single Yes/No prompt:
 * answering No cancels before any node is deleted, and answering Yes skips every refused node.
 * BuildMenu decorates the menu item from the base class with a 16x16 delete icon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class DeleteMultipleNodesCommand : MultipleNodesCommandBase
    {
        public override string DisplayTitle
        {
            get { return "Delete nodes"; }
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            // The command acts only on a multi-node selection, and the selection is refreshed
            // after the deletion.
            if (!context.AreMultipleNodesSelected)
                return;

            DoDelete(context.SelectedNodes.ToList());

            context.UpdateSelection();
        }

        public static void DoDelete(List<UVNode> nodes)
        {
            if (nodes == null || !nodes.Any())
                return;

            // isFirst makes the prompt appear at most once, however many nodes are refused.
            bool isFirst = true;

            // Nodes are bucketed by parent panel because the deletion call is made once per panel
            // with all of its nodes. For example, nodes A and B on panel P and node C on panel Q
            // give two calls.
            var panels = new Dictionary<GeneralPanel, List<UVNode>>();

            foreach (UVNode node in nodes)
            {
                if (!node.CanBeDeleted())
                {
                    if (isFirst)
                    {
                        MessageBoxResult result = MessageBox.Show("One or more of the selected nodes cannot be deleted. Continue to delete all possible nodes?", "Cannot delete node", MessageBoxButton.YesNo, MessageBoxImage.Information);

                        if (result == MessageBoxResult.No)
                            return;

                        isFirst = false;
                    }
                }
                else
                {
                    if (!panels.ContainsKey(node.ParentPanel))
                        panels[node.ParentPanel] = new List<UVNode>();

                    panels[node.ParentPanel].Add(node);
                }
            }

            // Without a PluginWorkspace the same per-panel deletion runs with no undo scope.
            var workspace = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            if (workspace != null)
            {
                // All panels are processed inside one scope, and Complete is reached only after
                // every panel's deletion call has returned.
                using (var undoTransaction = workspace.BeginUndoScope())
                {
                    foreach (var panel in panels)
                    {
                        panel.Key.DeleteUVNodesCommand(panel.Value);
                    }

                    undoTransaction.Complete();
                }
            }
            else
            {
                foreach (var panel in panels)
                {
                    panel.Key.DeleteUVNodesCommand(panel.Value);
                }
            }
        }

        /// <summary>
        /// One shared icon source is used for every menu this command builds.
        /// </summary>
        private static readonly Image _delete = new Image
        {
            Height = 16,
            Width = 16,
            Source = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Nauticus.Commons.PresentationCore;component/Icons/32x32/Delete32.png"))
        };

        public override object BuildMenu(ContextMenuContext context)
        {
            var mi = base.BuildMenu(context);
            if (_delete != null)
            {
                if (mi != null)
                {
                    var menuItem = mi as MenuItem;
                    if (menuItem != null)
                    {
                        // A new Image is made for each menu item, reusing only the size and bitmap
                        // of the shared one, because a WPF element can have only one parent at a
                        // time.
                        menuItem.Icon = new Image { Height = _delete.Height, Width = _delete.Width, Source = _delete.Source };
                    }
                }
            }
            return mi;
        }
    }
}
