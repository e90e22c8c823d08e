/*
 * Draws a symbol as a main text followed by a smaller second text that sits lower or higher than
 * the main text. The SymbolData property's change callback copies both parts into two child
 * TextBlocks and forces a new layout. Measure shrinks the second text and adds up the sizes.
 * Arrange then places the second text beside the first, lowered for subscript and raised for
 * anything else.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace GALDALOR.NMCP.Common.MVVM
{
    internal class SymbolTextBlock : FrameworkElement
    {
        private readonly TextBlock _firstPartTextBlock;
        private readonly TextBlock _secondPartTextBlock;
        private const double GapInBetween = 1;
        /// <summary>
        /// A change re-runs measure and arrange. The callback copies text only for a non-null
        /// SymbolData, so clearing the value keeps the old texts. Layout then treats the element as
        /// empty because SymbolData is null.
        /// </summary>
        public static readonly DependencyProperty _symbolDataProperty = DependencyProperty.Register(
            "SymbolData",
            typeof (SymbolData),
            typeof (SymbolTextBlock),
            new FrameworkPropertyMetadata(
                null,
                FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange,
                (sender, e) =>
                {
                    var symbolTextBlock = sender as SymbolTextBlock;
                    var symbolData = e.NewValue as SymbolData;
                    if (symbolTextBlock != null && symbolData != null)
                    {
                        symbolTextBlock._firstPartTextBlock.Text = symbolData.FirstPart;
                        symbolTextBlock._secondPartTextBlock.Text = symbolData.SecondPart;
                    }
                }));

        /// <summary>
        /// Both TextBlocks are registered as visual children so that they render. GetVisualChild
        /// exposes them as index 0 and index 1.
        /// </summary>
        internal SymbolTextBlock()
        {
            _firstPartTextBlock = new TextBlock();
            _secondPartTextBlock = new TextBlock();

            AddVisualChild(_firstPartTextBlock);
            AddVisualChild(_secondPartTextBlock);
        }

        public SymbolData SymbolData
        {
            // clr wrapper
            get { return (SymbolData) GetValue(_symbolDataProperty); }
            set { SetValue(_symbolDataProperty, value); }
        }

        protected override int VisualChildrenCount
        {
            get { return 2; }
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index == 0)
            {
                return _firstPartTextBlock;
            }
            if (index == 1)
            {
                return _secondPartTextBlock;
            }
            // Any index other than 0 or 1 yields null.
            return null;
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            if (SymbolData == null)
            {
                return new Size(0, 0);
            }
            // When both texts are empty, no space is requested.
            if (string.IsNullOrEmpty(_firstPartTextBlock.Text) && string.IsNullOrEmpty(_secondPartTextBlock.Text))
            {
                return new Size(0, 0);
            }

            _firstPartTextBlock.Measure(availableSize);
            // The font is reduced before the second text is measured, so that its desired size
            // reflects the smaller text.
            _secondPartTextBlock.FontSize = _firstPartTextBlock.FontSize / 1.2;
            _secondPartTextBlock.Measure(availableSize);
            // Example: the first text is 30x20 and the second is 8x16. The width is 30+8+1=39. The
            // height is max(20,16)+2=22, and the extra 2 leaves room for the vertical shift.
            var offset = _firstPartTextBlock.DesiredSize.Height / 10;

            return new Size(
                _firstPartTextBlock.DesiredSize.Width + _secondPartTextBlock.DesiredSize.Width + GapInBetween,
                Math.Max(_firstPartTextBlock.DesiredSize.Height, _secondPartTextBlock.DesiredSize.Height) + offset);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            if (SymbolData == null)
            {
                return base.ArrangeOverride(finalSize);
            }
            if (string.IsNullOrEmpty(_firstPartTextBlock.Text) && string.IsNullOrEmpty(_secondPartTextBlock.Text))
            {
                // Both parts are arranged with zero-size rects so that neither keeps an earlier
                // position.
                _firstPartTextBlock.Arrange(new Rect());
                _secondPartTextBlock.Arrange(new Rect());
                return finalSize;
            }

            _firstPartTextBlock.Arrange(new Rect(new Point(), _firstPartTextBlock.DesiredSize));

            // X is the first text's width plus the same gap that was counted in measure.
            var secondPartlocation = new Point(_firstPartTextBlock.DesiredSize.Width + GapInBetween, 0);
            var offset = _firstPartTextBlock.DesiredSize.Height/10;
            if (SymbolData.SymbolPartType == SymbolPartType.Subscript)
            {
                // The second text's bottom is aligned with the first text's bottom and then pushed
                // down by the offset. With the numbers above, Y is 20-16+2=6.
                secondPartlocation.Y = _firstPartTextBlock.DesiredSize.Height - _secondPartTextBlock.DesiredSize.Height + offset;
            }
            else
            {
                // Superscript and None both land here, with the top at -offset, which is above the
                // element's own bounds.
                secondPartlocation.Y = -offset;
            }
            _secondPartTextBlock.Arrange(new Rect(secondPartlocation, _secondPartTextBlock.DesiredSize));

            return finalSize;
        }
    }
}
