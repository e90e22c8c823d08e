using System.Collections.Generic;
using System.Linq;

using OBBEBEX.One.Geometry;

using GALDALOR.Sesam.Commons.Geometry.Evaluation;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// A surface (shell or membrane) element. Its nodes run round its edge, so it has one face made
    /// of all its nodes. Solid overrides the face and line tables.
    /// </summary>
    public partial class Panel : Element
    {
        private readonly Dictionary<int, bool> positiveHydroPressure = new Dictionary<int, bool>();

        public Thickness Thickness { get; private set; }

        internal override void SetReferences(ElementDataReference references, SuperElementLoader loader)
        {
            base.SetReferences(references, loader);
            // A GeoNo of -1 gives one thickness per node; the first node's is used.
            var geoNo = references.GeoNo == -1 ? references.GeoNos[0] : references.GeoNo;
            if (geoNo > 0)
            {
                Thickness = loader.GetThickness(geoNo);
            }
        }

        public override void AddDummyHydroPressure(int llc, int side, double load)
        {
            if (positiveHydroPressure.ContainsKey(llc))
            {
                return;
            }
            positiveHydroPressure[llc] = load > 0;
        }

        public override bool IsContainedInLoadCase(int llc)
        {
            return positiveHydroPressure.ContainsKey(llc);
        }

        /// <summary>
        /// Triangles of the element in node indices of the parent; wound against the face order
        /// when the hydro pressure of the load case is not positive.
        /// </summary>
        public virtual int[] GetTriangles(int llc)
        {
            bool positive;
            var negative = positiveHydroPressure.TryGetValue(llc, out positive) && !positive;
            var indices = new List<int>();
            foreach (var face in GetFaceList())
            {
                PolygonHelper.TriangulatePolygon(face, indices, negative);
            }
            return ToNodeIndices(indices);
        }

        public virtual void GetFaces(int llc, IList<int[]> faces)
        {
            faces.Clear();
            bool positive;
            positiveHydroPressure.TryGetValue(llc, out positive);
            foreach (var face in GetFaceList())
            {
                if (positive)
                {
                    face.Reverse();
                }
                faces.Add(ToNodeIndices(face));
            }
        }

        public virtual void GetHydroPressureSideNormals(SuperElement parent, int llc, out Point3D[] centers, out Vector3D[] normals)
        {
            var positive = positiveHydroPressure[llc];
            var cs = new List<Point3D>();
            var ns = new List<Vector3D>();
            foreach (var face in GetFaceList())
            {
                var pts = GetPoints(parent, face);
                cs.Add(PolygonHelper.GetCenter(pts));
                var n = PolygonHelper.GetNormal(pts);
                ns.Add(positive ? -n : n);
            }
            centers = cs.ToArray();
            normals = ns.ToArray();
        }

        public virtual Point3D[] GetCenterPoints(SuperElement parent, int llc)
        {
            GetHydroPressureSideNormals(parent, llc, out var centers, out _);
            return centers;
        }

        /// <summary>
        /// Mass of the element as a point mass at its centre: area times thickness times density.
        /// With a cross section, only an element whose centre lies below the plane (against its
        /// normal) counts.
        /// </summary>
        public virtual MassMatrix GetMassMatrix(SuperElement parent, Plane? crossSection, double? inputDensity = null)
        {
            var pts = GetPoints(parent);
            var center = PolygonHelper.GetCenter(pts);
            if (crossSection != null && crossSection.Value.DistanceTo(center) > 0)
            {
                return new MassMatrix(0, center, 0, 0, 0, 0, 0, 0);
            }
            var area = 0d;
            var triangles = GetTriangleArray();
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                area += 0.5 * Vector3D.CrossProduct(pts[triangles[i + 1]] - pts[triangles[i]], pts[triangles[i + 2]] - pts[triangles[i]]).Length;
            }
            var density = inputDensity ?? (Material != null ? Material.Density : 0);
            var thickness = Thickness != null ? Thickness.Value : 0;
            return new MassMatrix(area * thickness * density, center, 0, 0, 0, 0, 0, 0);
        }

        /// <summary>
        /// Triangles of all faces in the element's local node indices.
        /// </summary>
        protected int[] GetTriangleArray()
        {
            var indices = new List<int>();
            foreach (var face in GetFaceList())
            {
                PolygonHelper.TriangulatePolygon(face, indices);
            }
            return indices.ToArray();
        }

        /// <summary>
        /// Faces in local node indices, one row a face; -1 pads shorter faces.
        /// </summary>
        protected virtual int[,] GetFaceArray()
        {
            var n = NodeIndices.Length;
            var faces = new int[1, n];
            for (int i = 0; i < n; i++)
            {
                faces[0, i] = i;
            }
            return faces;
        }

        /// <summary>
        /// Edges in local node indices, one row an edge from node to node round the face.
        /// </summary>
        protected virtual int[,] GetLineArray()
        {
            var n = NodeIndices.Length;
            var lines = new int[n, 2];
            for (int i = 0; i < n; i++)
            {
                lines[i, 0] = i;
                lines[i, 1] = (i + 1) % n;
            }
            return lines;
        }

        private List<List<int>> GetFaceList()
        {
            var faces = GetFaceArray();
            var list = new List<List<int>>();
            for (int i = 0; i < faces.GetLength(0); i++)
            {
                var face = new List<int>();
                for (int j = 0; j < faces.GetLength(1); j++)
                {
                    if (faces[i, j] >= 0)
                    {
                        face.Add(faces[i, j]);
                    }
                }
                list.Add(face);
            }
            return list;
        }
    }
}
