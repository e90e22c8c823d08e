/*
 * Converts lists of library points, vectors and 2D points into WPF Point3DCollection,
 * Vector3DCollection and PointCollection instances used as mesh positions, normals and texture
 * coordinates. Each setter moves onto the dispatcher thread, then the matching SetXxx method
 * replaces its internal field. GeometryImplementor and the line and point implementors read these
 * fields directly. Each SetXxx method turns a null list into an empty, unfrozen collection and any
 * other list into a frozen copy.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;

using OBBEBEX.One.Geometry;
using Point3D = OBBEBEX.One.Geometry.Point3D;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;

namespace OBBEBEX.One.Graphics.Desktop.Wpf
{
    public class VertexCollectionImplementor : Implementor, IVertexCollectionImplementor
    {
        /// <summary>
        /// These fields are null until the matching setter runs, and a mesh fed from this
        /// collection then receives null for that data.
        /// </summary>
        internal Vector3DCollection normals;
        internal Point3DCollection positions;
        internal PointCollection textureCoordinates;

        public VertexCollectionImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public bool UsingWindowCoordinates { get; set; }

        public int WindowHeight { get; set; }

        public IList<Vector3D> Normals
        {
            set
            {
                Invoke(() =>
                {
                    SetNormals(value);
                });
            }
        }

        public IList<Point3D> Positions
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

        private void SetNormals(IList<Vector3D> value)
        {
            // An empty collection rather than null, so a mesh assigned afterwards gets no normals
            // instead of null.
            if (value == null)
            {
                normals = new Vector3DCollection();
                return;
            }

            // List inputs use ConvertAll and arrays use Select with ToArray. Both copy X, Y and Z
            // per item, so [(0,0,1),(0,1,0)] becomes a frozen two-vector collection.
            if (value is List<Vector3D>)
            {
                Vector3DCollection result = new Vector3DCollection((value as List<Vector3D>).ConvertAll(n => new System.Windows.Media.Media3D.Vector3D(n.X, n.Y, n.Z)));
                result.Freeze();
                normals = result;
                return;
            }

            if (value is Vector3D[])
            {
                Vector3DCollection result = new Vector3DCollection((value as Vector3D[]).Select(n => new System.Windows.Media.Media3D.Vector3D(n.X, n.Y, n.Z)).ToArray());
                result.Freeze();
                normals = result;
                return;
            }

            {
                // Any other IList is enumerated through Select and gives the same per-item copy.
                Vector3DCollection result = new Vector3DCollection(value.Select(n => new System.Windows.Media.Media3D.Vector3D(n.X, n.Y, n.Z)));
                result.Freeze();
                normals = result;
            }
        }

        private void SetPositions(IList<Point3D> value)
        {
            if (value == null)
            {
                positions = new Point3DCollection();
                return;
            }

            if (value is List<Point3D>)
            {
                // A list of (1,2,3) and (4,5,6) becomes a frozen Point3DCollection holding the
                // same two coordinates.
                Point3DCollection result = new Point3DCollection((value as List<Point3D>).ConvertAll(p => new System.Windows.Media.Media3D.Point3D(p.X, p.Y, p.Z)));
                result.Freeze();
                positions = result;
                return;
            }

            if (value is Point3D[])
            {
                Point3DCollection result = new Point3DCollection((value as Point3D[]).Select(p => new System.Windows.Media.Media3D.Point3D(p.X, p.Y, p.Z)).ToArray());
                result.Freeze();
                positions = result;
                return;
            }

            {
                // Unlike the normals path, the general path for positions converts each point
                // through ToMedia3D.
                Point3DCollection result = new Point3DCollection(value.Select(p => p.ToMedia3D()));
                // Freezing makes the collection read-only, so a mesh can share it and any thread
                // can read it without a copy.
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
                PointCollection result = new PointCollection((value as List<Point>).ConvertAll(p => new System.Windows.Point(p.X, p.Y)));
                result.Freeze();
                textureCoordinates = result;
                return;
            }

            if (value is Point[])
            {
                PointCollection result = new PointCollection((value as Point[]).Select(p => new System.Windows.Point(p.X, p.Y)).ToArray());
                result.Freeze();
                textureCoordinates = result;
                return;
            }

            {
                // The general path for texture coordinates copies X and Y of each point, in the
                // same way as the list and array paths.
                PointCollection result = new PointCollection(value.Select(p => new System.Windows.Point(p.X, p.Y)));
                result.Freeze();
                textureCoordinates = result;
            }
        }
    }
}
