/*
 * A settable three-coordinate point that implements IPcPoint, with public X, Y and Z properties.
 */
using OBBEBEX.ShipRules.PanelCalcComponent;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent
{    
    #region PanelPointClass

    public class PanelPointClass : IPcPoint
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        /// <summary>
        /// All three coordinates start at 0.0 until they are set.
        /// </summary>
        public PanelPointClass() { }
    }

    #endregion
}
