using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.IO;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// The super element model as the hydro models use it: its top level, sets, bounds, load cases, compartment meshes,
    /// unit scaling and the assembly of models into a new hierarchy.
    /// </summary>
    public partial class SuperElementModel
    {
        public SuperElementHierarchyNode Root => Hierarchy;

        public SuperElement TopLevelSuperElement => Hierarchy != null && SuperElements.TryGetValue(Hierarchy.SuperElementType, out var se) ? se : null;

        /// <summary>
        /// The sets of all super elements.
        /// </summary>
        public IEnumerable<Set> Sets => SuperElements.Values.SelectMany(se => se.Sets);

        /// <summary>
        /// An empty model whose top level is a super element with the given number (see AddModel).
        /// </summary>
        public static SuperElementModel Create(int topLevelSuperElementNumber)
        {
            var model = new SuperElementModel { Hierarchy = new SuperElementHierarchyNode(1, topLevelSuperElementNumber, 1) };
            model.SuperElements[topLevelSuperElementNumber] = new SuperElement(topLevelSuperElementNumber);
            return model;
        }

        /// <summary>
        /// Puts the hierarchy of another model under the top level of this one, placed by the transform; its super
        /// elements join those of this model.
        /// </summary>
        public void AddModel(SuperElementModel model, Matrix3D transform)
        {
            var nextIndex = Flatten(Hierarchy).Max(n => n.SuperElementIndex) + 1;
            Hierarchy.AddChild(Copy(model.Hierarchy, transform, Hierarchy.SuperElementIndex, Hierarchy.Level + 1, ref nextIndex));
            foreach (var se in model.SuperElements)
            {
                SuperElements[se.Key] = se.Value;
            }
        }

        public IEnumerable<int> GetLoadCases()
        {
            return SuperElements.Values.SelectMany(se => se.LoadCases).Select(lc => lc.LoadCaseNumber).Distinct().OrderBy(lc => lc);
        }

        /// <summary>
        /// Whether any panel carries the dummy hydro pressure that marks the wetted surface (load case 1).
        /// </summary>
        public bool HasDummyHydroPressure()
        {
            return SuperElements.Values.Any(se => se.HasDummyHydroPressure(1));
        }

        /// <summary>
        /// The bounding box of all nodes, placed by the hierarchy.
        /// </summary>
        public Rect3D GetBoundingBox()
        {
            return Rect3D.Union(GetAllPoints());
        }

        /// <summary>
        /// All node positions of all super element instances, placed by the hierarchy.
        /// </summary>
        public IEnumerable<Point3D> GetAllPoints()
        {
            var points = new List<Point3D>();
            TraverseSuperElements((node, se, transform) => points.AddRange(se.NodeCoordinates.Where(p => !Point3D.IsUndefined(p)).Select(transform.Transform)));
            return points;
        }

        /// <summary>
        /// The hierarchy node with the given reference number, its super element and its placement.
        /// </summary>
        public (SuperElementHierarchyNode, SuperElement, Matrix3D) GetSuperElementAndTransform(int hierarchyReferenceNumber)
        {
            (SuperElementHierarchyNode, SuperElement, Matrix3D) result = (null, null, Matrix3D.Identity);
            TraverseSuperElements((node, se, transform) =>
            {
                if (node.HierarchyReferenceNumber == hierarchyReferenceNumber)
                {
                    result = (node, se, transform);
                }
            });
            return result;
        }

        /// <summary>
        /// Visits every super element instance, moved by the translation, and with symmetry also its mirror images
        /// about the planes x = 0 (YZ) and y = 0 (XZ).
        /// </summary>
        public void TraverseSuperElements(bool symmetryYZ, bool symmetryXZ, Vector3D translation, Action<SuperElementHierarchyNode, SuperElement, Matrix3D> action)
        {
            var move = Matrix3D.Translation(translation);
            var mirrors = new List<Matrix3D> { Matrix3D.Identity };
            if (symmetryYZ)
            {
                mirrors.Add(Matrix3D.Scaling(-1, 1, 1));
            }

            if (symmetryXZ)
            {
                mirrors.AddRange(mirrors.Select(m => m * Matrix3D.Scaling(1, -1, 1)).ToList());
            }

            foreach (var mirror in mirrors)
            {
                TraverseSuperElements((node, se, transform) => action(node, se, transform * mirror * move));
            }
        }

        /// <summary>
        /// The closed mesh of the panels that carry the dummy hydro pressure of a compartment load case, placed by the
        /// hierarchy; null where no panel does.
        /// </summary>
        public TriangularMesh3D CreateCompartmentGeometries(int loadCase)
        {
            var builder = new TriangularMesh3DBuilder();
            var any = false;
            TraverseSuperElements((node, se, transform) =>
            {
                if (se.HasDummyHydroPressure(loadCase))
                {
                    builder.Append(se.Triangulate(loadCase), transform);
                    any = true;
                }
            });
            return any ? builder.ToMesh() : null;
        }

        /// <summary>
        /// Converts the model to other units: lengths (coordinates, placements, thicknesses, sections) by the length
        /// factor, densities and masses by the density factor (masses also by the length factor cubed).
        /// </summary>
        public void Scale(double lengthScaleFactor, double densityScaleFactor)
        {
            foreach (var node in Flatten(Hierarchy))
            {
                var t = node.Transform;
                node.Transform = new Matrix3D(t.M11, t.M12, t.M13, 0, t.M21, t.M22, t.M23, 0, t.M31, t.M32, t.M33, 0, t.OffsetX * lengthScaleFactor, t.OffsetY * lengthScaleFactor, t.OffsetZ * lengthScaleFactor, 1);
            }

            foreach (var se in SuperElements.Values)
            {
                se.Scale(lengthScaleFactor, densityScaleFactor);
            }
        }

        public MassMatrix GetMassMatrix(Plane? crossSection = null, double? density = null, Action<double> progress = null)
        {
            var result = GetMassMatrix(crossSection, density);
            progress?.Invoke(1);
            return result;
        }

        private static IEnumerable<SuperElementHierarchyNode> Flatten(SuperElementHierarchyNode node)
        {
            return new[] { node }.Concat(node.Children.SelectMany(Flatten));
        }

        private static SuperElementHierarchyNode Copy(SuperElementHierarchyNode node, Matrix3D transform, int parentIndex, int level, ref int nextIndex)
        {
            var copy = new SuperElementHierarchyNode(nextIndex++, node.SuperElementType, level) { Transform = node.Transform * transform, ParentReferenceNumber = parentIndex };
            foreach (var child in node.Children)
            {
                copy.AddChild(Copy(child, Matrix3D.Identity, copy.SuperElementIndex, level + 1, ref nextIndex));
            }

            return copy;
        }
    }

    public partial class SuperElementHierarchyNode
    {
        /// <summary>
        /// The reference number of this instance in the hierarchy (HIERARCH field IHREF).
        /// </summary>
        public int HierarchyReferenceNumber => SuperElementIndex;

        /// <summary>
        /// The reference number of the parent instance (0 for the top level).
        /// </summary>
        public int ParentReferenceNumber { get; set; }

        /// <summary>
        /// Writes the hierarchy below and including this node as SIF cards: a HSUPTRAN card for each placement other
        /// than the identity and a HIERARCH card for each instance, as the super element loader reads them.
        /// </summary>
        public void SaveHierarchy(Stream stream)
        {
            var writer = new SifWriter(stream);
            var transformNumber = 0;
            Write(writer, this, 0, ref transformNumber);
            writer.Flush();
        }

        private static void Write(SifWriter writer, SuperElementHierarchyNode node, int parent, ref int transformNumber)
        {
            var t = node.Transform;
            var trno = 0;
            if (!t.Equals(Matrix3D.Identity))
            {
                trno = ++transformNumber;
                writer.WriteCard(new SifCard("HSUPTRAN", new double[] { 18, trno, t.M11, t.M12, t.M13, 0, t.M21, t.M22, t.M23, 0, t.M31, t.M32, t.M33, 0, t.OffsetX, t.OffsetY, t.OffsetZ, 1 }));
            }

            var fields = new List<double> { 0, node.SuperElementIndex, node.SuperElementType, node.Level, node.Level, trno, parent, node.Children.Count };
            fields.AddRange(node.Children.Select(c => (double)c.SuperElementIndex));
            fields[0] = fields.Count;
            writer.WriteCard(new SifCard("HIERARCH", fields.ToArray()));
            foreach (var child in node.Children)
            {
                Write(writer, child, node.SuperElementIndex, ref transformNumber);
            }
        }
    }

    public partial class SuperElement
    {
        /// <summary>
        /// An empty super element (the top level of an assembled model).
        /// </summary>
        internal SuperElement(int superElementTypeNumber)
        {
            SuperElementTypeNumber = superElementTypeNumber;
            NodeCoordinates = new List<Point3D>();
            ExternalNodeNumbers = new List<int>();
            NodeMasses = new List<double[]>();
            Nodes = new List<Node>();
            Elements = new List<Element>();
            NodeBoundaryConditions = new List<NodeBoundaryCondition>();
            Materials = new List<Material>();
            LoadCases = new List<LoadCase>();
            Sets = new List<Set>();
            Concepts = new List<StructureConcept>();
        }

        /// <summary>
        /// The external number of each node, by node index (as NodeCoordinates).
        /// </summary>
        public IList<int> ExternalNodeNumbers { get; private set; }

        /// <summary>
        /// The mass of each node (null for none), by node index.
        /// </summary>
        public IList<double[]> NodeMasses { get; private set; }

        /// <summary>
        /// Adds an element at the position of its (one-based) element number.
        /// </summary>
        public void AddElement(Element element)
        {
            ExtensionMethods.AddOrSet((List<Element>)Elements, element, element.ElementNumber - 1);
        }

        /// <summary>
        /// Writes the nodes (GNODE, GCOORD) and elements (GELMNT1) of the super element as SIF cards.
        /// </summary>
        public void Save(SifWriter writer)
        {
            for (var i = 0; i < NodeCoordinates.Count; i++)
            {
                var p = NodeCoordinates[i];
                writer.WriteCard(new SifCard("GNODE", new double[] { ExternalNodeNumbers[i], i + 1, 6, 123456 }));
                writer.WriteCard(new SifCard("GCOORD", new[] { i + 1, p.X, p.Y, p.Z }));
            }

            foreach (var element in Elements.Where(e => e != null))
            {
                var fields = new List<double> { element.ExternalElementNumber, element.ElementNumber, (int)element.ElementType, 0 };
                fields.AddRange(element.NodeIndices.Select(n => (double)(n + 1)));
                writer.WriteCard(new SifCard("GELMNT1", fields.ToArray()));
            }

            writer.Flush();
        }

        public IEnumerable<Panel> Plates => Elements.OfType<Panel>().Where(p => !(p is Solid));

        public IEnumerable<Solid> Solids => Elements.OfType<Solid>();

        public IEnumerable<MassElement> PointMasses => Elements.OfType<MassElement>();

        public IEnumerable<BeamSection> BeamSections => Beams.Select(b => b.Section).Where(s => s != null).Distinct();

        public IEnumerable<Thickness> Thicknesses => Elements.OfType<Panel>().Select(p => p.Thickness).Where(t => t != null).Distinct();

        public Point3D GetNodePoint(int index)
        {
            return index >= 0 && index < NodeCoordinates.Count ? NodeCoordinates[index] : Point3D.Undefined;
        }

        public Rect3D GetBoundingBox()
        {
            return Rect3D.Union(NodeCoordinates.Where(p => !Point3D.IsUndefined(p)));
        }

        /// <summary>
        /// The element with the given (internal) element number, or null.
        /// </summary>
        public Element GetElement(int elementNumber)
        {
            return Elements.FirstOrDefault(e => e.ElementNumber == elementNumber);
        }

        public T GetElement<T>(int elementNumber) where T : Element
        {
            return GetElement(elementNumber) as T;
        }

        public bool HasDummyHydroPressure(int loadCase)
        {
            return Elements.Any(e => e.IsContainedInLoadCase(loadCase));
        }

        internal void Scale(double lengthScaleFactor, double densityScaleFactor)
        {
            for (var i = 0; i < NodeCoordinates.Count; i++)
            {
                var p = NodeCoordinates[i];
                NodeCoordinates[i] = new Point3D(p.X * lengthScaleFactor, p.Y * lengthScaleFactor, p.Z * lengthScaleFactor);
            }

            var massFactor = densityScaleFactor * lengthScaleFactor * lengthScaleFactor * lengthScaleFactor;
            foreach (var node in Nodes)
            {
                node.Position = Point3D.IsUndefined(node.Position) ? node.Position : new Point3D(node.Position.X * lengthScaleFactor, node.Position.Y * lengthScaleFactor, node.Position.Z * lengthScaleFactor);
                if (node.Mass != null)
                {
                    node.Mass = node.Mass.Select(m => m * massFactor).ToArray();
                }
            }

            foreach (var material in Materials)
            {
                material.Density *= densityScaleFactor;
            }

            foreach (var thickness in Thicknesses)
            {
                thickness.Scale(lengthScaleFactor);
            }

            foreach (var section in BeamSections)
            {
                section.Scale(lengthScaleFactor, densityScaleFactor);
            }

            foreach (var data in Beams.Select(b => b.ElementData).Where(d => d != null).Distinct())
            {
                data.Scale(lengthScaleFactor, densityScaleFactor);
            }
        }
    }

    public abstract partial class Element
    {
        /// <summary>
        /// The axis-aligned box around the element's nodes.
        /// </summary>
        public Rect3D GetBounds(SuperElement parent)
        {
            return Rect3D.Union(GetPoints(parent));
        }

        /// <summary>
        /// Whether the element carries the dummy hydro pressure of the load case (only panels and solids do).
        /// </summary>
        public virtual bool IsContainedInLoadCase(int loadCase)
        {
            return false;
        }

        /// <summary>
        /// The mass of the element (panels and solids; none for other elements).
        /// </summary>
        public virtual MassMatrix GetMassMatrix(SuperElement parent)
        {
            return new MassMatrix();
        }
    }

    public partial class Panel
    {
        /// <summary>
        /// The thickness of the panel (one value for the element), or null.
        /// </summary>
        public Thickness[] Thicknesses
        {
            get { return Thickness == null ? null : new[] { Thickness }; }
            set { Thickness = value?.FirstOrDefault(); }
        }

        /// <summary>
        /// The dummy hydro pressure load cases and whether the pressure is positive in each.
        /// </summary>
        public IReadOnlyDictionary<int, bool> PositiveHydroPressure => positiveHydroPressure;

        public override MassMatrix GetMassMatrix(SuperElement parent)
        {
            return GetMassMatrix(parent, null);
        }

        /// <summary>
        /// The edges of the panel as pairs of node indices.
        /// </summary>
        public int[] GetLines()
        {
            var lines = GetLineArray();
            var result = new List<int>();
            for (var i = 0; i < lines.GetLength(0); i++)
            {
                for (var j = 0; j < lines.GetLength(1); j++)
                {
                    result.Add(lines[i, j]);
                }
            }

            return ToNodeIndices(result);
        }

        /// <summary>
        /// All triangles of the panel, as node indices.
        /// </summary>
        public int[] GetTriangles()
        {
            return ToNodeIndices(GetTriangleArray());
        }

        /// <summary>
        /// The normals of the triangles (three node indices each).
        /// </summary>
        public Vector3D[] GetNormals(SuperElement parent, int[] triangles)
        {
            var normals = new Vector3D[triangles.Length / 3];
            for (var i = 0; i < normals.Length; i++)
            {
                var p0 = parent.NodeCoordinates[triangles[3 * i]];
                var n = Vector3D.CrossProduct(parent.NodeCoordinates[triangles[(3 * i) + 1]] - p0, parent.NodeCoordinates[triangles[(3 * i) + 2]] - p0);
                n.Normalize();
                normals[i] = n;
            }

            return normals;
        }
    }

    public partial class Beam
    {
        public BeamElementData Data => ElementData;

        /// <summary>
        /// The length of the beam between its end nodes (the parent gives the coordinates; the index is that of the
        /// super element instance and does not change it).
        /// </summary>
        public double GetLength(SuperElement parent, int instance)
        {
            var points = GetPoints(parent);
            return (points[points.Length - 1] - points[0]).Length;
        }
    }

    public abstract partial class BeamSection
    {
        /// <summary>
        /// The name of an unnamed section: its type and geometry number.
        /// </summary>
        public string GenerateName()
        {
            return Name ?? TypeName + GeometryNumber;
        }
    }

    public partial class Section
    {
        public void AddPoint(Point3D point)
        {
            Points.Add(point);
        }
    }

    public static class ElementTypeExtensions
    {
        /// <summary>
        /// The type name and number as the element type tables show them, e.g. "FQUS (24)".
        /// </summary>
        public static string GetElementTypeDescription(this ElementType type)
        {
            return string.Format("{0} ({1})", type, (int)type);
        }

        /// <summary>
        /// Whether the hydro models can use elements of the type (shells, solids, beams and masses).
        /// </summary>
        public static bool IsTypeSupported(this ElementType type)
        {
            return Enum.IsDefined(typeof(ElementType), type) && type != ElementType.ELMTYPE_OFFBODYP;
        }
    }
}

