using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Materials
{
    /// <summary>
    /// Holds the state colours for one kind of part, and subclasses fill the properties in their
    /// constructors.
    /// </summary>
    public abstract class BaseMaterials
    {
        /// <summary>
        /// Selected material
        /// </summary>
        public Material SelectedMaterial { get; protected set; }

        /// <summary>
        /// Mouse over material
        /// </summary>
        public Material MouseOverMaterial { get; protected set; }

        /// <summary>
        /// Normal material
        /// </summary>
        public Material NormalMaterial { get; protected set; }

        /// <summary>
        /// Result material
        /// </summary>
        public Material ResultMaterial { get; protected set; }

        /// <summary>
        /// Get material according to the state of Asset model
        /// </summary>
        /// <param name="isSelected">The state of Asset model is selected or not</param>
        /// <param name="isMouseOver">The state of Asset model is mouse over or not</param>
        /// <param name="isResult">The state of Asset model is result or not</param>
        /// <returns>The material of Asset model</returns>
        public virtual Material GetMaterial(bool isSelected = false, bool isMouseOver = false, bool isResult = false)
        {
            // Result wins over every other state, then selected wins over hover. For example,
            // isResult and isSelected both true return ResultMaterial. A property no subclass sets
            // returns null.
            if (isResult)
            {
                return ResultMaterial;
            }
            return isSelected ? SelectedMaterial : (isMouseOver ? MouseOverMaterial : NormalMaterial);
        }
    }
}
