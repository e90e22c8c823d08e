/*
 * Forwards key presses from a visualization view to the GraphicPanel that hosts it.
 * KeyPressInputEventArgs carries a Windows Forms key, and the recognizer passes that key to the
 * view's parent panel.
 */
using OBBEBEX.One.Graphics;
using GestureManager = OBBEBEX.One.Graphics.GestureManager;
using System.Windows.Controls;
using System.Windows.Forms;

namespace GALDALOR.NMCP.Common.Graphics.Gestures
{
    /// <summary>
    /// Forwards key press events to the graphic panel.
    /// </summary>
    public class KeyPressGestureRecognizer : GestureRecognizer
    {
        public override bool Handle(IVisualizationView sender, GestureManager.InputEventArgs args)
        {
            if (args is KeyPressInputEventArgs keyPressArgs)
            {
                var panel = (sender as System.Windows.Controls.Control).Parent as GraphicPanel;
                if (panel != null)
                {
                    panel.OnKeyPress(keyPressArgs.Key);
                }

                // Reports the event as handled even when no GraphicPanel parent was found, so any
                // key press event is consumed.
                return true;
            }

            return false;
        }
    }

    public sealed class KeyPressInputEventArgs : GestureManager.InputEventArgs
    {
        public KeyPressInputEventArgs(Keys key)
        {
            Key = key;
        }

        public Keys Key { get; }
    }
}
