// Stand-in for the QuantityTypes library (namespace QuantityTypes): a kinematic viscosity, held in square metres per second.
using System;

namespace QuantityTypes
{
    public struct KinematicViscosity : IQuantity<KinematicViscosity>, IFormattable, IComparable
    {
        private double value;

        public KinematicViscosity(double value)
        {
            this.value = value;
        }

        [Unit("m^2/s", true)]
        public static KinematicViscosity SquareMetrePerSecond { get { return new KinematicViscosity(1); } }

        [Unit("mm^2/s")]
        public static KinematicViscosity SquareMillimetrePerSecond { get { return new KinematicViscosity(1e-6); } }

        public double Value
        {
            get { return value; }
        }

        public static KinematicViscosity Parse(string input, IFormatProvider provider)
        {
            var unitProvider = provider as IUnitProvider ?? UnitProvider.Default;
            KinematicViscosity result;
            if (!unitProvider.TryParse(input, provider, out result))
            {
                throw new FormatException("Invalid format.");
            }

            return result;
        }

        public static KinematicViscosity operator *(double x, KinematicViscosity y)
        {
            return new KinematicViscosity(x * y.value);
        }

        public static KinematicViscosity operator *(KinematicViscosity x, double y)
        {
            return new KinematicViscosity(x.value * y);
        }

        public static KinematicViscosity operator /(KinematicViscosity x, double y)
        {
            return new KinematicViscosity(x.value / y);
        }

        public static double operator /(KinematicViscosity x, KinematicViscosity y)
        {
            return x.value / y.value;
        }

        public static KinematicViscosity operator +(KinematicViscosity x, KinematicViscosity y)
        {
            return new KinematicViscosity(x.value + y.value);
        }

        public static KinematicViscosity operator -(KinematicViscosity x, KinematicViscosity y)
        {
            return new KinematicViscosity(x.value - y.value);
        }


        public static bool operator ==(KinematicViscosity x, KinematicViscosity y)
        {
            return x.value == y.value;
        }

        public static bool operator !=(KinematicViscosity x, KinematicViscosity y)
        {
            return x.value != y.value;
        }

        public static bool operator <(KinematicViscosity x, KinematicViscosity y)
        {
            return x.value < y.value;
        }

        public static bool operator >(KinematicViscosity x, KinematicViscosity y)
        {
            return x.value > y.value;
        }

        public static bool operator <=(KinematicViscosity x, KinematicViscosity y)
        {
            return x.value <= y.value;
        }

        public static bool operator >=(KinematicViscosity x, KinematicViscosity y)
        {
            return x.value >= y.value;
        }

        public static KinematicViscosity operator -(KinematicViscosity x)
        {
            return new KinematicViscosity(-x.value);
        }

        public int CompareTo(object obj)
        {
            return value.CompareTo(((KinematicViscosity)obj).value);
        }

        public double ConvertTo(KinematicViscosity unit)
        {
            return value / unit.value;
        }

        double IQuantity.ConvertTo(IQuantity unit)
        {
            return ConvertTo((KinematicViscosity)unit);
        }

        public IQuantity MultiplyBy(double x)
        {
            return new KinematicViscosity(value * x);
        }

        public IQuantity Add(IQuantity x)
        {
            return new KinematicViscosity(value + ((KinematicViscosity)x).value);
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
            return obj is KinematicViscosity other && value == other.value;
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
