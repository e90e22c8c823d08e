// Stand-in for the QuantityTypes library (namespace QuantityTypes): a curvature, held in radians per metre.
using System;

namespace QuantityTypes
{
    public struct Curvature : IQuantity<Curvature>, IFormattable, IComparable
    {
        private double value;

        public Curvature(double value)
        {
            this.value = value;
        }

        [Unit("1/m", true)]
        public static Curvature PerMetre { get { return new Curvature(1); } }

        public double Value
        {
            get { return value; }
        }

        public static Curvature Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            Curvature result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static Curvature operator *(double x, Curvature y)
        {
            return new Curvature(x * y.value);
        }

        public static Curvature operator *(Curvature x, double y)
        {
            return new Curvature(x.value * y);
        }

        public static Curvature operator /(Curvature x, double y)
        {
            return new Curvature(x.value / y);
        }

        public static double operator /(Curvature x, Curvature y)
        {
            return x.value / y.value;
        }

        public static Curvature operator +(Curvature x, Curvature y)
        {
            return new Curvature(x.value + y.value);
        }

        public static Curvature operator -(Curvature x, Curvature y)
        {
            return new Curvature(x.value - y.value);
        }


        public static bool operator ==(Curvature x, Curvature y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(Curvature x, Curvature y)
        {
            return x.value != y.value;
        }

        public static bool operator <(Curvature x, Curvature y)
        {
            return x.value < y.value;
        }

        public static bool operator >(Curvature x, Curvature y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(Curvature x, Curvature y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(Curvature x, Curvature y)
        {
            return x.value >= y.value;
        }

        public static Curvature operator -(Curvature x)
        {
            return new Curvature(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((Curvature)obj).value);
        }

        public double ConvertTo(Curvature unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((Curvature)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new Curvature(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new Curvature(value + ((Curvature)x).value);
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
            return obj is Curvature other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
