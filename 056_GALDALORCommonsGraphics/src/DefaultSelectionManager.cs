/*
 * Gives selected models a highlight by swapping materials and colors, and puts back the previous
 * look on restore. For a GeometryModel it saves the front and back materials before replacing them
 * with SelectionMaterial or AntiSelectionMaterial; for a LineModel it saves the color before
 * setting SelectionColor or AntiSelectionColor; other model types are left as they are. Both apply
 * methods share the three dictionaries, which are keyed by model and emptied entry by entry in
 * RestoreOverride. A restore therefore returns the look from before the first override, whichever
 * kind it was.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Geometry;
using OBBEBEX.One.Geometry;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Manages default selections sets
    /// </summary>
    public class DefaultSelectionManager : SelectionManager
    {
        /// <summary>
        /// Storage for original backmaterials
        /// </summary>
        private readonly Dictionary<Model, Material> originalBackMaterials = new Dictionary<Model, Material>();
        /// <summary>
        /// Storage for original materials
        /// </summary>
        private readonly Dictionary<Model, Material> originalMaterials = new Dictionary<Model, Material>();
        /// <summary>
        /// Storage for original color
        /// </summary>
        private readonly Dictionary<Model, Color> originalColor = new Dictionary<Model, Color>();

        /// <summary>
        /// Default constructor
        /// </summary>
        public DefaultSelectionManager()
        {
        }

        /// <summary>
        /// Constructor for the class
        /// </summary>
        /// <param name="factory">Graphics factory</param>
        /// <param name="selectionColor">Selection color</param>
        public DefaultSelectionManager(IGraphicsFactory factory, Color selectionColor)
        {
            // The selection material is built from the same color as SelectionColor, so meshes and
            // lines highlight alike. The parameterless constructor leaves these and the
            // anti-selection members at their defaults until they are set.
            SelectionMaterial = new ColorMaterial(factory, selectionColor);
            SelectionColor = selectionColor;
        }

        /// <summary>
        /// Color of the selection
        /// </summary>
        public Color SelectionColor { get; set; }

        /// <summary>
        /// Color of the anti selection
        /// </summary>
        public Color AntiSelectionColor { get; set; }

        /// <summary>
        /// Material given by the selection
        /// </summary>
        public Material SelectionMaterial { get; set; }

        /// <summary>
        /// Material given by the anti selection
        /// </summary>
        public Material AntiSelectionMaterial { get; set; }

        /// <summary>
        /// Restore an override 
        /// </summary>
        protected override void RestoreOverride(Model model)
        {
            GeometryModel gm = model as GeometryModel;
            if (gm != null)
            {
                Material material;
                // Entries are removed once restored, so a second restore of the same model changes
                // nothing and deselected models are not kept in the dictionaries.
                if (originalMaterials.TryGetValue(model, out material))
                {
                    gm.Material = material;
                    originalMaterials.Remove(model);
                }

                Material backMaterial;
                if (originalBackMaterials.TryGetValue(model, out backMaterial))
                {
                    gm.BackMaterial = backMaterial;
                    originalBackMaterials.Remove(model);
                }
            }
            else
            {
                LineModel lm = model as LineModel;
                if (lm != null)
                {
                    Color color;
                    if (originalColor.TryGetValue(model, out color))
                    {
                        lm.Color = color;
                        originalColor.Remove(model);
                    }
                }
            }
        }

        /// <summary>
        /// Apply an override
        /// </summary>
        protected override void ApplyOverride(Model model)
        {
            GeometryModel gm = model as GeometryModel;
            if (gm != null)
            {
                // Only the first original is stored. The base class can apply an override twice to
                // one model, for instance when the model appears twice in the input or under two
                // selected parents. Without this guard, the second call would save
                // SelectionMaterial as the original and the restore would put the highlight back.
                if (!originalMaterials.ContainsKey(model))
                    originalMaterials[model] = gm.Material;
                if (!originalBackMaterials.ContainsKey(model))
                    originalBackMaterials[model] = gm.BackMaterial;
                gm.Material = SelectionMaterial;
                // The original back material is saved before this test, even when it is null, and
                // a model without a back material is given none, so single-sided meshes stay
                // single-sided.
                if (gm.BackMaterial != null)
                    gm.BackMaterial = SelectionMaterial;
            }
            else
            {
                LineModel lm = model as LineModel;
                if (lm != null)
                {
                    // The same first-wins rule as for materials applies, so repeated applies keep
                    // the color from before the highlight.
                    if (!originalColor.ContainsKey(model))
                        originalColor[model] = lm.Color;
                    lm.Color = SelectionColor;
                }
            }
        }

        /// <summary>
        /// Apply an anti-override
        /// </summary>
        protected override void ApplyAntiOverride(Model model)
        {
            GeometryModel gm = model as GeometryModel;
            if (gm != null)
            {
                if (!originalMaterials.ContainsKey(model))
                    originalMaterials[model] = gm.Material;
                if (!originalBackMaterials.ContainsKey(model))
                    originalBackMaterials[model] = gm.BackMaterial;
                gm.Material = AntiSelectionMaterial;
                if (gm.BackMaterial != null)
                    gm.BackMaterial = AntiSelectionMaterial;
            }
            else
            {
                LineModel lm = model as LineModel;
                if (lm != null)
                {
                    if (!originalColor.ContainsKey(model))
                        originalColor[model] = lm.Color;
                    lm.Color = AntiSelectionColor;
                }
            }
        }
    }
}
