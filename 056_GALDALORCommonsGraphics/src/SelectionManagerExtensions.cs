using System.Collections.Generic;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Manages selection
    /// </summary>
    public static class SelectionManagerExtensions
    {
        /// <summary>
        /// Selects the model
        /// </summary>
        public static void Select(this ISelectionManager selectionManager, Model model)
        {
            // Wraps the single model in an array so the set-based overload does the work.
            selectionManager.Select(new[] { model });
        }

        /// <summary>
        /// Deselects the model
        /// </summary>
        public static void DeSelect(this ISelectionManager selectionManager, Model model)
        {
            selectionManager.DeSelect(new[] { model });
        }

        /// <summary>
        /// Toggles selection
        /// </summary>
        public static void ToggleSelection(this ISelectionManager selectionManager, Model model)
        {
            // Checks state first, so each call flips exactly one model.
            if (selectionManager.IsSelected(model))
                selectionManager.DeSelect(model);
            else
                selectionManager.Select(model);
        }

        /// <summary>
        /// Toggles selection on multiple models
        /// </summary>
        public static void ToggleSelection(this ISelectionManager selectionManager, IEnumerable<Model> models)
        {
            // Each model is toggled on its own, raising one SelectionChanged event per model.
            foreach (var model in models)
                selectionManager.ToggleSelection(model);
        }
    }
}
