using System.Linq;
using System.Runtime.CompilerServices;
using OBBEBEX.One.Graphics;
using GALDALOR.NMCP.Common.Graphics.Interface;
using GALDALOR.NMCP.Common.Graphics.Models;

namespace GALDALOR.NMCP.Common.Graphics
{
    /// <summary>
    /// This class is responsible for managing the selection of models in the graphics scene.
    /// </summary>
    public class MachinerySelectionManager : SelectionManager
    {
        /// <summary>
        /// Gets or sets the current select filter mode.
        /// </summary>
        public SelectFilterMode CurrentFilterMode { get; set; }

        /// <summary>
        /// Restores the normal state of the model.
        /// </summary>
        /// <param name="model">The model to restore.</param>
        protected override void RestoreOverride(Model model)
        {
            if (model is ISelectableModel selectable)
            {
                // Materials may be null, and the null-conditional then sets Material to null
                // rather than throwing.
                selectable.Material = selectable.Materials?.NormalMaterial;
                selectable.IsSelected = false;
                // The propeller children are reset as well. Without this, blades could keep the
                // selected material after the hub is restored.
                DecoratePropeller(selectable, false, selectable.Materials?.NormalMaterial);
            }
        }

        /// <summary>
        /// Applies the selected state to the model.
        /// </summary>
        /// <param name="model">The model to apply the selected state to.</param>
        protected override void ApplyOverride(Model model)
        {
            if (model is ISelectableModel selectable)
            {
                // A model marked not selectable is never given the selected material, even when it
                // is part of a selection.
                if (model.IsSelectable == false)
                {
                    return;
                }

                // Without an ElementModel there is no type to test against the filter, so the
                // model stays as it is.
                if (selectable.ElementModel is null)
                {
                    return;
                }

                // A model is highlighted only when its element type matches the active filter. In
                // All mode every type passes. In the other modes a model of another type keeps its
                // current material and IsSelected state.
                if (CurrentFilterMode == SelectFilterMode.OnlyBearings && selectable.ElementModel.Type == ShaftObjectType.Bearing
                || CurrentFilterMode == SelectFilterMode.OnlyShafts && selectable.ElementModel.Type == ShaftObjectType.Shaft
                || CurrentFilterMode == SelectFilterMode.All)
                {
                    selectable.Material = selectable.Materials?.GetMaterial(true);
                    selectable.IsSelected = true;
                    // The whole propeller subtree follows the selected state, so picking any part
                    // of the propeller highlights all of it.
                    DecoratePropeller(selectable, true, selectable.Materials?.GetMaterial(true));
                }
            }
        }

        /// <summary>
        /// Decorates the propeller of a model.
        /// </summary>
        /// <param name="selectable">The model to decorate.</param>
        /// <param name="isSelected">Whether the model is selected.</param>
        /// <param name="material">The material to apply to the propeller.</param>
        private void DecoratePropeller(ISelectableModel selectable, bool isSelected, Material material)
        {
            if (selectable is null)
            {
                return;
            }

            // Decoration is decided by the top model below the root, not by the clicked part. A
            // blade therefore counts as part of its propeller.
            var selectedModel = GetTopModel(selectable as Model);

            // top model type
            if (selectedModel is not null && selectedModel is ElementModel selectedModelType)
            {
                // Only propellers spread the material to their children. Other top models change
                // just the model that was hit.
                if (selectedModelType.Type == ShaftObjectType.Propeller)
                {
                    // top model
                    SetChildrenMaterialsAndStates(selectedModelType, isSelected, material);
                }
            }
        }

        /// <summary>
        /// Sets the materials and states of the children of an element model.
        /// </summary>
        /// <param name="elementModel">The element model to process.</param>
        /// <param name="isSelected">Whether the element model is selected.</param>
        /// <param name="material">The material to apply to the children.</param>
        private void SetChildrenMaterialsAndStates(ElementModel elementModel, bool isSelected, Material material)
        {
            if (elementModel is not null)
            {
                foreach (var child in elementModel.Children)
                {
                    // A child can be selectable itself, or it can wrap its model inside an
                    // ElementModel. Both forms are tried.
                    var innerModel = child as ISelectableModel ?? (child as ElementModel)?.Model as ISelectableModel;

                    // Children that are neither form are skipped, and so is their subtree, because
                    // the recursion sits inside this check.
                    if (innerModel is not null)
                    {
                        innerModel.Material = material;
                        innerModel.IsSelected = isSelected;
                        // The recursion goes down the full tree depth. Passing a child that is not
                        // an ElementModel reaches the null check and stops.
                        SetChildrenMaterialsAndStates(child as ElementModel, isSelected, material);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the model whose parent is the root of the model tree.
        /// </summary>
        /// <param name="model">The model to start from.</param>
        /// <returns>The top model below the root.</returns>
        private Model GetTopModel(Model model)
        {
            // The result is the model whose parent has no parent, which is the direct child of the
            // scene root. The model passed in must lie below a root.
            var parent = model.Parent;
            if (parent is not null && parent.Parent is null)
            {
                return model;
            }

            // Each call climbs one level until the root's direct child is reached.
            return GetTopModel(model.Parent);
        }
    }
}
