/*
 * Edge data for a GoXam graph-links model that carries a colour name and a stroke thickness. Both
 * raise the model's property-change notification with the old and new values.
 */
using Northwoods.GoXam.Model;


namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public class LinkData : GraphLinksModelLinkData<string, string>
    {
        private string _color = "Black";
        public string Color
        {
            get { return _color; }
            set
            {
                // The notification is raised only when the colour actually changes.
                if (_color != value)
                {
                    var temp = _color;
                    _color = value;
                    RaisePropertyChanged("Color", temp, value);
                }
            }
        }

        private double _strokeThickness = 1;
        public double StrokeThickness
        {
            get { return _strokeThickness; }
            set
            {
                // Unlike Color, this raises a notification on every assignment, including one that
                // sets the same value.
                var temp = _strokeThickness;
                _strokeThickness = value;
                RaisePropertyChanged("StrokeThickness", temp, value);
            }
        }


        public LinkData()
        {

        }

    }
}
