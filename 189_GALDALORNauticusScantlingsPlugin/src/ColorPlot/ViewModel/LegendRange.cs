/*
 * A bindable legend band covering integer values From to To, with a colour, a brush and a
 * highlight flag. FromUI, ToUI and BoxShapeData scale those values by HeightFactor into drawing
 * units. BoxShapeData is path markup: a 16-wide box as tall as the scaled span, or a fixed curved
 * cap when IsLast is set. Highlight changes report the colour to
 * LegendVerifyModelViewModel.OnChangeHighlight.
 */
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Model;
namespace GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot.ViewModel; 
 public class LegendRange : Observable
{
    private int _from;
    private int _to;
    private Color _colour;
    private Brush _brush;


    public int From
    {
        get => _from;
        set
        {
            if (_from == value) return;
            _from = value;
            RaisePropertyChanged(nameof(From));
            // FromUI is derived from _from, so it must be announced here for bindings to re-read
            // it.
            RaisePropertyChanged(nameof(FromUI));
        }
    }

    public int To
    {
        get => _to;
        set
        {
            if (_to == value) return;
            _to = value;
            RaisePropertyChanged(nameof(To));
            RaisePropertyChanged(nameof(ToUI));
        }
    }

    /// <summary>
    /// Example: From 10 with HeightFactor 2.5 gives 25.
    /// </summary>
    public double FromUI => _from * HeightFactor;
    public double ToUI => _to * HeightFactor;

    /// <summary>
    /// Nothing orders From and To, so Delta is negative when To is below From.
    /// </summary>
    public int Delta => _to - _from;

    /// <summary>
    /// {0} is the height: the path starts at the origin, rises by the height, runs 16 right and
    /// drops back down.
    /// </summary>
    private const string _formFormat = "M 0,0 v -{0} h 16 v {0}";
    /// <summary>
    /// Example: From 0, To 4, HeightFactor 2.5 gives "M 0,0 v -10 h 16 v 10". InvariantCulture
    /// keeps a decimal dot, because commas separate coordinates.
    /// </summary>
    public string BoxShapeData => IsLast ?  _formEnd : string.Format(CultureInfo.InvariantCulture, _formFormat, Delta * HeightFactor);
    
    /// <summary>
    /// A fixed shape 5 high and 16 wide with a cubic curve along its top.
    /// </summary>
    private const string _formEnd = "M 0,0 v -5 c 6,-3 10,4 16,0 v 5";

    public bool IsLast { get; set; } = false;

    public Color Color
    {
        get => _colour;
        set
        {
            if (_colour == value) return;
            _colour = value;
            Brush = new SolidColorBrush(value);
            RaisePropertyChanged(nameof(Color));
        }
    }

    public Brush Brush
    {
        get => _brush;
        set
        {
            // This compares references, so each new SolidColorBrush from the Color setter counts
            // as a change.
            if (_brush == value) return;
            _brush = value;
            RaisePropertyChanged(nameof(Brush));
        }
    }

    /// <summary>
    /// This property raises no notification, so set it before FromUI, ToUI or BoxShapeData are
    /// read.
    /// </summary>
    internal double HeightFactor { get; set; } = 1;

    public override string ToString()
    {
        return $"LegendRange from {_from} to {_to}. {_colour.ToString()}";
    }

    private bool _isHighlighted;

    public bool IsHighlighted
    {
        get => _isHighlighted;
        set
        {
            if (_isHighlighted == value) return; 
            _isHighlighted = value;
            RaisePropertyChanged(nameof(IsHighlighted));
            // Unlike LegendListItem, this has no CanHighLight gate, so every change is reported.
            LegendVerifyModelViewModel.OnChangeHighlight(Color, value);
        }
    }
}
