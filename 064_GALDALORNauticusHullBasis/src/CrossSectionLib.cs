using System;
using GALDALOR.Nauticus.Hull.Basis.IO;
namespace GALDALOR.Nauticus.Hull.Basis
{
    public class CrossSectionLib
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public CrossSectionLib()
        {
        }
        /// <summary>
        /// Construct Cross Section class by the specified XSect_type.
        /// </summary>
        /// <returns>Type: CrossSectionType</returns>
        public static CrossSectionType GetCrossSectionType(int type)
        {
            // A new instance is built on every call, so callers never share one.
            CrossSectionType crossSectionType = new CrossSectionType();
            crossSectionType.Type = type;
            // Type must be assigned before LoadTypeInfo runs, since the loaded details are chosen
            // by that code.
            crossSectionType.LoadTypeInfo();
            return crossSectionType;
        }
    }
}
