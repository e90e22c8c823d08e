using System;
using System.Collections.Generic;

using OBBEBEX.One.Geometry;

using GALDALOR.Sesam.Commons.IO;

namespace GALDALOR.Sesam.Commons.ElementModel
{
    /// <summary>
    /// A model of super elements: each super element type read once, placed by the hierarchy of the
    /// top level file.
    /// </summary>
    public class SuperElementModel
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
            return loader.GetHierarchy();
        }
    }
}
