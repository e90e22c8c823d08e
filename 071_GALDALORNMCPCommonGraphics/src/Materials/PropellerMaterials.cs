/*
 * Propeller materials with separate hover and selected variants in result mode. GetMaterial checks
 * the result flag first, then selection, then hover, so selection outranks hover in both modes.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public class PropellerMaterials : BaseMaterials
    {
        /// <summary>
        /// Used instead of SelectedMaterial when both the result and selection flags are set.
        /// </summary>
        public Material ResultSelectedMaterial { get; set; }

        public Material ResultMouseOverMaterial { get; set; }

        public PropellerMaterials(IGraphicsFactory graphicsFactory)
        {
            NormalMaterial = new ColorMaterial(graphicsFactory, Colors.Yellow);
            MouseOverMaterial = new ColorMaterial(graphicsFactory, Colors.Violet);
            SelectedMaterial = new ColorMaterial(graphicsFactory, Colors.Blue);

            ResultMaterial = new ColorMaterial(graphicsFactory, Colors.Turquoise);
            ResultMouseOverMaterial = new ColorMaterial(graphicsFactory, Colors.GhostWhite);
            ResultSelectedMaterial = new ColorMaterial(graphicsFactory, Colors.Gainsboro);
        }

        /// <summary>
        /// Example: isResult true, isSelected false, isMouseOver true gives ResultMouseOverMaterial
        /// (ghost white); all flags false gives the yellow NormalMaterial.
        /// </summary>
        public override Material GetMaterial(bool isSelected = false, bool isMouseOver = false, bool isResult = false)
        {
            if (isResult)
            {
                if (isSelected)
                {
                    return ResultSelectedMaterial;
                }
                else
                    return isMouseOver ? ResultMouseOverMaterial : ResultMaterial;
            }

            if (isSelected)
            {
                return SelectedMaterial;
            }
            return isMouseOver ? MouseOverMaterial : NormalMaterial;
        }
    }
}
