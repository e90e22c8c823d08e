/*
 * Opens the hosting GraphicPanel's context menu on a right click, but only when the click lands on
 * a model. The handler hit-tests the click position and acts on the first result only.
 */
using System.Linq;
using System.Windows.Controls;
using OBBEBEX.One.Graphics;
using GALDALOR.NMCP.Common.Graphics.Models;

namespace GALDALOR.NMCP.Common.Graphics.Gestures
{
    internal class ContextMenuGestureRecognizer : MouseClickGestureRecognizer
    {
        public ContextMenuGestureRecognizer()
        {
            Button = MouseButton.Right;
            Handler = new DelegateClickGestureHandler((sender, args) =>
                                                        {
                                                            // A null hit-test result means nothing was found, so
                                                            // the click is ignored.
                                                            var hitTestResults = sender.HitTest(args.Position);
                                                            if (hitTestResults != null)
                                                            {
                                                                // Only the first hit counts, and only if it is a
                                                                // point hit that carries a model; clicking empty
                                                                // space yields null and shows no menu.
                                                                var firstHitModel = (hitTestResults.FirstOrDefault() as PointHitTestResult)?.Model;
                                                                if (firstHitModel != null)
                                                                {
                                                                    // The menu lives on the GraphicPanel that is the
                                                                    // view's parent; a sender that is not a Control, or
                                                                    // has a different parent, does nothing.
                                                                    if ((sender as Control)?.Parent is GraphicPanel panel)
                                                                    {
                                                                        panel.ShowContextMenu();
                                                                    }
                                                                }
                                                            }
                                                        });
        }
    }
}
