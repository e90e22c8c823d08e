/*
 * Adds clickable page arrows to the legend when it spans more than one page. After the base legend
 * is built, UpdateModel adds a "<" and a ">" text model. Each text model is paired with a
 * transparent rectangle of the same name that acts as its hit area. The static helpers let callers
 * recognise those rectangles, enlarge the arrow text with the matching name on hover, and build a
 * page caption.
 */
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;

namespace GALDALOR.Commons.SurfaceGeometry.GraphicsModel
{
    using Model = OBBEBEX.One.Graphics.Model;

    public class LegendWithPageSelectorModel : LegendModel
    {
        /// <summary>
        /// Only ActualNoOfPages affects the arrows built here, and a value of 1 or less adds none.
        /// </summary>
        public int ActualNoOfPages;
        public int ActualPage;

        public LegendWithPageSelectorModel(IGraphicsFactory factory)
            : base(factory)
        {
        }

        protected override void UpdateModel(IEnumerable<string> changedProperties)
        {
            // The base legend is built first, and the arrow models are appended after its models
            // on each update.
            base.UpdateModel(changedProperties);

            AddLegendPageSelectorModels();
        }

        private void AddLegendPageSelectorModels()
        {
            if (ActualNoOfPages <= 1)
            {
                return;
            }

            int pageUpY;

            // The arrows are placed from the measured heading width.
            new TextModel2D(Factory).GetTextExtents(Heading, (int)HeadingSize, out var width, out _);
            // The width and height of "<" size both arrows and both hit areas, because ">" is not
            // measured separately.
            new TextModel2D(Factory).GetTextExtents(_pageUpText, (int) HeadingSize, out var pageUpWidth, out pageUpY);

            var headingModel = new TextModel2D(Factory)
                { Name = _pageUpName, Size = HeadingSize, Foreground = TextColor };

            // Left-aligned legends start at Padding. Otherwise the arrows span the measured
            // heading width, ending Padding from the window's right edge.
            var x = HorizontalAlignment == LayoutHorizontal.Left ? Padding : (int)WindowRectangle.Right - width - Padding;
            var y = Padding + pageUpY;
            // For bottom alignment the arrow row moves up Rows.Count + 2 line steps from the
            // window bottom. Example: height 600, Padding 5, arrow height 15 and 3 rows give y =
            // 20 and tmpY = 600 - 20 * 5 - 5 = 495.
            var tmpY = VerticalAlignment == LayoutVertical.Top ? y : (int)WindowRectangle.Height - y * (Rows.Count + 2) - Padding;

            var position = new Point(x, tmpY);
            headingModel.Items = new List<TextItem2D> { new TextItem2D(_pageUpText, position) };

            Add(headingModel);

            // The hit rectangle spans from position.Y - pageUpY to position.Y and is Padding wider
            // than the glyph. Its name is what IsPageUpControl tests.
            var shape = new Rectangle2DModel(Factory)
            {
                Name = _pageUpName,
                Width = pageUpWidth + Padding,
                Height = pageUpY,
                Position = new Point(position.X, position.Y - pageUpY),
                Material = new ColorMaterial(Factory) { Color = Colors.Transparent },
            };

            Add(shape);

            var headingModelDown = new TextModel2D(Factory)
                { Name = _pageDownName, Size = HeadingSize, Foreground = TextColor };

            // The down arrow is right-aligned to the end of the heading, so the two arrows bracket
            // the heading width.
            position = new Point(x + width - pageUpWidth, tmpY);
            headingModelDown.Items = new List<TextItem2D> { new TextItem2D(_pageDownText, position) };

            Add(headingModelDown);

            var shapeDown = new Rectangle2DModel(Factory)
            {
                Name = _pageDownName,
                Width = pageUpWidth + Padding,
                Height = pageUpY,
                Position = new Point(position.X, position.Y - pageUpY),
                Material = new ColorMaterial(Factory) { Color = Colors.Transparent },
            };

            Add(shapeDown);
        }

        private static string _pageUpText = "<";
        private static string _pageDownText = ">";
        private static string _pageUpName = "PageUp";
        private static string _pageDownName = "PageDown";

        public static string GetLegendPageSelectorText(int actualNoOfLegendPages, int actualLegendPage)
        {
            if (actualNoOfLegendPages > 1)
            {
                // Example: 3 pages on page 2 gives "(Page 2 of 3)" padded with four spaces on each
                // side, followed by a newline and a space.
                var legendPageSelectorText = "    (Page " + actualLegendPage + " of " + actualNoOfLegendPages + ")    " + "\n ";
                return legendPageSelectorText;
            }
            return string.Empty;
        }

        /// <summary>
        /// The name is checked only on Rectangle2DModel instances, so this matches the transparent
        /// hit areas rather than the arrow text.
        /// </summary>
        public static bool IsPageUpControl(Model model)
        {
            if (model is Rectangle2DModel rModel)
            {
                if (rModel.Name == _pageUpName)
                {
                    return true;
                };
            }
            return false;
        }

        public static bool IsPageDownControl(Model model)
        {
            if (model is Rectangle2DModel rModel)
            {
                if (rModel.Name == _pageDownName)
                {
                    return true;
                };
            }
            return false;
        }

        /// <summary>
        /// This always applies the enlarged style. Returning the text to normal needs
        /// AssignHoverStyle with isMouseOver false.
        /// </summary>
        public static bool UpdateHoverStylePageControls(Model model, double textSize)
        {
            if (IsPageUpControl(model))
            {
                AssignHoverStyle(model, _pageUpName, true, textSize);
                return true;
            }
            if (IsPageDownControl(model))
            {
                AssignHoverStyle(model, _pageDownName, true, textSize);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts from the hit rectangle, goes up to its parent legend, and resizes every
        /// TextModel2D child with the given name. Models without a LegendWithPageSelectorModel
        /// parent are left alone.
        /// </summary>
        public static void AssignHoverStyle(Model model, string name, bool isMouseOver, double textSize)
        {
            if (model == null || model.Parent == null)
            {
                return;
            }

            if (model.Parent is not LegendWithPageSelectorModel modelLegend)
            {
                return;
            }

            foreach (var child in modelLegend.Children)
            {
                if (child is not TextModel2D textModel)
                {
                    continue;
                }

                if (textModel.Name != name)
                {
                    continue;
                }

                if (isMouseOver)
                {
                    // Hover enlarges the text by a third, e.g. 12 becomes 16. The base is the
                    // passed textSize, not the model's current size.
                    textModel.Size = (textSize * 4.0) / 3.0;
                }
                else
                {
                    textModel.Size = textSize;
                }
            }
        }

        public static double GetTextHeight(IGraphicsFactory factory, double size)
        {
            // Measures a sample with an ascender and descender to get full line height.
            new TextModel2D(factory).GetTextExtents("Tg", (int)size, out _, out var pageUpHeight);
            return pageUpHeight;
        }
    }
}
