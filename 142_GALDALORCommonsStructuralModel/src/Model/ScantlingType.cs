namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// The types of scantling objects
    /// </summary>
    public enum ScantlingType:short
    {
        /// <summary>
        /// And and empty state
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Plate
        /// </summary>
        Plate = 1,

        /// <summary>
        /// Stiffener
        /// </summary>
        Stiffener = 2,

        /// <summary>
        /// Transverse element profile
        /// </summary>
        TransverseStiffener = 3,

        /// <summary>
        /// Backed by short, so new values must stay within the short range; existing values should
        /// not be renumbered if they are stored.
        /// </summary>
        MainFrame = 4,

        /// <summary>
        /// ElmentaryPlatePanel
        /// </summary>
        ElementaryPlatePanel = 5,

        /// <summary>
        /// Connection of stiffener to PSM element
        /// </summary>
        ConnectionOfStiffenerToPSM = 6,
        // the import results tree (105): the imported hull structure, its panels and structural members
        HullStructure = 7,
        Panel = 8,
        StructuralMember = 9,
        // the results tree (157): shear flow results (no scantling object), the EPP point results of longitudinals and
        // of unsupported structures, and a selected profile alone or with its colour profile
        ShearFlow = 10,
        Longitudinal = 11,
        UnsupportedStructures = 12,
        Profile = 13,
        ColorProfileCtfp = 14
    }
    
    /// <summary>
    /// The types of scantling objects that could change
    /// </summary>
    public enum ScantlingsChange
    {
        /// <summary>
        /// Undefined = 0 is the default.
        /// </summary>
        Undefined = 0,
        PlatesOnly = 1,
        StiffenersOnly = 2
    }
}
