using System.Collections.Generic;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Defines an interface for the implementation
    /// </summary>
    public interface IContourMaterialImplementor : IMaterialImplementor
    {
        /// <summary>
        /// Mapping of double (height value) to a color
        /// </summary>
        Dictionary<double, Color> Colors { set; }

        /// <summary>
        /// Gradient?
        /// </summary>
        bool IsGradient { set; }
    }
}
