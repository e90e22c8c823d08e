using System.Collections.Generic;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    /// <summary>
    /// A position and the panels an item may be placed on at that position.
    /// </summary>
    public class CopyTranslatePositionWithPossiblePanels
    {
        public CopyTranslatePosition Position { get; set; }

        /// <summary>
        /// May be applied to <see cref="PossiblePanels"/> if <see cref="Position"/> is not set
        /// </summary>
        public EnumCoordinate FallbackAxis { get; set; }
        public List<Panel> PossiblePanels { get; set; }

        public CopyTranslatePositionWithPossiblePanels()
        {
        }
    }
}
