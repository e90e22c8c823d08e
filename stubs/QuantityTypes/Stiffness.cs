// Stand-in for the QuantityTypes library (namespace QuantityTypes): a stiffness (force per length), held in newtons per metre.
using System;

namespace QuantityTypes
{
    public struct Stiffness : IQuantity<Stiffness>, IFormattable, IComparable
    {
        private double value;

        public Stiffness(double value)
        {
            this.value = value;
        }

        [Unit("N/m", true)]
        public static Stiffness NewtonPerMetre { get { return new Stiffness(1); } }

        public double Value
        {
            get { return value; }
        }

        public static Stiffness Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            Stiffness result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static Stiffness operator *(double x, Stiffness y)
        {
            return new Stiffness(x * y.value);
        }

        public static Stiffness operator *(Stiffness x, double y)
        {
            return new Stiffness(x.value * y);
        }

        public static Stiffness operator /(Stiffness x, double y)
        {
            return new Stiffness(x.value / y);
        }

        public static double operator /(Stiffness x, Stiffness y)
        {
            return x.value / y.value;
        }

        public static Stiffness operator +(Stiffness x, Stiffness y)
        {
            return new Stiffness(x.value + y.value);
        }

        public static Stiffness operator -(Stiffness x, Stiffness y)
        {
            return new Stiffness(x.value - y.value);
        }


        public static bool operator ==(Stiffness x, Stiffness y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(Stiffness x, Stiffness y)
        {
            return x.value != y.value;
        }

        public static bool operator <(Stiffness x, Stiffness y)
        {
            return x.value < y.value;
        }

        public static bool operator >(Stiffness x, Stiffness y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(Stiffness x, Stiffness y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(Stiffness x, Stiffness y)
        {
            return x.value >= y.value;
        }

        public static Stiffness operator -(Stiffness x)
        {
            return new Stiffness(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((Stiffness)obj).value);
        }

        public double ConvertTo(Stiffness unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((Stiffness)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new Stiffness(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new Stiffness(value + ((Stiffness)x).value);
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
            return obj is Stiffness other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
