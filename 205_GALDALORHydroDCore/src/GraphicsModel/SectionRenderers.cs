/*
 * Draws section patches as meshed surfaces and section points as spheres in the 3D view. Both
 * renderers are composite models: whenever a drawing property is replaced or symmetry is added,
 * they throw away their child models and rebuild them from scratch, so the picture always follows
 * the latest values. Each rebuild draws the geometry once as given and once more for every mirror
 * in SymmetryTransforms. PatchRenderer uses SectionRenderer's helper to build those mirrors, so
 * both classes mirror the same way.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Graphics;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using OBBEBEX.One.Geometry;

namespace GALDALOR.HydroD.GraphicsModel
{
    /// <summary>
    /// The points of one section of a patch, and whether the section is in use.
    /// </summary>
    public class PatchSectionData
    {
        public List<Point3D> Points { get; set; }

        public bool Active { get; set; }
    }

    /// <summary>
    /// Draws a section patch as the surface through its active sections, each divided into NumberOfSegments equal
    /// lengths, the front face in the face colour and the back face in the back colour (with the mirror images of the
    /// symmetry transforms).
    /// </summary>
    public class PatchRenderer : CompositeModel
    {
        private List<PatchSectionData> patchSections = new List<PatchSectionData>();
        private int numberOfSegments = 1;
        private PanelStyle patchStyle = new PanelStyle();

        public PatchRenderer(IGraphicsFactory factory) : base(factory)
        {
        }

        public List<PatchSectionData> PatchSections
        {
            get => patchSections;
            // Assigning null stores an empty list, so Rebuild never sees null. Only assigning
            // rebuilds; changing the list's contents in place does not.
            set { patchSections = value ?? new List<PatchSectionData>(); Rebuild(); }
        }

        public int NumberOfSegments
        {
            get => numberOfSegments;
            // Values below 1 are stored, but they make Rebuild draw nothing.
            set { numberOfSegments = value; Rebuild(); }
        }

        public PanelStyle PatchStyle
        {
            get => patchStyle;
            set { patchStyle = value ?? new PanelStyle(); Rebuild(); }
        }

        /// <summary>
        /// AddSymmetryTransforms appends to this list. Editing the list directly does not rebuild.
        /// </summary>
        public IList<Matrix3D> SymmetryTransforms { get; } = new List<Matrix3D>();

        public void AddSymmetryTransforms(bool symmetryYZ, bool symmetryXZ)
        {
            SectionRenderer.AddSymmetryTransforms(SymmetryTransforms, symmetryYZ, symmetryXZ);
            Rebuild();
        }

        private void Rebuild()
        {
            Clear();
            // Only active sections with at least two points can be divided. For example, of three
            // active sections with 3, 1 and 5 points, the one with a single point is dropped and a
            // surface is still drawn between the other two.
            var sections = patchSections.Where(s => s.Active && s.Points != null && s.Points.Count > 1).ToList();
            // A surface needs two sections to span between; with fewer, the renderer stays empty
            // after Clear.
            if (sections.Count < 2 || numberOfSegments < 1)
            {
                return;
            }

            // Every kept section is divided by the same count, so all grid rows hold
            // numberOfSegments + 1 points and line up point by point across the sections.
            var divided = sections.Select(s => LinearSplineInterpolator.DivideCurve(s.Points, numberOfSegments)).ToList();
            foreach (var transform in new[] { Matrix3D.Identity }.Concat(SymmetryTransforms))
            {
                // Rows are the sections in list order and columns are the division points; for
                // example, 3 sections and 4 segments give a 3 by 5 grid.
                var grid = new Point3D[divided.Count, numberOfSegments + 1];
                for (var i = 0; i < divided.Count; i++)
                {
                    for (var j = 0; j <= numberOfSegments; j++)
                    {
                        grid[i, j] = transform.Transform(divided[i][j]);
                    }
                }

                var builder = new MeshGeometryBuilder(true, false);
                builder.AddRegularMesh(grid);
                // Each transform yields its own model, so the identity plus both single mirrors
                // and the double mirror give four surface models.
                Add(new GeometryModel(Factory)
                {
                    Geometry = builder.ToMeshGeometry(Factory),
                    Material = new ColorMaterial(Factory, patchStyle.FaceColor),
                    BackMaterial = new ColorMaterial(Factory, patchStyle.FaceBackColor)
                });
            }
        }
    }

    /// <summary>
    /// Draws the points of a section as spheres; a point whose section point is highlighted is drawn yellow.
    /// </summary>
    public class SectionRenderer : CompositeModel
    {
        private List<Point3D> points = new List<Point3D>();
        private PointMassStyle pointStyle = new PointMassStyle();
        private HashSet<object> highlightedWorkspaceObjects = new HashSet<object>();

        public SectionRenderer(IGraphicsFactory factory) : base(factory)
        {
        }

        public PointMassStyle PointStyle
        {
            get => pointStyle;
            set { pointStyle = value ?? new PointMassStyle(); Rebuild(); }
        }

        public List<Point3D> Points
        {
            get => points;
            set { points = value ?? new List<Point3D>(); Rebuild(); }
        }

        /// <summary>
        /// The section point objects in the order of Points.
        /// </summary>
        public List<object> SectionPoints { get; set; } = new List<object>();

        public HashSet<object> HighlightedWorkspaceObjects
        {
            get => highlightedWorkspaceObjects;
            // Replacing the set rebuilds; adding to or removing from the existing set does not.
            set { highlightedWorkspaceObjects = value ?? new HashSet<object>(); Rebuild(); }
        }

        public IList<Matrix3D> SymmetryTransforms { get; } = new List<Matrix3D>();

        public void AddSymmetryTransforms(bool symmetryYZ, bool symmetryXZ)
        {
            AddSymmetryTransforms(SymmetryTransforms, symmetryYZ, symmetryXZ);
            Rebuild();
        }

        internal static void AddSymmetryTransforms(IList<Matrix3D> transforms, bool symmetryYZ, bool symmetryXZ)
        {
            // Each call appends and nothing is cleared, so a repeated call adds the same mirrors
            // again and the geometry is drawn again over itself. The YZ mirror negates x and the
            // XZ mirror negates y. With both, the half-turn about z is added too, so all four
            // quadrants are drawn. The single mirrors have determinant -1 and reverse the winding
            // of triangles built from their points; the combined one keeps the winding.
            if (symmetryYZ)
            {
                transforms.Add(Matrix3D.Scaling(-1, 1, 1));
            }

            if (symmetryXZ)
            {
                transforms.Add(Matrix3D.Scaling(1, -1, 1));
            }

            if (symmetryYZ && symmetryXZ)
            {
                transforms.Add(Matrix3D.Scaling(-1, -1, 1));
            }
        }

        private void Rebuild()
        {
            Clear();
            // The spheres of every transform go into just two meshes, normal and highlighted, so
            // the result is at most two models however many points there are.
            var normal = new MeshGeometryBuilder(true, false);
            var highlighted = new MeshGeometryBuilder(true, false);
            var anyHighlighted = false;
            foreach (var transform in new[] { Matrix3D.Identity }.Concat(SymmetryTransforms))
            {
                for (var i = 0; i < points.Count; i++)
                {
                    // Points beyond the end of SectionPoints have no object to look up and are
                    // never highlighted. The same index is tested under every transform, so a
                    // highlighted point stays highlighted in its mirror images.
                    var isHighlighted = i < SectionPoints.Count && highlightedWorkspaceObjects.Contains(SectionPoints[i]);
                    // A Divisions value of zero or less falls back to 8 sphere divisions in the
                    // call below.
                    anyHighlighted |= isHighlighted;
                    (isHighlighted ? highlighted : normal).AddSphere(transform.Transform(points[i]), pointStyle.Diameter, pointStyle.Divisions > 0 ? pointStyle.Divisions : 8);
                }
            }

            // The normal model is added even when every point is highlighted or there are no
            // points, in which case it holds an empty mesh.
            Add(new GeometryModel(Factory) { Geometry = normal.ToMeshGeometry(Factory), Material = new ColorMaterial(Factory, pointStyle.Color) });
            // The yellow model exists only when at least one point matched a highlighted object.
            if (anyHighlighted)
            {
                Add(new GeometryModel(Factory) { Geometry = highlighted.ToMeshGeometry(Factory), Material = new ColorMaterial(Factory, Color.FromRgb(255, 255, 0)) });
            }
        }
    }
}
