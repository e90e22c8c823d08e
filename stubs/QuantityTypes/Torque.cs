// Stand-in for the QuantityTypes library (namespace QuantityTypes): a torque, held in newton metres.
using System;

namespace QuantityTypes
{
    public struct Torque : IQuantity<Torque>, IFormattable, IComparable
    {
        private double value;

        public Torque(double value)
        {
            this.value = value;
        }

        [Unit("N*m", true)]
        public static Torque NewtonMetre { get { return new Torque(1); } }

        public double Value
        {
            get { return value; }
        }

        public static Torque Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            Torque result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static Torque operator *(double x, Torque y)
        {
            return new Torque(x * y.value);
        }

        public static Torque operator *(Torque x, double y)
        {
            return new Torque(x.value * y);
        }

        public static Torque operator /(Torque x, double y)
        {
            return new Torque(x.value / y);
        }

        public static double operator /(Torque x, Torque y)
        {
            return x.value / y.value;
        }

        public static Torque operator +(Torque x, Torque y)
        {
            return new Torque(x.value + y.value);
        }

        public static Torque operator -(Torque x, Torque y)
        {
            return new Torque(x.value - y.value);
        }


        public static bool operator ==(Torque x, Torque y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(Torque x, Torque y)
        {
            return x.value != y.value;
        }

        public static bool operator <(Torque x, Torque y)
        {
            return x.value < y.value;
        }

        public static bool operator >(Torque x, Torque y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(Torque x, Torque y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(Torque x, Torque y)
        {
            return x.value >= y.value;
        }

        public static Torque operator -(Torque x)
        {
            return new Torque(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((Torque)obj).value);
        }

        public double ConvertTo(Torque unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((Torque)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new Torque(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new Torque(value + ((Torque)x).value);
        }

        public void SetFromString(string s, IUnitProvider provider)
        {
            value = Parse(s, provider).value;
        }

        public override string ToString()
        {
            return ToString(null, UnitProvider.Default);
        }

        public string ToString(string format, IFormatProvider formatProvider)
        {
            var unitProvider = formatProvider as IUnitProvider ?? UnitProvider.Default;
            return unitProvider.Format(format, formatProvider, this);
        }

        public override bool Equals(object obj)
        {
            return obj is Torque other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