namespace GALDALOR.Sesam.Commons.ElementModel
{
    public partial class SuperElementModel
    {
        /// <summary>
        /// Loading options with a progress report (the share of the super elements loaded so far, rising towards 1).
        /// </summary>
        public class LoadingOptions : SuperElementLoadingOptions
        {
            public EventHandler<LoadingProgressEventArgs> ProgressChanged { get; set; }

            internal void ReportLoaded(int superElementsLoaded)
            {
                ProgressChanged?.Invoke(this, new LoadingProgressEventArgs(1 - (1.0 / (superElementsLoaded + 1))));
            }
        }

        /// <summary>
        /// The name of the load case (from its TDLOAD card), or null.
        /// </summary>
        public string GetLoadCaseName(int loadCase)
        {
            return SuperElements.Values.SelectMany(se => se.LoadCases).FirstOrDefault(lc => lc.LoadCaseNumber == loadCase && lc.Name != null)?.Name;
        }
    }

    public class LoadingProgressEventArgs : EventArgs
    {
        public LoadingProgressEventArgs(double progress)
        {
            Progress = progress;
        }

        public double Progress { get; private set; }
    }

    public partial class SuperElement
    {
        /// <summary>
        /// The length unit the file gives for the super element; the loader reads no unit card, so null (the user's
        /// units apply).
        /// </summary>
        public string GetLengthUnit()
        {
            return null;
        }

