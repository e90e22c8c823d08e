/*
 * Sets the U or V coordinate of several nodes to one entered value in meters. All moves run inside
 * a data flow suspension scope. Afterwards the context is told that the nodes moved; when it
 * cannot be told, each node is moved through Actions instead. Any exception is logged as a warning
 * under the dialog title.
 */
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;
using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands;
using DynamicGeometry;
using System;
using System.Windows;

namespace GALDALOR.Nauticus.HullGeometry.ViewModel
{
    public class AlignNodesViewModel : SetValueViewModel
    {
        public void AlignNodes(string dlgTitle, GrUVNode[] nodeFigures, EnumUVCoordinate align, ContextMenuContext context)
        {
            try
            {
                using (new SuspendDataFlowServiceScope(false, false))
                {
                    foreach (GrUVNode node in nodeFigures)
                    {
                        Point point = new Point { X = node.X, Y = node.Y };

                        // U replaces X and V replaces Y; any other coordinate value moves the node
                        // to its current position.
                        if (align == EnumUVCoordinate.U)
                        {
                            point.X = Value.ValueInMeter;
                        }
                        else if (align == EnumUVCoordinate.V)
                        {
                            point.Y = Value.ValueInMeter;
                        }

                        node.MoveTo(point);
                    }

                    if (context.CanInvokeNodesMoved)
                    {
                        context.InvokeNodesMoved(nodeFigures, false);

                        nodeFigures.ForEach(x => x.OnFinishedMoving());
                    }
                    else
                    {
                        // Iterates the static NodeFigures list of NodesAlignCommandBase and moves
                        // each node with a zero offset, passing its dependents along.
                        foreach (GrUVNode article in NodesAlignCommandBase.NodeFigures)
                        {
                            Actions.Move(context.Drawing, new IMovable[] { article }, default(Point), article.Dependents);
                            article.OnFinishedMoving();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.Warning("Modelling", dlgTitle + " failed :" + ex.Message, ex);
            }
        }
    }
}
