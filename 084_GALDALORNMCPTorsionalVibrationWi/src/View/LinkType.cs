namespace GALDALOR.NMCP.TorsionalVibration.Win.View
{
    /// <summary>
    /// Represents type of link to be drawn
    /// </summary>
    public enum LinkType
    {
        /// <summary>
        /// Normal shaft
        /// </summary>
        NormalShaft = 0,

        /// <summary>
        /// Gear mesh
        /// </summary>
        GearMesh,

        /// <summary>
        /// Crank throw
        /// </summary>
        Crankthrow,

        /// <summary>
        /// Coupling
        /// </summary>
        Coupling,

        /// <summary>
        /// Other damper stiffness
        /// </summary>
        OtherDamperStiffness,

        /// <summary>
        /// Viscous damper stiffness
        /// </summary>
        ViscousDamperStiffness
    }
}
