using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.NMCP.ShaftFatigue.Win
{
    /// <summary>
    /// Separate window showing the drawing with its hotspots in a larger, scrollable view. The tool
    /// keeps one instance and wires drawingHotSpot's events to the same handlers as its own
    /// drawing; closing the window only hides it, so it can be shown again.
    /// </summary>
    public class DrawingHotspotDialog : Form
    {
        public DrawingHotSpot drawingHotSpot;

        public DrawingHotspotDialog(DrawingHotSpot toolDrawing)
        {
            Text = "Drawing";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(800, 600);
            var pictureArea = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            drawingHotSpot = new DrawingHotSpot { Name = "drawingHotSpot", BackColor = toolDrawing.BackColor, Drawing = toolDrawing.Drawing };
            pictureArea.Controls.Add(drawingHotSpot);
            Controls.Add(pictureArea);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }
    }
}
