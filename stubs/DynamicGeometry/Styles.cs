// Stand-in for the DynamicGeometry figure library: figure styles (line, shape, point), turned into WPF styles for
// the figures' shapes, and the drawing's style manager.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace DynamicGeometry
{
    public interface IFigureStyle
    {
        string Name { get; set; }

        Style GetWpfStyle();

        IFigureStyle Clone();
    }

    public class FigureStyle : IFigureStyle, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }

        public Style GetWpfStyle(IFigure figure)
        {
            var style = new Style();
            ApplyToWpfStyle(style, figure);
            return style;
        }

        public Style GetWpfStyle() => GetWpfStyle(null);

        public IFigureStyle Clone() => (IFigureStyle)MemberwiseClone();

        protected virtual void ApplyToWpfStyle(Style existingStyle, IFigure figure)
        {
        }

        public virtual FrameworkElement GetSampleGlyph() => null;

        protected void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }

    public class LineStyle : FigureStyle
    {
        public double StrokeWidth { get; set; } = 1;

        public Color Color { get; set; } = Colors.Black;

        public DoubleCollection StrokeDashArray { get; set; }

        protected override void ApplyToWpfStyle(Style existingStyle, IFigure figure)
        {
            existingStyle.Setters.Add(new Setter(Shape.StrokeProperty, new SolidColorBrush(Color)));
            existingStyle.Setters.Add(new Setter(Shape.StrokeThicknessProperty, StrokeWidth));
            if (StrokeDashArray != null) existingStyle.Setters.Add(new Setter(Shape.StrokeDashArrayProperty, StrokeDashArray));
        }
    }

    public class ShapeStyle : LineStyle
    {
        public Brush Fill { get; set; }

        /// <summary>The fill as one colour (a solid brush).</summary>
        public Color FillColor
        {
            get => (Fill as SolidColorBrush)?.Color ?? Colors.Transparent;
            set => Fill = new SolidColorBrush(value);
        }

        public bool IsFilled { get; set; } = true;

        /// <summary>How opaque the shape is drawn, 0 to 1.</summary>
        public double Opacity { get; set; } = 1;

        protected override void ApplyToWpfStyle(Style existingStyle, IFigure figure)
        {
            base.ApplyToWpfStyle(existingStyle, figure);
            HandleFillProperty(existingStyle, figure);
            existingStyle.Setters.Add(new Setter(UIElement.OpacityProperty, Opacity));
        }

        protected virtual void HandleFillProperty(Style existingStyle, IFigure figure)
        {
            existingStyle.Setters.Add(new Setter(Shape.FillProperty, IsFilled ? Fill : null));
        }
    }

    /// <summary>The style of a text figure: its colour and font size.</summary>
    public class TextStyle : FigureStyle
    {
        public Color Color { get; set; } = Colors.Black;

        public double FontSize { get; set; } = 12;

        public bool Italic { get; set; }

        protected override void ApplyToWpfStyle(Style existingStyle, IFigure figure)
        {
            existingStyle.Setters.Add(new Setter(System.Windows.Controls.TextBlock.ForegroundProperty, new SolidColorBrush(Color)));
            existingStyle.Setters.Add(new Setter(System.Windows.Controls.TextBlock.FontSizeProperty, FontSize));
            if (Italic) existingStyle.Setters.Add(new Setter(System.Windows.Controls.TextBlock.FontStyleProperty, FontStyles.Italic));
        }
    }

    public class PointStyle : ShapeStyle
    {
        public double Size { get; set; } = 10;

        protected override void ApplyToWpfStyle(Style existingStyle, IFigure figure)
        {
            base.ApplyToWpfStyle(existingStyle, figure);
            existingStyle.Setters.Add(new Setter(FrameworkElement.WidthProperty, Size));
            existingStyle.Setters.Add(new Setter(FrameworkElement.HeightProperty, Size));
        }
    }

    public static class StyleExtensions
    {
        /// <summary>The colour with its red, green and blue turned over (alpha kept), as hovering shows it.</summary>
        public static Color InvertColor(this Color color) => Color.FromArgb(color.A, (byte)(255 - color.R), (byte)(255 - color.G), (byte)(255 - color.B));

        /// <summary>Sets the figure's style (as the figure is: selected or not) on the element.</summary>
        public static void Apply(IFigure figure, FrameworkElement element, IFigureStyle style)
        {
            if (style is FigureStyle figureStyle) element.Apply(figureStyle.GetWpfStyle(figure));
            else if (style != null) element.Apply(style.GetWpfStyle());
        }

        /// <summary>Sets the style's setters on the element.</summary>
        public static void Apply(this FrameworkElement element, Style style)
        {
            foreach (var setter in style.Setters.OfType<Setter>())
            {
                element.SetValue(setter.Property, setter.Value);
            }
        }
    }

    public class StyleManager
    {
        private readonly List<IFigureStyle> _styles = new List<IFigureStyle> { new LineStyle(), new ShapeStyle(), new PointStyle() };

        public int Count => _styles.Count;

        /// <summary>The text size a drawing's style manager starts with.</summary>
        public static double DefaultFontSizeText { get; set; } = 12;

        /// <summary>The colour and size of the drawing's texts.</summary>
        public System.Windows.Media.Color TextColor { get; set; } = System.Windows.Media.Colors.Black;

        public double FontSizeText { get; set; } = DefaultFontSizeText;

        /// <summary>The styles of the given style type (or derived from it).</summary>
        public IEnumerable<IFigureStyle> GetCompatibleStyles(Type styleType) => _styles.Where(styleType.IsInstanceOfType);

        public void Add(IFigureStyle style) => _styles.Add(style);

        public void Clear() => _styles.Clear();

        /// <summary>The style type for figures of the given type: the one a StyleFor attribute ties to it, else LineStyle.</summary>
        public static Type GetStyleType(Type figureType)
        {
            foreach (var type in figureType.Assembly.GetTypes())
            {
                var styleFor = (StyleForAttribute)Attribute.GetCustomAttribute(type, typeof(StyleForAttribute));
                if (styleFor != null && styleFor.FigureType.IsAssignableFrom(figureType)) return type;
            }
            return typeof(LineStyle);
        }

        /// <summary>Holds the default line, shape and point styles.</summary>
        public void AddDefaultStyles() => _styles.AddRange(new IFigureStyle[] { new LineStyle(), new ShapeStyle(), new PointStyle() });

        /// <summary>The style already held under the given style's name, else the given one, now held.</summary>
        public IEnumerable<T> GetStyles<T>() => _styles.OfType<T>();

        /// <summary>The style the manager gives a figure of that kind (the first compatible one).</summary>
        public IFigureStyle AssignDefaultStyle(IFigure figure) => GetCompatibleStyles(GetStyleType(figure.GetType())).FirstOrDefault();

        /// <summary>As FindExistingOrAddNew(style); the flag tells whether to add a copy of the style rather than the style itself.</summary>
        public IFigureStyle FindExistingOrAddNew(IFigureStyle style, bool addCopy) => FindExistingOrAddNew(addCopy ? style.Clone() : style);

        public IFigureStyle FindExistingOrAddNew(IFigureStyle style)
        {
            var existing = _styles.FirstOrDefault(s => s == style || (style.Name != null && s.Name == style.Name));
            if (existing != null) return existing;
            _styles.Add(style);
            return style;
        }
    }
}
