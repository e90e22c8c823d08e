/*
 * Converts library vectors, points and 2D points into frozen WPF collections of normals, positions
 * and texture coordinates. These sit in internal fields that the geometry implementors read
 * directly. Each setter runs on the calling thread without Invoke, and freezing lets the
 * dispatcher thread use the result. A List or an array takes a ConvertAll path, and any other
 * IList falls back to LINQ Select; all three give the same elements in the same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using System.Windows.Threading;
using Point3D = OBBEBEX.One.Geometry.Point3D;

namespace GALDALOR.Commons.Graphics.Wpf
{
    [Implementor]
    public class VertexBufferImplementor : Implementor, IVertexBufferImplementor
    {
        /// <summary>
        /// These fields are null until their setter runs. Each setter replaces the whole collection
        /// with a new object rather than changing the old one, so a mesh that already took the old
        /// collection keeps it.
        /// </summary>
        internal Vector3DCollection normals;
        internal Point3DCollection positions;
        internal PointCollection textureCoordinates;

        public VertexBufferImplementor(Dispatcher dispatcher) : base(dispatcher)
        {
        }

        public IList<OBBEBEX.One.Geometry.Vector3D> Normals
        {
            set
            {
                // Null yields an empty, unfrozen collection rather than null, so a mesh built from
                // this buffer gets an empty normal list.
                if (value == null)
                {
                    normals = new Vector3DCollection();
                }
                else
                {
                    var list = value as List<OBBEBEX.One.Geometry.Vector3D>;
                    if (list != null)
                    {
                        // Order is kept element for element, so normal i pairs with position i as
                        // set through Positions.
                        var converted = new Vector3DCollection(list.ConvertAll(v => new Vector3D(v.x, v.y, v.z)));
                        converted.Freeze();
                        normals = converted;
                    }
                    else
                    {
                        var array = value as OBBEBEX.One.Geometry.Vector3D[];
                        if (array != null)
                        {
                            var converted = new Vector3DCollection(Array.ConvertAll(array, v => new Vector3D(v.x, v.y, v.z)));
                            converted.Freeze();
                            normals = converted;
                        }
                        else
                        {
                            // Fallback for other IList implementations; Select enumerates the list
                            // once.
                            var converted = new Vector3DCollection(value.Select(v => new Vector3D(v.x, v.y, v.z)));
                            converted.Freeze();
                            normals = converted;
                        }
                    }
                }
            }
        }

        public IList<Point3D> Positions
        {
            set
            {
                // Same null rule as Normals: an empty positions collection, so an index buffer
                // pointing into it has nothing to reach.
                if (value == null)
                {
                    positions = new Point3DCollection();
                }
                else
                {
                    var list = value as List<Point3D>;
                    if (list != null)
                    {
                        var converted = new Point3DCollection(list.ConvertAll(p => new System.Windows.Media.Media3D.Point3D(p.x, p.y, p.z)));
                        converted.Freeze();
                        positions = converted;
                    }
                    else
                    {
                        var array = value as Point3D[];
                        if (array != null)
                        {
                            var converted = new Point3DCollection(Array.ConvertAll(array, p => new System.Windows.Media.Media3D.Point3D(p.x, p.y, p.z)));
                            converted.Freeze();
                            positions = converted;
                        }
                        else
                        {
                            // This branch goes through the ToMedia3D extension instead of building
                            // the WPF point inline.
                            var converted = new Point3DCollection(value.Select(p => p.ToMedia3D()));
                            converted.Freeze();
                            positions = converted;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Texture coordinates pair with positions by index, as normals do.
        /// ContourMaterialImplementor's ramp is picked along y, and ImageMaterialImplementor maps
        /// 0..1 to one image copy.
        /// </summary>
        public IList<OBBEBEX.One.Geometry.Point> TextureCoordinates
        {
            set
            {
                if (value == null)
                {
                    // Null gives an empty, unfrozen collection, as for the other two buffers.
                    textureCoordinates = new PointCollection();
                }
                else
                {
                    var list = value as List<OBBEBEX.One.Geometry.Point>;
                    if (list != null)
                    {
                        var converted = new PointCollection(list.ConvertAll(p => new Point(p.x, p.y)));
                        converted.Freeze();
                        textureCoordinates = converted;
                    }
                    else
                    {
                        var array = value as OBBEBEX.One.Geometry.Point[];
                        if (array != null)
                        {
                            var converted = new PointCollection(Array.ConvertAll(array, p => new Point(p.x, p.y)));
                            converted.Freeze();
                            textureCoordinates = converted;
                        }
                        else
                        {
                            var converted = new PointCollection(value.Select(p => new Point(p.x, p.y)));
                            converted.Freeze();
                            textureCoordinates = converted;
                        }
                    }
                }
            }
        }
    }
}
