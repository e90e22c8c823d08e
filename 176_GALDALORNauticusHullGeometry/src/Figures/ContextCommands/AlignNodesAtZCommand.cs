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
            // The switch to Y is one-way and persists for later contexts on this instance.
            if (context.IsGeneralCrossSection)
            {
                _coordinate = EnumCoordinate.Y;
            }
            return base.IsVisible(context);
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            // Aligning along V uses the coordinate chosen in IsVisible.
            AlignNodes(EnumUVCoordinate.V, _coordinate, context);
        }
    }
}
