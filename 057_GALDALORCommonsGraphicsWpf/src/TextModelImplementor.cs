/*
 * Renders text labels as HelixToolkit text groups under a ModelVisual3D. The style setters only
 * store values in fields, and nothing is drawn until Items is set. Setting Items runs SetItems
 * inside Invoke, which reads those fields and rebuilds the visual's children from scratch. Styles
 * must therefore be set before Items, and a later style change needs Items to be set again.
 * Oriented items become one TextGroupVisual3D placed in 3D space, and billboard items become one
 * BillboardTextGroupVisual3D. GetVisualModels reads back the content of whatever groups the last
 * rebuild created.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

using HelixToolkit.Wpf;

using GALDALOR.Commons.Geometry;

using Brush = System.Windows.Media.Brush;
using Color = GALDALOR.Commons.Graphics.Color;
using Vector = OBBEBEX.One.Geometry.Vector;

namespace GALDALOR.Commons.Graphics.Wpf
{
    [Implementor]
    public class TextModelImplementor : ModelImplementor, ITextModelImplementor
    {
        /// <summary>
        /// The colours stay null until set, and SetItems turns a null colour into a null brush, so
        /// an unset foreground, background, border or pin draws nothing.
        /// </summary>
        private Color? foreground;
        private Color? pinColor;
        /// <summary>
        /// One value serves as TextGroupVisual3D.Height for oriented text and as
        /// BillboardTextGroupVisual3D.FontSize for billboards.
        /// </summary>
        private double size;
        private Color? background;
        private Color? borderColor;
        private double padding;
        /// <summary>
        /// Only X and Y are used, as the billboard offset; its Length also decides whether a pin is
        /// drawn.
        /// </summary>
        private Vector offset;
        private bool isFlipped;
        private bool isDoubleSided;

        public TextModelImplementor(Dispatcher dispatcher)
            : base(dispatcher)
        {
            Invoke(
                () =>
                    {
                        VisualElement = new ModelVisual3D();
                    });
        }

        #region ITextModelImplementor Members

        /// <summary>
        /// Like the other style setters below, this only stores the value, which reaches the
        /// visuals at the next Items assignment.
        /// </summary>
        public Color Foreground
        {
            set
            {
                foreground = value;
            }
        }

        public Color Background
        {
            set
            {
                background = value;
            }
        }

        public Color PinColor
        {
            set
            {
                pinColor = value;
            }
        }

        public Color BorderColor
        {
            set
            {
                borderColor = value;
            }
        }

        public double Padding
        {
            set
            {
                padding = value;
            }
        }

        public Vector Offset
        {
            set
            {
                offset = value;
            }
        }

        public bool IsFlipped
        {
            set
            {
                isFlipped = value;
            }
        }

        public bool IsDoubleSided
        {
            set
            {
                isDoubleSided = value;
            }
        }

        public double Size
        {
            set
            {
                size = value;
            }
        }

        /// <summary>
        /// The only setter that touches the visual tree. The value is enumerated inside Invoke, and
        /// a null value throws ArgumentNullException from ToArray there.
        /// </summary>
        public IEnumerable<TextItem> Items
        {
            set
            {
                Invoke(
                    () =>
                        {
                            SetItems(value);
                        });
            }
        }

        #endregion

        protected override IEnumerable<Model3D> GetVisualModels()
        {
            ModelVisual3D visual = (ModelVisual3D)VisualElement;
            // A deferred query: the children are read when the result is enumerated, and only
            // ModelVisual3D children contribute their Content.
            return visual.Children.OfType<ModelVisual3D>().Select(child => child.Content);
        }

        private void SetItems(IEnumerable<TextItem> items)
        {
            ModelVisual3D visual = (ModelVisual3D)VisualElement;

            // The brushes are built once and shared by both groups.
            SolidColorBrush foregroundBrush = foreground.HasValue ? new SolidColorBrush(foreground.Value.ToMediaColor()) : null;
            // Background and border are also dropped when fully transparent. For example, a border
            // colour with Alpha 0 gives a null border and so a zero BorderThickness, while any
            // Alpha above 0 gives a 1-unit border.
            SolidColorBrush bg = background.HasValue && background.Value.Alpha > 0 ? new SolidColorBrush(background.Value.ToMediaColor()) : null;
            SolidColorBrush border = borderColor.HasValue && borderColor.Value.Alpha > 0 ? new SolidColorBrush(borderColor.Value.ToMediaColor()) : null;

            // Materialised once so the two type filters below do not enumerate the source twice.
            TextItem[] textItems = items.ToArray();
            // Items of any other TextItem subtype match neither filter and are not shown.
            List<OrientedTextItem> orientedTextItems = textItems.Where(i => i is OrientedTextItem).Cast<OrientedTextItem>().ToList();
            List<BillboardTextItem> billboardTextItems = textItems.Where(i => i is BillboardTextItem).Cast<BillboardTextItem>().ToList();

            // The previous groups are dropped before rebuilding, so an empty item list leaves the
            // visual with no children.
            visual.Children.Clear();
            if (orientedTextItems.Count > 0)
            {
                // FontSize stays at 32 whatever size is, and size goes to Height instead. The
                // alignment casts depend on the library's alignment enums sharing numeric values
                // with WPF's.
                visual.Children.Add(
                    new TextGroupVisual3D
                        {
                            Height = size,
                            FontSize = 32,
                            Foreground = foregroundBrush,
                            Background = bg,
                            BorderBrush = border,
                            BorderThickness = border != null ? new Thickness(1) : new Thickness(),
                            Padding = new Thickness(padding),
                            IsDoubleSided = isDoubleSided,
                            IsFlipped = isFlipped,
                            Items = orientedTextItems.Select(ti => new SpatialTextItem
                                                                 {
                                                                     Text = ti.Text,
                                                                     Position = ti.Position.ToMedia3D(),
                                                                     UpDirection = ti.UpDirection.ToMedia3D(),
                                                                     TextDirection = ti.TextDirection.ToMedia3D(),
                                                                     HorizontalAlignment = (System.Windows.HorizontalAlignment)ti.HorizontalAlignment,
                                                                     VerticalAlignment = (System.Windows.VerticalAlignment)ti.VerticalAlignment
                                                                 }).ToList()
                        });
            }

            if (billboardTextItems.Count > 0)
            {
                // A pin is drawn only when the label is actually offset and the pin colour is set
                // and not fully transparent. For example, an offset of (0,0) has Length 0 and gets
                // no pin even with an opaque pin colour.
                SolidColorBrush pinBrush = offset.Length > 0 && pinColor.HasValue && pinColor.Value.Alpha > 0.0
                                               ? new SolidColorBrush(pinColor.Value.ToMediaColor())
                                               : null;
                // Each billboard keeps its own DepthOffset and WorldDepthOffset, while the styling
                // comes from the shared fields.
                visual.Children.Add(
                    new BillboardTextGroupVisual3D
                        {
                            FontSize = size,
                            Foreground = foregroundBrush,
                            Background = bg,
                            BorderBrush = border,
                            BorderThickness = border != null ? new Thickness(1) : new Thickness(),
                            Padding = new Thickness(padding),
                            Offset = new System.Windows.Vector(offset.X, offset.Y),
                            PinBrush = pinBrush,
                            Items = billboardTextItems.Select(ti => new HelixToolkit.Wpf.BillboardTextItem
                                                                  {
                                                                      Text = ti.Text,
                                                                      Position = ti.Position.ToMedia3D(),
                                                                      DepthOffset = ti.DepthOffset,
                                                                      WorldDepthOffset = ti.WorldDepthOffset,
                                                                      HorizontalAlignment = (System.Windows.HorizontalAlignment)ti.HorizontalAlignment,
                                                                      VerticalAlignment = (System.Windows.VerticalAlignment)ti.VerticalAlignment
                                                                  }).ToList()
                        });
            }
        }
    }
}
