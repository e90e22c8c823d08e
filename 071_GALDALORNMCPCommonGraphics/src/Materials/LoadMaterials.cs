/*
 * Base for load materials: GetMaterial always yields NormalMaterial, so subclasses only set that
 * one.
 */
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    public abstract class LoadMaterials : BaseMaterials
    {
        public override Material GetMaterial(bool isSelected = false, bool isMouseOver = false, bool isResult = false)
        {
            return NormalMaterial;
        }
    }
}
