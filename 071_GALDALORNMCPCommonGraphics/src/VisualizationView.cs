using GALDALOR.NMCP.Common.Graphics.Events;
using GALDALOR.NMCP.Common.Graphics.Gestures;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using GraphicView = OBBEBEX.One.Graphics.Desktop.C3DC.VisualizationView;

namespace GALDALOR.NMCP.Common.Graphics
{
    /// <summary>
    /// Wraps the hosted 3D control so it can tweak render settings and route Windows Forms input to
    /// the gesture manager once the template is applied.
    /// </summary>
    public class VisualizationView : GraphicView
    {
        public override void OnApplyTemplate()
        {
            // The base call must run first so the template parts exist before they are looked up.
            base.OnApplyTemplate();
            // since we also need to apply the template to the ControlView,
            // we also need to get the hosted control from the template
            Control control = (GetTemplateChild("PART_Host") as WindowsFormsHost)?.Child;
            
            // Without a PART_Host child nothing is configured and no input handlers are attached.
            if (control != null)
            {
                OBBEBEX.One.Graphics.Shared.C3DC.IxrivexView c3dcControl = control as OBBEBEX.One.Graphics.Shared.C3DC.IxrivexView;

                // this should later be picked up from a settings element
                if (c3dcControl != null)
                {
                    // conditional not needed, but simplifies the future settings file support
                    if (c3dcControl != null)
                    {
                        c3dcControl.TransparencyMode = OBBEBEX.One.Graphics.Shared.C3DC.TransparencyMode.None;
                    }
                }

                // we can also do some customizations in the code behind
                NMCPCustomizedCommands(control);
            }
        }

        /// <summary>
        /// Attaches handlers on each call, so a second template application would double every
        /// input event.
        /// </summary>
        private void NMCPCustomizedCommands(object view)
        {

            Control winCont = view as Control;

            if (winCont != null)
            {
                // This value is read but not used further here.
                object vm = (GetTemplateChild("PART_Host") as WindowsFormsHost)?.DataContext;

                // Drag events are only raised by the control when AllowDrop is set.
                winCont.AllowDrop = true;

                winCont.KeyUp += (s, e) => GestureManager?.HandleEvent(this, new KeyPressInputEventArgs((Keys)e.KeyValue));
                // Drag coordinates arrive in screen space and are converted to control client
                // coordinates before reaching gestures.
                winCont.DragEnter += (s, e) => GestureManager?.HandleEvent(this, new DragEnterInputEventArgs(e, winCont.PointToClient(new System.Drawing.Point(e.X, e.Y))));
                winCont.DragDrop += (s, e) => GestureManager?.HandleEvent(this, new DragDropInputEventArgs(e, winCont.PointToClient(new System.Drawing.Point(e.X, e.Y))));
                winCont.DragOver += (s, e) => GestureManager?.HandleEvent(this, new DragOverInputEventArgs(e, winCont.PointToClient(new System.Drawing.Point(e.X, e.Y))));
                // DragLeave carries no position, so the current cursor location is converted
                // instead.
                winCont.DragLeave += (s, e) => GestureManager?.HandleEvent(this, new DragLeaveInputEventArgs(e, winCont.PointToClient(System.Windows.Forms.Cursor.Position)));
            }
        }
    }
}
