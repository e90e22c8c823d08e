/*
 * Holds a coordinate interval from minCoord to maxCoord with one associated value, exposed through
 * plain read-write properties.
 */
namespace GALDALOR.ShipRules.Common
{
    public class Zone
    {
        private double _minCoord;
        private double _maxCoord;
        private double _value;

        /// <summary>
        /// Produces a zero-width interval at 0 with value 0.
        /// </summary>
        public Zone()
        {
            _minCoord = 0.0;
            _maxCoord = 0.0;
            _value = 0.0;
        }

        /// <summary>
        /// The arguments are stored as given; neither this constructor nor the setters enforce that
        /// minCoord is at most maxCoord.
        /// </summary>
        public Zone(double minCoord, double maxCoord, double value)
        {
            _minCoord = minCoord;
            _maxCoord = maxCoord;
            _value = value;
        }


        public double minCoord
        {
            get
            {
                return _minCoord;
            }
            set
            {
                _minCoord = value;
            }
        }

        public double maxCoord
        {
            get
            {
                return _maxCoord;
            }
            set
            {
                _maxCoord = value;
            }
        }

        public double value
        {
            get
            {
                return _value;
            }
            // Here value is the setter's implicit parameter rather than the property, so the
            // incoming number is what gets stored.
            set
            {
                _value = value;
            }
        }
    }
}
