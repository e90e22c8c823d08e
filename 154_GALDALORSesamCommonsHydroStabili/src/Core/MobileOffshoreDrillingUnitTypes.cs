using System;


namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core
{
    /// <summary>
    /// MODU Type
    /// </summary>
    public enum MobileOffshoreDrillingUnitTypes
    {

        /// <summary>
        /// No type specified
        /// </summary>
        None = 0,

        /// <summary>
        /// Self elevating unit.
        /// </summary>
        SelfElevatingUnit = 1,

        /// <summary>
        /// Column stabilized unit
        /// </summary>
        ColumnStabilizedUnit = 2,

        /// <summary>
        /// Ship shaped surface type
        /// </summary>
        ShipShapedSurfaceType = 3,

        /// <summary>
        /// Deep draught floating
        /// </summary>
        DeepDraughtFloating = 4,

        /// <summary>
        /// Use Other for a unit type that none of the named types covers.
        /// </summary>
        Other = 5
    }
    
    /// <summary>
    /// Order runs from least to most severe, and Information is the default when logging.
    /// </summary>
    public enum SeverityLevels
    {
        Information,
        Warning,
        Error
    }
}
