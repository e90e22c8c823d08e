// Stand-in for the DynamicGeometry figure library: the behaviours that draw a segment, a polyline or a rectangle on a
// drawing by clicks (points snapped as the settings allow).
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace DynamicGeometry
{
    /// <summary>Two clicks put two points and the segment between them.</summary>
    public class SegmentCreator : Behavior
    {
        private FreePoint _first;

        public override void MouseDown(object sender, MouseButtonEventArgs e)
        {
            var point = CreatePointAtCurrentPosition(Coordinates(e, true));
            if (_first == null)
            {
                _first = point;
                return;
            }
            Actions.Add(Drawing, new Segment { Drawing = Drawing, Dependencies = new List<IFigure> { _first, point } });
            _first = null;
        }

        public override void Stopping() => _first = null;
    }

    /// <summary>Each click adds a vertex to the polyline; a right click, Enter or Escape ends it.</summary>
    public class PolylineCreator : Behavior
    {
        private List<IFigure> _vertices;
        private Polyline _polyline;

        public override void MouseDown(object sender, MouseButtonEventArgs e)
        {
            (_vertices ?? (_vertices = new List<IFigure>())).Add(CreatePointAtCurrentPosition(Coordinates(e, true)));
            if (_vertices.Count < 2) return;
            if (_polyline == null)
            {
                _polyline = new Polyline { Drawing = Drawing };
                Actions.Add(Drawing, _polyline);
            }
            _polyline.Dependencies = new List<IFigure>(_vertices);
            _polyline.UpdateVisual();
        }

        public override void MouseRightDown(object sender, MouseButtonEventArgs e) => Stopping();

        public override void KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Escape) Stopping();
        }

        public override void Stopping()
        {
            _vertices = null;
            _polyline = null;
        }
    }

    /// <summary>Two clicks give opposite corners of an axis-parallel rectangle, drawn as a closed polyline.</summary>
    public class RectangleCreator : Behavior
    {
        private Point? _first;

        public override void MouseDown(object sender, MouseButtonEventArgs e)
        {
            var p = Coordinates(e, true);
            if (_first == null)
            {
                _first = p;
                return;
            }
            var q = _first.Value;
            var corners = new List<IFigure>
            {
                CreatePointAtCurrentPosition(q), CreatePointAtCurrentPosition(new Point(p.X, q.Y)),
                CreatePointAtCurrentPosition(p), CreatePointAtCurrentPosition(new Point(q.X, p.Y))
            };
            corners.Add(corners[0]);
            Actions.Add(Drawing, new Polyline { Drawing = Drawing, Dependencies = corners });
            _first = null;
        }

        public override void Stopping() => _first = null;
    }
}
