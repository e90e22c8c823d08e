namespace GALDALOR.Commons.StructuralModel.Model
{
    /// <summary>
    /// Identifies the side(s) of the panel.
    /// </summary>
    public enum PanelSides
    {        
        /// <summary>
        /// Undefined. This shouln't happen.
        /// </summary>
        Undefined = 0,

        /// <summary>
        /// Front side - no offset from mid surface, if applicable.
        /// </summary>
        FrontSide = 1,

        /// <summary>
        /// Back side - half the thickness away from mid surface, if applicable.
        /// </summary>
        BackSide = 2,

        /// <summary>
        /// Centered, if applicable.
        /// </summary>
        Centered = 3,

        /// <summary>
        /// Both sides.
        /// </summary>
        BothSides = 4,
        // names the cross-section plugin (269) uses
        Left,
        Negative,
        Port,
        PortAndStarboard,
        Positive,
        Right,
        Stbd,
        // names the transverse bulkhead plugin (206) uses
        Secondary,
        // names the FE analysis plugin's exporters (162) use
        Fore, Aft
        // the rule-base regression tests (304): the side of a panel its surface's Outside vector points to, and the other
        , Outside, Inside
    }
}
