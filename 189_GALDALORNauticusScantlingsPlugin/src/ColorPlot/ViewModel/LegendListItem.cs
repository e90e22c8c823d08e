/*
 * A bindable legend entry holding a text, a colour, a brush made from that colour, and a highlight
 * flag. Setting Color replaces Brush with a new solid brush, so bindings to either property
 * refresh. Highlighting only takes effect while CanHighLight is true. Each actual change reports
 * the item's colour and new state to LegendVerifyModelViewModel.OnChangeHighlight. Every setter
 * returns early on an unchanged value, so no notification fires.
 */
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Model;
namespace GALDALOR.Nauticus.Scantlings.Plugin.ColorPlot.ViewModel; 
public class LegendListItem : Observable
{
    private string _text;
    private Color _color;
    private Brush _brush;
    private bool _isHighlighted;

    public string Text
    {
        get => _text;
        set
        {
            if (_text == value) return;
            _text = value;
            RaisePropertyChanged(nameof(Text));
        }
    }

    public Color Color
    {
        get => _color; 
        set 
        { 
            if (_color == value) return;
            _color = value;
            // Going through the Brush property makes its own change notification fire, before the
            // one for Color.
            Brush = new SolidColorBrush(value);
            RaisePropertyChanged(nameof(Color)); 
        }
    }

    public Brush Brush
    {
        get => _brush; 
        set 
        {
            if(Equals(_brush, value)) return;
            _brush = value;
            RaisePropertyChanged(nameof(Brush)); 
        }
    }

    public bool IsHighlighted
    {
        get => _isHighlighted;
        set
        {
            // While highlighting is disabled, writes are dropped and OnChangeHighlight is not
            // called. Switching CanHighLight off does not clear a highlight that is already set.
            if (!CanHighLight) return;
            if (_isHighlighted == value) return;
            
            _isHighlighted = value;
            RaisePropertyChanged(nameof(IsHighlighted));
            // This call runs after the local notification and passes the colour rather than the
            // item.
            LegendVerifyModelViewModel.OnChangeHighlight(Color, value);
        }
    }



    private bool _canHighLight =true;
    /// <summary>
    /// The setter of CanHighLight raises the notification for this inverse property.
    /// </summary>
    public bool CannotHighLight => !CanHighLight;

    public bool CanHighLight
    {
        get { return _canHighLight; }
        set
        {
            if( _canHighLight == value)
                return;
            _canHighLight= value;
            RaisePropertyChanged(nameof(CanHighLight));
            RaisePropertyChanged(nameof(CannotHighLight));
        }
    }
}
