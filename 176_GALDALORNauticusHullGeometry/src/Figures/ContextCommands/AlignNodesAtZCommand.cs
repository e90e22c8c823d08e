using System.Windows;
using GALDALOR.Commons.SurfaceGeometry;
using GuiLabs.Undo;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    /// <summary>
    /// Align the nodes vertically in UV plane
    /// </summary>
    public class AlignNodesAtZCommand: NodesAlignCommandBase
    {
        private EnumCoordinate _coordinate = EnumCoordinate.Z;

        public override string DisplayTitle => $"Align multiple Nodes {_coordinate}";
        public override bool IsVisible(ContextMenuContext context)
        {
            // Set for each context: Y in a general cross-section, Z otherwise.
            _coordinate = context.IsGeneralCrossSection ? EnumCoordinate.Y : EnumCoordinate.Z;
            return base.IsVisible(context);
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            // Aligning along V uses the coordinate chosen in IsVisible.
            AlignNodes(EnumUVCoordinate.V, _coordinate, context);
        }
    }
}
