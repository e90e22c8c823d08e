using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines the selection manager
    /// </summary>
    public interface ISelectionManager
    {
        /// <summary>
        /// Raised when the selection changes
        /// </summary>
        event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>
        /// Gets the currently selected models
        /// </summary>
        IEnumerable<Model> GetSelectedModels();

        /// <summary>
        /// Select the specified models within the <see cref="ISelectionManager"/>
        /// </summary>
        void Select(IEnumerable<Model> models);

        /// <summary>
        /// Deselect the specified models within the <see cref="ISelectionManager"/>
        /// </summary>
        void DeSelect(IEnumerable<Model> models);

        /// <summary>
        /// Checks if the specified <see cref="Model"/> is selected within the <see cref="ISelectionManager"/>
        /// </summary>
        bool IsSelected(Model model);

        /// <summary>
        /// Clears the selection of the entire <see cref="ISelectionManager"/>
        /// </summary>
        void ClearSelection();
    }
}
