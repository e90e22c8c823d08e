/*
 * Reverses the 3D panel that owns the selected segment(s) or node. GetPanel resolves the panel in
 * order from a single segment, a full-panel segment selection, then a single node. It returns null
 * otherwise. The entry is visible outside the global model when a panel is found. It is enabled
 * only when the panel has no scantlings panel, or its scantlings panel holds no scantlings
 * objects. Execute reverses the panel and has its parent part publish its model-change message.
 */
using System.Linq;
using System.Windows;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class ReversePanelCommand : ContextCommandBase
    {
        public override string DisplayTitle => "Reverse panel";

        public override bool IsVisible(ContextMenuContext context)
        {
            return !context.IsGlobalModel && GetPanel(context) != null ;
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            var workspacePanel3D = GetPanel(context);
            var scantlingsPanel = workspacePanel3D.GetScantlingsPanel();

            return workspacePanel3D != null && (scantlingsPanel == null || !scantlingsPanel.HasScantlingsObjects);
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            var workspacePanel3D = GetPanel(context);
            // The reversal is followed by a change message from the panel's parent part.
            workspacePanel3D.Reverse();
            workspacePanel3D.ParentPart.PublishMessageOnModelChanges();
        }

        private static GeneralPanel3DBase GetPanel(ContextMenuContext context)
        {
            // The first matching case wins. A segment selection is never resolved through the node
            // branch.
            if (context.IsSingleSegmentSelected)
            {
                return context.SelectedSegment?.ParentPanel3D;
            }

            if (context.AreAllSegmentsOnPanelSelected)
            {
                // When all segments of one panel are selected, that panel is reached through the
                // first segment.
                return context.SelectedSegments.FirstOrDefault()?.ParentPanel3D;
            }

            if (context.IsSingleNodeSelected)
            {
                return context.SelectedNode?.ParentPanel3D;
            }

            return null;
        }
    }
}