        /// <summary>
        /// The mass unit the file gives; null, as for the length unit.
        /// </summary>
        public string GetMassUnit()
        {
            return null;
        }
    }

    public static class SuperElementModelUtilities
    {
        /// <summary>
        /// Which part of a model a mesh is taken from: the load case (0 for every panel) and the symmetry planes
        /// whose mirror images are added.
        /// </summary>
        public class ModelOptions
        {
            public int LoadCase { get; set; }

            public bool SymmetryXZ { get; set; }

            public bool SymmetryYZ { get; set; }
        }

        /// <summary>
        /// The panels of the model as one triangle mesh in the top level system (with the mirror images the options
        /// ask for).
        /// </summary>
        public static TriangularMesh3D GetPanelMesh(SuperElementModel model, ModelOptions options)
        {
            return GetMesh(model, options, false);
        }

        /// <summary>
        /// The panels and the outer surfaces of the beams of the model as one triangle mesh.
        /// </summary>
        public static TriangularMesh3D GetCompleteMesh(SuperElementModel model, ModelOptions options)
        {
            return GetMesh(model, options, true);
        }

        private static TriangularMesh3D GetMesh(SuperElementModel model, ModelOptions options, bool includeBeams)
        {
            var loadCase = options?.LoadCase ?? 0;
            var builder = new TriangularMesh3DBuilder();
            model.TraverseSuperElements(options?.SymmetryYZ ?? false, options?.SymmetryXZ ?? false, new Vector3D(0, 0, 0), (node, se, transform) =>
            {
                var indices = se.Elements.OfType<Panel>().Where(p => loadCase == 0 || p.IsContainedInLoadCase(loadCase)).SelectMany(p => p.GetTriangles(loadCase)).ToList();
                builder.Append(new TriangularMesh3D(se.NodeCoordinates, indices), transform);
                if (includeBeams)
                {
                    foreach (var beam in se.Elements.OfType<Beam>())
                    {
                        var geometry = beam.GetOuterGeometry(se, new BeamMeshOptions());
                        if (geometry != null)
                        {
                            builder.Append(geometry, transform);
                        }
                    }
                }
            });
            return builder.ToMesh();
        }

