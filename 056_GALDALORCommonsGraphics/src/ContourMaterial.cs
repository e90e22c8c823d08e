using System.Collections.Generic;

namespace GALDALOR.Commons.Graphics
{
    /// <summary>
    /// Represents a material with contours
    /// </summary>
    public class ContourMaterial : Material<IContourMaterialImplementor>
    {
        /// <summary>
        /// Constructor for the class
        /// </summary>
        /// <param name="factory"></param>
        public ContourMaterial(IGraphicsFactory factory) : base(factory)
        {
        }

        /// <summary>
        /// Each color represents a height value.
        /// </summary>
        public Dictionary<double, Color> Colors
        {
            // Keys are height values and each maps to its color; the dictionary is passed by
            // reference to the implementor.
            set { Implementor.Colors = value; }
        }

        /// <summary>
        /// Gradient?
        /// </summary>
        public bool IsGradient
        {
            // Forwarded as is; how colors blend between heights is left to the implementor.
            set { Implementor.IsGradient = value; }
        }
    }
}
