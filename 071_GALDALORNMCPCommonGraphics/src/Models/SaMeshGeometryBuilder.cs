/*
 * Accumulates a triangle mesh in plain lists and then hands it over as a MeshGeometry.
 * AddSurfaceOfRevolution sweeps a flat outline, whose X runs along the axis and whose Y is the
 * radius, around an axis through an origin. It adds one ring of vertices per outline point and
 * then joins the rings with triangle pairs. GetArcs supplies the unit-circle directions for the
 * rings. Several surfaces can be added before ToMeshGeometry, because each call offsets its
 * indices by the vertices already present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Models
{
    /// This SaMeshGeometryBuilder class creates a MeshGeometry object from a profile (cross-section) that rotates around an axis. For example, an U-shape or a circle can be rotated around the z-axis to cylinder or a sphere respectively.
    public class SaMeshGeometryBuilder
    {
        /// <summary>
        /// Null unless the constructor is asked for normals, and textureCoordinates likewise; null
        /// lists make AddSurfaceOfRevolution skip them.
        /// </summary>
        public readonly IList<Vector3D> normals;
        public readonly IList<Point3D> positions;
        public readonly IList<Point> textureCoordinates;
        private readonly IList<int> triangleIndices;
        public SaMeshGeometryBuilder(bool createNormals = false, bool createTextureCoordinates = false)
        {
            this.positions = new List<Point3D>();
            this.triangleIndices = new List<int>();

            if (createTextureCoordinates)
            {
                this.textureCoordinates = new List<Point>();
            }

            if (createNormals)
            {
                this.normals = new List<Vector3D>();
            }
        }
        /// <summary>
        /// Returns divisions points on the unit circle, from startAngle in steps of arcAngle /
        /// divisions degrees, excluding the end angle. Example: 4, 0, 360 give angles 0, 90, 180
        /// and 270.
        /// </summary>
        public static OBBEBEX.One.Geometry.Point[] GetArcs(int divisions, double startAngle, double arcAngle)
        {
            var arcs = new OBBEBEX.One.Geometry.Point[divisions];
            var sa = startAngle / 180.0 * Math.PI;
            var da = arcAngle / 180.0 * Math.PI / divisions;
            for (var i = 0; i < divisions; i++)
            {
                var angle = sa + (i * da);
                arcs[i] = new Point(Math.Cos(angle), Math.Sin(angle));
            }

            return arcs;
        }
        /// <summary>
        /// Adds geometry from a surface of revolution. 
        /// </summary>
        /// <param name="profile">Profile (cross-section) that rotates around an axis</param>
        /// <param name="origin">Origin Point3D</param>
        /// <param name="revolutionAxis">Revolution axis</param>
        public void AddSurfaceOfRevolution(Point[] profile, Point3D origin, Vector3D revolutionAxis, double[] values, int divisions, bool isSegmented, double startAngle = 0, double arcAngle = 360)
        {
            bool isPartial = Math.Abs(arcAngle) < 360;
            // A partial sweep asks for one more point and a widened angle so that the step stays
            // arcAngle / divisions and the end angle is included. Example: 30 divisions over 90
            // degrees give GetArcs(31, 0, 93), that is 31 angles from 0 to 90 in 3-degree steps.
            Point[] arcs = isPartial ? GetArcs(divisions + 1, startAngle, arcAngle * (divisions + 1) / divisions) : GetArcs(divisions, startAngle, arcAngle);
            Vector3D normalizedAxis = revolutionAxis.Normalized();
            // v and w, together with the axis, form a frame in which each arc point (cos, sin)
            // becomes a direction perpendicular to the axis.
            Vector3D v = VectorExtensions.Perpendicular(normalizedAxis);
            Vector3D w = Vector3D.CrossProduct(normalizedAxis, v);

            // Calculate circumferential direction vectors and normal vectors
            int offset = this.positions.Count;

            // Create vertices
            int profileLength = profile.Length;
            int numberOfCircumferentialDirectionVectors = arcs.Length;
            var circumferentialDirectionVectors = new Vector3D[numberOfCircumferentialDirectionVectors];
            var normalVectors = new OBBEBEX.One.Geometry.Vector[numberOfCircumferentialDirectionVectors];


            for (int i = 0; i < numberOfCircumferentialDirectionVectors; i++)
            {
                circumferentialDirectionVectors[i] = (v * arcs[i].X + w * arcs[i].Y).Normalized();
                var dObj = arcs[(i + 1) % numberOfCircumferentialDirectionVectors] - arcs[i > 0 ? i - 1 : numberOfCircumferentialDirectionVectors - 1];
                normalVectors[i] = dObj.Perpendicular().Normalized();
            }

            // Holds one 2D normal per outline point. Its X is later taken along the axis and its Y
            // along the ring direction.
            var directionVectors = new OBBEBEX.One.Geometry.Vector[profileLength];
            OBBEBEX.One.Geometry.Vector dV;
            if (isSegmented)
            {
                // In segmented mode the outline must have an even length, because each step reads
                // profile[i + 1]. Both points of a pair share the normal of their own segment, so
                // the joins between pairs have sharp edges.
                for (int i = 0; i < profileLength; i += 2)
                {
                    var c = profile[i + 1] - profile[i];
                    directionVectors[i + 1] = directionVectors[i] = dV = c.Perpendicular();
                }
            }
            else
            {
                for (int i = 0; i < profileLength; i++)
                {
                    // Otherwise each point uses the segment between its neighbours, and an end
                    // point uses its one adjacent segment.
                    var vObj = profile[i + 1 < profileLength ? i + 1 : i] - profile[i > 0 ? i - 1 : i];
                    directionVectors[i] = vObj.Perpendicular();
                }
            }

            // Vertices are laid out ring by ring, so outline point i and arc point j land at
            // offset + i * ring size + j. The index loop below depends on this order.
            for (int i = 0; i < profileLength; i++)
            {
                for (int j = 0; j < numberOfCircumferentialDirectionVectors; j++)
                {
                    this.positions.Add(origin + normalizedAxis * profile[i].X + circumferentialDirectionVectors[j] * profile[i].Y);
                    if (this.normals != null)
                    {
                        var nObj = normalizedAxis * directionVectors[i].X + circumferentialDirectionVectors[j] * directionVectors[i].Y;
                        Vector3D normal = nObj.Normalized();
                        this.normals.Add(normal);
                    }

                    // Texture coord - only works for this profile
                    if (this.textureCoordinates != null)
                    {
                        // values needs at least one entry per outline point. The second coordinate
                        // runs from 0 toward 1 around the ring.
                        this.textureCoordinates.Add(new OBBEBEX.One.Geometry.Point(values[i], j / (double)numberOfCircumferentialDirectionVectors));
                    }
                }
            }

            // Create indices
            int numberOfVertices = numberOfCircumferentialDirectionVectors;
            // Segmented outlines join only rows i and i + 1 of each pair, so no triangles bridge
            // two neighbouring pairs.
            int stepSize = isSegmented ? 2 : 1;

            // The ring index j + 1 wraps to 0, which closes the surface into a full loop for a full
            // revolution; a partial arc stops at its last division.
            for (int i = 0; i < profileLength - 1; i = i + stepSize)
            {
                for (int j = 0; j < numberOfVertices - (isPartial ? 1 : 0); j++)
                {
                    var index0 = offset + i * numberOfVertices + j;
                    var index1 = offset + i * numberOfVertices + ((j + 1) % numberOfVertices);
                    var index2 = offset + ((i + 1) % profileLength) * numberOfVertices + ((j + 1) % numberOfVertices);
                    var index3 = offset + ((i + 1) % profileLength) * numberOfVertices + j;
                    // Each quad between two rings becomes two triangles, (0,3,2) and (2,1,0),
                    // which share the diagonal from index0 to index2.
                    this.triangleIndices.Add(index0);
                    this.triangleIndices.Add(index3);
                    this.triangleIndices.Add(index2);
                    this.triangleIndices.Add(index2);
                    this.triangleIndices.Add(index1);
                    this.triangleIndices.Add(index0);
                }
            }
        }
        /// <summary>
        /// Converts the quad surface builder into a MeshGeometry object.
        /// </summary>
        /// <returns>MeshGeometry</returns>
        public MeshGeometry ToMeshGeometry(IGraphicsFactory factory)
        {
            // Normals and texture coordinates are null here unless they were requested in the
            // constructor.
            var geometry = new MeshGeometry(factory)
            {
                Vertices = new VertexCollection(factory) { Positions = this.positions, Normals = this.normals, TextureCoordinates = this.textureCoordinates },
                TriangleIndices = new IndexCollection(factory) { Indices = this.triangleIndices }
            };

            return geometry;
        }
    }
}
