/*
 * Shows a small image icon that marks a selected shape. When the icon depends on exactly one
 * GrBitmap, it follows that bitmap's top-left corner and takes its opacity from it, and a hit on
 * the icon selects that bitmap. Otherwise it sits at its own coordinates and a hit selects the
 * icon itself.
 */
using DynamicGeometry;
using GALDALOR.Nauticus.HullGeometry.Styles;
using GALDALOR.Nauticus.ImageMapper;
using GALDALOR.Nauticus.Hull.CrossSection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System;
namespace GALDALOR.Nauticus.HullGeometry
{
    /// <summary>
    /// Selected Icon for selected Shape
    /// </summary>
    public class GrBitmapSelectIcon : CoordinatesShapeBase<FrameworkElement>, IPoint
    {
        /// <summary>
        /// Shared by every instance, so each icon gets its own ScriptId: the first is "CtrlIcon1",
        /// the next "CtrlIcon2".
        /// </summary>
        private static int idCounter = 1;

        public GrBitmapSelectIcon()
        {
            this.ScriptId = "CtrlIcon" + idCounter++;
            this.Shape = CreateShape();
            this.Style = new GALDALOR.Nauticus.HullGeometry.Styles.CtrlStyle();
        }

        /// <summary>
        /// The source is set between BeginInit and EndInit, so the bitmap loads the resource image
        /// when EndInit is called.
        /// </summary>
        protected override FrameworkElement CreateShape()
        {
            BitmapImage src = new BitmapImage();
            src.BeginInit();
            src.UriSource = new Uri("pack://application:,,,/GALDALOR.Nauticus.HullGeometry;component/Images/16/Image-Details.png");
            src.EndInit();
            var image = new Image()
            {
                Source = src,
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Left,
                Stretch = Stretch.Fill,
            };
            return image;
        }

        protected override int DefaultZOrder()
        {
            return 5;
        }

        /// <summary>
        /// The point is not used; the test relies on WPF's IsMouseOver for the image element.
        /// </summary>
        public override IFigure HitTest(Point point)
        {
            if (this.shape.IsMouseOver)
            {
                if (Dependencies.Count == 1)
                {
                    return Dependencies[0];
                }
                else
                {
                    return this;
                }
            }

            return null;
        }

        public override void UpdateVisual()
        {
            if (!Visible || !Exists || drawing == null)
            {
                return;
            }

            if (Dependencies.Count == 1)
            {
                var dep = Dependencies[0] as GrBitmap;
                if (dep != null)
                {
                    // Update Opacity
                    shape.Opacity = dep.Opacity > 70 ? 1 : (dep.Opacity / 100 + 0.3);
                    var t = ToPhysical(dep.Coordinates);
                    // Taking the smaller X and the smaller Y gives the top-left corner whatever
                    // the order of the corners, e.g. P1 (50,10) and P2 (20,40) give (20,10).
                    Point f = new Point(System.Math.Min(t.P1.X, t.P2.X), System.Math.Min(t.P1.Y, t.P2.Y));
                    // Update Position
                    shape.MoveTo(f);
                    return;
                }
            }

            // Used when there is no single GrBitmap dependency.
            shape.MoveTo(ToPhysical(Coordinates));
        }
    }
}
