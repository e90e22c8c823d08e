using QuantityTypes;


namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// Represents the section forces results at a particular location within a structure.
    /// </summary>
    public class SectionForcesResults
    {
        /// <summary>
        /// Gets or sets the heave force component of the section forces. 
        /// </summary>
        /// <value>The heave force component of the section forces.</value>
        public Force HeaveForce { get; set; }
        /// <summary>
        /// Gets or sets the sway force component of the section forces. 
        /// </summary>
        /// <value>The sway force component of the section forces.</value>
        public Force SwayForce { get; set; }
        /// <summary>
        /// Gets or sets the surge force component of the section forces. 
        /// </summary>
        /// <value>The surge force component of the section forces.</value>
        public Force SurgeForce { get; set; }
        /// <summary>
        /// Gets or sets the roll force component of the section forces. 
        /// </summary>
        /// <value>The roll force component of the section forces.</value>
        public Torque RollForce { get; set; }
        /// <summary>
        /// Gets or sets the pitch force component of the section forces. 
        /// </summary>
        /// <value>The pitch force component of the section forces.</value>
        public Torque PitchForce { get; set; }
        /// <summary>
        /// Gets or sets the yaw force component of the section forces. 
        /// </summary>
        /// <value>The yaw force component of the section forces.</value>
        public Torque YawForce { get; set; }
    }
}
