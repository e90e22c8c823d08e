using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{
    /// <summary>
    /// This class stores information about reduced and transfered wheel load used for calculation.
    /// </summary>
    public class PrWheelLoad
    {
        #region Ctor
        /// <summary>
        /// The load area sizes are stored as given, with no check for zero or negative values.
        /// </summary>
        public PrWheelLoad(WheelLoad wheelLoad, WheelLoadApplicationArea applicationArea, double loadAreaParallelToStiffeners, double loadAreaPerpendicularToStiffeners)
        {
            WheelLoad = wheelLoad;
            ApplicationArea = applicationArea;
            LoadAreaParallelToStiffeners = loadAreaParallelToStiffeners;
            LoadAreaPerpendicularToStiffeners = loadAreaPerpendicularToStiffeners;
        }
        #endregion

        #region Properties
        public WheelLoad WheelLoad { get; private set; }
        public WheelLoadApplicationArea ApplicationArea { get; private set; }
        /// <summary>
        /// The two load areas stay settable after construction, while the wheel load and
        /// application area stay fixed.
        /// </summary>
        public double LoadAreaParallelToStiffeners { get; set; }
        public double LoadAreaPerpendicularToStiffeners { get; set; }
        #endregion
    }

    /// <summary>
    /// This class is a List of <see cref="PrWheelLoad"/>
    /// </summary>
    public class ListPrWheelLoad : List<PrWheelLoad>
    {
    }

}
