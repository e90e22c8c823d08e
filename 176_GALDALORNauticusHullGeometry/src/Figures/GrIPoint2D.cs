/*
 * A movable free point that mirrors an IPoint2D: assigning CurvePoint copies its X and Y into the
 * figure's coordinates, and moving the figure writes the new location back into that same
 * IPoint2D.
 */
using System.Windows;
using GALDALOR.Commons;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
   public class GrIPoint2D : FreePoint
    {
        private IPoint2D _curvePoint;

        public GrIPoint2D()
        {
        }

        public GrIPoint2D(IPoint2D point)
        {
            CurvePoint = point;
        }

        public IPoint2D CurvePoint
        {
            get { return _curvePoint; }
            set
            {
                _curvePoint = value;
                Coordinates = new Point(_curvePoint.X, _curvePoint.Y);
            }
        }

        public override void MoveToCore(Point newLocation)
        {
            // CurvePoint must be set before a move, because the parameterless constructor leaves
            // it unset.
            _curvePoint.X = newLocation.X;
            _curvePoint.Y = newLocation.Y;
            base.MoveToCore(newLocation);
        }
    }
}
