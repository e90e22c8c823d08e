// Stand-in for the QuantityTypes library (namespace QuantityTypes): a torque, held in newton metres.
namespace QuantityTypes
{
    public struct Torque
    {
        private readonly double value;

        public Torque(double value)
        {
            this.value = value;
        }

        public double Value
        {
            get { return value; }
        }
    }
}
