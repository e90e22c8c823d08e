/*
 * Base for bending-moment materials that always return NormalMaterial, ignoring the selection,
 * hover and result flags.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public abstract class BendingMomentMaterials : BaseMaterials
    {
        public override Material GetMaterial(bool isSelected = false, bool isMouseOver = false, bool isResult = false)
        {
            return NormalMaterial;
        }
    }
}
