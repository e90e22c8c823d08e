using OBBEBEX.One.Graphics;
using GALDALOR.NMCP.Common.Graphics.Materials;
using GALDALOR.NMCP.Common.Graphics.Models;

namespace GALDALOR.NMCP.Common.Graphics.Interface
{
    /// <summary>
    /// Represents the ability for a class to be selected,
    /// Knows whether is's already selected, can be selected,
    /// can set it's materials, all needed by it's UI representation.
    /// </summary>
    public interface ISelectableModel
    {
        /// <summary>
        /// gets or sets whether this entity can be selected.
        /// </summary>
        bool IsSelectable { get; set; }

        /// <summary>
        /// The contract does not tie IsSelected to IsSelectable; setting one does not change the
        /// other.
        /// </summary>
        bool IsSelected { get; set; }

        BaseMaterials Materials { get; set; }

        Material Material { get; set; }

        ElementModel ElementModel { get; set; }
    }
}
