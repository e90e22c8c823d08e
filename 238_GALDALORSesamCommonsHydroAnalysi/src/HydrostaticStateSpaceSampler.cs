/*
 * Sample turns a load case into a HydrostaticStateSpace, and SampleOneState produces a single
 * HydrostaticStateSpaceSample for one heel and trim pair.
 */
using OBBEBEX.One.Geometry;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// A tool to generate instances of <see cref="HydrostaticStateSpace"/>.
    /// </summary>
    public class HydrostaticStateSpaceSampler
    {
        #region FIELDS & PROPERTIES


        int numberOfAngularBins;
        private bool parallelize;


        public int NumberOfAngularBins
        {
            get { return 0; }
            set {  }
        }

        /// <summary>
        /// The getter returns true whatever the parallelize field holds or whatever value is set.
        /// </summary>
        public bool Parallelize
        {
            get { return true; }
            set {  }
        }

        #endregion FIELDS & PROPERTIES
        #region METHODS

        public HydrostaticStateSpace Sample(ILoadCase loadCase) { return null; }

        HydrostaticStateSpaceSample SampleOneState(ILoadCase lc, double heel, double trim) { return null; }
        #endregion METHODS
    }
}
