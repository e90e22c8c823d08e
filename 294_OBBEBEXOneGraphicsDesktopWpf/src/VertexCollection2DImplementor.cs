/*
 * Turns lists of 2D points into WPF PointCollections for positions and texture coordinates. Each
 * setter moves onto the dispatcher thread and replaces the stored field. LineGeometry2DImplementor
 * and PointGeometry2DImplementor read that field directly. A null list gives an empty collection.
 * Any other list is copied point by point and frozen, so the copy is read-only and can be read
 * from any thread.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Threading;

using OBBEBEX.One.Geometry;

namespace OBBEBEX.One.Graphics.Desktop.Wpf
{
    public class VertexCollection2DImplementor : Implementor, IVertexCollection2DImplementor
    {
        internal PointCollection positions;
        internal PointCollection textureCoordinates;

        public VertexCollection2DImplementor( Dispatcher dispatcher ) : base(dispatcher)
        {
        }

        public int WindowHeight { get; set; }

        public IList<Point> Positions
        {
            set
            {
                Invoke(() =>
                {
                    SetPositions(value);
                });
            }
        }

        public IList<Point> TextureCoordinates
        {
            set
            {
                Invoke(() =>
                {
                    SetTextureCoordinates(value);
                });
            }
        }

        private void SetPositions(IList<Point> value)
        {
            if (value == null)
            {
                // The field is set to an empty collection rather than null, so readers see no
                // points after a null assignment. This empty collection is not frozen.
                positions = new PointCollection();
                return;
            }

            // List and array inputs copy X and Y directly for each item: a list holding (1,2) and
            // (3,4) becomes a frozen two-point collection.
            if (value is List<Point>)
            {
                PointCollection result = new PointCollection((value as List<Point>).ConvertAll(p => new System.Windows.Point(p.X, p.Y)));
                result.Freeze();
                positions = result;
                return;
            }

            if (value is Point[])
            {
                PointCollection result = new PointCollection((value as Point[]).Select(p => new System.Windows.Point(p.X, p.Y)).ToArray());
                result.Freeze();
                positions = result;
                return;
            }

            {
                // Any other IList type converts each point through ToMedia3D instead of copying X
                // and Y.
                PointCollection result = new PointCollection(value.Select(p => p.ToMedia3D()));
                result.Freeze();
                positions = result;
            }
        }

        private void SetTextureCoordinates(IList<Point> value)
        {
            if (value == null)
            {
                textureCoordinates = new PointCollection();
                return;
            }

            if (value is List<Point>)
            {
                PointCollection result = new PointCollection((value as List<Point>).ConvertAll(t => new System.Windows.Point(t.X, t.Y)));
                result.Freeze();
                textureCoordinates = result;
                return;
            }

            if (value is Point[])
            {
                PointCollection result = new PointCollection((value as Point[]).Select(t => new System.Windows.Point(t.X, t.Y)).ToArray());
                result.Freeze();
                textureCoordinates = result;
                return;
            }

            {
                // The general path for texture coordinates copies X and Y directly, unlike the
                // general path in SetPositions.
                PointCollection result = new PointCollection(value.Select(t => new System.Windows.Point(t.X, t.Y)));
                result.Freeze();
                textureCoordinates = result;
            }
        }
    }
}
