/*
 * Chart placeholders for oil film pressure and ASTB lubrication criteria that hold only their
 * operating condition, which is assigned after construction.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ShaftAlignment.Model {
    public class OilFilmPressureResultChart {

        public OilFilmPressureResultChart() { }

        public OperatingCondition OperatingCondition { get; set; }
    }

    public class ASTBLubricationCriteriaResultChart {

        public ASTBLubricationCriteriaResultChart() { }

        public OperatingCondition OperatingCondition { get; set; }
    }
}
