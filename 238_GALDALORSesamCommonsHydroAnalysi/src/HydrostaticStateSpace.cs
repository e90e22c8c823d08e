using OBBEBEX.One.Geometry;
using System.Runtime.Serialization;
using GALDALOR.Commons.Mathematics;

namespace GALDALOR.Sesam.Commons.Hydro.Analysis
{
    /// <summary>
    /// Stores information about all hydrostatic quantities in the form of a two-dimensional grid data structure.
    /// This class is not thread-safe.
    /// </summary>
    [DataContract]
    public class HydrostaticStateSpace
    {
        #region FIELDS & PROPERTIES

        /// <summary>
        /// This field is not a DataMember. DataContractSerializer does not run constructors, so
        /// this field is not restored when an instance is deserialized; only stateSpaceSamples is.
        /// </summary>
        private readonly PeriodicDataGrid<HydrostaticStateSpaceSample> stateSpaceInterpolation;

        [DataMember]
        private HydrostaticStateSpaceSample[,] stateSpaceSamples;

        #endregion FIELDS & PROPERTIES
        #region CTORS

        /// <summary>
        /// The first index of the samples array is taken as heel and the second as trim. Yaw is not
        /// a grid axis.
        /// </summary>
        public HydrostaticStateSpace(HydrostaticStateSpaceSample[,] samples) { }
        
        #endregion CTORS
        #region METHODS

        public HydrostaticStateSpaceSample GetHydrostaticState(double heel, double trim, double yaw) { return null; }

        /// <summary>
        /// This is the same lookup as the angle overload, but the orientation comes from a
        /// transform.
        /// </summary>
        public HydrostaticStateSpaceSample GetHydrostaticState(Matrix3D inputToGlobalTransform) { return null; }

        HydrostaticStateSpaceSample InterpolateState(double heel, double trim) { return null; }
         #endregion METHODS
    }
}
