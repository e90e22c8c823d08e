/*
 * Offers to split one of the panels connected to the selected node, at that node, with the panel
 * picked by an index given at construction. GetCorrectConnectedNode collects the nodes connected
 * to the selected node that are interior nodes of their own panel and returns the one at that
 * index, or null. Visibility, the menu header, Execute and the focus highlighting each recompute
 * this node from the context. A null result hides the entry and makes every handler do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
  public class SplitAtSingleNodeCommand : SingleGeometryNodeCommandBase
  {
    /// <summary>
    /// Position in the list built by GetCorrectConnectedNode, so each instance addresses at most
    /// one connected panel.
    /// </summary>
    private readonly int intersectingPanelIndex;

    public override string DisplayTitle
    {
      get { return "Split panel at node"; }
    }

    public SplitAtSingleNodeCommand(int index)
    {
      intersectingPanelIndex = index;
    }

    private UVNode GetCorrectConnectedNode(UVNode node)
    {
      var listOfConnectedNodes = new List<UVNode>();
      foreach (var connectedNode in node.GetAllConnectedNodes())
      {
        var connectedPanel = connectedNode?.ParentPanel;
        // Connected nodes that start or end their panel's node list are skipped, and so are panels
        // with no nodes. Example: if the connected nodes are A (first of its panel), B and C (both
        // interior), the list is [B, C]. Index 0 gives B, index 1 gives C and index 2 gives null.
        if (connectedPanel != null && connectedPanel.UVNodes.Any() &&
            connectedNode != connectedPanel.UVNodes.First() &&
            connectedNode != connectedPanel.UVNodes.Last())
        {
          listOfConnectedNodes.Add(connectedNode);
        }
      }
      // An index past the end of the list leaves this instance with no panel to offer.
      if(listOfConnectedNodes.Count <= intersectingPanelIndex)
        return null;
      return listOfConnectedNodes[intersectingPanelIndex];
    }

    public override bool IsVisible(ContextMenuContext context)
    {
      // Hidden for a null context and in the global model.
      if (context == null || !(base.IsEnabled(context) && !context.IsGlobalModel))
        return false;

      var connectedNodeOfCorrectPanel = GetCorrectConnectedNode(context.SelectedNode);
      return connectedNodeOfCorrectPanel != null;
    }

    public override bool IsEnabled(ContextMenuContext context)
    {
      return true;
    }

    public override void Execute(ContextMenuContext context, RoutedEventArgs args)
    {
      var connectedNodeOfCorrectPanel = GetCorrectConnectedNode(context.SelectedNode);
      if (connectedNodeOfCorrectPanel != null)
      {
        MouseCursor.SetBusyState();
        connectedNodeOfCorrectPanel.SplitAtNode();
      }
    }

    public override object BuildMenu(ContextMenuContext context)
    {
      var connectedNodeOfCorrectPanel = GetCorrectConnectedNode(context.SelectedNode);
      if(connectedNodeOfCorrectPanel == null)
        return null;

      // The header names the panel's container and falls back to "panel" when that name is null or
      // empty. A container named "Deck" gives "Split Deck at node".
      var containerName = connectedNodeOfCorrectPanel.ParentPanel.GeneralPanelContainer.Name;
      if (string.IsNullOrEmpty(containerName))
       containerName = "panel"; 
      var menuItem = new MenuItem
      {
        Header = $"Split {containerName} at node",
        IsCheckable = IsCheckable,
        IsEnabled = IsEnabled(context)
      };

      menuItem.Click += (sender, args) => Execute(context, args);
      menuItem.GotFocus += (sender, args) => MenuOnGotFocus(context);
      menuItem.LostFocus += (sender, args) => MenuOnLostFocus(context);
      return menuItem;
    }

    private void MenuOnGotFocus(ContextMenuContext context)
    {
      var node = GetCorrectConnectedNode(context.SelectedNode);
      if (node == null)
        return;

      var drawingSegments = context.Drawing.Figures.OfType<IGrUVSegment>().Where(s =>s.ParentPanel == node.ParentPanel);
      foreach (var grUvSegment in drawingSegments)
        grUvSegment.Selected = true;
    }

    private void MenuOnLostFocus(ContextMenuContext context)
    {
      var node = GetCorrectConnectedNode(context.SelectedNode);
      if (node == null)
        return;

      var drawingSegments = context.Drawing.Figures.OfType<IGrUVSegment>().Where(s => s.ParentPanel == node.ParentPanel);
      foreach (var grUvSegment in drawingSegments)
        grUvSegment.Selected = false;
    }
  }
}
