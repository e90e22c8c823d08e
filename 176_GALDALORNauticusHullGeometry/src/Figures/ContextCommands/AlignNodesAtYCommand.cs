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

            // The switch to X is one-way; the field keeps X for every later context on this
            // instance. The title uses the enum name as it stands.
            if (context.IsGeneralCrossSection)
            {
                _coordinate = EnumCoordinate.X;
            }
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
