using System.Collections.Generic;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines an interface for the implementation plus some extra helper methods
    /// </summary>
    public interface ICompositeModelImplementor : IModelImplementor, IEnumerable<Model>
    {
        /// <summary>
        /// Adds a model to the implementator
        /// </summary>
        /// <param name="model">Model to be added</param>
        void Add(Model model);

        /// <summary>
        /// Clears the implementator of models
        /// </summary>
        void Clear();

        /// <summary>
        /// Gets the child at the index
        /// </summary>
        Model GetChild(int index);

        /// <summary>
        /// Initializes the composite
        /// </summary>
        /// <param name="supportTransparency">If composites can be transparent or not</param>
        void Initialize(bool supportTransparency);

        /// <summary>
        /// Removes a model from the implementator
        /// </summary>
        /// <param name="model">Model to be removed</param>
        void Remove(Model model);
    }
}
