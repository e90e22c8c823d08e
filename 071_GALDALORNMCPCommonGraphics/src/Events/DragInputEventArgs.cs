/*
 * Wraps Windows Forms drag events as gesture-manager input. Each wrapper records the event, the
 * dragged item's text payload and a point. Enter, over and drop share the constructor that reads
 * the drag data. Leave uses the constructor that needs no drag data, so both of its drag fields
 * stay null.
 */
using OBBEBEX.One.Graphics.GestureManager;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.NMCP.Common.Graphics.Events
{
    public abstract class DragInputEventArgs : InputEventArgs
    {
        public DragInputEventArgs(DragEventArgs dragEventArgs, Point point)
        {
            this.DragEventArgs = dragEventArgs;
            // Reads the Text-format payload; a drag that carries no text data yields null here.
            this.DragDropModelType = (string)dragEventArgs.Data.GetData(DataFormats.Text);
            this.Point = point;
        }

        /// <summary>
        /// The eventArgs argument is not read; only the point is kept.
        /// </summary>
        public DragInputEventArgs(System.EventArgs eventArgs, Point point)
        {
            this.DragEventArgs = null;
            this.DragDropModelType = null;
            this.Point = point;
        }

        public DragEventArgs DragEventArgs { get; }
        public string DragDropModelType { get; }
        public Point Point { get; set; }
    }

    public sealed class DragDropInputEventArgs : DragInputEventArgs
    {
        public DragDropInputEventArgs(DragEventArgs dragEventArgs, Point point) : base(dragEventArgs, point)
        {
        }
    }
    public sealed class DragEnterInputEventArgs : DragInputEventArgs
    {
        public DragEnterInputEventArgs(DragEventArgs dragEventArgs, Point point) : base(dragEventArgs, point)
        {
        }
    }
    public sealed class DragOverInputEventArgs : DragInputEventArgs
    {
        public DragOverInputEventArgs(DragEventArgs dragEventArgs, Point point) : base(dragEventArgs, point)
        {
        }
    }

    public sealed class DragLeaveInputEventArgs : DragInputEventArgs
    {
        /// <summary>
        /// Windows Forms raises DragLeave with plain EventArgs, so this type takes the data-free
        /// base constructor.
        /// </summary>
        public DragLeaveInputEventArgs(System.EventArgs args, Point point) : base(args, point)
        {
        }
    }
}
