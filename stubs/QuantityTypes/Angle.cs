// Stand-in for the QuantityTypes library (namespace QuantityTypes): an angle, held in radians.
namespace QuantityTypes
{
    public struct Angle
    {
        private readonly double value;

        public Angle(double value)
        {
            this.value = value;
        }

        public double Value
        {
            get { return value; }
        }
    }
}
