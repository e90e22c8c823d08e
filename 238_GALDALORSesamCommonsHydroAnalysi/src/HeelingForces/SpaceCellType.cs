using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces
{
    /// <summary>
    /// Specifies the type of the ISpaceCell
    /// </summary>
    public enum SpaceCellType
    {
        Air,
        /// <summary>
        /// Only Wind cells take wind load. Air, Water, Mass and MassShadow cells are ignored.
        /// </summary>
        Wind,
        Water,
        Mass,
        MassShadow
    }
}
