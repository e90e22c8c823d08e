using System.Collections.Generic;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Composite model
    /// </summary>
    /// <remarks>
    /// This interface is used by the edit commands.
    /// In 3D, it is only implemented by GroupModel and CompositeGeometryModel but not GeometryModel
    /// </remarks>
    public interface ICompositeModel
    {
        /// <summary>
        /// Enumerator containing all children
        /// </summary>
        IEnumerable<Model> Children { get; }

        /// <summary>
        /// Adds a model to the implementator
        /// </summary>
        /// <param name="model">Model to be added</param>
        void Add(Model model);
        /// <summary>
        /// Adds enumerable types (ranges) to a composite model
        /// </summary>
        /// <param name="models">Models to be added</param>
        void AddRange(IEnumerable<Model> models);
        /// <summary>
        /// Clears all children
        /// </summary>
        void Clear();
        /// <summary>
        /// If child of composite model changes visibility, notify composite model
        /// </summary>
        /// <param name="model">Model that's been changed</param>
        void ChildVisibilityChanged(Model model);
        /// <summary>
        /// Removes child model from the composite model
        /// </summary>
        /// <param name="model">Model that's been removed</param>
        void Remove(Model model);
    }
}
