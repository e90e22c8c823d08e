using System;
using System.Collections.Generic;
using System.Linq;

using OBBEBEX.One.Geometry;

using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// A model of super elements: each super element type read once, placed by the hierarchy of the
    /// top level file.
    /// </summary>
    public partial class SuperElementModel
    {
        private SuperElementModel()
        {
            SuperElements = new Dictionary<int, SuperElement>();
        }

        /// <summary>
        /// The super elements by type number.
        /// </summary>
        public Dictionary<int, SuperElement> SuperElements { get; private set; }

        public SuperElementHierarchyNode Hierarchy { get; private set; }

        /// <summary>
        /// Reads the top level super element of the provider and every super element its hierarchy uses.
        /// </summary>
        public static SuperElementModel Load(ISuperElementProvider provider, SuperElementLoadingOptions options = null)
        {
            options = options ?? new SuperElementLoadingOptions();
            var model = new SuperElementModel();
            model.Hierarchy = model.LoadSuperElement(provider, provider.TopLevelSuperElementNumber, options);
            model.LoadChildren(provider, model.Hierarchy, options);
            return model;
        }

        /// <summary>
        /// Calls the action for every placed super element with its transform to the top level.
        /// </summary>
        public void TraverseSuperElements(Action<SuperElementHierarchyNode, SuperElement, Matrix3D> action)
        {
            Traverse(Hierarchy, Matrix3D.Identity, action);
        }

        /// <summary>
        /// The mass of the placed elements (panels and solids as point masses at their centres,
        /// nodal masses at their nodes) and its centre; with a cross section, only what lies below it.
        /// </summary>
        public MassMatrix GetMassMatrix(Plane? crossSection, double? density)
        {
            var mass = 0d;
            var moment = new Vector3D();
            TraverseSuperElements((node, superElement, transform) =>
            {
                foreach (var panel in superElement.Elements.OfType<Panel>())
                {
                    var m = panel.GetMassMatrix(superElement, null, density).Transform(transform);
                    if (crossSection == null || crossSection.Value.DistanceTo(m.Center) <= 0)
                    {
                        mass += m.Mass;
                        moment += m.Mass * (Vector3D)m.Center;
                    }
                }
                foreach (var n in superElement.Nodes.Where(n => n.Mass != null && n.Mass.Length > 0))
                {
                    var p = transform.Transform(n.Position);
                    if (crossSection == null || crossSection.Value.DistanceTo(p) <= 0)
                    {
                        mass += n.Mass[0];
                        moment += n.Mass[0] * (Vector3D)p;
                    }
                }
            });
            var center = mass != 0 ? (Point3D)(moment / mass) : Point3D.Origin;
            return new MassMatrix(mass, center, 0, 0, 0, 0, 0, 0);
        }

        private void Traverse(SuperElementHierarchyNode node, Matrix3D parentTransform, Action<SuperElementHierarchyNode, SuperElement, Matrix3D> action)
        {
            var transform = node.Transform * parentTransform;
            SuperElement superElement;
            if (SuperElements.TryGetValue(node.SuperElementType, out superElement))
            {
                action(node, superElement, transform);
            }
            foreach (var child in node.Children)
            {
                Traverse(child, transform, action);
            }
        }

        private void LoadChildren(ISuperElementProvider provider, SuperElementHierarchyNode node, SuperElementLoadingOptions options)
        {
            foreach (var child in node.Children)
            {
                if (!SuperElements.ContainsKey(child.SuperElementType))
                {
                    LoadSuperElement(provider, child.SuperElementType, options);
                }
                LoadChildren(provider, child, options);
            }
        }

        private SuperElementHierarchyNode LoadSuperElement(ISuperElementProvider provider, int superElementNumber, SuperElementLoadingOptions options)
        {
            var loader = new SuperElementLoader(options);
            using (var reader = new SifReader(provider.OpenElement(superElementNumber)))
            {
                loader.Load(reader, options);
            }
            loader.UpdateElements();
            loader.UpdateConcepts();
            SuperElements[superElementNumber] = new SuperElement(superElementNumber, loader);
            (options as LoadingOptions)?.ReportLoaded(SuperElements.Count);
            return loader.GetHierarchy();
        }
    }
}
