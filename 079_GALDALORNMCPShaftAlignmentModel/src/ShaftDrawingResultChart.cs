/*
 * Chart placeholder holding only its operating condition, which is assigned after construction.
 */
using GALDALOR.NMCP.Common.Graphics;
using GALDALOR.Brix.Units;

namespace GALDALOR.NMCP.ShaftAlignment.Model {
    public class ShaftDrawingResultChart {

        public ShaftDrawingResultChart() { }

        public OperatingCondition OperatingCondition { get; set; }
    }
}