        /// <summary>
        /// The compartment mesh of a load case (see SuperElementModel.CreateCompartmentGeometries) without the panels
        /// of the excluded element numbers.
        /// </summary>
        public static TriangularMesh3D CreateCompartmentGeometries(SuperElementModel model, int loadCase, List<int> excludedElements = null)
        {
            if (excludedElements == null || excludedElements.Count == 0)
            {
                return model.CreateCompartmentGeometries(loadCase);
            }

            var excluded = new HashSet<int>(excludedElements);
            var builder = new TriangularMesh3DBuilder();
            var any = false;
            model.TraverseSuperElements((node, se, transform) =>
            {
                var indices = se.Elements.OfType<Panel>().Where(p => p.IsContainedInLoadCase(loadCase) && !excluded.Contains(p.ElementNumber)).SelectMany(p => p.GetTriangles(loadCase)).ToList();
                if (indices.Count > 0)
                {
                    builder.Append(new TriangularMesh3D(se.NodeCoordinates, indices), transform);
                    any = true;
                }
            });
            return any ? builder.ToMesh() : null;
        }
    }

    /// <summary>
    /// Serves the FEM files of a super element model from the folder of its top level file: the others are named as
    /// it is, with their own type number (xxxT1.FEM, xxxT2.FEM, ...).
    /// </summary>
    public class SuperElementProvider : ISuperElementProvider
    {
        private readonly string path;
        private readonly string directory;
        private readonly string prefix;

        public SuperElementProvider(string topLevelFemPath)
        {
            this.path = topLevelFemPath;
            TopLevelSuperElementNumber = FemHelper.SplitFemPath(topLevelFemPath, out this.directory, out this.prefix, out var number) ? number : 1;
        }

        public int TopLevelSuperElementNumber { get; }

        public Stream OpenElement(int superElementNumber)
        {
            return File.OpenRead(GetLocation(superElementNumber));
        }

        public string GetLocation(int superElementNumber)
        {
            return this.prefix == null || superElementNumber == TopLevelSuperElementNumber
                ? this.path
                : FemHelper.CreatePath(this.directory, this.prefix, superElementNumber);
        }
    }
}
