using System.Linq;

using OBBEBEX.One.Geometry;

using GALDALOR.Sesam.Commons.Geometry.Evaluation;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// A beam element. Its section, local z axis and node eccentricities come from the GELREF1 card.
    /// </summary>
    public partial class Beam : Element
    {
        public BeamSection Section { get; private set; }

        public BeamElementData ElementData { get; private set; }

        public Vector3D LocalZ { get; private set; }

        /// <summary>
        /// One offset a node from the node to the beam end; null when the beam has none.
        /// </summary>
        public Vector3D[] Eccentricities { get; private set; }

        internal override void SetReferences(ElementDataReference references, SuperElementLoader loader)
        {
            base.SetReferences(references, loader);
            var geoNo = references.GeoNo == -1 ? references.GeoNos[0] : references.GeoNo;
            if (geoNo > 0)
            {
                Section = loader.GetBeamSection(geoNo);
                ElementData = loader.GetBeamElementData(geoNo);
            }
            var transNo = references.TransNo == -1 ? references.TransNos[0] : references.TransNo;
            if (transNo > 0)
            {
                LocalZ = loader.GetLocalZ(transNo);
            }
            if (references.EccNo != 0)
            {
                var eccentricities = loader.GetEccentricities();
                Eccentricities = NodeIndices.Select((_, i) =>
                {
                    var eccNo = references.EccNo == -1 ? references.EccNos[i] : references.EccNo;
                    return eccNo > 0 ? eccentricities[eccNo - 1] : Vector3D.Zero;
                }).ToArray();
            }
        }

        /// <summary>
        /// The beam end points: the node positions moved by their eccentricities.
        /// </summary>
        public Point3D[] GetNodesWithEccentricity(SuperElement parent)
        {
            var points = GetPoints(parent);
            if (Eccentricities != null)
            {
                for (int i = 0; i < points.Length; i++)
                {
                    points[i] = points[i] + Eccentricities[i];
                }
            }
            return points;
        }

        /// <summary>
        /// The closed surface of the section swept along the beam, or null when the beam has no section.
        /// </summary>
        public TriangularMesh3D GetOuterGeometry(SuperElement parent, BeamMeshOptions options)
        {
            if (Section == null)
            {
                return null;
            }
            var geometry = Section.GetGeometry(options);
            var nodes = GetNodesWithEccentricity(parent);
            var builder = new TriangularMesh3DBuilder();
            // AddBeam indexes its vertices from zero, so each segment is built alone and appended.
            for (int i = 0; i + 1 < nodes.Length; i++)
            {
                var segment = new TriangularMesh3DBuilder();
                segment.AddBeam(new[] { nodes[i], nodes[i + 1] }, new[] { LocalZ }, geometry.Points, geometry.Outline, geometry.EndCapTriangles, true, true);
                builder.Append(segment.ToMesh());
            }
            return builder.ToMesh();
        }
    }
}
