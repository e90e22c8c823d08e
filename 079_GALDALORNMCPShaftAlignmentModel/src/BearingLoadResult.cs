namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    #region Using Directives
   
    using System.Collections.Generic;

    #endregion
   
    /// <summary>
    /// The bearing load result.
    /// </summary>
    public class BearingLoadResult
    {
        #region Properties

        /// <summary>
        /// Gets Positions.
        /// vertical coordinate of bearings
        /// </summary>
        public List<double> Positions { get; } = new List<double>();

        /// <summary>
        /// Gets Loads.
        /// Bearing reaction loads
        /// </summary>
        public List<double> Loads { get; } = new List<double>();

        /// <summary>
        /// Gets Deflections.
        /// Deflections of shaft lines at bearing positions
        /// </summary>
        public List<double> Deflections { get; } = new List<double>();

        /// <summary>
        /// Gets Offsets.
        /// Bearing offsets
        /// </summary>
        public List<double> Offsets { get; } = new List<double>();

        #endregion

        #region Public Methods

        /// <summary>
        /// Clears all four lists together so that index i refers to the same bearing in each list.
        /// </summary>
        public void Reset()
        {
            this.Positions.Clear();
            this.Loads.Clear();
            this.Deflections.Clear();
            this.Offsets.Clear();
        }

        #endregion
    }
}
