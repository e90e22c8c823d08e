namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// The sample input members that the GZ sampler sets for each heel angle.
    /// </summary>
    public abstract partial class HydrostaticsSampler
    {
        /// <summary>
        /// The number of decimals the sampled values are printed with.
        /// </summary>
        protected const int FORMAT_DOUBLE_DECIMALS = 6;

        public partial class SampleInput
        {
            /// <summary>
            /// The heel angle (degrees) the load case is turned to.
            /// </summary>
            public double Angle { get; set; }

            /// <summary>
            /// Set for damage statistics load cases, where only the floating position and the
            /// righting arm are needed (no opening heights).
            /// </summary>
            public bool IsDamageStatistics { get; set; }
        }
    }
}
