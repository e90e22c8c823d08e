using System.Windows;
using GALDALOR.Commons.SurfaceGeometry;
using GuiLabs.Undo;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    /// <summary>
    /// Align the nodes horizontally in UV plane
    /// </summary>
    public class AlignNodesAtYCommand : NodesAlignCommandBase
    {
        private EnumCoordinate _coordinate = EnumCoordinate.Y;

        public override string DisplayTitle => $"Align multiple Nodes {_coordinate}";

        public override bool IsVisible(ContextMenuContext context)
        {

            // Set for each context: X in a general cross-section, Y otherwise. The title uses
            // the enum name as it stands.
            _coordinate = context.IsGeneralCrossSection ? EnumCoordinate.X : EnumCoordinate.Y;
            return base.IsVisible(context);
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            // Aligning along U uses the coordinate chosen in IsVisible, so IsVisible must run
            // before Execute.
            AlignNodes(EnumUVCoordinate.U, _coordinate, context);
        }
    }
}
