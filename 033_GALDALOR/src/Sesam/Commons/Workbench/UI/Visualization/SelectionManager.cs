using OBBEBEX.One.Graphics;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization
{
    /// <summary>
    /// Provides functionality to split composite model into elements and do the same selection operation
    /// on each of its component.
    /// </summary>
    /// <seealso cref="OBBEBEX.One.Graphics.DefaultSelectionManager" />
    public class SelectionManager : DefaultSelectionManager
    {
        /// <summary>
        /// Select the specified model in composite model it given as argument split it up into elements
        /// and select each of its elements.
        /// </summary>
        /// <param name="model">The model.</param>
        public void Select(Model model)
        {
            // A composite is never passed to the base selection itself; only the models returned
            // by GetAllModels are, so selection state lives on the parts.
            var compositeModel = model as CompositeModel;
            if (compositeModel != null)
            {
                foreach (var childModel in compositeModel.GetAllModels())
                {
                    // Parts already selected are skipped, so selecting an overlapping model twice
                    // does not hand the same part to the base selection again.
                    if (!IsSelected(childModel))
                    {
                        base.Select(new Model[] { childModel });
                    }
                }
            }
            else
            {
                // A plain model is treated as a composite with a single part, under the same
                // skip-if-selected rule.
                if (!IsSelected(model))
                {
                    base.Select(new Model[] { model });
                }
            }
        }

        /// <summary>
        /// Deselect the specified model in composite model it given as argument split it up into elements
        /// and  then  deselect each of its elements.
        /// </summary>
        /// <param name="model">The model.</param>
        public new void DeSelect(Model model)
        {
            var compositeModel = model as CompositeModel;
            if (compositeModel != null)
            {
                foreach (var childModel in compositeModel.GetAllModels())
                {
                    // Only selected parts are deselected; unselected parts are left untouched.
                    if (IsSelected(childModel))
                    {
                        base.DeSelect(new Model[] { childModel });
                    }
                }
            }
            else
            {
                if (IsSelected(model))
                {
                    base.DeSelect(new Model[] { model });
                }
            }
        }
    }
}
