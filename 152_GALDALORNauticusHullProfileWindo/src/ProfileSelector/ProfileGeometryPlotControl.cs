using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;
using GALDALOR.Brix.Units;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;

namespace GALDALOR.Nauticus.Hull.ProfileWindows.ProfileSelector
{
    /// <summary>
    /// Draws the outline of the current stiffener profile, with the uncorroded, equivalent and next
    /// profiles behind it, scaled to fit the control. Each property set redraws the plot.
    /// </summary>
    public class ProfileGeometryPlotControl : UserControl
    {
        private readonly Canvas _drawingArea = new Canvas { ClipToBounds = true, MinHeight = 200 };
        private StiffenerProfile _currentProfile, _unCorrodedProfile, _equivalentProfile, _nextProfile, _taperedMidProfile, _taperedEndProfile;
        private Length _curvedPlateRadius = new Length(0);

        public ProfileGeometryPlotControl()
        {
            Content = _drawingArea;
            SizeChanged += (sender, e) => Redraw();
        }

        public StiffenerProfile CurrentProfile { get { return _currentProfile; } set { _currentProfile = value; Redraw(); } }
        public StiffenerProfile UnCorrodedProfile { get { return _unCorrodedProfile; } set { _unCorrodedProfile = value; Redraw(); } }
        public StiffenerProfile EquivalentProfile { get { return _equivalentProfile; } set { _equivalentProfile = value; Redraw(); } }
        public StiffenerProfile NextProfile { get { return _nextProfile; } set { _nextProfile = value; Redraw(); } }
        /// <summary>Middle and end sections of a tapered profile, drawn behind the start section.</summary>
        public StiffenerProfile TaperedMidProfile { get { return _taperedMidProfile; } set { _taperedMidProfile = value; Redraw(); } }
        public StiffenerProfile TaperedEndProfile { get { return _taperedEndProfile; } set { _taperedEndProfile = value; Redraw(); } }

        /// <summary>The canvas the outlines are drawn on (rendered by the report).</summary>
        public Canvas DrawingArea { get { return _drawingArea; } }

        /// <summary>Radius of a curved plate; zero for a flat plate.</summary>
        public Length CurvedPlateRadius { get { return _curvedPlateRadius; } set { _curvedPlateRadius = value; Redraw(); } }

        /// <summary>Text of the last drawing failure, empty when the last drawing succeeded.</summary>
        public string ErrorMessage { get; private set; } = string.Empty;

        private Brush _profileStroke = Brushes.Black;
        private double _profileThickness = 1;

        /// <summary>Sets the plot background and the stroke and line thickness of the current profile.</summary>
        public void MakeNEOConfiguration(Brush background, Brush profileStroke, double profileThickness)
        {
            _drawingArea.Background = background;
            _profileStroke = profileStroke;
            _profileThickness = profileThickness;
            Redraw();
        }

        private void Redraw()
        {
            _drawingArea.Children.Clear();
            ErrorMessage = string.Empty;
            try
            {
                var layers = new[]
                {
                    Tuple.Create<StiffenerProfile, Brush>(_nextProfile, Brushes.LightGray),
                    Tuple.Create<StiffenerProfile, Brush>(_taperedEndProfile, Brushes.Green),
                    Tuple.Create<StiffenerProfile, Brush>(_taperedMidProfile, Brushes.LightGreen),
                    Tuple.Create<StiffenerProfile, Brush>(_unCorrodedProfile, Brushes.Gray),
                    Tuple.Create<StiffenerProfile, Brush>(_equivalentProfile, Brushes.Blue),
                    Tuple.Create<StiffenerProfile, Brush>(_currentProfile, _profileStroke)
                };
                double minX = double.MaxValue, minY = double.MaxValue, maxX = double.MinValue, maxY = double.MinValue;
                foreach (var layer in layers)
                {
                    foreach (var p in OuterPoints(layer.Item1))
                    {
                        minX = Math.Min(minX, p.PosX); maxX = Math.Max(maxX, p.PosX);
                        minY = Math.Min(minY, p.PosY); maxY = Math.Max(maxY, p.PosY);
                    }
                }
                if (minX > maxX) return;
                double width = ActualWidth > 0 ? ActualWidth : 300, height = ActualHeight > 0 ? ActualHeight : 200;
                double scale = 0.9 * Math.Min(width / Math.Max(maxX - minX, 1e-9), height / Math.Max(maxY - minY, 1e-9));
                foreach (var layer in layers)
                {
                    var line = new Polygon { Stroke = layer.Item2, StrokeThickness = layer.Item1 == _currentProfile ? _profileThickness : 1 };
                    foreach (var p in OuterPoints(layer.Item1))
                    {
                        // Screen y grows downwards, so the profile's y is flipped.
                        line.Points.Add(new Point(0.05 * width + (p.PosX - minX) * scale, height - 0.05 * height - (p.PosY - minY) * scale));
                    }
                    if (line.Points.Count > 0) _drawingArea.Children.Add(line);
                }
            }
            catch (Exception ex)
            {
                ErrorMessage = "Error in plotting profile geometry: " + ex.Message + "\r\n";
            }
        }

        private static PlottingPoint[] OuterPoints(StiffenerProfile profile)
        {
            return profile?.Geometry?.OuterCircumferencialPoints ?? new PlottingPoint[0];
        }
    }
}
