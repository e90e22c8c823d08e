/*
 * Stores one bearing's values for a resultant force chart: vertical and horizontal offsets,
 * clearance, vertical and horizontal load components, resultant pressure, an id and a description.
 * The constructor fixes all of these values. Only the operating condition can be assigned
 * afterwards.
 */
namespace GALDALOR.NMCP.ShaftAlignment.Model {
    public class ResultantBearingForceChart {

        private readonly double _floadVertical;
        private readonly double _floadHorizontal;
        private readonly double _offsetVertical;
        private readonly double _offsetHorizontal;
        private readonly double _resultantPressure;
        private readonly double _clearance;
        private readonly string _description;
        private readonly int _id;

        /// <summary>
        /// The parameter order puts the offsets and clearance before the loads, unlike the field
        /// order. Because all of them are doubles, a wrong order still compiles, so callers must
        /// follow this signature.
        /// </summary>
        public ResultantBearingForceChart(int id, string description, double offsetVertical, double offsetHorizontal,
            double clearance, double floadVertical, double floadHorizontal, double resultantPressure) {
            _id = id;
            _description = description;
            _offsetVertical = offsetVertical;
            _offsetHorizontal = offsetHorizontal;
            _clearance = clearance;
            _floadVertical = floadVertical;
            _floadHorizontal = floadHorizontal;
            _resultantPressure = resultantPressure;
        }

        public int Id {
            get { return _id; }
        }

        public string Description {
            get { return _description; }
        }

        public double OffsetVertical {
            get { return _offsetVertical; }
        }

        public double OffsetHorizontal {
            get { return _offsetHorizontal; }
        }

        public double Clearance {
            get { return _clearance; }
        }

        public double FloadVertical {
            get { return _floadVertical; }
        }

        public double FloadHorizontal {
            get { return _floadHorizontal; }
        }

        public double ResultantPressure {
            get { return _resultantPressure; }
        }

        /// <summary>
        /// Null until the caller assigns it.
        /// </summary>
        public OperatingCondition OperatingCondition { get; set; }
    }
}
