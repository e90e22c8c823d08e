/*
 * Serves as a base for node alignment commands. AlignNodes stores the context, the target axes,
 * the selected node figures and the first node's coordinate expression in static fields. It then
 * runs the global AlignNodes command with null arguments. Those static fields are the only data
 * handed over, so they hold the values from the last call.
 */
using System.Linq;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    using GALDALOR.Commons.SurfaceGeometry;
    using DynamicGeometry;
    using System.Windows;
    using GALDALOR.Commons.Plugin.Service.Commands;

    public abstract class NodesAlignCommandBase : MultipleNodesCommandBase
    {
        public static GrUVNode[] NodeFigures;

        public static string FirstValue;

        public static EnumCoordinate Align;

        public static EnumUVCoordinate AlignUV;

        public static ContextMenuContext ContextMenuContext;

        protected static void AlignNodes(EnumUVCoordinate alignUV, EnumCoordinate align, ContextMenuContext context)
        {
            ContextMenuContext = context;
            Align = align;
            AlignUV = alignUV;

            // The node list is stored before the check below. A rejected call still replaces it,
            // along with the context and axes.
            NodeFigures = context.Drawing.GetSelectedFigures().OfType<GrUVNode>().ToArray();
            // Stops without running the global command when fewer than two node figures exist, or
            // when any selected figure is not a node.
            if (NodeFigures.Length <= 1 || NodeFigures.Length != context.Drawing.GetSelectedFigures().Count()) //Only align more then One node
                return;

            if (NodeFigures[0].Node != null)
            {
                // The first node's U or V position expression becomes the target value, chosen by
                // AlignUV only. A node figure without a node falls back to "0 m".
                FirstValue = (AlignUV == EnumUVCoordinate.U) ? NodeFigures[0].Node.UPos.Expression : NodeFigures[0].Node.VPos.Expression;
            }
            else
            {
                FirstValue = "0 m";
            }

            GlobalCommands.AlignNodes.Execute(null, null);
        }
    }
}
