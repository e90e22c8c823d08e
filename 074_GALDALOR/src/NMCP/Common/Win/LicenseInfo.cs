namespace GALDALOR.NMCP.Common.Win
{
    /// <summary>
    /// License info class
    /// </summary>
    public class LicenseInfo
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance has license.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has license; otherwise, <c>false</c>.
        /// </value>
        public bool HasLicense { get; set; }

        /// <summary>
        /// Gets or sets the days left.
        /// </summary>
        /// <value>
        /// The days left.
        /// </value>
        public double DaysLeft { get; set; }

        /// <summary>
        /// Gets or sets the warning message for days left
        /// </summary>
        public string DaysLeftWarning { get; set; }

        /// <summary>
        /// Gets or sets the days left.
        /// </summary>
        /// <value>
        /// The days left.
        /// </value>
        public double LeaseDaysLeft { get; set; }

        /// <summary>
        /// Gets or sets the warning message for sla days left
        /// </summary>
        public string LeaseDaysLeftWarning { get; set; }

        /// <summary>
        /// Gets or sets the license message
        /// </summary>
        /// <value>
        /// The message.
        /// </value>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets the handle.
        /// </summary>
        /// <value>
        /// The handle.
        /// </value>
        public object Handle { get; set; }
    }
}
