using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using Northwoods.GoXam;
using Northwoods.GoXam.Tool;
using Northwoods.GoXam.Model;
using Northwoods.GoXam.Layout;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    /// <summary>
    /// DiaDraggingTool is a wrapper class that encapsulates virtual methods of
    /// DraggingTool and allows you to customize how they function
    /// </summary>
    public class DiaDraggingTool : DraggingTool
    {
     
        /// <summary>
        /// OnDragLeave is automatically called whenever an object
        /// is dragged away from over the canvas
        /// </summary>
        protected override void OnDragLeave(DragEventArgs e)
        {
            base.OnDragLeave(e);
        }
    }
}
