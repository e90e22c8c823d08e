namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    #region Using Directives

    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// The jack result.
    /// </summary>
    public class JackResult
    {
        #region Properties

        /// <summary>
        /// Gets Positions.
        /// Vertical coordinates of bearings
        /// </summary>
        public List<double> Positions { get; } = new List<double>();

        /// <summary>
        /// Gets JackLoads.
        /// Jacking forces, vertical
        /// </summary>
        public List<double> JackLoads { get; } = new List<double>();

        /// <summary>
        /// Gets JackLoadsMelvenix.
        /// Jacking forces calculated according to JIP
        /// </summary>
        public List<double> JackLoadsMelvenix { get; } = new List<double>();

        /// <summary>
        /// Gets InitialOffsets.
        /// Initial bearing offsets, vertical direction, which exist before jacking is applied
        /// </summary>
        public List<double> InitialOffsets { get; } = new List<double>();

        /// <summary>
        /// Gets NewOffsets.
        /// New bearing offsets, vertical direction, which exist after jacking is applied
        /// </summary>
        public List<double> NewOffsets { get; } = new List<double>();

        /// <summary>
        /// Gets JackCorrFactors.
        /// Number of correction factors, vertical directions
        /// </summary>
        public List<double> JackCorrFactors { get; } = new List<double>();

        /// <summary>
        /// Gets JackCorrFactorsMelvenix.
        /// Number of correction factors, vertical directions, calculated according to
        /// JIP
        /// </summary>
        public List<double> JackCorrFactorsMelvenix { get; } = new List<double>();

        /// <summary>
        /// Gets NearestBearingStatus.
        /// Status of nearest bearing
        /// </summary>
        public List<string> NearestBearingStatus { get; } = new List<string>();

        /// <summary>
        /// Gets NearestBearingPos.
        /// x coordinate of nearest bearing
        /// </summary>
        public List<double> NearestBearingPos { get; } = new List<double>();

        /// <summary>
        /// Gets NearestBearingLoad.
        /// </summary>
        public List<double> NearestBearingLoad { get; } = new List<double>();

        /// <summary>
        /// Gets JackUpSequence.
        /// JackUpSequence
        /// </summary>
        public Dictionary<int, List<double>> JackUpSequence { get; } = new Dictionary<int, List<double>>();

        /// <summary>
        /// Gets JackLoadSequence.
        /// </summary>
        public Dictionary<int, List<double>> JackLoadSequence { get; } = new Dictionary<int, List<double>>();

        #endregion

        #region Public Methods

        /// <summary>
        /// Clears every per-jack list and both sequence dictionaries, so that results from a
        /// previous run are never mixed with a new one. Each list is indexed by jack, in the same
        /// order as Positions.
        /// </summary>
        public void Reset()
        {
            this.Positions.Clear();
            this.JackLoads.Clear();
            this.JackLoadsMelvenix.Clear();
            this.InitialOffsets.Clear();
            this.NewOffsets.Clear();
            this.JackCorrFactors.Clear();
            this.JackCorrFactorsMelvenix.Clear();
            this.NearestBearingStatus.Clear();
            this.NearestBearingPos.Clear();
            this.NearestBearingLoad.Clear();
            this.JackUpSequence.Clear();
            this.JackLoadSequence.Clear();
        }

        #endregion
    }
}
