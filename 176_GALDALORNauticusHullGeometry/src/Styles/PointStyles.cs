/*
 * Defines the look of plotted points. CtrlStyle is the style used for control points: it draws a
 * point-shaped sample glyph and keeps a border size that can be edited. PointStyles builds three
 * fixed dot styles once, in its static constructor: green, gray and red. All three use the same
 * size, outline and shading and differ only in their fill colors.
 */
using DynamicGeometry;
using System.Windows;
using System.Windows.Media;

namespace GALDALOR.Nauticus.HullGeometry.Styles
{
    /// <summary>Control point atyle.</summary>
    [StyleFor(typeof(GrBitmapCtrlPoint))]
    public class CtrlStyle : ShapeStyle
    {
        /// <summary>
        /// The sample glyph is a point shape with this style's WPF style applied, and its Tag
        /// points back to this style object.
        /// </summary>
        public override FrameworkElement GetSampleGlyph()
        {
            FrameworkElement glyph = Factory.CreatePointShape();
            glyph.Apply(GetWpfStyle());
            glyph.Tag = this;
            return glyph;
        }

        /// <summary>
        /// Default border size of 10; the attribute on the property gives 3 to 100 as its domain.
        /// </summary>
        private double size = 10;
        [DomainAttribute(3, 100)]
        [PropertyGridVisibleAttribute]
        public double BorderSize
        {
            get
            {
                return size;
            }
            set
            {
                size = value;
                OnPropertyChanged("Size");
            }
        }

        /// <summary>
        /// The base style is applied first. The border value then grows by 3 only when a figure is
        /// given, that figure is selected and the selection setting is on, so a BorderSize of 10
        /// becomes 13.
        /// </summary>
        protected override void ApplyToWpfStyle(Style existingStyle, IFigure figure)
        {
            base.ApplyToWpfStyle(existingStyle, figure);
            double AdditonalBorder = BorderSize;
            if (figure != null && figure.Selected && Settings.ChangePointAppearanceWhenSelected)
                AdditonalBorder += 3;
        }
    }


    /// <summary>Class that contains the point styles of each color.</summary>
    public static class PointStyles
    {
        /// <summary>green as defined by UVNode.ColorState.GOOD</summary>
        public static PointStyle GreenDotPointStyle;
        /// <summary>gray as defined by UVNode.ColorState.NEUTRAL</summary>
        public static PointStyle GrayDotPointStyle;
        /// <summary>red as defined by UVNode.ColorState.BAD</summary>
        public static PointStyle RedDotPointStyle;

        /// <summary>Constructor sets up static styles</summary>
        static PointStyles()
        {
            // All three dots are 25 units with a gray outline and a radial gradient whose origin
            // (.3, .4) sits up and to the left of center, so each dot looks lit from that side.
            // The first gradient stop is at .006 and the second at 1.
            GreenDotPointStyle = new PointStyle
            {
                Size = 25,
                Color = Colors.Gray,
                Fill = new System.Windows.Media.RadialGradientBrush()
                {
                    GradientOrigin = new Point(.3, .4),
                    GradientStops = new System.Windows.Media.GradientStopCollection(2)
                    {
                        new System.Windows.Media.GradientStop((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#AFA2FD99"), .006),
                        new System.Windows.Media.GradientStop((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF23B014"), 1)
                    }
                }
            };
            // Same shape and gradient layout as the green dot; only the two stop colors differ.
            GrayDotPointStyle = new PointStyle
            {
                Size = 25,
                Color = Colors.Gray,
                Fill = new System.Windows.Media.RadialGradientBrush()
                {
                    GradientOrigin = new Point(.3, .4),
                    GradientStops = new System.Windows.Media.GradientStopCollection(2)
                    {
                        new System.Windows.Media.GradientStop((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#AFF1F1F1"), .006),
                        new System.Windows.Media.GradientStop((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#AFB2B2B2"), 1)
                    }
                }
            };
            // Same layout again, with the red stop colors.
            RedDotPointStyle = new PointStyle
            {
                Size = 25,
                Color = Colors.Gray,
                Fill = new System.Windows.Media.RadialGradientBrush()
                {
                    GradientOrigin = new Point(.3, .4),
                    GradientStops = new System.Windows.Media.GradientStopCollection(2)
                    {
                        new System.Windows.Media.GradientStop((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFFFB2B2"), .006),
                        new System.Windows.Media.GradientStop((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FFE40000"), 1)
                    }
                }
            };
        }
    }


}
